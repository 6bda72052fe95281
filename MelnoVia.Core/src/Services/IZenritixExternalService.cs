using Splat;

using MelnoVia.Core.Models;
using MelnoVia.Core.ViewModels;

using MelnoVia.Core.Models.FacebookEntities;

namespace MelnoVia.Core.Services
{
	/// <summary>
	///     Generic wrapper for the system applications (so we don;t have to hardibnd that logic in viewmodels)
	/// </summary>
    public interface IZenritixExternalService
    {
        void ShowTweet (Tweet tweet);
        void ShowPost(FacebookPost post);
        /// <summary>
        /// Takes the image as raw bytes rather than as a bitmap.
        /// </summary>
        void ShowPicture(byte[] bytes);
    }
}
