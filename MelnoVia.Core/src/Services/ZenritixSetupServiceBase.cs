/*
 * Holds the service endpoints and native-app settings that other code reads through
 * IZenritixSetupService. Subclasses supply ReadConfigFile, and ParseJson fills the properties from
 * a setup JSON object. The setters are protected, so only this class and its subclasses assign the
 * values.
 */
using Newtonsoft.Json.Linq;
using Xamarin;

namespace MelnoVia.Core.Services
{
    public abstract class ZenritixSetupServiceBase : IZenritixSetupService
    {
        public const int DataSchemaVersion = 1;
        public const string DataSchemaVersionKey = "DataSchemaVersion";

        #region IZenritixSetupService implementation
        public abstract void ReadConfigFile();
        #endregion

        /// <summary>
        /// These endpoint strings are read by other services; for example,
        /// ZenritixRepositoryService posts to RateApi and LikeApi.
        /// </summary>
        public string HubConnection { get; protected set; }
        public string HubName { get; protected set; }
        public string MessageApi { get; protected set; }
        public string Blobstore { get; protected set; }
        public string DownloadApi { get; protected set; }
        public string UpdateApi { get; protected set; }
        public string RateApi { get; protected set; }
        public string LikeApi { get; protected set; }
        public string ReportApi { get; protected set; }
        public string CategoryApi { get; protected set; }
        public string SearchApi { get; protected set; }
        public string CustomSearchApi { get; protected set; }
        public string FeaturedApi { get; protected set; }
        public string TwitterApi { get; protected set; }
        public string FacebookApi { get; protected set; }
        public string TrackingKey { get; protected set; }
        public bool IsNative { get; protected set; }
        public string CalriRaGuid { get; protected set; }
        public string CalriRaBaselineVersion { get; protected set; }
        public string CalriRaProfile { get; protected set; }

        /// <summary>
        /// Push settings are read from a nested pushconfig object, and endpoints from flat
        /// top-level keys. A missing top-level key leaves its property null. A missing pushconfig
        /// object makes the nested indexing throw, and that exception is reported to Insights as a
        /// StartupError and then rethrown to the caller.
        /// </summary>
        protected virtual void ParseJson(JObject setupData)
        {
            try
            {
                HubConnection = (string)setupData["pushconfig"]["hubconnection"];
                HubName = (string)setupData["pushconfig"]["hubname"];
                MessageApi = (string)setupData["pushconfig"]["messageapi"];

                Blobstore = (string)setupData["blobstore"];
                DownloadApi = (string)setupData["downloadapi"];
                UpdateApi = (string)setupData["updateapi"];
                LikeApi = (string)setupData["likeapi"];
                RateApi = (string)setupData["rateapi"];
                ReportApi = (string)setupData["reportapi"];
                CategoryApi = (string)setupData["categoryapi"];
                SearchApi = (string)setupData["searchapi"];
                CustomSearchApi = (string)setupData["dynsearchapi"];
                FeaturedApi = (string)setupData["featuredapi"];
                TwitterApi = (string)setupData["twitterapi"];
                FacebookApi = (string)setupData["facebookapi"];

                TrackingKey = "set_me_in_platform_code";

                var nativeConfig = setupData["nativeconfig"];

                // An absent nativeconfig key and an explicit JSON null both mean a non-native
                // build. Any other value is read as an object with apprguid, version and profile
                // fields.
                if (nativeConfig == null || nativeConfig.Type == JTokenType.Null)
                {
                    IsNative = false;
                    CalriRaGuid = null;
                }
                else
                {
                    IsNative = true;
                    CalriRaGuid = (string)setupData["nativeconfig"]["apprguid"];
                    CalriRaBaselineVersion = (string)setupData["nativeconfig"]["version"];
                    CalriRaProfile = (string)setupData["nativeconfig"]["profile"];
                }
            }
            catch (System.Exception ex)
            {
                Insights.Report(ex, "StartupError", "Invalid setup JSON data.", Insights.Severity.Error);
                throw;
            }
        }
    }
}
