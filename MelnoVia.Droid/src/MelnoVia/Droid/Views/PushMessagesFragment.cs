/*
 * Shows push messages in a list under a bound header. Rows alternate between white and a light
 * gray on one adapter, and subtitles are kept. PushMessagesView hosts the list fragment declared
 * in its layout and passes the activity's view model to it.
 */
using System.Collections.Generic;
using System.Linq;

using Android.OS;
using Android.Views;

using MvvmCross.Binding.Droid.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.FullFragging.Fragments;
using MvvmCross.Droid.Views;

using MelnoVia.Core.Models;
using MelnoVia.Core.ViewModels;

using MelnoVia.Droid.Views;

using Android.App;

namespace MelnoVia.Droid.Views
{
    public class PushMessagesFragment : BaseListFragment
    {
        protected override MvxListView List { get; set; }
        public override View OnCreateView(LayoutInflater inflater,ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var alternate = Android.Graphics.Color.White;
            float[] hsv = new float[3];
            Android.Graphics.Color.ColorToHSV(alternate, hsv);
            // White has saturation 0 and value 1, so only the value changes, from 1 to 0.9. The
            // result is a light gray.
            hsv[1] *= .9f; // saturate
            hsv[2] *= .9f; // value, from 0..1
            var normal = Android.Graphics.Color.HSVToColor(alternate.A, hsv);


			// With the one-row offset, row 0 is white and row 1 is gray.
			CustomListAdapter adapter = new CustomListAdapter(Activity, BindingContext as IMvxAndroidBindingContext, true)
            {
                BackgroundColors = new Android.Graphics.Color [] { normal, alternate},
                Templates = new[] { Resource.Layout.item_pushmessage }  
            };

            // http://blog.scottlogic.com/2013/10/24/xamarinandroid_nestedlisteview.html
            View rootView = this.BindingInflate(Resource.Layout.list_inner_headersonly, null);
            List = rootView.FindViewById<MvxListView>(Resource.Id.list);
            List.Adapter = adapter;

            return rootView;
        }

        /// <summary>
        /// The header is inflated with the fragment's binding context, so it binds to the same view
        /// model.
        /// </summary>
        protected override View GetHeaderView()
        {
            return this.BindingInflate(Resource.Layout.view_pushmessage_top, null);
        }



    }

    /// <summary>
    /// NoHistory removes the activity from the back stack once the user leaves it.
    /// </summary>
    [Activity(Label = "View for ZenritixTutorialViewModel", NoHistory = true)]
    public class PushMessagesView : MvxActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.view_pushmessages);

            // The fragment exists only after SetContentView has inflated the layout.
            MvxFragment listFragment = FragmentManager.FindFragmentById(Resource.Id.fragment_list) as MvxFragment;
            // Gives the fragment the activity's view model for its bindings.
            listFragment.ViewModel = ViewModel;

            this.ActionBar.SetDisplayShowTitleEnabled (true);
			ActionBar.SetHomeButtonEnabled (true);
			ActionBar.SetDisplayHomeAsUpEnabled (true);
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            // Set in OnPostCreate, after OnCreate has finished.
            ActionBar.Title = "Push Notifications";
        }
    }


}
