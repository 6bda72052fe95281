using System.Collections.Generic;

namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// PageData of an icon grid page.
    /// </summary>
    public class IconGridPageTemplate
    {
        public List<ClickableIcon> IconList { get; set; }
        public int LayoutMode { get; set; }
    }
}
