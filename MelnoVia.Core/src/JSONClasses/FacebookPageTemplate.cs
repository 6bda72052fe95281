namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// PageData of a Facebook page.
    /// </summary>
    public class FacebookPageTemplate
    {
        public string FacebookHandle { get; set; }
        public string FacebookId { get; set; }
    }
}
