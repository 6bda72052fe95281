using MvvmCross.Platform.UI;
using Newtonsoft.Json;

namespace MelnoVia.Core.JSONClasses
{
    /// <summary>
    /// Colours of the flyout menu. The JSON holds the colour strings; ZenritixThemeService parses
    /// them into the colours.
    /// </summary>
    public class FlyOut
    {
        public string TextColorString { get; set; }
        public string BackgroundColorString { get; set; }
        [JsonIgnore]
        public MvxColor TextColor { get; set; }
        [JsonIgnore]
        public MvxColor BackgroundColor { get; set; }
    }
}
