/*
 * Bootstrap action that has MvvmCross load its color plugin during setup.
 */
using MvvmCross.Platform.Plugins;

using Color = MvvmCross.Plugins.Color;

namespace CalriRa.Droid.Bootstrap
{
    public class ColorPluginBootstrap
        : MvxPluginBootstrapAction<Color.PluginLoader>
    {
    }
}
