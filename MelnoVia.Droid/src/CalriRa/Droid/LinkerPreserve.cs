/*
 * Code here is never called at run time; its only effect is that it names types, constructors,
 * event add accessors and property getters and setters in compiled code, so tools that strip
 * unreferenced members keep them. Each Include overload takes one widget, MvvmCross or collection
 * type and touches the members used on it. Most overloads do this by hooking an event and reading
 * or writing a property inside the handler. The static class names the Akavache SQLite blob cache
 * type and carries the empty PreserveAttribute marker.
 */
using System;
using System.Diagnostics;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Media.Session;
using Android.Net;
using Android.Nfc;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.IO;
using Java.Nio;
using Java.Security;
using Java.Util.Regex;
using Java.Lang;
using MvvmCross.Platform.IoC;
using Akavache;
using Akavache.Sqlite3;
using MelnoVia.Droid.Services;
using MvvmCross.Plugins.Color.Droid;
using MvvmCross.Platform.UI;
using Type = System.Type;
using Activity = Android.App.Activity;

namespace CalriRa.Droid
{
	[Preserve]
	public static class LinkerPreserve
	{
		/// <summary>
		/// Names SQLitePersistentBlobCache through typeof. Running this constructor throws, so
		/// touching the class at run time fails with a TypeInitializationException.
		/// </summary>
		static LinkerPreserve ()
		{
			throw new System.Exception (typeof(SQLitePersistentBlobCache).FullName);
		}
	}

	/// <summary>
	/// An empty marker with no AttributeUsage restriction, so it can be placed on any target.
	/// </summary>
	public class PreserveAttribute : System.Attribute
	{
		public PreserveAttribute ()
		{

		}
	}

	public class LinkerPleaseInclude
	{
		public void Include (Button button)
		{
			// Appending an empty string leaves the text as it is but still calls both the Text
			// getter and the Text setter.
			button.Click += (s, e) => button.Text = button.Text + "";
		}

		public void Include (CheckBox checkBox)
		{
			checkBox.CheckedChange += (s, e) => checkBox.Checked = !checkBox.Checked;
		}

		public void Include (Android.Widget.Switch @switch)
		{
			@switch.CheckedChange += (s, e) => @switch.Checked = !@switch.Checked;
		}

		public void Include (View view)
		{
			view.Click += (s, e) => {
				string x = view.ContentDescription + "";
				view.ContentDescription = x;
			};
		}

		public void Include (TextView text)
		{
			text.TextChanged += (sender, args) => text.Text = text.Text + "";
			text.Hint = text.Hint + "";
		}

		public void Include (CheckedTextView text)
		{
			text.TextChanged += (sender, args) => text.Text = text.Text + "";
			text.Hint = text.Hint + "";
		}

		public void Include (CompoundButton cb)
		{
			cb.CheckedChange += (sender, args) => cb.Checked = !cb.Checked;
		}

		public void Include (SeekBar sb)
		{
			// Adding one only serves to reference both the Progress getter and the Progress
			// setter.
			sb.ProgressChanged += (sender, args) => sb.Progress = sb.Progress + 1;
		}

		public void Include (Activity act)
		{
			act.Title = act.Title + "";
		}

		public void Include (System.Collections.Specialized.INotifyCollectionChanged changed)
		{
			changed.CollectionChanged += (s, e) => {
				// The formatted string is thrown away; the call only serves to read each property
				// of the event args.
				var test = string.Format ("{0}{1}{2}{3}{4}", e.Action, e.NewItems, e.NewStartingIndex, e.OldItems, e.OldStartingIndex);
			};
		}

		public void Include (System.Windows.Input.ICommand command)
		{
			command.CanExecuteChanged += (s, e) => {
				if (command.CanExecute (null))
					command.Execute (null);
			};
		}

		public void Include (MvxColor color)
		{
			// Assigning to the parameter changes nothing for the caller; it only references the
			// constructor.
			color = new MvxColor (0);
		}

		public void Include (MvxAndroidColor color)
		{
			color = new MvxAndroidColor ();
		}

		public void Include (MvvmCross.Plugins.Color.Droid.Plugin plugin)
		{
			plugin = new MvvmCross.Plugins.Color.Droid.Plugin ();
		}

		public void Include (MvvmCross.Plugins.Email.Droid.Plugin plugin)
		{
			plugin = new MvvmCross.Plugins.Email.Droid.Plugin ();
		}

		public void Include (MvxPropertyInjector injector)
		{
			injector = new MvxPropertyInjector ();
		}

		public void Include (System.ComponentModel.INotifyPropertyChanged changed)
		{
			changed.PropertyChanged += (sender, e) => {
				var test = e.PropertyName;
			};
		}
	}
}
