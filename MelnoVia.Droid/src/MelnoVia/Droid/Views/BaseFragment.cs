/*
 * Provides the shared behaviour of the app's MvvmCross fragments. On attach it locks the
 * orientation and resolves the ZenritixController, on start it sets the action-bar title, and
 * Deactivate hides the fragment. Assigning a view model derives HeaderStyle, and
 * OnCreateOptionsMenu adds items from subclasses through BuildOptionsMenu before appending the
 * static Actions list; OnOptionsItemSelected routes taps back to those actions by caption.
 * OnSaveInstanceState writes the controller's guid, the page guid and the view-model type, and
 * OnCreate hands them to RestorePage, which rebuilds the view model from the controller's page
 * data. Warnings and errors appear in a single alert held in _dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Akavache;

using MvvmCross.Droid.FullFragging.Fragments;
using MvvmCross.Droid.Views;
using MvvmCross.Core.ViewModels;

using MelnoVia.Core;
using MelnoVia.Core.Converters;
using MelnoVia.Core.Models;
using MelnoVia.Core.ViewModels;
using MelnoVia.Core.JSONClasses;

namespace MelnoVia.Droid.Views
{
   /// <summary>
   /// Base for app pages: ties a fragment to the shared ZenritixController, restores its page and view
   /// model after a restart, and merges view-model menu actions into the options menu.
   /// </summary>
   public abstract class BaseFragment : BaseFragmentErrorHandles
   {
      /// <summary>
      /// Bundle keys for saved state; a restored page needs both Page and ModelType, while Zenritix is
      /// written only when the fragment was visible.
      /// </summary>
      private const string Zenritix = "data";
      private const string Page = "page";
      private const string ModelType = "type";
      /// <summary>
      /// BaseListFragment sets this true in its constructor; other pages keep false.
      /// </summary>
      private bool _isList = false;
      public bool IsListPage { get => _isList; protected set => _isList = value; }
      private bool _isScroll = true;
      public bool IsScrollPage { get => _isScroll; protected set => _isScroll = value; }
      private bool _isInZenritix = true;
      public bool IsInZenritix { get => _isInZenritix; protected set => _isInZenritix = value; }
      /// <summary>
      /// Static, so every BaseFragment shares one controller: the first fragment to attach resolves
      /// it from the MvvmCross container and later ones reuse it.
      /// </summary>
      protected static ZenritixController Controller;
      /// <summary>
      /// Copied from the controller in OnAttach, which Android calls before OnCreate, so
      /// RestorePage can overwrite it with the saved guid; it is both the value saved under Page
      /// and the key for PageDataFromGuid.
      /// </summary>
      protected string PageGuid;

      public override MvvmCross.Core.ViewModels.IMvxViewModel ViewModel
      {
         get
         {
            return base.ViewModel;
         }
         set
         {
            base.ViewModel = value;

            // Every assignment re-derives HeaderStyle, so a view model of another type, or null,
            // resets it to None.
            if (ViewModel is ZenritixViewModelBase)
            {
               HeaderStyle = BaseActivity.GetHeaderStyle((ViewModel as ZenritixViewModelBase).HeaderConfig);
            }
            else
            {
               HeaderStyle = BaseActivity.HeaderStyles.None;
            }
         }
      }

      public BaseActivity.HeaderStyles HeaderStyle { get; set; }

      protected ScreenOrientation Orientation = ScreenOrientation.Portrait;

      /// <summary>
      /// Cleared by Deactivate and set again by OnResume; while false, AddMenuActions adds nothing
      /// and OnOptionsItemSelected ignores Actions.
      /// </summary>
      private bool _applyActions = true;

      public override void OnAttach(Activity activity)
      {
         base.OnAttach(activity);

         // Applied here and again in OnResume, so returning to the fragment re-asserts the field's
         // value, portrait unless a subclass changes it.
         activity.RequestedOrientation = Orientation;

         if (Controller == null)
         {
            Controller = MvvmCross.Platform.Mvx.Resolve<ZenritixController>();
         }
         PageGuid = Controller.CurrentPageGuid;
      }

      private DialogFragment _dialog;
      public override void OnStart()
      {
         // Set on every start, so the most recently started fragment becomes the activity's
         // CurrentFragment.
         if (Activity is BaseActivity)
         {
            (Activity as BaseActivity).CurrentFragment = this;
         }

         // Cleared first so that a view model that is not an ZenritixViewModelBase does not inherit
         // the previous page's title.
         Activity.ActionBar.Title = null;
         if (ViewModel is ZenritixViewModelBase)
         {
            Activity.ActionBar.Title = (ViewModel as ZenritixViewModelBase).DisplayName;
         }
         // OnCreateOptionsMenu adds nothing while this is false; setting it here turns menus back
         // on at every start.
         ShowMenuOptions = true;
         base.OnStart();
      }

      public override void OnResume()
      {
         Activity.RequestedOrientation = Orientation;

         if (View != null)
         {
            // Reverses the Gone set by Deactivate.
            View.Visibility = ViewStates.Visible;
         }

         _applyActions = true;
         base.OnResume();
      }

      public override void OnStop()
      {
         base.OnStop();

         // Any alert still open is dismissed when the fragment stops; if Dismiss throws, _dialog
         // keeps its reference.
         if (_dialog != null)
         {
            try
            {
               _dialog.Dismiss();
               _dialog = null;
            }
            catch (Java.Lang.Exception)
            {
            }
         }
      }

      public override void OnCreate(Bundle savedInstanceState)
      {
         base.OnCreate(savedInstanceState);
         // Without this, Android never calls OnCreateOptionsMenu for the fragment.
         SetHasOptionsMenu(true);
         ShowMenuOptions = true;

         // Only a recreated fragment receives a bundle; a new one keeps whatever ViewModel it was
         // given.
         if (savedInstanceState != null)
         {
            RestorePage(savedInstanceState);
         }
      }
      public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
      {
         base.OnCreateOptionsMenu(menu, inflater);
         if (!ShowMenuOptions)
         {
            return;
         }

         // Subclass items are added first, so view-model actions come after them in the menu.
         BuildOptionsMenu(menu, inflater);

         if (ViewModel is ZenritixViewModelBase)
         {
            AddMenuActions(menu);
         }
      }

      public virtual void BuildOptionsMenu (IMenu menu, MenuInflater inflater)
      {
      }

      /// <summary>
      /// Adds one item per action, titled with its caption. The icon path goes through
      /// LocalImageValueConverter, whose result is cast to a Splat IBitmap and turned into a
      /// drawable. Captions containing "Tutorial" show with text, and the rest show only if there
      /// is room.
      /// </summary>
      private void AddMenuActions(IMenu menu)
      {
         if (!_applyActions || Actions == null)
         {
            return;
         }

         var converter = new LocalImageValueConverter();
         foreach (var action in Actions)
         {
            var item = menu.Add(action.IconCaption);
            item.SetIcon(((Splat.IBitmap)converter.Convert(action.IconPath, null, null, null)).ToBitmapDrawable());

            item.SetShowAsAction(action.IconCaption.Contains("Tutorial") ? ShowAsAction.WithText : ShowAsAction.IfRoom);
         }
      }

      /// <summary>
      /// Static, so a single action list is shared by all fragments, and each menu build reads
      /// whatever list is current.
      /// </summary>
      public static IEnumerable<IconAndNameCommand> Actions { get; set; }

      /// <summary>
      /// Tests handlers in order: the drawer toggle, then the Home/Up item, then actions matched by
      /// caption. The first match consumes the tap, and with duplicate captions only the first
      /// matching action runs.
      /// </summary>
      public override bool OnOptionsItemSelected(IMenuItem item)
      {
         if (Activity is BaseActivity && (Activity as BaseActivity).NavDrawerToggle.OnOptionsItemSelected(item))
         {
            return true;
         }

         if (item.ItemId == global::Android.Resource.Id.Home)
         {
            Activity.OnBackPressed();
            return true;
         }

         if (_applyActions && Actions != null && Actions.Any (action => action.IconCaption.Equals (FromChars (item.TitleFormatted))))
         {
            Actions.First(action => action.IconCaption.Equals(item.TitleFormatted.ToString())).ClickCommand.Execute ();
            return true;
         }

         return false;
      }

      public bool ShowMenuOptions { get; set; }

      private string FromChars(Java.Lang.ICharSequence chars)
      {
         return chars != null ? chars.ToString() : null;
      }

      public virtual bool OnBackPressed()
      {
         return false;
      }

      /// <summary>
      /// Warnings and errors are shown the same way, after the base handler has run.
      /// </summary>
      protected override void OnWarning(string message)
      {
         base.OnWarning(message);

         ShowAlert(message);
      }

      protected override void OnError(string message)
      {
         base.OnError(message);

         ShowAlert(message);
      }

      /// <summary>
      /// Keeps at most one alert: an earlier dialog is dismissed and disposed first, then a new
      /// single-button dialog is stored in _dialog before it is shown.
      /// </summary>
      protected void ShowAlert (string text)
      {
         if (_dialog != null)
         {
            try
            {
               _dialog.Dismiss();
               _dialog.Dispose();
               _dialog = null;
            }
            catch (Java.Lang.Exception)
            {
            }
         }

         _dialog = new GenericDialogFragment
         {
            Message = text,
            NeuButtonText = "OK"
         };

         try
         {
            // Posted to the UI thread because warnings and errors may be raised from background
            // work, even after the fragment has detached or its activity has saved its state.
            var dialog = _dialog;
            // The lambda captures the local copy, so a later ShowAlert that replaces _dialog does
            // not change which dialog this call shows; with no Activity nothing is shown, but
            // _dialog still holds the new dialog.
            Activity?.RunOnUiThread(() =>
            {
               try
               {
                  dialog.Show(FragmentManager, null);
               }
               catch (Java.Lang.Exception)
               {
               }
            });
         }
         catch (Java.Lang.Exception)
         {
         }
      }

      /// <summary>
      /// Hides the view and stops view-model actions from being added or run until OnResume
      /// reverses both.
      /// </summary>
      public virtual void Deactivate()
      {
         if (View != null)
         {
            View.Visibility = ViewStates.Gone;
         }
         _applyActions = false;
      }

      public override void OnDestroy()
      {
         base.OnDestroy();
      }

      public override void OnSaveInstanceState(Bundle outState)
      {
         base.OnSaveInstanceState(outState);

         // Pages outside an zenritix save nothing of their own, so RestorePage finds no keys for them.
         if (!IsInZenritix)
         {
            return;
         }

         // The consequence is that only the visible fragment's RestorePage calls
         // LoadZenritixManifest.
         if (IsVisible)
         {
            outState.PutString(Zenritix, Controller.CurrentZenritixGuid);
         }
         outState.PutString(Page, PageGuid);
         // The assembly-qualified name lets Type.GetType find the view-model type again in
         // RestorePage.
         outState.PutString(ModelType, ViewModel.GetType().AssemblyQualifiedName);
      }

      /// <summary>
      /// Called from OnCreate. The manifest is loaded before the page data is looked up, and if
      /// either Page or ModelType is missing the current ViewModel is left as it is.
      /// </summary>
      protected virtual void RestorePage(Bundle savedInstanceState)
      {
         if (savedInstanceState.ContainsKey(Zenritix))
         {
            Controller.LoadZenritixManifest(savedInstanceState.PullString(Zenritix));
         }

         if (savedInstanceState.ContainsKey(Page)  && savedInstanceState.ContainsKey(ModelType))
         {
            // A name that no longer resolves gives a null type, and the ArgumentNullException from
            // Activator.CreateInstance is caught below.
            var type = System.Type.GetType(savedInstanceState.PullString(ModelType));
            PageGuid = savedInstanceState.PullString(Page);
            var data = Controller.PageDataFromGuid(PageGuid);
            try
            {
               // Needs a type that still resolves to a view model base with a public parameterless
               // constructor; without one the page is left without a restored view model.
               ViewModel = Activator.CreateInstance(type) as ZenritixViewModelBase;
               (ViewModel as MelnoVia.Core.ViewModels.ZenritixViewModelBase)?.Init(data);
            }
            catch (MissingMethodException)
            {
            }
            catch (ArgumentNullException)
            {
            }
         }
      }
   }

   /// <summary>
   /// Bundle readers that return a fallback value when a Java exception is thrown.
   /// </summary>
   public static class BundleExtensions
   {
      /// <summary>
      /// Returns null on a Java exception; an absent key also gives null from Bundle.GetString.
      /// </summary>
      public static string PullString(this Bundle value, string key)
      {
         try
         {
            return value.GetString(key);
         }
         catch (Java.Lang.Exception)
         {
            return null;
         }
      }

      /// <summary>
      /// Returns -1 only when a Java exception is thrown; an absent key gives Bundle's own default
      /// of 0.
      /// </summary>
      public static int PullInt(this Bundle value, string key)
      {
         try
         {
            return value.GetInt(key);
         }
         catch (Java.Lang.Exception)
         {
            return -1;
         }
      }
   }
}
