/*
 * Drives the Android app end to end inside AndroidHost, against the StandInService fixture that
 * every test of the class shares. Each test begins with Launch, which clears the host, the
 * MvvmCross setup and the cache statics, builds a new temporary data folder with copied assets and
 * a config.json aimed at the fixture's URL, and then starts the main activity. Screen polls the
 * described screen until the expected text appears. Push, NotificationWith, MenuIntent and
 * OpenEventHubPage build on these two. Tests act through host taps, broadcasts, intents and
 * messenger NavigationRequests. They assert on screen text, notifications, registered geofences or
 * the external intents the app sent. Host state and app statics are process-wide, so each test
 * must call Launch before anything else.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Akavache;
using Android.App;
using Android.Content;
using Android.Widget;
using MelnoVia.Core.Messages;
using MvvmCross.Droid.Platform;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MelnoVia.Tests
{
    /// <summary>The app started from its launcher on the Android stand-in, as the host example starts it.</summary>
    public class DroidTests : IClassFixture<StandInService>
    {
        /// <summary>
        /// Fixture shared by the class's tests; Launch writes its Url into the app's config.json.
        /// </summary>
        private readonly StandInService _service;

        public DroidTests(StandInService service) { _service = service; }

        /// <summary>
        /// Starts the app on fresh state: native false removes "nativeconfig" from the config,
        /// preinstall false leaves out the bundled ".blobs.db" files, and head is passed to
        /// LaunchMainActivity.
        /// </summary>
        private void Launch(bool native, bool preinstall = true, Assembly head = null)
        {
            // Host, MvvmCross setup and splash flag are cleared first, so a second Launch within
            // one test starts like the first.
            AndroidHost.Reset();
            MvxAndroidSetupSingleton.ClearSingleton();
            CalriRa.Droid.SplashScreen.Started = false;
            // A new folder for each launch, so files written by an earlier launch are never seen.
            var data = Directory.CreateTempSubdirectory("melnovia-droid-").FullName;
            // The new cache comes first, so that no singleton is read again from the last test's cache.
            BlobCache.CacheDirectory = Path.Combine(data, "cache");
            BlobCache.LocalMachine = null;
            TestApp.ResetStatics();
            var assets = Directory.CreateDirectory(Path.Combine(data, "assets")).FullName;
            // Copies each file from the build output's Assets folder; with preinstall false, any
            // file ending in ".blobs.db" is skipped, so the mini-app has to come from the service.
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Assets")))
                if (preinstall || !file.EndsWith(".blobs.db"))
                    File.Copy(file, Path.Combine(assets, Path.GetFileName(file)));
            // The config names a fixed loopback address and port, while the fixture listens on a
            // port chosen at start, so the text is replaced before it is parsed.
            var config = JObject.Parse(File.ReadAllText(Path.Combine(assets, "config.json")).Replace("http://127.0.0.1:5087", _service.Url));
            // Without "nativeconfig" the app opens on its login screen, as the previewer and
            // DraftSync tests expect.
            if (!native)
                config.Remove("nativeconfig");
            // Written back before the launch, because the app reads its config from the assets
            // folder.
            File.WriteAllText(Path.Combine(assets, "config.json"), config.ToString());

            AndroidHost.DataFolder = data;
            AndroidHost.AssetsFolder = assets;
            AndroidHost.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
            // Requests to this host name resolve to loopback, which is where the fixture listens.
            AndroidHost.HostAddresses["service-host.example"] = "127.0.0.1";
            AndroidHost.RegisterResources(typeof(CalriRa.Droid.Resource));
            // head is null except in the DraftSync test, which passes that head's assembly.
            AndroidHost.LaunchMainActivity(head);
        }

        /// <summary>The screen once it shows the text (background work such as downloads may still be running).</summary>
        private static string Screen(string text = null)
        {
            // Tries at most 60 rounds of waiting for idle and describing the screen. It returns
            // the last description even if the text never appeared, and the caller's assertion
            // then reports the failure.
            var screen = "";
            for (int i = 0; i < 60 && !screen.Contains(text ?? ""); i++)
            {
                AndroidHost.WaitIdle(300, 30000);
                screen = AndroidHost.DescribeScreen();
            }
            return screen;
        }

        [Fact]
        public void NativeStartShowsTheBundledMiniAppsHomePage()
        {
            // Native mode, with the preinstalled cache copied in.
            Launch(native: true);
            Assert.Contains("Welcome to the city", Screen("Welcome to the city"));
            // Native mode opens on NativeStartupView rather than the login.
            Assert.IsType<CalriRa.Droid.Views.NativeStartupView>(AndroidHost.CurrentActivity);
            // Installed from the preinstalled cache that setup extracted, so the repository found its manifest.
            lock (AndroidHost.Errors) Assert.Empty(AndroidHost.Errors);

            // A radial page without icons lays out its centre alone.
            var activity = (MelnoVia.Droid.Views.BaseActivity)AndroidHost.CurrentActivity;
            // The home page's view model, kept so its icons can be changed and the page laid out
            // again.
            var home = (MelnoVia.Core.ViewModels.RadialPageViewModel)activity.CurrentFragment.ViewModel;
            // With AllIcons empty, attaching a new fragment for the same view model lays out the
            // centre alone. The Errors check afterwards requires that this layout reports nothing.
            home.AllIcons.Clear();
            AndroidHost.Invoke(() => activity.AttachFragments(MelnoVia.Droid.Utils.ViewModelExtensions.GetFragment(home)));
            Screen("Welcome to the city");
            lock (AndroidHost.Errors) Assert.Empty(AndroidHost.Errors);

            // Without the preinstalled cache the bundled mini-app is downloaded.
            Launch(native: true, preinstall: false);
            Assert.Contains("Welcome to the city", Screen("Welcome to the city"));

            // Without external storage, starting again cleans the temporary files but keeps the repository database.
            var repository = Path.Combine(Application.Context.FilesDir.AbsolutePath, "apprs.sql");
            // An empty file at the repository's path. The test checks that the restart keeps it.
            File.WriteAllText(repository, "");
            // Makes the app start without external storage. The finally block restores "mounted",
            // so later launches are not affected.
            AndroidHost.ExternalStorageState = "unmounted";
            // Back leaves the activity. The relaunch then goes through LaunchMainActivity alone,
            // not Launch, so the same data folder and repository file stay in place.
            try { AndroidHost.PressBack(); AndroidHost.LaunchMainActivity(); Screen("Welcome to the city"); }
            finally { AndroidHost.ExternalStorageState = "mounted"; }
            Assert.True(File.Exists(repository));
        }

        [Fact]
        public void PreviewerLoginOpensTheDirectoryInTheSameActivity()
        {
            // Without the native config the app starts on its login screen.
            Launch(native: false);
            Assert.Contains("login_username", Screen("login_username"));
            var loginActivity = AndroidHost.CurrentActivity;
            // The login's view model is kept so an error can be reported to it after the page has
            // been left.
            var login = (MelnoVia.Core.ViewModels.ZenritixViewModelCanError)((MelnoVia.Droid.Views.BaseActivity)loginActivity).CurrentFragment.ViewModel;

            AndroidHost.EnterText("login_username", "demo@example.com");
            AndroidHost.EnterText("login_password", "demo1234");
            AndroidHost.Tap("login_button");

            // The directory appears after a successful login with the demo credentials.
            Assert.Contains("My APPrs", Screen("My APPrs"));
            // Same activity: the directory replaces the login's fragment instead of starting a new
            // activity.
            Assert.Same(loginActivity, AndroidHost.CurrentActivity);

            // The login leaves no history: back from the directory leaves the app.
            AndroidHost.PressBack();
            // One back press finishes the activity, so no login page was left below the directory.
            Assert.True(loginActivity.IsFinishing);

            // An error that background work reports after the user has left the page is not thrown at it.
            login.OnError(MelnoVia.Core.ViewModels.Level.Error, "Please check your username and password.");
        }

        [Fact]
        public void DraftSyncHeadStartsOnItsLogin()
        {
            // Starts the main activity from the DraftSync head's assembly instead of the default
            // one.
            Launch(native: false, head: typeof(DraftSync.Droid.Setup).Assembly);
            Assert.Contains("Welcome to DraftSync", Screen("Welcome to DraftSync"));
        }

        /// <summary>
        /// Waits until some notification has exactly this content text, then returns its id. If
        /// several match, the first in the dictionary's order is returned.
        /// </summary>
        private static int NotificationWith(string text)
        {
            TestApp.WaitFor(() => { lock (AndroidHost.Notifications) return AndroidHost.Notifications.Values.Any(n => n.ContentText == text); });
            // Read under the same lock as the wait, because the host keeps this dictionary shared
            // across threads.
            lock (AndroidHost.Notifications) return AndroidHost.Notifications.First(n => n.Value.ContentText == text).Key;
        }

        /// <summary>
        /// Broadcasts a GCM message intent carrying the text, and the mini-app guid only when one
        /// is given. It returns the id of the notification that the text produced.
        /// </summary>
        private static int Push(string text, string zenritix = null)
        {
            var intent = new Intent(Gcm.Client.Constants.INTENT_FROM_GCM_MESSAGE).PutExtra("message", text);
            AndroidHost.SendBroadcast(zenritix == null ? intent : intent.PutExtra("zenritix", zenritix));
            return NotificationWith(text);
        }

        [Fact]
        public void PushMessageBecomesANotificationThatOpensItsMiniApp()
        {
            Launch(native: true);
            Screen("Welcome to the city");
            // The first notification's id is kept so its intent can be checked after later pushes.
            var id = Push("Hello from the city", "c17e0000-0000-4000-8000-000000000001");
            // A message with no "zenritix" extra must still become a notification.
            Push("A message for no mini-app");

            // Leaves the app so that no task of it remains.
            AndroidHost.PressBack();
            // With no task of the app left, and for another mini-app, messages still become notifications,
            // and the first one keeps opening its own mini-app.
            Push("Hello again", "c17e0000-0000-4000-8000-000000000001");
            Push("News from the hub", "e7e70000-0000-4000-8000-000000000002");
            lock (AndroidHost.Notifications)
                Assert.Equal("c17e0000-0000-4000-8000-000000000001", AndroidHost.Notifications[id].ContentIntent.Intent.GetStringExtra("prefsKey"));
            // Tapping that first notification must open City Guide again.
            AndroidHost.TapNotification(id);
            Assert.Contains("Welcome to the city", Screen("Welcome to the city"));
        }

        [Fact]
        public void LocationPushSetsAGeofenceThatNotifiesOnEntering()
        {
            Launch(native: true);
            Screen("Welcome to the city");
            // The host's geofencing implementation, so registered fences can be read and
            // transitions triggered.
            var fences = (Android.Gms.Location.GeofencingApiStandIn)Android.Gms.Location.LocationServices.GeofencingApi;
            // On a device whose locale writes a decimal comma.
            var culture = System.Globalization.CultureInfo.DefaultThreadCurrentCulture;
            // DefaultThreadCurrentCulture applies to threads that start later, so the receiver's
            // work parses under German number rules. The finally block restores the previous
            // default.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                AndroidHost.SendBroadcast(new Intent(Gcm.Client.Constants.INTENT_FROM_GCM_MESSAGE)
                    .PutExtra("message", "Welcome to the old town").PutExtra("zenritix", "c17e0000-0000-4000-8000-000000000001")
                    .PutExtra("lat", "48.2082").PutExtra("lng", "16.3738").PutExtra("distance", "300")
                    .PutExtra("StartTime", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")).PutExtra("Duration", "60"));
                // The fence is registered in the background, so the test waits until at least one
                // appears.
                TestApp.WaitFor(() => { lock (fences.Registered) return fences.Registered.Any(); });
            }
            finally { System.Globalization.CultureInfo.DefaultThreadCurrentCulture = culture; }

            Android.Gms.Location.Fence fence;
            lock (fences.Registered) fence = (Android.Gms.Location.Fence)fences.Registered.First().Geofence;
            // Checked to three decimals. Parsed with German rules, where '.' separates groups,
            // "48.2082" would read as 482082 and fail here.
            Assert.Equal(48.2082, fence.Latitude, 3);
            var requestId = fence.RequestId;
            // Simulates entering the registered fence by its request id.
            fences.Trigger(requestId, Android.Gms.Location.Geofence.GeofenceTransitionEnter);
            // Entering must post a notification that carries the push's message text.
            NotificationWith("Welcome to the old town");
        }

        [Fact]
        public void SharedLinkOpensTheMiniAppsDetails()
        {
            Launch(native: true);
            Screen("Welcome to the city");

            // A browsable VIEW intent for the share link, whose last path segment is Event Hub's
            // guid.
            AndroidHost.Start(new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://www.sharelink.example/home/share/e7e70000-0000-4000-8000-000000000002"))
                .AddCategory(Intent.CategoryBrowsable));
            // The link opens Event Hub's details page.
            Assert.Contains("Event Hub", Screen("Event Hub"));
        }

        [Fact]
        public void SharedMiniAppGoesOutWithItsIconAsAnImage()
        {
            Launch(native: true);
            Screen("Welcome to the city");
            var drawer = (Android.Support.V4.Widget.DrawerLayout)AndroidHost.FindView("drawer_layout");
            // Opens the navigation drawer from its start edge, so its items are laid out and
            // shown.
            AndroidHost.Invoke(() => drawer.OpenDrawer(Android.Support.V4.View.GravityCompat.Start));
            Screen("Share");
            // Taps the drawer's shown TextView whose text is exactly "Share".
            AndroidHost.Tap(AndroidHost.Invoke(() => AndroidHost.FindShown(drawer, v => v is TextView t && t.Text == "Share")));
            // Sharing is asynchronous, so the test waits for an ACTION_SEND intent to leave the
            // app.
            TestApp.WaitFor(() => { lock (AndroidHost.ExternalIntents) return AndroidHost.ExternalIntents.Any(i => i.Action == Intent.ActionSend); });
            Intent share;
            // The most recent send intent, in case more than one was sent.
            lock (AndroidHost.ExternalIntents) share = AndroidHost.ExternalIntents.Last(i => i.Action == Intent.ActionSend);
            // The share carries a stream extra with PNG type, so the mini-app's icon goes out as
            // an image file.
            Assert.True(share.HasExtra(Intent.ExtraStream));
            Assert.Equal("image/png", share.Type);
        }

        [Fact]
        public void TappedThumbnailOpensThePagerOnThatImage()
        {
            Launch(native: true);
            Screen("Welcome to the city");
            // Navigates by page guid through the messenger, here to a gallery page that first
            // shows its pager.
            Mvx.Resolve<IMvxMessenger>().Publish(new NavigationRequest(this, "c17e0000-0000-4000-8000-000000000108"));
            Screen("@pager");
            var activity = (MelnoVia.Droid.Views.BaseActivity)AndroidHost.CurrentActivity;
            // The gallery's view model, switched below to the thumbnail layout and shown again.
            var gallery = (MelnoVia.Core.ViewModels.ImageGalleryViewModel)activity.CurrentFragment.ViewModel;

            // The same gallery in its thumbnail layout.
            gallery.LayoutMode = MelnoVia.Core.ViewModels.ImageGalleryViewModel.LayoutTypes.PhotoView;
            AndroidHost.Invoke(() => activity.AttachFragments(MelnoVia.Droid.Utils.ViewModelExtensions.GetFragment(gallery)));
            Screen("@thumbnailView");
            var thumbnails = (AdapterView)AndroidHost.FindView("thumbnailView");
            // Taps the second thumbnail, index 1.
            AndroidHost.TapRow(thumbnails, 1);
            Screen("@pager");
            // The pager opens on the tapped image, at index 1 rather than 0.
            Assert.Equal(1, AndroidHost.Invoke(() => ((Android.Support.V4.View.ViewPager)AndroidHost.FindView("pager")).CurrentItem));

            // The viewer gets the picture through the app's file provider, with the right to read it.
            AndroidHost.Tap("image");
            // Waits for idle, because the viewer intent is sent after the tap.
            AndroidHost.WaitIdle(300, 30000);
            lock (AndroidHost.ExternalIntents)
            {
                var view = AndroidHost.ExternalIntents.Last();
                // The picture's URI must use the file provider's content scheme and authority, not
                // a file path.
                Assert.StartsWith("content://calrira.droid.fileprovider/external/", view.DataString);
                // Without the read-grant flag, the receiving viewer could not open the content
                // URI.
                Assert.True((view.Flags & ActivityFlags.GrantReadUriPermission) != 0);
            }
        }

        /// <summary>The intent of the menu item, once the page (opened first, unless null) shows the text.</summary>
        private static Intent MenuIntent(string page, string text, string title)
        {
            // With page null the current page stays, so the caller can change its view model and
            // rebuild the menu.
            if (page != null)
                Mvx.Resolve<IMvxMessenger>().Publish(new NavigationRequest(new object(), page));
            Screen(text);
            // Invalidating makes the menu rebuild from the current view model, for example after
            // EmailSubject has changed.
            AndroidHost.Invoke(() => AndroidHost.CurrentActivity.InvalidateOptionsMenu());
            // First throws if no item has this title, and the test fails there.
            return AndroidHost.GetOptionsMenu().Items.First(i => i.Title == title).Intent;
        }

        [Fact]
        public void PageMenusWriteWellFormedMailAndNavigationLinks()
        {
            Launch(native: true);
            Screen("Welcome to the city");
            // Subject and body are both percent-free here, with the subject after '?' and the body
            // after '&'.
            Assert.Equal("mailto:info@example.com?subject=City Guide question&body=Hello,",
                MenuIntent("c17e0000-0000-4000-8000-000000000107", "Tourist office", "Email").DataString);

            // A body without a subject starts the query itself.
            var activity = (MelnoVia.Droid.Views.BaseActivity)AndroidHost.CurrentActivity;
            ((MelnoVia.Core.ViewModels.ContactPageViewModel)activity.CurrentFragment.ViewModel).EmailSubject = "";
            // With an empty subject the body follows '?' directly, so no "?&" or empty subject is
            // written.
            Assert.Equal("mailto:info@example.com?body=Hello,", MenuIntent(null, "Tourist office", "Email").DataString);

            // Coordinates keep their decimal point in a culture that writes a comma.
            MenuIntent("c17e0000-0000-4000-8000-000000000106", "Old Harbour", "Navigate");
            // The culture is read and set through Invoke, because the menu is built on that
            // thread.
            var culture = AndroidHost.Invoke(() => System.Globalization.CultureInfo.CurrentCulture);
            AndroidHost.Invoke(() => System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE"));
            try
            {
                // German rules would write "52,3791". The assertion requires decimal points, with
                // the only comma separating latitude from longitude.
                Assert.EndsWith("daddr=52.3791,4.9003", MenuIntent(null, "Old Harbour", "Navigate").DataString);
            }
            finally
            {
                AndroidHost.Invoke(() => System.Globalization.CultureInfo.CurrentCulture = culture);
            }
        }

        /// <summary>Installs Event Hub from its shared link's details and opens one of its pages.</summary>
        private void OpenEventHubPage(string page)
        {
            Launch(native: true);
            Screen("Welcome to the city");
            // Opens Event Hub's details through its share link, as
            // SharedLinkOpensTheMiniAppsDetails does.
            AndroidHost.Start(new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://www.sharelink.example/home/share/e7e70000-0000-4000-8000-000000000002"))
                .AddCategory(Intent.CategoryBrowsable));
            // The button opens the mini-app once its details have loaded.
            Screen("Programme, speakers");
            AndroidHost.Tap("details_button");
            // Waits until the opened mini-app's screen shows "Facebook" before navigating inside
            // it.
            Screen("Facebook");
            // The target page guid is resolved within Event Hub, which is now the current
            // mini-app.
            Mvx.Resolve<IMvxMessenger>().Publish(new NavigationRequest(this, page));
        }

        [Fact]
        public void TappedFacebookPostOpensThatPostsAuthor()
        {
            OpenEventHubPage("e7e70000-0000-4000-8000-000000000204");
            // Waits until the feed's posts are shown.
            Screen("Great keynote line-up");

            // The newest post is a visitor's, the next one the page's own.
            var posts = (AdapterView)AndroidHost.FindView("list");
            // Taps the first two rows in order: the newest post, then the one below it.
            AndroidHost.TapRow(posts, 0);
            AndroidHost.TapRow(posts, 1);
            AndroidHost.WaitIdle(300, 30000);
            // The last two external intents must be profile links for each post's author, in tap
            // order. A visitor's post must open the visitor, not the page.
            lock (AndroidHost.ExternalIntents)
                Assert.Equal(new[] { "fb://profile/100000000000077", "fb://profile/100000000000002" },
                    AndroidHost.ExternalIntents.Select(i => i.DataString).TakeLast(2));
        }

        [Fact]
        public void ScheduleMarksEventDaysAndAddsATappedEventToTheDeviceCalendar()
        {
            // Opens Event Hub's schedule page.
            OpenEventHubPage("e7e70000-0000-4000-8000-000000000202");
            // The selection is clamped to the range's first day, a month before the events.
            Assert.Contains("\"March 2030\"", Screen("@eventsCalendar"));
            var calendar = (MelnoVia.Droid.ViewsCustom.EventsCalendarView)AndroidHost.FindView("eventsCalendar");
            var schedule = (MelnoVia.Core.ViewModels.CalendarViewModel)((MelnoVia.Droid.Views.BaseActivity)AndroidHost.CurrentActivity).CurrentFragment.ViewModel;
            // Turns a local date into Unix milliseconds through DateTimeOffset with the local
            // offset, the unit that MinDate, MaxDate and SetDate take.
            long Millis(int year, int month, int day) => new DateTimeOffset(new DateTime(year, month, day)).ToUnixTimeMilliseconds();

            // Events bound after the rows are shown mark their days.
            AndroidHost.Invoke(() => schedule.DayList2 = new System.Collections.Generic.Dictionary<DateTime, System.Collections.Generic.IList<MelnoVia.Core.Models.CalendarEvent>>(schedule.DayList2)
                { [new DateTime(2030, 3, 20)] = schedule.DayList2[new DateTime(2030, 4, 10)] });
            // The screen marks a day that has events with '*' after its number.
            Assert.Contains("20*", Screen("20*"));

            // An earlier first day keeps the selected day, and its week stays the highlighted one.
            AndroidHost.Invoke(() => calendar.MinDate = Millis(2030, 2, 1));
            Screen();
            // The calendar's week rows live in a ListView with Android's standard list id.
            var weeks = calendar.FindViewById<ListView>(Android.Resource.Id.List);
            // Draws each week row onto a host Canvas and keeps the rows whose drawing has a "rect"
            // operation, the highlight. Single requires exactly one such row. Its non-empty texts
            // must be the selected week, running from the end of the previous month into the
            // selected month.
            Assert.Equal("24 25 26 27 28 1 2", AndroidHost.Invoke(() => Enumerable.Range(0, weeks.ChildCount)
                .Select(i => { var canvas = new Android.Graphics.Canvas(); weeks.GetChildAt(i).Draw(canvas); return canvas; })
                .Where(c => c.Operations.Any(o => o.StartsWith("rect"))).Select(c => string.Join(" ", c.Texts.Select(t => t.Text).Where(t => t != ""))).Single()));

            // The same month a year later is named with its year.
            AndroidHost.Invoke(() => { calendar.MaxDate = Millis(2031, 3, 31); calendar.SetDate(Millis(2031, 3, 10), false, false); });
            // With the same month in both years, the header must name the year.
            Assert.Contains("\"March 2031\"", Screen("March 2031"));

            // The day with events opens them; a row the list re-adds in another place adds its own event, once.
            AndroidHost.Invoke(() => calendar.SetDate(Millis(2030, 3, 20), false, false));
            Screen("Workshops");
            // The event list, three parents above the first row's starter button.
            var list = (ListView)AndroidHost.FindView("event_row_starter").Parent.Parent.Parent;
            AndroidHost.Invoke(() =>
            {
                // Swaps the first two rows by removing both, then re-adding each after GetView has
                // rebound it at the other row's position, as the list does when it recycles a
                // view.
                Android.Views.View first = list.GetChildAt(0), second = list.GetChildAt(1);
                list.RemoveView(first);
                list.RemoveView(second);
                list.AddView(list.Adapter.GetView(0, second, list));
                list.AddView(list.Adapter.GetView(1, first, list));
            });
            // Taps the starter button of the second child, a view first bound for the other
            // position.
            AndroidHost.Tap(AndroidHost.Invoke(() => list.GetChildAt(1).FindViewById(CalriRa.Droid.Resource.Id.event_row_starter)));
            // Exactly one calendar insert, for "Workshops". The recycled row neither adds its
            // earlier event nor adds twice.
            lock (AndroidHost.ExternalIntents)
                Assert.Equal(new[] { "Workshops" }, AndroidHost.ExternalIntents.Where(i => i.Action == Intent.ActionInsert).Select(i => i.GetStringExtra("title")));
        }

        [Fact]
        public void ListPageInTwoColumnsShowsEachItemOnceAndRecycledRowsStayTappable()
        {
            Launch(native: true);
            Screen("Welcome to the city");
            // Opens the list page with the sights.
            Mvx.Resolve<IMvxMessenger>().Publish(new NavigationRequest(this, "c17e0000-0000-4000-8000-000000000102"));
            Screen("Old Harbour");
            var activity = (MelnoVia.Droid.Views.BaseActivity)AndroidHost.CurrentActivity;
            var sights = (MelnoVia.Core.ViewModels.ListViewModel)activity.CurrentFragment.ViewModel;
            // Sets the layout mode, attaches a new fragment for the same view model, and waits for
            // the header view.
            void Show(int layoutMode)
            {
                sights.LayoutMode = layoutMode;
                AndroidHost.Invoke(() => activity.AttachFragments(MelnoVia.Droid.Utils.ViewModelExtensions.GetFragment(sights)));
                Screen("@header_fragment_text");
            }

            // Below the header, one row of two cells holds the two items.
            Show(4);
            // Child 0 is the header, so child 1 is the first row. It must hold two cells.
            Assert.Equal(2, AndroidHost.Invoke(() => ((Android.Views.ViewGroup)((ListView)AndroidHost.FindView("list")).GetChildAt(1)).ChildCount));

            // The first item's row reused for the second, whose template differs, still opens it.
            Show(2);
            var list = (ListView)AndroidHost.FindView("list");
            // Binds position 2 into the view that child 1 used, a row reused for an item with
            // another template.
            var row = AndroidHost.Invoke(() => list.Adapter.GetView(2, list.GetChildAt(1), list));
            // Taps the row's first child. The detail page must open for the item now bound there.
            AndroidHost.Tap(AndroidHost.Invoke(() => ((Android.Views.ViewGroup)row).GetChildAt(0)));
            Assert.Contains("title: Old Harbour", Screen("title: Old Harbour"));

            // A list page without items shows its header.
            AndroidHost.PressBack();
            // Back returns to the list page before the next layout is tried.
            Screen("title: Sights");
            // With AllItems null, showing the page again must still lay out its header, with no
            // exception.
            sights.AllItems = null;
            Show(4);
        }
    }
}
