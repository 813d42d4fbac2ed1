/*
 * Shows localized privacy text and, on agreement, marks the user read from the cached login path
 * as having accepted the policy, saves it back to that path and sets it as App.User. It then sets
 * a shared navigation parameter, opens the campus list and closes itself.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using CyveTix.Model;
using CyveTix.ViewModels;

namespace CyveTix.ViewModels
{
    public class PrivacyViewModel : RSBaseViewModel
    {
        User User;
        public PrivacyViewModel()
        {
            User = RSCommonUtility.DeserializedModelFromDisk<User>(Constants.CachedLoginViewModelPath());
        }

        public string AgreeBtnText
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("Privacy_Btn_Agree");
            }
        }

        public string PrivacyStatement
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("Privacy_Statement");
            }
        }

        public IMvxCommand AgreeClickCommand
        {
            get { return new MvxAsyncCommand(AgreeClick); }
        }
        private async Task AgreeClick()
        {
            // When no cached user was loaded, nothing is saved, but navigation still proceeds.
            if (User != null)
            {
                User.AcceptPrivacyPolicy = true;
                App.User = User;
                RSCommonUtility.SerializeModelOnDisk<User>(User, Constants.CachedLoginViewModelPath());
            }
            // Set before navigating, so the resolved parameter holds true when the campus list
            // opens.
            Mvx.IoCProvider.Resolve<INavigationParameter>().Parameter = true;
            await navigationSVC.Navigate<CampusListViewModel>();
            await navigationSVC.Close(this);


        }
    }
}
