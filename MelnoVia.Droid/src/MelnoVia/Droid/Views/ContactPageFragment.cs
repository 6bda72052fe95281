/*
 * Shows a contact page and adds Email, Website and Call items to the options menu. Each item
 * carries an intent built from the view model, so tapping it hands off to another app. An item
 * appears only when its field passes its check, and none appear when the view model is not a
 * ContactPageViewModel or menus are switched off.
 */
using System;
using Android.OS;
using Android.Telephony;
using Android.Views;
using Android.Content;
using Android.Net;
using Android.Util;

using MvvmCross.Binding.Droid.BindingContext;

using MvvmCross.Core.ViewModels;
using MelnoVia.Core;
using MelnoVia.Core.ViewModels;

namespace MelnoVia.Droid.Views
{
	public class ContactPageFragment : BaseFragment
   {
      public override void OnCreateOptionsMenu (IMenu menu, MenuInflater inflater)
      {
         base.OnCreateOptionsMenu(menu, inflater);

         var model = ViewModel as ContactPageViewModel;

         // ShowMenuOptions is checked again because the base method's early return does not stop
         // this override.
         if (model == null || !ShowMenuOptions)
         {
            return;
         }

         if (!string.IsNullOrEmpty (model.EmailAddress))
         {
            var uriString = "mailto:" + model.EmailAddress;
            if (!string.IsNullOrEmpty (model.EmailSubject))
            {
               // The subject and body go in without escaping; a body without a subject starts the
               // query itself.
               uriString += "?subject=" + model.EmailSubject;
            }

            if (!string.IsNullOrEmpty(model.EmailBody))
            {
               // For example, with EmailSubject empty and EmailBody "hi", the result is mailto:
               // plus the address plus ?body=hi.
               uriString += (string.IsNullOrEmpty (model.EmailSubject) ? "?" : "&") + "body=" + model.EmailBody;
            }

            var intent = new Intent (Intent.ActionSendto);
            intent.SetData (Android.Net.Uri.Parse (uriString));

            // If OnOptionsItemSelected does not consume the tap, Android starts the item's intent
            // itself, and the base handler only consumes Home, the drawer toggle and captions
            // found in Actions.
            menu.Add ("Email")
               .SetIcon (Resource.Drawable.envelope3_gold_w)
               .SetIntent (intent)
               .SetShowAsAction (ShowAsAction.IfRoom);
         }

         // The address is matched in lower case but handed to the intent as entered.
         if (!string.IsNullOrEmpty(model.WebAddress) && Android.Util.Patterns.WebUrl.Matcher(model.WebAddress.ToLower()).Matches())
         {
            var intent = new Intent (Intent.ActionView, Android.Net.Uri.Parse (model.WebAddress));
            menu.Add ("Website")
               .SetIcon (Resource.Drawable.madoi_website_blue_w)
               .SetIntent (intent)
               .SetShowAsAction (ShowAsAction.IfRoom);
         }

         // Only numbers that look global and are not emergency numbers get a Call item, and
         // ActionDial opens the dialler with the number instead of calling it.
         if (!string.IsNullOrEmpty(model.PhoneNumber) && 
              PhoneNumberUtils.IsGlobalPhoneNumber (model.PhoneNumber) && 
              !PhoneNumberUtils.IsEmergencyNumber (model.PhoneNumber))
         {
            var intent = new Intent (Intent.ActionDial);
            intent.SetData (Android.Net.Uri.FromParts ("tel", model.PhoneNumber.Trim(), null));
            menu.Add("Call")
               .SetIcon(Resource.Drawable.phone70_white)
               .SetIntent(intent)
               .SetShowAsAction(ShowAsAction.IfRoom);
         }
      }
      
      public override View OnCreateView (LayoutInflater inflater, 
			ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView (inflater, container, savedInstanceState);
			
			return this.BindingInflate (Resource.Layout.FragmentContactPage, null);
		}
	}
}
