using MvvmCross.Platform.UI;

namespace MelnoVia.Core.Services
{
    /// <summary>
    ///     Specifies how we manage - or if we do at all, the label above the icon on a list element
    /// </summary>
    public enum StyleLabelModes : int
    {
        Disabled = 0,
        /// <summary>
        /// OverlayBottom is 1.
        /// </summary>
        OverlayBottom
    }
}
