/*
 * Stores push messages per mini-app and keeps an unread flag for each app beside them. New
 * messages arrive through AddMessage, either directly or when CheckCloudForMessages polls
 * MessageApi for the installed apps; this sets the flag. GetMessages and DeleteAllMessages clear
 * it. Polling remembers the time of the last successful check in Akavache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using System.Threading.Tasks;

using Akavache;
using Newtonsoft.Json.Linq;

using MelnoVia.Core.Models;

namespace MelnoVia.Core.Services
{
    /// <summary>
    /// Keeps messages in PushMessageDatabase and the unread flag in ActivityTrackingDatabase.
    /// MessageApi is a format string with the slots {0} installed guids (comma separated) and
    /// {1} the time of the last check (ISO 8601, UTC).
    /// </summary>
    public class PushMessageService : IPushMessageService
    {
        /// <summary>
        /// The Akavache key holding the UTC time of the last successful check.
        /// </summary>
        const string LASTCHECKKEY = "LastMessageCheck";
        private readonly IZenritixSetupService _setupService;
        private readonly IZenritixRepositoryService _repoService;

        public PushMessageService(IZenritixSetupService setupService, IZenritixRepositoryService repoService)
        {
            _setupService = setupService;
            _repoService = repoService;
        }

        public bool AddMessage(string whichZenritix, PushMessageEntry theMessage, bool isUnread = true)
        {
            var added = PushMessageDatabase.Instance.AddMessage(whichZenritix, theMessage, isUnread);
            // If the database reports nothing added, or the message arrives already read, the flag
            // is left as it is.
            if (added && isUnread)
            {
                SetUnread(whichZenritix, true);
            }
            return added;
        }

        public bool HasUnreadMessages(string whichZenritix)
        {
            var tracking = ActivityTrackingDatabase.Instance.GetTracking(whichZenritix);
            // An app with no tracking record counts as having no unread messages.
            return tracking != null && tracking.HasUnreadMessages;
        }

        public int CountOfApprsWithUnreadMessages()
        {
            return ActivityTrackingDatabase.Instance.GetApprsWithUnreadMessages().Count();
        }

        /// <summary>
        /// Reading the messages marks them read.
        /// </summary>
        public List<PushMessageEntry> GetMessages(string fromWhichZenritix)
        {
            var messages = PushMessageDatabase.Instance.GetMessages(fromWhichZenritix);
            // The flag is cleared after the messages are read, so a failed read leaves it set.
            SetUnread(fromWhichZenritix, false);
            return messages;
        }

        public void DeleteAllMessages(string fromWhichZenritix)
        {
            PushMessageDatabase.Instance.DeleteAllMessages(fromWhichZenritix);
            // The tracking record is written only when the flag is set.
            if (HasUnreadMessages(fromWhichZenritix))
            {
                SetUnread(fromWhichZenritix, false);
            }
        }

        /// <summary>
        /// One tag per installed mini-app: its guid.
        /// </summary>
        public List<string> GetPushSubscriptionTags()
        {
            return _repoService.InstalledApprs.Select(s => s.ZenritixGuid).ToList();
        }

        /// <summary>
        /// Any exception is swallowed here, so no exception reaches the caller and the stored check
        /// time is kept.
        /// </summary>
        public async void CheckCloudForMessages()
        {
            try
            {
                await CheckCloudAsync();
            }
            catch (Exception)
            {
                // offline or no answer: try again on the next check
            }
        }

        private async Task CheckCloudAsync()
        {
            var guids = GetPushSubscriptionTags();
            DateTime lastCheck;
            try
            {
                // The first check has no key and falls back to fifteen days ago.
                lastCheck = await BlobCache.LocalMachine.GetObject<DateTime>(LASTCHECKKEY);
            }
            catch (KeyNotFoundException)
            {
                // nothing older than the message expiry is worth fetching
                lastCheck = DateTime.UtcNow.AddDays(-15);
            }
            // Taken before the request, so a message that arrives while the request runs is
            // fetched again by the next check.
            var checkTime = DateTime.UtcNow;
            // With installed guids a and b, the first slot is "a,b"; the round-trip time string is
            // escaped because it contains colons.
            var url = string.Format(_setupService.MessageApi, string.Join(",", guids), Uri.EscapeDataString(lastCheck.ToUniversalTime().ToString("o")));

            using (var client = new HttpClient())
            {
                var messages = JArray.Parse(await client.GetStringAsync(url));
                foreach (var message in messages)
                {
                    // isUnread keeps its default of true, so every stored message marks its app
                    // unread.
                    AddMessage((string)message["ZenritixGuid"], new PushMessageEntry
                    {
                        MessageContent = (string)message["MessageContent"],
                        MessageReceived = ((DateTime)message["MessageReceived"]).ToUniversalTime()
                    });
                }
            }
            // Saved only after every message is stored; an exception earlier keeps the old time,
            // so the next check covers the same range.
            await BlobCache.LocalMachine.InsertObject(LASTCHECKKEY, checkTime);
        }

        private void SetUnread(string whichZenritix, bool isUnread)
        {
            var tracking = ActivityTrackingDatabase.Instance.GetTracking(whichZenritix, true);
            tracking.HasUnreadMessages = isUnread;
            ActivityTrackingDatabase.Instance.UpdateTracking(tracking);
        }
    }
}
