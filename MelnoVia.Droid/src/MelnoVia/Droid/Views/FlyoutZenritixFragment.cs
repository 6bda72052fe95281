using System.Collections.Generic;
using Android.OS;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.FullFragging.Fragments;
using MelnoVia.Core.Models;
using MelnoVia.Core.ViewModels;

namespace MelnoVia.Droid.Views
{
    /// <summary>
    /// The side drawer, bound to the directory's or the open mini-app's flyout view model: its
    /// menu items, each running its command when tapped.
    /// </summary>
    public class FlyoutZenritixFragment : MvxFragment
    {
        public IEnumerable<IconAndNameCommand> MenuItems
        {
            get
            {
                if (ViewModel is DirectoryFlyoutViewModel)
                {
                    return (ViewModel as DirectoryFlyoutViewModel).MenuItems;
                }
                return (ViewModel as ZenritixFlyoutViewModel)?.MenuItems;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.fragment_flyout, null);
        }
    }
}
