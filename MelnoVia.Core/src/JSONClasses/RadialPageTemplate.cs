/*
 * A plain data shape for a radial page's JSON, holding its linked icons, a layout number, a circle
 * image guid and page text.
 */
using System.Collections.Generic;

namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// PageData of a radial page.
    /// </summary>
    public class RadialPageTemplate
    {
        public List<ClickableIcon> IconList { get; set; }
        public int LayoutMode { get; set; }
        public string CircleImageGuid { get; set; }
        public string PageText { get; set; }
    }
}
