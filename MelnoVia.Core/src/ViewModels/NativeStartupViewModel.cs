/*
 * Chooses the startup path from its constructor. It puts the presentation into a busy state, then
 * asks the repository whether the configured app guid is already installed. If it is, it publishes
 * a message to install or update the app. Otherwise it publishes a preinstall message carrying the
 * guid, baseline version and profile.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MelnoVia.Core.Models;
using MvvmCross.Plugins.Messenger;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Services;
using MelnoVia.Core.Util;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;

namespace MelnoVia.Core.ViewModels
{
	public class NativeStartupViewModel : MvxViewModel
	{
		public NativeStartupViewModel (IZenritixSetupService setupService, IMvxMessenger messenger, IZenritixRepositoryService repositoryService,IZenritixDownloaderService downloader)
		{
			//set starting presentation hint

			ChangePresentation (new BusyPresentationHint ("Starting"){IsBusy = true });


			if (repositoryService.IsInstalled (setupService.CalriRaGuid)) {
				
				messenger.Publish<InstallOrUpdateZenritixMessage> (new InstallOrUpdateZenritixMessage (this, setupService.CalriRaGuid));

			} else {
				messenger.Publish<NativePreinstallMessage> (new NativePreinstallMessage (this, setupService.CalriRaGuid, setupService.CalriRaBaselineVersion,setupService.CalriRaProfile));
			}

		}



	}
}
