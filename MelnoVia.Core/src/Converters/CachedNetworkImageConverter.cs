using System;
using System.Globalization;
using System.Reactive.Disposables;
using System.Reactive.Threading.Tasks;
using System.Reactive.Linq;

using MvvmCross.Platform.Converters;

using Splat;

using Akavache;

using System.Reactive;
using Xamarin;

namespace MelnoVia.Core.Converters
{
    public class CachedNetworkImageConverter : MvxValueConverter<String, IBitmap>
    {
        protected override IBitmap Convert (String imageUrl, Type targetType, object parameter, CultureInfo culture)
        {
            if (String.IsNullOrEmpty (imageUrl))
            {
                return null;
            }
            // Blocks on the download, which Akavache caches for two days; throws if the download
            // fails.
            var imageData = BlobCache.LocalMachine.DownloadUrl(imageUrl, null, false, DateTime.Now.AddDays(2)).ToTask();
            var imageResult = imageData.Result;

            // Wraps the downloaded bytes so BitmapLoader can read them as a stream.
            var memoryStream = new System.IO.MemoryStream(imageResult);

            // Loaded on the thread pool, so waiting here does not hold up a load that resumes on
            // the calling (UI) thread.
            return System.Threading.Tasks.Task.Run(() => BitmapLoader.Current.Load(memoryStream, null, null)).Result;
        }
    }
}
