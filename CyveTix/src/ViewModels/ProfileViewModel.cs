/*
 * Shows the signed-in profile using the User deserialized from the cached login file, both on
 * construction and in ReloadUserDetail. Its commands confirm and perform logout and open the
 * change-password, onboarding and campus-list screens. They also hand User to the edit screen
 * through the shared INavigationParameter and upload the log file. Each command property builds a
 * new MvxAsyncCommand on every read.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.File;
using CyveTix.Helpers;
using CyveTix.Interfaces;
using CyveTix.Model;
using CyveTix.Services;
using Plugin.Contacts;
using Plugin.Contacts.Abstractions;
using Plugin.SecureStorage;

namespace CyveTix.ViewModels
{
    public class ProfileViewModel : RSBaseViewModel
    {

        public ProfileViewModel()
        {
            User = RSCommonUtility.DeserializedModelFromDisk<User>(Constants.CachedLoginViewModelPath()); 
        }

        User _user = default(User);
        public User User
        {
            get => _user;
            set => SetProperty(ref _user, value, nameof(User));
        }


        #region Commands
        public IMvxCommand LogOutCommand
        {
            get
            {
                return new MvxAsyncCommand(LogOut);
            }
        }
        /// <summary>
        /// Nothing happens unless the user confirms and the server logout returns true; only then
        /// are local credentials and cache cleared, the login screen opened and this view closed.
        /// </summary>
        async Task LogOut()
        {
            bool collect = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
            {
                Message = "Are you sure you want to log out?",
                OkText = "Yes",
                CancelText = "No"
            });

            if (collect)
            {
                UserService userSvc = new UserService();
                if (await userSvc.LogOut())
                {
                    this.Logout();
                    await navigationSVC.Navigate<LoginViewModel>();
                    await navigationSVC.Close(this);

                }
            }

        }
        public IMvxCommand ChangePasswordCommand
        {
            get
            {
                return new MvxAsyncCommand(ChangePassword);
            }
        }
        async Task ChangePassword()
        {
			await this.navigationSVC.Navigate<ChangePasswordViewModel>();
        }
        public IMvxCommand EditProfileCommand
        {
            get
            {
                return new MvxAsyncCommand(EditProfile);
            }
        }
        async Task EditProfile()
        {
            // Must be set before navigating, because ProfileEditViewModel's constructor reads this
            // parameter and then clears it.
            Mvx.IoCProvider.Resolve<INavigationParameter>().Parameter =  User;
			await this.navigationSVC.Navigate<ProfileEditViewModel>();
        }
        public IMvxCommand ChooseCampusCommand
        {
            get
            {
                return new MvxAsyncCommand(ChooseCampus);
            }
        }
        /// <summary>
        /// Opens the campus list only when the user's CampusId matches a campus in the university
        /// list; with no User, an empty list or no match it does nothing after hiding the
        /// indicator.
        /// </summary>
        async Task ChooseCampus()
        {
            App.StartIndicator("");
            var universities = new System.Collections.Generic.List<University>();
            // The cached university list is preferred; the network is used only when the cache or
            // its response is missing, and a successful fetch is written back so the next call can
            // use the cache.
            var cachedCampuses = RSCommonUtility.DeserializedModelFromDisk<RootUniversityObject>(Constants.CachedUniversitiesViewModelPath());
            if (cachedCampuses != null && cachedCampuses.response != null)
            {
                universities = cachedCampuses.response.universities;
            }
            else
            {
                CampusService svc = new CampusService();
                var campuses = await svc.GetUniversitiesWithCampus();
                if (campuses != null && campuses.response != null)
                {
                    foreach (var campus in campuses.response.universities)
                    {
                        universities.Add(campus);
                    }
                    RSCommonUtility.SerializeModelOnDisk(campuses, Constants.CachedUniversitiesViewModelPath());
                }


            }
            App.StopIndicator();
            if (User != null)
            {
                foreach (var university in universities)
                {
                    bool result = false;
                    foreach (var campus1 in university.Campuses)
                    {
                        // Ids are compared as text, so a campus id of 42 matches a CampusId of
                        // "42".
                        if (campus1.id.ToString().Equals(User.CampusId))
                        {
                            result = true;
                            break;
                        }
                    }
                    if (result)
                    {
						await this.navigationSVC.Navigate<CampusListViewModel>();
                        // Stops after the first matching university, so the list is opened at most
                        // once.
                        break;
                    }
                }
            }
        }
        public IMvxCommand WalkThroughCommand
        {
            get
            {
                return new MvxAsyncCommand(WalkThrough);
            }
        }
        async Task WalkThrough()
        {
            // Replaces whatever was left in the shared parameter with false before onboarding
            // opens.
            Mvx.IoCProvider.Resolve<INavigationParameter>().Parameter = false;
            await navigationSVC.Navigate<OnBoardingViewModel>();
        }
        #endregion

        //This function will reload the locally stored user's data for this profile view 
        public void ReloadUserDetail()
        {
            // Going through the setter raises the change notification, so bound views refresh.
            User = (RSCommonUtility.DeserializedModelFromDisk<User>(Constants.CachedLoginViewModelPath()));
        }

        //this function will let the user upload his log file for troubleshooting
        public IMvxCommand ShowSupportAlertCommand
        {
			get
            {
                return new MvxAsyncCommand(showSupportAlert);
            }
        }
        //this function will let the user upload his log file for troubleshooting
        public async Task showSupportAlert()
        {
                // The indicator brackets the upload of the file at the path the log service
                // reports.
                App.StartIndicator("");
                await UserService.UploadDataAsync(Mvx.IoCProvider.Resolve<IFileLogService>().GetFilePath());
                App.StopIndicator();

        }
    }
}
