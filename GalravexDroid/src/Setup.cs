/*
 * The app's MvvmCross start on Android: the base setup registers the platform's pieces (UI thread,
 * presenter, the Messenger and File plugins, the value converters of this assembly such as those
 * in Helpers/Visiblity.cs) and initializes CyveTix.App; here the app adds its own implementations
 * of the core's platform services before the App initializes.
 */
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.Droid.Support.V7.AppCompat;
using CyveTix.Interfaces;
using Galravex.Droid.Helpers;

namespace Galravex.Droid
{
    public class Setup : MvxAppCompatSetup<CyveTix.App>
    {
        protected override void InitializeFirstChance()
        {
            base.InitializeFirstChance();
            var ioc = Mvx.IoCProvider;
            ioc.RegisterSingleton<IFileLogService>(new LogToFile());
            ioc.RegisterSingleton<IToastService>(new ToastService());
            ioc.RegisterSingleton<IInternalStorage>(new InternalStorageManager());
            ioc.RegisterSingleton<IOneSignalService>(new GalravexOneSignalManager());
            ioc.RegisterSingleton<IGoogleManager>(new GalravexGoogleManager());
            ioc.RegisterSingleton<IUserDialogs>(() => UserDialogs.Instance); // there once UserDialogs.Init has run
        }
    }
}
