using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Akavache;
using Akavache.Sqlite3;
using MelnoVia.Core;
using MelnoVia.Core.JSONClasses;
using MelnoVia.Core.Models;
using MelnoVia.Core.Services;
using MelnoVia.Core.Util;
using MelnoVia.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.UI;
using Xunit;

namespace MelnoVia.Tests
{
    public class CoreTests
    {
        private const string CityGuide = "c17e0000-0000-4000-8000-000000000001";
        private static readonly string Apps = Path.Combine(System.AppContext.BaseDirectory, "data", "apps");

        [Fact]
        public void SummaryDatabaseKeepsSummariesInTheCacheFile()
        {
            TestApp.Reset();
            // The first summary is added before an empty migration, so adding the second one
            // afterwards shows that the migration leaves the numbering running: it gets 2.
            ZenritixSummaryDatabase.Instance.AddSummary(new ZenritixSummary { ZenritixGuid = CityGuide, ZenritixName = "City Guide" });
            ZenritixSummaryDatabase.Instance.MigrateSummaryDataFromSqlite(new ZenritixSummary[0]);
            var second = new ZenritixSummary { ZenritixGuid = "e7e70000-0000-4000-8000-000000000002" };
            ZenritixSummaryDatabase.Instance.AddSummary(second);
            Assert.Equal(2, second.DatabaseId);

            // A new blob cache on the same file and a new database instance, so the summary can
            // only come from what was written to the file.
            BlobCache.LocalMachine = new SQLitePersistentBlobCache(Path.Combine(TestApp.Folder, "blobs.db"));
            var reopened = new ZenritixSummaryDatabase();

            // The guid is looked up in upper case, so the lookup must ignore the case of the guid.
            Assert.Equal("City Guide", reopened.GetSummary(CityGuide.ToUpper()).ZenritixName);
        }

        [Fact]
        public void PageFactoryMapsEachPageTypeToItsViewModel()
        {
            var factory = new PageFactoryService();
            // The mapping is asserted as it stands: "list" gives ListNavViewModel and "listnav"
            // gives ListOfItemsViewModel.
            Assert.Equal(typeof(ListNavViewModel), factory.GetTypeOfViewModel("list"));
            Assert.Equal(typeof(ListOfItemsViewModel), factory.GetTypeOfViewModel("listnav"));
            Assert.Equal(typeof(TwitterViewModel), factory.GetTypeOfViewModel("twitter"));
            // Mixed-case type name.
            Assert.Equal(typeof(WebContentViewModel), factory.GetTypeOfViewModel("WebContent"));
            // Page types with no view model give null rather than throwing.
            Assert.Null(factory.GetTypeOfViewModel("placeholder"));
            Assert.Null(factory.GetTypeOfViewModel("chart"));
        }

        [Fact]
        public void ThemeServiceReadsTheStyleAndFallsBackWithoutFlyOut()
        {
            TestApp.Reset();
            var fonts = TestApp.StartCore("http://127.0.0.1:9");
            var theme = Mvx.Resolve<IZenritixThemeService>();
            var style = File.ReadAllText(Path.Combine(Apps, CityGuide, "style.json"));

            theme.SetStyleData(style);
            Assert.Equal(0xE8, theme.GetColorByName(StyleColorNames.ListBackgroundColor).R);
            Assert.Equal("#0E76BD", theme.GetFlyOutSettings().BackgroundColor.ToHtmlString());
            Assert.Equal(24f, fonts.Fonts[FontTypes.HeaderFont].PointSize);
            Assert.Contains("font-family:'serif'", theme.GetStyleHtml(FontTypes.CustomPageFont, StyleColorNames.BodyTextColor));

            // The same style without its FlyOut section, to reach the fallback settings.
            var noFlyOut = Newtonsoft.Json.Linq.JObject.Parse(style);
            noFlyOut.Remove("FlyOut");
            theme.SetStyleData(noFlyOut.ToString());
            // Without FlyOut the text falls back to white, and the background to a colour whose
            // red is 63.
            Assert.Equal(MvxColors.White.ARGB, theme.GetFlyOutSettings().TextColor.ARGB);
            Assert.Equal(63, theme.GetFlyOutSettings().BackgroundColor.R);
        }

        [Fact]
        public void CalendarPutsAnEventOnEachDayItSpans()
        {
            TestApp.Reset();
            var calendar = new CalendarViewModel();
            // One event from 10 April to 12 April: the last day counts too, so three days get it.
            calendar.Init(new ZenritixPage { PageData = "{ 'Events': [ { 'Title': 'Fair', 'start': '2030-04-10T10:00:00', 'end': '2030-04-12T16:00:00' } ] }" });
            Assert.Equal(new[] { 10, 11, 12 }, calendar.DayList.Where(d => d.DayEvents != null).Select(d => d.BaseDate.LocalDateTime.Day));
        }

        [Fact]
        public void MapCentreIsReadWithADotWhateverTheLanguage()
        {
            TestApp.Reset();
            var culture = CultureInfo.CurrentCulture;
            // German writes a decimal comma, while the MapCenter value uses a dot and a comma
            // between latitude and longitude.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var map = new MapScreenViewModel();
                map.Init(new ZenritixPage { PageData = "{ 'MapCenter': '52.3791,4.9003', 'MapText': 'Harbour' }", HeaderData = "{}" });
                // The culture is restored in finally so that later tests don't run in German.
                Assert.Equal(new System.Drawing.PointF(52.3791f, 4.9003f), map.LatLong);
            }
            finally { CultureInfo.CurrentCulture = culture; }
        }
    }
}
