/*
 * Adds nothing to ListViewModel, so it inherits all of its JSON page loading and item list
 * behaviour under its own type.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MelnoVia.Core.Models;
using MvvmCross.Plugins.Messenger;
using MelnoVia.Core.Messages;
using MelnoVia.Core.Services;
using MelnoVia.Core.JSONClasses;
using MvvmCross.Platform.Platform;



namespace MelnoVia.Core.ViewModels
{
	public class ListNavViewModel : ListViewModel
	{
		public ListNavViewModel ()
		{
			
		}

	}
}
