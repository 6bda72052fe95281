/*
 * A directory bar fed by the web: each reload runs the custom search whose id is the QueryType's
 * numeric value, through ReloadFrom, which empties the bar when the search fails.
 */
using MelnoVia.Core.Services;

namespace MelnoVia.Core.Models
{
    /// <summary>
    /// The apps found by the custom search numbered by the query type.
    /// </summary>
    public class QueryDirectoryBar : GenericDirectoryBar
    {
        private readonly ISearchService _searchService;
        private readonly QueryType _queryType;

        public QueryDirectoryBar(ISearchService searchService, QueryType queryType)
        {
            _searchService = searchService;
            _queryType = queryType;
            // Only ProductSales gets a spaced caption; every other value shows its enum name, for
            // example "Marketing".
            DisplayName = queryType == QueryType.ProductSales ? "Product Sales" : queryType.ToString();
        }

        public override void ReloadBar()
        {
            // The cast gives the search id, for example QueryType.Training becomes 3.
            ReloadFrom(async () => (await _searchService.DoCustomSearch((int)_queryType)).Results);
        }
    }
}
