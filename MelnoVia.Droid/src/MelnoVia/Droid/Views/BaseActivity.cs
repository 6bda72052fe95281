/*
 * An abstract MvvmCross activity that hosts one page at a time as a header fragment and a body
 * fragment, placed in either a scrolling or a fixed container, with a navigation drawer beside
 * them. It serves as the presenter delegate: OnStart registers it with the custom presenter, Show
 * loads a view model and its fragment, and AttachFragments swaps the fragments in one transaction,
 * naming back-stack entries so PopOver can later unwind to the home page or past details pages.
 * Messenger subscriptions made in the constructor set the home-page flag and drive the progress
 * dialog. Small extension classes map header styles to style resources, parse dimension strings
 * and find back-stack positions. BaseFragmentErrorHandles routes a view model's errors by level
 * into overridable handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Java.Lang;
using MvvmCross.Droid.Views;
using MelnoVia.Droid.App;
using MvvmCross.Platform;
using MelnoVia.Core.ViewModels;
using MelnoVia.Core.Messages;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using MelnoVia.Droid.Converters;
using MelnoVia.Core.Models;
using MelnoVia.Core.JSONClasses;
using Akavache;
using Task = System.Threading.Tasks.Task;
using Splat;    
using System.IO;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Content;
using MvvmCross.Binding.Extensions;
using MelnoVia.Core.Services;
using MelnoVia.Droid.Services;
using Android.Text;
using MelnoVia.Droid.Utils;
using Android.Text.Method;
using MvvmCross.Droid.FullFragging.Fragments;
using System.Diagnostics;
using System.Timers;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Collections;
using MelnoVia.Core.Util;
using Android.Preferences;
using CalriRa.Droid;
using ActivityStates = MelnoVia.Core.Messages.ActivityStates;
using MvvmCross.Binding.Droid.Views;
using MelnoVia.Core.Cache;
using MvvmCross.Binding.Combiners;
using MelnoVia.Core;
using MelnoVia.Droid.BindingDescription;

namespace MelnoVia.Droid.Views
{
    /// <summary>
    /// Registered as an Android activity. Subclasses supply the concrete pages, and the presenter
    /// calls back into this class through the delegate interface.
    /// </summary>
    [Activity (Label = "Base Activity for Zenritix Pages")]
    public abstract class BaseActivity : MvxActivity, IPresenterDelegate
    {
        /// <summary>
        /// Back-stack name given to the first page shown after a DisplayZenritixMessage. Popping to
        /// it unwinds to that home page.
        /// </summary>
        private const string ShowZenritixTag = "showZenritix";
        /// <summary>
        /// Back-stack name for entries whose body view model is a details view model. PopOver
        /// checks the entry just below its target for this name.
        /// </summary>
        private const string DetailsTag = "details";
        /// <summary>
        /// Fragment tag under which the busy-hint progress dialog is shown.
        /// </summary>
        private const string DialogTag = "progress dialog";
        
        /// <summary>
        /// Shared-preferences key that OnResume reads and removes. A non-empty value is published
        /// as a share message.
        /// </summary>
        public const string PrefsKey = "prefsKey";

        /// <summary>
        /// Resolved in OnCreate. OnStart registers this activity with it, and OnStop clears the
        /// registration.
        /// </summary>
        private ICustomPresenter _presenter;
        /// <summary>
        /// The activity most recently started. OnStop compares against it so that an older activity
        /// stopping late does not unregister a newer one.
        /// </summary>
        private static BaseActivity _startedActivity;
        
        /// <summary>
        /// Holding the tokens keeps the constructor's messenger subscriptions from being released
        /// while the activity lives.
        /// </summary>
        private readonly MvxSubscriptionToken _subTokenDisplay;
        private readonly MvxSubscriptionToken _progressToken;
        /// <summary>
        /// Set by OnDisplayZenritix. The next non-details attach consumes it and clears it.
        /// </summary>
        private bool _zenritixHomePage = false;
        private IMvxViewModelLoader _loaderService;

        private DrawerLayout _navDrawer;
        public DrawerToggle NavDrawerToggle;

        /// <summary>
        /// The flyout fragment shows either this model or _navModel; UpdateNavDrawer picks one from
        /// CurrentFragment.IsInZenritix.
        /// </summary>
        private DirectoryFlyoutViewModel _directoryNavModel;

        private ZenritixFlyoutViewModel _navModel;
        private FlyoutZenritixFragment _navFragment;
        /// <summary>
        /// Set when a busy hint shows the dialog. It is cleared only by OnDisplayZenritix.
        /// </summary>
        private ProgressDialogFragment _progressFragment;


        #region PageStyles Section
        public static readonly string HeaderLayoutMode = "layoutMode";
        /// <summary>
        /// Argument key under which AttachFragments stores the header height, in pixels, for the
        /// body fragment.
        /// </summary>
        public static readonly string HeaderHeight = "height";

        /// <summary>
        /// GetHeaderStyle picks the style, and ResId maps it to a style resource. None hides the
        /// header and gives it zero height.
        /// </summary>
        public enum HeaderStyles
        {
            Small = 0, Large = 1, None = 2
        }
        #endregion
        #region Scroll Views Section
        private bool _isScroll;
        /// <summary>
        /// When true, UpdateHeaderVisibility hides the header whatever the header style.
        /// </summary>
        public bool IsListPage { get; set; }
        /// <summary>
        /// Only a changed value swaps the visible container. After the swap, Header and Body
        /// resolve to the frames inside that container.
        /// </summary>
        public bool IsScrollPage
        {
            get { return _isScroll; }
            set
            {
                if (value != _isScroll)
                {
                    _isScroll = value;
                    ToggleViewTypes(_isScroll);
                }
            }
        }

        private View _containerScroll;
        private View _containerFixed;
        private MvxImageView _background;
        private FrameLayout _headerScroll, _bodyScroll, _headerFixed, _bodyFixed;
        private BaseFragment _currentFragment;

        /// <summary>
        /// The hidden container is made Invisible rather than Gone, so it keeps its place in the
        /// layout.
        /// </summary>
        private void ToggleViewTypes(bool isScroll)
        {
            if (isScroll)
            {
                _containerScroll.Visibility = ViewStates.Visible;
                _containerFixed.Visibility = ViewStates.Invisible;
            }
            else
            {
                _containerScroll.Visibility = ViewStates.Invisible;
                _containerFixed.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Resolved from the current IsScrollPage, so the same page can land in different frames
        /// depending on when this is read.
        /// </summary>
        private FrameLayout Header
        {
            get { return IsScrollPage ? _headerScroll : _headerFixed; }
        }

        private FrameLayout Body
        {
            get { return IsScrollPage ? _bodyScroll : _bodyFixed; }
        }

        #endregion

        /// <summary>
        /// Runs before OnCreate. The message handlers can therefore fire before any views have been
        /// found.
        /// </summary>
        protected BaseActivity()
        {
            var messenger = Mvx.GetSingleton<IMvxMessenger>();
            _subTokenDisplay = messenger.Subscribe<DisplayZenritixMessage>(OnDisplayZenritix);
            _progressToken = messenger.Subscribe<ZenritixProgressMessage>(OnProgressUpdate);
        }

        /// <summary>
        /// Inflates the base layout and caches its frames, then builds the drawer toggle. Next it
        /// loads both flyout view models and adds the flyout fragment, starting it on the directory
        /// model. The layout must contain every id looked up here.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate (bundle);

            _presenter = Mvx.Resolve<ICustomPresenter>();
            _loaderService = Mvx.Resolve<IMvxViewModelLoader>();

            SetContentView (Resource.Layout.View_Base);

            _background = FindViewById<MvxImageView>(Resource.Id.image_background);
            // Scroll Tag
            _containerScroll = FindViewById(Resource.Id.container_scroll);
            _containerFixed = FindViewById(Resource.Id.container_fixed);
            
            _headerScroll = FindViewById<FrameLayout>(Resource.Id.header_scroll);
            _bodyScroll = FindViewById<FrameLayout>(Resource.Id.body_scroll);
            
            _headerFixed = FindViewById<FrameLayout>(Resource.Id.header_fixed);
            _bodyFixed = FindViewById<FrameLayout>(Resource.Id.body_fixed);

            _navDrawer = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            NavDrawerToggle = new DrawerToggle (this, _navDrawer, Resource.Drawable.ic_drawer_light, 
                                                        Resource.String.navigation_drawer_open, 
                                                        Resource.String.navigation_drawer_close);
            // The toggle receives the drawer's open, close and slide callbacks, which keep its
            // state and the page's menu options in step.
            _navDrawer.SetDrawerListener (NavDrawerToggle);
          
            // Loaded with no saved state. MenuItems may still be null, which UpdateNavDrawer
            // handles by refreshing.
            _navModel = _loaderService.LoadViewModel(MvxViewModelRequest.GetDefaultRequest(typeof(ZenritixFlyoutViewModel)), null) as ZenritixFlyoutViewModel;
            _directoryNavModel = _loaderService.LoadViewModel(MvxViewModelRequest.GetDefaultRequest(typeof(DirectoryFlyoutViewModel)), null) as DirectoryFlyoutViewModel;

            _navFragment = new FlyoutZenritixFragment();
            _navFragment.ViewModel = _directoryNavModel;

            FragmentManager.BeginTransaction ().Add (Resource.Id.drawer_container, _navFragment).Commit ();

            // Cleared so that the first AttachFragments call is not dropped by the attach guard.
            IsAttaching = false;

            // Hands the window content view to the converter through a static property, so the
            // last activity created wins.
            FullScreenValueConverter.ContentView = Window.DecorView.FindViewById(Android.Resource.Id.Content);

            ActionBar.SetDisplayHomeAsUpEnabled (true);
            ActionBar.SetHomeButtonEnabled (true);
        }

        protected override void OnPostCreate (Bundle savedInstanceState)
        {
            base.OnPostCreate (savedInstanceState);
            // Matches the drawer indicator to the drawer's state once the instance state has been
            // restored.
            NavDrawerToggle.SyncState ();
        }

        protected override void OnStop ()
        {
            base.OnStop ();
            // The presenter only sends requests to the activity that is currently started; one
            // started before this one stopped has registered itself already.
            if (_startedActivity != this) return;
            _startedActivity = null;
            _presenter.Register(null);
            SplashScreen.Started = false;
        }

        /// <summary>
        /// Refreshes the options menu, then becomes the presenter's target and records itself as
        /// the started activity.
        /// </summary>
        protected override void OnStart ()
        {
            base.OnStart ();
            InvalidateOptionsMenu ();

            this._presenter.Register (this);
            _startedActivity = this;
            SplashScreen.Started = true;
        }

        protected override void OnResume ()
        {
            base.OnResume();
            (Mvx.Resolve<IZenritixExternalService>() as DroidZenritixExternalService).CleanTempFiles();
            // The landing view leaves a shared link's or a notification's mini-app id here.
            var prefs = GetSharedPreferences(PackageName, FileCreationMode.Private);
            var sharedGuid = prefs.GetString(PrefsKey, null);
            if (!string.IsNullOrEmpty(sharedGuid))
            {
                // The key is removed before publishing, so each shared id is handled only once.
                prefs.Edit().Remove(PrefsKey).Commit();
                Mvx.Resolve<IMvxMessenger>().Publish(new ZenritixShareMessage(this, sharedGuid));
            }
        }

        public override void OnConfigurationChanged (Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged (newConfig);
            // Lets the toggle reload its configuration-dependent resources after the change.
            NavDrawerToggle.OnConfigurationChanged (newConfig);
        }

        /// <summary>
        /// The value must not be null. The setter copies the fragment's view model and page flags,
        /// which can swap containers, then refreshes the drawer, background and header.
        /// </summary>
        public BaseFragment CurrentFragment
        {
            get { return _currentFragment; }
            set
            {
                _currentFragment = value;
                ViewModel = _currentFragment.ViewModel;
                IsListPage = _currentFragment.IsListPage;
                IsScrollPage = _currentFragment.IsScrollPage;
                UpdateUI();
            }
        }

        /// <summary>
        /// Clearing IsAttaching at the end lets the next AttachFragments call through. Until then,
        /// repeated attach requests are dropped.
        /// </summary>
        public void UpdateUI()
        {
            UpdateNavDrawer();
            UpdateBackgroundImage();
            UpdateHeaderVisibility(CurrentFragment.HeaderStyle);
            IsAttaching = false;
        }

        /// <summary>
        /// Closes the drawer and points the flyout at the model that fits the page. The drawer is
        /// unlocked only for the three listed view-model types, and only when the flyout has at
        /// least one menu item. For example, a DirectoryViewModel page with an empty menu leaves
        /// the drawer locked closed.
        /// </summary>
        private void UpdateNavDrawer()
        {
            CloseNavDrawer();
            if (CurrentFragment.IsInZenritix)
            {
                // Menus are loaded lazily, the first time a page of this kind is shown.
                if (_navModel != null && _navModel.MenuItems == null)
                    _navModel.RefreshCurrentZenritix ();
                _navFragment.ViewModel = _navModel;
            }
            else {
                _navFragment.ViewModel = _directoryNavModel;
            }
            if (!(CurrentFragment.ViewModel is ZenritixViewModelBase) 
                && !(CurrentFragment.ViewModel is DirectoryViewModel)
                && !(CurrentFragment.ViewModel is ZenritixDetailsViewModel))
            {
                NavDrawerEnabled = false;
            }
            else
            {
                NavDrawerEnabled = _navFragment.MenuItems != null && _navFragment.MenuItems.Any();
            }
        }

        /// <summary>
        /// Frees the previous drawing-cache bitmap first. It then shows the cached background image
        /// for ZenritixViewModelBase pages, or clears the image in every other case.
        /// </summary>
        private void UpdateBackgroundImage()
        {
            var drawingCache = _background.DrawingCache;
            if (drawingCache != null && !drawingCache.IsRecycled)
                    drawingCache.Recycle();

            if (!(CurrentFragment.ViewModel is ZenritixViewModelBase))
            {
                _background.SetImageBitmap (null);
                return;
            }
            PageHeader config = (CurrentFragment.ViewModel as ZenritixViewModelBase).HeaderConfig;
            if (config != null && !string.IsNullOrEmpty(config.BackgroundImageGuid))
            {
                // Waits synchronously for the cached bytes and the decoded bitmap, so the image is
                // set before the method returns.
                byte[] data =  BlobCache.LocalMachine.Get(config.BackgroundImageGuid).ToTask().Result;
                IBitmap imageBitmap = Task.Run(() => BitmapLoader.Current.Load(new MemoryStream(data), null, null)).Result;
                Drawable d = imageBitmap.ToBitmapDrawable() as BitmapDrawable;
                _background.SetImageDrawable (d);
            }
            else
            {
                _background.SetImageBitmap (null);
            }
        }

        /// <summary>
        /// List pages and the None style collapse the header with Gone. Any other style makes it
        /// visible with the height from its style resource.
        /// </summary>
        private void UpdateHeaderVisibility(HeaderStyles headerStyle) 
        {
            if (IsListPage || headerStyle == HeaderStyles.None) 
            {
                Header.Visibility = ViewStates.Gone;
                return;
            }
            Header.Visibility = ViewStates.Visible;
            Header.LayoutParameters.Height = GetHeaderHeight(headerStyle);
        }

        /// <summary>
        /// Returns None when there is no config, or when image, logo and text are all empty.
        /// Without a header image, the result is Small unless layout mode is 2 and both logo and
        /// text are set. Examples: no image, mode 2, logo and text gives Large; no image, mode 1,
        /// logo only gives Small; any header image gives Large.
        /// </summary>
        public static HeaderStyles GetHeaderStyle(PageHeader headerConfig)
        {
            if (headerConfig == null 
                || (string.IsNullOrEmpty(headerConfig.HeaderImageGuid) && string.IsNullOrEmpty(headerConfig.HeaderLogoGuid) && string.IsNullOrEmpty(headerConfig.Text)))
                return HeaderStyles.None;

            if (string.IsNullOrEmpty(headerConfig.HeaderImageGuid)
                && (headerConfig.HeaderLayoutMode != 2
                    || string.IsNullOrEmpty(headerConfig.HeaderLogoGuid) || string.IsNullOrEmpty(headerConfig.Text)))
            {
                return HeaderStyles.Small;
            }
            return HeaderStyles.Large;
        }

        /// <summary>
        /// Reads layout_height from the style as a string, strips "dip", then converts
        /// density-independent pixels to pixels and rounds. For example, "56dip" at density 2.0
        /// gives 112. A value that cannot be parsed gives 0.
        /// </summary>
        public int GetHeaderHeight(HeaderStyles headerStyle)
        {
            if (headerStyle == HeaderStyles.None) return 0;

            var attributes = ObtainStyledAttributes(headerStyle.ResId(), Resource.Styleable.HeaderStyles);
            float dimen = attributes.GetString(Resource.Styleable.HeaderStyles_android_layout_height).ParseDimen(0);
            // Styled attributes must be recycled once they have been read.
            attributes.Recycle();
            return Java.Lang.Math.Round(TypedValue.ApplyDimension(ComplexUnitType.Dip, dimen, Resources.DisplayMetrics));
        }


        #region IPresenterDelegate
        public bool Show(MvxViewModelRequest request)
        {
            // Passing null means the view model is created without saved state.
            var viewModel = _loaderService.LoadViewModel(request, null);
            var fragment = viewModel.GetFragment();
            return AttachFragments(fragment);
        }

        /// <summary>
        /// Returns true for each hint it handles. A busy hint that turns off while no dialog was
        /// ever created falls through and returns false.
        /// </summary>
        public bool ChangePresentation(MvxPresentationHint hint)
        {
            if (hint is BusyPresentationHint)
            {
                var pHint = hint as BusyPresentationHint;
                
                // The dialog is dismissed through the static instance, and _progressFragment keeps
                // its old value.
                if (!pHint.IsBusy && _progressFragment != null)
                {
                    ProgressDialogFragment.DismissInstance();
                    return true;
                }
                if (pHint.IsBusy)
                {
                    _progressFragment = ProgressDialogFragment.Create();
                    _progressFragment.Title = pHint.UserMessage;
                    _progressFragment.Show(FragmentManager, DialogTag);
                    return true;
                }
            }
            else if (hint is MvxClosePresentationHint)
            {
                // Close hints are accepted without changing anything.
                return true;
            }
            else if (hint is DismissZenritixPresentationHint)
            {
                // Pops the home-page entry itself, and PopOver's details check may take one entry
                // more.
                PopOver (ShowZenritixTag);
                return true;
            }
            else if (hint is NavigateToRootPresentationHint)
            {
                // Without the Inclusive flag, this pops only the entries above the home-page
                // entry, so the home page stays.
                FragmentManager.PopBackStack (ShowZenritixTag, PopBackStackFlags.None);
                return true;
            }
            return false;
        }

        /// <summary>
        /// When the page has a header, it also builds the header fragment and passes the header's
        /// pixel height to the body in its arguments.
        /// </summary>
        public bool AttachFragments(BaseFragment fragment, bool addToBackstack = true, int animIn = -1, int animOut = -1)
        {
            if (fragment == null) return false;
            MvvmCross.Droid.FullFragging.Fragments.MvxFragment header = null;
            if (fragment.HeaderStyle != HeaderStyles.None)
            {
                header = fragment.ViewModel.GetHeaderFragment();
                fragment.Arguments = fragment.Arguments ?? new Bundle();
                fragment.Arguments.PutInt(HeaderHeight, GetHeaderHeight(fragment.HeaderStyle));
            }
            return AttachFragments(fragment, header, addToBackstack, animIn, animOut);
        }

        /// <summary>
        /// Replaces whatever fragments occupy the header and body frames, adds the new ones and
        /// optionally records the transaction. The return value is false only for a null fragment.
        /// While another attach is pending, this returns true without doing anything. The animation
        /// parameters are not used.
        /// </summary>
        public bool AttachFragments(BaseFragment fragment, MvxFragment headerFragment, bool addToBackstack = true, int animIn = -1, int animOut = -1)
        {
            if (fragment == null) return false;
            if (IsAttaching)
            {
                return true;
            }
            IsAttaching = true;
            var trans = FragmentManager.BeginTransaction();
            // The current fragments are looked up before IsScrollPage changes. That way the old
            // fragments are found in the old container, and the new ones go into the new one.
            var header = FragmentManager.FindFragmentById(Header.Id);
            var body = FragmentManager.FindFragmentById(Body.Id);

            // Only MvvmCross fragments are removed, and a fragment that is already being removed
            // is skipped.
            if (body is MvxFragment && !body.IsRemoving)
            {
                trans.Remove(body);
            }
            if (header is MvxFragment && !header.IsRemoving)
            {
                trans.Remove (header);
            }

            IsListPage = fragment.IsListPage;
            IsScrollPage = fragment.IsScrollPage;
            if (headerFragment != null)
            {
                trans.Add(Header.Id, headerFragment);
            }

            // The back-stack name decides how far later pops go. Details entries are tagged so
            // PopOver can pop past them all. The first page after a DisplayZenritixMessage gets the
            // home tag, and the flag is cleared so that only that one page is tagged.
            string tag = null;
            if (fragment.ViewModel is ZenritixDetailsViewModel)
            {
                tag = DetailsTag;   // POP OFF ALL DETAILS Fragments
            }
            else if (_zenritixHomePage)
            {
                tag = ShowZenritixTag;  // POP OFF ALL Fragments, Essentially the Home Page
                _zenritixHomePage = false;
            }

            trans.Add(Body.Id, fragment);

            if (addToBackstack)
            {
                // A null tag makes an unnamed entry, which only a null-name lookup in Position can
                // find.
                trans.AddToBackStack(tag); // Add Transaction name to the back stack
            }

            // These branches reach only fragments that an earlier transaction was already
            // removing.
            if (body is BaseFragment && body.IsRemoving)
            {
                (body as BaseFragment).Deactivate();
            }
            if (header is BaseFragment && header.IsRemoving)
            {
                (header as BaseFragment).Deactivate();
            }
            // Commit schedules the transaction. The fragments change later on the main thread.
            trans.Commit();
            return true;
        }
        #endregion

        /// <summary>
        /// Moves every item whose caption contains any of the given strings from superset into the
        /// returned list. For example, with captions "Mail", "Maps" and "Help" and the string "Ma",
        /// it returns Mail and Maps and leaves Help. An item that matches two strings appears twice
        /// in the result.
        /// </summary>
        private IEnumerable<IconAndNameCommand> ExtractSubset(List<IconAndNameCommand> superset, params string[] subsetParams)
        {
            var subset = superset.Where(item => item != null && !string.IsNullOrEmpty(item.IconCaption)).SelectMany(item => subsetParams, (item, param) => new { item = item, param = param }).Where(e => e.item.IconCaption.Contains(e.param)).Select(e => e.item).ToList();
            foreach (var item in subset)
            {
                superset.Remove (item);
            }
            return subset;
        }

        #region EventHandlers
        /// <summary>
        /// Marks the next attached page as the home page and closes any progress dialog still open
        /// from the busy hint.
        /// </summary>
        void OnDisplayZenritix(DisplayZenritixMessage obj)
        {
            _zenritixHomePage = true;
            if (_progressFragment != null)
            {
                ProgressDialogFragment.DismissInstance ();
                _progressFragment = null;
            }
        }
            
        /// <summary>
        /// Messages may arrive on any thread, so the dialog is updated on the UI thread. The try
        /// only covers posting the delegate; the switch runs later.
        /// </summary>
        void OnProgressUpdate(ZenritixProgressMessage obj)
        {
            try
            {
                RunOnUiThread(delegate
                {
                    switch (obj.ActivityState)
                    {
                        case ActivityStates.BeginActivity:
                            // Begin and update are ignored when no busy hint has created the
                            // dialog.
                            if (_progressFragment != null) _progressFragment.ShowProgress ();
                            break;
                        case ActivityStates.UpdateActivityProgress:
                            if (_progressFragment != null) _progressFragment.Progress = obj.ActivityProgress;
                            break;
                        case ActivityStates.EndActivity:
                        case ActivityStates.CancelActivity:
                            ProgressDialogFragment.DismissInstance ();
                            break;
                    }
                });
            }
            catch (System.Exception)
            {

            }
        }
        #endregion

        #region DrawerLayout logic and animations
        #region LifeCycle
        /// <summary>
        /// Tracks the drawer as open, sliding or closed. It hides the page's menu options when the
        /// drawer starts to open from closed and restores them on close. It also runs one-shot
        /// callbacks once the drawer finishes opening or closing.
        /// </summary>
        public class DrawerToggle : ActionBarDrawerToggle
        {
            private enum DrawerState { Open, Sliding, Closed };
            private readonly BaseActivity _activity;
            private DrawerState _state;
            public EventHandler<DrawerLayout.DrawerClosedEventArgs> DrawerClosed { get; set; }
            public EventHandler<DrawerLayout.DrawerOpenedEventArgs> DrawerOpened { get; set; }
        
            public DrawerToggle (BaseActivity activity, 
                                              DrawerLayout drawerLayout, 
                                              int drawerImageRes, 
                                              int openDrawerContentDescRes, 
                                              int closeDrawerContentDescRes)
                : base(activity, drawerLayout, drawerImageRes, openDrawerContentDescRes, closeDrawerContentDescRes)
            {
                _activity = activity;
                // Starts from the drawer's actual state, so a drawer that is already open is not
                // treated as closed.
                _state = drawerLayout.IsDrawerOpen(GravityCompat.Start) ? DrawerState.Open : DrawerState.Closed;
            }

            public override void OnDrawerClosed (View drawerView)
            {
                base.OnDrawerClosed (drawerView);
                _state = DrawerState.Closed;
                if (DrawerClosed != null)
                {
                    DrawerClosed (drawerView, null);
                    // Cleared after the call, so a callback queued by CloseNavDrawer runs only
                    // once.
                    DrawerClosed = null;
                }
                // Requires a current fragment, since the menu options belong to it.
                _activity.CurrentFragment.ShowMenuOptions = true;
                _activity.InvalidateOptionsMenu ();
            }

            public override void OnDrawerOpened (View drawerView)
            {
                base.OnDrawerOpened (drawerView);
                _state = DrawerState.Open;
                if (DrawerOpened != null)
                {
                    DrawerOpened (drawerView, null);
                    DrawerOpened = null;
                }
            }

            /// <summary>
            /// Only the first slide with an offset strictly between 0 and 1 acts. For example,
            /// moving from closed to an offset of 0.1 hides the menu, and later offsets are ignored
            /// until opened or closed resets the state.
            /// </summary>
            public override void OnDrawerSlide (View drawerView, float slideOffset)
            {
                base.OnDrawerSlide (drawerView, slideOffset);
                if (slideOffset > 0 && slideOffset < 1 && _state != DrawerState.Sliding)
                {
                    if (_state == DrawerState.Closed)
                    {
                        _activity.CurrentFragment.ShowMenuOptions = false;
                        _activity.InvalidateOptionsMenu ();
                    }
                    _state = DrawerState.Sliding;
                }
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// An open drawer takes the press first, then the current fragment, then the back stack.
        /// </summary>
        public override void OnBackPressed ()
        {
            //close the nav drawer if we're based and it's open.
            if (CloseNavDrawer ())
                return;

            if (CurrentFragment != null && CurrentFragment.OnBackPressed())
                return;
            
            // With an empty back stack the activity finishes, and PopOver(-1) then returns at
            // once.
            var c = FragmentManager.BackStackEntryCount;
            if (c == 0) 
                Finish ();
            // Blocks attaches during the pop until the next UpdateUI clears the flag.
            IsAttaching = true;
            // Pops the top entry. If the entry below it is named DetailsTag, that one is popped as
            // well. For example, with the stack [home, details, details], this pops back to home.
            PopOver (c - 1);
        }
        #endregion
        
        private readonly List<Type> _listNoBackstack = new List<Type>(){ typeof(ZenritixDetailsViewModel) };
        /// <summary>
        /// Queues up the Nav Drawer to close.
        /// </summary>
        /// <param name="onDrawerClosed">Method to call after the drawer is completely close.</param>
        public bool CloseNavDrawer(EventHandler<DrawerLayout.DrawerClosedEventArgs> onDrawerClosed = null)
        {
            // When the drawer is open, the callback is queued on the toggle and runs from
            // OnDrawerClosed. The true result tells OnBackPressed that the press was consumed.
            if (_navDrawer.IsDrawerOpen (GravityCompat.Start))
            {
                NavDrawerToggle.DrawerClosed += onDrawerClosed;
                _navDrawer.CloseDrawer (GravityCompat.Start);
                return true;
            }
            if (onDrawerClosed != null)
            {
                // When the drawer is already closed, the callback runs at once, with null sender
                // and arguments.
                onDrawerClosed.Invoke (null, null);
            }
            return false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="BaseActivity"/> nav drawer enabled.
        /// </summary>
        /// <value><c>true</c> if nav drawer enabled; otherwise, <c>false</c>.</value>
        public bool NavDrawerEnabled {
            get {
                // Only Unlocked counts as enabled, so a drawer locked open also reads as disabled.
                return _navDrawer.GetDrawerLockMode (GravityCompat.Start) == DrawerLayout.LockModeUnlocked;
            }
            set {
                if (value) {
                    NavDrawerToggle.DrawerIndicatorEnabled = true;
                    ActionBar.SetHomeButtonEnabled (true);
                    ActionBar.SetDisplayHomeAsUpEnabled (true);
                    _navDrawer.SetDrawerLockMode (DrawerLayout.LockModeUnlocked);
                } else {
                    // Locks the drawer closed and hides its indicator. The up button stays shown
                    // on every page except the directory page.
                    NavDrawerToggle.DrawerIndicatorEnabled = false;
                    _navDrawer.SetDrawerLockMode (DrawerLayout.LockModeLockedClosed);
                    bool home = CurrentFragment.ViewModel is DirectoryViewModel;
                    ActionBar.SetHomeButtonEnabled (!home);
                    ActionBar.SetDisplayHomeAsUpEnabled (!home);
                }
            }
        }
        #endregion

        /// <summary>
        /// Guards AttachFragments against overlapping attaches. It is set by an attach or a back
        /// press and cleared in OnCreate and UpdateUI.
        /// </summary>
        private bool IsAttaching { get; set; }
        
        /// <summary>
        /// Pop the back stack until we reach the Transaction name
        /// </summary>
        /// <param name="transactionName">Transaction name to search for.</param>
        private void PopOver(string transactionName)
        {
            // Position returns -1 when no entry has the name, and PopOver then does nothing.
            PopOver(FragmentManager.Position(transactionName));
        }

        /// <summary>
        /// Pops the entry at position and every entry above it. If the entry just below is named
        /// DetailsTag, it pops from there instead. Position 0 empties the stack and finishes the
        /// activity.
        /// </summary>
        private void PopOver(int position)
        {
            if (position < 0) return;

            if (position == 0)
            {
                FragmentManager.PopBackStack();
                this.Finish();
                return;
            }
            var name = FragmentManager.GetBackStackEntryAt (position - 1).Name;
            if (DetailsTag.Equals(name))
            {
                FragmentManager.PopBackStack(position - 1, PopBackStackFlags.Inclusive);
            }
            else
            {
                FragmentManager.PopBackStack(position, PopBackStackFlags.Inclusive);
            }
        }
    }
    /// <summary>
    /// None and any unlisted value map to 0. GetHeaderHeight returns before looking up a style for
    /// None.
    /// </summary>
    public static class HeaderStyleExtensions
    {
        public static int ResId(this BaseActivity.HeaderStyles value)
        {
            switch (value)
            {
                case BaseActivity.HeaderStyles.Large:
                    return Resource.Style.LargeHeader;
                case BaseActivity.HeaderStyles.Small:
                    return Resource.Style.SmallHeader;
                default:
                    return 0;
            }
        }
    }
    public static class StringExtensions
    {
        /// <summary>
        /// Removes "dip" and surrounding spaces, then parses with the current culture. For example,
        /// "48dip" gives 48, while "48dp" fails and returns the default.
        /// </summary>
        public static float ParseDimen(this string value, int defaultValue)
        {
            float parsedValue;
            if (!float.TryParse (value.Replace ("dip", "").Trim (), out parsedValue)) {
                return defaultValue;
            }
            return parsedValue;
        }
    }
    public static class FragmentManagerExtensions
    {
        /// <summary>
        /// Returns the lowest index whose entry name equals name. A null name matches the first
        /// unnamed entry, and a missing name returns -1.
        /// </summary>
        public static int Position(this Android.App.FragmentManager manager, string name)
        {
            for (int i = 0; i < manager.BackStackEntryCount; i++)
            {
                if ((name == null && manager.GetBackStackEntryAt(i).Name == null) 
                    || (name != null && name.Equals(manager.GetBackStackEntryAt(i).Name)))
                {
                    return i;
                }
            }
            return -1;
        }
    }
    /// <summary>
    /// Fragment base that subscribes to its view model's error callback, replays any cached error
    /// and routes each error by level to overridable handlers.
    /// </summary>
    public abstract class BaseFragmentErrorHandles: MvxFragment
    {
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            var viewModel = ViewModel as ZenritixViewModelCanError;
            if (viewModel != null)
            {
                // Removing the handler before adding it keeps a single subscription, even if this
                // runs again for the same view model.
                viewModel.OnError = viewModel.OnError - OnError + OnError;
                // Replays an error raised before the fragment attached, so the error is still
                // reported.
                if (viewModel.CachedError != null)
                    OnError (viewModel.CachedError.Level, viewModel.CachedError.Message);
            }
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
            var viewModel = ViewModel as ZenritixViewModelCanError;
            // Unsubscribes so that the view model no longer calls back into this destroyed
            // fragment.
            if (viewModel != null)
                viewModel.OnError -= OnError;
        }
        /// <summary>
        /// Unknown levels are handled as errors.
        /// </summary>
        void OnError(Level level, string message)
        {
            switch (level)
            {
                case Level.Warning:
                    OnWarning (message);
                    break;
                case Level.Info:
                    OnInfo (message);
                    break;
                case Level.Error:
                default:
                    OnError (message);
                    break;
            }
        }
        /// <summary>
        /// By default Info falls through to Warning, and Warning to Error, so overriding only
        /// OnError(string) receives every level.
        /// </summary>
        protected virtual void OnInfo(string message)
        {
            OnWarning(message);
        }

        protected virtual void OnWarning(string message)
        {
            OnError(message);
        }

        protected virtual void OnError(string message)
        {
        }
    }
}
