/*
 * Reads the bundled config.json asset while the service is being constructed and parses it as
 * JSON. The base parser runs first. Then the Android-only settings are copied into shared static
 * state: the tracking key, the push sender ID and the default notification title.
 */
using SharedProject.Droid.App;

using Java.IO;
using Newtonsoft.Json.Linq;
using MelnoVia.Core.Services;
using MelnoVia.Droid.App;

namespace MelnoVia.Droid.Services
{
	public class DroidZenritixSetupService : ZenritixSetupServiceBase
	{
		public DroidZenritixSetupService()
		{
			// Init and read the config files.
			ReadConfigFile();
		}

		protected override void ParseJson (JObject setupData)
		{
			base.ParseJson (setupData);

			TrackingKey = (string)setupData ["logdroid"];

			// If the pushconfig object is missing, the second indexer runs on null and throws.
			// ReadConfigFile reports that exception and rethrows it.
			var senderId = (string)setupData ["pushconfig"] ["senderid"];
			// An empty or missing sender ID leaves the existing SENDER_IDS unchanged.
			if (!string.IsNullOrEmpty (senderId)) {
				GcmBroadcastReceiver.SENDER_IDS = new[] {
					senderId
				};
			}
			var appName = (string)setupData ["pushconfig"] ["appname"];
			if (!string.IsNullOrEmpty (appName)) {
				ZenritixNotification.DefaultMessageTitle = appName;
			}

		}

		public override void ReadConfigFile()
		{
			BufferedReader reader = new BufferedReader (new InputStreamReader (Android.App.Application.Context.Assets.Open ("config.json"), "UTF-8"));
			Java.Lang.StringBuilder stringBuilder = new Java.Lang.StringBuilder ();
			string line;
			// Lines are joined without separators. This is harmless for JSON, where newlines
			// between tokens are only whitespace.
			while ((line = reader.ReadLine ()) != null) {
				stringBuilder.Append (line);
			}
			reader.Close ();


			try{ 
				var data = JObject.Parse (stringBuilder.ToString ());
				ParseJson (data);
			} catch (System.Exception ex) {
				Xamarin.Insights.Report (ex, "SetupError", "Invalid JSON", Xamarin.Insights.Severity.Warning);
				throw;
			}
		}
	}
}
