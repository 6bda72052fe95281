// Stand-in for MvvmCross 4.x data binding on Android (MvvmCross.Binding and MvvmCross.Binding.Droid assemblies):
// binding contexts, BindingInflate applying the layout's MvxBind attributes ("Target Source.Path, Converter=Name,
// ConverterParameter=x, FallbackValue=y; ..."), value converters found by class name, the library Resource mirror
// and the namespaces the project imports. Written from the project's callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Attributes;
using MvvmCross.Binding.Droid.Drawable;
using MvvmCross.Binding.Extensions;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.UI;
using MvvmCross.Plugins.Color.Droid;

namespace MvvmCross.Binding.BindingContext
{
	/// <summary>
	/// This stub's interface has only DataContext and ClearAllBindings. MvvmCross's interface also
	/// declares a DataContextChanged event and members such as DelayBind and RegisterBinding, so
	/// setting DataContext here raises no event.
	/// </summary>
	public interface IMvxBindingContext
	{
		/// <summary>Setting it re-evaluates every binding made through this context.</summary>
		object DataContext { get; set; }
		void ClearAllBindings();
	}

	public interface IMvxBindingContextOwner { IMvxBindingContext BindingContext { get; set; } }
}

namespace MvvmCross.Binding.Droid.BindingContext
{
	using MvvmCross.Binding.BindingContext;

	public interface IMvxLayoutInflaterHolder { LayoutInflater LayoutInflater { get; } }

	public interface IMvxAndroidBindingContext : IMvxBindingContext
	{
		IMvxLayoutInflaterHolder LayoutInflaterHolder { get; }
		View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot);
	}

	public class MvxAndroidBindingContext : IMvxAndroidBindingContext
	{
		private readonly List<MvxViewBinding> _bindings = new List<MvxViewBinding>();
		private object _dataContext;

		public MvxAndroidBindingContext(IMvxLayoutInflaterHolder layoutInflaterHolder, object dataContext = null)
		{
			LayoutInflaterHolder = layoutInflaterHolder;
			_dataContext = dataContext;
		}

		public IMvxLayoutInflaterHolder LayoutInflaterHolder { get; }

		public object DataContext
		{
			get => _dataContext;
			set
			{
				_dataContext = value;
				foreach (var binding in _bindings.ToArray())
					binding.SetSource(value);
			}
		}

		public void ClearAllBindings()
		{
			foreach (var binding in _bindings)
				binding.Clear();
			_bindings.Clear();
		}

		/// <summary>Inflates through a copy of the holder's inflater and binds each view that has an MvxBind attribute.</summary>
		public View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot)
		{
			var inflater = LayoutInflaterHolder.LayoutInflater;
			inflater = inflater.CloneInContext(inflater.Context);
			EventHandler<LayoutInflater.ViewInflatedEventArgs> onInflated = (sender, e) =>
			{
				if (e.Inflater != inflater) return;
				foreach (var description in MvxBindingDescriptionParser.Parse(e.Attributes.GetAppAttributeValue("MvxBind") ?? ""))
				{
					var binding = MvxViewBinding.Create(e.View, description);
					if (binding == null) continue;
					_bindings.Add(binding);
					binding.SetSource(_dataContext);
				}
			};
			LayoutInflater.ViewInflated += onInflated;
			try { return inflater.Inflate(resourceId, viewGroup, attachToRoot); }
			finally { LayoutInflater.ViewInflated -= onInflated; }
		}
	}

	public static class MvxBindingContextOwnerExtensions
	{
		public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
			=> owner.BindingInflate(resourceId, viewGroup, viewGroup != null);

		public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup, bool attachToRoot)
			=> ((IMvxAndroidBindingContext)owner.BindingContext).BindingInflate(resourceId, viewGroup, attachToRoot);
	}

	/// <summary>One "Target Source" clause between a view and a source path of the data context.</summary>
	internal sealed class MvxViewBinding
	{
		private readonly MvxBindingDescription _description;
		private readonly IMvxValueConverter _converter;
		private readonly Type _targetType;
		private readonly Action<object> _setTarget;
		private Action _clear;
		private readonly List<INotifyPropertyChanged> _hooked = new List<INotifyPropertyChanged>();
		private object _source;
		private bool _settingTarget;

		private MvxViewBinding(MvxBindingDescription description, Type targetType, Action<object> setTarget)
		{
			_description = description;
			_targetType = targetType;
			_setTarget = setTarget;
			if (description.Converter != null && (_converter = MvxValueConverterLookup.Find(description.Converter)) == null)
				Mvx.Trace("MvxBind: no value converter named {0}; binding {1} without it", description.Converter, description.Target);
		}

		/// <summary>Null (with a trace) when the view has nothing of that name to bind.</summary>
		public static MvxViewBinding Create(View view, MvxBindingDescription d)
		{
			switch (d.Target)
			{
				case "Visible": return new MvxViewBinding(d, typeof(bool), v => view.Visibility = Truthy(v) ? ViewStates.Visible : ViewStates.Gone);
				case "Hidden": return new MvxViewBinding(d, typeof(bool), v => view.Visibility = Truthy(v) ? ViewStates.Gone : ViewStates.Visible);
				case "BackgroundColor": return new MvxViewBinding(d, typeof(Color), v => view.SetBackgroundColor(ToColor(v)));
				case "TextColor" when view is TextView text: return new MvxViewBinding(d, typeof(Color), v => text.SetTextColor(ToColor(v)));
				case "Bitmap" when view is ImageView image: return new MvxViewBinding(d, typeof(Bitmap), v => image.SetImageDrawable(MvxDrawableValues.ToDrawable(v)));
			}
			var property = FindProperty(view.GetType(), d.Target);
			if (property != null && property.CanWrite)
			{
				var binding = new MvxViewBinding(d, property.PropertyType, v => property.SetValue(view, Coerce(v, property.PropertyType)));
				if (property.IsDefined(typeof(MvxSetToNullAfterBindingAttribute)))
					binding._clear = () => property.SetValue(view, null);
				if (d.Target == "Text" && view is EditText edit)
					edit.TextChanged += (s, e) => binding.SetSourceValue(edit.Text);
				else if (d.Target == "Checked" && view is CompoundButton button)
					button.CheckedChange += (s, e) => binding.SetSourceValue(e.IsChecked);
				return binding;
			}
			var evt = view.GetType().GetEvent(d.Target, BindingFlags.Public | BindingFlags.Instance);
			if (evt != null)
			{
				var invoker = new CommandInvoker();
				evt.AddEventHandler(view, Delegate.CreateDelegate(evt.EventHandlerType, invoker, typeof(CommandInvoker).GetMethod(nameof(CommandInvoker.Handle))));
				return new MvxViewBinding(d, typeof(ICommand), v => invoker.Command = v as ICommand);
			}
			Mvx.Trace("MvxBind: {0} has no target named {1}", view.GetType().Name, d.Target);
			return null;
		}

		private sealed class CommandInvoker
		{
			public ICommand Command;
			public void Handle(object sender, EventArgs e) { if (Command != null && Command.CanExecute(null)) Command.Execute(null); }
		}

		/// <summary>The most derived public property of that name (the project's views hide some with new).</summary>
		private static PropertyInfo FindProperty(Type type, string name)
		{
			for (var t = type; t != null; t = t.BaseType)
			{
				var property = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (property != null && property.GetIndexParameters().Length == 0) return property;
			}
			return null;
		}

		public void SetSource(object source) { _source = source; Refresh(); }

		public void Clear()
		{
			Unhook();
			_source = null;
			_clear?.Invoke();
		}

		private void Unhook()
		{
			foreach (var notifying in _hooked)
				notifying.PropertyChanged -= OnSourcePropertyChanged;
			_hooked.Clear();
		}

		private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (!string.IsNullOrEmpty(e.PropertyName) && !_description.Path.Contains(e.PropertyName)) return;
			if (AndroidHost.IsMainThread) Refresh(); else AndroidHost.Post(Refresh);
		}

		/// <summary>Walks the path, listening to each object on it, and sets the target from its end (converted), or
		/// from the fallback value when the path does not resolve.</summary>
		private void Refresh()
		{
			Unhook();
			var value = _source;
			var found = true;
			foreach (var part in _description.Path)
			{
				if (value is INotifyPropertyChanged notifying)
				{
					notifying.PropertyChanged += OnSourcePropertyChanged;
					_hooked.Add(notifying);
				}
				var property = value == null ? null : FindProperty(value.GetType(), part);
				if (property == null) { found = false; break; }
				value = property.GetValue(value);
			}
			if (!found)
			{
				if (_source == null || !_description.HasFallback) return;
				value = _description.FallbackValue;
			}
			else if (_converter != null)
			{
				try { value = _converter.Convert(value, _targetType, _description.ConverterParameter, CultureInfo.CurrentUICulture); }
				catch (Exception e)
				{
					// as in MvvmCross, a failing converter leaves the target as it is (or at its fallback value)
					Mvx.Trace("MvxBind: converter {0} failed: {1}", _description.Converter, e.Message);
					if (!_description.HasFallback) return;
					value = _description.FallbackValue;
				}
			}
			_settingTarget = true;
			try { _setTarget(value); }
			finally { _settingTarget = false; }
		}

		/// <summary>Two-way targets write the view's value back to the last property of the path.</summary>
		private void SetSourceValue(object value)
		{
			if (_settingTarget || _description.Path.Length == 0) return;
			var owner = _source;
			foreach (var part in _description.Path.Take(_description.Path.Length - 1))
				owner = owner == null ? null : FindProperty(owner.GetType(), part)?.GetValue(owner);
			var property = owner == null ? null : FindProperty(owner.GetType(), _description.Path.Last());
			if (property == null || !property.CanWrite) return;
			if (_converter != null)
				value = _converter.ConvertBack(value, property.PropertyType, _description.ConverterParameter, CultureInfo.CurrentUICulture);
			property.SetValue(owner, Coerce(value, property.PropertyType));
		}

		private static bool Truthy(object value) => value is bool b ? b : value is string s ? s.Length > 0 : value != null;

		private static Color ToColor(object value) => value is MvxColor color ? color.ToAndroidColor() : value is Color c ? c : Color.Transparent;

		private static object Coerce(object value, Type type)
		{
			var plain = Nullable.GetUnderlyingType(type) ?? type;
			if (value == null) return type.IsValueType && plain == type ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			if (plain == typeof(ViewStates) && value is bool visible) return visible ? ViewStates.Visible : ViewStates.Gone;
			if (plain == typeof(string)) return Convert.ToString(value, CultureInfo.CurrentCulture);
			if (plain == typeof(Color)) return ToColor(value);
			if (typeof(global::Android.Graphics.Drawables.Drawable).IsAssignableFrom(plain)) return MvxDrawableValues.ToDrawable(value);
			if (plain.IsEnum && value is IConvertible) return Enum.ToObject(plain, value);
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(plain)) return Convert.ChangeType(value, plain, CultureInfo.CurrentCulture);
			return value;
		}
	}
}

namespace MvvmCross.Binding
{
	/// <summary>Value converters by name: every IMvxValueConverter class of the loaded assemblies, under its class
	/// name without a leading "Mvx" and a trailing "ValueConverter" or "Converter", one shared instance each.</summary>
	public static class MvxValueConverterLookup
	{
		private static readonly Dictionary<string, IMvxValueConverter> Converters = new Dictionary<string, IMvxValueConverter>();

		public static IMvxValueConverter Find(string name)
		{
			lock (Converters)
			{
				if (Converters.TryGetValue(name, out var converter)) return converter;
				var type = MvvmCross.Droid.Views.MvxViewTypes.LoadedTypes(typeof(IMvxValueConverter))
					.FirstOrDefault(t => !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null && Regex.Replace(t.Name, "^Mvx|(?<=.)(Value)?Converter$", "") == name);
				return type == null ? null : Converters[name] = (IMvxValueConverter)Activator.CreateInstance(type);
			}
		}
	}
}

namespace MvvmCross.Binding.Extensions
{
	public sealed class MvxBindingDescription
	{
		public string Target, Converter;
		/// <summary>Property names from the data context; empty for the data context itself ("." or no source).</summary>
		public string[] Path;
		public object ConverterParameter, FallbackValue;
		public bool HasFallback;
	}

	/// <summary>Reads "Target Source.Path, Converter=Name, ConverterParameter=x, FallbackValue=y" clauses separated by ';'.</summary>
	public static class MvxBindingDescriptionParser
	{
		public static IEnumerable<MvxBindingDescription> Parse(string text)
		{
			foreach (var clause in Split(text, ';').Select(c => c.Trim()).Where(c => c.Length > 0))
			{
				var target = Regex.Match(clause, @"^\S+").Value;
				var parts = Split(clause.Substring(target.Length), ',');
				var path = parts[0].Trim();
				// Each dotted part is read as a plain property name, and FindProperty skips
				// indexers. MvvmCross's parser also accepts indexed paths such as Items[0].Name,
				// which this stub does not resolve.
				var description = new MvxBindingDescription { Target = target, Path = path == "." || path.Length == 0 ? new string[0] : path.Split('.').Select(p => p.Trim()).ToArray() };
				foreach (var pair in parts.Skip(1).Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2))
				{
					var value = Literal(pair[1].Trim());
					// Keys other than these three, such as Mode or CommandParameter, are dropped
					// in this stub, while MvvmCross reads them. A binding's direction therefore
					// follows only from its target: Text of an EditText and Checked of a
					// CompoundButton write back, and every other target never does.
					switch (pair[0].Trim())
					{
						case "Converter": description.Converter = (string)value; break;
						case "ConverterParameter": description.ConverterParameter = value; break;
						case "FallbackValue": description.HasFallback = true; description.FallbackValue = value; break;
					}
				}
				yield return description;
			}
		}

		/// <summary>Splits at the separator where it is outside quotes.</summary>
		private static string[] Split(string text, char separator) => Regex.Split(text, separator + @"(?=(?:[^'""]*['""][^'""]*['""])*[^'""]*$)");

		private static object Literal(string text)
		{
			if (text.Length >= 2 && (text[0] == '\'' || text[0] == '"') && text[text.Length - 1] == text[0]) return text.Substring(1, text.Length - 2);
			if (bool.TryParse(text, out var b)) return b;
			if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l)) return l;
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return d;
			return text == "null" ? null : text;
		}
	}
}

namespace MvvmCross.Binding.Droid.Drawable
{
	public static class MvxDrawableValues
	{
		/// <summary>A drawable from a Splat bitmap, an Android bitmap, a drawable or a drawable resource id.</summary>
		public static Android.Graphics.Drawables.Drawable ToDrawable(object value)
		{
			switch (value)
			{
				case Android.Graphics.Drawables.Drawable drawable: return drawable;
				case Bitmap bitmap: return new BitmapDrawable(bitmap);
				case Splat.IBitmap splat: return Splat.BitmapMixins.ToNative(splat);
				case int resourceId when resourceId != 0: return Application.Context.Resources.GetDrawable(resourceId);
				default: return null;
			}
		}
	}
}

namespace MvvmCross.Binding.Combiners
{
	/// <summary>Value combiners (Tibet binding syntax); the project's bindings use none.</summary>
	public interface IMvxValueCombiner { }
}

namespace MvvmCross.Binding.Attributes
{
	/// <summary>A bound view property that is set to null when its bindings are cleared (view destroyed).</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class MvxSetToNullAfterBindingAttribute : Attribute { }
}

namespace MvvmCross.Plugins.Visibility
{
	/// <summary>"Visibility": true, a non-empty string or any other non-null value is Visible, else Gone.</summary>
	public class MvxVisibilityValueConverter : IMvxValueConverter
	{
		/// <summary>
		/// In this stub any number, 0 included, and a whitespace-only string count as visible.
		/// MvvmCross's visibility converter treats an int or double that is not above 0, and a
		/// blank string, as not visible.
		/// </summary>
		protected virtual bool IsVisible(object value) => value is bool b ? b : value is string s ? s.Length > 0 : value != null;
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => IsVisible(value) ? ViewStates.Visible : ViewStates.Gone;
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
	}

	public class MvxInvertedVisibilityValueConverter : MvxVisibilityValueConverter
	{
		protected override bool IsVisible(object value) => !base.IsVisible(value);
	}
}

namespace MvvmCross.Binding.Droid
{
	/// <summary>The library's resource ids, given the application's values by its Resource.UpdateIdValues().</summary>
	public class Resource
	{
		public class Attribute { public static int MvxBind, MvxDropDownItemTemplate, MvxGroupItemTemplate, MvxItemTemplate, MvxLang, MvxSource, MvxTemplate; }
		public class Id { public static int MvvmCrossTagId, MvxBindingTagUnique; }
		public class Styleable
		{
			public static int[] MvxBinding, MvxControl, MvxExpandableListView, MvxImageView, MvxListView;
			public static int MvxBinding_MvxBind, MvxBinding_MvxLang, MvxControl_MvxTemplate, MvxExpandableListView_MvxGroupItemTemplate,
				MvxImageView_MvxSource, MvxListView_MvxDropDownItemTemplate, MvxListView_MvxItemTemplate;
		}
	}
}
