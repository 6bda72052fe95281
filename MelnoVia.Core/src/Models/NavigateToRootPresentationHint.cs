using MvvmCross.Core.ViewModels;

namespace MelnoVia.Core.Models
{
    /// <summary>
    /// Goes back to the first page of the running app.
    /// </summary>
    public class NavigateToRootPresentationHint : MvxPresentationHint
    {
    }
}
