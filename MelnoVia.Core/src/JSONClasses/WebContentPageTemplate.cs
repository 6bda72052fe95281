namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// PageData of a web content page: the address of the web page it shows.
    /// </summary>
    public class WebContentPageTemplate
    {
        public string WebAddress { get; set; }
    }
}
