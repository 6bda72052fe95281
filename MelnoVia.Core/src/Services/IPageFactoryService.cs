namespace MelnoVia.Core.Services
{
    /// <summary>
    /// Maps a page type name of the app content to the view model that shows it.
    /// </summary>
    public interface IPageFactoryService
    {
        System.Type GetTypeOfViewModel(string zenritixPageType);
    }
}
