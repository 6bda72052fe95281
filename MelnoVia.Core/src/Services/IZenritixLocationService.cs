using System.Threading.Tasks;

using MelnoVia.Core.Models;

namespace MelnoVia.Core.Services
{
    /// <summary>
	///     Generic service interface because each platform does this in wildy different versions
    /// </summary>
    public interface IZenritixLocationService
    {
        /// <summary>
        /// Called to set up the service.
        /// </summary>
        Task Init();

        /// <summary>
        ///     Because iOS brain-dead implementation does not allow a single tap to enable/disable things,
        ///     we have to implement it "here" :/
        /// </summary>
        AppLocationState LocationServiceState {get; set;}

        /// <summary>
        ///     Defines whether we are tracking this user's location.  Also the only way to set it.
        ///     False by default
        /// </summary>
		bool LocationTrackingEnabled {get;}

		/// <summary>
		///     Basic iOS v Android check
		/// </summary>
		bool TrackingRegionsAvailable { get;}

        /// <summary>
        ///     Add this region - we care about ENTER and EXIT events
        /// </summary>
        bool AddLocation (PushRegionRecord theLocation);
        /// <summary>
        /// Looks up a region by the same id that RemoveLocation takes.
        /// </summary>
        PushRegionRecord GetLocationById (string whichId);
        void RemoveLocation (string whichId);

        /// <summary>
        ///     Used to clean TTL-expired location expired
        /// </summary>
        void RemoveExpiredLocations ();
    }
}
