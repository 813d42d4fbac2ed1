using System;
using Android.Runtime;
using Xamarin.Facebook;

namespace Galravex.Droid.Helpers
{
    /// <summary>
    /// Hands the Facebook SDK's callback on to the actions the caller sets; the success result is
    /// given as the type the caller expects (e.g. SharerResult).
    /// </summary>
    public class FacebookCallback<TResult> : Java.Lang.Object, IFacebookCallback where TResult : Java.Lang.Object
    {
        public Action<TResult> HandleSuccess { get; set; }
        public Action HandleCancel { get; set; }
        public Action<FacebookException> HandleError { get; set; }

        public void OnSuccess(Java.Lang.Object result)
        {
            HandleSuccess?.Invoke(result.JavaCast<TResult>());
        }

        public void OnCancel()
        {
            HandleCancel?.Invoke();
        }

        public void OnError(FacebookException error)
        {
            HandleError?.Invoke(error);
        }
    }
}
