using System;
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
    /// Any reference to LinkerPreserve runs the static constructor, which always throws, so the
    /// type must never be touched at runtime.
    /// </summary>
    [Preserve]
    public static class LinkerPreserve
    {
        static LinkerPreserve()
        {
            // To get the Akavache assembly included properly, force a reference to the impl directly (so the linker preserves it)
            throw new Exception(typeof(Akavache.Sqlite3.SQLitePersistentBlobCache).FullName);
        }
    }
    

    public class PreserveAttribute : Attribute
    {
        public PreserveAttribute()
        {
        }
    }

    /// <summary>
    /// The central, portable core of melnoVia app. Top-level viewmodels that navigate the entire app live here, as well as
    /// the other core ZenriTix objects, such as the ZenriTixController
    /// </summary>
    public class DraftSyncMainApp : MvxApplication
    {

        public override void Initialize()
        {
            CreatableTypes()
                .EndingWith("Service")
                .AsInterfaces()
                .RegisterAsLazySingleton();

            // Registered eagerly here so the same instance is shared by every later resolve.
            Mvx.RegisterSingleton(Mvx.IocConstruct<ZenritixConfigurationService>());
            Mvx.RegisterSingleton(Mvx.IocConstruct<ZenritixController>());

            // Set before RegisterAppStart so the startup and detail screens read the DraftSync
            // mode from their first use.
            StartupViewModel.ZenritixStartupMode = StartupViewModel.StartupModes.DRAFTSYNC;

            RegisterAppStart<StartupViewModel>();
        }
    }
}
