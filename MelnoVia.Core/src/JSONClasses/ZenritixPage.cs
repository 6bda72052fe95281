namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// One page of a mini-app's content. PageData and HeaderData hold the page template and its
    /// PageHeader as JSON strings.
    /// </summary>
    public class ZenritixPage
    {
        public string Guid { get; set; }
        public string DisplayName { get; set; }
        public string PageType { get; set; }
        public string PageData { get; set; }
        public string HeaderData { get; set; }
    }
}
