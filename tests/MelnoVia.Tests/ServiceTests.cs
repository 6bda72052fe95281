/*
 * Tests the core app logic, without Android, against a web server over the sample data.
 * StandInService starts that server once per test class on a free loopback port and stops it when
 * the class is done. Each ServiceTests instance resets TestApp, and Start boots the core against
 * the server's URL. Tests publish messenger messages or run commands. Requested waits until the
 * dispatcher has recorded a show request for a view model type, and Show loads that view model so
 * the test can drive it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using Akavache;
using MelnoVia.Core;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Models;
using MelnoVia.Core.Services;
using MelnoVia.Core.ViewModels;
using Microsoft.AspNetCore.Builder;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using StandInWebService;
using Xunit;

namespace MelnoVia.Tests
{
    /// <summary>The stand-in web service on a free loopback port, over the sample data.</summary>
    public class StandInService : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, so parallel runs do not collide.
        /// </summary>
        public readonly WebApplication App = StandInServer.Start("http://127.0.0.1:0", Path.Combine(AppContext.BaseDirectory, "data"));
        /// <summary>
        /// The first bound address, including the port actually chosen.
        /// </summary>
        public string Url => App.Urls.First();
        /// <summary>
        /// Blocks until the server has stopped, when xUnit disposes the fixture after the class's
        /// tests.
        /// </summary>
        public void Dispose() => App.StopAsync().Wait();
    }

    public class ServiceTests : IClassFixture<StandInService>
    {
        /// <summary>
        /// Guids of the three sample mini-apps that these tests install, navigate or search.
        /// </summary>
        private const string CityGuide = "c17e0000-0000-4000-8000-000000000001";
        private const string EventHub = "e7e70000-0000-4000-8000-000000000002";
        private const string SpringPromo = "01d00000-0000-4000-8000-000000000003";
        private readonly StandInService _service;

        public ServiceTests(StandInService service)
        {
            _service = service;
            // xUnit creates a new instance for each test, so each test starts from reset core
            // state.
            TestApp.Reset();
        }

        /// <summary>
        /// nativeConfig is passed to StartCore as JSON text, and by default that text is "null".
        /// </summary>
        private void Start(string nativeConfig = "null")
        {
            TestApp.StartCore(_service.Url, nativeConfig);
            // The directory's flyout primes the downloader so that it listens for install requests.
            Mvx.GetSingleton<IZenritixDownloaderService>();
        }

        /// <summary>The last request to show a T, once there is one.</summary>
        private static MvxViewModelRequest Requested<T>()
        {
            // Waits until at least one matching request exists, then returns the latest one.
            TestApp.WaitFor(() => TestApp.Dispatcher.Shown().Any(r => r.ViewModelType == typeof(T)));
            return TestApp.Dispatcher.Shown().Last(r => r.ViewModelType == typeof(T));
        }

        private static IMvxViewModel Show(MvxViewModelRequest request)
            => Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null);

        [Fact]
        public void DetailsDownloadOpensTheMiniAppAndNavigatesItsPages()
        {
            Start();
            // Tapped before the details of a shared link have loaded: nothing happens. The link's guid is
            // one the service does not know, so they never load, whether the tap comes before or after the answer.
            var pending = new ZenritixDetailsViewModel(Mvx.Resolve<IZenritixSetupService>());
            // A guid the service does not know, so the details never load.
            pending.Init("0dd00000-0000-4000-8000-00000000dead");
            pending.DownloadOrOpenCommand.Execute(null);
            // The tap was ignored: the view model does not block user input.
            Assert.False(pending.PreventUserInput);

            var controller = Mvx.Resolve<ZenritixController>();
            // Showing a summary requests its details page, which the next line loads.
            controller.ShowSelectedZenritix(new ZenritixSummary { ZenritixGuid = CityGuide, ZenritixName = "City Guide" });
            var details = (ZenritixDetailsViewModel)Show(Requested<ZenritixDetailsViewModel>());

            // City Guide is not installed, so the command downloads it and then opens it.
            details.DownloadOrOpenCommand.Execute(null);

            // The radial home page is requested once installation has finished.
            Requested<RadialPageViewModel>();
            Assert.True(Mvx.Resolve<IZenritixRepositoryService>().IsInstalled(CityGuide));
            Assert.Equal(CityGuide, Mvx.Resolve<IZenritixConfigurationService>().CurrentZenritixGuid);
            // The cache now holds the mini-app's style and at least this image key.
            var keys = BlobCache.LocalMachine.GetAllKeys().Wait();
            Assert.Contains(CityGuide + ".style", keys);
            Assert.Contains("1a6e0001-0000-4000-8000-000000000002", keys);

            Mvx.Resolve<IMvxMessenger>().Publish(new NavigationRequest(this, "c17e0000-0000-4000-8000-000000000107"));
            var contact = (ContactPageViewModel)Show(Requested<ContactPageViewModel>());
            // The phone number comes from the sample data for this contact page.
            Assert.Equal("+1-555-0100", contact.PhoneNumber);

            // A link to a page the mini-app lacks leaves the current page.
            Mvx.Resolve<IMvxMessenger>().Publish(new NavigationRequest(this, "c17e0000-0000-4000-8000-000000000199"));
            // The unknown page guid is ignored, and CurrentPageGuid still names the contact page.
            Assert.Equal("c17e0000-0000-4000-8000-000000000107", controller.CurrentPageGuid);
        }

        [Fact]
        public void FeedPagesLoadTweetsAndPostsFromTheirServices()
        {
            Start();
            // Installs Event Hub through the message the downloader listens for; its home page is
            // an icon grid.
            Mvx.Resolve<IMvxMessenger>().Publish(new InstallOrUpdateZenritixMessage(this, EventHub));
            Requested<IconGridViewModel>();

            Mvx.Resolve<IMvxMessenger>().Publish(new NavigationRequest(this, "e7e70000-0000-4000-8000-000000000203"));
            var twitter = (TwitterViewModel)Show(Requested<TwitterViewModel>());
            // Loading runs in the background, so the test waits for a non-empty list.
            twitter.LoadTweets();
            TestApp.WaitFor(() => twitter.Tweets?.Any() == true);
            // The newest tweet's author name must match the sample data.
            Assert.Equal("springconf", twitter.Tweets.First().ScreenName);

            Mvx.Resolve<IMvxMessenger>().Publish(new NavigationRequest(this, "e7e70000-0000-4000-8000-000000000204"));
            var facebook = (FacebookViewModel)Show(Requested<FacebookViewModel>());
            facebook.LoadPosts();
            TestApp.WaitFor(() => facebook.Posts?.Any() == true);
        }

        [Fact]
        public void SuspendedMiniAppFailsWithItsStatus()
        {
            Start();
            ZenritixFailedMessage failed = null;
            // The token is held in a local, so the messenger keeps the subscription alive until
            // the test ends.
            var token = Mvx.Resolve<IMvxMessenger>().Subscribe<ZenritixFailedMessage>(m => failed = m);

            Mvx.Resolve<IMvxMessenger>().Publish(new InstallOrUpdateZenritixMessage(this, SpringPromo));

            TestApp.WaitFor(() => failed != null);
            // The failure carries Suspended, the status the service reports for this mini-app.
            Assert.Equal(ZenritixSummary.AppStatus.Suspended, failed.AppStatus);
            // A failed install leaves nothing in the repository.
            Assert.False(Mvx.Resolve<IZenritixRepositoryService>().IsInstalled(SpringPromo));
        }

        [Fact]
        public void StartWithANewerDataSchemaStillShowsTheLogin()
        {
            Start();
            // A schema version above what the app writes must not stop the startup flow.
            BlobCache.LocalMachine.InsertObject("DataSchemaVersion", 2).Wait();
            Show(new MvxViewModelRequest(typeof(StartupViewModel)));
            Requested<LoginViewModel>();
        }

        [Fact]
        public void IconReplacedWhileLoadingShowsTheNewIcon()
        {
            Start();
            // Path of sample image n in City Guide's image folder. Its file name is also the blob
            // name on the server.
            string Blob(int n) => Path.Combine(AppContext.BaseDirectory, "data", "apps", CityGuide, "images", "1a6e0001-0000-4000-8000-00000000000" + n + ".png");
            var image = new BindableImageContainer("loading", _service.Url + "/blobs/" + Path.GetFileName(Blob(1)));
            var changes = 0;
            image.PropertyChanged += (sender, e) => changes++;
            // Reading Icon starts the load of the first image.
            _ = image.Icon;
            // The URL changes while that load may still be running.
            image.NetworkPath = _service.Url + "/blobs/" + Path.GetFileName(Blob(2));
            // Once the first load has ended, the icon shown is the second one.
            TestApp.WaitFor(() => changes > 1);
            // The icon's bytes must equal the second file, so a late end of the first load does
            // not overwrite it.
            TestApp.WaitFor(() => (image.Icon as Splat.EncodedBitmap)?.Data.SequenceEqual(File.ReadAllBytes(Blob(2))) == true);
        }

        [Fact]
        public void SearchFindsPublishedMiniAppsByNameAndTag()
        {
            Start();
            var search = Mvx.Resolve<ISearchService>();
            // Result blocks until each search has finished.
            var byName = search.StartSearchAsync(new[] { "guide" }, SearchApprsViewModel.SearchModes.ByName).Result;
            var byTag = search.StartSearchAsync(new[] { "sales" }, SearchApprsViewModel.SearchModes.ByTags).Result;

            // Only City Guide matches "guide" by name.
            Assert.Equal(new[] { CityGuide }, byName.Select(s => s.ZenritixGuid));
            // The suspended mini-app is not returned even though the tag search matches it.
            Assert.DoesNotContain(byTag, s => s.ZenritixGuid == SpringPromo);
        }

        [Fact]
        public void LoginOpensTheDirectoryOnlyWithTheRightPassword()
        {
            Start();
            var login = (LoginViewModel)Show(new MvxViewModelRequest(typeof(LoginViewModel)));
            login.UserName = "demo@example.com";
            login.Password = "wrong";
            login.LoginCommand.Execute(null);
            // Waits for the failed login to end before checking its effects.
            TestApp.WaitFor(() => !login.IsBusy);
            // A wrong password is cleared, and the directory is not shown.
            Assert.Null(login.Password);
            Assert.DoesNotContain(TestApp.Dispatcher.Shown(), r => r.ViewModelType == typeof(PreviewDirectoryViewModel));

            login.Password = "demo1234";
            login.LoginCommand.Execute(null);
            Requested<PreviewDirectoryViewModel>();
            // The right password opens the directory and marks the profile as logged in.
            Assert.True(ProfileManager.Instance.AlreadyLoggedIn);
        }

        [Fact]
        public void FlyoutOfTheShownMiniAppReportsIt()
        {
            Start();
            // Report is offered in the directory app's mode (DEFAULT), not in the previewer that Initialize chose.
            StartupViewModel.ZenritixStartupMode = StartupViewModel.StartupModes.DEFAULT;
            var flyout = (ZenritixFlyoutViewModel)Show(new MvxViewModelRequest(typeof(ZenritixFlyoutViewModel)));
            Mvx.Resolve<IMvxMessenger>().Publish(new InstallOrUpdateZenritixMessage(this, CityGuide));
            Requested<RadialPageViewModel>();

            // Single requires exactly one "Report" item in the flyout.
            flyout.MenuItems.Single(item => item.IconCaption == "Report").ClickCommand.Execute();
            var report = (ReportZenritixViewModel)Show(Requested<ReportZenritixViewModel>());
            Assert.Equal("City Guide", report.ZenritixToReport.ZenritixName);

            report.ReporterEmail = "someone@example.com";
            report.ReasonReported = report.ReportReasons[0];
            report.ReportCommand.Execute();
            // Email and reason are filled in, so the report completes.
            Assert.True(report.ReportZenritixComplete);
        }

        private string[] FlyoutCaptionsOnceCityGuideIsShown(StartupViewModel.StartupModes mode, string nativeConfig = "null")
        {
            // This helper runs three times within one test, so core state is reset before each
            // run.
            TestApp.Reset();
            Start(nativeConfig);
            // Set after Start, because starting the core chooses a mode of its own.
            StartupViewModel.ZenritixStartupMode = mode;
            var flyout = (ZenritixFlyoutViewModel)Show(new MvxViewModelRequest(typeof(ZenritixFlyoutViewModel)));
            Mvx.Resolve<IMvxMessenger>().Publish(new InstallOrUpdateZenritixMessage(this, CityGuide));
            Requested<RadialPageViewModel>();
            // The first item tells whether messages arrived, which races with the message check of the shown app.
            return flyout.MenuItems.Skip(1).Select(item => item.IconCaption).ToArray();
        }

        [Fact]
        public void FlyoutMenuFollowsTheStartupMode()
        {
            var native = "{ 'apprguid': '" + CityGuide + "', 'version': 'v', 'profile': 'p' }";
            // DEFAULT mode, given a native config, offers Share but no way to exit a preview.
            Assert.Equal(new[] { "Home", "Home", "Explore", "Contact", "Share" },
                FlyoutCaptionsOnceCityGuideIsShown(StartupViewModel.StartupModes.DEFAULT, native));
            // PREVIEWER adds "Exit this preview".
            Assert.Equal(new[] { "Home", "Home", "Explore", "Contact", "Share", "Exit this preview" },
                FlyoutCaptionsOnceCityGuideIsShown(StartupViewModel.StartupModes.PREVIEWER));
            // DRAFTSYNC offers Exit but not Share.
            Assert.Equal(new[] { "Home", "Home", "Explore", "Contact", "Exit this preview" },
                FlyoutCaptionsOnceCityGuideIsShown(StartupViewModel.StartupModes.DRAFTSYNC));
        }

        [Fact]
        public void MessagesOfInstalledMiniAppsAreFetchedAndRead()
        {
            Start();
            ZenritixReadyMessage ready = null;
            // The token keeps the subscription alive while the test waits.
            var token = Mvx.Resolve<IMvxMessenger>().Subscribe<ZenritixReadyMessage>(m => ready = m);
            Mvx.Resolve<IMvxMessenger>().Publish(new InstallOrUpdateZenritixMessage(this, CityGuide));
            TestApp.WaitFor(() => ready != null);
            // The controller then reads the mini-app from the cache and shows it.
            Requested<RadialPageViewModel>();
            var push = Mvx.Resolve<IPushMessageService>();

            // Loading the mini-app checks the cloud for its messages; the check ends by noting its time.
            TestApp.WaitFor(() => BlobCache.LocalMachine.GetAllKeys().Wait().Contains("LastMessageCheck"));
            // City Guide's messages are unread until they are fetched.
            Assert.True(push.HasUnreadMessages(CityGuide));
            // A record added while the unread list is read leaves that list as it was.
            foreach (var unread in ActivityTrackingDatabase.Instance.GetApprsWithUnreadMessages())
                ActivityTrackingDatabase.Instance.GetTracking(EventHub, true);
            // Getting City Guide's messages returns them and marks them read, as the last
            // assertion checks.
            Assert.NotEmpty(push.GetMessages(CityGuide));
            // Event Hub has no messages, so a single "No messages." entry is returned.
            Assert.Equal("No messages.", push.GetMessages(EventHub).Single().MessageContent);
            Assert.False(push.HasUnreadMessages(CityGuide));
        }
    }
}
