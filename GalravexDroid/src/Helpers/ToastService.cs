/*
 * Shows long Android toasts through the application context. One variant shows the given message;
 * the custom variant inflates a layout with a fixed image and fixed text. ActContext is a static
 * field read only in the guards, and no toast is built from it.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using CyveTix.Interfaces;
using Plugin.CurrentActivity;

namespace Galravex.Droid.Helpers
{
	public class ToastService : IToastService
    {
		public static Context ActContext;
		public void ShowToast(string msg)
		{
			if (ActContext != null || msg != null)
			{
				Toast.MakeText(Application.Context, msg, ToastLength.Long).Show();
			}
		}

		public void ShowToast(string msg, bool isCustom)
		{
			if (ActContext != null || msg != null)
			{
				// In the custom branch msg is not displayed; the text view is set to a fixed
				// string instead.
				if (isCustom)
				{
					LayoutInflater inflater = (LayoutInflater)Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService);
					View view = inflater.Inflate(Resource.Layout.custom_toast, null);
					ImageView image = (ImageView)view.FindViewById(Resource.Id.toastImage);
					image.SetImageResource(Resource.Drawable.Deal_Alerts);
					TextView text = (TextView)view.FindViewById(Resource.Id.toastText);
					text.Text = "Hello! This is a custom toast!";
					Toast toast = new Toast(Android.App.Application.Context);
					toast.Duration = ToastLength.Long;
					toast.View = view;
					toast.Show();
				}
				else
				{
					Toast.MakeText(Application.Context, msg, ToastLength.Long).Show();
				}
			}
		}
	}
}
