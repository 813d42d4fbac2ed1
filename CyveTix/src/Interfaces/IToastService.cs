/*
 * Declares showing a toast message, with an overload that adds a boolean flag alongside the
 * message.
 */
namespace CyveTix.Interfaces
{
	public interface IToastService
    {
		void ShowToast(string msg);

		void ShowToast(string msg, bool iscustom);
    }
}
