/*
 * A directory bar filled from the local repository: each reload copies the repository's current
 * favourite list into Apprs, with no network call and no failure handling.
 */
using MelnoVia.Core.Services;

namespace MelnoVia.Core.Models
{
    /// <summary>
    /// The apps marked as favourites.
    /// </summary>
    public class FavoritesDirectoryBar : GenericDirectoryBar
    {
        private readonly IZenritixRepositoryService _repoService;

        public FavoritesDirectoryBar(IZenritixRepositoryService repoService)
        {
            _repoService = repoService;
            DisplayName = "Favorites";
        }

        public override void ReloadBar()
        {
            // Takes the repository's list as it is now, so a favourite added later shows only
            // after the next reload.
            Apprs = _repoService.FavoriteApprs;
        }
    }
}
