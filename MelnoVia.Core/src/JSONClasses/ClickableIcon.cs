namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// An icon or list item that links to another page by its guid.
    /// </summary>
    public class ClickableIcon
    {
        public string LinkedTo { get; set; }
        public string ItemText { get; set; }
        public string ItemDetails { get; set; }
        public string ImageGuid { get; set; }
    }
}
