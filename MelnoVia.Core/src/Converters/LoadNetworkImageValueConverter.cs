/*
 * Turns a summary into a bitmap for binding. It returns a broken-image bitmap when there is no
 * summary or icon id to load; otherwise it starts a background task and returns a loading bitmap
 * at once. Both placeholders are loaded from resources when the converter is constructed.
 */
using System;
using System.Globalization;
using System.Reactive.Disposables;
using System.Reactive.Threading.Tasks;
using System.Reactive.Linq;
using System.Threading.Tasks;

using MvvmCross.Platform.Converters;

using Splat;

using MelnoVia.Core.Models;

namespace MelnoVia.Core.Converters
{
    public class LoadNetworkImageValueConverter : MvxValueConverter<ZenritixSummary, IBitmap>
    {
        private IBitmap _loading;
        private IBitmap _broken;
        protected override IBitmap Convert (ZenritixSummary value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((value == null) || (string.IsNullOrWhiteSpace(value.IconGuid)))
            {
                return _broken;
            }

            // An icon id equal to the string form of Guid.Empty counts as missing; the ordinal
            // comparison matches only that exact text.
            if (string.CompareOrdinal(value.IconGuid, Guid.Empty.ToString()) == 0)
            {
                return _broken;
            }

            // The task is started but not awaited, so Convert returns the loading bitmap without
            // waiting for it.
            var imageMaker = new Task (() => {
                Run(value);
            });

            imageMaker.Start();

            return _loading;
        }

        void Run (ZenritixSummary value)
        {

        }

        public LoadNetworkImageValueConverter ()
        {
            _loading = GetBitmap ("cog");
            _broken = GetBitmap ("alert_directory");
        }

        /// <summary>
        /// Blocks on the resource load. Any exception, including one wrapped by Result, gives null,
        /// so a placeholder field can be null and Convert then returns null.
        /// </summary>
        private IBitmap GetBitmap(string name)
        {
            try
            {
                var theBitmap = BitmapLoader.Current.LoadFromResource(name, null, null).Result;
                var width = theBitmap.Width;
                return theBitmap;
            } catch (Exception) {
                return null;
            }
        }

    }
}
