// The app as the tests run it, the way the README runs it by hand: the shop API stand-in on a free
// loopback port, and the app started on the stand-in phone with an empty storage folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Microsoft.AspNetCore.Builder;
using ShopApi;
using StandIn;
using StandIn.Droid;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Galravex.Tests
{
    public sealed class AppRun : IDisposable
    {
        static readonly string home = Path.Combine(Path.GetTempPath(), "galravex-tests-" + Environment.ProcessId);
        static readonly List<string> shown = new List<string>();

        public readonly WebApplication Server;
        public readonly ShopState State;

        static AppRun()
        {
            Environment.SetEnvironmentVariable("DEVICE_HOME", home);
            Environment.SetEnvironmentVariable("DEVICE_LOCATION", "40.0,-83.0");
            StandIn.Screen.Output = line => { lock (shown) shown.Add(line); };
        }

        public AppRun(TimeSpan? tokenLifetime = null, bool start = true)
        {
            Phone.Stop();
            while (StandIn.Screen.Current != null)
                StandIn.Screen.Answer("cancel");
            for (int i = 0; Directory.Exists(home); i++)
            {
                try { Directory.Delete(home, true); }
                catch (IOException) when (i < 20) { System.Threading.Thread.Sleep(100); } // the last run's app may still write its log
            }
            Directory.CreateDirectory(home);
            lock (shown) shown.Clear();
            Server = ShopApiServer.Start("http://127.0.0.1:0", null, tokenLifetime);
            var url = Server.Urls.First();
            Environment.SetEnvironmentVariable("SHOP_API_URL", url + "/api");
            Environment.SetEnvironmentVariable("MAPS_API_URL", url + "/maps");
            State = (ShopState)Server.Services.GetService(typeof(ShopState));
            if (start)
                Start();
        }

        // Starts the app as the phone does: its launcher activity.
        public void Start()
        {
            var launcher = typeof(Galravex.Droid.Resource).Assembly.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Phone.Start(launcher);
            Settle();
        }

        // As the phone's console does, it first lets work begun off the UI thread (a request being set up) reach it.
        public void Settle()
        {
            System.Threading.Thread.Sleep(100);
            Assert.True(Phone.WaitIdle(TimeSpan.FromSeconds(30)), "the app did not settle");
        }

        public object ViewModel => Phone.ShownViewModel;

        // The member the app keeps on the phone (null once signed out).
        public static CyveTix.Model.User Cached() => Phone.Invoke(() => CyveTix.RSCommonUtility.DeserializedModelFromDisk<CyveTix.Model.User>(CyveTix.Constants.CachedLoginViewModelPath()));

        // The shown view model, once it is a T (a settle may end before the app's next navigation).
        public T Showing<T>() where T : class
        {
            for (int i = 0; i < 50 && !(ViewModel is T); i++)
                Settle();
            Assert.IsType<T>(ViewModel);
            return (T)ViewModel;
        }

        // Waits up to five seconds for what the app does after a pause of its own (a search, a delay).
        public static void Until(Func<bool> seen, string what)
        {
            bool done = seen();
            for (int i = 0; i < 100 && !done; i++)
            {
                System.Threading.Thread.Sleep(50);
                done = seen();
            }
            Assert.True(done, what);
        }

        public string Screen => Phone.Describe();

        // Everything shown besides the activity since the start: toasts, alerts, the busy indicator.
        public string Shown { get { lock (shown) return string.Join("\n", shown); } }

        public void Set(string property, string value) => Assert.True(Phone.Set(property, value), "no property " + property);

        public void Run(string command, string argument = null)
        {
            Assert.True(Phone.Run(command, argument), "no command " + command);
            Settle();
        }

        // Taps once the view (or row) shows: a person waits for a list to load before tapping its row.
        public void Tap(string viewId, int? row = null)
        {
            Until(() => Phone.Tap(viewId, row), "nothing to tap at " + viewId);
            Settle();
        }

        // The dialog waiting for an answer (waits a little for it to open).
        public StandIn.Dialog Dialog()
        {
            for (int i = 0; i < 100 && StandIn.Screen.Current == null; i++)
                System.Threading.Thread.Sleep(50);
            return StandIn.Screen.Current;
        }

        public void Answer(string text)
        {
            Assert.NotNull(Dialog());
            StandIn.Screen.Answer(text);
            Phone.Post(() => { }); // the answer reaches the UI thread a moment later: settle after it
            Settle();
        }

        public void SignIn(string email, string password = "secret123")
        {
            Set("UserName", email);
            Set("Password", password);
            Run("SignIn");
            for (int i = 0; i < 50 && ViewModel is CyveTix.ViewModels.LoginViewModel && StandIn.Screen.Current == null; i++)
                Settle(); // until the next view or an alert
        }

        // Lets the app finish what it started (a late alert would open in the next run), then stops it and the server.
        public void Dispose()
        {
            Phone.WaitIdle(TimeSpan.FromSeconds(10));
            Phone.Stop();
            while (StandIn.Screen.Current != null)
                StandIn.Screen.Answer("cancel");
            Server.StopAsync().Wait();
        }
    }
}
