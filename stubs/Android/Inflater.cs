// Stand-in for Android.Views.LayoutInflater: reads the application's layout files (Resources/layout/*.xml, found
// through the registered Resource classes) and builds the views they describe.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Android.Views
{
	public class LayoutInflater : Java.Lang.Object
	{
		/// <summary>Asked first for each element; a null answer lets the inflater create the view itself.</summary>
		public interface IFactory : Android.Runtime.IJavaObject { View OnCreateView(string name, Context context, IAttributeSet attrs); }

		public class ViewInflatedEventArgs : EventArgs
		{
			internal ViewInflatedEventArgs(LayoutInflater inflater, View view, XmlAttributeSet attributes, ViewGroup parent) { Inflater = inflater; View = view; Attributes = attributes; Parent = parent; }
			public LayoutInflater Inflater { get; }
			public View View { get; }
			public XmlAttributeSet Attributes { get; }
			/// <summary>The group the view is being inflated into (it is added after its own children).</summary>
			public ViewGroup Parent { get; }
		}

		/// <summary>Raised for every view built from a layout element, after it is created and before its children are
		/// inflated; MvvmCross's stand-in reads the MvxBind attributes here.</summary>
		public static event EventHandler<ViewInflatedEventArgs> ViewInflated;

		protected LayoutInflater(Context context) { Context = context; }
		/// <summary>
		/// Each call gives a new inflater, so a Factory set on one is lost on the next From call.
		/// Android returns the context's own inflater service, which keeps its factory.
		/// </summary>
		public static LayoutInflater From(Context context) => new LayoutInflater(context);
		public Context Context { get; }
		/// <summary>
		/// This stub lets the factory be replaced freely. Android throws IllegalStateException when
		/// a factory is set a second time.
		/// </summary>
		public IFactory Factory { get; set; }
		public virtual LayoutInflater CloneInContext(Context newContext) => new LayoutInflater(newContext) { Factory = Factory };

		public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
		public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			if (resource == Android.Resource.Layout.SimpleListItem1)
				return Attach(new Android.Widget.TextView(Context) { Id = Android.Resource.Id.Text1 }, root, attachToRoot, null);
			return Inflate(XDocument.Load(ResourceTable.LayoutFile(resource)).Root, root, attachToRoot);
		}

		public View Inflate(XElement element, ViewGroup root, bool attachToRoot)
		{
			if (element.Name.LocalName == "merge")
			{
				if (root == null || !attachToRoot) throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				InflateChildren(element, root);
				return root;
			}
			var attrs = new XmlAttributeSet(element);
			var view = CreateViewFromTag(root, element, attrs);
			var lp = root?.GenerateLayoutParams(attrs);
			if (lp != null && !attachToRoot) view.LayoutParameters = lp;
			Raise(view, attrs, root);
			if (view is ViewGroup group) InflateChildren(element, group);
			view.FinishInflate();
			return Attach(view, root, attachToRoot, lp);
		}

		static View Attach(View view, ViewGroup root, bool attachToRoot, ViewGroup.LayoutParams lp)
		{
			if (root == null || !attachToRoot) return view;
			root.AddView(view, lp ?? view.LayoutParameters);
			return root;
		}

		void Raise(View view, XmlAttributeSet attrs, ViewGroup parent) => ViewInflated?.Invoke(this, new ViewInflatedEventArgs(this, view, attrs, parent));

		void InflateChildren(XElement element, ViewGroup parent)
		{
			foreach (var child in element.Elements())
			{
				var name = child.Name.LocalName;
				// This stub skips the element outright, while Android gives focus to the parent
				// view.
				if (name == "requestFocus") continue;
				if (name == "include")
				{
					var included = XDocument.Load(ResourceTable.LayoutFile(ResourceTable.Ref((string)child.Attribute("layout")))).Root;
					if (included.Name.LocalName == "merge") { InflateChildren(included, parent); continue; }
					var includeAttrs = new XmlAttributeSet(child);
					var v = Inflate(included, parent, false);
					var id = XmlAttributeSet.ResourceId(includeAttrs, "id");
					if (id != 0) v.Id = id;
					// Only the include's id and layout parameters are carried over. Android also
					// applies the include's android:visibility to the included root.
					if (includeAttrs.GetAttributeValue(XmlAttributeSet.AndroidNamespace, "layout_width") != null) v.LayoutParameters = parent.GenerateLayoutParams(includeAttrs);
					parent.AddView(v, v.LayoutParameters);
					continue;
				}
				var attrs = new XmlAttributeSet(child);
				var view = CreateViewFromTag(parent, child, attrs);
				var lp = parent.GenerateLayoutParams(attrs);
				Raise(view, attrs, parent);
				if (view is ViewGroup group && name != "fragment") InflateChildren(child, group);
				view.FinishInflate();
				parent.AddView(view, lp);
			}
		}

		View CreateViewFromTag(ViewGroup parent, XElement element, XmlAttributeSet attrs)
		{
			var name = element.Name.LocalName;
			if (name == "fragment") return InflateFragment(parent, attrs);
			if (name == "view") name = (string)element.Attribute("class");
			var made = Factory?.OnCreateView(name, Context, attrs);
			if (made != null) return made;
			var type = FindType(name, typeof(View)) ?? throw new InflateException("Binary XML file: Error inflating class " + name);
			try
			{
				var ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context), typeof(IAttributeSet) }, null);
				if (ctor != null) return (View)ctor.Invoke(new object[] { Context, attrs });
				// This stub falls back to a (Context) constructor. Android needs the (Context,
				// AttributeSet) one and fails with InflateException without it.
				ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(Context) }, null)
					?? throw new InflateException("Binary XML file: class " + name + " has no (Context, IAttributeSet) constructor");
				return (View)ctor.Invoke(new object[] { Context });
			}
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		/// <summary>A &lt;fragment&gt; element: the fragment is added to the activity's manager under the element's id and
		/// its view takes the element's place.</summary>
		View InflateFragment(ViewGroup parent, XmlAttributeSet attrs)
		{
			var className = attrs.GetAttributeValue(XmlAttributeSet.AndroidNamespace, "name") ?? (string)attrs.Element.Attribute("class");
			var type = FindType(className, typeof(Fragment)) ?? throw new InflateException("Binary XML file: Error inflating fragment class " + className);
			var activity = Context as Activity ?? throw new InflateException("<fragment> needs an Activity context");
			var fragment = (Fragment)Activator.CreateInstance(type, true);
			var id = XmlAttributeSet.ResourceId(attrs, "id");
			var view = activity.FragmentManager.AddFromLayout(fragment, id, XmlAttributeSet.Text(attrs, "tag"), parent)
				?? throw new Java.Lang.IllegalStateException("Fragment " + className + " did not create a view.");
			if (view.Id == View.NoId) view.Id = id;
			return view;
		}

		static readonly object TypesLock = new object();
		static Dictionary<string, List<Type>> _byName;
		static int _assemblyCount;

		/// <summary>Short names ("TextView") are framework widgets first; full names are matched exactly, then without
		/// case ("android.support.v4.widget.DrawerLayout"), then by their last part ("Mvx.MvxListView").</summary>
		internal static Type FindType(string name, Type baseType)
		{
			if (string.IsNullOrEmpty(name)) return null;
			lock (TypesLock)
			{
				var assemblies = AppDomain.CurrentDomain.GetAssemblies();
				if (_byName == null || assemblies.Length != _assemblyCount)
				{
					_assemblyCount = assemblies.Length;
					_byName = new Dictionary<string, List<Type>>(StringComparer.OrdinalIgnoreCase);
					foreach (var a in assemblies.Where(a => !a.IsDynamic))
					{
						Type[] types;
						try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
						foreach (var t in types.Where(t => !t.IsAbstract && typeof(Java.Lang.Object).IsAssignableFrom(t)))
							foreach (var key in new[] { t.FullName.Replace('+', '.'), t.Name })
								(_byName.TryGetValue(key, out var list) ? list : _byName[key] = new List<Type>()).Add(t);
					}
				}
				bool Fits(Type t) => baseType.IsAssignableFrom(t);
				Type Pick(string key) => _byName.TryGetValue(key, out var l) ? l.Where(Fits).OrderBy(t => t.FullName == key ? 0 : 1).FirstOrDefault() : null;
				if (!name.Contains('.'))
					return new[] { "Android.Widget.", "Android.Webkit.", "Android.Views." }.Select(ns => Pick(ns + name)).FirstOrDefault(t => t != null) ?? Pick(name);
				// Android matches class names exactly and throws when none loads. Here case is
				// ignored and, failing that, the part after the last dot is looked up alone.
				return Pick(name) ?? Pick(name.Substring(name.LastIndexOf('.') + 1));
			}
		}
	}
}
