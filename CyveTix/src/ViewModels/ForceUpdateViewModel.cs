/*
 * Shows an update prompt. Accepting it publishes a ForceUpdateMessage for subscribers to act on;
 * declining it shows a toast and asks again.
 */
using System;
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using CyveTix.Message;
using Xamarin.Essentials;

namespace CyveTix.ViewModels
{
    public class ForceUpdateViewModel : RSBaseViewModel
    {
        public async void ShowUpdateDialog()
        {
            var response = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
            {
                Title = "New version available",
                Message = "An update to the oodles app is ready to install",
                OkText = "Install Update",
            });

            if(response)
            {
                IMvxMessenger Messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
                ForceUpdateMessage msg = new ForceUpdateMessage(this);
                Messenger.Publish(msg);
            }
            else
            {
                IUserDialogs dialogs = Mvx.IoCProvider.Resolve<IUserDialogs>();
                // This sets the shared default toast position to Bottom, while the toast below
                // overrides it for itself with Top.
                ToastConfig.DefaultPosition = ToastPosition.Bottom;
                dialogs.Toast(new ToastConfig($"Please update oodles app to use it...")
                .SetBackgroundColor(System.Drawing.Color.DodgerBlue)
                .SetMessageTextColor(System.Drawing.Color.White)
                .SetDuration(TimeSpan.FromSeconds(3))
                .SetPosition(ToastPosition.Top)
                );

                // The method calls itself again after a decline, so the prompt keeps coming back
                // until the user accepts. Because it is async void, the earlier call does not
                // await the new one.
                ShowUpdateDialog();
            }
            
            
        }
    }
}
