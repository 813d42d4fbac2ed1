// Stand-in for Google Play services base (Android.Gms.Common, .Apis) and Google sign-in
// (Android.Gms.Auth.Api.SignIn): services are present; signing in asks the device's user which account to use.
using System;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Common.Apis;
using Android.OS;

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0, ServiceMissing = 1, ServiceVersionUpdateRequired = 2, ServiceDisabled = 3, ServiceInvalid = 9;
    }

    public class GoogleApiAvailability
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        // The stand-in phone has Play services, up to date.
        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;

        // Missing, outdated, disabled or invalid services can be mended by the user (install, update, enable).
        public bool IsUserResolvableError(int errorCode) =>
            errorCode == ConnectionResult.ServiceMissing || errorCode == ConnectionResult.ServiceVersionUpdateRequired ||
            errorCode == ConnectionResult.ServiceDisabled || errorCode == ConnectionResult.ServiceInvalid;
    }
}

namespace Android.Gms.Common.Apis
{
    public class ApiException : Java.Lang.Exception
    {
        public ApiException(int statusCode, string statusMessage) : base(statusCode + ": " + statusMessage)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }
}

namespace Android.Gms.Auth.Api.SignIn
{
    public class GoogleSignInOptions
    {
        public static readonly GoogleSignInOptions DefaultSignIn = new GoogleSignInOptions(false);

        GoogleSignInOptions(bool email) => RequestsEmail = email;

        public bool RequestsEmail { get; }

        public class Builder
        {
            bool email;

            public Builder(GoogleSignInOptions options) => email = options.RequestsEmail;

            public Builder RequestEmail()
            {
                email = true;
                return this;
            }

            public GoogleSignInOptions Build() => new GoogleSignInOptions(email);
        }
    }

    public class GoogleSignInAccount
    {
        internal GoogleSignInAccount(string id, string email, string displayName)
        {
            Id = id;
            Email = email;
            DisplayName = displayName;
        }

        public string Id { get; }
        public string Email { get; }
        public string DisplayName { get; }
    }

    public class GoogleSignInClient
    {
        readonly Activity activity;
        readonly GoogleSignInOptions options;

        internal GoogleSignInClient(Activity activity, GoogleSignInOptions options)
        {
            this.activity = activity;
            this.options = options;
        }

        // Started for a result: the account chooser's answer comes back to the caller's OnActivityResult.
        public Intent SignInIntent
        {
            get
            {
                SignInHubActivity.Options = options;
                return new Intent(activity, typeof(SignInHubActivity));
            }
        }

        // Nothing is remembered between sign-ins (the chooser asks each time): nothing to forget.
        public Task SignOutAsync() => Task.CompletedTask;
    }

    public static class GoogleSignIn
    {
        public const int SignInCancelled = 12501;

        public static GoogleSignInClient GetClient(Activity activity, GoogleSignInOptions options) => new GoogleSignInClient(activity, options);

        public static Task<GoogleSignInAccount> GetSignedInAccountFromIntent(Intent data)
        {
            var account = (data as SignInHubActivity.ResultIntent)?.Account;
            if (account == null)
                return Task.FromException<GoogleSignInAccount>(new ApiException(SignInCancelled, "Sign in cancelled"));
            return Task.FromResult(account);
        }
    }

    // The account chooser behind SignInIntent: asks the device's user for "email Full Name" (or cancel)
    // and returns the account to the activity that started it.
    public class SignInHubActivity : Activity
    {
        internal static GoogleSignInOptions Options = GoogleSignInOptions.DefaultSignIn;

        internal class ResultIntent : Intent
        {
            public ResultIntent(GoogleSignInAccount account) : base("com.google.android.gms.auth.GOOGLE_SIGN_IN") => Account = account;

            public GoogleSignInAccount Account { get; }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var options = Options;
            StandIn.Screen.Ask(new StandIn.Dialog { Kind = "chooser", Title = "Choose an account", Message = "to continue to the app", Placeholder = "email Full Name" })
                .ContinueWith(answer => StandIn.Droid.Sdk.OnUiThread(() => Chosen(answer.Result?.Trim(), options)));
        }

        void Chosen(string answer, GoogleSignInOptions options)
        {
            if (string.IsNullOrEmpty(answer) || answer.Equals("cancel", StringComparison.OrdinalIgnoreCase))
                SetResult(Result.Canceled);
            else
            {
                var parts = answer.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                var email = parts[0].ToLowerInvariant();
                SetResult(Result.Ok, new ResultIntent(new GoogleSignInAccount(AccountId(email), options.RequestsEmail ? email : null, parts.ElementAtOrDefault(1) ?? email)));
            }
            Finish();
        }

        // A Google account id is a fixed 21-digit number per account: here derived from the e-mail.
        static string AccountId(string email)
        {
            var hash = new BigInteger(SHA256.HashData(Encoding.UTF8.GetBytes(email)), isUnsigned: true);
            return "1" + (hash % BigInteger.Pow(10, 20)).ToString().PadLeft(20, '0');
        }
    }
}
