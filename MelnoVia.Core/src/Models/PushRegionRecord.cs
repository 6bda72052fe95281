using System;

namespace MelnoVia.Core.Models
{
    /// <summary>
    /// A geofenced push region: a circle of distance metres around latitude/longitude, active from
    /// StartTime for Duration minutes, with the message shown for the zenritix guid.
    /// </summary>
    public class PushRegionRecord
    {
        public float latitude { get; set; }
        public float longitude { get; set; }
        public int distance { get; set; }
        /// <summary>
        /// In minutes.
        /// </summary>
        public int Duration { get; set; }
        public DateTime StartTime { get; set; }
        public string zenritix { get; set; }
        public string message { get; set; }

        /// <summary>
        /// The same app, place and start give the same identifier, so a repeated push is one region.
        /// </summary>
        public string Identifier
        {
            get { return string.Format("{0}_{1}_{2}_{3}", zenritix, latitude, longitude, StartTime.Ticks); }
        }

        public DateTime Expiration
        {
            get { return StartTime.AddMinutes(Duration); }
        }

        public bool IsExpired
        {
            get { return Expiration < DateTime.Now; }
        }
    }
}
