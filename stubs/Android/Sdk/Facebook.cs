// Stand-in for the Facebook Android SDK (Xamarin.Facebook, .Login, .Share, .Share.Model, .Share.Widget):
// no Facebook account is signed in on the stand-in phone; the share dialog shows the content on the screen
// and the device's user posts it (ok) or cancels.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Xamarin.Facebook.Share;
using Xamarin.Facebook.Share.Model;

namespace Xamarin.Facebook
{
    /// <summary>
    /// Nothing reaches Facebook. SdkInitialize only sets a flag, and login only prints a message
    /// and never sets an access token. Posts are recorded through StandIn.Droid.Sdk, and their ids
    /// are the application id joined to a counter.
    /// </summary>
    public static class FacebookSdk
    {
        public static string ApplicationId { get; set; }

        public static bool IsInitialized { get; private set; }

        public static void SdkInitialize(Context context) => IsInitialized = true;
    }

    public interface IFacebookCallback : IJavaObject
    {
        void OnSuccess(Java.Lang.Object result);
        void OnCancel();
        void OnError(FacebookException error);
    }

    public class FacebookException : Java.Lang.Exception
    {
        public FacebookException(string message) : base(message)
        {
        }
    }

    public interface ICallbackManager
    {
        bool OnActivityResult(int requestCode, int resultCode, Intent data);
    }

    public static class CallbackManagerFactory
    {
        public static ICallbackManager Create() => new CallbackManager();

        // The stand-in dialogs answer their callbacks themselves: no activity result is left to route.
        class CallbackManager : Java.Lang.Object, ICallbackManager
        {
            public bool OnActivityResult(int requestCode, int resultCode, Intent data) => false;
        }
    }

    public class Profile : Java.Lang.Object
    {
        public static Profile CurrentProfile { get; internal set; }
    }

    public class AccessToken : Java.Lang.Object
    {
        internal AccessToken(ICollection<string> permissions) => Permissions = permissions;

        public static AccessToken CurrentAccessToken { get; internal set; }

        public ICollection<string> Permissions { get; }
    }
}

namespace Xamarin.Facebook.Login
{
    public class LoginManager : Java.Lang.Object
    {
        public static LoginManager Instance { get; } = new LoginManager();

        public void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Profile.CurrentProfile = null;
        }

        // The stand-in phone has no Facebook app or account to sign in with: the login screen says so.
        public void LogInWithPublishPermissions(Activity activity, ICollection<string> permissions) =>
            StandIn.Screen.Show("[facebook] log in to allow " + string.Join(", ", permissions) + ": no Facebook account on this phone");
    }
}

namespace Xamarin.Facebook.Share
{
    public class SharerResult : Java.Lang.Object
    {
        internal SharerResult(string postId) => PostId = postId;

        public string PostId { get; }
    }

    public static class ShareApi
    {
        static int posts;

        // Posts without a dialog (Graph API, with the signed-in account's publish permission).
        public static void Share(ShareContent content, IFacebookCallback callback)
        {
            if (AccessToken.CurrentAccessToken == null)
            {
                callback?.OnError(new FacebookException("No access token: log in to Facebook first"));
                return;
            }
            callback?.OnSuccess(Post(content));
        }

        internal static SharerResult Post(ShareContent content)
        {
            StandIn.Droid.Sdk.Shared(content.ToString());
            return new SharerResult(FacebookSdk.ApplicationId + "_" + Interlocked.Increment(ref posts));
        }
    }
}

namespace Xamarin.Facebook.Share.Model
{
    public abstract class ShareContent : Java.Lang.Object
    {
        public Android.Net.Uri ContentUrl { get; protected set; }

        public abstract class Builder : Java.Lang.Object
        {
            internal Android.Net.Uri Url;

            public Builder SetContentUrl(Android.Net.Uri contentUrl)
            {
                Url = contentUrl;
                return this;
            }
        }
    }

    public class ShareLinkContent : ShareContent
    {
        public override string ToString() => "link " + ContentUrl;

        public new class Builder : ShareContent.Builder
        {
            public ShareLinkContent Build() => new ShareLinkContent { ContentUrl = Url };
        }
    }

    public class SharePhoto : Java.Lang.Object
    {
        public Bitmap Bitmap { get; private set; }

        public class Builder : Java.Lang.Object
        {
            Bitmap bitmap;

            public Builder SetBitmap(Bitmap bitmap)
            {
                this.bitmap = bitmap;
                return this;
            }

            public SharePhoto Build() => new SharePhoto { Bitmap = bitmap };
        }
    }

    public class SharePhotoContent : ShareContent
    {
        public IList<SharePhoto> Photos { get; private set; }

        public override string ToString() => Photos.Count + " photo(s)" + (ContentUrl != null ? " with link " + ContentUrl : "");

        public new class Builder : ShareContent.Builder
        {
            IList<SharePhoto> photos = new List<SharePhoto>();

            public Builder SetPhotos(IList<SharePhoto> photos)
            {
                this.photos = new List<SharePhoto>(photos);
                return this;
            }

            public SharePhotoContent Build() => new SharePhotoContent { Photos = photos, ContentUrl = Url };
        }
    }
}

namespace Xamarin.Facebook.Share.Widget
{
    public class ShareDialog : Java.Lang.Object
    {
        public enum Mode
        {
            Automatic, Native, Web, Feed
        }

        readonly Activity activity;
        IFacebookCallback callback;

        public ShareDialog(Activity activity) => this.activity = activity;

        /// <summary>
        /// The callback manager is ignored: results go straight from Show to the callback, not
        /// through OnActivityResult as with the real SDK.
        /// </summary>
        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback) => this.callback = callback;

        // Links and photos can be shown (the web dialog needs no Facebook app).
        public static bool CanShow(Java.Lang.Class contentType) => true;

        public void Show(Java.Lang.Object content, Mode mode)
        {
            var callback = this.callback;
            // The mode only names the dialog here. The device user's answer alone picks OnSuccess
            // ("ok") or OnCancel, run on the UI thread, and OnError is never called.
            StandIn.Screen.Ask(new StandIn.Dialog { Kind = "confirm", Title = "Share on Facebook (" + mode.ToString().ToLowerInvariant() + ")", Message = content.ToString(), OkText = "Post", CancelText = "Cancel" })
                .ContinueWith(answer => StandIn.Droid.Sdk.OnUiThread(() =>
                {
                    if (string.Equals(answer.Result?.Trim(), "ok", StringComparison.OrdinalIgnoreCase))
                        callback?.OnSuccess(ShareApi.Post((ShareContent)content));
                    else
                        callback?.OnCancel();
                }));
        }
    }
}
