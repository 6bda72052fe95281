using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;
using MelnoVia.Core.Models;
using MelnoVia.Core.Services;
using MelnoVia.Core.Services.BoxKite;
using MelnoVia.Core.ViewModels;
using BoxKite.Twitter;
using MvvmCross.Platform.Exceptions;
using MelnoVia.Core.Services.AkavacheBlob;


namespace MelnoVia.Core
{
    /// <summary>
    /// The central, portable core of melnoVia app. Top-level viewmodels that navigate the entire app live here, as well as
    /// the other core ZenriTix objects, such as the ZenriTixController
    /// </summary>
    public class ZenritixMainApp : MvxApplication
    {

        /// <summary>
        /// Chooses the first screen: native setups skip StartupViewModel, others start it in
        /// previewer mode.
        /// </summary>
        public override void Initialize()
        {
            CreatableTypes()
                .EndingWith("Service")
                .AsInterfaces()
                .RegisterAsLazySingleton();

            Mvx.RegisterSingleton(Mvx.IocConstruct<ZenritixConfigurationService>());
            Mvx.RegisterSingleton(Mvx.IocConstruct<ZenritixController>());

            // Resolvable here only because the Service scan above has already registered
            // IZenritixSetupService.
            var setupService = Mvx.Resolve<IZenritixSetupService>();

            if (setupService.IsNative)
            {
                RegisterAppStart<NativeStartupViewModel>();
                // Returns early so ZenritixStartupMode is never set to PREVIEWER on native setups.
                return;
            }

            StartupViewModel.ZenritixStartupMode = StartupViewModel.StartupModes.PREVIEWER;
            RegisterAppStart<StartupViewModel>();
        }
    }
}
