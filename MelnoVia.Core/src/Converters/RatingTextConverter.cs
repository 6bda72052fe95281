/*
 * Builds rating text. A star chosen by the parameter gives "You rated this N stars"; otherwise the
 * bound average is described, or reported as too few ratings.
 */
using System;
using System.Globalization;
using MelnoVia.Core.Models;

using MvvmCross.Platform.Converters;

namespace MelnoVia.Core.Converters
{
    public class RatingTextConverter : MvxValueConverter<float, string>
    {
        protected override string Convert (float value, Type targetType, object parameter, CultureInfo culture)
        {
            var requestedRatingValue = RatingValues.Unrated;
            try
            {
                // Unbox failures, such as a null parameter, are swallowed and leave the value
                // Unrated, so the average branch runs.
                requestedRatingValue = (RatingValues)parameter;
            }
            catch (Exception)
            {
            }

            int whichRating;
            switch (requestedRatingValue)
            {
                case RatingValues.OneStar:
                    whichRating = 1;
                    break;
                case RatingValues.TwoStar:
                    whichRating = 2;
                    break;
                case RatingValues.ThreeStar:
                    whichRating = 3;
                    break;
                case RatingValues.FourStar:
                    whichRating = 4;
                    break;
                case RatingValues.FiveStar:
                    whichRating = 5;
                    break;
                case RatingValues.Unrated:
                case RatingValues.INVALIDRATING:
                default:
                    // The negation means NaN, which fails every comparison, also counts as not
                    // enough ratings, as does any value below 1.
                    if (!(value >= 1.0f))
                    {
                        return "Not enough ratings yet";
                    } else {
                        // Halves round to even: 4.5 gives 4, and 3.6 also gives 4.
                        var average = (int)(Math.Round(value));
                        return String.Format("Average rating {0} stars", average);
                    }
            }

            return String.Format("You rated this {0} stars", whichRating);

        }
    }
}
