/*
 * Keeps the user's login record (logged-in flag, user id, login method) in one lazily created
 * shared instance, persisted in Akavache's LocalMachine cache under the key "ProfileData".
 * Construction loads the stored record synchronously, falling back to a logged-out email default
 * if reading throws, then subscribes to login state messages. A sign-out request or logged-out
 * message resets the record and writes it back. Property setters change only the in-memory record,
 * so callers must call WriteProfileData to persist changes.
 */
namespace MelnoVia.Core.Services
{
    using System;
    using MvvmCross.Platform;
    using MvvmCross.Plugins.Messenger;
    using System.Net.Http;
    using Akavache;
    using System.Reactive.Linq;
    using MelnoVia.Core.Messages;
    using System.Reactive.Threading.Tasks;
    using MelnoVia.Core.DataAccessLayer;
    using MelnoVia.Core.Structures;
    using Xamarin;
    using MelnoVia.Core.Models;

    public class ProfileManager
    {
        public enum LoginState { LOGGEDOUT, LOGGEDIN, FAILURE, SIGNOUTREQUEST, AUTHORIZEREQUEST };
        protected static ProfileManager _instance = null;
        public static ProfileManager Instance
        {
            get
            {
               // no locking needed because this is done in the UI thread before calling any Async methods
                if (_instance == null)
                {
                    // Construction blocks on the cache read and resolves IMvxMessenger, so the
                    // MvvmCross container must already have the messenger registered before first
                    // access.
                    _instance = new ProfileManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Held in a field because MvvmCross messenger subscriptions are weak by default and last
        /// only while their token is referenced.
        /// </summary>
        protected MvxSubscriptionToken _loginSubscriptionToken;
        protected ProfileLoginData _profileLoginData;

        private void LoginStateChanged(LoginStateMessage loginStateMessage)
        {
            // LOGGEDIN, FAILURE and AUTHORIZEREQUEST leave the record unchanged, and ZenritixID is
            // not cleared by this reset.
            if (loginStateMessage.LoginState == ProfileManager.LoginState.SIGNOUTREQUEST || loginStateMessage.LoginState == ProfileManager.LoginState.LOGGEDOUT)
            {
                ProfileManager.Instance.AlreadyLoggedIn = false;
                ProfileManager.Instance.ProfileUserID = null;
                ProfileManager.Instance.LoginMethod = ProfileLoginData.LoginMethodTypes.EMAIL;
                ProfileManager.Instance.WriteProfileData();
            }
        }

        public bool AlreadyLoggedIn
        {
            // Every accessor goes through _profileLoginData, which LoadProfileData sets on both
            // its paths during construction.
            get { return _profileLoginData.AlreadyLoggedIn; }
            set { _profileLoginData.AlreadyLoggedIn = value; }
        }

        public string ProfileUserID
        {
            get { return _profileLoginData.UserID; }
            set { _profileLoginData.UserID = value; }
        }

        public string ZenritixID
        {
            get { return _profileLoginData.ZenritixID; }
            set { _profileLoginData.ZenritixID = value; }
        }

        public ProfileLoginData.LoginMethodTypes LoginMethod
        {
            get { return _profileLoginData.LoginMethod; }
            set { _profileLoginData.LoginMethod = value; }
        }

        protected ProfileManager()
        {
            LoadProfileData();

            var mvxMessengerHub = Mvx.Resolve<IMvxMessenger>();

            _loginSubscriptionToken = mvxMessengerHub.Subscribe<LoginStateMessage>(LoginStateChanged);
        }

        protected bool LoadProfileData()
        {
            try
            {
                // When the key is absent, the factory's record is stored and returned, and .Result
                // blocks the calling thread until the cache answers.
                _profileLoginData = BlobCache.LocalMachine.GetOrCreateObject("ProfileData",
                                                                             () => new ProfileLoginData()
                                                                             {
                                                                                AlreadyLoggedIn = false, UserID = null, LoginMethod = ProfileLoginData.LoginMethodTypes.EMAIL
                                                                             }).ToTask().Result;
                return true;
            }
            catch (Exception)
            {
                // Any exception leaves these defaults in memory only, and nothing is written to
                // the cache.
                _profileLoginData = new ProfileLoginData()
                {
                    AlreadyLoggedIn = false,
                    UserID = null,
                    LoginMethod = ProfileLoginData.LoginMethodTypes.EMAIL
                };
            }
            // Both paths return true, so callers cannot tell a fallback from a successful load.
            return true;
        }

        public void WriteProfileData()
        {
            // The returned observable is not awaited, so this returns before the write has
            // finished.
            BlobCache.LocalMachine.InsertObject("ProfileData", _profileLoginData);
        }
    }
}
