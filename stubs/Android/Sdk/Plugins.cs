// Stand-in for small Android libraries the app names: AndroidHUD (imported only), PhotoView
// (ImageViews.Photo), Plugin.CurrentActivity and the Android part of Xamarin.Essentials (Platform; MainThread is in the portable stand-in).
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;

namespace AndroidHUD
{
    // The app imports the namespace and shows its busy indicator through Acr.UserDialogs instead.
    public static class AndHUD
    {
    }
}

namespace ImageViews.Photo
{
    // Makes the image view zoomable; the stand-in view has no scale matrix, so Update has nothing to recompute.
    public class PhotoViewAttacher : Java.Lang.Object
    {
        public PhotoViewAttacher(ImageView imageView) => ImageView = imageView;

        public ImageView ImageView { get; }

        public void Update()
        {
        }
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; }

        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        // The activity in front on the phone, followed once Init has run (null before).
        class CurrentActivityImplementation : ICurrentActivity
        {
            bool following;

            public Activity Activity => following ? StandIn.Droid.Phone.Foreground : null;

            public void Init(Activity activity, Bundle bundle) => following = true;
        }
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity { get; private set; }

        public static void Init(Activity activity, Bundle bundle) => CurrentActivity = activity;

        // Completes Essentials' own pending permission requests; the stand-in makes none.
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
