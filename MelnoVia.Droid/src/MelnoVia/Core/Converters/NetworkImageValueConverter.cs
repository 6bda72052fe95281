using System;
using System.Globalization;
using System.IO;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using Akavache;
using Android.Graphics.Drawables;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using Splat;
using MelnoVia.Core.Models;
using MelnoVia.Core.Services;

namespace MelnoVia.Core.Converters
{
    /// <summary>
    /// Converts the referenced GUID in the ZenritixSummary into a IBitmap object
    /// </summary>
    public class NetworkImageValueConverter : MvxValueConverter<ZenritixSummary, IBitmap>
    {
        protected override IBitmap Convert(ZenritixSummary value, Type targetType, object parameter, CultureInfo culture)
        {

            // No icon, a blank guid or the all-zero Guid means there is no image and returns null.
            if (value == null || string.IsNullOrWhiteSpace(value.IconGuid))
            {
                return null;
            }

            if (string.CompareOrdinal(value.IconGuid, Guid.Empty.ToString()) == 0)
            {
                return null;
            }

            byte[] imageContent;
            try
            {
                //check for local content?
                imageContent = BlobCache.LocalMachine.Get(value.IconGuid).ToTask().Result;

                return Task<IBitmap>.Run(() => BitmapLoader.Current.Load(new MemoryStream(imageContent), null, null)).Result;
            }
            catch (Exception ex)
            {
                //swallow errors .... sorry
            }        

            //construct full URL
            var pathService = Mvx.Resolve<IZenritixPathService>() as ZenritixPathServiceBase;
            var completeUri = pathService.GetZenritixPath(ZenritixPathServiceBase.ContentType.Image, ZenritixPathServiceBase.PathType.Content, value);
            if (string.IsNullOrEmpty(completeUri))
            {
                return null;
            }
            // The guid is appended to the base path returned for image content.
            completeUri += value.IconGuid;

            // Downloads and caches the image for two days without blocking the UI thread: until it
            // arrives there is no image, and a later conversion finds it in the cache. A failure
            // that is already known is not caught here.
            var download = BlobCache.LocalMachine.DownloadUrl(completeUri, absoluteExpiration: DateTime.Now.AddDays(2)).ToTask();
            if (!download.IsCompleted)
            {
                return null;
            }
            imageContent = download.Result;

            return Task<IBitmap>.Run(() => BitmapLoader.Current.Load(new MemoryStream(imageContent), null, null)).Result;
        }//Convert()  
    }//class
}
