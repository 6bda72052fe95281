using System;

namespace MelnoVia.Core.Models
{
    /// <summary>
    /// One push message, stored per app by PushMessageDatabase.
    /// </summary>
    public class PushMessageEntry
    {
        /// <summary>
        /// The DatabaseId of the app's summary.
        /// </summary>
        public int ZenritixId { get; set; }
        public int MessageId { get; set; }
        public string MessageContent { get; set; }
        public DateTime MessageReceived { get; set; }
        public DateTime MessageExpirationTime { get; set; }
    }
}
