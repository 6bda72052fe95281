using System.Collections.Generic;

namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// PageData of a list page.
    /// </summary>
    public class ItemPageTemplate
    {
        public int LayoutMode { get; set; }
        public bool LayoutFlipped { get; set; }
        public List<ClickableIcon> ListItems { get; set; }
    }
}
