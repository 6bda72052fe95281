using System;

namespace MelnoVia.Core.Services
{
	/// <summary>
	///     Generic interface to any network info we care about (mostly, is the network [or a Specific network] reachable)
	///     - the non-async version does not WAIT for the result, just gets what it has.  That will be more likely called
	///     for CanDownload because hanging there waiting for DNS results isn't sensible.
	/// </summary>
    public interface IZenritixNetworkService
    {
		bool IsReachable { get; }
		bool IsReachableBy (ZenritixNetworkConnectionTypes connectionType);
        /// <summary>
        /// Sets which connection types the reachability checks test for; the flags can be combined.
        /// </summary>
        void SetNetworkConnectionTypeToCheck (ZenritixNetworkConnectionTypes whichConnectionTypes);
        void CheckByAddress (string addressAsString);
        void CheckByHostname (string hostname);
        /// <summary>
        /// The callback is optional and takes a bool, given when the network changes.
        /// </summary>
        void StartMonitoring (Action<bool> onNetworkChangedAction = null);
        void StopMonitoring ();
    }
}
