using MelnoVia.Core.JSONClasses;

namespace MelnoVia.Core.Services
{
    /// <summary>
    ///     Defines the mechanism by which fonts are managed in melnoVia. Generall so we can have font data mapped in config by font type
    /// </summary>
    public interface IFontService
    {
        /// <summary>
        /// defaultSize is 14.
        /// </summary>
        bool SetFont(FontTypes forType, ZenritixFontData fontData, float defaultSize = 14);
        IZenritixFont GetFont(FontTypes forType);
    }
}
