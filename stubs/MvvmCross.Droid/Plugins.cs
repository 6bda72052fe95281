// Stand-in for the Android parts of the MvvmCross 4.x Color and Email plug-ins (MvvmCross.Plugins.Color.Droid,
// MvvmCross.Plugins.Email.Droid): the Plugin classes the portable PluginLoaders load. Written from the callers.
using Android.App;
using Android.Content;
using MvvmCross.Platform;
using MvvmCross.Platform.Plugins;
using MvvmCross.Platform.UI;

namespace MvvmCross.Plugins.Color.Droid
{
	/// <summary>The native color of an MvxColor.</summary>
	public class MvxAndroidColor
	{
		public object ToNative(MvxColor mvxColor) => mvxColor.ToAndroidColor();
	}

	public static class MvxColorExtensions
	{
		public static Android.Graphics.Color ToAndroidColor(this MvxColor color) => new Android.Graphics.Color(color.R, color.G, color.B, color.A);
	}

	/// <summary>Its bindings (BackgroundColor, TextColor from an MvxColor) are built into the binding stand-in.</summary>
	public class Plugin : IMvxPlugin
	{
		public void Load() => Mvx.RegisterSingleton(new MvxAndroidColor());
	}
}

namespace MvvmCross.Plugins.Email.Droid
{
	/// <summary>Hands the mail to the mail app: ACTION_SENDTO mailto: for plain text, ACTION_SEND with an HTML body.</summary>
	public class MvxComposeEmailTask : IMvxComposeEmailTask
	{
		public void ComposeEmail(string to, string cc, string subject, string body, bool isHtml)
		{
			Intent intent;
			if (isHtml)
			{
				intent = new Intent(Intent.ActionSend);
				intent.SetType("text/html");
				intent.PutExtra(Intent.ExtraEmail, new[] { to });
			}
			else
				intent = new Intent(Intent.ActionSendto, Android.Net.Uri.Parse("mailto:" + to));
			if (cc != null) intent.PutExtra("android.intent.extra.CC", new[] { cc });
			intent.PutExtra(Intent.ExtraSubject, subject ?? string.Empty);
			intent.PutExtra(Intent.ExtraText, body ?? string.Empty);
			intent.AddFlags(ActivityFlags.NewTask);
			Application.Context.StartActivity(intent);
		}
	}

	public class Plugin : IMvxPlugin
	{
		public void Load() => Mvx.RegisterSingleton<IMvxComposeEmailTask>(new MvxComposeEmailTask());
	}
}
