using System.Collections.Generic;
using MvvmCross.Platform.UI;
using MelnoVia.Core.Services;
using Newtonsoft.Json;

namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// The style blob of a mini-app, stored under "&lt;guid&gt;.style". The fonts and StyleColors
    /// are filled by ZenritixThemeService from nested sections of the same JSON.
    /// </summary>
    public class ZenritixStyle
    {
        public FlyOut FlyOut { get; set; }
        public StyleLabelModes IconLabelMode { get; set; }
        public StyleLabelModes HeaderLabelMode { get; set; }
        public bool AlternateListColors { get; set; }
        [JsonIgnore]
        public ZenritixFontData BodyFont { get; set; }
        [JsonIgnore]
        public ZenritixFontData HeaderFont { get; set; }
        [JsonIgnore]
        public ZenritixFontData CustomPageFont { get; set; }
        [JsonIgnore]
        public List<MvxColor> StyleColors { get; set; }
    }
}
