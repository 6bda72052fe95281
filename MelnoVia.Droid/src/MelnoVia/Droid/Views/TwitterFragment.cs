/*
 * Shows tweets in a list with a status label and a progress bar. Creating the view starts the view
 * model's tweet load. The OnWarning and OnError overrides write to the label and hide the bar.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Core.ViewModels;
using MelnoVia.Core.ViewModels;
using Android.App;
using Android.Content;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;

namespace MelnoVia.Droid.Views
{
    public class TwitterFragment : BaseListFragment
    {
        private TextView _statusLabel;
        private ProgressBar _progressBar;

        protected override MvxListView List { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            View rootView = this.BindingInflate(Resource.Layout.getTweets, null);
            List = rootView.FindViewById(Resource.Id.list) as MvxListView;
            _statusLabel = rootView.FindViewById<TextView>(Resource.Id.statusText);
            _progressBar = rootView.FindViewById<ProgressBar>(Resource.Id.progressBar);

            var model = ViewModel as TwitterViewModel;
            // Without a TwitterViewModel, the view is returned and no load starts.
            if (model == null)
            {
                return rootView;
            }

            model.LoadTweets();
            return rootView;
        }

        protected override void OnWarning(string message)
        {
            _statusLabel.Text = message;
            // Invisible hides the bar but keeps its space in the layout.
            _progressBar.Visibility = ViewStates.Invisible;
        }

        protected override void OnError(string message)
        {
            ShowAlert(message);
            // The alert shows the message itself; the label shows fixed text.
            _statusLabel.Text = "Unable to load";
            _progressBar.Visibility = ViewStates.Invisible;
        }
    }
}
