/*
 * Shows a list of posts whose rows each hand their post to the view model's launch command, and
 * starts loading as soon as the view is built. Load results reach the page through its warning and
 * error handlers, which update a status label and hide the progress bar.
 */
using System.Collections.Generic;

using Android.Media;
using Android.OS;
using Android.Content.PM;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Content;

using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.FullFragging.Fragments;

using MelnoVia.Core.Models;
using MelnoVia.Core.Services;
using MelnoVia.Core.ViewModels;

using MelnoVia.Core;

namespace MelnoVia.Droid.Views
{
   /// <summary>
   /// Builds on the list page base; List is a plain settable property.
   /// </summary>
   public class FacebookFragment : BaseListFragment
   {
      private TextView _statusLabel;
      private ProgressBar _progressBar;

      protected override MvxListView List { get; set; }

      public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
      {
         base.OnCreateView(inflater, container, savedInstanceState);

         View rootView = this.BindingInflate(Resource.Layout.getFacebookPosts, null);
         List = rootView.FindViewById(Resource.Id.list) as MvxListView;
         _statusLabel = rootView.FindViewById<TextView>(Resource.Id.statusText);
         _progressBar = rootView.FindViewById<ProgressBar>(Resource.Id.progressBar);

         var model = ViewModel as FacebookViewModel;
         // With a view model of any other type, the view is returned without a row click handler
         // and nothing is loaded.
         if (model == null)
         {
            return rootView;
         }

         // The rows are BindableFbPosts; a tapped row hands its post to the model's command.
         List.ItemClick = new MvxCommand<BindableFbPost>(item => model.LaunchUrlCommand.Execute(item.Post));
         // Loading starts only after ItemClick is set, so rows are tappable as soon as they
         // appear.
         model.LoadPosts();
         return rootView;
      }

      /// <summary>
      /// Warnings bypass the base handlers, so they only replace the status text and show no alert.
      /// </summary>
      protected override void OnWarning(string message)
      {
         _statusLabel.Text = message;
         _progressBar.Visibility = ViewStates.Invisible;
      }

      protected override void OnError(string message)
      {
         // Errors show the alert directly and then set fixed status text in place of the message.
         ShowAlert(message);
         _statusLabel.Text = "Unable to load";
         _progressBar.Visibility = ViewStates.Invisible;
      }
   }
}
