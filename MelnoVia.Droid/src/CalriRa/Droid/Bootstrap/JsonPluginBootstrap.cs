/*
 * Bootstrap action that has MvvmCross load its JSON plugin during setup.
 */
using MvvmCross.Platform.Plugins;

using Json = MvvmCross.Plugins.Json;

namespace CalriRa.Droid.Bootstrap
{
    public class JsonPluginBootstrap
        : MvxPluginBootstrapAction<Json.PluginLoader>
    {
    }
}
