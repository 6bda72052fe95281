using MvvmCross.Core.ViewModels;

namespace MelnoVia.Core.Models
{
    /// <summary>
    /// A menu entry: its caption, its icon and the command it runs.
    /// </summary>
    public class IconAndNameCommand
    {
        public IMvxCommand ClickCommand { get; set; }
        public string IconCaption { get; set; }
        public string IconPath { get; set; }
    }
}
