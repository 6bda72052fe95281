namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// A font of the style: its name and the font file ("FontFile" in the style JSON).
    /// </summary>
    public class ZenritixFontData
    {
        public string FontName { get; set; }
        public string FontAsset { get; set; }
    }
}
