// Stand-in for Mono.Android's Android.App: activities (their lifecycle is run by the device,
// StandIn.Droid.Phone), the application, dialogs, services and the framework fragments.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using StandIn.Droid;

namespace Android.App
{
    public enum Result { Canceled = 0, FirstUser = 1, Ok = -1 }

    public enum StartCommandResult { NotSticky = 2, Sticky = 1, RedeliverIntent = 3 }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public string Icon { get; set; }
        public string Name { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public string DataPath { get; set; }
        public string DataPathPrefix { get; set; }
        public string DataPathPattern { get; set; }
        public string DataMimeType { get; set; }
        public bool AutoVerify { get; set; }
        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Exported { get; set; }
        public bool Enabled { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool AllowBackup { get; set; }
        public bool Debuggable { get; set; }
    }

    public class Application : Context
    {
        static Context current;

        public Application() { }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        // The application's context (the app's Application once the device has started it).
        public static Context Context
        {
            get => current ?? (current = new Application());
            internal set => current = value;
        }

        public override Context ApplicationContext => this;

        public virtual void OnCreate() { }
    }

    public class Activity : Context
    {
        LayoutInflater inflater;
        FragmentManager fragmentManager;

        public Activity() { }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Intent Intent { get; set; }

        public Window Window { get; } = new Window();

        public string Title { get; set; }

        public bool IsFinishing { get; internal set; }

        public bool IsDestroyed => State == LifeState.Destroyed;

        public Application Application => Application.Context as Application;

        public override Context ApplicationContext => Application.Context;

        public virtual LayoutInflater LayoutInflater => inflater ?? (inflater = new LayoutInflater(this, Binder));

        public FragmentManager FragmentManager => fragmentManager ?? (fragmentManager = new FragmentManager(this));

        // ---- device side ----

        internal LifeState State { get; set; }

        // The window's content (android.R.id.content): the layout given to SetContentView.
        internal ViewGroup Content { get; private set; }

        internal Android.Views.Menu OptionsMenu { get; set; }

        internal readonly List<IHostedFragment> Fragments = new List<IHostedFragment>();

        internal Activity Caller { get; set; }

        internal int RequestCode { get; set; } = -1;

        internal Result ResultCode { get; private set; } = Result.Canceled;

        internal Intent ResultData { get; private set; }

        // Applies MvxBind attributes of inflated layouts (an MvvmCross activity gives one).
        internal virtual Action<View, string> Binder => null;

        internal void PerformCreate(Bundle b) => OnCreate(b);
        internal void PerformStart() => OnStart();
        internal void PerformRestart() => OnRestart();
        internal void PerformPostCreate(Bundle b) => OnPostCreate(b);
        internal void PerformResume() => OnResume();
        internal void PerformPostResume() => OnPostResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();
        internal void PerformNewIntent(Intent i) => OnNewIntent(i);
        // After OnResume and OnPostResume: the screen is in front (an MvvmCross view tells its view model).
        internal virtual void Appeared() { }
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        // ---- Activity ----

        public void SetContentView(int layoutResID)
        {
            NewContent();
            LayoutInflater.Inflate(layoutResID, Content, true);
        }

        public void SetContentView(View view)
        {
            NewContent();
            Content.AddView(view);
        }

        void NewContent()
        {
            Content = new Android.Widget.FrameLayout(this) { Id = Android.Resource.Id.Content };
        }

        public View FindViewById(int id) => Content?.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void Finish() => Phone.Finish(this);

        public virtual void OnBackPressed() => Finish();

        public void StartActivityForResult(Intent intent, int requestCode) => Phone.StartActivity(this, intent, requestCode);

        public void StartActivityForResult(Type activityType, int requestCode) => StartActivityForResult(new Intent(this, activityType), requestCode);

        public void SetResult(Result resultCode) => SetResult(resultCode, null);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public void RunOnUiThread(Action action) => Phone.RunOnUiThread(action);

        /// <summary>
        /// Unlike Android, which rebuilds the menu by calling OnCreateOptionsMenu again before
        /// OnPrepareOptionsMenu, this stub only reruns OnPrepareOptionsMenu on the existing menu,
        /// and skips it when no menu exists yet.
        /// </summary>
        public void InvalidateOptionsMenu() => Phone.Post(() => { if (OptionsMenu != null && State != LifeState.Destroyed) OnPrepareOptionsMenu(OptionsMenu); });

        // This device grants what the app asks for.
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // Unlike Android, which shows a system prompt that the user may refuse, this stub asks
            // no one and reports every requested permission as granted.
            Phone.Post(() => OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray()));
        }

        /// <summary>
        /// This stub always answers Granted, while Android returns Denied for a dangerous
        /// permission that the app has not yet been granted.
        /// </summary>
        public Permission CheckSelfPermission(string permission) => Permission.Granted;

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnStart() { }

        protected virtual void OnRestart() { }

        protected virtual void OnPostCreate(Bundle savedInstanceState) { }

        protected virtual void OnResume() { }

        protected virtual void OnPostResume() { }

        protected virtual void OnPause() { }

        protected virtual void OnStop() { }

        protected virtual void OnDestroy() { }

        protected virtual void OnNewIntent(Intent intent) { }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
    }

    internal enum LifeState { Initial, Created, Started, Resumed, Paused, Stopped, Destroyed }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public Dialog(Context context) { Context = context; }

        public Context Context { get; }

        public Window Window { get; } = new Window();

        public bool IsShowing { get; internal set; }

        internal View ContentView { get; set; }

        internal string TitleText { get; set; }

        internal bool Cancelable { get; set; } = true;

        internal Action Dismissed;

        public event EventHandler DismissEvent;

        public event EventHandler CancelEvent;

        public void SetContentView(View view) => ContentView = view;

        public void SetContentView(int layoutResID) => ContentView = LayoutInflater.From(Context).Inflate(layoutResID, null);

        public void SetTitle(string title) => TitleText = title;

        public void SetCancelable(bool flag) => Cancelable = flag;

        public virtual void Show()
        {
            if (IsShowing)
                return;
            IsShowing = true;
            Phone.ShowDialog(this);
        }

        public void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            Phone.CloseDialog(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
            Dismissed?.Invoke();
        }

        public void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }
    }

    public class AlertDialog : Dialog
    {
        protected AlertDialog(Context context) : base(context) { }

        internal string Message { get; set; }

        internal (string Text, EventHandler<DialogClickEventArgs> Handler) Positive, Negative;

        public void SetMessage(string message) => Message = message;

        public override void Show()
        {
            if (ContentView != null)
            {
                base.Show();
                return;
            }
            if (IsShowing)
                return;
            IsShowing = true;
            // A plain alert is a question on the device's screen; the answer runs the button's handler.
            var dialog = new StandIn.Dialog
            {
                Kind = Negative.Text != null ? "confirm" : "alert",
                Title = TitleText,
                Message = Message,
                OkText = Positive.Text,
                CancelText = Negative.Text,
            };
            StandIn.Screen.Ask(dialog).ContinueWith(t => Phone.Post(() =>
            {
                // A faulted or canceled ask, and any answer to a one-button alert, runs the
                // positive handler here. Android runs no button handler when a dialog closes
                // without a button press.
                var ok = t.Status != System.Threading.Tasks.TaskStatus.RanToCompletion || dialog.Kind == "alert" || t.Result != "cancel";
                var button = ok ? Positive : Negative;
                button.Handler?.Invoke(this, new DialogClickEventArgs(ok ? (int)DialogButtonType.Positive : (int)DialogButtonType.Negative));
                Dismiss();
            }));
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;

            public Builder(Context context) { dialog = new AlertDialog(context); }

            public Builder SetTitle(string title) { dialog.TitleText = title; return this; }

            public Builder SetTitle(int titleId) => SetTitle(StandIn.Droid.AppResources.StringOf(titleId));

            public Builder SetMessage(string message) { dialog.Message = message; return this; }

            public Builder SetView(View view) { dialog.ContentView = view; return this; }

            public Builder SetCancelable(bool cancelable) { dialog.Cancelable = cancelable; return this; }

            /// <summary>
            /// A null text becomes "OK" here, and the Negative button's becomes "Cancel". Android
            /// hides a button whose text is empty.
            /// </summary>
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Positive = (text ?? "OK", handler); return this; }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.Negative = (text ?? "Cancel", handler); return this; }

            public AlertDialog Create() => dialog;

            public AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }
        }
    }

    public abstract class Service : Context
    {
        protected Service() { }

        protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual void OnCreate() { }

        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.NotSticky;

        public abstract IBinder OnBind(Intent intent);

        public virtual void OnDestroy() { }

        /// <summary>
        /// This stub queues OnDestroy on each call. Android destroys a service only once, and only
        /// after its bound clients have unbound.
        /// </summary>
        public void StopSelf() => Phone.Post(OnDestroy);
    }

    // Handles each start on a worker thread, then stops.
    public abstract class IntentService : Service
    {
        protected IntentService() { }

        /// <summary>
        /// The name is ignored here, while Android uses it to name the worker thread.
        /// </summary>
        protected IntentService(string name) { }

        protected abstract void OnHandleIntent(Intent intent);

        public override IBinder OnBind(Intent intent) => null;

        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            // Unlike Android's IntentService, which handles the queued intents one at a time on a
            // single worker thread, this stub runs each start on its own pool task, so handlers
            // may overlap.
            System.Threading.Tasks.Task.Run(() =>
            {
                try { OnHandleIntent(intent); }
                catch (System.Exception e) { Phone.Crash(e); }
                // Here OnDestroy is posted after each handled intent. Android destroys the service
                // only once, after its queue is empty.
                Phone.Post(OnDestroy);
            });
            return StartCommandResult.NotSticky;
        }
    }

    // The framework's fragment (android.app.Fragment).
    public class Fragment : Java.Lang.Object, IHostedFragment
    {
        public Fragment() { }

        public Activity Activity { get; private set; }

        public Bundle Arguments { get; set; }

        public View View { get; private set; }

        public int Id { get; private set; }

        public string Tag { get; private set; }

        public bool IsAdded => Activity != null;

        public virtual void OnCreate(Bundle savedInstanceState) { }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }

        public virtual void OnActivityCreated(Bundle savedInstanceState) { }

        public virtual void OnStart() { }

        public virtual void OnResume() { }

        public virtual void OnPause() { }

        public virtual void OnStop() { }

        public virtual void OnDestroyView() { }

        public virtual void OnDestroy() { }

        LifeState IHostedFragment.State { get; set; }
        Activity IHostedFragment.Host => Activity;
        int IHostedFragment.Id => Id;
        string IHostedFragment.Tag => Tag;
        View IHostedFragment.View => View;
        void IHostedFragment.Attach(Activity host, int id, string tag) { Activity = host; Id = id; Tag = tag; }
        View IHostedFragment.CreateView(LayoutInflater inflater, ViewGroup container)
        {
            OnCreate(null);
            View = OnCreateView(inflater, container, null);
            if (View != null)
                OnViewCreated(View, null);
            OnActivityCreated(null);
            return View;
        }
        void IHostedFragment.Start() => OnStart();
        void IHostedFragment.Resume() => OnResume();
        void IHostedFragment.Pause() => OnPause();
        void IHostedFragment.Stop() => OnStop();
        void IHostedFragment.Destroy() { if (View != null) OnDestroyView(); OnDestroy(); Activity = null; }
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly Activity host;

        internal FragmentManager(Activity host) { this.host = host; }

        public Fragment FindFragmentById(int id) => host.Fragments.OfType<Fragment>().LastOrDefault(f => f.Id == id);

        public Fragment FindFragmentByTag(string tag) => host.Fragments.OfType<Fragment>().LastOrDefault(f => f.Tag == tag);
    }
}

namespace Android
{
    // Android's framework resources (android.R).
    public static class Resource
    {
        public static class Id
        {
            public const int Home = 16908332;
            public const int Content = 16908290;
            public const int Text1 = 16908308;
        }
    }
}

namespace StandIn.Droid
{
    // What the device needs of a fragment (framework or AndroidX) to run it with its activity.
    internal interface IHostedFragment
    {
        Android.App.LifeState State { get; set; }
        Android.App.Activity Host { get; }
        int Id { get; }
        string Tag { get; }
        View View { get; }
        void Attach(Android.App.Activity host, int id, string tag);
        View CreateView(LayoutInflater inflater, ViewGroup container);
        void Start();
        void Resume();
        void Pause();
        void Stop();
        void Destroy();
    }
}
