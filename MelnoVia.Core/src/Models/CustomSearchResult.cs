using System.Collections.Generic;

namespace MelnoVia.Core.Models
{
    /// <summary>
    /// The answer of ISearchService.DoCustomSearch and GetUserApprs.
    /// </summary>
    public class CustomSearchResult
    {
        public List<ZenritixSummary> Results { get; set; }
    }
}
