namespace MelnoVia.Core.Services
{
	/// <summary>
	///     What the MelnoVia Themes JSON specifies as colors - we share the same object definition
    /// </summary>
    public enum StyleColorNames : int
    {
        /// <summary>
        /// The enum counts up from 0 in order.
        /// </summary>
        BodyBackgroundColor,
        BodyTextColor,
        ListBackgroundColor,
        ListTextColor,
        LabelUnderlayColor,
        LabelTextColor,

        //  usage by FrontSide Controllers
        ZenriTixBlue,
        SysEvenColor,
        SysOddCOlor,
        MainAppColor,
        AltAppColor,

        /// <summary>
        /// Counts the colours and must stay last.
        /// </summary>
        MAXCOLORS
    }

}
