using System.Collections.Generic;

namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// PageData of a gallery page; LayoutMode is an ImageGalleryViewModel.LayoutTypes value.
    /// </summary>
    public class ImageGalleryTemplate
    {
        public List<ImageDescription> ImageList { get; set; }
        public int LayoutMode { get; set; }
    }
}
