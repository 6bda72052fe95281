/*
 * Reads the Twitter handle and header settings from the page's JSON. LoadTweets then reads the
 * tweet list from the Akavache local cache, and only on a miss fetches it from ITwitterService and
 * caches it. The bound properties IsBusy, TwitterLoading and Tweets report progress, and OnError
 * reports a missing handle, an empty list or any failure. Init must run before LoadTweets, since
 * the handle is set only there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Input;
using Akavache;
using Newtonsoft.Json.Linq;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MelnoVia.Core.JSONClasses;
using MelnoVia.Core.Models;
using MelnoVia.Core.Services;
using MelnoVia.Core.Services.BoxKite;

namespace MelnoVia.Core.ViewModels
{
    /// <summary>
    /// Page showing the recent tweets of the account named by the page's "TwitterHandle". Tweets
    /// are kept for five minutes under "&lt;handle&gt;_tweetcache".
    /// </summary>
    public class TwitterViewModel : ZenritixViewModelBase
    {
        /// <summary>
        /// Number of tweets requested on a cache miss.
        /// </summary>
        private const int TweetCount = 20;
        private readonly TimeSpan _cacheTime = new TimeSpan(0, 5, 0);

        public string Loading
        {
            get { return "icon_image_placeholder"; }
        }

        private string _twitterLoading;
        public string TwitterLoading
        {
            get { return _twitterLoading; }
            set
            {
                _twitterLoading = value;
                RaisePropertyChanged(() => TwitterLoading);
            }
        }

        private string _screenName;
        public string ScreenName
        {
            get { return _screenName; }
            set
            {
                _screenName = value;
                RaisePropertyChanged(() => ScreenName);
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

        private IEnumerable<Tweet> _tweets;
        public IEnumerable<Tweet> Tweets
        {
            get { return _tweets; }
            set
            {
                _tweets = value;
                RaisePropertyChanged(() => Tweets);
            }
        }

        /// <summary>
        /// A missing "TwitterHandle" key leaves ScreenName null, which LoadTweets reports as an
        /// error.
        /// </summary>
        public override void Init(ZenritixPage pageData)
        {
            base.Init(pageData);

            HeaderConfig = Mvx.Resolve<IMvxJsonConverter>().DeserializeObject<PageHeader>(pageData.HeaderData);
            ScreenName = (string)JObject.Parse(pageData.PageData)["TwitterHandle"];
        }

        /// <summary>
        /// Callers cannot await this async void method, so every failure after the handle check is
        /// caught inside, and IsBusy marks the end.
        /// </summary>
        public async void LoadTweets()
        {
            if (string.IsNullOrEmpty(ScreenName))
            {
                OnError(Level.Error, "The Twitter account was not found.");
                return;
            }

            IsBusy = true;
            TwitterLoading = "Finding tweets...";
            // For example, the handle "abc" gives the key "abc_tweetcache".
            var cacheName = string.Concat(ScreenName, "_tweetcache");
            try
            {
                List<Tweet> tweets;
                try
                {
                    // A missing or expired entry surfaces as KeyNotFoundException, which triggers
                    // the fetch.
                    tweets = await BlobCache.LocalMachine.GetObject<List<Tweet>>(cacheName);
                }
                catch (KeyNotFoundException)
                {
                    tweets = await Mvx.Resolve<ITwitterService>().GetTweetsAsync(ScreenName, TweetCount);
                    // Stored with an absolute expiry five minutes from now; a failed fetch stores
                    // nothing.
                    await BlobCache.LocalMachine.InsertObject(cacheName, tweets, DateTimeOffset.Now + _cacheTime);
                }
                Tweets = tweets;
                TwitterLoading = string.Empty;
                // A null list from the service throws here and lands in the outer catch.
                if (!tweets.Any())
                {
                    OnError(Level.Warning, "No tweets were found.");
                }
            }
            catch (Exception)
            {
                // On failure the list is cleared, while TwitterLoading keeps its "Finding
                // tweets..." text.
                Tweets = new List<Tweet>();
                OnError(Level.Warning, "Error loading tweets.");
            }
            IsBusy = false;
        }

        private MvxCommand<BindableTweet> _showTweetCommand;
        public ICommand ShowTweetCommand
        {
            get
            {
                // Created on first read and reused after that; the bound item must be non-null,
                // because its Tweet is read directly.
                _showTweetCommand = _showTweetCommand ?? new MvxCommand<BindableTweet>(tweet => Mvx.Resolve<IZenritixExternalService>().ShowTweet(tweet.Tweet));
                return _showTweetCommand;
            }
        }
    }
}
