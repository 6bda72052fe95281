using System.IO;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Java.IO;
using Splat;
using MelnoVia.Core.Services;
using Environment = Android.OS.Environment;
using Uri = Android.Net.Uri;
using File = Java.IO.File;

namespace MelnoVia.Droid.Services
{
	public class DroidZenritixSharingService : IZenritixSharingService
	{
		public Context Context {
			get;
			set;
		}

		public void Share (ZenritixShareFlags howToShare, string shareMessageTitle, string sharePayload = null, System.Uri urlToShare = null, IBitmap imageToShare = null)
		{
			var urlString = urlToShare != null ? urlToShare.ToString () : null;
			string compoundPayload = null;
			// Text and URL are sent as one text extra, joined by a newline.
			if (!string.IsNullOrEmpty (sharePayload) && !string.IsNullOrEmpty (urlString)) {
				// We could not find any way to get an Android activities to actually show both together,
				// so here we are.
				compoundPayload = sharePayload + "\n" + urlString;
			}

			var intent = new Intent (Intent.ActionSend);
			intent.PutExtra (Intent.ExtraSubject, shareMessageTitle);
			// Send the text content
			if (!string.IsNullOrEmpty (compoundPayload))
				intent.PutExtra (Intent.ExtraText, compoundPayload);
			else if (!string.IsNullOrEmpty (sharePayload))
				intent.PutExtra (Intent.ExtraText, sharePayload);
			else if (!string.IsNullOrEmpty (urlString))
				intent.PutExtra (Intent.ExtraText, urlString);


			// Determine what to do with the provided image.
			if (imageToShare != null) {
				// Future note: the 'shared.png' file will be overwritten repeatedly on each share event.
				// When this behavior is altered to allow for queued content, this filename must change to avoid collisions.
				Stream stream = null;
				// filePath must name the same file the stream writes, because the URI is built
				// from it after the stream is closed.
				string filePath;

				// With media mounted the image goes to the app's external files dir. Otherwise it
				// is a world-readable internal file, so the receiving app can open it.
				if (Environment.ExternalStorageState.Equals ("mounted")) {
					filePath = System.IO.Path.Combine (Application.Context.GetExternalFilesDir (null).AbsolutePath, "Shared.png");
					stream = new FileStream (Android.Net.Uri.Parse (filePath).Path, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
				} else {
					stream = Application.Context.OpenFileOutput ("Shared.png", FileCreationMode.WorldReadable);
					filePath = System.IO.Path.Combine (Android.App.Application.Context.FilesDir.AbsolutePath, "Shared.png");
				}
						
				try {
					var drawable = imageToShare.ToNative ();
					// The cast assumes a BitmapDrawable. Any failure here is swallowed and the
					// share goes out without the image.
					var bitmapDrawable = (BitmapDrawable)drawable;
					bitmapDrawable.Bitmap.Compress (Android.Graphics.Bitmap.CompressFormat.Png, 100, stream);
					stream.Flush ();
					stream.Close ();
					File file = new File (filePath);
					// Readable by everyone so other apps can open the file behind the file URI.
					file.SetReadable (true, false);
					Uri uri = Uri.FromFile (file);
					intent.PutExtra (Intent.ExtraStream, uri);
				} catch (System.Exception) {
					stream.Close ();
				}
			}

			// An attached image stream makes the type the image's, so receiving apps take the image.
			intent.SetType (intent.HasExtra (Intent.ExtraStream) ? "image/png" : "text/plain");
			intent.AddFlags (ActivityFlags.NewTask);  
			Application.Context.StartActivity (intent);
		}
	}
}
