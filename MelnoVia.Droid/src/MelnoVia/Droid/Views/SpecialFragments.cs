using MvvmCross.Core.ViewModels;
using MelnoVia.Core.ViewModels;

namespace MelnoVia.Droid.Views
{
    /// <summary>
    /// The fragments of the view models that the view model map does not name. Null for a view
    /// model shown in an activity of its own (for example PushMessagesViewModel).
    /// </summary>
    public static class SpecialFragments
    {
        public static BaseFragment GetFragment(IMvxViewModel viewModel)
        {
            if (viewModel is DirectoryViewModel || viewModel is PreviewDirectoryViewModel || viewModel is DraftSyncDirectoryViewModel)
                return new DirectoryFragment();
            if (viewModel is LoginViewModel || viewModel is DSLoginViewModel)
                return new LoginFragment();
            if (viewModel is ZenritixDetailsViewModel)
                return new ZenritixDetailsFragment();
            if (viewModel is SearchApprsViewModel)
                return new SearchApprsFragment();
            if (viewModel is ReportZenritixViewModel)
                return new ReportZenritixFragment();
            if (viewModel is ZenritixTutorialViewModel)
                return new ZenritixTutorialFragment();
            if (viewModel is SingleImageViewModel)
                return new SingleImageFragment();
            if (viewModel is CustomPageViewModel)
                return new CustomPageFragment();
            return null;
        }
    }
}
