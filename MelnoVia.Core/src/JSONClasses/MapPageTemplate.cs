namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// PageData of a map page; MapCenter is "lat,lng".
    /// </summary>
    public class MapPageTemplate
    {
        public string MapCenter { get; set; }
        public float MapRadius { get; set; }
        public string MapText { get; set; }
        public string PinText { get; set; }
        public int LayoutMode { get; set; }
    }
}
