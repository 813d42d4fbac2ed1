// Stand-in for Xamarin.Essentials (portable part): MainThread, through MvvmCross's main-thread dispatcher when one is registered.
using System;
using MvvmCross;
using MvvmCross.Base;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action)
        {
            if (Mvx.IoCProvider.CanResolve<IMvxMainThreadDispatcher>())
                Mvx.IoCProvider.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(action, false);
            else
                action();
        }
    }
}
