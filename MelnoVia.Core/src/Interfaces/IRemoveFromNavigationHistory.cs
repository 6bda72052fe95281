namespace MelnoVia.Core.Interfaces
{
    /// <summary>
    /// Marks a view model whose screen is left out of the back history.
    /// </summary>
    public interface IRemoveFromNavigationHistory
    {
    }
}
