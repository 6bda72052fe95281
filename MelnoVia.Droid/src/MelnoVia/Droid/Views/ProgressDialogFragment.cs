/*
 * Shows a frameless dialog that cannot be cancelled. It displays the title and an indeterminate
 * spinner until ShowProgress swaps the spinner for a radial view starting at 0. Progress then
 * reads and writes that radial value. Dismiss sets it to 100 before closing, and DismissInstance
 * dismisses whichever instance is stored in the static field.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.FullFragging.Fragments;
using RadialProgress;
using MelnoVia.Droid.ViewsCustom;

namespace MelnoVia.Droid.Views
{
    /// <summary>
    /// Shared progress dialog; Create returns the same static instance, the one created last (by
    /// Create, or by Android when it recreates the activity).
    /// </summary>
    public class ProgressDialogFragment : MvxDialogFragment
    {
        RadialProgress.RadialProgressView _progress;
        ProgressBar _progressIndeterminate;

        private static ProgressDialogFragment _instance;

        public static ProgressDialogFragment Create()
        {
            // Creates the instance only when none is stored yet.
            return _instance ?? (_instance = new ProgressDialogFragment());
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // An instance created by the system replaces the stored one, so Create and
            // DismissInstance reach the dialog currently in use.
            _instance = this;
            // NoFrame removes the dialog frame; 0 keeps the default theme for that style.
            SetStyle(DialogFragmentStyle.NoFrame, 0);
            // Back presses and outside touches do not dismiss the dialog.
            Cancelable = false;
        }

        public string Title { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.progress, container);
            Dialog.Window.Attributes.Gravity = GravityFlags.FillHorizontal;
            // Title is read only here, so it must be set before the view is created.
            view.FindViewById<TextView>(Resource.Id.progress_text).Text = Title;

            _progress = view.FindViewById<RadialProgressView>(Resource.Id.progress_loaded);
            _progress.ProgressColor = this.Resources.GetColor(Resource.Color.primary);

            _progressIndeterminate = view.FindViewById<ProgressBar>(Resource.Id.progress_indeterminate);
            return view;
        }

        /// Command to show the circular progress.
        public void ShowProgress()
        {
            _progressIndeterminate.Visibility = ViewStates.Invisible;
            _progress.Visibility = ViewStates.Visible;
            // Starts the radial view again from 0 each time ShowProgress is called.
            _progress.Value = 0;
        }

        /// The progress bar value.
        public float Progress
        {
            // Valid only after OnCreateView has set _progress.
            get { return _progress.Value; }
            set { _progress.Value = value; }
        }

        public override void Dismiss()
        {
            // _progress is null if the view was never created.
            if (_progress != null) { _progress.Value = 100; }
            base.Dismiss();
        }

        public static void DismissInstance()
        {
            // Does nothing if no instance has been created.
            if (_instance != null) {_instance.Dismiss();}
        }

    }
}
