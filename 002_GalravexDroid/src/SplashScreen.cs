/*
 * The launcher activity: sets MvvmCross up once per process and runs the app's start (HomeViewModel,
 * which sends a signed-out member to sign-in). It keeps no place in the back stack.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using MvvmCross;
using MvvmCross.ViewModels;

namespace Galravex.Droid
{
    [Activity(Label = "Galravex", MainLauncher = true, NoHistory = true, Theme = "@style/CustomTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashScreen : Activity
    {
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            new Setup().EnsureInitialized();
            await Mvx.IoCProvider.Resolve<IMvxAppStart>().StartAsync();
        }
    }
}
