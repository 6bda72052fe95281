using MvvmCross.Platform.UI;

using MelnoVia.Core.JSONClasses;
using MelnoVia.Core.Models;

namespace MelnoVia.Core.Services
{
    /// <summary>
    ///     Generic proxy to the core Theme settings, shared in shared code so we only have to teach one place
    /// </summary>
    public interface IZenritixThemeService
    {
        /// <summary>
        ///     This loads the configured fonts and sets up the cached values for the FontService to retrieve
        /// </summary>
        /// <returns>The font service.</returns>
        IFontService GetFontService();

        /// <summary>
        ///     Extracts the colors and the font info from the style data, typically part of the configuration file.
        ///     We don't yet have the custom colors and font properties (most are JS'ed in the style data) :/
        /// </summary>
        /// <param name="styleData">Style dat is a JSON-serialized JsonConfigStyleGroup.</param>
        void SetStyleData(string styleData);

        /// <summary>
        ///     lookup wrapper API to extract a color from the internal cache from melnoVia Configureation Style mechanism
        /// </summary>
        MvxColor GetColorByName(StyleColorNames whichColorName);
        /// <summary>
        /// Picks the label colour rules in the label converters; Disabled means no underlay is
        /// drawn.
        /// </summary>
        StyleLabelModes GetLabelStyle();
        /// <summary>
        /// The header colour converters use only OverlayBottom and Disabled.
        /// </summary>
        StyleLabelModes GetHeaderStyle();
        bool GetListColorsAlternate();
        ThemeLabelModes GetHeaderLabelMode();
        ThemeLabelModes GetIconLabelMode();
        ThemeListDisplayModes GetListDetailsPageMode();
        ThemeListDisplayModes GetListPageMode();
        /// <summary>
        /// Builds style HTML for a font type and a foreground colour name.
        /// </summary>
        string GetStyleHtml(FontTypes whichFont, StyleColorNames fgColorName);
        FlyOut GetFlyOutSettings();
    }
}
