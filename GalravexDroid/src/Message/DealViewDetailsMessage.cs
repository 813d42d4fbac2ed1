/*
 * Carries a Deal over the MvvmCross messenger, passing it as the message sender and exposing it
 * again as Result.
 */
#region using

using MvvmCross.Plugin.Messenger;
using CyveTix.Model;

#endregion

namespace Galravex.Droid.Message
{
    class DealViewDetailsMessage : MvxMessage
    {
		public DealViewDetailsMessage (Deal result) : base (result)
		{
			Result = result;
		}

		public Deal Result { get; private set; }
	}
}
