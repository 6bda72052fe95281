using System.IO;
using System.Linq;
using Android.Content;
using MelnoVia.Core.Services;
using MelnoVia.Core.Util;

namespace MelnoVia.Droid.Services
{
	public class DroidZenritixPathService : ZenritixPathServiceBase
	{
		private readonly string _internalFilesDir;

		public DroidZenritixPathService(Context context, IZenritixSetupService setupService) : base(setupService)
		{
			_internalFilesDir = context.FilesDir.AbsolutePath;
		}

		public override string GetZenritixCacheLocation()
		{
			return _internalFilesDir;
		}

		public override string GetRepositoryNativePath()
		{
			// File path to the platform specific repository file.
			return Path.Combine(GetZenritixCacheLocation(), "apprs.sql");
		}

		public override void ExtractNativePreinstallData()
		{
			// The asset name is derived from the calrira GUID; when no such asset is packaged,
			// nothing is extracted.
			var blobsDbAssetName = Ascii85.EncodeGuidNoDashes(_setupService.CalriRaGuid) + ".blobs.db";
			var assetManager = Android.App.Application.Context.Assets;
			if (!assetManager.List("").Contains(blobsDbAssetName))
				return;

			using (var inputStream = new Java.IO.BufferedInputStream(assetManager.Open(blobsDbAssetName))) {
				// Extracts into the cache dir, not into GetZenritixCacheLocation's files dir.
				var outDirStr = Android.App.Application.Context.CacheDir.AbsolutePath;
				(new Java.IO.File(outDirStr)).Mkdirs();
				var outFile = new Java.IO.File(Path.Combine(outDirStr, "blobs.db"));
				// An existing blobs.db is never overwritten, so extraction runs once until the
				// cache dir is cleared.
				if (outFile.Exists())
					return;

				var outFileOutputStream = new Java.IO.FileOutputStream(outFile);

				// The whole asset is buffered in memory, then written in a single call.
				var tmpBuf = new byte[1024];
				var total = new Java.IO.ByteArrayOutputStream();
				while (true) {
					int bytesRead;
					if ((bytesRead = inputStream.Read(tmpBuf)) == -1)
						break;
					total.Write(tmpBuf, 0, bytesRead);
				}
				outFileOutputStream.Write(total.ToByteArray());
				outFileOutputStream.Flush();
				outFileOutputStream.Close();
				inputStream.Close();
			}
		}
	}
}
