/*
 * Drives a search screen: on construction it loads search categories from a cached web download,
 * and running a search splits the entered text into terms and passes them, with the current mode
 * and category, to a resolved search service. Results, busy state and categories are pushed to the
 * view through property-change notifications. Changing the selected category reruns the search,
 * while replacing the category list silently selects its first entry without searching. Selecting
 * a result navigates to a details view model carrying that result's summary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Core.ViewModels;
using MelnoVia.Core.Constants;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Models;
using MelnoVia.Core.Services;
using MvvmCross.Platform;
using Akavache;
using System.IO;
using System.Reactive.Linq;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Xamarin;

namespace MelnoVia.Core.ViewModels
{
    /// <summary>
    /// Bound to SearchView. Allows for the screen to be bound to a ViewModel state.
    /// </summary>
    public class SearchApprsViewModel : MvxViewModel
    {
        private readonly string _getCategoriesAddress;

        protected IZenritixNetworkService _networkService;

        private bool _isBusy;
        private BindableZenritixSummary _selectedZenritix;
        private List<SearchCategory> _searchCategories;
        private SearchCategory _selectedCategory;
        /// <summary>
        /// Left unset, this defaults to ByName, the enum's first value.
        /// </summary>
        private SearchModes                _currentSearchMode;
        private string                      _loadingImageName;
        private List<ZenritixSummary>       _searchResults;

        public enum SearchModes
        {
            ByName,
            ByTags
        };

        public SearchApprsViewModel(IZenritixNetworkService networkService, IZenritixSetupService setupService) 
        {
            LoadingImageName = "zenritix_icon_placeholder";

            SearchTerms = string.Empty;
            _selectedZenritix = null;

            _networkService         = networkService;
            _getCategoriesAddress   = setupService.CategoryApi;

            // Runs without being awaited, so the constructor returns before categories arrive and
            // SearchCategories stays null until the download or its fallback completes.
            GetCategoriesAsync();

            IsBusy = false;
        }

        

        public bool IsBusy
        {
            get { return _isBusy; }
            set { _isBusy = value; RaisePropertyChanged(() => IsBusy); }
        }

        private async void GetCategoriesAsync()
        {
            try
            {                
                // Akavache keeps the response under this key for five days; with fetchAlways
                // false, a cached copy is returned instead of a new request while it lasts.
                var webData = await BlobCache.LocalMachine.DownloadUrl("ZenritixSearchCategories", _getCategoriesAddress, null, false, DateTimeOffset.Now.AddDays(5));

                using (var stream = new MemoryStream(webData))
                {
                    var textReader = new StreamReader(stream);
                    string content = textReader.ReadToEnd();

                    var jo = JObject.Parse(content);

                    // Each property of GetZenritixCategoriesResult becomes one category, with its name
                    // as the guid and its value as the display name, sorted by display name.
                    var categories = from item in jo["GetZenritixCategoriesResult"].Cast<JProperty>().OrderBy(item => item.Value)
                                     select new SearchCategory() { CategoryName = (string)item.Value, CategoryGuid = item.Name };

                    SearchCategories = categories.ToList();
                }
            }
            catch (Exception) //// whatever error it may be, ready a single none category
            {
                // Uses Guid.Empty as the category id so later searches still have a
                // SelectedCategory to read.
                SearchCategories = new List<SearchCategory>()
                {                    
                    new SearchCategory { CategoryGuid = Guid.Empty.ToString(), CategoryName = "Unavailable" }
                };
            }
        }

        

        public void Dismiss()
        {
            this.Close(this);
        }

        /// <summary>
        /// Shows the details of the selected item
        /// </summary>
        public BindableZenritixSummary SelectedZenritix 
        {
            get { return _selectedZenritix; }
            set 
            { 
                _selectedZenritix = value;
                if(_selectedZenritix != null)
                {
                    // The summary is passed as the navigation parameter; setting null only clears
                    // the selection.
                    ShowViewModel<ZenritixDetailsViewModel>(_selectedZenritix.Summary);
                }
            }
        }

        public string SearchTerms { get; set; }

        public List<SearchCategory> SearchCategories
        {
            get { return _searchCategories; }
            set 
            {
                _searchCategories = value;
                // Expects a non-empty list; writing the field directly picks the first category
                // without raising SelectedCategory or starting a search.
                _selectedCategory = _searchCategories[0];
                RaisePropertyChanged(()=>SearchCategories);   
            }
        }

        public SearchCategory SelectedCategory
        {
            get { return _selectedCategory; }
            set
            {
                _selectedCategory = value;
                // Every category change reruns the search with the current terms.
                DoSearchCommand();
            }
        }

        
        /// <summary>
        /// Change the current search mode.
        /// </summary>
        public SearchModes CurrentSearchMode
        {
            get { return _currentSearchMode; }
            set 
            { 
                _currentSearchMode = value;
                RaisePropertyChanged(()=>CurrentSearchMode);  
            }
        }

        public string LoadingImageName
        {
            get { return _loadingImageName; }
            set { _loadingImageName = value;
                RaisePropertyChanged(() => LoadingImageName); }
        }

        /// <summary>
        /// Search results. Updates the UI immediately if set directly
        /// </summary>
        public List<ZenritixSummary> SearchResults 
        {
            get 
            {
                return _searchResults;
            }
            set 
            { 
                _searchResults = value;
                RaisePropertyChanged(()=>SearchResults);
            }
        }

        /// <summary>
        /// Has an active search, and the UI is updated automatically via bindings
        /// </summary>
        public async void DoSearchCommand()
        {
            // Old results are cleared first, so the view is empty even when the checks below end
            // the search early.
            if(_searchResults != null)
                SearchResults = null;    

            // Both early exits leave IsBusy unchanged and produce no tracking event.
            if (string.IsNullOrEmpty(SearchTerms))
                return; 
            

            if (!_networkService.IsReachable)
                return;

            IsBusy = true;

            var searcher = Mvx.Resolve<ISearchService>();

			// For example, "red, blue/green" yields red, blue and green; runs of separators leave
			// no empty terms.
			string[] terms = SearchTerms.Split(new char[] { ' ', '/', ',', '\t' }, StringSplitOptions.RemoveEmptyEntries).ToArray();
                
			try
			{	
				// SelectedCategory may be the Unavailable fallback, whose id is the empty guid.
				SearchResults = await searcher.StartSearchAsync(terms, CurrentSearchMode, SelectedCategory.CategoryGuid, false); 
			}
			catch (Exception e)
			{
				// The failure is reported as a warning rather than rethrown.
				Insights.Report(e, "SearchError", "Search raised an exception.", Insights.Severity.Warning);
				SearchResults = new List<ZenritixSummary>(); //// just instantiate a placeholder so the UI does not break
			}
               
            
            IsBusy = false;

			// Tracking runs after both the successful and the failed search, recording the raw
			// text rather than the split terms.
			Insights.Track("SearchPerformed",
				new Dictionary<string, string>(){
					{"Keywords", SearchTerms},
					{"Mode", CurrentSearchMode.ToString()}
				}
			);
        }
    }
}
