/*
 * Runs an Android screen where the user picks phone contacts or contact groups, then sends an
 * SMS/MMS about the current deal to the picked numbers. OnCreate binds two recycler views to the
 * view model: SearchResult feeds the contact list and GroupResult feeds the group list. It also
 * subscribes to messenger messages. The radio group switches between the two lists, and choosing
 * Groups reads groups from the Android contacts provider. Tapping a group loads its members and
 * adds or removes their digit-only numbers in the view model's SelectedContacts, the selection
 * shared by both lists. Done writes the banner image to a PNG and starts the SMS app for result; a
 * return with request code 99 closes the screen and runs DoneCommand.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Bumptech.Glide.Request;
using Java.IO;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Galravex.Droid.CustomView;
using CyveTix;
using CyveTix.Interfaces;
using CyveTix.Message;
using CyveTix.Model;
using CyveTix.Models;
using CyveTix.ViewModels;
using Plugin.Permissions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using static Android.Provider.ContactsContract;
using Environment = System.Environment;

namespace Galravex.Droid
{
    /// <summary>
    /// Locked to portrait. The activity implements the radio-group, group-row and click callbacks
    /// itself, so it passes `this` as the listener for each of them.
    /// </summary>
    [Activity(Theme = "@style/CustomTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PhoneBookView : MvxAppCompatActivity<PhoneBookViewModel>, RadioGroup.IOnCheckedChangeListener, OnGroupItemClick, View.IOnClickListener
    {
        /// <summary>
        /// Resolved in OnCreate. Every progress message and caught exception on this screen is
        /// written through it.
        /// </summary>
        IFileLogService LogToFileHelper;
        private MvxRecyclerView recyclerViewForContact;
        private MvxRecyclerView recyclerViewForGroup;
        CustomEditText edtxtSearch;
        private RadioGroup radioGroup;
        private ImageView ivImage;
        private IMenuItem menuItem;
        private View vwLineContacts;
        private View vwLineGroups;
        PhoneBookAdapter phoneBookAdapter;
        GroupAdapter groupAdapter;
        /// <summary>
        /// Points to the same object as ViewModel and is captured in OnCreate. FetchGroups reads
        /// and writes group state through it.
        /// </summary>
        private PhoneBookViewModel mPhoneBookVm;
        
        TextView ActionBarTitle;

        /// <summary>
        /// Kept in fields so the messenger subscriptions stay alive while the activity does and can
        /// be removed in OnDestroy.
        /// </summary>
        MvxSubscriptionToken _contactLoadingCompletedmessengerToken,_scrollToIndexToken;
        IMvxMessenger messenger;

        Button btnAddContact,btnDone;
        ImageButton btnBack;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The action bar feature must be requested before SetContentView, or Android rejects
            // the request. The bar is hidden a few lines later, and the layout supplies its own
            // title and buttons.
            Window.RequestFeature(WindowFeatures.ActionBar);
            SetContentView(Resource.Layout.PhoneBookView);
            
            LogToFileHelper = Mvx.IoCProvider.Resolve<IFileLogService>();
            LogToFileHelper.SaveLogData("***** Showing PhonBookView *****", true);

            radioGroup = (RadioGroup)FindViewById(Resource.Id.rdSelectCL);
            radioGroup.SetOnCheckedChangeListener(this);

            ivImage =(ImageView) FindViewById(Resource.Id.iv_main_image);

            edtxtSearch = (CustomEditText)FindViewById(Resource.Id.edtxt_search);
            vwLineContacts = FindViewById(Resource.Id.vw_line_contacts);
            vwLineGroups = FindViewById(Resource.Id.vw_line_groups);

            mPhoneBookVm = ViewModel;
            edtxtSearch.FocusChange += EdtxtSearch_FocusChange;
            // Glide loads the banner asynchronously, so ivImage.Drawable can still be null when
            // Done is tapped. GetBitmapFromDrawable handles that case with a fallback drawable.
            Glide.With(this)
                .Load(ViewModel.Deal.BannerImageURL)               
                .Into(ivImage);
            SupportActionBar.Hide();

            ActionBarTitle = FindViewById<TextView>(Resource.Id.tRCommon_PopUp_Contacts);
            ActionBarTitle.Text = "Contacts";

            recyclerViewForContact = FindViewById<MvxRecyclerView>(Resource.Id.recyclerViewForContact);
            recyclerViewForGroup = FindViewById<MvxRecyclerView>(Resource.Id.recyclerViewForGroup);
            // The contacts tab is shown first. The group list stays hidden until the Groups radio
            // button is checked.
            recyclerViewForGroup.Visibility = ViewStates.Gone;

            // The adapter's ItemsSource is bound to SearchResult, and row taps go to
            // RowSelectedCommand, so the selection logic for single contacts lives in the view
            // model.
            phoneBookAdapter = new PhoneBookAdapter((IMvxAndroidBindingContext)BindingContext, ViewModel);
            recyclerViewForContact.Adapter = phoneBookAdapter;
            var set = this.CreateBindingSet<PhoneBookView, PhoneBookViewModel>();
            set.Bind(phoneBookAdapter).For(x => x.ItemsSource).To(x => x.SearchResult);
            set.Bind(recyclerViewForContact).For(x => x.ItemClick).To(x => x.RowSelectedCommand);
            set.Apply();
            groupAdapter = new GroupAdapter((IMvxAndroidBindingContext)BindingContext, ViewModel,this);
            recyclerViewForGroup.Adapter = groupAdapter;
            // The group list gets its own binding set. Its row taps go to GroupSelectedCommand,
            // and the adapter also receives this activity so it can call OnItemclick.
            set = this.CreateBindingSet<PhoneBookView, PhoneBookViewModel>();
            set.Bind(groupAdapter).For(x => x.ItemsSource).To(x => x.GroupResult);
            set.Bind(recyclerViewForGroup).For(x => x.ItemClick).To(x => x.GroupSelectedCommand);
            set.Apply();
            #region MyRegion


            // The three buttons sit inside the included button layout, so they are looked up from
            // that view. All three are routed to OnClick.
            View btnView = FindViewById(Resource.Id.SelectContactButtonsLayout);
            btnAddContact = btnView.FindViewById<Button>(Resource.Id.btnAddNew);
            btnAddContact.SetOnClickListener(this);
            btnDone = btnView.FindViewById<Button>(Resource.Id.btnDone);
            btnDone.SetOnClickListener(this);
            btnBack = btnView.FindViewById<ImageButton>(Resource.Id.btnBack);
            btnBack.SetOnClickListener(this);
            
            #endregion

            messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            // Both messages are delivered on the main thread, which lets their handlers touch
            // views directly.
            _contactLoadingCompletedmessengerToken = messenger.SubscribeOnMainThread<ContactLoadingCompletedMessage>(OnContactListLoadingCompleted);
            ViewModel.actionrefGroup += refreshGroup;
            _scrollToIndexToken =  messenger.SubscribeOnMainThread<ScrollToIndexMessage>(ScrollToIndex);
        }

        /// <summary>
        /// Scrolls the contact list to the index carried by the message, then drops focus from the
        /// search box.
        /// </summary>
        private void ScrollToIndex(ScrollToIndexMessage obj)
        {
            recyclerViewForContact.GetLayoutManager().ScrollToPosition(obj.Index);
            edtxtSearch.ClearFocus();
        }

        private void refreshGroup()
        {
            
        }

        /// <summary>
        /// Handles a tap on group row pos. It first clears IsSelected on every group and sets it
        /// again only for groups whose id appears in SelectedGroup, so the tapped group's state
        /// comes from that collection rather than from earlier UI state. It then adds the group's
        /// members to SelectedContacts if the group is selected, or removes them if not. Finally it
        /// reports the new count to the view model.
        /// </summary>
        public void OnItemclick(int pos)
        {
            var vm = ViewModel;
            foreach (var item in vm.GroupResult)
            {
                item.IsSelected = false;
            }
            foreach (var item in vm.SelectedGroup)
            {
                var itemInGRoupResult = vm.GroupResult.FirstOrDefault(grp => grp.id == item.id);
                if (itemInGRoupResult != null)
                {
                    itemInGRoupResult.IsSelected = true;
                }
            }
            var groupMemberContacts = new List<PhoneBookContact>();
            var tGroupSelected = vm.GroupResult[pos];
            // Members are loaded once and cached in listMembers. An empty result is cached too, so
            // later taps on that group skip the provider queries.
            if (vm.GroupResult[pos].listMembers == null)
            {
                vm.GroupResult[pos].listMembers = new List<ContactModel>();
                // The id can be several provider ids joined by commas, because FetchGroups merges
                // groups that share a title. For example, id "5,9" queries groups 5 and 9 and
                // collects both member lists.
                foreach (var item in vm.GroupResult[pos].id.Split(','))
                {
                    var groupMembers = fetchGroupMembers(item);
                    if (groupMembers!=null && groupMembers.Count() > 0)
                    {
                        vm.GroupResult[pos].listMembers.AddRange(groupMembers);
                    }
                }
            }

            // The remove branch runs when the tapped group is not selected or when no group is
            // selected at all.
            if (!tGroupSelected.IsSelected || vm.SelectedGroup.Count()==0)
            {
                if (vm.GroupResult[pos].listMembers != null)
                {
                    foreach (var item in vm.GroupResult[pos].listMembers)
                    {
                        if (item.phNo != null)
                        {
                            // Selected contacts store digits only, so the member's number is
                            // stripped the same way before comparing. For example, "+1 (555)
                            // 123-4567" becomes "15551234567".
                            var itemObject = vm.SelectedContacts.Where(contact => contact.PhoneOrEmailValue == Regex.Replace(item.phNo, "[^0-9]+", "")).FirstOrDefault();
                            if (itemObject != null)
                            {
                                vm.SelectedContacts.Remove(itemObject);
                            }
                        }
                    }
                }
            }
            else
            {
                // The add branch adds only numbers that are not already selected, so a contact in
                // two selected groups is added once.
                foreach (var item in vm.GroupResult[pos].listMembers)
                {
                    if (item.phNo != null)
                    {
                        var containPhoneValue = vm.SelectedContacts.Any(contact => contact.PhoneOrEmailValue == Regex.Replace(item.phNo, "[^0-9]+", ""));
                        if (!containPhoneValue)
                        {
                            // Type is set to PhoneContact just above, so the check that follows
                            // always passes here and the stored number is always reduced to
                            // digits.
                            var phoneBookContact = new PhoneBookContact
                            {
                                id = item.id,
                                Name = item.name,
                                PhoneOrEmailValue = item.phNo,
                                Type = PhoneBookContact.ContactType.PhoneContact
                            };
                            if (phoneBookContact.Type == PhoneBookContact.ContactType.PhoneContact)
                            {
                                phoneBookContact.PhoneOrEmailValue = Regex.Replace(phoneBookContact.PhoneOrEmailValue, "[^0-9]+", "");
                            }
                            vm.SelectedContacts.Add(phoneBookContact);
                        }
                    }
                }
            }
            // The view model receives the new count after every add or remove pass.
            vm.UpdateContactCount(vm.SelectedContacts.Count());
        }

        /// <summary>
        /// Moves the caret to the end of the search text whenever focus changes.
        /// </summary>
        private void EdtxtSearch_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            edtxtSearch.SetSelection(edtxtSearch.Text.Length);
        }
        /// <summary>
        /// Releases both messenger subscriptions taken in OnCreate.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            messenger.Unsubscribe<ContactLoadingCompletedMessage>(_contactLoadingCompletedmessengerToken);
            messenger.Unsubscribe<ScrollToIndexMessage>(_scrollToIndexToken);
        }
        #region Events

        /// <summary>
        /// Replaces the adapter's backing list with the current SearchResult and redraws the whole
        /// list.
        /// </summary>
        private void OnContactListLoadingCompleted(ContactLoadingCompletedMessage obj)
        {
            LogToFileHelper.SaveLogData("***** Contact List Loading Completed *****", true);
            phoneBookAdapter._contacts = ViewModel.SearchResult;
            phoneBookAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Passes permission results to Plugin.Permissions so that its pending permission requests
        /// can complete.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        #endregion
        #region Misc Methods

        
        /// <summary>
        /// Reads every contact group's id and title from the provider and normalizes each title. It
        /// drops the system groups "Starred in Android" and "My Contacts" and merges groups with
        /// the same title into one row. The result is sorted and published as GroupResult, and
        /// checked marks are restored from SelectedGroup. Any exception is caught and logged, and
        /// the group list is left as it was.
        /// </summary>
        private void FetchGroups()
        {
            try
            {
                List<ContactModel> contactList = new List<ContactModel>();
                string[] projection = { BaseColumns.Id, GroupsColumns.Title };
                ICursor cursor = ContentResolver.Query(Groups.ContentUri, projection, null, null, null);
           
            List<string> groupTitles = new List<string>();

            while (cursor.MoveToNext())
            {
                ContactModel contactModel = new ContactModel();
                contactModel.id = cursor.GetString(cursor.GetColumnIndex(BaseColumns.Id));
                string tname = cursor.GetString(cursor.GetColumnIndex(GroupsColumns.Title));
                // Rows with a null title are skipped, so the string checks below never see null.
                if (tname == null)
                    continue;
               
                    // Keeps only the text after the first "Group:". For example, "System Group:
                    // Family" becomes "Family".
                    if (tname.Contains("Group:"))
                    {
                        tname = tname.Substring(tname.IndexOf("Group:") + "Group:".Length).Trim();
                    }
                if (tname.Contains("Favorite_"))
                {
                    tname = "Favorite";
                }

                if (!tname.Contains("Starred in Android") && !tname.Contains("My Contacts"))
                {

                    // A repeated title does not create a new row. Its provider id is appended to
                    // the existing row with that name, so one row can stand for several provider
                    // groups.
                    if (groupTitles.Contains(tname))
                    {

                        foreach (var item in contactList)
                        {
                            if (item.name.Equals(tname))
                            {
                                item.id = item.id + "," + contactModel.id;
                                break;
                            }
                        }

                    }
                    else
                    {
                        groupTitles.Add(tname);
                        contactModel.name = tname;
                        contactList.Add(contactModel);
                    }
                }
            }

            cursor.Close();
                // Sort uses the default comparer for ContactModel. If that type cannot be
                // compared, the exception is caught below and only logged.
                contactList.Sort();
                mPhoneBookVm.GroupResult = MapListGroupItemsToPhoneBookContact(contactList);
                groupAdapter.Contacts = ViewModel.GroupResult;
                // Group check marks are restored only while some contacts are selected. With no
                // selected contacts, SelectedGroup is cleared so that no group appears selected.
                if (mPhoneBookVm.SelectedContacts.Count() > 0)
                {
                    foreach (var item in mPhoneBookVm.SelectedGroup)
                    {
                        var itemInGRoupResult = mPhoneBookVm.GroupResult.FirstOrDefault(grp => grp.id == item.id);
                        if (itemInGRoupResult !=null)
                        {
                            itemInGRoupResult.IsSelected = true;
                        }
                    }
                }
                else
                {
                    mPhoneBookVm.SelectedGroup.Clear();
                }
                groupAdapter.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                LogToFileHelper.SaveLogData("Fatching contacts Group"+CyveTix.RSCommonUtility.GetLocalizedString("Common_Log_Error_Exception") + ex.Message.ToString(),true);
            }
        }

        /// <summary>
        /// Copies each group's id and name into a PhoneBookContact. If an item throws, the error is
        /// logged and the items built so far are returned.
        /// </summary>
        private ObservableCollection<PhoneBookContact> MapListGroupItemsToPhoneBookContact(List<ContactModel> groups)
        {
            var phoneBookContactList = new ObservableCollection<PhoneBookContact>();
            try
            {
                foreach (var group in groups)
                {
                    var phoneBookContact = new PhoneBookContact
                    {
                        id = group.id,
                        Name = group.name,
                        PhoneOrEmailValue = group.phNo,
                        Type = PhoneBookContact.ContactType.PhoneContact
                    };
                    phoneBookContactList.Add(phoneBookContact);
                }
            }
            catch (Exception ex)
            {
                LogToFileHelper.SaveLogData("Fatching contacts Group"+CyveTix.RSCommonUtility.GetLocalizedString("Common_Log_Error_Exception") + ex.Message.ToString(), true);
            }
            return phoneBookContactList;
        }
        /// <summary>
        /// Builds one PhoneBookContact per model that has a number, using the phone row's display
        /// name as Name. Models without a number are skipped.
        /// </summary>
        private ObservableCollection<PhoneBookContact> MapListItemsToPhoneBookContact(List<ContactModel> groups)
        {
            var phoneBookContactList = new ObservableCollection<PhoneBookContact>();
            foreach (var group in groups)
            {
                if (group.phNo != null)
                {
                    var phoneBookContact = new PhoneBookContact
                    {
                        Name = group.phDisplayName,
                        PhoneOrEmailValue = group.phNo,
                        Type = PhoneBookContact.ContactType.PhoneContact
                    };
                    phoneBookContactList.Add(phoneBookContact);
                }
            }
            return phoneBookContactList;
        }
        /// <summary>
        /// Uses two levels of queries. The first reads the membership data rows for groupId and
        /// gets member contact ids, sorted by display name with localized collation. For each
        /// member it then reads all phone rows, so a contact with two numbers gives two
        /// ContactModels. Both use the outer row's name and id.
        /// </summary>
        private List<ContactModel> fetchGroupMembers(String groupId)
        {
            var list = new List<ContactModel>();

            // The placeholders are bound in order to whereArgs: the group id, then the
            // group-membership mime type.
            String where = Data.InterfaceConsts.Data1 + "=? AND "
                    + Data.InterfaceConsts.Mimetype + "=?";
            String[] whereArgs = { groupId, CommonDataKinds.GroupMembership.ContentItemType };

            String[] projection = { Data.InterfaceConsts.ContactId, Data.InterfaceConsts.DisplayNamePrimary };

            ICursor groupMembers = this.ContentResolver.Query(Data.ContentUri, projection, where, whereArgs, Data.InterfaceConsts.DisplayNamePrimary + " COLLATE LOCALIZED ASC");
            while (groupMembers.MoveToNext())
            {
                String contactId = groupMembers.GetString(groupMembers.GetColumnIndex(Data.InterfaceConsts.ContactId));
                ICursor groupMembers1 = this.ContentResolver.Query(CommonDataKinds.Phone.ContentUri
                                , null
                                , CommonDataKinds.Phone.InterfaceConsts.ContactId + "=?"
                                , new String[] { contactId }
                                , null);

                while (groupMembers1.MoveToNext())
                {
                    ContactModel cont = new ContactModel();
                    cont.name = groupMembers.GetString(groupMembers.GetColumnIndex(Data.InterfaceConsts.DisplayNamePrimary));
                    cont.id = groupMembers.GetString(groupMembers.GetColumnIndex(Data.InterfaceConsts.ContactId));
                    // In phone rows, Data1 holds the number and Data2 holds its type.
                    cont.phNo = groupMembers1.GetString(groupMembers1.GetColumnIndex(Data.InterfaceConsts.Data1));
                    cont.phType = groupMembers1.GetString(groupMembers1.GetColumnIndex(Data.InterfaceConsts.Data2));
                    cont.phDisplayName = groupMembers1.GetString(groupMembers1.GetColumnIndex(Data.InterfaceConsts.DisplayNamePrimary));
                    list.Add(cont);
                }
                groupMembers1.Close();
            }
            groupMembers.Close();

            return list;
        }
        #endregion

        #region Toolbar Methods

        /// <summary>
        /// Menu item id 1000 triggers the same send flow as the Done button, and Home acts as back.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;

            if (id == 1000)
            {
                DoneClicked();
                return true;
            }
            else if (id == Android.Resource.Id.Home)
            {
                OnBackPressed();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }


        /// <summary>
        /// Request code 99 is the one DoneClicked starts the SMS app with. Whatever result code
        /// comes back, this screen closes and then DoneCommand runs.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == 99)
            {
                OnBackPressed();
                ViewModel.DoneCommand.Execute();
            }
        }



        #endregion
        #region Done Click
        /// <summary>
        /// Does nothing when no contact is selected. Otherwise it joins the numbers with commas,
        /// for example "5551234567,5559876543" after the trailing comma is trimmed. It writes the
        /// share image, builds the message from the deal title, campus name and share URL, and
        /// starts an SMS app for result. Exceptions are only logged.
        /// </summary>
        private void DoneClicked()
        {
            try
            {
                if (ViewModel.SelectedContacts.Count > 0)
                {
                    string phone = "";
                    foreach (var item in ViewModel.SelectedContacts)
                    {
                        phone = phone + item.PhoneOrEmailValue + ",";
                    }
                    string numbers = phone.TrimEnd(',');

                    var file = GetBitmapFromDrawable();
                    if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Kitkat)
                    {



                        Intent shareIntent = new Intent(Android.Content.Intent.ActionView);
                        // Grants the receiving app read access to the content URI attached below.
                        shareIntent.SetFlags(ActivityFlags.GrantReadUriPermission);

                        // The content URI comes from a FileProvider whose authority is the package
                        // name plus ".fileprovider". That provider must be configured to cover the
                        // app's files directory.
                        var fileUri = FileProvider.GetUriForFile(this, Android.App.Application.Context.PackageName + ".fileprovider", file);

                        string defaultSmsPackageName = Android.Provider.Telephony.Sms.GetDefaultSmsPackage(this);
                        // Can be null in case that there is no default, then the user would be able to choose
                        // any app that support this intent.

                        shareIntent.SetDataAndType(Android.Net.Uri.Parse("sms:" + numbers), "image/png");
                        shareIntent.PutExtra(Telephony.TextBasedSmsColumns.Address, numbers);
                        string msg = "Check Out \"" + ViewModel.Deal.Title + "\" in \"" + CyveTix.App.User.CampusName + "\"!";
                        msg = msg + " (" + ViewModel.Deal.ShareURL + ")";
                        shareIntent.PutExtra("sms_body", msg);
                        // Asks the messaging app to return here once the message is sent.
                        shareIntent.PutExtra("exit_on_sent", true);
                        shareIntent.PutExtra(MediaStore.ExtraOutput, fileUri);

                        if (file != null)
                        {
                            if (new Java.IO.File(file.Path).Exists())
                            {
                                System.Console.WriteLine("Test Succcess___________________________________________");
                            }
                            shareIntent.PutExtra(Intent.ExtraStream, fileUri);
                        }
                        // When a default SMS app exists, the intent goes only to that app. With no
                        // default, any app that handles the intent may be chosen.
                        if (defaultSmsPackageName != null)
                        {
                            shareIntent.SetPackage(defaultSmsPackageName);
                        }

                        StartActivityForResult(shareIntent, 99);
                    }
                    else
                    {
                        // On versions before KitKat no FileProvider is used, and the image is
                        // attached as a plain file URI.
                        Intent sendIntent = new Intent(Intent.ActionView);
                        sendIntent.SetType("image/*");
                        sendIntent.PutExtra("address", numbers);
                        string msg = "Check Out \"" + ViewModel.Deal.Title + "\" in \"" + CyveTix.App.User.CampusName + "\"!";
                        msg = msg + " (" + ViewModel.Deal.ShareURL + ")";
                        sendIntent.PutExtra("sms_body", msg);
                        if (file != null)
                        {
                            if (new Java.IO.File(file.Path).Exists())
                            {
                                System.Console.WriteLine("Test Succcess___________________________________________");
                            }
                            sendIntent.PutExtra(Intent.ExtraStream, Android.Net.Uri.FromFile(file));
                        }
                        StartActivityForResult(sendIntent, 99);
                    }

                }
            }
            catch (Exception ex)
            {
                LogToFileHelper.SaveLogData("Contacts Done"+CyveTix.RSCommonUtility.GetLocalizedString("Common_Log_Error_Exception") + ex.Message.ToString(), true);
            }
        }
        /// <summary>
        /// Starts as a 100 by 100 bitmap and is replaced on each GetBitmapFromDrawable call.
        /// </summary>
        Bitmap bmp = Bitmap.CreateBitmap(100,100, Bitmap.Config.Argb8888);
        
        /// <summary>
        /// Draws the banner into a bitmap, or the login_bg drawable when no banner has loaded yet.
        /// It saves the bitmap as share_image_ plus the deal id plus ".png" in the app's files
        /// directory. FileMode.Create overwrites an earlier file for the same deal. It returns null
        /// only on a Java IOException; other exceptions reach DoneClicked's handler.
        /// </summary>
        public Java.IO.File GetBitmapFromDrawable()
        {
            Android.Net.Uri bmpUri = null;
            try
            {
                if(ivImage.Drawable == null)
                {
                    bmp = drawableToBitmap(GetDrawable(Resource.Drawable.login_bg));
                }else
                {
                    bmp = drawableToBitmap(ivImage.Drawable);
                }
                
                Android.Content.Context context = Android.App.Application.Context;
                Java.IO.File filesDir = context.FilesDir;
                String filename = filesDir + "/share_image_" + ViewModel.Deal.id.ToString() + ".png";


                System.IO.FileStream fileStream = new System.IO.FileStream(filename, System.IO.FileMode.Create);
                if (fileStream != null)
                {
                    // PNG is lossless, so Android ignores the quality argument of 90.
                    bmp.Compress(Bitmap.CompressFormat.Png, 90, fileStream);
                    fileStream.Close();

                }

                // Names the same directory and file that the stream above wrote to.
                Java.IO.File imagePath =     new Java.IO.File(filesDir, "share_image_" + ViewModel.Deal.id.ToString() + ".png");

                return imagePath;
            }
            catch (Java.IO.IOException)
            {

                return null;
            }
        }
        /// <summary>
        /// Renders a drawable at its intrinsic size. Drawables that report no size, such as a color
        /// drawable's -1, get a 1 by 1 bitmap. The bounds are set to the canvas size so the drawing
        /// fills the bitmap.
        /// </summary>
        public static Bitmap drawableToBitmap(Drawable drawable)
        {
            Bitmap bitmap = null;

            if (drawable.IntrinsicWidth <= 0 || drawable.IntrinsicHeight <= 0)
            {
                bitmap = Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888);
            }
            else
            {
                bitmap = Bitmap.CreateBitmap(drawable.IntrinsicWidth, drawable.IntrinsicHeight, Bitmap.Config.Argb8888);
            }

            var canvas = new Canvas(bitmap);
            drawable.SetBounds(0, 0, canvas.Width, canvas.Height);
            drawable.Draw(canvas);

            return bitmap;
        }
        #endregion

        #region Events

        /// <summary>
        /// Switches between the two tabs. Groups are queried again each time the Groups tab is
        /// chosen. Returning to Contacts resets every row's IsSelected and marks the rows whose
        /// digit-only number is in SelectedContacts, so selections made through groups show up in
        /// the contact list.
        /// </summary>
        public void OnCheckedChanged(RadioGroup group, int checkedId)
        {
            edtxtSearch.SetSelection(edtxtSearch.Text.Length);
            if (checkedId == Resource.Id.rdGroups)
            {
                vwLineContacts.Visibility = ViewStates.Invisible;
                vwLineGroups.Visibility = ViewStates.Visible;
                edtxtSearch.Visibility = ViewStates.Gone;
                recyclerViewForGroup.Visibility = ViewStates.Visible;
                FetchGroups();
                recyclerViewForContact.Visibility = ViewStates.Gone;
            }
            else
            {
                vwLineContacts.Visibility = ViewStates.Visible;
                vwLineGroups.Visibility = ViewStates.Invisible;
                edtxtSearch.Visibility = ViewStates.Visible;
                recyclerViewForGroup.Visibility = ViewStates.Gone;
                recyclerViewForContact.Visibility = ViewStates.Visible;
                
                var vm = ViewModel;
                if(vm.SearchResult !=null)
                {
                    foreach (var item in vm.SearchResult)
                    {
                        item.IsSelected = false;
                    }
                    foreach (var item in vm.SelectedContacts)
                    {
                        // Only the list side is stripped here, since selected numbers are already
                        // digits only. For example, "(555) 123-4567" matches a selected
                        // "5551234567".
                        var matchModel = vm.SearchResult.FirstOrDefault(contact => Regex.Replace(contact.PhoneOrEmailValue, "[^0-9]+", "") == item.PhoneOrEmailValue);
                        if (matchModel != null)
                        {
                            matchModel.IsSelected = true;
                        }
                    }
                }
                
                phoneBookAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Sends each button's click to its action by view id. Other ids are ignored.
        /// </summary>
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.btnDone:
                    DoneClicked();
                    break;
                case Resource.Id.btnBack:
                    OnBackPressed();
                    break;
                case Resource.Id.btnAddNew:
                    ViewModel.AddContactCommand.Execute();
                    break;
                default:
                    break;
            }

        }
        #endregion
    }
}
