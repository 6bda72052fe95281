using System;
using System.Collections.Generic;
using System.IO;
using Akavache;
using Akavache.Sqlite3;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MvvmCross.Plugins.Json;
using MvvmCross.Plugins.Messenger;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelnoVia.Tests
{
    /// <summary>Records what the view models ask the views to show, as the Android presenter would receive it.</summary>
    public class RecordingDispatcher : IMvxViewDispatcher
    {
        private readonly List<MvxViewModelRequest> _requests = new List<MvxViewModelRequest>();

        public MvxViewModelRequest[] Shown() { lock (_requests) return _requests.ToArray(); }
        public bool RequestMainThreadAction(Action action) { action(); return true; }
        public bool ShowViewModel(MvxViewModelRequest request) { lock (_requests) _requests.Add(request); return true; }
        public bool ChangePresentation(MvxPresentationHint hint) => true;
    }

    /// <summary>Runs posted work on the pool and keeps what it throws (async void methods post their exceptions here).</summary>
    public class CatchingContext : System.Threading.SynchronizationContext
    {
        public static readonly CatchingContext Instance = new CatchingContext();
        public readonly List<Exception> Errors = new List<Exception>();

        public override void Post(System.Threading.SendOrPostCallback d, object state)
            => System.Threading.ThreadPool.QueueUserWorkItem(_ => Send(d, state));

        public override void Send(System.Threading.SendOrPostCallback d, object state)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            try { d(state); }
            catch (Exception e) { lock (Errors) Errors.Add(e); }
            finally { SetSynchronizationContext(previous); }
        }

        public override System.Threading.SynchronizationContext CreateCopy() => this;
    }

    /// <summary>A fresh IoC container, messenger, JSON converter, view model loader and cache file per test.</summary>
    public static class TestApp
    {
        public static string Folder { get; private set; }
        public static RecordingDispatcher Dispatcher { get; private set; }

        /// <summary>What a new app process starts without: the IoC container and the core's static singletons.</summary>
        public static void ResetStatics()
        {
            // Work that an earlier test's app left running ends in this context, as work of the Android main thread
            // does, instead of ending the test process when it fails.
            System.Threading.SynchronizationContext.SetSynchronizationContext(CatchingContext.Instance);
            Mvx.Reset();
            MelnoVia.Core.ViewModels.StartupViewModel.ZenritixStartupMode = MelnoVia.Core.ViewModels.StartupViewModel.StartupModes.DEFAULT;
            // Each test is a fresh app process: the core's cached singletons are read again from the new cache file.
            foreach (var type in new[] { typeof(MelnoVia.Core.ZenritixSummaryDatabase), typeof(MelnoVia.Core.ActivityTrackingDatabase),
                typeof(MelnoVia.Core.PushMessageDatabase), typeof(MelnoVia.Core.Services.ProfileManager) })
                type.GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>Waits up to ten seconds for background work to bring the condition about.</summary>
        public static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                System.Threading.Thread.Sleep(50);
            Assert.True(condition());
        }

        public static void Reset()
        {
            // The new cache comes first, so that no singleton is read again from the last test's cache.
            Folder = Path.Combine(Path.GetTempPath(), "melnovia-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            BlobCache.LocalMachine = new SQLitePersistentBlobCache(Path.Combine(Folder, "blobs.db"));
            ResetStatics();
            Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessenger());
            Mvx.RegisterSingleton<IMvxJsonConverter>(new MvxJsonConverter());
            Mvx.RegisterSingleton<IMvxViewModelLoader>(new MvxDefaultViewModelLoader());
            Dispatcher = new RecordingDispatcher();
            Mvx.RegisterSingleton<IMvxViewDispatcher>(Dispatcher);
        }

        /// <summary>Registers what the Android setup registers first, then runs the core app's Initialize.</summary>
        public static TestFontService StartCore(string baseUrl, string nativeConfig = "null")
        {
            var fonts = new TestFontService();
            Mvx.RegisterSingleton<MelnoVia.Core.Services.IFontService>(fonts);
            Mvx.RegisterSingleton<MelnoVia.Core.Services.IZenritixSetupService>(new TestSetupService(TestSetupService.Config(baseUrl, nativeConfig)));
            Mvx.RegisterSingleton<MelnoVia.Core.Services.IZenritixNetworkService>(new TestNetworkService());
            Mvx.RegisterSingleton<MelnoVia.Core.Services.IZenritixPathService>(new TestPathService(Mvx.Resolve<MelnoVia.Core.Services.IZenritixSetupService>()));
            new MelnoVia.Core.ZenritixMainApp().Initialize();
            return fonts;
        }
    }
}

namespace MelnoVia.Tests
{
    using MelnoVia.Core.JSONClasses;
    using MelnoVia.Core.Services;
    using Newtonsoft.Json.Linq;

    /// <summary>The platform setup service, reading a config.json through the core's own ParseJson.</summary>
    public class TestSetupService : ZenritixSetupServiceBase
    {
        private readonly string _config;
        public TestSetupService(string config) { _config = config; ReadConfigFile(); }
        public override void ReadConfigFile() { ParseJson(JObject.Parse(_config)); }

        /// <summary>A config whose service URLs point at the stand-in web service at baseUrl.</summary>
        public static string Config(string baseUrl, string nativeConfig = "null") => new JObject
        {
            ["pushconfig"] = new JObject { ["hubconnection"] = "", ["hubname"] = "", ["messageapi"] = baseUrl + "/api/messages?zenritix={0}&since={1}" },
            ["blobstore"] = baseUrl + "/blobs/",
            ["downloadapi"] = baseUrl + "/api/download/{0}",
            ["updateapi"] = baseUrl + "/api/update/{0}?version={1}",
            ["likeapi"] = baseUrl + "/api/like",
            ["rateapi"] = baseUrl + "/api/rate",
            ["reportapi"] = baseUrl + "/api/report",
            ["categoryapi"] = baseUrl + "/api/categories",
            ["searchapi"] = baseUrl + "/api/search?terms={0}&mode={1}&category={2}",
            ["dynsearchapi"] = baseUrl + "/api/dynsearch/{0}",
            ["featuredapi"] = baseUrl + "/api/featured",
            ["twitterapi"] = baseUrl + "/twitter/1.1",
            ["facebookapi"] = baseUrl + "/facebook",
            ["nativeconfig"] = JToken.Parse(nativeConfig),
        }.ToString();
    }

    public class TestFont : IZenritixFont
    {
        public float PointSize { get; set; }
        public string FontName { get; set; }
    }

    /// <summary>Keeps the fonts it is given, as the platform font service does.</summary>
    public class TestFontService : IFontService
    {
        public readonly System.Collections.Generic.Dictionary<FontTypes, TestFont> Fonts = new System.Collections.Generic.Dictionary<FontTypes, TestFont>();
        public bool SetFont(FontTypes forType, ZenritixFontData fontData, float defaultSize = 14)
        {
            Fonts[forType] = new TestFont { FontName = fontData.FontName, PointSize = defaultSize };
            return true;
        }
        public IZenritixFont GetFont(FontTypes forType) => Fonts[forType];
    }

    public class TestPathService : ZenritixPathServiceBase
    {
        public TestPathService(IZenritixSetupService setupService) : base(setupService) { }
        public override string GetZenritixCacheLocation() => TestApp.Folder;
        public override string GetRepositoryNativePath() => System.IO.Path.Combine(TestApp.Folder, "apprs.sql");
        public override void ExtractNativePreinstallData() { }
    }

    public class TestNetworkService : IZenritixNetworkService
    {
        public bool IsReachable { get; set; } = true;
        public bool IsReachableBy(ZenritixNetworkConnectionTypes connectionType) => IsReachable;
        public void SetNetworkConnectionTypeToCheck(ZenritixNetworkConnectionTypes whichConnectionTypes) { }
        public void CheckByAddress(string addressAsString) { }
        public void CheckByHostname(string hostname) { }
        public void StartMonitoring(System.Action<bool> onNetworkChangedAction = null) { }
        public void StopMonitoring() { }
    }
}
