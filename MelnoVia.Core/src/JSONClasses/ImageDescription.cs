namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// One image of a gallery page.
    /// </summary>
    public class ImageDescription
    {
        public string ImageGuid { get; set; }
    }
}
