/*
 * Unrated is 0, OneStar through FiveStar are 1 to 5, and INVALIDRATING is 6.
 */
namespace MelnoVia.Core.Models
{
    public enum RatingValues : int
    {
        Unrated = 0,
        OneStar = 1,
        TwoStar,
        ThreeStar,
        FourStar,
        FiveStar,
        INVALIDRATING
    }
}
