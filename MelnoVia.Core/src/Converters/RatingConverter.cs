/*
 * Gives the number of stars to show: the star the parameter names when it is one to five, and
 * otherwise the bound average rounded to the nearest integer.
 */
using System;
using System.Globalization;
using MelnoVia.Core.Models;

using MvvmCross.Platform.Converters;

namespace MelnoVia.Core.Converters
{
    public class RatingConverter : MvxValueConverter<float, int>
    {
        /// <summary>
        /// Highest star the parameter may select.
        /// </summary>
        private const int RatingSpan = 5;
        protected override int Convert (float value, Type targetType, object parameter, CultureInfo culture)
        {
            var requestedRatingValue = RatingValues.Unrated;
            try
            {
                // A parameter that cannot be unboxed, such as null or a string, throws; the
                // exception is swallowed and the value stays Unrated.
                requestedRatingValue = (RatingValues)parameter;
            }
            catch (Exception)
            {
            }

            int whichRating;
            // Unrated, INVALIDRATING and any unlisted value map to 0, which the range check below
            // turns into the rounded average.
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
                    whichRating = 0;
                    break;
            }

            // clamp it down
            if (whichRating < 1 || whichRating > RatingSpan)
            {
                // this rating is 1...5, so get average as a number, rounded
                return (int)(Math.Round(value));
            }

            // For example, FourStar returns 4 whatever the average, while Unrated with 3.5 returns
            // 4. Math.Round rounds halves to even, so 2.5 gives 2.
            return whichRating;
        }

    }
}
