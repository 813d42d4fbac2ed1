/*
 * Loads the user's favorite deals, rewrites their start and end dates for display, sorts them by
 * distance from the device, and wraps each one in a DealDetailViewModel row. ViewAppeared runs
 * GetFavoritesDeals each time the view shows, and a static flag keeps a second load from starting
 * while one is running. Each row's favorite button calls back into
 * DealFavoriteButtonSelectedFromList, which toggles the favorite on the server and then drops rows
 * that are no longer favorite. Selecting a row hands its Deal over through INavigationParameter
 * and then navigates to the detail view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.ViewModels;
using CyveTix;
using CyveTix.Interfaces;
using CyveTix.Message;
using CyveTix.Model;
using CyveTix.Services;
using Plugin.DeviceInfo;
using Plugin.Geolocator.Abstractions;
using Xamarin.Essentials;

namespace CyveTix.ViewModels
{
public class FavoriteDealsViewModel : RSBaseViewModel
    {       
        private IFileLogService LogToFileHelper;
        /// <summary>
        /// Static, so every instance shares it. While it is true, GetFavoritesDeals skips the whole
        /// load, so an overlapping call cannot clear and refill the collections mid-load. Both the
        /// normal end of a load and the catch reset it to false.
        /// </summary>
        public static bool isTaskExecutionStarted = false;       
        /// <summary>
        /// Static and read by GetFavoritesDeals. When it is false, loads run without the busy
        /// indicator and without the 200 ms delay before it.
        /// </summary>
        public static bool ShowLoadingIndicator = true;
        int _selectedPosition;
        int _dealId;     

        /// <summary>
        /// True at the start of every load and whenever no favorite deals come back. It becomes
        /// false only once Deals holds at least one item.
        /// </summary>
        private bool _isDealCountLessThanZero;
        private string _filterDealCategoryText;
        #region Methods

        public FavoriteDealsViewModel()
        {                     
            Deals = new ObservableCollection<Deal>();
            LogToFileHelper = Mvx.IoCProvider.Resolve<IFileLogService>();
            DealViews = new ObservableCollection<DealDetailViewModel>();
        }
        public override void ViewCreated()
        {
            base.ViewCreated();            
        }

        public async override void ViewAppeared()
        {
            base.ViewAppeared();
            await GetFavoritesDeals();
        }


        public int SelectedPosition
        {
            get => _selectedPosition; set
            {
                SetProperty(ref _selectedPosition, value);
            }
        }

        public int DealId
        {
            get => _dealId; set
            {
                SetProperty(ref _dealId, value);                
            }
        }

        public bool IsDealCountLessThanZero
        {
            get => _isDealCountLessThanZero; set
            {
                SetProperty(ref _isDealCountLessThanZero, value); 
            }
        }

        private int _filterDealCategoryId = -1;

        public int FilterDealCategoryId
        {
            get => _filterDealCategoryId; set
            {
                _filterDealCategoryId = value;
                RaisePropertyChanged(() => FilterDealCategoryId);
            }
        }

        public string NoDealText
        {
            get => RSCommonUtility.GetLocalizedString("Deal_Lbl_NoRecord");
        }

        public string FilterDealCategoryText
        {
            get => _filterDealCategoryText;
            set
            {
                _filterDealCategoryText = value;
                RaisePropertyChanged(() => FilterDealCategoryText);
            }
        }

        /// <summary>
        /// Both collection backing fields are static, yet the constructor assigns new collections
        /// on every construction. The newest instance therefore replaces what any earlier instance
        /// was bound to.
        /// </summary>
        static ObservableCollection<DealDetailViewModel> _dealViews;
        public ObservableCollection<DealDetailViewModel> DealViews
        {
            get => _dealViews; set
            {
                SetProperty(ref _dealViews, value);
            }
        }

        static ObservableCollection<Deal> _deals;
        public ObservableCollection<Deal> Deals
        {
            get => _deals; set
            {
                SetProperty(ref _deals, value);              
            }
        }

        #endregion

        /// <summary>
        /// DealViews is first copied into a separate list so that rows can be removed from
        /// DealViews inside the loop without breaking the enumeration. Every row whose IsFavorite
        /// is false is dropped.
        /// </summary>
        public void FilterExistingListBasedOnFavorite()
        {
            List<DealDetailViewModel> items = new List<DealDetailViewModel>();
            items.AddRange(DealViews);
            foreach (DealDetailViewModel o in items)
            {
                if (!o.IsFavorite)
                {
                    DealViews.Remove(o);
                }
            }
            items.Clear();
        }

        Position position;
        public async Task GetFavoritesDeals()
        {
            try
            {
                Mvx.IoCProvider.Resolve <IMvxLog>().Trace("StudentFavouriteDeals - Started");
                LogToFileHelper.SaveLogData("***** StudentFavouriteDeals - Started *****", true);
                // If a load is already running, the call only writes the two start log lines and
                // returns.
                if (!isTaskExecutionStarted)
                {
                    IsDealCountLessThanZero = true;
                    isTaskExecutionStarted = true;
                    if (ShowLoadingIndicator)
                    {
                        await Task.Delay(200);
                       App.StartIndicator("");
                    }

                    Stopwatch stopWatch = new Stopwatch();
                    stopWatch.Start();
                    // The location is fetched before the lists are cleared. If it comes back null,
                    // no deal gets a distance computed.
                    position = await RSCommonUtility.GetCurrentDeviceLocation();
                    Deals.Clear();
                    DealViews.Clear();
                    DealService dservice = new DealService();
                    var response = await dservice.GetFavoriteDeals(1);                                 
                    if (response != null)
                    {
                        ObservableCollection<Deal> tempDealList = new ObservableCollection<Deal>();
                        foreach (Deal d in response)
                        {
                            // Dates are parsed with the en-US culture whatever the device culture
                            // is. They are then written back in place as the day number,
                            // GetDaySuffix for that day, and the month name and year. For day 2
                            // the text starts with "2", then the suffix for 2, then the " MMMM,
                            // yyyy" part.
                            var endDate = Convert.ToDateTime(d.EndDate, new System.Globalization.CultureInfo("en-US"));
                            d.EndDate = endDate.Day + RSCommonUtility.GetDaySuffix(endDate.Day) + endDate.ToString(" MMMM, yyyy");
                            var startDate = Convert.ToDateTime(d.StartDate, new System.Globalization.CultureInfo("en-US"));
                            d.StartDate = startDate.Day + RSCommonUtility.GetDaySuffix(startDate.Day) + startDate.ToString(" MMMM, yyyy");

                            if (position != null)
                            {
                                d.Distance = d.FetchDistance(position);
                            }
                            d.VendorAddress = d.VendorAddress;
                            tempDealList.Add(d);
                        }
                        // OrderBy is a stable sort, so deals with equal Distance keep the order
                        // the service returned them in.
                        var sorted = tempDealList.OrderBy(d => d.Distance);
                        foreach (Deal deal in sorted)
                        {
                            Deals.Add(deal);
                        }
                    }                    
                    if (Deals.Count > 0)
                    {
                        IsDealCountLessThanZero = false;
                        // Change notifications are raised for every property before any rows are
                        // added, so bindings see the new IsDealCountLessThanZero first.
                        await RaiseAllPropertiesChanged();
                        foreach (Deal d in Deals)
                        {

                            // Each row gets a callback for its favorite button. The toggle is
                            // handled here so that the list can be filtered right after it.
                            DealViews.Add(new DealDetailViewModel(d)
                            {
                                FavoriteBtnAction = async (DealDetailViewModel item) =>
                                {                                    
                                    await DealFavoriteButtonSelectedFromList(item);
                                }
                            });
                        }
                        Mvx.IoCProvider.Resolve<IMvxLog>().Trace("COUNT FOR Favorite DEALS - {0}", Deals.Count);
                    }
                    else
                    {                        
                        // The rows are cleared again in the empty case, so the view shows only the
                        // no-record state bound to IsDealCountLessThanZero.
                        DealViews.Clear();
                        IsDealCountLessThanZero = true;
                        await RaiseAllPropertiesChanged();
                    }
                    isTaskExecutionStarted = false;
                    App.StopIndicator();  
                    LogToFileHelper.SaveLogData("***** StudentFavouriteDeals - Ended *****", true);
                }
            }
            catch(Exception ex)
            {
                // Any failure stops the indicator and releases the static flag. Without the reset,
                // every later load would be skipped.
                App.StopIndicator();
                isTaskExecutionStarted = false;
                LogToFileHelper?.SaveLogData("StudentFavouriteDeals: Ended" + ex.Message, true);
            }
        }



        private async Task DealFavoriteButtonSelectedFromList(DealDetailViewModel dealDetailViewModel)
        {
            try
            {
                App.StartIndicator("");
                // The Deal stores its favorite status as an int in which 1 means favorite. The
                // request asks for the opposite of the current value, so a deal at 1 is sent
                // false.
                bool oldFavoriteValue = dealDetailViewModel.Deal.IsFavorite == 1;
                int dId = dealDetailViewModel.Deal.id;
                bool isFav = !oldFavoriteValue;
                DealService dService = new DealService();
                LogToFileHelper?.SaveLogData("DealDetailPagerViewModel: start call to method to favorite deal DealId: " + dId.ToString()
                 + "Is Favorite :" + isFav.ToString(), true);
                Deal do1 = await dService.DoFavoriteDeal(dId, isFav);

                // A null result leaves both the Deal and the row unchanged. Otherwise the int and
                // bool forms are both set from the server's answer, and the filter then removes
                // the row if it is no longer favorite.
                if (do1 != null)
                {
                    dealDetailViewModel.Deal.IsFavorite = do1.IsFavorite;
                    dealDetailViewModel.IsFavorite = do1.IsFavorite == 1;
                    FilterExistingListBasedOnFavorite();
                }
                // The indicator is stopped here on success and in the catch on failure. Exceptions
                // are swallowed without being logged.
                App.StopIndicator();
            }
            catch { App.StopIndicator(); }
        }


        #region Deal Select
        ICommand _dealSelectedCommand;
        public ICommand DealSelectedCommand
        {
            get
            {
                // The command is created on the first read and reused after that.
                _dealSelectedCommand = _dealSelectedCommand ?? new MvxCommand<DealDetailViewModel>(DealSelectedFromList);
                return _dealSelectedCommand;
            }
        }
        private void DealSelectedFromList(DealDetailViewModel dealDetailViewModel)
        {
            // The deal is handed over through the shared INavigationParameter rather than as a
            // navigation argument, so it must be set before Navigate is called.
            Mvx.IoCProvider.Resolve<INavigationParameter>().Parameter = dealDetailViewModel.Deal;
            this.navigationSVC.Navigate<DealDetailViewModel>();
        }
        #endregion
    }

}
