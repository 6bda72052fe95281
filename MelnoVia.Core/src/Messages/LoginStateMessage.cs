/*
 * Messenger message carrying its sender and a ProfileManager.LoginState value in a settable
 * property.
 */
using MvvmCross.Plugins.Messenger;
using MelnoVia.Core.Services;


namespace MelnoVia.Core.Messages
{
	public class LoginStateMessage : MvxMessage
	{
		public LoginStateMessage (object sender, ProfileManager.LoginState currentState) : base(sender)
		{
			LoginState = currentState;
		}
		public ProfileManager.LoginState LoginState{get;set;}
	}
}
