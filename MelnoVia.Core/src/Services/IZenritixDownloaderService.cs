using System;
using System.Threading.Tasks;

using Splat;

namespace MelnoVia.Core.Services
{
    /// <summary>
    ///     Generic iterface to the downloader service, needed because each platform handles things differently
    /// </summary>
    public interface IZenritixDownloaderService
    {
        /// <summary>
        /// The key names the stored image, and it is what LoadImage and DeleteImage take.
        /// </summary>
        Task<IBitmap> LoadImageFromUrlAsync(string key, string url, bool shouldExpire);
        Task<IBitmap> LoadImageAsync(string key);
        IBitmap LoadImage(String key);
        void DeleteImage (string key);
    }
}
