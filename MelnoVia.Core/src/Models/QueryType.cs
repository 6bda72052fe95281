namespace MelnoVia.Core.Models
{
    /// <summary>
    /// The directory's query bars; each value is the id of its custom search.
    /// </summary>
    public enum QueryType
    {
        Now,
        ProductSales,
        Marketing,
        Training,
        Other
    }
}
