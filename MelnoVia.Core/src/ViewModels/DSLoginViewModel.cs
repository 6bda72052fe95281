/*
 * Runs an email-and-password login screen and a background check of a social login already stored
 * in the profile. LoginCommand checks the fields, marks the view busy and starts AsyncLogin, which
 * awaits DoLogin. DoLogin asks the search service for an account ID and, on success, writes it
 * into the shared ProfileManager singleton before the view model moves to
 * DraftSyncDirectoryViewModel. An AUTHORIZEREQUEST message starts VerifyUserID instead. Its
 * LOGGEDIN message comes back to this class's own handler, which does the navigation, and IsBusy
 * gates CanLogin throughout.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Collections.Generic;


using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;

using MelnoVia.Core.Services;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Models;
using MelnoVia.Core.Util;

namespace MelnoVia.Core.ViewModels
{
    public class DSLoginViewModel : ZenritixViewModelCanError, Interfaces.IRemoveFromNavigationHistory
    {
        public string UsernameHint { get { return "account email"; } }
        public string PasswordHint { get { return "password"; } }
        /// <summary>
        /// Builds a new four-entry list on every read, so a caller that changes the list does not
        /// affect later reads.
        /// </summary>
        public List<string> HeaderImagePaths
        {
            get
            {
                List<string> results = new List<string>();
                results.Add("header_1");
                results.Add("header_2");
                results.Add("header_3");
                results.Add("header_4");
                return results;
            }
        }

        public List<string> PhoneImagePaths
        {
            get
            {
                List<string> results = new List<string>();
                results.Add("phone_1");
                results.Add("phone_2");
                results.Add("phone_3");
                results.Add("phone_4");

                return results;
            }
        }
        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                RaisePropertyChanged(() => UserName);
            }
        }

        private string _password;
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }
        public string LoginTextLong
        {
            get
            {
                return "Welcome to DraftSync™! Test your custom app and get it exactly how you envision before sharing it with the world. Then, when you are ready, we will publish your app to the App Store without needing a developer.\n\nLog in with your previewhub.example account to see your available previews. If you need a login or have any questions, contact your client representitive on previewhub.example for assistance.";
            }
        }
        public string LoginTextBrief
        {
            get
            {
                return "DraftSync™ is a business tool to preview custom apps. Log in with your previewhub.example account to see available previews.\nIf you have any questions, contact your client representitive from previewhub.example for assistance.";
            }
        }
        private bool _isBusy;
        /// <summary>
        /// The setter also raises CanLogin, because CanLogin reads IsBusy and bound controls would
        /// otherwise keep a stale enabled state.
        /// </summary>
        public bool IsBusy { get { return _isBusy; } set { _isBusy = value; RaisePropertyChanged(() => IsBusy); RaisePropertyChanged(() => CanLogin); } }

        private IZenritixNetworkService _networkService;

        /// <summary>
        /// Computed on each read: true only when no login or verification is running, the network
        /// service reports reachable, and LoginDataOk holds. OnNetworkChanged re-raises it because
        /// reachability is not cached here.
        /// </summary>
        public bool CanLogin
        {
            get
            {
                return (!IsBusy && _networkService.IsReachable && LoginDataOk);
            }
        }


        private MvxCommand _doLoginCommand;
        /// <summary>
        /// Created on first read and reused afterwards, so every binding gets the same command
        /// instance.
        /// </summary>
        public ICommand LoginCommand { get { _doLoginCommand = _doLoginCommand ?? new MvxCommand(DoLoginCommand); return _doLoginCommand; } }
        public void DoLoginCommand()
        {
            // Blank or whitespace-only fields stop here with a warning before IsBusy is set, so
            // nothing needs resetting and no service call is made.
            if (string.IsNullOrWhiteSpace(UserName)) { OnError(Level.Warning, "Please enter your username."); return; }
            if (string.IsNullOrWhiteSpace(Password)) { OnError(Level.Warning, "Please enter your password."); return; }
            IsBusy = true;
            RaisePropertyChanged(() => CanLogin);
            // Not awaited: this method returns once AsyncLogin reaches its first pending await,
            // and IsBusy stays true until AsyncLogin finishes.
            AsyncLogin();
        }

        /// <summary>
        /// This is async void, so an exception thrown by DoLogin is not observed by the command
        /// that started it; it is caught here and counts as a failed login.
        /// </summary>
        protected async void AsyncLogin()
        {
            bool loggedIn = false;
            try
            {
                loggedIn = await DoLogin();
            }
            catch (Exception)
            {
            }
            if (loggedIn)
            {
                this.ShowViewModel<DraftSyncDirectoryViewModel>();
            }
            else
            {
                OnError(Level.Error, "Please check your username and password.");
                // Only the password is cleared after a failure; the username stays filled in for
                // the next try.
                Password = null;
            }
            IsBusy = false;
        }


        //Messages
        protected IMvxMessenger _messageBus;
        protected MvxSubscriptionToken _networkToken;
        protected MvxSubscriptionToken _loginStateToken;

        protected bool LoginDataOk;
        public DSLoginViewModel(IMvxMessenger messageBus, IZenritixNetworkService networkService)
        {
            this._messageBus = messageBus;
            _networkService = networkService;
            // Network changes re-evaluate CanLogin. Login-state messages from any publisher,
            // including VerifyUserID in this class, drive verification and navigation.
            _networkToken = _messageBus.Subscribe<ZenritixNetworkStateChangedMessage>(OnNetworkChanged);
            _loginStateToken = _messageBus.Subscribe<LoginStateMessage>(OnLoginStateChanged);

            IsBusy = false;
            LoginDataOk = true;

            //already logged in?
            ProfileManager profile = ProfileManager.Instance;
            // With a stored login only the username is prefilled; Password stays null.
            if (profile.AlreadyLoggedIn)
            {
                UserName = profile.ProfileUserID;
            }
        }

        private void OnLoginStateChanged(LoginStateMessage msg)
        {
            // Marks the view busy before verification starts; VerifyUserID clears IsBusy when it
            // finishes, on either branch.
            if (msg.LoginState == ProfileManager.LoginState.AUTHORIZEREQUEST)
            {
                IsBusy = true;
                VerifyUserID();
            }
            // Reached when VerifyUserID publishes LOGGEDIN on the messenger, or when another
            // publisher sends the same state.
            if (msg.LoginState == ProfileManager.LoginState.LOGGEDIN)
            {
                this.ShowViewModel<DraftSyncDirectoryViewModel>();
            }
        }

        private void OnNetworkChanged(ZenritixNetworkStateChangedMessage obj)
        {
            RaisePropertyChanged(() => CanLogin);
        }

        protected bool _verificationInProgress = false;
        protected async void VerifyUserID()
        {
            // A second AUTHORIZEREQUEST that arrives while a check is still awaiting returns here
            // without a new service call. The pending check still clears IsBusy when it ends.
            if (_verificationInProgress) return;
            _verificationInProgress = true;
            ISearchService searchService = Mvx.Resolve<ISearchService>();
            try
            {
                // Uses the user ID and login method already stored in the profile, not the text
                // fields.
                string zenritixId = await searchService.AuthenticateZenritixUser(ProfileManager.Instance.ProfileUserID, ProfileManager.Instance.LoginMethod, "");
                //valid guid?
                // Any reply that is not a GUID, including null or "null", throws here and is
                // treated as an unknown account, and so is a failed call.
                var testGuid = new Guid(zenritixId.ToUpper());
                // Profile fields are set before WriteProfileData so the written data holds the new
                // ID; LoginMethod and ProfileUserID keep their stored values.
                ProfileManager.Instance.AlreadyLoggedIn = true;
                ProfileManager.Instance.ZenritixID = zenritixId;
                ProfileManager.Instance.WriteProfileData();
                Mvx.Resolve<IMvxMessenger>().Publish<LoginStateMessage>(new LoginStateMessage(this, ProfileManager.LoginState.LOGGEDIN));
            }
            catch (Exception)
            {
                // Any login method other than GOOGLE, EMAIL included, puts the second provider
                // name into the message.
                string providerName = (ProfileManager.Instance.LoginMethod == ProfileLoginData.LoginMethodTypes.GOOGLE) ? "Google" : "Facebook";
                string message = string.Format("We cannot find a DraftSync account associated with that {0} account.  You may need to sign out and try again or try a different login.", providerName);
                OnError(Level.Error, message);
                // Publishes SIGNOUTREQUEST for other subscribers; OnLoginStateChanged here does
                // not act on that state.
                Mvx.Resolve<IMvxMessenger>().Publish<LoginStateMessage>(new LoginStateMessage(this, ProfileManager.LoginState.SIGNOUTREQUEST));
                Password = null;
            }
            // Runs after both branches, so the busy state ends on success and on failure.
            IsBusy = false;
            _verificationInProgress = false;
        }

        protected async Task<bool> DoLogin()
        {
            bool result = false;
            ISearchService searchService = Mvx.Resolve<ISearchService>();
            // Only the literal string "null" counts as failure; any other reply, even empty, is
            // stored as the ZenritixID.
            string zenritixId = await searchService.AuthenticateZenritixUser(UserName, ProfileLoginData.LoginMethodTypes.EMAIL, Password);

            switch (zenritixId)
            {
                case "null":
                    result = false;
                    break;
                default:
                    // The shared profile is filled in before WriteProfileData stores it. An
                    // exception from the service call skips all of this and ends up in the catch
                    // in AsyncLogin.
                    ProfileManager.Instance.AlreadyLoggedIn = true;
                    ProfileManager.Instance.ZenritixID = zenritixId;
                    ProfileManager.Instance.LoginMethod = ProfileLoginData.LoginMethodTypes.EMAIL;
                    ProfileManager.Instance.ProfileUserID = UserName;
                    ProfileManager.Instance.WriteProfileData();
                    result = true;
                    break;
            }
            return result;
        }
        /// <summary>
        /// Disposing both tokens ends the two subscriptions made in the constructor, so neither
        /// handler runs for this instance afterwards.
        /// </summary>
        public void UnsubscribeAll()
        {
            _networkToken.Dispose();
            _loginStateToken.Dispose();
        }
    }
}
