// Stand-in for Splat's drawing part (IBitmap, IBitmapLoader, BitmapLoader) and its generated Resource class.
// A bitmap here keeps the encoded bytes and reads its size from the PNG or JPEG header; the Android
// mixins that turn it into a native bitmap live with the Android stand-in.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Splat
{
	public interface IBitmap : IDisposable
	{
		float Width { get; }
		float Height { get; }
	}

	public interface IBitmapLoader
	{
		Task<IBitmap> Load(Stream sourceStream, float? desiredWidth, float? desiredHeight);
		Task<IBitmap> LoadFromResource(string source, float? desiredWidth, float? desiredHeight);
	}

	public static class BitmapLoader
	{
		public static IBitmapLoader Current { get; set; } = new PlatformBitmapLoader();
	}

	/// <summary>An encoded PNG or JPEG image.</summary>
	public class EncodedBitmap : IBitmap
	{
		public EncodedBitmap(byte[] data)
		{
			if (!TryReadSize(data, out var width, out var height))
				throw new IOException("Failed to load bitmap from source stream: not a PNG or JPEG image");
			Data = data;
			Width = width;
			Height = height;
		}

		/// <summary>The encoded bytes; null after Dispose.</summary>
		public byte[] Data { get; private set; }
		public float Width { get; }
		public float Height { get; }

		public void Dispose() { Data = null; }

		static bool TryReadSize(byte[] d, out int width, out int height)
		{
			width = height = 0;
			// PNG: 8-byte signature, then the IHDR chunk with big-endian width and height at 16 and 20.
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				width = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
				height = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
				return true;
			}
			// JPEG: walk the segments up to a start-of-frame marker (C0-CF less C4, C8, CC).
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
				return false;
			for (int i = 2; i + 9 < d.Length; )
			{
				if (d[i] != 0xFF) return false;
				int marker = d[i + 1];
				if (marker == 0xFF) { i++; continue; }
				int length = d[i + 2] << 8 | d[i + 3];
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					height = d[i + 5] << 8 | d[i + 6];
					width = d[i + 7] << 8 | d[i + 8];
					return true;
				}
				i += 2 + length;
			}
			return false;
		}
	}

	public class PlatformBitmapLoader : IBitmapLoader
	{
		/// <summary>Opens the image of a named resource (e.g. a drawable); set by the host. Null or a null stream means not found.</summary>
		public static Func<string, Stream> ResourceOpener { get; set; }

		// Synchronous work in a finished task, so callers that block on .Result never wait on a captured context.
		public Task<IBitmap> Load(Stream sourceStream, float? desiredWidth, float? desiredHeight)
		{
			try
			{
				var buffer = new MemoryStream();
				sourceStream.CopyTo(buffer);
				return Task.FromResult<IBitmap>(new EncodedBitmap(buffer.ToArray()));
			}
			catch (Exception ex)
			{
				return Task.FromException<IBitmap>(ex);
			}
		}

		public Task<IBitmap> LoadFromResource(string source, float? desiredWidth, float? desiredHeight)
		{
			using (var stream = ResourceOpener?.Invoke(source))
			{
				if (stream == null)
					return Task.FromException<IBitmap>(new ArgumentException("Couldn't find resource " + source));
				return Load(stream, desiredWidth, desiredHeight);
			}
		}
	}

	public partial class Resource
	{
		public partial class String
		{
			public static int library_name;
		}
	}
}
