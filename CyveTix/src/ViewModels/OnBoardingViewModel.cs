/*
 * Runs the onboarding walkthrough, whose texts are read from resources when the view model is
 * built. The constructor reads the shared navigation parameter, where a boolean true means the
 * screen was opened from the privacy screen; this sets IsFromPrivacy and the Skip label, while any
 * other case gets the Back label. The parameter is then cleared. Skip either closes the
 * walkthrough or, after the privacy screen, records that onboarding was seen and goes to the home
 * screen.
 */
using System.Linq;

using MvvmCross;
using MvvmCross.Commands;
using CyveTix.Helpers;

namespace CyveTix.ViewModels
{
    public class OnBoardingViewModel : RSBaseViewModel
    {
        /// <summary>
        /// The field holds the same value as IsFromPrivacy; NavigateToHome reads the field, while
        /// Skip and bindings use the property.
        /// </summary>
        public bool isFromPrivacyScreen;
        public string WalkThroughWelcomeTitle = Properties.Resources.WalkThrough_WelcomeTitle;
        public string WalkThroughWelcomeMsg = Properties.Resources.WalkThrough_WelcomeMsg;
        public string WalkThroughShareDealTitle = Properties.Resources.WalkThrough_ShareDealTitle;
        public string WalkThroughShareDealMsg1 = Properties.Resources.WalkThrough_ShareDealMsg1;
        public string WalkThroughBadgeTitle = Properties.Resources.WalkThrough_BadgeTitle;
        public string WalkThroughBadgeMsg = Properties.Resources.WalkThrough_BadgeMsg;

        public OnBoardingViewModel() : base()
        {
            var parameters = Mvx.IoCProvider.Resolve<INavigationParameter>();
            if(parameters != null)
            {
                // "Back" is the default label whenever a parameter object is resolved, and it is
                // replaced only on the privacy path.
                ActionButtonTextStr = RSCommonUtility.GetLocalizedString("Back_title");
                //This paramter comes from the Privacy Policy screen.
                bool isFromPrivacyScreen = parameters.Parameter != null ? (bool)parameters.Parameter : false;
                this.isFromPrivacyScreen = isFromPrivacyScreen;

                if (isFromPrivacyScreen)
                {
                    IsFromPrivacy = true;
                    ActionButtonTextStr = RSCommonUtility.GetLocalizedString("Skip_title");
                }
            }
            // Clears the shared parameter so the next screen does not read this flag.
            Mvx.IoCProvider.Resolve<INavigationParameter>().Parameter = null;
        }

        private bool _isFromPrivacy;
        public bool IsFromPrivacy
        {
            get
            {
                return _isFromPrivacy;
            }
            set
            {
                SetProperty(ref _isFromPrivacy, value);
            }
        }

        private string _buttonTextStr;
        public string ActionButtonTextStr
        {
            get
            {
                return _buttonTextStr;
            }
            set
            {
                SetProperty(ref _buttonTextStr, value);
            }
        }

        public IMvxCommand SkipCommand
        {
            get
            {
                return (new MvxCommand(Skip));
            }
        }

        void Skip()
        {
            // Outside the privacy flow, Skip only closes this view, leaving the onboarding-seen
            // setting unchanged.
            if (!IsFromPrivacy)
                navigationSVC.Close(this);
            else
            {
                Settings.IsLookedAtOnBoardingView = true;
                NavigateToHome();
            }
        }

        public IMvxCommand NavigateToHomeCommand
        {
            get
            {
                return (new MvxCommand(NavigateToHome));
            }
        }

        public void NavigateToHome()
        {
            // Puts true into the shared parameter before navigating, so the next view model
            // constructed can read it.
            Mvx.IoCProvider.Resolve<INavigationParameter>().Parameter = true;
            navigationSVC.Navigate<HomeViewModel>();

            // Coming from the privacy screen, this view is not closed after navigating home.
            if (!isFromPrivacyScreen)
                navigationSVC.Close(this);
        }

    }


}
