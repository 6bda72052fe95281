/*
 * Turns a string key into a bitmap. It first tries to load the key as an app resource. If that
 * throws for any reason, it reads the bytes stored under the same key in the local blob cache and
 * decodes them. A null or empty key gives null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Akavache;
using Android.Graphics;
using Android.Graphics.Drawables;
using MvvmCross.Platform.Converters;
using Splat;
using Environment = System.Environment;

namespace MelnoVia.Core.Converters
{
    public class LocalImageValueConverter : MvxValueConverter<string, IBitmap>
    {

        protected override IBitmap Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            try
            {
                IBitmap stockIcon = BitmapLoader.Current.LoadFromResource(value, null, null).Result;
                // Reading Width throws if the load gave null, which sends control to the cache
                // fallback below.
                _ = stockIcon.Width;

                return stockIcon;
            }
            catch (Exception ex)
            {
                //sure ... swallow errors.
            }

            //get bitmap content somehow          
            var imageData = BlobCache.LocalMachine.Get(value).ToTask().Result;

            return Task<IBitmap>.Run(() => BitmapLoader.Current.Load(new MemoryStream(imageData), null, null)).Result;
        }
    }
}
