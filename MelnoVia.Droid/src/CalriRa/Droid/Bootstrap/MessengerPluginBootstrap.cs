/*
 * Bootstrap action that has MvvmCross load its messenger plugin during setup.
 */
using MvvmCross.Platform.Plugins;

using Messenger = MvvmCross.Plugins.Messenger;

namespace CalriRa.Droid.Bootstrap
{
	public class MessengerPluginBootstrap : MvxPluginBootstrapAction<Messenger.PluginLoader>
	{
	}
}
