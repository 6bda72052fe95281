/*
 * Handles email login and checks a stored social login for a screen that opens
 * PreviewDirectoryViewModel on success. LoginCommand marks the view busy and starts AsyncLogin,
 * which awaits DoLogin. DoLogin skips the service when a field is blank and otherwise stores the
 * returned ID in the shared ProfileManager. After a failure AsyncLogin looks at the fields again
 * to choose its message. An AUTHORIZEREQUEST message starts VerifyUserID, whose LOGGEDIN message
 * comes back to OnLoginStateChanged for navigation.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;


using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;

using MelnoVia.Core.Services;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Models;
using MelnoVia.Core.Util;

namespace MelnoVia.Core.ViewModels
{
    /// <summary>
    /// Email login for ZenriTix accounts; its input checks run after the login attempt, which lets
    /// DoLogin pick the warning shown.
    /// </summary>
    public class LoginViewModel : ZenritixViewModelCanError, Interfaces.IRemoveFromNavigationHistory
    {
        public string UsernameHint { get { return "ZenriTix account email"; } }
        public string PasswordHint { get { return "password"; } }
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

        private bool _isBusy;
        /// <summary>
        /// The setter also raises CanLogin, because CanLogin reads IsBusy.
        /// </summary>
        public bool IsBusy { get { return _isBusy; } set { _isBusy = value; RaisePropertyChanged(() => IsBusy); RaisePropertyChanged(() => CanLogin); } }

        private IZenritixNetworkService _networkService;

        /// <summary>
        /// Computed on each read from the busy flag, live reachability and LoginDataOk;
        /// OnNetworkChanged re-raises it.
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
        /// Created on first read and reused afterwards.
        /// </summary>
        public ICommand LoginCommand { get { _doLoginCommand = _doLoginCommand ?? new MvxCommand(DoLoginCommand); return _doLoginCommand; } }
        public void DoLoginCommand()
        {
            // The view goes busy without checking any fields; blank fields are caught inside
            // DoLogin, and AsyncLogin clears the busy state at its end.
            IsBusy = true;
            RaisePropertyChanged(() => CanLogin);
            // Not awaited, so this method returns while the login is still running.
            AsyncLogin();
        }

        protected async void AsyncLogin()
        {
            // A DoLogin that throws counts as a failed login.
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
                this.ShowViewModel<PreviewDirectoryViewModel>();
            }
            else
            {
                // Example: UserName "bob" with any password. DoLogin calls the service because
                // neither field is blank, and if that attempt fails this line shows the username
                // warning, since "bob" has no '@'. With "a@b" and a blank password, DoLogin
                // returns false without a call and the password warning appears. Only a username
                // containing '@' with a non-blank password reaches the final error.
                if (string.IsNullOrWhiteSpace(UserName) || UserName.IndexOf('@') == -1) OnError(Level.Warning, "Please enter a valid username");
                else if (string.IsNullOrWhiteSpace(Password)) OnError(Level.Warning, "Please enter your password.");
                else OnError(Level.Error, "Please check your username and password. Or perhaps you used a social login?");
                // The username stays for the next try; only the password is cleared.
                Password = null;
            }
            IsBusy = false;
        }


        //Messages
        protected IMvxMessenger _messageBus;
        protected MvxSubscriptionToken _networkToken;
        protected MvxSubscriptionToken _loginStateToken;

        protected bool LoginDataOk = true;
        public LoginViewModel(IMvxMessenger messageBus, IZenritixNetworkService networkService)
        {
            this._messageBus = messageBus;
            _networkService = networkService;
            // Network changes re-evaluate CanLogin, and login-state messages drive verification
            // and navigation.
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
            // Marks the view busy first; VerifyUserID clears IsBusy on both of its branches.
            if (msg.LoginState == ProfileManager.LoginState.AUTHORIZEREQUEST)
            {
                IsBusy = true;
                VerifyUserID();
            }
            if (msg.LoginState == ProfileManager.LoginState.LOGGEDIN)
            {
                // Reached when VerifyUserID publishes LOGGEDIN, or when any other publisher sends
                // that state.
                this.ShowViewModel<PreviewDirectoryViewModel>();
            }
        }

        private void OnNetworkChanged(ZenritixNetworkStateChangedMessage obj)
        {
            RaisePropertyChanged(() => CanLogin);
        }

        protected bool _verificationInProgress = false;
        protected async void VerifyUserID()
        {
            // While a check is awaiting, a repeated request returns here without a second service
            // call.
            if (_verificationInProgress) return;
            _verificationInProgress = true;
            ISearchService searchService = Mvx.Resolve<ISearchService>();
            try
            {
                // Sends the ID and login method stored in the profile, not the text fields.
                string zenritixId = await searchService.AuthenticateZenritixUser(ProfileManager.Instance.ProfileUserID, ProfileManager.Instance.LoginMethod, "");
                //valid guid?
                // A reply that cannot be parsed as a GUID, or a null reply, goes to the catch
                // below as an unknown account, and so does a failed call.
                var testGuid = new Guid(zenritixId.ToUpper());
                ProfileManager.Instance.AlreadyLoggedIn = true;
                ProfileManager.Instance.ZenritixID = zenritixId;
                ProfileManager.Instance.WriteProfileData();
                Mvx.Resolve<IMvxMessenger>().Publish<LoginStateMessage>(new LoginStateMessage(this, ProfileManager.LoginState.LOGGEDIN));
            }
            catch (Exception)
            {
                // Any login method other than GOOGLE, EMAIL included, yields the second provider
                // name.
                string providerName = (ProfileManager.Instance.LoginMethod == ProfileLoginData.LoginMethodTypes.GOOGLE) ? "Google" : "Facebook";
                string message = string.Format("We cannot find an ZenriTix account associated with that {0} account.  You may need to sign out and try again or try a different login.", providerName);
                OnError(Level.Error, message);
                // SIGNOUTREQUEST is left to other subscribers; this class does not handle that
                // state.
                Mvx.Resolve<IMvxMessenger>().Publish<LoginStateMessage>(new LoginStateMessage(this, ProfileManager.LoginState.SIGNOUTREQUEST));
                Password = null;
            }
            // Runs after both branches, so the view is never left busy by a verification.
            IsBusy = false;
            _verificationInProgress = false;
        }

        protected async Task<bool> DoLogin()
        {
            bool result = false;
            //validate data
            if (string.IsNullOrWhiteSpace(UserName)) return result;
            if (string.IsNullOrWhiteSpace(Password)) return result;

            ISearchService searchService = Mvx.Resolve<ISearchService>();
            // An exception from this call leaves DoLogin, and AsyncLogin treats it as a failed
            // login.
            string zenritixId = await searchService.AuthenticateZenritixUser(UserName, ProfileLoginData.LoginMethodTypes.EMAIL, Password);

            switch (zenritixId)
            {
                // The service reports failure as the text "null"; any other value is kept as the
                // ZenritixID.
                case "null":
                    result = false;
                    break;
                default:
                    // All four profile fields are set before WriteProfileData stores them.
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
        public void UnsubscribeAll()
        {
            // Disposing the tokens ends both constructor subscriptions for this instance.
            _networkToken.Dispose();
            _loginStateToken.Dispose();
        }
    }
}
