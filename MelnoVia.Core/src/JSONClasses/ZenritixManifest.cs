using System.Collections.Generic;

namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// The manifest blob of a mini-app, stored under "&lt;guid&gt;.zenritix".
    /// </summary>
    public class ZenritixManifest
    {
        public string Name { get; set; }
        public string ZenritixGuid { get; set; }
        public string CustomIconGuid { get; set; }
        public string RootPageGuid { get; set; }
        public List<ClickableIcon> Tabs { get; set; }
        public List<UserImageReference> UserImageReferences { get; set; }
    }
}
