using System;

namespace MelnoVia.Core.Util
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Milliseconds since the Unix epoch; an Unspecified time counts as local time.
        /// </summary>
        public static long ToMillis(this DateTime dateTime)
        {
            return new DateTimeOffset(dateTime).ToUnixTimeMilliseconds();
        }
    }
}
