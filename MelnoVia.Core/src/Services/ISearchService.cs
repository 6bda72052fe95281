using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

using Newtonsoft.Json;

using MvvmCross.Platform;
using MvvmCross.Platform.Platform;

using MelnoVia.Core.Models;

using Splat;
using MelnoVia.Core.ViewModels;

namespace MelnoVia.Core.Services
{
    public interface ISearchService
    {
		/// <summary>
		/// searchTerms is an array; categoryGuid is optional and results are unshuffled by default.
		/// </summary>
		Task<List<ZenritixSummary>> StartSearchAsync(String[] searchTerms, SearchApprsViewModel.SearchModes searchMode, string categoryGuid = null, bool shuffleResults = false);
        void CancelSearch ();
        /// <summary>
        /// Paired with CancelGetFeatured.
        /// </summary>
        Task<List<ZenritixSummary>> GetFeaturedAsync();
		Task<CustomSearchResult> DoCustomSearch (int whichSearchId);
        void CancelGetFeatured ();

        /// <summary>
        ///      If the login 'worked' this call returns a status that is 'empty' - details are
        ///      pumped into the UserApprsViewModel instead
        /// </summary>
        /// <returns>Melnovia user.</returns>
        /// <param name="userID">User I.</param>
        /// <param name="password">Password.</param>
        Task<string> AuthenticateZenritixUser(string userID, ProfileLoginData.LoginMethodTypes loginMethod, string password = "");

        /// <summary>
        ///      For now this just uses the simple search API instead of a targeted API defined somewhere over the rainbow
        /// </summary>
		Task<CustomSearchResult> GetUserApprs(string userID);
    }
}
