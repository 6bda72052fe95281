/*
 * Renders list rows from a template and background color that each cycle with the row position,
 * offset by one. Rows hide their subtitle view unless the adapter was built with hasSubText.
 */
using Android.Content;
using Android.Views;
using MvvmCross.Binding.Droid.BindingContext;
using SharedProject.Droid.Views;
using Android.Graphics;
using MvvmCross.Binding;
using MvvmCross.Binding.ExtensionMethods;
using Android.Gesture;
using MelnoVia.Core.JSONClasses;

namespace MelnoVia.Droid.Views
{
    class CustomListAdapter : ListAsGridBaseAdapter
    {
        private readonly bool _hasSubText;

        public CustomListAdapter(Context context, IMvxAndroidBindingContext bindingContext, bool hasSubText) : base(context, bindingContext)
        {
            _hasSubText = hasSubText;
        }

        public override int ItemCount 
        {
            get { return ItemsSource.Count(); } 
        }

        protected override View GetItemView(int position, View view, ViewGroup parent)
        {
            // Both indexes are (position + 1) modulo the array length. With two entries, row 0
            // takes entry 1, row 1 takes entry 0, and so on. Templates and BackgroundColors must
            // be non-empty, or the modulo divides by zero.
            View newView = GetView(position, view, parent, Templates[(position + 1) % Templates.Length]);
            newView.SetBackgroundColor(BackgroundColors[(position + 1) % BackgroundColors.Length]);

            // Every template used here needs an ItemSubTitle view when subtext is off, or
            // FindViewById returns null.
            if (!_hasSubText)
            {
                newView.FindViewById(Resource.Id.ItemSubTitle).Visibility = ViewStates.Gone;
            }

            return newView;
        }

    }


}
