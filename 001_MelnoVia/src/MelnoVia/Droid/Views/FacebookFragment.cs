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
   }
}
