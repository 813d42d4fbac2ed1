/*
 * The launcher activity: MvvmCross's splash screen sets MvvmCross up once per process and runs the
 * app's start (HomeViewModel, which sends a signed-out member to sign-in). Before that it lets
 * Plugin.CurrentActivity follow the activity in front, readies Acr.UserDialogs (sign-in shows its
 * busy indicator before HomeView has ever run), and keeps the app's version name for sign-in and
 * analytics. It keeps no place in the back stack.
 */
using Acr.UserDialogs;
using Android.App;
using Android.Content.PM;
using Android.OS;
using MvvmCross.Droid.Support.V7.AppCompat;
using Plugin.CurrentActivity;
using CyveTix.Helpers;

namespace Galravex.Droid
{
    [Activity(Label = "Galravex", MainLauncher = true, NoHistory = true, Theme = "@style/CustomTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashScreen : MvxSplashScreenAppCompatActivity<Setup, CyveTix.App>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            UserDialogs.Init(() => CrossCurrentActivity.Current.Activity);
            Settings.CurrentAppVersionName = CyveTix.App._versionNumber = PackageManager.GetPackageInfo(PackageName, 0).VersionName;
            base.OnCreate(savedInstanceState);
        }
    }
}
