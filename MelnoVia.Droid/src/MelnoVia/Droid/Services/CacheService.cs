/*
 * Builds the on-disk cache folder path for a named subdirectory. Initialize resolves it at startup
 * and then starts a background task.
 */
using System;
using System.IO;
using Android.Content;
using Android.OS;
using Java.IO;
using Environment = Android.OS.Environment;
using File = Java.IO.File;

namespace MelnoVia.Droid.Services
{
	public class CacheService
	{
		public static void Initialize (Context context, string cacheDirName)
		{
			GetDiskCacheDir (context, cacheDirName);

			var task = new System.Threading.Tasks.Task (() => {
			});
			task.Start ();
		}

		static Java.IO.File GetDiskCacheDir (Context context, string cacheDirName)
		{
			var cachePath = "";
			// External cache is used when external storage is mounted or built in (not removable).
			// Otherwise the app's internal cache directory is used.
			if (Equals (Environment.ExternalStorageState, Environment.MediaMounted) || !Android.OS.Environment.IsExternalStorageRemovable) {
				cachePath = context.ExternalCacheDir.Path;
			} else {
				cachePath = context.CacheDir.Path;
			}

			// With cacheDirName "images" the result is <cacheDir>/images. Only a File handle is
			// built here; the folder itself is not created.
			return new Java.IO.File (cachePath + Java.IO.File.Separator + cacheDirName);
		}
	}
}
