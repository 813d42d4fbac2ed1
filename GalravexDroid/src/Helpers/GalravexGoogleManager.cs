/*
 * Google sign-in for LoginViewModel. Login opens, from the activity in front, a see-through
 * GoogleSignInActivity that starts the Google account chooser for a result (a view model's screen
 * cannot take results itself); the chooser's result comes back to OnActivityResult, which hands
 * the account to the callback as a GoogleUser, or null and the SDK's message when the person
 * cancels. Logout signs the Google account out.
 */
using System;
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common.Apis;
using Android.OS;
using Android.Runtime;
using MvvmCross;
using MvvmCross.Platforms.Android;
using CyveTix.Interfaces;
using CyveTix.Model;

namespace Galravex.Droid.Helpers
{
    public class GalravexGoogleManager : IGoogleManager
    {
        public const int SignInRequestCode = 9001;

        private Action<GoogleUser, string> _onLoginComplete;

        public static GoogleSignInClient GetSignInClient(Activity activity)
        {
            var options = new GoogleSignInOptions.Builder(GoogleSignInOptions.DefaultSignIn).RequestEmail().Build();
            return GoogleSignIn.GetClient(activity, options);
        }

        public void Login(Action<GoogleUser, string> OnLoginComplete)
        {
            _onLoginComplete = OnLoginComplete;
            var activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            activity.StartActivity(new Intent(activity, typeof(GoogleSignInActivity)));
        }

        public void Logout()
        {
            GetSignInClient(Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity).SignOutAsync();
        }

        public async void OnActivityResult(int requestCode, Intent data)
        {
            var onLoginComplete = _onLoginComplete;
            if (requestCode != SignInRequestCode || onLoginComplete == null)
                return;
            _onLoginComplete = null;
            try
            {
                var account = await GoogleSignIn.GetSignedInAccountFromIntent(data);
                onLoginComplete(new GoogleUser { Id = account.Id, Email = account.Email, FullName = account.DisplayName }, null);
            }
            catch (ApiException e)
            {
                onLoginComplete(null, e.Message);
            }
        }
    }

    /// <summary>
    /// Starts the account chooser for a result and passes the result to the Google manager.
    /// </summary>
    [Activity(Theme = "@android:style/Theme.Translucent.NoTitleBar")]
    public class GoogleSignInActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            StartActivityForResult(GalravexGoogleManager.GetSignInClient(this).SignInIntent, GalravexGoogleManager.SignInRequestCode);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            Finish();
            (Mvx.IoCProvider.Resolve<IGoogleManager>() as GalravexGoogleManager)?.OnActivityResult(requestCode, data);
        }
    }
}
