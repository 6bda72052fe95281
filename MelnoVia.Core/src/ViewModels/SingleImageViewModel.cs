/*
 * Holds one image identifier for display and offers a command that closes this view model.
 */
using MvvmCross.Core.ViewModels;
using MelnoVia.Core.Models;
using MelnoVia.Core.Messages;

namespace MelnoVia.Core.ViewModels
{
    /// <summary>
    /// Shows a single image from Zenritix details page
    /// </summary>
    public class SingleImageViewModel : MvxViewModel
    {
        public MvxCommand CloseThisViewCommand { get; set; }
        public string ImageToDisplay { get; set; }
        public SingleImageViewModel()
        {
            CloseThisViewCommand = new MvxCommand(DoCloseView);
        }

        /// <summary>
        /// Receives the navigation parameter and stores it unchanged for the view to bind to.
        /// </summary>
        public void Init(string imageGuid) 
        {
            this.ImageToDisplay = imageGuid;    
        }

        
        public void DoCloseView()
        {
            this.Close(this);
        }
    }
}
