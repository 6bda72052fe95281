namespace MelnoVia.Core.Constants
{
    /// <summary>
    /// A search category from the category API: its guid and the name shown for it.
    /// </summary>
    public class SearchCategory
    {
        public string CategoryName { get; set; }
        public string CategoryGuid { get; set; }
    }
}
