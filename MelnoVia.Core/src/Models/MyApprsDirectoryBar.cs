/*
 * A directory bar filled from the local repository: each reload copies the installed apps into
 * Apprs, with no network call and no failure handling.
 */
using MelnoVia.Core.Services;

namespace MelnoVia.Core.Models
{
    /// <summary>
    /// The apps installed on this device.
    /// </summary>
    public class MyApprsDirectoryBar : GenericDirectoryBar
    {
        private readonly IZenritixRepositoryService _repoService;

        public MyApprsDirectoryBar(IZenritixRepositoryService repoService)
        {
            _repoService = repoService;
            DisplayName = "My APPrs";
        }

        public override void ReloadBar()
        {
            // The list reflects the repository at reload time, so a newly installed app appears
            // only after the next reload.
            Apprs = _repoService.InstalledApprs;
        }
    }
}
