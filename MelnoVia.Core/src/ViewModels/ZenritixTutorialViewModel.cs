/*
 * Supplies a fixed sequence of four tutorial image file names for a view to show, plus a command
 * that closes this view model through MvvmCross's Close.
 */
using MvvmCross.Core.ViewModels;

namespace MelnoVia.Core.ViewModels
{
    public class ZenritixTutorialViewModel : MvxViewModel
    {
        private string[] _imageNames;
        public string[] ImageNames { get { return _imageNames; } set { _imageNames = value; RaisePropertyChanged(() => ImageNames); } }

        public MvxCommand CloseTutorialCommand { get; set; }

		public ZenritixTutorialViewModel() {
            ImageNames = new string[] { "tour_1.png", "tour_2.png", "tour_3.png", "tour_4.png" };

            CloseTutorialCommand = new MvxCommand(DoCloseTutorial);
		}

        private void DoCloseTutorial()
        {
            Close(this);
        }
    }
}
