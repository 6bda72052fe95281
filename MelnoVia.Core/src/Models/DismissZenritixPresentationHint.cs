using MvvmCross.Core.ViewModels;

namespace MelnoVia.Core.Models
{
    /// <summary>
    /// Closes the running app and goes back to the screen it was opened from.
    /// </summary>
    public class DismissZenritixPresentationHint : MvxPresentationHint
    {
    }
}
