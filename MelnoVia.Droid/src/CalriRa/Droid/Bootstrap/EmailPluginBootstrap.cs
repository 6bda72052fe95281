/*
 * Bootstrap action that has MvvmCross load its email plugin during setup.
 */
using MvvmCross.Platform.Plugins;

using Email = MvvmCross.Plugins.Email;

namespace CalriRa.Droid.Bootstrap
{
    public class EmailPluginBootstrap
        : MvxPluginBootstrapAction<Email.PluginLoader>
    {
    }
}
