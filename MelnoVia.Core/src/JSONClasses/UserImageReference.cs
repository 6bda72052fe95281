namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// An image the manifest uses; imageGuid is its cache key.
    /// </summary>
    public class UserImageReference
    {
        public string imageGuid { get; set; }
    }
}
