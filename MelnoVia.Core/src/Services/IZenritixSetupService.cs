namespace MelnoVia.Core.Services
{
	/// <summary>
	///     Defines the configuration environment of melnoVia - at this point we generally have
	///     a single product, melnoVia, with self-selected wrapper.  That environment is defined within ZenritixSetupService
	///     and generally supports all methods however we may choose to enable-disable as needed.
	/// 
	///     The public API here gets populated by the JavaScript injection on the wrapper since we don't use
	///     an HTML setup on the publishing side, or by the ReadConfigFile call.
	/// </summary>
    public interface IZenritixSetupService
    {
        string HubConnection { get; }
        string HubName { get; }
        string MessageApi { get;}
		string Blobstore { get;}
		string DownloadApi { get;}
		string UpdateApi { get; }
        string RateApi { get; }
        string LikeApi { get; }
        string ReportApi { get; }
        string CategoryApi { get; }
		string SearchApi { get;}
        string CustomSearchApi { get; }
        string FeaturedApi { get; }
        string TwitterApi { get; }
        string FacebookApi { get; }
		string TrackingKey { get; }

        // Native means melnoVia builtin vs a downloaded one
		bool IsNative {get; }
		/// <summary>
		/// Read together with IsNative.
		/// </summary>
		string CalriRaGuid { get; }
		string CalriRaBaselineVersion { get; }
		string CalriRaProfile { get; }

		void ReadConfigFile ();
    }
}
