using System;
using MvvmCross.Platform.UI;

namespace MelnoVia.Core.Util
{
    public static class MvxColorExtensions
    {
        /// <summary>
        /// Reads "#RRGGBB" or "#AARRGGBB"; the '#' may be left out. Six digits give an opaque colour.
        /// </summary>
        public static MvxColor Parse(string color)
        {
            var hex = color.TrimStart('#');
            var argb = Convert.ToUInt32(hex, 16);
            if (hex.Length == 6)
                argb |= 0xFF000000;
            return new MvxColor((int)argb);
        }

        /// <summary>
        /// "#RRGGBB" for CSS; the alpha is dropped.
        /// </summary>
        public static string ToHtmlString(this MvxColor color)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
        }
    }
}
