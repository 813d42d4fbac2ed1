/*
 * Wraps one Deal as a pager page or detail screen. It exposes localized labels, banner and logo
 * URLs, and a favorite flag that is kept in step with the deal. Work such as toggling a favorite
 * or closing the pager is passed back through the FavoriteBtnAction and Action callbacks that the
 * owner sets. Built with a deal directly, or without one, in which case it reads the deal from the
 * shared navigation parameter.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.File;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using CyveTix.Message;
using CyveTix.Model;
using CyveTix.Services;

namespace CyveTix.ViewModels
{
    public class DealDetailViewModel : RSBaseViewModel
    {
        #region "Private Variables"

        private Deal _deal;
        private bool _isFavorite;

        #endregion

        #region "Public Observable Variables"

        /// <summary>
        /// The setter reads value.IsFavorite before storing, so assigning null throws; IsFavorite
        /// becomes true only when the deal's value is 1.
        /// </summary>
        public Deal Deal
        {
            set
            {
                IsFavorite = value.IsFavorite == 1;
                SetProperty(ref _deal, value);
            }

            get
            {
                return _deal;
            }
        }

        public bool IsFavorite
        {
            set
            {
                SetProperty(ref _isFavorite, value);
            }

            get
            {
                return _isFavorite;
            }
        }

        /// <summary>
        /// A plain public field with no change notification.
        /// </summary>
        public bool IsFavoriteFeature;

        /// <summary>
        /// Set by the owner; the favorite command calls it with this page, and it does nothing when
        /// left null.
        /// </summary>
        public Action<DealDetailViewModel> FavoriteBtnAction { get; set; }

        /// <summary>
        /// Set by the pager to close itself.
        /// </summary>
        public Action<DealDetailViewModel> Action { get; set; }
        #endregion

        #region "Constructor"

        /// <summary>
        /// Takes the deal from the shared navigation parameter only when it holds a Deal; otherwise
        /// Deal stays null and BannerUrl and LogoUrl return empty strings.
        /// </summary>
        public DealDetailViewModel() : base()
        {
            var navParam = Mvx.IoCProvider.Resolve<INavigationParameter>();
            if (navParam.Parameter != null && navParam.Parameter is Deal)
            {
                Deal = (Deal)navParam.Parameter;
            }
        }

        /// <summary>
        /// Used by the pager, which builds one page per loaded deal.
        /// </summary>
        public DealDetailViewModel(Deal deal)
            : base()
        {
            Deal = deal;
        }

        #endregion

        #region "Helper Methods"

        public string RedeemDealText
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("Deal_Lbl_Redeem");
            }
        }

        public string ShareScorcherDealText
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("ShareForScorcher_title");
            }
        }

        public string InviteScorcherDealText
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("InviteForScorcher_Title");
            }
        }

        public string RedeemConditionText
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("Alert_Text_For_RedeemCondition");
            }
        }

        public string RedeemConditionText_iOS
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("Alert_Text_For_RedeemCondition_iOS");
            }
        }

        public string GetHotTierText
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("Get_Hot_Tier_title");                
            }
        }

        /// <summary>
        /// Empty when no deal is set, so bindings never read through a null deal.
        /// </summary>
        public string BannerUrl
        {
            get
            {
                if (Deal == null)
                {
                    return string.Empty;
                }
                return Deal.BannerImageURL;
            }
        }

        public string LogoUrl
        {
            get
            {
                if (Deal == null)
                {
                    return string.Empty;
                }
                return Deal.BusinessLogo;
            }
        }

        /// <summary>
        /// Fetches a fresh copy from DealService; it does not change Deal.
        /// </summary>
        public async Task<Deal> GetDealByDealIdAsync(int DealId)
        {
            DealService Service = new DealService();
            var result = await Service.GetDealDetail(DealId);
            return result;
        }

        public IMvxCommand WalkThroughCommand
        {
            get
            {
                return new MvxCommand(WalkThrough);
            }
        }

        private void WalkThrough()
        {
            Mvx.Resolve<INavigationParameter>().Parameter = false;
            navigationSVC.Navigate<OnBoardingViewModel>();
        }

        #endregion
        #region DealFavoriteBtnSelectedCommand

        ICommand _dealFavoriteBtnSelectedCommand;
        public ICommand DealFavoriteBtnSelectedCommand
        {
            get
            {
                // The command parameter is ignored; the handler always passes this page to
                // FavoriteBtnAction.
                _dealFavoriteBtnSelectedCommand = _dealFavoriteBtnSelectedCommand ?? new MvxCommand<DealDetailViewModel>(DealFavoriteButtonSelectedFromList);
                return _dealFavoriteBtnSelectedCommand;
            }
        }

        private void DealFavoriteButtonSelectedFromList(DealDetailViewModel dealDetailViewModel)
        {
            FavoriteBtnAction?.Invoke(this);
        }

        #endregion
    }
}
