namespace MelnoVia.Core.Services
{
    /// <summary>
    ///     This is an iOS thing - iOS can show the label to the side, below, or overlayed on the image
    ///     so we care about these teeny things.
    /// </summary>
    public enum ThemeLabelModes : int
    {
        Default = 0,
        /// <summary>
        /// Has the same value as Default, so the two names are interchangeable.
        /// </summary>
        LabelUnderImage = 0,
        LabelBottomOfImage,
        LabelTopOfImage
    }
}
