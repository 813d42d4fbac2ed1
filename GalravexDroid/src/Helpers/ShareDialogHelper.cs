/*
 * Handles sharing a deal from a detail screen. It shows a popup with buttons for sharing through
 * the server, Facebook and Instagram, and runs the chosen action. Facebook sharing goes through a
 * ShareDialog whose callback is registered with a callback manager; on success it runs the deal's
 * Facebook share command. The host activity must pass its results to setActivityResult for that
 * callback to fire. Instagram sharing downloads the deal banner into the app data directory and
 * starts a story intent with a FileProvider uri. Every share action reads
 * dealDetailViewModel.Deal, so the view model must be set first.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Java.IO;
using Java.Lang;
using Java.Util;
using MvvmCross;
using CyveTix;
using CyveTix.Interfaces;
using CyveTix.ViewModels;
using Xamarin.Essentials;
using Xamarin.Facebook;
using Xamarin.Facebook.Share;
using Xamarin.Facebook.Share.Model;
using Xamarin.Facebook.Share.Widget;
using static CyveTix.ViewModels.DealDetailViewModel;

namespace Galravex.Droid.Helpers
{
    public class ShareDialogHelper
    {
        /// <summary>
        /// ShareDialog and ShareCallback are created only in SetShareCallback, so they stay null
        /// when the constructor receives a null view model.
        /// </summary>
        public ShareDialog ShareDialog;
        FacebookCallback<SharerResult> ShareCallback;
        public DealDetailViewModel dealDetailViewModel;
        Activity mActivity;
        IFileLogService LogToFileHelper;
        ICallbackManager callbackManager;
        RSCommonUtility rSCommonUtility;

        public ShareDialogHelper(Activity activity, DealDetailViewModel dealDetailViewModel)
        {
            mActivity = activity;
            // The logger is resolved once from the MvvmCross container, and every logging call
            // below uses ?. on it.
            LogToFileHelper = Mvx.IoCProvider.Resolve<IFileLogService>();
            callbackManager = CallbackManagerFactory.Create();
            rSCommonUtility = new RSCommonUtility();
            // A null view model skips the callback setup, so SetShareCallback must be called
            // before PostStatusUpdate or the share popup is used.
            if (dealDetailViewModel != null)
            {
                SetShareCallback(activity, dealDetailViewModel);
            }
        }

        public void SetShareCallback(Activity activity, DealDetailViewModel dealDetailViewModel)
        {
            this.dealDetailViewModel = dealDetailViewModel;

            ShareCallback = new FacebookCallback<SharerResult>
            {
                HandleSuccess = (SharerResult shareResult) =>
                {
                    LogToFileHelper?.SaveLogData("DealDetailView: ShareFacebook Success!", true);
                    System.Console.WriteLine("ShareFacebook: Success!");
                    // Only a successful share runs the view model's Facebook share command; a
                    // cancel or an error is only logged.
                    dealDetailViewModel.Deal.FacebookDealShareCommand.Execute();
                },
                HandleCancel = () =>
                {
                    LogToFileHelper?.SaveLogData("DealDetailView: ShareFacebook Canceled!", true);
                    System.Console.WriteLine("ShareFacebook: Canceled");
                },
                HandleError = (FacebookException shareError) =>
                {
                    LogToFileHelper?.SaveLogData("DealDetailView: ShareFacebook " + shareError, true);
                    System.Console.WriteLine("ShareFacebook: Error: {0}", shareError);
                }
            };
            ShareDialog = new ShareDialog(activity);
            // Registering with the same callbackManager that setActivityResult feeds is what sends
            // the dialog's result to ShareCallback.
            ShareDialog.RegisterCallback(callbackManager, ShareCallback);
        }


        private bool IsPackageInstalled(string packageName, Android.Content.PM.PackageManager packageManager)
        {
            try
            {
                // GetPackageInfo throws NameNotFoundException for a package that is not installed,
                // and that exception is turned into false.
                packageManager.GetPackageInfo(packageName, 0);
                return true;
            }
            catch (Android.Content.PM.PackageManager.NameNotFoundException e)
            {
                return false;
            }
        }

        public void ShowShareDialog(Context context)
        {
            LogToFileHelper?.SaveLogData("ShareDialogHelper: Started ShowSharingDialog", true);
            var builder = new AlertDialog.Builder(context);
            var inflater = LayoutInflater.From(context);
            // The layout is inflated with a null root, so it is attached to the popup only by
            // builder.SetView.
            var view = inflater.Inflate(Resource.Layout.onSharingPopup, null);
            builder.SetView(view);

            var dialog = builder.Create();
            //Set Cancel button dialog
            ImageView cancelButton = (ImageView)view.FindViewById(Resource.Id.CancelShareButton);
            cancelButton.Click += (sender, e) =>
            {
                dialog.Dismiss();
            };
            ImageView btnShareOnServer = (ImageView)view.FindViewById(Resource.Id.ShareOnServer);
            // Each share button runs its action, then finishes the host activity and dismisses the
            // popup, in that order.
            btnShareOnServer.Click += (sender, e) =>
            {
                dealDetailViewModel.Deal.DealShareCommand.Execute();
                mActivity.Finish();
                dialog.Dismiss();
            };
            ImageView imgOnFacebookShare = (ImageView)view.FindViewById(Resource.Id.imgOnFacebookDealShared);
            imgOnFacebookShare.Click += (sender, e) =>
            {
                PostStatusUpdate();
                mActivity.Finish();
                dialog.Dismiss();
            };
            ImageView ImgOnInstgramShare = (ImageView)view.FindViewById(Resource.Id.imgOnInstagramshared);
            // Awaits the banner download before finishing the activity. The story intent itself is
            // posted to the main thread and started later.
            ImgOnInstgramShare.Click += async (sender, e) =>
                {
                    await PostInstStatusUpdateAsync();
                    mActivity.Finish();
                    dialog.Dismiss();
                };
            var isAppInstalled = IsPackageInstalled("com.instagram.android", mActivity.PackageManager);
            if (isAppInstalled)
            {
                ImgOnInstgramShare.Visibility = ViewStates.Gone;
            }
            else
            {
                ImgOnInstgramShare.Visibility = ViewStates.Gone;
            }

            imgOnFacebookShare.Visibility = ViewStates.Gone;

            //Show the dialog
            dialog.Show();
            LogToFileHelper?.SaveLogData("ShareDialogHelper: Ended ShowSharingDialog", true);


        }

        public void PostStatusUpdate()
        {
            LogToFileHelper?.SaveLogData("***** DealDetailView: Started Posting on facebook *****", true);
            Profile profile = Profile.CurrentProfile;
            // Does nothing when the deal has no share URL. Otherwise it prefers the web share
            // dialog and falls back to ShareApi only when the dialog cannot show. The fallback
            // needs a current profile and the publish_actions permission.
            if (dealDetailViewModel.Deal.ShareURL != null)
            {
                var content = new ShareLinkContent.Builder()
                        .SetContentUrl(Android.Net.Uri.Parse(dealDetailViewModel.Deal.ShareURL)).JavaCast<ShareLinkContent.Builder>().Build();

                if (ShareDialog.CanShow(Java.Lang.Class.FromType(typeof(ShareLinkContent))))
                {
                    ShareDialog.Show(content, ShareDialog.Mode.Web);
                }
                else if (profile != null && HasPublishPermission())
                {
                    ShareApi.Share(content, ShareCallback);
                }
            }
            LogToFileHelper?.SaveLogData("DealDetailView: End Post on facebook", true);

        }

        public async Task PostInstStatusUpdateAsync()
        {
            LogToFileHelper?.SaveLogData("***** DealDetailView: Started Posting on Instagram *****", true);
            Profile profile = Profile.CurrentProfile;
            if (dealDetailViewModel.Deal.ShareURL != null)
            {
                // The busy indicator covers only the download. If the file is not there
                // afterwards, the method ends without starting any intent.
                App.StartIndicator("");
                var appDirectory = RSCommonUtility.CreateAndGetApplicationDataDirectoryPath();
                await rSCommonUtility.GetContentFromPath(dealDetailViewModel.Deal.BannerImageURL, appDirectory, dealDetailViewModel.Deal.id.ToString() + ".png");
                App.StopIndicator();
                // This is the same path given to the download: the app data directory plus the
                // deal id and .png. For example, deal 42 gives 42.png.
                var filePath = System.IO.Path.Combine(appDirectory, dealDetailViewModel.Deal.id.ToString() + ".png");
                if (System.IO.File.Exists(filePath))
                {
                    // This is posted without waiting, so the final log line and the caller's
                    // Finish can run before the intent starts.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            Java.IO.File newFile = new Java.IO.File(filePath);
                            // GetUriForFile resolves this authority against a FileProvider that
                            // the app declares. The read-grant flag below lets the receiving app
                            // open the uri.
                            var mediaUri = FileProvider.GetUriForFile(this.mActivity, "com.melravo.oodles.fileprovider", newFile);
                            Intent share = new Intent("com.instagram.share.ADD_TO_STORY");
                            share.SetDataAndType(mediaUri, "image/*");
                            share.AddFlags(ActivityFlags.GrantReadUriPermission);
                            share.PutExtra("content_url", dealDetailViewModel.Deal.ShareURL);
                            // ResolveActivity returns null when no app handles the story intent.
                            // In that case nothing is started and no preference is written.
                            var resultInfo = mActivity.PackageManager.ResolveActivity(share, 0);
                            if (resultInfo != null)
                            {
                                App.StopIndicator();
                                var prefs = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(global::Android.App.Application.Context);
                                var editor = prefs.Edit();
                                // The shared flag and the deal id are saved to preferences before
                                // the intent starts.
                                editor.PutBoolean("instagram_shared", true);
                                editor.PutInt("instagram_shared_deal_id", dealDetailViewModel.Deal.id);
                                editor.Commit();
                                editor.Apply();
                                mActivity.StartActivityForResult(share, 0);
                            }
                        }
                        catch (ActivityNotFoundException ex)
                        {
                            // The fallback sends a plain-text story intent that carries the deal
                            // title, the user's campus name and the share URL.
                            Intent share = new Intent("com.instagram.share.ADD_TO_STORY");
                            share.SetType("text/plain");
                            share.PutExtra(Intent.ExtraText, "Check Out \"" + dealDetailViewModel.Deal.Title + "\" in \"" + App.User.CampusName + "\"! ("+dealDetailViewModel.Deal.ShareURL+")");
                            mActivity.StartActivityForResult(share, 0);
                        }
                    });
                }
            }
            LogToFileHelper?.SaveLogData("DealDetailView: End Post on Instagram", true);

        }


        private bool HasPublishPermission()
        {
            AccessToken accessToken = AccessToken.CurrentAccessToken;
            // Only an access token that exists and lists publish_actions counts; without one, the
            // ShareApi fallback is skipped.
            return accessToken != null && accessToken.Permissions.Contains("publish_actions");
        }

        public void setActivityResult(int requestCode, int resultCode, Intent data)
        {
            // This must be called from the host activity's OnActivityResult so the callback
            // manager can deliver Facebook share results to ShareCallback.
            callbackManager.OnActivityResult(requestCode, resultCode, data);
        }
    }

}
