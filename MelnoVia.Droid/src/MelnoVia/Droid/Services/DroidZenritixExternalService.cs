using System.IO;

using Android.App;
using Android.Content;
using Android.Net;
using Environment = Android.OS.Environment;
using Uri = Android.Net.Uri;

using MelnoVia.Core.Models;
using MelnoVia.Core.Models.FacebookEntities;
using MelnoVia.Core.Services;

using Java.IO;
using File = Java.IO.File;
using Android.Widget;
using Android.Media;
using System;
# if __ANDROID__
using Android.Support.V4.Content;
# endif

namespace MelnoVia.Droid.Services
{
	public class DroidZenritixExternalService : IZenritixExternalService
	{
		public void ShowTweet(MelnoVia.Core.Models.Tweet tweet)
		{
			var uri = string.Format("https://twitter.com/{0}/status/{1}", tweet.ScreenName, tweet.Id);

			// Open a browser!
			var intent = new Intent(Intent.ActionView, Uri.Parse(uri));
			intent.AddFlags(ActivityFlags.NewTask);
			Application.Context.StartActivity(intent);
		}

		public void ShowPost(FacebookPost post)
		{
			var uri = "fb://profile/" + post.AuthorId;
			var intent = new Intent(Intent.ActionView, Uri.Parse(uri));
			intent.AddFlags(ActivityFlags.NewTask);

			// Try to open natively.
			try {
				Application.Context.StartActivity(intent);
			} catch (Exception) {
				// Open a browser as a secondary option
				uri = string.Format("http://facebook.com/{0}/posts/{1}", post.AuthorId, post.postId);
				intent = new Intent(Intent.ActionView, Uri.Parse(uri));
				intent.AddFlags(ActivityFlags.NewTask);
				Application.Context.StartActivity(intent);
			}
		}

		public void ShowPicture (byte[] bytes)
		{
			var filename = System.Guid.NewGuid().ToString("N");
			var packageName = Application.Context.PackageName;

			var externalFolder = "";
			if (Environment.ExternalStorageState.Equals ("mounted")) {
				externalFolder = Path.Combine (Environment.ExternalStorageDirectory.AbsolutePath, string.Format ("Android/data/{0}", packageName));
			} else {
				externalFolder = Path.Combine (Application.Context.FilesDir.AbsolutePath, "temp");
			}
			System.IO.Directory.CreateDirectory (externalFolder);
			System.IO.File.WriteAllBytes (Path.Combine (externalFolder, filename), bytes);

			// Show file natively.
			var file = new File (externalFolder, filename);

			var intent = new Intent (Intent.ActionView);
			// The app's file provider hands the viewer a content URI that it is allowed to read,
			// from either folder; newer versions refuse a raw file URI.
			var uriFromFile = Android.Support.V4.Content.FileProvider.GetUriForFile (Application.Context, packageName + ".fileprovider", file);
			intent.SetDataAndType (uriFromFile, "image/*");
			intent.AddFlags (ActivityFlags.NewTask | ActivityFlags.GrantReadUriPermission);  
			Application.Context.StartActivity (intent);
		}

		public void CleanTempFiles ()
		{
			var packageName = Application.Context.PackageName;
			File directory;

			if (Environment.ExternalStorageState.Equals ("mounted")) {
				directory = new File (Path.Combine (Environment.ExternalStorageDirectory.AbsolutePath, string.Format ("Android/data/{0}", packageName)));
			} else {
				directory = new File (Path.Combine (Application.Context.FilesDir.AbsolutePath, "temp"));
			}

			if (directory.Exists()) {
				foreach(File f in directory.ListFiles())
				{
					f.Delete();
				}
			}
		}
	}
}
