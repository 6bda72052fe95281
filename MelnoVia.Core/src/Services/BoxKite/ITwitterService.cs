using System.Collections.Generic;
using System.Threading.Tasks;

using MelnoVia.Core.Models;

namespace MelnoVia.Core.Services.BoxKite
{
    /// <summary>
    /// The Twitter feed of a page.
    /// </summary>
    public interface ITwitterService
    {
        Task<List<Tweet>> GetTweetsAsync(string screenName, int count);
    }
}
