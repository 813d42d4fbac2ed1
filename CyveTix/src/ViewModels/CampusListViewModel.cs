/*
 * Lets the user pick a campus of the first university returned by the campus service, and saves
 * that choice. The constructor reads a boolean navigation parameter into IsFromPrivacy, loads the
 * cached user from disk and then clears the parameter. ViewCreated fetches the universities,
 * caches them, marks the user's stored campus as selected and publishes a CampusSetMessage with
 * the selected id. Tapping a campus moves the selection flag. Done sends the chosen id to the
 * service, updates the cached and app-wide user, sends push and tag data, then navigates onward
 * depending on IsFromPrivacy.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.ObjectModel;
using CyveTix.Model;
using CyveTix.Services;
using MvvmCross.Navigation;
using MvvmCross.Core;
using CyveTix.Message;
using CyveTix.Interfaces;
using CyveTix.Properties;
using CyveTix.Helpers;
using MvvmCross.Base;
using System.Xml.Serialization;
using MvvmCross.Commands;
using MvvmCross.Plugin.File;
using MvvmCross.Plugin.Messenger;
using System.Collections.Concurrent;
using System.Net.Http;

namespace CyveTix.ViewModels
{
    public class CampusListViewModel : RSBaseViewModel
    {
        /// <summary>
        /// Cached user loaded in the constructor; SetCampusSelected updates its campus fields and
        /// writes it back to the same disk path.
        /// </summary>
        User currentUser;

        private bool _isFromPrivacy;
        public bool IsFromPrivacy 
        {
            get { return _isFromPrivacy; }
            set
            {
                SetProperty(ref _isFromPrivacy, value);
            }
        }


        private bool _isFromHome;
        public bool IsFromHome
        {
            get { return _isFromHome; }
            set
            {
                SetProperty(ref _isFromHome, value);
            }
        }

        private ObservableCollection<University> _universities;

        private University _univ;
        public string Header_Lbl_ChooseCity = Resources.Header_Lbl_ChooseCity;

        public string Header_Lbl_SelectCity = Resources.Header_Lbl_SelectCity;

        #region Constructors

        public CampusListViewModel()
        {
            INavigationParameter param = MvvmCross.Mvx.IoCProvider.Resolve<INavigationParameter>();
            if (param!=null) {
                // Only a boxed bool is accepted; any other value, such as the string "true", gives
                // false.
                this.IsFromPrivacy = (param.Parameter!=null && param.Parameter is Boolean) ? (bool)param.Parameter :false;
            }
            else {
                this.IsFromPrivacy = false;
            }

            currentUser = RSCommonUtility.DeserializedModelFromDisk<User>(Constants.CachedLoginViewModelPath());
            Universities = new ObservableCollection<University>();
            var viewmodelValueStore = MvvmCross.Mvx.IoCProvider.Resolve<INavigationParameter>();
            // Resets the parameter after it has been read, so the value is used once per
            // navigation.
            viewmodelValueStore.Parameter = null;
        }

        #endregion Constructors

        #region life cycle methods

        /// <summary>
        /// The base ViewCreated runs only after the universities have loaded and the stored
        /// selection has been restored.
        /// </summary>
        public async override void ViewCreated()
        {
            
            await GetUniversitiesWithCampus();
            
            base.ViewCreated();
        }

        /// <summary>
        /// -1 means no campus is chosen; SetCampusSelected checks for it before calling the
        /// service.
        /// </summary>
        private int _selectedCampusId = -1;

        #endregion life cycle methods

        #region Other Implementations

        /// <summary>
        /// Only the first university in the response is used. When the response is null,
        /// Universities is not cleared and University keeps its earlier value, so the campus loop
        /// below runs on whatever was there before.
        /// </summary>
        public async Task GetUniversitiesWithCampus()
        {
            App.StartIndicator("");

            CampusService campusSVC = new CampusService();
            RootUniversityObject universities = await campusSVC.GetUniversitiesWithCampus();
            if (universities != null && universities.response != null)
            {
                Universities.Clear();
                // The whole response is cached to disk before the first university is picked.
                RSCommonUtility.SerializeModelOnDisk(universities, Constants.CachedUniversitiesViewModelPath());

                if (universities.response.universities != null && universities.response.universities.Count > 0)
                {
                    University = universities.response.universities[0];
                }
            }

            if (University != null && University.Campuses.Count > 0)
            {
                foreach (Campus campObj in University.Campuses)
                {
                    // A campus is marked selected only when its id, as a string, equals the user's
                    // stored CampusId. For example, CampusId "12" selects the campus with id 12
                    // and clears all others; an empty CampusId clears every campus.
                    if (!String.IsNullOrEmpty(currentUser.CampusId))
                    {
                        if (currentUser.CampusId.Equals(campObj.id.ToString()))
                        {
                            SelectedCampusId = campObj.id;
                            campObj.IsSelected = true;
                        }
                        else
                        {
                            campObj.IsSelected = false;
                        }
                    }
                    else
                    {
                        campObj.IsSelected = false;
                    }
                }
            }

            var _messenger = MvvmCross.Mvx.IoCProvider.Resolve<IMvxMessenger>();
            // Published even when nothing matched, in which case the message carries the current
            // SelectedCampusId, -1 on first load.
            var campusSetMessage = new CampusSetMessage(this, SelectedCampusId);
            _messenger.Publish(campusSetMessage);


            App.StopIndicator();
        }

        public ObservableCollection<University> Universities { get { return _universities; } set { SetProperty(ref _universities, value); } }

        public University University
        {
            get { return _univ; }
            set { SetProperty(ref _univ, value); }
        }

        public int SelectedCampusId
        {
            get { return _selectedCampusId; }
            set { SetProperty(ref _selectedCampusId, value); }
        }

        #endregion Other Implementations

        #region Resources
        public string NoRecordText
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("Campus_Lbl_NoRecord");
            }
        }
        #endregion Resources

        #region ICommand

        public IMvxCommand DoneClickCommand
        {
            // A new command is created on each read, unlike CampusClickCommand, which is created
            // once and reused.
            get { return new MvxAsyncCommand(SetCampusSelected); }
        }

        public IMvxCommand NavigateBackClickCommand
        {
            get { return new MvxAsyncCommand(NavigateBack); }
        }

        public IMvxCommand _campusClickCommand;
        public IMvxCommand CampusClickCommand
        {
            get
            {
                return _campusClickCommand ?? (_campusClickCommand = new MvxCommand<Campus>(this.OnCampusSelected));
            }
        }

        /// <summary>
        /// Keeps a single selection by comparing ids: the tapped campus gets IsSelected and every
        /// other campus of University is cleared.
        /// </summary>
        private void OnCampusSelected(Campus objSelected)
        {
            foreach (Campus campus in University.Campuses)
                {
                    campus.IsSelected = (campus.id == objSelected.id);
                }
            
            SelectedCampusId = objSelected.id;
        }

        #endregion ICommand

        #region Private Methods
        /// <summary>
        /// The first campus with IsSelected wins. If none is flagged, SelectedCampusId keeps its
        /// earlier value, and -1 leads to the toast below.
        /// </summary>
        private async Task SetCampusSelected()
        {
            if (University != null && University.Campuses != null && University.Campuses.Count > 0)
            {
                foreach (Campus objCampus in University.Campuses)
                {
                    if (objCampus.IsSelected)
                    {
                        SelectedCampusId = objCampus.id;
                        break;
                    }
                }

                if (SelectedCampusId != -1)
                {
                    App.StartIndicator("");
                    CampusService campusSVC = new CampusService();
                    var result = await campusSVC.SelectCampus(SelectedCampusId);
                    // If the service call fails, the user stays on this screen and nothing is
                    // saved.
                    if (result)
                    {
                        currentUser.CampusId = SelectedCampusId.ToString();

                        // CampusName is looked up by id and is left unchanged if no campus
                        // matches.
                        foreach (Campus campus in University.Campuses)
                        {
                            if (SelectedCampusId == campus.id)
                            {
                                currentUser.CampusName = campus.Name;
                                break;
                            }
                        }

                        // Keeps the app-wide user in step with the cached one.
                        App.User.CampusId = currentUser.CampusId;
                        App.User.CampusName = currentUser.CampusName;

                        string deviceToken = Settings.DevicePushToken;
                        await SendPushToken(deviceToken);

                        MvvmCross.Mvx.IoCProvider.Resolve<IOneSignalService>().AddTagsForCampus(SelectedCampusId.ToString());

                        // The user is written to disk last, after the push token and campus tags
                        // have been sent.
                        RSCommonUtility.SerializeModelOnDisk(currentUser, Constants.CachedLoginViewModelPath());
                    }
                    else
                    {
                        App.StopIndicator();
                        return;
                    }

                    // In the privacy flow, the indicator is stopped first so the location alert
                    // can show, and then true is passed to the onboarding screen through the
                    // shared navigation parameter.
                    if (IsFromPrivacy) {
                        App.StopIndicator();

                        await RSCommonUtility.ShowLocationPermissionAlert(null);

                        INavigationParameter param = MvvmCross.Mvx.IoCProvider.Resolve<INavigationParameter>();
                        param.Parameter = true;

                        await navigationSVC.Navigate<OnBoardingViewModel>();
                    }
                    else {
                        await navigationSVC.Navigate<HomeViewModel>();
                    }
                    
                    // In both branches this screen is closed only after the next one has been
                    // opened.
                    await navigationSVC.Close(this);

                    App.StopIndicator();
                }
                else
                {
                    MvvmCross.Mvx.IoCProvider.Resolve<IToastService>().ShowToast("Please select town");
                }
            }
        }


        /// <summary>
        /// In the privacy flow this only closes the screen; otherwise the home screen is opened
        /// first.
        /// </summary>
        private async Task NavigateBack()
        {
            if (!IsFromPrivacy)
            {
                await navigationSVC.Navigate<HomeViewModel>();
            }
            await navigationSVC.Close(this);
        }
        #endregion Private Methods
    }
}
