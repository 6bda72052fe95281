/*
 * Builds the likes sentence from a total count and a parameter that says whether the current user
 * is one of the likers; the user is included in the total.
 */
using System;
using System.Globalization;

using MvvmCross.Platform.Converters;

using MelnoVia.Core.Models;
using MelnoVia.Core.Services;
using MelnoVia.Core.ViewModels;

using Splat;

namespace MelnoVia.Core.Converters
{
    public class NumLikesTextConverter : MvxValueConverter<int, string>
    {
        protected override String Convert (int value, Type targetType, object parameter, CultureInfo culture)
        {

            var userLikesThis = false;
            try
            {
                // A null or non-bool parameter throws on the unbox, and the exception is
                // swallowed, so the flag stays false.
                userLikesThis = (bool)parameter;
            }
            catch (Exception)
            {
            }

            var mySelfText = "";
            if (userLikesThis)
            {
                mySelfText = "You and ";
            }

            // Negative counts also end up here.
            if (value <= 0)
            {
                // simple case
                return "0 people like this";
            }

            if (value == 1)
            {
                // simple case
                if (!userLikesThis)
                {
                    return "1 person likes this";
                }
                return "You like this";
            }

            // two+ likes
            if ((value == 2) && (userLikesThis))
            {
                return mySelfText + "1 person like this";
            }

            // now we've got >= 2 peope who like this, plus me sometimes; so take off 1 for me.  Quick and dirty
            if (userLikesThis)
            {
                // Takes the user out of the total. For example, 5 with the flag gives "You and 4
                // people like this", and 5 without it gives "5 people like this".
                value = value - 1;
            }
            return mySelfText + value + " people like this";
        }
    }
}
