/*
 * Carries the OneSignal opened-notification result over the MvvmCross messenger, both as the
 * sender given to MvxMessage and as Result.
 */
#region using

using Com.OneSignal.Abstractions;
using MvvmCross.Plugin.Messenger;
#endregion

namespace Galravex.Droid.Message
{
   internal class NotificationOpenedMessage : MvxMessage
    {
		public NotificationOpenedMessage (OSNotificationOpenedResult result) : base (result)
		{
			Result = result;
		}

		public OSNotificationOpenedResult Result { get; private set; }
    }
}
