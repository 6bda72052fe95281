/*
 * Fetches a user's recent tweets through a BoxKite application session and maps each status to the
 * app's Tweet model. The constructor can point the library at the API root named in the setup
 * before any request is made.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using BoxKite.Twitter;
using MelnoVia.Core.Models;

namespace MelnoVia.Core.Services.BoxKite
{
    /// <summary>
    /// Reads a user's timeline through BoxKite.Twitter. The API root comes from the setup's
    /// "twitterapi" when it names one.
    /// </summary>
    public class TwitterService : ITwitterService
    {
        /// <summary>
        /// One session per service, reused by every timeline request.
        /// </summary>
        private readonly ApplicationSession _session = new ApplicationSession();

        public TwitterService(IZenritixSetupService setupService)
        {
            // A null or empty setting leaves the library's default root in place.
            if (!string.IsNullOrEmpty(setupService.TwitterApi))
            {
                // Set through the type, so the root applies to every connection in the process.
                TwitterConnection.BaseUrl = setupService.TwitterApi;
            }
        }

        public async Task<List<Tweet>> GetTweetsAsync(string screenName, int count)
        {
            var timeline = await _session.GetUserTimeline(screenName, count);
            // Time is a DateTimeOffset; UtcDateTime turns it into a UTC DateTime.
            return timeline.Select(t => new Tweet
            {
                Id = t.Id,
                ScreenName = t.User.ScreenName,
                User = t.User.Name,
                Timestamp = t.Time.UtcDateTime,
                Text = t.Text,
                ProfileImageUrl = t.User.Avatar
            }).ToList();
        }
    }
}
