/*
 * Auto-advances two view pagers on a two-thread scheduled executor. OnResume schedules one
 * repeating task per pager and OnPause cancels both. OnDestroy shuts the executor down. Each task
 * runs off the UI thread: it computes the next page, wrapping to the first, then posts the page
 * change to the UI thread.
 */
using Android.OS;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.FullFragging.Fragments;
using Java.Util.Concurrent;
using MelnoVia.Droid.ViewsCustom;

namespace MelnoVia.Droid.Views
{
    public class ImagePagerFragment : MvxFragment
    {
        /// <summary>
        /// Used both as the first delay and as the repeat period of both tasks.
        /// </summary>
        static readonly long HeaderPagerDelayMillis = 5000;
        /// <summary>
        /// The phone pager starts this much later, so it turns half a second after the header in
        /// every cycle.
        /// </summary>
        static readonly long PhonePagerLagMillis = 500;

        BindableViewPager _headerPager;
        BindableViewPager _phonePager;

        /// <summary>
        /// Two core threads, one for each repeating task.
        /// </summary>
        ScheduledThreadPoolExecutor _autoPager;
        IScheduledFuture _scrollHeader;
        IScheduledFuture _scrollPhone;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Initial setup
            _autoPager = new ScheduledThreadPoolExecutor(2);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // Initial setup
            ViewGroup rootView = this.BindingInflate(Resource.Layout.image_pager, container, false) as ViewGroup;
            _headerPager = rootView.FindViewById<BindableViewPager>(Resource.Id.header_pager);
            _phonePager = rootView.FindViewById<BindableViewPager>(Resource.Id.phone_pager);

            // Return
            return rootView;
        }

        public override void OnResume()
        {
            base.OnResume();
            // First run after 5000 ms, then every 5000 ms.
            _scrollHeader = _autoPager.ScheduleAtFixedRate(
                new Java.Lang.Runnable(PageHeader),
                HeaderPagerDelayMillis,
                HeaderPagerDelayMillis,
                TimeUnit.Milliseconds);

            // First run at 5000 + 500 = 5500 ms, then every 5000 ms, keeping the 500 ms lag.
            _scrollPhone = _autoPager.ScheduleAtFixedRate(
                new Java.Lang.Runnable(PagePhone),
                HeaderPagerDelayMillis + PhonePagerLagMillis,
                HeaderPagerDelayMillis,
                TimeUnit.Milliseconds);
        }

        public override void OnPause()
        {
            base.OnPause();

            // Cancel(true) may interrupt a run in progress; the next OnResume schedules fresh
            // futures.
            _scrollHeader.Cancel(true);
            _scrollPhone.Cancel(true);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            _autoPager.Shutdown();
        }

        void PageHeader()
        {
            // Wraps to the first page after the last, e.g. with 4 pages, 3 becomes (3+1)%4 = 0. An
            // empty adapter has no page to go to.
            if (_headerPager.Adapter.Count == 0) return;
            int newPosition = (_headerPager.CurrentItem + 1) % _headerPager.Adapter.Count;
            // Page changes must happen on the UI thread, so only the computed index crosses over.
            Activity.RunOnUiThread(() => { _headerPager.SetCurrentItem(newPosition, true); });
        }

        void PagePhone()
        {
            if (_phonePager.Adapter.Count == 0) return;
            // Same wrap-around step as PageHeader, applied to the phone pager.
            int newPosition = (_phonePager.CurrentItem + 1) % _phonePager.Adapter.Count;
            Activity.RunOnUiThread(() => { _phonePager.SetCurrentItem(newPosition, true); });
        }
    }
}
