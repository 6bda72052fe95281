using MelnoVia.Core.Models;

namespace MelnoVia.Core.Services
{
    /// <summary>
    /// Knows which app is shown; ZenritixController sets CurrentZenritixGuid when it displays one.
    /// </summary>
    public class ZenritixConfigurationService : IZenritixConfigurationService
    {
        private readonly IZenritixRepositoryService _repoService;

        public ZenritixConfigurationService(IZenritixRepositoryService repoService)
        {
            _repoService = repoService;
        }

        public string CurrentZenritixGuid { get; set; }

        /// <summary>
        /// Null when no app is shown or the shown one is not installed.
        /// </summary>
        public ZenritixSummary CurrentZenritixSummary
        {
            get
            {
                var summary = new ZenritixSummary { ZenritixGuid = CurrentZenritixGuid };
                return _repoService.GetZenritix(ref summary) ? summary : null;
            }
        }
    }
}
