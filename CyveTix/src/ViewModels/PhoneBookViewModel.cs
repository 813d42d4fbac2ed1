/*
 * Lets the member pick phone contacts to share a deal with, then sends that choice to the deal
 * service. The constructor takes the Deal from the navigation parameter and sets how many contacts
 * are required. ViewCreated asks for the contacts permission, loads the device contacts into
 * DerivedContacts, copies them into SearchResult and builds the in-memory search service from a
 * snapshot of them. Typing into SearchBoxText runs a debounced search that refills SearchResult,
 * while row taps and typed-in numbers toggle entries in SelectedContacts. UpdateContactCount
 * measures SelectedContacts against the required number, and DoDoneCommand posts the selection and
 * publishes the badge messages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using CyveTix;
using CyveTix.Helpers;
using CyveTix.Interfaces;
using CyveTix.Message;
using CyveTix.Model;
using CyveTix.Services;
using Plugin.Contacts;
using Plugin.Contacts.Abstractions;
using Plugin.DeviceInfo;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using static CyveTix.Model.PhoneBookContact;


namespace CyveTix.ViewModels
{
    public class PhoneBookViewModel : RSBaseViewModel
    {
        /// <summary>
        /// Wait in milliseconds, used both before the address book is read and as the debounce
        /// delay of the local search.
        /// </summary>
        public const int MinimumSearchIntervalMiliseconds = 500;
        public System.Action actionHideMenuitem;
        public System.Action actionrefGroup;
        /// <summary>
        /// Number of contacts a share needs, taken from the deal's NoShareBadges;
        /// UpdateContactCount compares the selection with it.
        /// </summary>
        private int CRITERIA_NUMBER;
        /// <summary>
        /// Every contact row loaded from the device, plus ad hoc numbers typed by the member;
        /// SearchResult shows either a filtered or a full copy of it.
        /// </summary>
        public ObservableCollection<PhoneBookContact> DerivedContacts { get; set; }
        public List<PhoneBookContact> SelectedGroup;
        public ObservableCollection<PhoneBookContact> SelectedContacts { get; set; }
        public MvxObservableCollection<PhoneBookContact> SearchResult { get; set; }
        public ObservableCollection<PhoneBookContact> GroupResult { get; set; }
        private MemoryDirectoryService<PhoneBookContact> _services;
        private Search _search;
        public Deal Deal;

        IFileLogService LogToFileHelper;

        public PhoneBookViewModel()
        {
            var param = Mvx.IoCProvider.Resolve<INavigationParameter>();
            if (param != null)
                Deal = param.Parameter as Deal;
            // Deal is read here without a check, so the navigation parameter must carry a Deal
            // when this view model is built.
            CRITERIA_NUMBER = Deal.NoShareBadges;
            selectedContactCount = Deal.NoShareBadges;
            // The parameter is cleared so a later screen does not pick up this deal;
            // DoInitialization reads the same parameter again later and only uses it if it then
            // holds a Type.
            Mvx.IoCProvider.Resolve<INavigationParameter>().Parameter = null;
            LogToFileHelper = Mvx.IoCProvider.Resolve<IFileLogService>();
            SelectedGroup = new List<PhoneBookContact>();
            DerivedContacts = new ObservableCollection<PhoneBookContact>();
            SelectedContacts = new ObservableCollection<PhoneBookContact>();
            _search = new Search("", PhoneBookContact.SearchableProperties());
        }
        public override async void ViewCreated()
        {
            base.ViewCreated();
            LogToFileHelper.SaveLogData("***** phonebook started *****", true);
            // The contacts message is published only after initialization has finished, whether or
            // not the permission was granted.
            await DoInitialization();
            IMvxMessenger phonebookeligibilitymessenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            var phonebookcontactsmessage = new ContactLoadingCompletedMessage(this);
            phonebookeligibilitymessenger.Publish(phonebookcontactsmessage);
            LogToFileHelper.SaveLogData("***** phonebook Ended *****", true);
        }
        public async Task DoInitialization()
        {

            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Contacts);
            if (status != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Contacts);
                // The request returns a map of results; status keeps its checked value when the
                // map has no Contacts entry.
                if (results.ContainsKey(Permission.Contacts))
                    status = results[Permission.Contacts];
            }

            // Only Denied shows the settings prompt; any other status that is not Granted loads no
            // contacts and shows nothing.
            if (status == PermissionStatus.Denied)
            {
                // The prompt is not awaited, so DoInitialization returns while it is still open;
                // the settings button opens the app settings and the cancel button closes this
                // screen.
                RSCommonUtility.DisplayAlertWithActionAsync(RSCommonUtility.GetLocalizedString("ContactPermission_Message"), RSCommonUtility.GetLocalizedString("ContactPermission_Title"),
                 RSCommonUtility.GetLocalizedString("Cancel_title"), RSCommonUtility.GetLocalizedString("GoToSettings_Title"), (obj) =>
                  {
                      if (obj)
                      {
                          CrossPermissions.Current.OpenAppSettings();
                      }
                      else
                      {
                          navigationSVC.Close(this);
                      }
                  });
            }
            else if (status == PermissionStatus.Granted)
            {
                App.StartIndicator("");
                await GetAllContacts();
                GroupResult = new ObservableCollection<PhoneBookContact>();
                SearchResult = new MvxObservableCollection<PhoneBookContact>();
                foreach (PhoneBookContact item in DerivedContacts)
                {
                    SearchResult.Add(item);
                }
               await RaiseAllPropertiesChanged();
                App.StopIndicator();
                // The search service gets the list made by ToList, so contacts inserted into
                // DerivedContacts later are not in it; DoLocalSearchCommand matches those
                // separately.
                _services = new MemoryDirectoryService<PhoneBookContact>(DerivedContacts.ToList());
                INavigationParameter navigationParam = Mvx.IoCProvider.Resolve<INavigationParameter>();
                if (navigationParam.Parameter is Type)
                {
                    ParentClassType = (navigationParam.Parameter as Type);
                }
                Mvx.IoCProvider.Resolve<INavigationParameter>().Parameter = null;
            }
        }

        public String searchPlaceHolder
        {
            get
            {
                return RSCommonUtility.GetLocalizedString("phonebook_label_searchcontact");
            }
        }
        public string TxtScreenTitle
        {
            get
            {
                return "phonebook_label_title";
            }
        }

        public string SearchBoxText
        {
            get
            {
                return _searchBoxText;
            }
            set
            {
                _searchBoxText = value;
                this._search.SearchTerm = _searchBoxText;
                // An empty text restores the full list at once; any other text starts the
                // debounced search, which cancels a search that is still waiting.
                if (value.Length == 0)
                {
                    OnClearanceOfText();
                }
                else
                {
                    LocalSearchCommand.Execute(null);
                }
                RaisePropertyChanged(() => SearchBoxText);
            }
        }
        public string _searchBoxText;

        public bool IsMenuVisible
        {
            get
            {
                return _isMenuVisible;
            }
            set
            {
                _isMenuVisible = value;
                RaisePropertyChanged(() => IsMenuVisible);
            }
        }
        public bool _isMenuVisible;

        /// <summary>
        /// How many more contacts must still be chosen; it starts at the required number and
        /// UpdateContactCount sets it to the number still missing while the selection is short.
        /// </summary>
        public int selectedContactCount
        {
            get
            {
                return _selectedContactCount;
            }
            set
            {
                _selectedContactCount = value;
                RaisePropertyChanged(() => selectedContactCount);
            }
        }
        public int _selectedContactCount;

        private void OnClearanceOfText()
        {
            SearchResult.Clear();
            SearchResult.AddRange(DerivedContacts);
        }

        private async Task GetAllContacts()
        {
            await Task.Delay(PhoneBookViewModel.MinimumSearchIntervalMiliseconds);
            LogToFileHelper.SaveLogData("***** Getting Contact Data *****", true);
            // Contacts are read unaggregated, and only those with a first or last name and at
            // least one phone number are kept, sorted by display name.
            CrossContacts.Current.PreferContactAggregation = false;
            List<Contact> Contacts = CrossContacts.Current.Contacts.ToList().Where(contact => (
                        (!string.IsNullOrWhiteSpace(contact.LastName) || !string.IsNullOrWhiteSpace(contact.FirstName))
                        && contact.Phones.Count > 0
                )
            ).ToList();
            Contacts.Sort((x, y) => x.DisplayName.CompareTo(y.DisplayName));

            foreach (Contact contact in Contacts)
            {

                ObservableCollection<PhoneBookContact> emailStatusList = new ObservableCollection<PhoneBookContact>();

                foreach (Phone phone in contact.Phones)
                {
                    // A phone is skipped when another phone of the same contact has the same
                    // digits, e.g. 555-0100 and (555) 0100 both reduce to 5550100. Numbers are
                    // compared within one contact only, so two contacts sharing a number each keep
                    // their own row.
                    if (emailStatusList.FirstOrDefault(c => Regex.Replace(c.PhoneOrEmailValue, "[^0-9]+", "") == Regex.Replace(phone.Number, "[^0-9]+", "")) == null)
                    {
                        emailStatusList.Add(new PhoneBookContact()
                        {
                            Name = contact.DisplayName,
                            PhoneOrEmailValue = phone.Number,
                            Type = ContactType.PhoneContact
                        });
                    }
                }
                foreach (var item in emailStatusList)
                {
                    DerivedContacts.Add(item);
                }
            }
            LogToFileHelper.SaveLogData("***** Getting Contact Data Ended*****", true);
        }

        public Type ParentClassType { get; set; }

        public ICommand RowSelectedCommand
        {
            get
            {
                _rowSelectedCommand = _rowSelectedCommand ?? new MvxCommand<PhoneBookContact>(DoRowSelectedCommand);
                return _rowSelectedCommand;
            }
        }
        ICommand _rowSelectedCommand;

        /// <summary>
        /// Toggles a row in SelectedContacts. Before the lookup, a phone contact's own value is
        /// rewritten to digits only, e.g. +1 555-0100 becomes 15550100, so selected phone entries
        /// hold digits and later comparisons strip only the other side.
        /// </summary>
        public void DoRowSelectedCommand(PhoneBookContact selectedContact)
        {
            if (selectedContact.Type == ContactType.PhoneContact)
            {
                selectedContact.PhoneOrEmailValue = Regex.Replace(selectedContact.PhoneOrEmailValue, "[^0-9]+", "");
            }
            // A match means the number is already selected, so the stored entry is removed and the
            // row unmarked; otherwise the row is marked and added.
            var existingItem = this.SelectedContacts.FirstOrDefault(contact => Regex.Replace(contact.PhoneOrEmailValue, "[^0-9]+", "") == selectedContact.PhoneOrEmailValue);
            if (existingItem != null)
            {
                selectedContact.IsSelected = false;
                this.SelectedContacts.Remove(existingItem);
            }
            else
            {
                selectedContact.IsSelected = true;
                this.SelectedContacts.Add(selectedContact);
            }
            UpdateContactCount(SelectedContacts.Count());
            RaiseAllPropertiesChanged();
        }


        public ICommand GroupSelectedCommand
        {
            get
            {
                _groupSelectedCommand = _groupSelectedCommand ?? new MvxCommand<PhoneBookContact>(DoGroupSelectedCommand);
                return _groupSelectedCommand;
            }
        }

        ICommand _groupSelectedCommand;
        /// <summary>
        /// Keeps SelectedGroup by id: an unselected contact is removed by reference, and a selected
        /// one is added when no entry has its id, otherwise that entry is removed. actionrefGroup
        /// is called without a null check, so the view must set it before this command runs.
        /// </summary>
        public void DoGroupSelectedCommand(PhoneBookContact selectedContact)
        {
            if (!selectedContact.IsSelected)
            {
                SelectedGroup.Remove(selectedContact);
            }
            else
            {
                var exsitingGroup = this.SelectedGroup.FirstOrDefault(grp => grp.id == selectedContact.id);
                if (exsitingGroup == null)
                    SelectedGroup.Add(selectedContact);
                else
                    SelectedGroup.Remove(exsitingGroup);
            }
            actionrefGroup();
        }



        /// <summary>
        /// The menu shows once the selection reaches the required number, since count &gt;
        /// CRITERIA_NUMBER - 1 means count &gt;= CRITERIA_NUMBER. With 3 required, two selections
        /// set selectedContactCount to 1 and hide the menu; a third shows the menu and leaves the
        /// count at 1.
        /// </summary>
        public void UpdateContactCount(int Totalcount)
        {
            if (Totalcount > CRITERIA_NUMBER - 1)
            {
                IsMenuVisible = true;
            }
            else
            {
                selectedContactCount = CRITERIA_NUMBER - Totalcount;
                IsMenuVisible = false;
            }

            // actionHideMenuitem lets the view refresh its menu after every change of the
            // selection.
            actionHideMenuitem?.Invoke();
        }

        /// <summary>
        /// A new command is built on every read of this property.
        /// </summary>
        public IMvxCommand DoneCommand
        {
            get
            {
                return new MvxAsyncCommand(DoDoneCommand);
            }
        }

        /// <summary>
        /// Shares the deal with the selected contacts; an empty selection only shows the criteria
        /// alert.
        /// </summary>
        private async Task DoDoneCommand()
        {
            if (SelectedContacts.Count() > 0)
            {
                LogToFileHelper?.SaveLogData("PhoneBookViewModel: Start done method execution show loading indicator", true);
                try
                {
                    // On Android the IsServiceCallFinished key is false while the request runs and
                    // is set back to true after it, also when it throws.
                    if (CrossDeviceInfo.Current.Platform.ToString().Equals("Android"))
                    {
                        Mvx.IoCProvider.Resolve<IInternalStorage>().SaveValueForKey("IsServiceCallFinished", false);
                    }
                    DealService dealService = new DealService();

                    // Values are joined with commas and the trailing comma is trimmed, e.g. two
                    // phone rows give 15550100,15550101.
                    string selectedContactStr = "";
                    foreach (PhoneBookContact contact in SelectedContacts)
                    {
                        selectedContactStr = selectedContactStr + contact.PhoneOrEmailValue + ",";
                    }
                    selectedContactStr = selectedContactStr.TrimEnd(',');
                    // The request passes the deal id, the number of contacts, the joined values
                    // and the fixed textsms argument.
                    var rs = await dealService.ShareDeal(Deal.id, SelectedContacts.Count(), selectedContactStr, "textsms");
                    if (rs != null)
                    {

                        // A badge id in the response raises both counters by one, in App.User and
                        // in the cached user file, so the stored login keeps the same totals.
                        if (rs.badgeId != null)
                        {
                            if (CrossDeviceInfo.Current.Platform.ToString().Equals("Android"))
                            {
                                Mvx.IoCProvider.Resolve<IInternalStorage>().SaveValueForKey("BadgeWonViewToBeShownPendingForDealId", Deal.id.ToString());
                            }

                            App.User.TotBadgeCount = App.User.TotBadgeCount + 1;
                            App.User.RedeemPendingBadgeCount = App.User.RedeemPendingBadgeCount + 1;
                            User cachedUser = RSCommonUtility.DeserializedModelFromDisk<User>(Constants.CachedLoginViewModelPath());
                            cachedUser.TotBadgeCount = App.User.TotBadgeCount;
                            cachedUser.RedeemPendingBadgeCount = App.User.RedeemPendingBadgeCount;
                            RSCommonUtility.SerializeModelOnDisk<User>(cachedUser, Constants.CachedLoginViewModelPath());
                        }

                        LogToFileHelper?.SaveLogData("PhoneBookViewModel: publish message to update badge indicator over tab icon", true);

                        IMvxMessenger phonebookeligibilitymessenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
                        var phonebookeligibilitymessage = new BadgeUpdateMessage(this, App.User.RedeemPendingBadgeCount,
                            rs.badgeId != null, Deal, false);
                        phonebookeligibilitymessenger.Publish(phonebookeligibilitymessage);

                        // The badge id, or 0 when none came back, goes out to BadgeOnShareDeal
                        // listeners.
                        var badgeOnShareMessage = new BadgeOnShareDeal(this, rs.badgeId ?? 0);
                        phonebookeligibilitymessenger.Publish(badgeOnShareMessage);

                    }
                    if (CrossDeviceInfo.Current.Platform.ToString().Equals("Android"))
                    {
                        Mvx.IoCProvider.Resolve<IInternalStorage>().SaveValueForKey("IsServiceCallFinished", true);
                    }
                }
                catch (Exception)
                {
                    // Any failure is swallowed after the Android flag is reset, so the member sees
                    // no error from here.
                    if (CrossDeviceInfo.Current.Platform.ToString().Equals("Android"))
                    {
                        Mvx.IoCProvider.Resolve<IInternalStorage>().SaveValueForKey("IsServiceCallFinished", true);
                    }
                }
            }
            else
            {
                RSCommonUtility.DisplayAlert(RSCommonUtility.GetLocalizedString("criteria_msg"), "Error", "ok");
            }
        }

        public ICommand LocalSearchCommand
        {
            get
            {
                _localSearchCommand = _localSearchCommand ?? new MvxAsyncCommand(DoLocalSearchCommand);
                return _localSearchCommand;
            }
        }

        ICommand _localSearchCommand;

        /// <summary>
        /// Debounced search: each run cancels the previous token source, so of several quick
        /// keystrokes only the last survives its 500 ms wait. The cancelled waits end in
        /// OperationCanceledException, which is caught and ignored.
        /// </summary>
        private async Task DoLocalSearchCommand()
        {
            // Nothing is searched before the contacts are loaded.
            if (DerivedContacts == null || DerivedContacts.Count == 0)
            {
                return;
            }

            if (lastCancelSource != null)
            {
                lastCancelSource.Cancel();
            }
            lastCancelSource = new System.Threading.CancellationTokenSource();
            var cancellationToken = lastCancelSource.Token;
            try
            {
                await Task.Delay(PhoneBookViewModel.MinimumSearchIntervalMiliseconds, cancellationToken);

                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // The service search runs off the calling thread, matches the filter on Name and
                // returns at most 200 contacts.
                var searchRes = await ((Task.Run(() =>
                        _services.SearchAsync(_search.Filter, 200, cancellationToken, "Name"))));
                // Ad hoc numbers are not in the service's snapshot, so they are matched separately
                // by whether their digits contain the search term as typed.
                foreach (PhoneBookContact contact in DerivedContacts.Where(contact => contact.IsAdHocContact == true).Where(contact => (Regex.Replace(contact.PhoneOrEmailValue, "[^0-9]+", "")).Contains(_search.SearchTerm)).ToList())
                {

                    searchRes.Add(contact);
                }

                // Ad hoc contacts come first, then all rows by name.
                searchRes = searchRes.OrderBy(contact => contact.IsAdHocContact ? 0 : 1).ThenBy(contact => contact.Name).ToList();

                OnSearchCompleted(searchRes);
            }
            catch (OperationCanceledException)
            {

            }
        }



        /// <summary>
        /// Marks each result whose digits equal a selected contact's stored value, so a fresh
        /// result list still shows the selection, and then replaces SearchResult with the results.
        /// </summary>
        private void OnSearchCompleted(IList<PhoneBookContact> searchRes)
        {
            SearchResult.Clear();
            foreach (var item in SelectedContacts)
            {
                PhoneBookContact matchedContact = searchRes.FirstOrDefault(contact => Regex.Replace(contact.PhoneOrEmailValue, "[^0-9]+", "") == item.PhoneOrEmailValue.ToString());
                if (matchedContact != null)
                {
                    matchedContact.IsSelected = true;
                }
            }
            SearchResult.AddRange(searchRes);
        }

        public ICommand ClearTextCommand
        {
            get
            {
                _clearTextCommand = _clearTextCommand ?? new MvxCommand(DoClearTextCommand);
                return _clearTextCommand;
            }
        }
        ICommand _clearTextCommand;

        private void DoClearTextCommand()
        {
            SearchBoxText = "";
        }

        public ICommand CloseView
        {
            get
            {
                _close = _close ?? new MvxCommand<PhoneBookContact>(CloseViewM);
                return _close;
            }
        }
        ICommand _close;
        private void CloseViewM(PhoneBookContact obj)
        {
            navigationSVC.Close(this);


        }

        private System.Threading.CancellationTokenSource lastCancelSource;

        public IMvxCommand AddContactCommand
        {
            get
            {
                return new MvxAsyncCommand(AddContact);
            }
        }

        /// <summary>
        /// Adds a number typed by the member. Non-digits are removed first, and an input with no
        /// digits shows an error.
        /// </summary>
        private async Task AddContact()
        {
            var result = await UserDialogs.Instance.PromptAsync(new PromptConfig
            {
                InputType = InputType.Phone,
                OkText = "Save",
                Title = "Enter Mobile Number",
            });
            if (result.Ok)
            {
                

                IMvxMessenger phonebookcontactmessage = Mvx.IoCProvider.Resolve<IMvxMessenger>();
                String trimValue = Regex.Replace(result.Text, "[^0-9]+", "");
                if (string.IsNullOrWhiteSpace(trimValue))
                {
                    RSCommonUtility.DisplayAlert("Please enter valid Mobile Number", "Error", "Ok");
                    return;
                }
                var exsitingContact = false;
                var selectedIndex = 0;
                // The scan covers only the rows now shown. A match is selected if it is not
                // already, the full list is restored, and the view is told to scroll to the row's
                // index in that full list. The loop breaks right after SearchResult is refilled,
                // so the changed collection is not enumerated further.
                foreach (var item in SearchResult)
                {
                    if (Regex.Replace(item.PhoneOrEmailValue, "[^0-9]+", "").Equals(trimValue))
                    {
                        exsitingContact = true;
                        if (!item.IsSelected)
                        {
                            DoRowSelectedCommand(item);
                        }
                        OnClearanceOfText();

                        var message = new ScrollToIndexMessage(this, SearchResult.IndexOf(item));
                        phonebookcontactmessage.Publish(message);
                        break;
                    }
                    selectedIndex++;
                }
                if (!exsitingContact)
                {
                    // A new number becomes an ad hoc contact named by the raw input. It is placed
                    // at the top of the shown, full and selected lists and counted at once.
                    var contact = new PhoneBookContact()
                    {
                        Name = result.Text,
                        PhoneOrEmailValue = trimValue,
                        Type = PhoneBookContact.ContactType.PhoneContact,
                        IsSelected = true,
                        IsAdHocContact = true
                    };

                    SearchResult.Insert(0, contact);
                    DerivedContacts.Insert(0, contact);
                    SelectedContacts.Insert(0, contact);
                    UpdateContactCount(SelectedContacts.Count());

                    // The same message as after loading tells listeners the lists have changed.
                    var message = new ContactLoadingCompletedMessage(this);
                    phonebookcontactmessage.Publish(message);
                }
            }
        }

    }
}
