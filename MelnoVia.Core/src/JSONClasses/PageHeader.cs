namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// Header of a page. HeaderLayoutMode 2 shows the logo and the text in a large header.
    /// </summary>
    public class PageHeader
    {
        public enum LayoutModes
        {
            Blank = 0
        }

        public string BackgroundImageGuid { get; set; }
        public string HeaderImageGuid { get; set; }
        public string HeaderLogoGuid { get; set; }
        public string Text { get; set; }
        public int HeaderLayoutMode { get; set; }
    }
}
