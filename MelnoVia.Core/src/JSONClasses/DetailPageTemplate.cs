namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// PageData of a detail page. LayoutMode 1 puts the image left, 2 right, any other value on
    /// top.
    /// </summary>
    public class DetailPageTemplate
    {
        public string DetailImageGuid { get; set; }
        public string HighlightedText { get; set; }
        public string PageText { get; set; }
        public bool UseLabelColors { get; set; }
        public int LayoutMode { get; set; }
    }
}
