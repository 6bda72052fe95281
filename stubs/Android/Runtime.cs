// Stand-in for Android.Runtime (Xamarin's binding support: handles, attributes, ResourceIdManager), the framework's
// own resource ids (Android.Resource) and the Android/Java namespaces the project only imports.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Android.Runtime
{
	public interface IJavaObject : IDisposable { IntPtr Handle { get; } }

	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2, DoNotRegister = 16 }

	public static class Extensions
	{
		/// <summary>
		/// Only a .NET cast here, so an object whose .NET type is not T throws
		/// InvalidCastException; Xamarin's JavaCast checks the Java type and can return a new
		/// wrapper of T.
		/// </summary>
		public static T JavaCast<T>(this IJavaObject instance) where T : class, IJavaObject => instance == null ? null : (T)instance;
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name) { Name = name; }
		public RegisterAttribute(string name, string signature, string connector) : this(name) { Signature = signature; Connector = connector; }
		public string Name { get; }
		public string Signature { get; set; }
		public string Connector { get; set; }
		public bool DoNotGenerateAcw { get; set; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public sealed class PreserveAttribute : Attribute { public bool AllMembers; public bool Conditional; }

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute { }

	/// <summary>Calls UpdateIdValues() of the application's Resource classes (AndroidHost.ResourceTypes) once each,
	/// so that library Resource fields take the application's ids.</summary>
	public static class ResourceIdManager
	{
		static readonly HashSet<Type> Done = new HashSet<Type>();
		public static void UpdateIdValues()
		{
			foreach (var type in Android.App.AndroidHost.ResourceTypes.ToArray())
			{
				lock (Done) if (!Done.Add(type)) continue;
				type.GetMethod("UpdateIdValues", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null)?.Invoke(null, null);
			}
		}
	}
}

namespace Android
{
	/// <summary>The framework's own resource ids (android.R).</summary>
	public sealed class Resource
	{
		public sealed class Id
		{
			public const int Button1 = 16908313, Button2 = 16908314, Button3 = 16908315, Content = 16908290, Empty = 16908292,
				Home = 16908332, Icon = 16908294, List = 16908298, Message = 16908299, Text1 = 16908308, Text2 = 16908309, Title = 16908310;
		}
		public sealed class Attribute { public const int LayoutWidth = 16842996, LayoutHeight = 16842997; }
		public sealed class Color { public const int White = 17170443, Black = 17170444, Transparent = 17170445; }
		public sealed class Layout { public const int SimpleListItem1 = 17367043; }
	}
}

// Imported by the project's files without any type being used.
namespace Android.Bluetooth { class NamespaceMarker { } }
namespace Android.Gesture { class NamespaceMarker { } }
namespace Android.Media { class NamespaceMarker { } }
namespace Android.Media.Session { class NamespaceMarker { } }
namespace Android.Nfc { class NamespaceMarker { } }
namespace Android.Preferences { class NamespaceMarker { } }
namespace Android.Text.Method { class NamespaceMarker { } }
namespace Android.Views.Animations { class NamespaceMarker { } }
namespace Java.Nio { class NamespaceMarker { } }
namespace Java.Security { class NamespaceMarker { } }
