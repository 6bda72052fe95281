// Stand-in for Android's resource system (Android.Content.Res: Resources, Theme, TypedArray, AssetManager,
// Configuration; Android.Util.IAttributeSet): ids come from the application's generated Resource classes
// (AndroidHost.ResourceTypes) by reflection, values from the Resources/values/*.xml files, assets from a folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
	/// <summary>Resource ids by name and names by id, over the registered Resource classes, plus the values files.</summary>
	public static class ResourceTable
	{
		static readonly object Lock = new object();
		static Dictionary<int, string> _names;
		static Dictionary<string, int> _ids;
		static readonly Dictionary<string, int> Generated = new Dictionary<string, int>();
		static int _builtFor = -1, _nextId = 0x7f200000;
		static Dictionary<string, string> _values;
		static Dictionary<string, (string Parent, Dictionary<string, string> Items)> _styles;
		static Dictionary<string, Dictionary<string, int>> _enums;
		static string _valuesFolder;

		static string Kind(string nested)
		{
			switch (nested = nested.ToLowerInvariant())
			{
				case "attribute": return "attr";
				case "dimension": return "dimen";
				case "boolean": return "bool";
				case "animation": return "anim";
				default: return nested;
			}
		}
		static string Key(string name) => name.Replace('.', '_').ToLowerInvariant();

		static void Build()
		{
			if (_names != null && _builtFor == AndroidHost.ResourceTypes.Count) return;
			var names = new Dictionary<int, string>();
			var ids = new Dictionary<string, int>();
			foreach (var type in new[] { typeof(Android.Resource) }.Concat(AndroidHost.ResourceTypes))
			{
				var prefix = type == typeof(Android.Resource) ? "android:" : "";
				foreach (var nested in type.GetNestedTypes())
				{
					if (nested.Name == "Styleable") continue;
					foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
					{
						var value = (int)f.GetValue(null);
						var entry = prefix + Kind(nested.Name) + "/" + f.Name;
						ids.TryAdd(Key(entry), value);
						names.TryAdd(value, entry);
					}
				}
			}
			foreach (var g in Generated) { ids.TryAdd(g.Key, g.Value); names.TryAdd(g.Value, g.Key); }
			_names = names; _ids = ids; _builtFor = AndroidHost.ResourceTypes.Count;
		}

		/// <summary>"type/name" of a resource id ("android:id/list" for the framework's), or null.</summary>
		public static string NameOf(int id) { lock (Lock) { Build(); return _names.TryGetValue(id, out var n) ? n : null; } }

		/// <summary>The id of a resource; an unknown id name gets a new id when create is set, as aapt does for "@+id/".</summary>
		public static int IdOf(string type, string name, bool create = false)
		{
			lock (Lock)
			{
				Build();
				var key = Key(type + "/" + name);
				if (_ids.TryGetValue(key, out var id)) return id;
				if (!create) return 0;
				Generated[key] = id = _nextId++;
				_ids[key] = id; _names[id] = type + "/" + name;
				return id;
			}
		}

		/// <summary>Resolves "@+id/x", "@id/x", "@android:id/x", "@layout/x"… to an id; 0 if not a known reference.</summary>
		public static int Ref(string reference)
		{
			if (string.IsNullOrEmpty(reference) || reference[0] != '@' || reference == "@null") return 0;
			var create = reference.StartsWith("@+");
			var r = reference.TrimStart('@', '+');
			var slash = r.IndexOf('/');
			if (slash < 0) return 0;
			return IdOf(r.Substring(0, slash), r.Substring(slash + 1), create);
		}

		public static string ResourcesFolder => AndroidHost.ResourcesFolder;

		static void LoadValues()
		{
			var folder = ResourcesFolder == null ? null : System.IO.Path.Combine(ResourcesFolder, "values");
			if (_values != null && folder == _valuesFolder) return;
			_values = new Dictionary<string, string>();
			_styles = new Dictionary<string, (string, Dictionary<string, string>)>();
			_enums = new Dictionary<string, Dictionary<string, int>>();
			_valuesFolder = folder;
			if (folder == null || !Directory.Exists(folder)) return;
			foreach (var file in Directory.GetFiles(folder, "*.xml").OrderBy(f => f))
				foreach (var e in XDocument.Load(file).Root.Elements())
				{
					var name = (string)e.Attribute("name");
					var kind = e.Name.LocalName;
					if (name == null) continue;
					if (kind == "item") kind = (string)e.Attribute("type") ?? "item";
					switch (kind)
					{
						case "style":
							var parent = (string)e.Attribute("parent") ?? (name.Contains('.') ? name.Substring(0, name.LastIndexOf('.')) : null);
							_styles[Key(name)] = (parent?.Replace("@style/", ""), e.Elements("item").ToDictionary(i => (string)i.Attribute("name"), i => i.Value.Trim()));
							break;
						case "declare-styleable":
							foreach (var a in e.Elements("attr")) AddEnums(a);
							break;
						case "attr": AddEnums(e); break;
						case "string": _values["string/" + Key(name)] = Unescape(e.Value); break;
						default: _values[kind + "/" + Key(name)] = e.Value.Trim(); break;
					}
				}
		}
		static void AddEnums(XElement attr)
		{
			var values = attr.Elements().Where(x => x.Name.LocalName == "enum" || x.Name.LocalName == "flag").ToList();
			if (values.Count > 0) _enums[(string)attr.Attribute("name")] = values.ToDictionary(x => (string)x.Attribute("name"), x => ParseInt((string)x.Attribute("value")));
		}
		static int ParseInt(string s) => s.StartsWith("0x") ? Convert.ToInt32(s.Substring(2), 16) : int.Parse(s, CultureInfo.InvariantCulture);
		static string Unescape(string s)
		{
			s = s.Trim();
			if (s.Length > 1 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2);
			return s.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\@", "@");
		}

		/// <summary>The value a "@type/name" reference stands for (strings, colours, dimensions…), followed through
		/// further references; other text is returned as is, "@null" as null.</summary>
		public static string Resolve(string raw)
		{
			for (int depth = 0; raw != null && raw.StartsWith("@") && depth < 10; depth++)
			{
				if (raw == "@null") return null;
				var r = raw.Substring(1);
				if (r.StartsWith("android:color/")) return AndroidColor(r.Substring(14))?.ToString() ?? raw;
				lock (Lock)
				{
					LoadValues();
					var slash = r.IndexOf('/');
					if (slash < 0 || !_values.TryGetValue(r.Substring(0, slash) + "/" + Key(r.Substring(slash + 1)), out var v)) return raw;
					raw = v;
				}
			}
			return raw;
		}

		static Color? AndroidColor(string name) => name == "white" ? Color.White : name == "black" ? Color.Black : name == "transparent" ? Color.Transparent : (Color?)null;

		public static string Value(int id)
		{
			var name = NameOf(id);
			if (name == null) return null;
			if (name.StartsWith("android:color/")) return AndroidColor(name.Substring(14).ToLowerInvariant())?.ToString();
			var v = Resolve("@" + name);
			return v == "@" + name ? null : v;
		}

		/// <summary>A style's items, its parents' items included (a child's item wins).</summary>
		public static Dictionary<string, string> StyleItems(string styleName)
		{
			var result = new Dictionary<string, string>();
			lock (Lock)
			{
				LoadValues();
				for (int depth = 0; styleName != null && depth < 20 && _styles.TryGetValue(Key(styleName), out var style); depth++)
				{
					foreach (var item in style.Items) result.TryAdd(item.Key, item.Value);
					styleName = style.Parent;
				}
			}
			return result;
		}

		public static int? EnumValue(string attr, string value)
		{
			lock (Lock)
			{
				LoadValues();
				if (!_enums.TryGetValue(attr, out var map)) return null;
				int result = 0; bool any = false;
				foreach (var part in value.Split('|')) if (map.TryGetValue(part.Trim(), out var v)) { result |= v; any = true; }
				return any ? result : (int?)null;
			}
		}

		/// <summary>Attribute names of a styleable array ("android:layout_height", "MvxBind"): found from the
		/// Styleable field holding this very array and its index constants, else from the attribute ids.</summary>
		public static string[] AttributeNames(int[] attrs)
		{
			var names = new string[attrs.Length];
			foreach (var styleable in AndroidHost.ResourceTypes.Select(t => t.GetNestedType("Styleable")).Where(t => t != null))
			{
				var field = styleable.GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => ReferenceEquals(f.GetValue(null), attrs));
				if (field == null) continue;
				foreach (var f in styleable.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int) && f.Name.StartsWith(field.Name + "_")))
				{
					var index = (int)f.GetValue(null);
					var n = f.Name.Substring(field.Name.Length + 1);
					if (index >= 0 && index < names.Length && names[index] == null) names[index] = n.StartsWith("android_") ? "android:" + n.Substring(8) : n;
				}
			}
			for (int i = 0; i < attrs.Length; i++)
				if (names[i] == null && NameOf(attrs[i]) is string n)
					names[i] = n.StartsWith("android:") ? "android:" + Regex.Replace(n.Substring(n.IndexOf('/') + 1), "(?<=[a-z])([A-Z])", "_$1").ToLowerInvariant() : n.Substring(n.IndexOf('/') + 1);
			return names;
		}

		/// <summary>A dimension ("16dp", "12sp", "3px", "@dimen/x") in pixels.</summary>
		public static float Dimension(string raw, float defValue = 0)
		{
			raw = Resolve(raw);
			var m = raw == null ? null : Regex.Match(raw.Trim(), @"^(-?[0-9.]+)\s*(dp|dip|sp|px)?$");
			if (m == null || !m.Success) return defValue;
			var v = float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
			var unit = m.Groups[2].Value;
			return unit == "dp" || unit == "dip" ? v * AndroidHost.Density : unit == "sp" ? v * AndroidHost.DisplayMetrics.ScaledDensity : v;
		}

		/// <summary>The image file of a drawable resource (Resources/drawable*/name.png|jpg|gif), or null.</summary>
		public static string DrawableFile(string name)
		{
			if (ResourcesFolder == null || !Directory.Exists(ResourcesFolder)) return null;
			return Directory.GetDirectories(ResourcesFolder, "drawable*").OrderBy(d => d.Length)
				.SelectMany(d => Directory.GetFiles(d))
				.FirstOrDefault(f => Key(System.IO.Path.GetFileNameWithoutExtension(f).Replace(".9", "")) == Key(name) && !f.EndsWith(".xml"));
		}

		/// <summary>The layout file of a layout resource id (Resources/layout/name.xml, name compared without case).</summary>
		public static string LayoutFile(int id)
		{
			var name = NameOf(id);
			if (name == null || !name.StartsWith("layout/")) throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x") + " is not a layout");
			var folder = ResourcesFolder == null ? null : System.IO.Path.Combine(ResourcesFolder, "layout");
			var file = folder != null && Directory.Exists(folder) ? Directory.GetFiles(folder, "*.xml").FirstOrDefault(f => Key(System.IO.Path.GetFileNameWithoutExtension(f)) == Key(name.Substring(7))) : null;
			return file ?? throw new Resources.NotFoundException("Layout file not found for " + name + " in " + folder);
		}
	}

	/// <summary>
	/// Empty in this stub, unlike Android's Configuration, which carries fields such as
	/// orientation, locale and screen size.
	/// </summary>
	public class Configuration : Java.Lang.Object { }

	public class Resources : Java.Lang.Object
	{
		public class NotFoundException : Java.Lang.RuntimeException { public NotFoundException(string message) : base(message) { } }

		public class Theme : Java.Lang.Object
		{
			public TypedArray ObtainStyledAttributes(int resid, int[] attrs) => ObtainStyledAttributes(null, attrs, 0, resid);
			/// <summary>Values come from the attribute set first, then from the defStyleRes style.</summary>
			public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes)
			{
				var names = ResourceTable.AttributeNames(attrs);
				var style = defStyleRes == 0 ? new Dictionary<string, string>() : ResourceTable.StyleItems(ResourceTable.NameOf(defStyleRes)?.Substring(6));
				var values = names.Select(n =>
				{
					if (n == null) return null;
					var android = n.StartsWith("android:");
					var local = android ? n.Substring(8) : n;
					var xs = set as XmlAttributeSet;
					var v = android ? set?.GetAttributeValue(XmlAttributeSet.AndroidNamespace, local) : xs?.GetAppAttributeValue(local);
					if (v == null) style.TryGetValue(n, out v);
					if (v == null && !android) v = style.FirstOrDefault(i => i.Key.EndsWith(":" + local)).Value;
					return v;
				}).ToArray();
				return new TypedArray(names, values);
			}
		}

		public DisplayMetrics DisplayMetrics => AndroidHost.DisplayMetrics;
		public Theme NewTheme() => new Theme();

		string Required(int id) => ResourceTable.Value(id) ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x") + " (" + ResourceTable.NameOf(id) + ")");
		public string GetString(int id) => Required(id);
		public Color GetColor(int id) => Color.ParseColor(Required(id));
		public float GetDimension(int id) => ResourceTable.Dimension(Required(id));
		/// <summary>
		/// Rounds to the nearest pixel only; Android also makes any non-zero size at least one
		/// pixel, so 0.3dp gives 0 here but 1 on Android.
		/// </summary>
		public int GetDimensionPixelSize(int id) => (int)Math.Round(GetDimension(id));
		/// <summary>
		/// defPackage is ignored, and name must be the bare entry name; Android also accepts a full
		/// "package:type/entry" name. An unknown name gives 0, as on Android.
		/// </summary>
		public int GetIdentifier(string name, string defType, string defPackage) => ResourceTable.IdOf(defType, name);

		/// <summary>An image file gives a BitmapDrawable, a colour a ColorDrawable; anything else keeps its name.</summary>
		public Drawable GetDrawable(int id)
		{
			var name = ResourceTable.NameOf(id) ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
			if (name.StartsWith("color/")) return new ColorDrawable(GetColor(id));
			var file = ResourceTable.DrawableFile(name.Substring(name.IndexOf('/') + 1));
			var bitmap = file == null ? null : BitmapFactory.DecodeFile(file);
			// Android inflates XML drawables such as shapes and selectors; this stub never reads
			// them, since DrawableFile skips .xml files.
			return bitmap != null ? new BitmapDrawable(bitmap) : (Drawable)new ResourceDrawable(name);
		}
	}

	public class TypedArray : Java.Lang.Object
	{
		readonly string[] _names, _values;
		internal TypedArray(string[] names, string[] values) { _names = names; _values = values; }
		string Raw(int index) => index >= 0 && index < _values.Length ? _values[index] : null;
		string Val(int index) => ResourceTable.Resolve(Raw(index));
		public bool HasValue(int index) => Raw(index) != null;
		public string GetString(int index) => Val(index);
		public bool GetBoolean(int index, bool defValue) => bool.TryParse(Val(index), out var b) ? b : defValue;
		/// <summary>Numbers, or the names of the attribute's enum/flag values.</summary>
		public int GetInt(int index, int defValue)
		{
			var v = Val(index);
			if (v == null) return defValue;
			if (int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) return i;
			var name = _names[index];
			return ResourceTable.EnumValue(name.Substring(name.IndexOf(':') + 1), v) ?? defValue;
		}
		public float GetDimension(int index, float defValue) => ResourceTable.Dimension(Raw(index), defValue);
		public int GetDimensionPixelSize(int index, int defValue) => (int)Math.Round(GetDimension(index, defValue));
		public int GetResourceId(int index, int defValue) { var id = ResourceTable.Ref(Raw(index)); return id == 0 ? defValue : id; }
		/// <summary>
		/// Does nothing in this stub; Android returns the array to a pool and throws if it is
		/// recycled a second time.
		/// </summary>
		public void Recycle() { }
	}

	/// <summary>Reads the files of the assets folder (AndroidHost.AssetsFolder).</summary>
	public class AssetManager : Java.Lang.Object
	{
		string Full(string path) => System.IO.Path.Combine(AndroidHost.AssetsFolder ?? throw new Java.IO.IOException("AndroidHost.AssetsFolder is not set"), path ?? "");
		public string[] List(string path)
		{
			var dir = Full(path);
			return Directory.Exists(dir) ? Directory.GetFileSystemEntries(dir).Select(System.IO.Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray() : new string[0];
		}
		public Stream Open(string fileName) => File.Exists(Full(fileName)) ? File.OpenRead(Full(fileName)) : throw new Java.IO.FileNotFoundException(fileName);
	}
}

namespace Android.Util
{
	public interface IAttributeSet : Android.Runtime.IJavaObject
	{
		int AttributeCount { get; }
		string GetAttributeName(int index);
		string GetAttributeValue(int index);
		string GetAttributeValue(string namespaceURI, string name);
		int GetAttributeIntValue(string namespaceURI, string attribute, int defaultValue);
		bool GetAttributeBooleanValue(string namespaceURI, string attribute, bool defaultValue);
		int GetAttributeResourceValue(string namespaceURI, string attribute, int defaultValue);
	}

	/// <summary>The attributes of one layout element, with the items of its style="@style/x" added where the element
	/// does not set them. Attributes holds them raw, with their namespace URIs.</summary>
	public class XmlAttributeSet : Java.Lang.Object, IAttributeSet
	{
		public const string AndroidNamespace = "http://schemas.android.com/apk/res/android";
		public const string AutoNamespace = "http://schemas.android.com/apk/res-auto";
		readonly List<(string Namespace, string Name, string Value)> _attrs;

		public XmlAttributeSet(XElement element)
		{
			Element = element;
			_attrs = element.Attributes().Where(a => !a.IsNamespaceDeclaration).Select(a => (a.Name.NamespaceName, a.Name.LocalName, a.Value)).ToList();
			// Android's AttributeSet holds only the attributes written on the element; merging the
			// style's items here means every lookup through this set also sees them.
			var style = (string)element.Attribute("style");
			if (style != null)
				foreach (var item in Android.Content.Res.ResourceTable.StyleItems(style.Replace("@style/", "")))
				{
					var android = item.Key.StartsWith("android:");
					var local = item.Key.Substring(item.Key.IndexOf(':') + 1);
					if (android ? GetAttributeValue(AndroidNamespace, local) == null : GetAppAttributeValue(local) == null)
						_attrs.Add((android ? AndroidNamespace : AutoNamespace, local, item.Value));
				}
		}

		public XElement Element { get; }
		public string ElementName => Element.Name.LocalName;
		public IReadOnlyList<(string Namespace, string Name, string Value)> Attributes => _attrs;
		public int AttributeCount => _attrs.Count;
		public string GetAttributeName(int index) => _attrs[index].Name;
		public string GetAttributeNamespace(int index) => _attrs[index].Namespace;
		public string GetAttributeValue(int index) => _attrs[index].Value;
		public string GetAttributeValue(string namespaceURI, string name) => _attrs.FirstOrDefault(a => a.Name == name && a.Namespace == (namespaceURI ?? "")).Value;
		/// <summary>An attribute in any namespace other than android's (local:, app:, res-auto…), or none.</summary>
		public string GetAppAttributeValue(string name) => _attrs.FirstOrDefault(a => a.Name == name && a.Namespace != AndroidNamespace).Value;
		/// <summary>
		/// int.TryParse reads decimal only; Android's AttributeSet also reads "0x" and "#"
		/// hexadecimal and leading-zero octal values.
		/// </summary>
		public int GetAttributeIntValue(string ns, string attribute, int defaultValue) => int.TryParse(GetAttributeValue(ns, attribute), out var v) ? v : defaultValue;
		/// <summary>
		/// bool.TryParse takes only "true" and "false" in any case, so "1" gives the default here,
		/// whereas Android counts "1" as true.
		/// </summary>
		public bool GetAttributeBooleanValue(string ns, string attribute, bool defaultValue) => bool.TryParse(GetAttributeValue(ns, attribute), out var v) ? v : defaultValue;
		public int GetAttributeResourceValue(string ns, string attribute, int defaultValue) { var id = Android.Content.Res.ResourceTable.Ref(GetAttributeValue(ns, attribute)); return id == 0 ? defaultValue : id; }

		/// <summary>An android: attribute with its "@string/…"-style reference resolved.</summary>
		internal static string Text(IAttributeSet set, string name) => Android.Content.Res.ResourceTable.Resolve(set?.GetAttributeValue(AndroidNamespace, name));
		internal static int Dimension(IAttributeSet set, string name, int defValue) => (int)Math.Round(Android.Content.Res.ResourceTable.Dimension(set?.GetAttributeValue(AndroidNamespace, name), defValue));
		internal static int ResourceId(IAttributeSet set, string name) => Android.Content.Res.ResourceTable.Ref(set?.GetAttributeValue(AndroidNamespace, name));
	}
}
