using MelnoVia.Core.Models;

namespace MelnoVia.Core.Services
{
    /// <summary>
    /// Platform path services derive from this. It also gives where an app's images live in the
    /// blob store of the setup.
    /// </summary>
    public abstract class ZenritixPathServiceBase : IZenritixPathService
    {
        public enum ContentType { Image, UserIcon }

        /// <summary>
        /// Content: the folder of that app's own content. UrlPath: the folder shared by all apps.
        /// </summary>
        public enum PathType { Content, UrlPath }

        protected IZenritixSetupService _setupService;

        protected ZenritixPathServiceBase(IZenritixSetupService setupService)
        {
            _setupService = setupService;
        }

        public abstract string GetZenritixCacheLocation();
        public abstract string GetRepositoryNativePath();
        public abstract void ExtractNativePreinstallData();

        /// <summary>
        /// A blob store URL ending in "/", to which the image guid is appended, e.g.
        /// "{blobstore}/{zenritixGuid}/images/" or "{blobstore}/usericons/".
        /// </summary>
        public string GetZenritixPath(ContentType contentType, PathType pathType, ZenritixSummary summary)
        {
            var folder = contentType == ContentType.UserIcon ? "usericons/" : "images/";
            var root = _setupService.Blobstore.TrimEnd('/') + "/";
            return pathType == PathType.Content ? root + summary.ZenritixGuid + "/" + folder : root + folder;
        }
    }
}
