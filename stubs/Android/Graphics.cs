// Stand-in for Android.Graphics and Android.Graphics.Drawables: colours, bitmaps that keep their encoded bytes
// (size read from the PNG/JPEG/GIF header), and a canvas that records what is drawn on it.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.Graphics
{
	/// <summary>
	/// Stands in for Android's graphics classes without pixels: BitmapFactory builds a Bitmap only
	/// from a PNG, JPEG or GIF header and gives null for other formats such as WebP or BMP, which
	/// Android decodes, and each drawable draws by adding one line to the canvas's Operations
	/// instead of painting.
	/// </summary>
	public struct Color
	{
		readonly int _argb;
		public Color(int argb) { _argb = argb; }
		public Color(int r, int g, int b) : this(r, g, b, 255) { }
		public Color(int r, int g, int b, int a) { _argb = (a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255); }
		public byte A => (byte)(_argb >> 24);
		public byte R => (byte)(_argb >> 16);
		public byte G => (byte)(_argb >> 8);
		public byte B => (byte)_argb;
		public int ToArgb() => _argb;
		public static explicit operator int(Color c) => c._argb;
		public override string ToString() => "#" + ((uint)_argb).ToString("X8");

		public static Color Transparent => new Color(0);
		public static Color White => new Color(unchecked((int)0xFFFFFFFF));
		public static Color Black => new Color(unchecked((int)0xFF000000));
		public static Color Gray => new Color(unchecked((int)0xFF888888));
		public static Color LightGray => new Color(unchecked((int)0xFFCCCCCC));
		public static Color DarkGray => new Color(unchecked((int)0xFF444444));

		/// <summary>Accepts #RGB, #ARGB, #RRGGBB and #AARRGGBB.</summary>
		public static Color ParseColor(string s)
		{
			var h = s.TrimStart('#');
			if (h.Length == 3 || h.Length == 4) h = string.Concat(Array.ConvertAll(h.ToCharArray(), c => new string(c, 2)));
			var v = Convert.ToUInt32(h, 16);
			return new Color(unchecked((int)(h.Length == 6 ? v | 0xFF000000 : v)));
		}

		public static void ColorToHSV(Color color, float[] hsv)
		{
			float r = color.R / 255f, g = color.G / 255f, b = color.B / 255f;
			float max = Math.Max(r, Math.Max(g, b)), min = Math.Min(r, Math.Min(g, b)), d = max - min;
			float h = d == 0 ? 0 : max == r ? 60 * (((g - b) / d) % 6) : max == g ? 60 * ((b - r) / d + 2) : 60 * ((r - g) / d + 4);
			hsv[0] = h < 0 ? h + 360 : h;
			hsv[1] = max == 0 ? 0 : d / max;
			hsv[2] = max;
		}

		public static Color HSVToColor(float[] hsv) => HSVToColor(255, hsv);
		public static Color HSVToColor(int alpha, float[] hsv)
		{
			float h = (hsv[0] % 360 + 360) % 360, s = Math.Clamp(hsv[1], 0, 1), v = Math.Clamp(hsv[2], 0, 1);
			float c = v * s, x = c * (1 - Math.Abs(h / 60 % 2 - 1)), m = v - c;
			float r, g, b;
			if (h < 60) (r, g, b) = (c, x, 0f); else if (h < 120) (r, g, b) = (x, c, 0f); else if (h < 180) (r, g, b) = (0f, c, x);
			else if (h < 240) (r, g, b) = (0f, x, c); else if (h < 300) (r, g, b) = (x, 0f, c); else (r, g, b) = (c, 0f, x);
			return new Color((int)Math.Round((r + m) * 255), (int)Math.Round((g + m) * 255), (int)Math.Round((b + m) * 255), alpha);
		}
	}

	public class Bitmap : Java.Lang.Object
	{
		public sealed class CompressFormat : Java.Lang.Object
		{
			CompressFormat() { }
			public static CompressFormat Png { get; } = new CompressFormat();
			public static CompressFormat Jpeg { get; } = new CompressFormat();
		}

		internal Bitmap(int width, int height, byte[] data) { Width = width; Height = height; EncodedData = data; }
		public int Width { get; }
		public int Height { get; }
		/// <summary>The encoded image this bitmap was decoded from.</summary>
		public byte[] EncodedData { get; private set; }
		public bool IsRecycled { get; private set; }
		public void Recycle() { IsRecycled = true; EncodedData = null; }
		/// <summary>
		/// The scaled bitmap keeps the source's encoded bytes, so unlike Android it compresses to
		/// the unscaled image.
		/// </summary>
		public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) =>
			dstWidth == src.Width && dstHeight == src.Height ? src : new Bitmap(dstWidth, dstHeight, src.EncodedData);

		/// <summary>Writes the encoded image the bitmap came from (a recycled one has nothing to write).</summary>
		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			// Format and quality are ignored, unlike Android, which re-encodes to the asked
			// format; a recycled bitmap gives false here, where Android throws
			// IllegalStateException.
			if (EncodedData == null) return false;
			stream.Write(EncodedData, 0, EncodedData.Length);
			return true;
		}
	}

	public static class BitmapFactory
	{
		/// <summary>Null when the data is not a PNG, JPEG or GIF image, as in Android.</summary>
		public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
		{
			var bytes = new byte[length];
			Array.Copy(data, offset, bytes, 0, length);
			return TryReadSize(bytes, out var w, out var h) ? new Bitmap(w, h, bytes) : null;
		}
		public static Bitmap DecodeStream(Stream stream) { var ms = new MemoryStream(); stream.CopyTo(ms); return DecodeByteArray(ms.ToArray(), 0, (int)ms.Length); }
		public static Bitmap DecodeFile(string pathName) => File.Exists(pathName) ? DecodeByteArray(File.ReadAllBytes(pathName), 0, (int)new FileInfo(pathName).Length) : null;

		internal static bool TryReadSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
				h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
				return true;
			}
			if (d.Length >= 10 && d[0] == 'G' && d[1] == 'I' && d[2] == 'F') { w = d[6] | d[7] << 8; h = d[8] | d[9] << 8; return true; }
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
			for (int i = 2; i + 9 < d.Length;)
			{
				if (d[i] != 0xFF) return false;
				int marker = d[i + 1];
				if (marker == 0xFF) { i++; continue; }
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					h = d[i + 5] << 8 | d[i + 6];
					w = d[i + 7] << 8 | d[i + 8];
					return true;
				}
				i += 2 + (d[i + 2] << 8 | d[i + 3]);
			}
			return false;
		}
	}

	public class Rect : Java.Lang.Object
	{
		public int Left, Top, Right, Bottom;
		public Rect() { }
		public Rect(int left, int top, int right, int bottom) { Set(left, top, right, bottom); }
		public void Set(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public int Width() => Right - Left;
		public int Height() => Bottom - Top;
		public override string ToString() => $"Rect({Left}, {Top} - {Right}, {Bottom})";
	}

	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

	public class Typeface : Java.Lang.Object
	{
		Typeface(string family, TypefaceStyle style) { Family = family; Style = style; }
		/// <summary>The family name or the font file this typeface was made from.</summary>
		public string Family { get; }
		public TypefaceStyle Style { get; }
		public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);
		public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface((family ?? Default).Family, style);
		public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName ?? Default.Family, style);
		public static Typeface CreateFromAsset(Content.Res.AssetManager mgr, string path) { mgr.Open(path).Dispose(); return new Typeface(path, TypefaceStyle.Normal); }
		public static Typeface CreateFromFile(string path) => File.Exists(path) ? new Typeface(path, TypefaceStyle.Normal) : throw new Java.Lang.RuntimeException("Font not found " + path);
	}

	public class Paint : Java.Lang.Object
	{
		public sealed class Style : Java.Lang.Object { Style() { } public static Style Fill { get; } = new Style(); public static Style Stroke { get; } = new Style(); }
		public sealed class Align : Java.Lang.Object { Align() { } public static Align Left { get; } = new Align(); public static Align Center { get; } = new Align(); public static Align Right { get; } = new Align(); }
		public Color Color { get; set; } = Color.Black;
		public bool AntiAlias { get; set; }
		public bool FakeBoldText { get; set; }
		public float TextSize { get; set; } = 12;
		public float StrokeWidth { get; set; }
		public Align TextAlign { get; set; } = Align.Left;
		public Style PaintStyle { get; private set; } = Style.Fill;
		public void SetStyle(Style style) => PaintStyle = style;
	}

	/// <summary>Records each drawing call as a line of text in Operations, and the texts and circles with their places.</summary>
	public class Canvas : Java.Lang.Object
	{
		public List<string> Operations { get; } = new List<string>();
		public List<(string Text, float X, float Y)> Texts { get; } = new List<(string, float, float)>();
		public List<(float X, float Y)> Circles { get; } = new List<(float, float)>();
		public void DrawRect(Rect r, Paint p) => Operations.Add($"rect {r.Left},{r.Top},{r.Right},{r.Bottom} {p.Color}");
		public void DrawText(string text, float x, float y, Paint p) { Operations.Add($"text \"{text}\" {x},{y} {p.Color}"); Texts.Add((text, x, y)); }
		public void DrawCircle(float cx, float cy, float radius, Paint p) { Operations.Add($"circle {cx},{cy} r{radius} {p.Color}"); Circles.Add((cx, cy)); }
		public void DrawLine(float startX, float startY, float stopX, float stopY, Paint p) => Operations.Add($"line {startX},{startY},{stopX},{stopY} {p.Color}");
	}
}

namespace Android.Graphics.Drawables
{
	public abstract class Drawable : Java.Lang.Object
	{
		public Rect Bounds { get; } = new Rect();
		public void SetBounds(int left, int top, int right, int bottom) => Bounds.Set(left, top, right, bottom);
		public abstract void Draw(Canvas canvas);
	}

	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
		public BitmapDrawable(Content.Res.Resources res, Bitmap bitmap) : this(bitmap) { }
		public Bitmap Bitmap { get; }
		public override void Draw(Canvas canvas) => canvas.Operations.Add($"bitmap {Bitmap?.Width}x{Bitmap?.Height} {Bounds}");
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable(Color color) { Color = color; }
		public Color Color { get; set; }
		public override void Draw(Canvas canvas) => canvas.Operations.Add($"fill {Color} {Bounds}");
	}

	/// <summary>A drawable resource the stand-in cannot decode (an XML drawable, or a file not found): keeps its name.</summary>
	public class ResourceDrawable : Drawable
	{
		internal ResourceDrawable(string name) { Name = name; }
		public string Name { get; }
		public override void Draw(Canvas canvas) => canvas.Operations.Add($"drawable {Name} {Bounds}");
	}
}
