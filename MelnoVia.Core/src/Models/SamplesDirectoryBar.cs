/*
 * A directory bar fed by the web: each reload asks the search service for the featured apps
 * through ReloadFrom, so a failed request leaves an empty bar.
 */
using MelnoVia.Core.Services;

namespace MelnoVia.Core.Models
{
    /// <summary>
    /// The featured apps, shown as samples.
    /// </summary>
    public class SamplesDirectoryBar : GenericDirectoryBar
    {
        private readonly ISearchService _searchService;

        public SamplesDirectoryBar(ISearchService searchService)
        {
            _searchService = searchService;
            DisplayName = "Samples";
        }

        public override void ReloadBar()
        {
            // ReloadFrom runs the request without waiting, so Apprs is set only when the answer
            // arrives.
            ReloadFrom(() => _searchService.GetFeaturedAsync());
        }
    }
}
