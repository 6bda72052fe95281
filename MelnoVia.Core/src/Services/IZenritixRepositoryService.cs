using System.Collections.Generic;

using Splat;

using MelnoVia.Core.Models;
using MelnoVia.Core.ViewModels;

namespace MelnoVia.Core.Services
{
    public interface IZenritixRepositoryService
    {
        List<ZenritixSummary> InstalledApprs {get;}
        List<ZenritixSummary> FavoriteApprs {get;}

        /// <summary>
        ///     Because this is the local state it's a non-async API
        /// </summary>
        /// <value>The selected zenritix.</value>
        ZenritixSummary SelectedZenritix { get; set;}

        bool IsInstalled (ZenritixSummary whichZenritix);
        /// <summary>
        /// A second overload that checks by Guid string instead of by summary.
        /// </summary>
        bool IsInstalled (string whichZenritixGuid);

        void ZenritixInstalled (ZenritixSummary zenritixToInstall);
        void RemoveZenritix (ZenritixSummary zenritixToRemove);
        /// <summary>
        /// notifyWatchers defaults to true.
        /// </summary>
        bool UpdateZenritix (ZenritixSummary zenritixToUpdate, bool notifyWatchers = true);
        /// <summary>
        /// Takes the summary by ref, so the implementation can replace the caller's instance.
        /// </summary>
        bool GetZenritix (ref ZenritixSummary whichZenritix);

        void SetIsLiked (string whichZenritix, bool isLiked);
        /// <summary>
        /// whichZenritix is optional and defaults to null.
        /// </summary>
        bool GetIsLiked (string whichZenritix = null);

        void ReportThisVersion (string whichZenritix, string whichVersion);
        /// <summary>
        /// Checks by version Guid, unlike ReportThisVersion, whose parameter is a version string.
        /// </summary>
        bool GetDidReportVersion (string whichZenritix, string whichVersionGuid);
    }
}
