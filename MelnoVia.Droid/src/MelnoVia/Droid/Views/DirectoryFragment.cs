using System.Windows.Input;
using Android.OS;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Core.ViewModels;
using MelnoVia.Core.Models;
using MelnoVia.Core.ViewModels;

namespace MelnoVia.Droid.Views
{
    /// <summary>
    /// The directory of the three directory view models: one row per bar, each listing its
    /// mini-apps; tapping one launches it.
    /// </summary>
    public class DirectoryFragment : BaseFragment
    {
        private ICommand _launchCommand;

        public DirectoryFragment()
        {
            IsInZenritix = false;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // The rows show the bindable summaries of the apps, and the view models launch the
            // summary itself.
            var launch = (ViewModel as DirectoryViewModel)?.LaunchCommand
                ?? (ViewModel as PreviewDirectoryViewModel)?.LaunchCommand
                ?? (ViewModel as DraftSyncDirectoryViewModel)?.LaunchCommand;
            _launchCommand = new MvxCommand<BindableZenritixSummary>(item => launch.Execute(item.Summary));

            var view = this.BindingInflate(Resource.Layout.fragment_directory, null);
            var bars = view.FindViewById<MvxListView>(Resource.Id.directory_bars);
            for (int i = 0; i < bars.ChildCount; i++)
            {
                SetLaunchCommand(bars.GetChildAt(i));
            }
            bars.ChildViewAdded += (sender, e) => SetLaunchCommand(e.Child);
            return view;
        }

        private void SetLaunchCommand(View barRow)
        {
            barRow.FindViewById<MvxListView>(Resource.Id.directory_apprs).ItemClick = _launchCommand;
        }
    }
}
