namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// PageData of a custom page: its HTML content.
    /// </summary>
    public class CustomPageTemplate
    {
        public string CustomContent { get; set; }
    }
}
