/*
 * A directory bar fed by the web: each reload fetches the apps of the account given at
 * construction, and ReloadFrom leaves an empty bar if the request fails.
 */
using MelnoVia.Core.Services;

namespace MelnoVia.Core.Models
{
    /// <summary>
    /// The apps of one account, by its ZenritixID.
    /// </summary>
    public class UserApprsDirectoryBar : GenericDirectoryBar
    {
        private readonly ISearchService _searchService;
        private readonly string _zenritixId;

        public UserApprsDirectoryBar(ISearchService searchService, string zenritixId)
        {
            _searchService = searchService;
            _zenritixId = zenritixId;
            // It shares the caption "My APPrs" with MyApprsDirectoryBar, but lists the account's
            // apps from the web instead of the installed ones.
            DisplayName = "My APPrs";
        }

        public override void ReloadBar()
        {
            // The account id is fixed for the bar's life.
            ReloadFrom(async () => (await _searchService.GetUserApprs(_zenritixId)).Results);
        }
    }
}
