/*
 * Shows recent posts from a configured Facebook page. Init reads the page and header JSON and
 * marks the page valid only when both a handle and an id are present. It then follows network
 * state through IsOnline, whose setter loads posts when going online and clears them when going
 * offline. LoadPosts fetches the feed over HTTP, turns each JSON entry into a FacebookPost in
 * CleanupPosts, and publishes the result on the main thread. Setting Posts through its setter with
 * a non-empty list starts a delayed prefetch of distinct author profile images into the local
 * Akavache cache, one image at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Akavache;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MvvmCross.Plugins.Messenger;
using System.Windows.Input;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MelnoVia.Core.JSONClasses;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Models.FacebookEntities;
using MelnoVia.Core.Services;
using MelnoVia.Core.Util;

namespace MelnoVia.Core.ViewModels
{
    public class FacebookViewModel : ZenritixViewModelBase
    {
        /// <summary>
        /// Five minutes; ConnectToFacebook adds this span to _authLastUpdateTime and compares the
        /// sum with the current local time.
        /// </summary>
        private readonly TimeSpan _reloadInterval = new TimeSpan(0, 5, 0);
        private DateTime _authLastUpdateTime;

        #region Properties
        /// <summary>
        /// Always returns the same image name; the private setter discards any value given to it.
        /// </summary>
        public string Loading {
            get{ return "icon_image_placeholder"; }
            private set{}
        }

        private string _facebookLoading;
        public string FacebookLoading
        {
            get { return _facebookLoading; }
            set
            {
                _facebookLoading = value;
                RaisePropertyChanged(() => FacebookLoading);
            }
        }

        private string _facebookName;
        public string FacebookName
        {
            get { return _facebookName; }
            set
            {
                _facebookName = value;
                RaisePropertyChanged(() => FacebookName);
            }
        }

        private string _facebookId;
        public string FacebookId
        {
            get { return _facebookId; }
            set
            {
                _facebookId = value;
                RaisePropertyChanged(() => FacebookId);
            }
        }

        private bool _userIsValid;
        public bool UserIsValid
        {
            get { return _userIsValid; }
            set
            {
                _userIsValid = value;

                if (!_userIsValid)
                {
                    FacebookLoading = "This Facebook page is not yet set up.";
                }

                RaisePropertyChanged(() => UserIsValid);
            }
        }

        private bool _isOnline;
        public bool IsOnline
        {
            get { return _isOnline; }
            set
            {
                // Returns early when the value is unchanged, so the status text and the load or
                // clear below run only on a real transition. Because the field starts false, an
                // offline value during Init leaves FacebookLoading unset.
                if (_isOnline == value) return;

                // Reads UserIsValid, which Init sets before IsOnline so that the right text is
                // chosen here.
                if (!UserIsValid)
                {
                    FacebookLoading = "This Facebook page is not yet set up.";
                }
                else
                {
                    FacebookLoading = value ? "Finding posts..." : "Unavailable offline.";
                }

                _isOnline = value;
                RaisePropertyChanged(() => IsOnline);

                // Going online loads posts. Going offline replaces them with an empty list, and
                // since IsOnline is already false by then, the Posts setter reports no error for
                // it.
                if (IsOnline)
                {
                    LoadPosts();
                }
                else
                {
                    Posts = new List<FacebookPost>();
                }
            }
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        private IEnumerable<FacebookPost> _posts;
        public IEnumerable<FacebookPost> Posts
        {
            get { return _posts; }
            set
            {
                _posts = value;
                RaisePropertyChanged(() => Posts);

                // A null value is announced but starts neither a prefetch nor a message.
                if (value == null)
                    return;

                // A non-empty sequence starts the image prefetch; an empty one gives an info
                // message, but only while online.
                if (value.Any())
                {
                    PrefetchFacebookImages();
                }
                else
                {
                    if (IsOnline)
                    {
                        OnError(Level.Info, "No Facebook posts were found.");
                    }
                }
            }
        }
        #endregion

        #region Subscribed messages
        MvxSubscriptionToken _networkSubscriptionToken;
        #endregion

        #region LifeCycle
        /// <summary>
        /// Order matters here: UserIsValid, FacebookName and FacebookId are set before IsOnline,
        /// because the IsOnline setter may call LoadPosts, which checks validity and builds the
        /// request from FacebookId.
        /// </summary>
        public override void Init(ZenritixPage customPageConfig)
        {
            base.Init(customPageConfig);

            var serializer = Mvx.Resolve<IMvxJsonConverter>();
            var facebookPageConfig = serializer.DeserializeObject<FacebookPageTemplate>(customPageConfig.PageData);
            HeaderConfig = serializer.DeserializeObject<PageHeader>(customPageConfig.HeaderData);
            // Both values must be non-empty; for example, a handle with an empty id marks the page
            // invalid and shows the not-set-up text.
            UserIsValid = !string.IsNullOrEmpty(facebookPageConfig.FacebookHandle) && !string.IsNullOrEmpty(facebookPageConfig.FacebookId);
            FacebookName = facebookPageConfig.FacebookHandle;
            FacebookId = facebookPageConfig.FacebookId;

            var networkService = Mvx.Resolve<IZenritixNetworkService>(); // explicit use of ZenritixNetworkService since we're in a widget
            IsOnline = networkService.IsReachable;
            // The token is kept so that UnsubscribeAll can dispose it and stop calls to
            // OnNetworkStateChange.
            _networkSubscriptionToken = Mvx.Resolve<IMvxMessenger>().Subscribe<ZenritixNetworkStateChangedMessage>(OnNetworkStateChange);
            _authLastUpdateTime = new DateTime(1970,01,01);
            LoadPosts();
        }

        public override void UnsubscribeAll()
        {
            // Clearing the field makes a second call do nothing.
            if (_networkSubscriptionToken != null) _networkSubscriptionToken.Dispose();
            _networkSubscriptionToken = null;
        }
        #endregion

        #region Messages
        private void OnNetworkStateChange(ZenritixNetworkStateChangedMessage zenritixNetworkStateChangedMessage)
        {
            // Goes through the IsOnline setter, so a repeated state is ignored and a real change
            // loads or clears posts.
            IsOnline = zenritixNetworkStateChangedMessage.IsConnected;
        }
        #endregion

        #region Service callouts
        /// <summary>
        /// Returns true on both paths; it only moves _authLastUpdateTime to now when the last
        /// update lies within the reload interval.
        /// </summary>
        private bool ConnectToFacebook()
        {
            if((_authLastUpdateTime.Add(_reloadInterval) <= DateTime.Now))
                return true;

            _authLastUpdateTime = DateTime.Now;


            return true;
        }

        /// <summary>
        /// Loads the most recent 20 Facebook posts for the configured handle.
        /// </summary>
        public async void LoadPosts()
        {
            if (!_isOnline)
            {
                // ignore, we might still have display the cached posts
                return;
            }
            // Checked after the online test, so an invalid page reports its error only while
            // online.
            if (!UserIsValid)
            {
                OnError(Level.Error,"The Facebook account was not found.");
                return;
            }

            ConnectToFacebook();

            // ConfigureAwait(false) lets the continuation run off the UI thread, which is why the
            // result is published through InvokeOnMainThread.
            var postData = await GetPostsAsync().ConfigureAwait(false);

            InvokeOnMainThread(()=> {
                _posts = postData;
                                   RaisePropertyChanged(()=>Posts);// should not invoke eh setter, this will take care it keep it isolated to the UI thread
                               });
        }

       
        /// <summary>
        /// Any exception from sending the request or reading the body is replaced by an empty data
        /// array plus a warning, so the caller gets an empty sequence. A non-success status still
        /// yields a body, which is parsed like any other.
        /// </summary>
        protected async Task<IEnumerable<FacebookPost>> GetPostsAsync()
        {
            var cacheName = string.Concat(FacebookName, "_fbcache");

            var serializer = Mvx.Resolve<IMvxJsonConverter>();

            // A new HttpClient is created for each call and disposed when the method returns.
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                var myAccessToken = "PLACEHOLDER_PREFIXYOUR_FACEBOOK_APP_ID|YOUR_APP_ACCESS_SECRET";
                // The request token is the 43 characters that start at index 18 of the literal, so
                // the literal needs at least 61 characters or Substring throws.
                myAccessToken = myAccessToken.Substring(18, 43);

                // Example: with FacebookId "12345" the request goes to
                // {FacebookApi}/v1.0/12345/feed?limit=20&access_token=..., asking for at most 20
                // feed entries.
                var uri = string.Format("{0}/v1.0/{1}/feed?limit=20&access_token={2}", Mvx.Resolve<IZenritixSetupService>().FacebookApi, FacebookId, myAccessToken);

                string fbStream;
                try
                {
                    var response = await client.GetAsync(uri).ConfigureAwait(false);
                    fbStream = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    fbStream = "{\"data\":[]}";
                    OnError(Level.Warning, "Error loading Facebook posts.");
                }

                var parsedFbStream = JObject.Parse(fbStream);
                return CleanupPosts(parsedFbStream);
            }
        }

        /// <summary>
        /// Returns a lazily evaluated Select, so every enumeration runs the projection again,
        /// including DateTime.Parse on each entry. A missing "data" key gives an empty list.
        /// </summary>
        private IEnumerable<FacebookPost> CleanupPosts(JObject parsedFbStream)
        {
            var data = parsedFbStream["data"];

            // postId keeps the part after the last underscore: "111_222" gives "222", and an id
            // without an underscore stays whole because LastIndexOf returns -1. Message falls back
            // to story when message is absent, and the profile picture URL is built from the
            // author id.
            return data != null
                ? data.Select(t => new FacebookPost
                {
                    postId = string.Format("{0}", (((string)t["id"]).Substring(((string)t["id"]).LastIndexOf('_') + 1))),
                    CreatedTime = DateTime.Parse((string)t["created_time"]),
                    Name = (string)t["from"]["name"],
                    Message = (string)(t["message"] ?? t["story"]),
                    AuthorId = (string)t["from"]["id"],
                    AuthorProfilePic = string.Format("http://graph.facebook.com/{0}/picture", (string)t["from"]["id"]),
                    Picture = FixBrokenFacebookUrl((string)t["picture"])
                })
                : new List<FacebookPost>();
        }

        private string FixBrokenFacebookUrl(string brokenUrl)
        {
            if (string.IsNullOrEmpty(brokenUrl)) return brokenUrl;

            if (brokenUrl.Contains("safe_image.php"))
            {
                // With no '?' in the URL, IndexOf gives -1, so the whole URL is split.
                string[] query = brokenUrl.Substring(brokenUrl.IndexOf("?") + 1).Split('&');
                foreach (string pair in query)
                {
                    var nameValue = pair.Split('=');
                    if (nameValue[0].Contains("url"))
                    {
                        return Uri.UnescapeDataString(nameValue[1]);
                    }
                }
            }
            return brokenUrl; // coud not fix, send original
        }

#endregion

        /// <summary>
        /// Downloads the URL into Akavache's LocalMachine cache with an absolute expiry 72 hours
        /// after the current UTC time; the result is always true.
        /// </summary>
        private async Task<bool> PrefetchAnImage(string urlToFetch)
        {
            var date = DateTime.UtcNow + new TimeSpan(72, 0, 0);
            await BlobCache.LocalMachine.DownloadUrl(urlToFetch, absoluteExpiration: date);
            return true;
        }

        private async void PrefetchFacebookImages()
        {
            // Posts without a profile picture are dropped first, because
            // FacebookProfileImageComparer hashes AuthorProfilePic and calling GetHashCode on a
            // null string throws.
            var all = _posts.Where(t => !string.IsNullOrEmpty(t.AuthorProfilePic));
            // Distinct is deferred, so de-duplication runs during the foreach after the delay;
            // three posts by one author yield one download.
            var filtered = all.Distinct(new FacebookProfileImageComparer());

            // delay a little to let the UI load, get the json machine cooking before we try to prefetch theses
            await Task.Delay(1000).ConfigureAwait(false);

            // Each download is awaited before the next one starts, so images are fetched one at a
            // time.
            foreach (var p in filtered)
            {
                await PrefetchAnImage(p.AuthorProfilePic).ConfigureAwait(false);
            }
        }


        private MvxCommand<FacebookPost> _launchUrlCommand;
        public ICommand LaunchUrlCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                _launchUrlCommand = _launchUrlCommand ?? new MvxCommand<FacebookPost>(DoLaunchUrlCommand);
                return _launchUrlCommand;
            }
        }

        private void DoLaunchUrlCommand(FacebookPost post)
        {
            var externalService = Mvx.Resolve<IZenritixExternalService>();
            externalService.ShowPost(post);
        }
    }

    /// <summary>
    /// Two posts are equal when their profile picture URLs match ordinally; the hash uses the same
    /// string, so equal posts hash alike.
    /// </summary>
    internal class FacebookProfileImageComparer : IEqualityComparer<FacebookPost>
    {
        public bool Equals(FacebookPost x, FacebookPost y)
        {
            return string.CompareOrdinal(x.AuthorProfilePic, y.AuthorProfilePic) == 0;
        }

        public int GetHashCode(FacebookPost obj)
        {
            return obj.AuthorProfilePic.GetHashCode();
        }
    }
}
