/*
 * Wraps one TinyMessenger subscription so it can be switched on and off. Subscribe registers the
 * action only while no token is held, and Unsubscribe releases the token and clears it, so
 * repeated calls never register the action twice.
 */
using System;

using TinyMessenger;

namespace Galdetec.App.Core.ViewModels
{
	public class Subscriptor<TMessage> : ISubscriptor where TMessage : class, ITinyMessage
	{
		public TinyMessageSubscriptionToken Token { get; private set; }
		public Action<TMessage> SubscribedAction { get; private set; }

		public ITinyMessengerHub Messenger { get; private set; }

		public Subscriptor(ITinyMessengerHub messenger, Action<TMessage> subscribedAction)
		{
			Messenger = messenger;
			SubscribedAction = subscribedAction;
		}


		public void Subscribe()
		{
			if (Token == null)
			{
				Token = Messenger.Subscribe<TMessage>(SubscribedAction);
			}
		}

		public void Unsubscribe()
		{
			if (Token != null)
			{
				Messenger.Unsubscribe<TMessage>(Token);
				Token = null;
			}
		}
	}
}
