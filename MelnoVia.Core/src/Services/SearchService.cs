/*
 * Builds directory request URLs from the setup's format strings, sends each request with its own
 * HttpClient and deserializes the JSON reply. Search and featured requests each keep a
 * cancellation source that is replaced on every call, so each Cancel method reaches only the
 * latest call of its kind, and a cancelled request ends as an empty list. Custom and profile
 * queries cannot be cancelled. Login posts JSON and returns the reply text with its quotes
 * trimmed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using MelnoVia.Core.Models;
using MelnoVia.Core.ViewModels;

namespace MelnoVia.Core.Services
{
    /// <summary>
    /// Directory queries against the configured APIs. SearchApi is a format string with the slots
    /// {0} terms (comma separated), {1} mode ("name", "tags" or "profile") and {2} category guid;
    /// CustomSearchApi takes the search id in {0}. The login posts to "authenticate" beside the
    /// SearchApi path, as there is no login API of its own in the setup.
    /// </summary>
    public class SearchService : ISearchService
    {
        private readonly IZenritixSetupService _setupService;
        /// <summary>
        /// Replaced at the start of each search, so CancelSearch affects only the most recent one;
        /// cancelling before any search touches a source no request uses.
        /// </summary>
        private CancellationTokenSource _searchCancel = new CancellationTokenSource();
        private CancellationTokenSource _featuredCancel = new CancellationTokenSource();
        private readonly Random _random = new Random();

        public SearchService(IZenritixSetupService setupService)
        {
            _setupService = setupService;
        }

        public async Task<List<ZenritixSummary>> StartSearchAsync(String[] searchTerms, SearchApprsViewModel.SearchModes searchMode, string categoryGuid = null, bool shuffleResults = false)
        {
            _searchCancel = new CancellationTokenSource();
            // Every mode other than ByTags becomes "name"; "profile" is sent only by GetUserApprs.
            var mode = searchMode == SearchApprsViewModel.SearchModes.ByTags ? "tags" : "name";
            // A cancelled search or a JSON null body gives null here, which becomes an empty list.
            var results = await GetAsync<List<ZenritixSummary>>(SearchUrl(string.Join(",", searchTerms), mode, categoryGuid), _searchCancel.Token) ?? new List<ZenritixSummary>();
            // Ordering by a fresh random key for each element shuffles the list.
            return shuffleResults ? results.OrderBy(r => _random.Next()).ToList() : results;
        }

        public void CancelSearch()
        {
            _searchCancel.Cancel();
        }

        public async Task<List<ZenritixSummary>> GetFeaturedAsync()
        {
            _featuredCancel = new CancellationTokenSource();
            return await GetAsync<List<ZenritixSummary>>(_setupService.FeaturedApi, _featuredCancel.Token) ?? new List<ZenritixSummary>();
        }

        public void CancelGetFeatured()
        {
            _featuredCancel.Cancel();
        }

        public Task<CustomSearchResult> DoCustomSearch(int whichSearchId)
        {
            // With CancellationToken.None the cancel filter in GetAsync never matches, so failures
            // throw, and a JSON null reply returns null.
            return GetAsync<CustomSearchResult>(string.Format(_setupService.CustomSearchApi, whichSearchId), CancellationToken.None);
        }

        public async Task<string> AuthenticateZenritixUser(string userID, ProfileLoginData.LoginMethodTypes loginMethod, string password = "")
        {
            var data = new JObject();
            data["UserId"] = userID;
            data["LoginMethod"] = loginMethod.ToString();
            data["Password"] = password;
            try
            {
                using (var client = new HttpClient())
                {
                    var response = await client.PostAsync(new Uri(new Uri(_setupService.SearchApi), "authenticate"), new StringContent(data.ToString(), Encoding.UTF8, "application/json"));
                    // The reply is the account's ZenritixID as a JSON string, or JSON null.
                    return (await response.Content.ReadAsStringAsync()).Trim().Trim('"');
                }
            }
            catch (Exception)
            {
                // Any failure gives the text "null", the same text a JSON null reply leaves after
                // trimming.
                return "null";
            }
        }

        public async Task<CustomSearchResult> GetUserApprs(string userID)
        {
            // The user id fills the terms slot, with mode "profile" and no category.
            return new CustomSearchResult { Results = await GetAsync<List<ZenritixSummary>>(SearchUrl(userID, "profile", null), CancellationToken.None) ?? new List<ZenritixSummary>() };
        }

        private string SearchUrl(string terms, string mode, string categoryGuid)
        {
            // Only the terms are URL-escaped; null terms or a null category become empty slots.
            return string.Format(_setupService.SearchApi, Uri.EscapeDataString(terms ?? ""), mode, categoryGuid ?? "");
        }

        /// <summary>
        /// A cancelled request gives the default value rather than an exception.
        /// </summary>
        private async Task<T> GetAsync<T>(string url, CancellationToken cancel)
        {
            using (var client = new HttpClient())
            {
                // Only cancellation of the caller's token is swallowed; timeouts, HTTP errors from
                // EnsureSuccessStatusCode and parse errors still throw.
                try
                {
                    var response = await client.GetAsync(url, cancel);
                    response.EnsureSuccessStatusCode();
                    return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
                }
                catch (OperationCanceledException) when (cancel.IsCancellationRequested)
                {
                    return default(T);
                }
            }
        }
    }
}
