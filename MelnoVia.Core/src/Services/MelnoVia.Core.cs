/*
 * Builds the app's look from a JSON style document, maps page type names to view model types, and
 * lazily loads bitmaps for bindable list items. ZenritixThemeService.SetStyleData must run before
 * any getter that reads the parsed style; until then only the two app colors and the fixed modes
 * can be read. The image containers share one cycle: setting their data shows a per-class
 * placeholder, the first read of Icon starts one load, and Run tries a local URL, then the network
 * through Akavache's LocalMachine cache, and falls back to the Broken bitmap.
 */
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Akavache;
using BoxKite.Twitter.Models;
using MelnoVia.Core.Enums;

namespace MelnoVia.Core.Services
{
    /// <summary>
    /// Holds a parsed style plus two app colors that SetStyleData does not overwrite, and forwards
    /// fonts to the shared IFontService.
    /// </summary>
    internal class ZenritixThemeService : MelnoVia.Core.Services.IZenritixThemeService
    {
        private readonly MvvmCross.Platform.Platform.IMvxJsonConverter _jsonConverter;
        private MelnoVia.Core.Services.IFontService _fontService;
        private MelnoVia.Core.JSONClasses.ZenritixStyle _theStyle;
        /// <summary>
        /// Holds only MainAppColor and AltAppColor; GetColorByName sends those two names here and
        /// every other name to the parsed list.
        /// </summary>
        private System.Collections.Generic.IDictionary<StyleColorNames, MvvmCross.Platform.UI.MvxColor> _appColors;
        public ZenritixThemeService(MvvmCross.Platform.Platform.IMvxJsonConverter mvxJsonConverter)
        {
            _jsonConverter = mvxJsonConverter;
            // The font service is resolved from the Mvx container at construction, so it must be
            // registered before this service is created.
            _fontService = MvvmCross.Platform.Mvx.Resolve<MelnoVia.Core.Services.IFontService>();
            _appColors = new System.Collections.Generic.Dictionary<StyleColorNames, MvvmCross.Platform.UI.MvxColor>();
            // The startup mode is read once here; changing it later does not change the app colors
            // of an existing instance.
            if (MelnoVia.Core.ViewModels.StartupViewModel.ZenritixStartupMode == MelnoVia.Core.ViewModels.StartupViewModel.StartupModes.DRAFTSYNC)
            {
                _appColors[StyleColorNames.MainAppColor] = new MvvmCross.Platform.UI.MvxColor(112, 112, 112, 255);
                _appColors[StyleColorNames.AltAppColor] = new MvvmCross.Platform.UI.MvxColor(187, 187, 187, 255);
            }
            else
            {
                _appColors[StyleColorNames.MainAppColor] = new MvvmCross.Platform.UI.MvxColor(14, 118, 189, 255);
                _appColors[StyleColorNames.AltAppColor] = new MvvmCross.Platform.UI.MvxColor(102, 154, 204, 255);
            }
        }
        public MelnoVia.Core.Services.IFontService GetFontService()
        {
            return _fontService;
        }
        public void SetStyleData(string styleData)
        {
            // The typed object covers FlyOut and the label and list settings; fonts and colors are
            // read again from the raw JSON below.
            _theStyle = _jsonConverter.DeserializeObject<MelnoVia.Core.JSONClasses.ZenritixStyle>(styleData);
            if (_theStyle.FlyOut != null)
            {
                _theStyle.FlyOut.TextColor = MelnoVia.Core.Util.MvxColorExtensions.Parse(_theStyle.FlyOut.TextColorString);
                _theStyle.FlyOut.BackgroundColor = MelnoVia.Core.Util.MvxColorExtensions.Parse(_theStyle.FlyOut.BackgroundColorString);
            }
            else
            {
                // With no FlyOut section, the defaults are white text on a dark grey background.
                _theStyle.FlyOut = new MelnoVia.Core.JSONClasses.FlyOut();
                _theStyle.FlyOut.TextColor = MvvmCross.Platform.UI.MvxColors.White;
                _theStyle.FlyOut.BackgroundColor = new MvvmCross.Platform.UI.MvxColor(63, 63, 63, 255);
            }
            // Each path below must exist in the JSON: indexing a missing key gives a null token,
            // and indexing that null throws before any font or color is set.
            var json = Newtonsoft.Json.Linq.JObject.Parse(styleData);
            _theStyle.BodyFont = new MelnoVia.Core.JSONClasses.ZenritixFontData
            {
                FontName = (string)json["BodyFont"]["FontData"]["FontName"],
                FontAsset = (string)json["BodyFont"]["FontData"]["FontFile"]
            };
            _theStyle.HeaderFont = new MelnoVia.Core.JSONClasses.ZenritixFontData
            {
                FontName = (string)json["HeaderFont"]["FontData"]["FontName"],
                FontAsset = (string)json["HeaderFont"]["FontData"]["FontFile"]
            };
            _theStyle.CustomPageFont = new MelnoVia.Core.JSONClasses.ZenritixFontData
            {
                FontName = (string)json["CustomPageFont"]["FontData"]["FontName"],
                FontAsset = (string)json["CustomPageFont"]["FontData"]["FontFile"]
            };
            // Sizes are fixed here and not read from the JSON: 16 for body and custom page text,
            // 24 for headers.
            _fontService.SetFont(FontTypes.BodyFont, _theStyle.BodyFont, 16f);
            _fontService.SetFont(FontTypes.HeaderFont, _theStyle.HeaderFont, 24f);
            _fontService.SetFont(FontTypes.CustomPageFont, _theStyle.CustomPageFont, 16f);
            // GetColorByName indexes this list by the numeric value of a StyleColorNames member,
            // so the order of these Add calls is the mapping; for example a member whose value is
            // 2 gets the third entry, the list background color. The list holds nine entries, so
            // only values 0 to 8 are in range.
            _theStyle.StyleColors = new System.Collections.Generic.List<MvvmCross.Platform.UI.MvxColor>();
            _theStyle.StyleColors.Add(MelnoVia.Core.Util.MvxColorExtensions.Parse((string)json["BodyColors"]["BodyBackgroundColor"]));
            _theStyle.StyleColors.Add(MelnoVia.Core.Util.MvxColorExtensions.Parse((string)json["BodyColors"]["BodyTextColor"]));
            _theStyle.StyleColors.Add(MelnoVia.Core.Util.MvxColorExtensions.Parse((string)json["ListColors"]["ListBackgroundColor"]));
            _theStyle.StyleColors.Add(MelnoVia.Core.Util.MvxColorExtensions.Parse((string)json["ListColors"]["ListTextColor"]));
            _theStyle.StyleColors.Add(MelnoVia.Core.Util.MvxColorExtensions.Parse((string)json["LabelColors"]["LabelUnderlayColor"]));
            _theStyle.StyleColors.Add(MelnoVia.Core.Util.MvxColorExtensions.Parse((string)json["LabelColors"]["LabelTextColor"]));
            // The last three entries are fixed and not read from the JSON; the first of them has
            // the same value as the non-draft MainAppColor.
            _theStyle.StyleColors.Add(new MvvmCross.Platform.UI.MvxColor(14, 118, 189, 255));
            _theStyle.StyleColors.Add(MvvmCross.Platform.UI.MvxColors.White);
            _theStyle.StyleColors.Add(new MvvmCross.Platform.UI.MvxColor(229, 229, 229, 255));
        }
        public MvvmCross.Platform.UI.MvxColor GetColorByName(StyleColorNames whichColor)
        {
            // These two names are answered from the constructor's colors, so they work before
            // SetStyleData and ignore the style document.
            if (whichColor == StyleColorNames.MainAppColor || whichColor == StyleColorNames.AltAppColor)
            {
                return _appColors[whichColor];
            }
            // Throws if SetStyleData has not run, or if the enum value is outside the nine list
            // entries.
            return _theStyle.StyleColors[(int)whichColor];
        }
        public StyleLabelModes GetLabelStyle()
        {
            return _theStyle.IconLabelMode;
        }
        public StyleLabelModes GetHeaderStyle()
        {
            return _theStyle.HeaderLabelMode;
        }
        /// <summary>
        /// Returns a fixed mode whatever style was loaded; GetHeaderStyle and GetLabelStyle return
        /// the values from the JSON.
        /// </summary>
        public MelnoVia.Core.Services.ThemeLabelModes GetHeaderLabelMode()
        {
            return MelnoVia.Core.Services.ThemeLabelModes.Default;
        }
        /// <summary>
        /// Returns a fixed mode whatever style was loaded.
        /// </summary>
        public MelnoVia.Core.Services.ThemeLabelModes GetIconLabelMode()
        {
            return MelnoVia.Core.Services.ThemeLabelModes.LabelBottomOfImage;
        }
        public ThemeListDisplayModes GetListDetailsPageMode()
        {
            return ThemeListDisplayModes.Default;
        }
        public ThemeListDisplayModes GetListPageMode()
        {
            return ThemeListDisplayModes.Default;
        }
        public bool GetListColorsAlternate()
        {
            return _theStyle.AlternateListColors;
        }
        /// <summary>
        /// Get html string that can be used as the content in a web view to set the look of the text.
        /// </summary>
        /// <param name="fgColorName">Uses GetColorByName() to provide the foreground color</param>
        public string GetStyleHtml(FontTypes whichFont, StyleColorNames fgColorName)
        {
            string color = MelnoVia.Core.Util.MvxColorExtensions.ToHtmlString(GetColorByName(fgColorName));
            IZenritixFont font = _fontService.GetFont(whichFont);
            // Braces are doubled because string.Format treats single braces as placeholders. The
            // attribute selector makes any element with an inline font-family inherit the body
            // font, so pasted markup cannot override it. PointSize is written as pixels.
            return string.Format("<style>body {{ font-family:'{0}'; font-size:{1}px; color:{2}; }} p{{margin: 0;}} [style*='font-family']{{font-family: inherit !important;}} </style>", font.FontName, font.PointSize, color);
        }
        public MelnoVia.Core.JSONClasses.FlyOut GetFlyOutSettings()
        {
            return _theStyle.FlyOut;
        }
    }
    /// <summary>
    /// Maps a page type string from app data to the view model type used to show that page; callers
    /// must handle a null result.
    /// </summary>
    public class PageFactoryService : MelnoVia.Core.Services.IPageFactoryService
    {
        /// <summary>
        /// The member names are the accepted page type strings in lower case; the numbers also let
        /// numeric strings parse.
        /// </summary>
        private enum PageTypes
        {
            placeholder = 0,
            map = 1,
            custom = 2,
            list = 3,
            grid = 4,
            contact = 5,
            gallery = 6,
            listnav = 7,
            twitter = 8,
            facebook = 9,
            schedule = 10,
            radial = 11,
            detail = 12,
            webcontent = 13,
        }
        public System.Type GetTypeOfViewModel(string zenritixPageType)
        {
            PageTypes pageType;
            // Lower-casing makes the match case-insensitive, so "Map" and "MAP" both work.
            // Enum.TryParse also accepts numeric strings, so "3" resolves like "list", and a
            // number with no member, such as "99", falls to the default case. A null argument
            // throws at ToLower.
            if (!System.Enum.TryParse<PageTypes>(zenritixPageType.ToLower(), out pageType))
            {
                return null;
            }
            switch (pageType)
            {
                case PageTypes.map:
                    return typeof(MelnoVia.Core.ViewModels.MapScreenViewModel);
                case PageTypes.custom:
                    return typeof(MelnoVia.Core.ViewModels.CustomPageViewModel);
                // Names and view models are not paired by spelling: "list" gives ListNavViewModel
                // and "listnav" gives ListOfItemsViewModel.
                case PageTypes.list:
                    return typeof(MelnoVia.Core.ViewModels.ListNavViewModel);
                case PageTypes.grid:
                    return typeof(MelnoVia.Core.ViewModels.IconGridViewModel);
                case PageTypes.contact:
                    return typeof(MelnoVia.Core.ViewModels.ContactPageViewModel);
                case PageTypes.gallery:
                    return typeof(MelnoVia.Core.ViewModels.ImageGalleryViewModel);
                case PageTypes.listnav:
                    return typeof(MelnoVia.Core.ViewModels.ListOfItemsViewModel);
                case PageTypes.twitter:
                    return typeof(MelnoVia.Core.ViewModels.TwitterViewModel);
                case PageTypes.facebook:
                    return typeof(MelnoVia.Core.ViewModels.FacebookViewModel);
                case PageTypes.schedule:
                    return typeof(MelnoVia.Core.ViewModels.CalendarViewModel);
                case PageTypes.radial:
                    return typeof(MelnoVia.Core.ViewModels.RadialPageViewModel);
                case PageTypes.detail:
                    return typeof(MelnoVia.Core.ViewModels.DetailPageViewModel);
                case PageTypes.webcontent:
                    return typeof(MelnoVia.Core.ViewModels.WebContentViewModel);
                // Reached by "placeholder" and by parsed numbers with no member; both give null,
                // the same as a string that fails to parse.
                default:
                    return null;
            }
        }
        public PageFactoryService() { }
    }
}
namespace MelnoVia.Core.Models
{
    /// <summary>
    /// Subclasses supply the data check and the two paths; this base decides when to load, where
    /// from, and what to show on failure.
    /// </summary>
    public abstract class ABindableImageContainer : MvvmCross.Core.ViewModels.MvxNotifyPropertyChanged
    {
        /// <summary>
        /// LazyLoad means a load is due on the next read of Icon; the other states stop the getter
        /// from starting one.
        /// </summary>
        protected enum ImageLoadingState
        {
            LazyLoad,
            Loading,
            Loaded,
            Broken,
        }
        /// <summary>
        /// Loaded once for all subclasses; it is null when the resource cannot be loaded.
        /// </summary>
        protected static readonly Splat.IBitmap Broken = GetBitmap("no_image");
        protected abstract bool IsDataNull();
        protected abstract string GetNetworkPath();
        protected abstract string GetLocalPath();
        protected MelnoVia.Core.Models.ABindableImageContainer.ImageLoadingState LoadingState;
        private Splat.IBitmap _icon;
        public Splat.IBitmap Icon
        {
            get
            {
                // Loading is set before LoadIcon starts, so reads while the load runs return the
                // current bitmap without starting another load.
                if (!IsDataNull() && LoadingState == ImageLoadingState.LazyLoad)
                {
                    LoadingState = ImageLoadingState.Loading;
                    LoadIcon();
                }
                // Returns the placeholder, or the previous bitmap, at once; the loaded bitmap
                // arrives later through the setter's change notification.
                return _icon;
            }
            set
            {
                _icon = value;
                // The change notification makes bound views read Icon again, which is how a reset
                // to LazyLoad leads to a new load.
                RaisePropertyChanged(() => Icon);
            }
        }
        /// <summary>
        /// async void means any exception escaping here cannot be awaited by the getter. Run
        /// catches its own failures and returns the Broken bitmap instead. If the data is replaced
        /// while the load runs, its result is dropped and the next read of Icon loads anew.
        /// </summary>
        private async void LoadIcon()
        {
            // Both paths are captured before the await so the check afterwards can compare them
            // with the container's current data.
            string networkPath = GetNetworkPath(), localPath = GetLocalPath();
            Splat.IBitmap icon = await Run(networkPath, localPath);
            if (IsDataNull() || networkPath != GetNetworkPath() || localPath != GetLocalPath())
            {
                LoadingState = ImageLoadingState.LazyLoad;
                RaisePropertyChanged(() => Icon);
                return;
            }
            Icon = icon;
        }
        /// <summary>
        /// Works in up to two stages and sets LoadingState itself; LoadIcon may then reset the
        /// state to LazyLoad if the data changed meanwhile.
        /// </summary>
        protected async System.Threading.Tasks.Task<Splat.IBitmap> Run(string networkPath, string localPath)
        {
            // A local path containing "://" is fetched as a URL; if that fails in any way, the
            // empty catch lets the method go on to the network path.
            if (!string.IsNullOrEmpty(localPath) && localPath.Contains("://"))
            {
                try
                {
                    byte[] localBytes = await BlobCache.LocalMachine.DownloadUrl(localPath).ToTask();
                    // The state is set to Loaded before decoding; if decoding throws, the catch
                    // still moves on to the network stage, which sets the state again.
                    LoadingState = ImageLoadingState.Loaded;
                    return await Splat.BitmapLoader.Current.Load(new System.IO.MemoryStream(localBytes), null, null);
                }
                catch (System.Exception)
                {
                }
            }
            // With no network path there is nothing left to try, so the result is Broken even when
            // a local path was given.
            if (string.IsNullOrEmpty(networkPath))
            {
                LoadingState = ImageLoadingState.Broken;
                return Broken;
            }
            try
            {
                byte[] bytes;
                if (!string.IsNullOrEmpty(localPath))
                {
                    // The local path acts as the cache key and the network path as the URL. With
                    // fetchAlways false, cached bytes under that key are returned without a
                    // request, and new bytes are kept for three days from now.
                    bytes = await BlobCache.LocalMachine.DownloadUrl(localPath, networkPath, null, false, System.DateTime.Now.AddDays(3));
                }
                else
                {
                    // With no key, the URL itself is the cache key, with the same three-day
                    // expiry.
                    bytes = await BlobCache.LocalMachine.DownloadUrl(networkPath, null, false, System.DateTime.Now.AddDays(3));
                }
                Splat.IBitmap bitmap = await Splat.BitmapLoader.Current.Load(new System.IO.MemoryStream(bytes), null, null);
                LoadingState = ImageLoadingState.Loaded;
                return bitmap;
            }
            catch (System.Exception)
            {
                LoadingState = ImageLoadingState.Broken;
                return Broken;
            }
        }
        /// <summary>
        /// Loads a bundled image resource by name, blocking until it is ready; any failure gives
        /// null instead of an exception.
        /// </summary>
        protected static Splat.IBitmap GetBitmap(string name)
        {
            try
            {
                Splat.IBitmap bitmap = Splat.BitmapLoader.Current.LoadFromResource(name, null, null).Result;
                float width = bitmap.Width;
                return bitmap;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
    public class ZenritixActivityTracking
    {
        public int ActivityId { get; set; }
        public string ZenritixGuid { get; set; }
        public bool DidLike { get; set; }
        public MelnoVia.Core.Models.RatingValues OurRating { get; set; }
        public bool DidReport { get; set; }
        public string ReportedVersions { get; set; }
        public bool IsDeleted { get; set; }
        public bool HasUnreadMessages { get; set; }
    }
    /// <summary>
    /// Shows an item's icon, cached under its IconGuid and downloaded from the path service's user
    /// icon location.
    /// </summary>
    public class BindableZenritixSummary : MelnoVia.Core.Models.ABindableImageContainer
    {
        /// <summary>
        /// Static per class: the first constructor call fixes the placeholder, and later
        /// loadingIconResource arguments are ignored. It stays null if that first load fails.
        /// </summary>
        private static Splat.IBitmap _loading;
        private MelnoVia.Core.Models.ZenritixSummary _summary;
        public MelnoVia.Core.Models.ZenritixSummary Summary
        {
            get { return _summary; }
            // Replacing the summary resets to LazyLoad and shows the placeholder, so the next read
            // of Icon loads the new item's icon. A null summary leaves the placeholder without
            // loading.
            set
            {
                _summary = value;
                LoadingState = ImageLoadingState.LazyLoad;
                Icon = _loading;
            }
        }
        public BindableZenritixSummary(MelnoVia.Core.Models.ZenritixSummary summary, string loadingIconResource)
        {
            if (_loading == null)
            {
                _loading = GetBitmap(loadingIconResource);
            }
            Summary = summary;
        }
        protected override bool IsDataNull()
        {
            return Summary == null;
        }
        protected override string GetNetworkPath()
        {
            // The registered IZenritixPathService must derive from ZenritixPathServiceBase;
            // otherwise the as cast gives null and the next line throws.
            var pathService = MvvmCross.Platform.Mvx.Resolve<MelnoVia.Core.Services.IZenritixPathService>() as MelnoVia.Core.Services.ZenritixPathServiceBase;
            // The icon guid is appended to the path service's result; for a base "P" and guid "G"
            // the URL is "PG".
            return pathService.GetZenritixPath(MelnoVia.Core.Services.ZenritixPathServiceBase.ContentType.UserIcon, MelnoVia.Core.Services.ZenritixPathServiceBase.PathType.UrlPath, Summary) + GetLocalPath();
        }
        protected override string GetLocalPath()
        {
            // Returns the bare guid, which holds no "://", so Run uses it only as the cache key
            // for the network download.
            return Summary.IconGuid;
        }
    }
    /// <summary>
    /// General container for one image given by a URL and an optional local path or cache key.
    /// </summary>
    public class BindableImageContainer : MelnoVia.Core.Models.ABindableImageContainer
    {
        /// <summary>
        /// Static per class, so the first instance's resource sets the placeholder for all
        /// instances, including Author images of BindableFbPost.
        /// </summary>
        private static Splat.IBitmap _loading;
        private string _networkPath;
        public BindableImageContainer(string loadingIconResource, string networkPath, string localPath = null)
        {
            if (_loading == null)
            {
                _loading = GetBitmap(loadingIconResource);
            }
            NetworkPath = networkPath;
            LocalPath = localPath;
        }
        /// <summary>
        /// Setting LocalPath alone does not reset the state or placeholder; only a new NetworkPath
        /// starts a reload.
        /// </summary>
        public string LocalPath { get; set; }
        public string NetworkPath
        {
            get { return _networkPath; }
            set
            {
                _networkPath = value;
                LoadingState = ImageLoadingState.LazyLoad;
                Icon = _loading;
            }
        }
        protected override bool IsDataNull()
        {
            // An empty or null network path means no load is started and the placeholder stays.
            return string.IsNullOrEmpty(NetworkPath);
        }
        protected override string GetNetworkPath()
        {
            return NetworkPath;
        }
        protected override string GetLocalPath()
        {
            return LocalPath;
        }
    }
    /// <summary>
    /// Loads a post's picture and holds a separate container for the author's profile picture.
    /// </summary>
    public class BindableFbPost : MelnoVia.Core.Models.ABindableImageContainer
    {
        private static Splat.IBitmap _loading;
        private FacebookEntities.FacebookPost _post;
        public BindableFbPost(FacebookEntities.FacebookPost post, string postLoadingIconResource, string authorLoadingIconResource = null)
        {
            if (_loading == null)
            {
                // Falls back to Broken if the placeholder resource cannot be loaded, so the
                // placeholder is null only when both fail.
                _loading = GetBitmap(postLoadingIconResource) ?? Broken;
            }
            Post = post;
            // The post must not be null here, since its AuthorProfilePic is read directly. The
            // author resource is used only if no BindableImageContainer has fixed the shared
            // placeholder yet.
            Author = new MelnoVia.Core.Models.BindableImageContainer(authorLoadingIconResource ?? postLoadingIconResource, post.AuthorProfilePic, null);
        }
        public FacebookEntities.FacebookPost Post
        {
            get { return _post; }
            set
            {
                _post = value;
                LoadingState = ImageLoadingState.LazyLoad;
                Icon = _loading;
            }
        }
        public MelnoVia.Core.Models.BindableImageContainer Author { get; set; }
        protected override bool IsDataNull()
        {
            return Post == null;
        }
        protected override string GetNetworkPath()
        {
            return Post.Picture;
        }
        protected override string GetLocalPath()
        {
            // No local path, so Run skips the local stage and caches the download under its URL.
            return null;
        }
    }
    /// <summary>
    /// Loads a tweet's ProfileImageUrl image, with the same placeholder fallback as BindableFbPost.
    /// </summary>
    public class BindableTweet : MelnoVia.Core.Models.ABindableImageContainer
    {
        private static Splat.IBitmap _loading;
        private Tweet _tweet;
        public BindableTweet(Tweet tweet, string loadingIconResource)
        {
            if (_loading == null)
            {
                _loading = GetBitmap(loadingIconResource) ?? Broken;
            }
            Tweet = tweet;
        }
        public Tweet Tweet
        {
            get { return _tweet; }
            set
            {
                _tweet = value;
                LoadingState = ImageLoadingState.LazyLoad;
                Icon = _loading;
            }
        }
        protected override bool IsDataNull()
        {
            return Tweet == null;
        }
        protected override string GetNetworkPath()
        {
            return Tweet.ProfileImageUrl;
        }
        protected override string GetLocalPath()
        {
            // No local path, so the download is cached under its URL.
            return null;
        }
    }
    public class ZenritixSummary
    {
        public enum LocalState
        {
            Unknown,
            Installed,
            Downloading,
            Failed,
        }
        public enum AppStatus
        {
            Empty,
            InDevelopment,
            PublishRequest,
            Published,
            Suspended,
            Locked,
            Reported,
            Error,
            Deleted,
        }
        public int DatabaseId { get; set; }
        public string ZenritixName { get; set; }
        public string ZenritixDescription { get; set; }
        public string ZenritixGuid { get; set; }
        public string ZenritixVersionGuid { get; set; }
        /// <summary>
        /// The JSON attributes map the wire names ProfileID, NumberOfLikes and NumberOfDownloads to
        /// these property names.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "ProfileID")]
        public string ProfileGuid { get; set; }
        public string IconGuid { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "NumberOfLikes")]
        public int NumLikes { get; set; }
        public float AverageRating { get; set; }
        [Newtonsoft.Json.JsonPropertyAttribute(PropertyName = "NumberOfDownloads")]
        public int NumDownloads { get; set; }
        public bool IsFavorite { get; set; }
        public MelnoVia.Core.Models.ZenritixSummary.AppStatus ZenritixState { get; set; }
        public ZenritixSummary() { }
        /// <summary>
        /// Copies each of the twelve properties; a property added to the class must also be added
        /// here or copies will leave it at its default.
        /// </summary>
        public ZenritixSummary(MelnoVia.Core.Models.ZenritixSummary original)
        {
            DatabaseId = original.DatabaseId;
            ZenritixName = original.ZenritixName;
            ZenritixDescription = original.ZenritixDescription;
            ZenritixGuid = original.ZenritixGuid;
            ZenritixVersionGuid = original.ZenritixVersionGuid;
            ProfileGuid = original.ProfileGuid;
            IconGuid = original.IconGuid;
            NumLikes = original.NumLikes;
            AverageRating = original.AverageRating;
            NumDownloads = original.NumDownloads;
            IsFavorite = original.IsFavorite;
            ZenritixState = original.ZenritixState;
        }
        /// <summary>
        /// Only the name, guid and icon guid change; the version guid, counts, rating and state
        /// keep their previous values.
        /// </summary>
        public void UpdateFromManifest(MelnoVia.Core.JSONClasses.ZenritixManifest fromManifest)
        {
            ZenritixName = fromManifest.Name;
            ZenritixGuid = fromManifest.ZenritixGuid;
            IconGuid = fromManifest.CustomIconGuid;
        }
    }
}
