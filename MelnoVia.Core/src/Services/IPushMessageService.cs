using System.Collections.Generic;

using MelnoVia.Core.Models;

namespace MelnoVia.Core.Services
{
	/// <summary>
	///   Defines the generic external mechanism we need for storing and cleaning push messages   
	/// </summary>
    public interface IPushMessageService
    {
        /// <summary>
        /// Messages are unread unless isUnread is false.
        /// </summary>
        bool AddMessage(string whichZenritix, PushMessageEntry theMessage, bool isUnread = true);
        bool HasUnreadMessages(string whichZenritix);
		int CountOfApprsWithUnreadMessages ();
		List<PushMessageEntry> GetMessages(string fromWhichZenritix);
		void DeleteAllMessages(string fromWhichZenritix);
        List<string> GetPushSubscriptionTags();

        /// <summary>
        ///    This can be called internally if the app goes 'active' - or if someone like DrawerVM wants to know
        ///    there is something new
        /// </summary>
        void CheckCloudForMessages();
	}
}
