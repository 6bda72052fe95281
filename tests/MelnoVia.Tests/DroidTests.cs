using System;
using System.IO;
using System.Reflection;
using Akavache;
using Android.App;
using Android.Content;
using MvvmCross.Droid.Platform;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MelnoVia.Tests
{
    /// <summary>The app started from its launcher on the Android stand-in, as the host example starts it.</summary>
    public class DroidTests : IClassFixture<StandInService>
    {
        private readonly StandInService _service;

        public DroidTests(StandInService service) { _service = service; }

        private string Launch(bool native, bool preinstall = true, Assembly head = null)
        {
            AndroidHost.Reset();
            MvxAndroidSetupSingleton.ClearSingleton();
            TestApp.ResetStatics();
            CalriRa.Droid.SplashScreen.Started = false;
            var data = Directory.CreateTempSubdirectory("melnovia-droid-").FullName;
            var assets = Directory.CreateDirectory(Path.Combine(data, "assets")).FullName;
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Assets")))
                if (preinstall || !file.EndsWith(".blobs.db"))
                    File.Copy(file, Path.Combine(assets, Path.GetFileName(file)));
            var config = JObject.Parse(File.ReadAllText(Path.Combine(assets, "config.json")).Replace("http://127.0.0.1:5087", _service.Url));
            if (!native)
                config.Remove("nativeconfig");
            File.WriteAllText(Path.Combine(assets, "config.json"), config.ToString());

            AndroidHost.DataFolder = data;
            AndroidHost.AssetsFolder = assets;
            AndroidHost.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
            BlobCache.LocalMachine = null;
            BlobCache.CacheDirectory = Path.Combine(data, "cache");
            AndroidHost.HostAddresses["service-host.example"] = "127.0.0.1";
            AndroidHost.RegisterResources(typeof(CalriRa.Droid.Resource));
            AndroidHost.LaunchMainActivity(head);
            return Screen();
        }

        private static string Screen()
        {
            AndroidHost.WaitIdle(500, 30000);
            return AndroidHost.DescribeScreen();
        }

        [Fact]
        public void NativeStartShowsTheBundledMiniAppsHomePage()
        {
            var screen = Launch(native: true);
            Assert.IsType<CalriRa.Droid.Views.NativeStartupView>(AndroidHost.CurrentActivity);
            Assert.Contains("Welcome to the city", screen);

            // Without the preinstalled cache the bundled mini-app is downloaded.
            screen = Launch(native: true, preinstall: false);
            Assert.Contains("Welcome to the city", screen);
        }

        [Fact]
        public void PreviewerLoginOpensTheDirectoryInTheSameActivity()
        {
            var screen = Launch(native: false);
            var loginActivity = AndroidHost.CurrentActivity;
            Assert.Contains("login_username", screen);

            AndroidHost.EnterText("login_username", "demo@example.com");
            AndroidHost.EnterText("login_password", "demo1234");
            AndroidHost.Tap("login_button");
            AndroidHost.WaitIdle(500, 30000);
            screen = Screen();

            Assert.Contains("My APPrs", screen);
            Assert.Same(loginActivity, AndroidHost.CurrentActivity);
        }

        [Fact]
        public void DraftSyncHeadStartsOnItsLogin()
        {
            var screen = Launch(native: false, head: typeof(DraftSync.Droid.Setup).Assembly);
            Assert.Contains("Welcome to DraftSync", screen);
        }

        [Fact]
        public void PushMessageBecomesANotification()
        {
            Launch(native: true);
            AndroidHost.SendBroadcast(new Intent(Gcm.Client.Constants.INTENT_FROM_GCM_MESSAGE)
                .PutExtra("message", "Hello from the city").PutExtra("zenritix", "c17e0000-0000-4000-8000-000000000001"));
            AndroidHost.WaitIdle(500, 30000);

            lock (AndroidHost.Notifications)
                Assert.Contains(AndroidHost.Notifications.Values, n => n.ContentText == "Hello from the city");
        }
    }
}
