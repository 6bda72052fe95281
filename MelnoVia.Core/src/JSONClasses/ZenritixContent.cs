using System.Collections.Generic;

namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// The content blob of a mini-app, stored under its guid: all of its pages.
    /// </summary>
    public class ZenritixContent
    {
        public List<ZenritixPage> ZenritixPages { get; set; }
    }
}
