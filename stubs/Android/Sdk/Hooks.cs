// Stand-in plumbing of the third-party SDK stand-ins below (no SDK of its own): what they keep for the
// device's screen and the tests (pushes, tags, Facebook posts, the map shown), and their way onto the UI thread.
using System;
using System.Collections.Generic;

namespace StandIn.Droid
{
    public static class Sdk
    {
        static readonly List<string> shares = new List<string>();

        // The device's user taps a push notification carrying this deal (OneSignal's opened handler runs);
        // false when the app has not set up the push service or the device is unsubscribed.
        public static bool Push(string dealId, string uniqueId) => Com.OneSignal.OneSignal.Current.Deliver(dealId, uniqueId);

        // The tags the app sent to the push service (kept in the storage folder).
        public static IDictionary<string, string> Tags => Com.OneSignal.OneSignal.Current.Tags;

        // The push service's player id of this device (stable, kept in the storage folder).
        public static string PlayerId => Com.OneSignal.OneSignal.Current.PlayerId;

        // What was posted to Facebook, one line each.
        public static IList<string> Shares
        {
            get { lock (shares) return shares.ToArray(); }
        }

        // The map last handed to an OnMapReady (GoogleMap.Describe() tells what it shows).
        public static Android.Gms.Maps.GoogleMap Map { get; internal set; }

        internal static void Shared(string line)
        {
            lock (shares) shares.Add(line);
            Screen.Show("[facebook] posted " + line);
        }

        // SDK callbacks run on the phone's UI thread.
        internal static void OnUiThread(Action action) => Phone.RunOnUiThread(action);
    }
}
