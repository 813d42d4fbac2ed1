// The stand-in device's engine (no Android counterpart in the app): one UI thread with a looper and a
// SynchronizationContext, the activity back stack and lifecycle, dialogs and toasts, and the person's
// input (tap, type, set, run, back, link, push) that the console device (stubs/Device) and the tests drive.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace StandIn.Droid
{
    using Dialog = Android.App.Dialog;

    // A view or fragment that describes itself on the screen (e.g. a map, a tab strip).
    public interface IDescribed
    {
        string Describe();
    }

    // A view that handles a tap itself (e.g. a tab strip: the row is the tab).
    public interface ITappable
    {
        bool Tap(int? row);
    }

    // An activity that shows a view model.
    internal interface IHasViewModel
    {
        object ViewModel { get; }
    }

    public static class Phone
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static Thread uiThread;
        static int pending;
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static long lastWork;
        static readonly List<Activity> stack = new List<Activity>();
        static readonly List<Dialog> dialogs = new List<Dialog>();
        static readonly List<string> toasts = new List<string>();
        static View focused;

        // ---- UI thread ----

        sealed class Looper : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Phone.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }

        static void EnsureThread()
        {
            if (uiThread != null)
                return;
            lock (queue)
            {
                if (uiThread != null)
                    return;
                var t = new Thread(() =>
                {
                    SynchronizationContext.SetSynchronizationContext(new Looper());
                    foreach (var action in queue.GetConsumingEnumerable())
                    {
                        // An uncaught exception is recorded in Errors, and the loop goes on to the
                        // next action. Android would end the app's process instead.
                        try { action(); }
                        catch (Exception e) { Crash(e); }
                        finally
                        {
                            Interlocked.Exchange(ref lastWork, clock.ElapsedMilliseconds);
                            Interlocked.Decrement(ref pending);
                        }
                    }
                }) { IsBackground = true, Name = "UI thread" };
                t.Start();
                uiThread = t;
            }
        }

        public static bool IsUiThread => Thread.CurrentThread == uiThread;

        // Errors the app did not catch on the UI thread (a phone would show "the app has stopped").
        public static List<Exception> Errors { get; } = new List<Exception>();

        public static void Post(Action action)
        {
            EnsureThread();
            Interlocked.Increment(ref pending);
            Interlocked.Exchange(ref lastWork, clock.ElapsedMilliseconds);
            queue.Add(action);
        }

        internal static void RunOnUiThread(Action action)
        {
            if (IsUiThread) action(); else Post(action);
        }

        public static T Invoke<T>(Func<T> func)
        {
            if (IsUiThread)
                return func();
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { result = func(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        public static void Invoke(Action action) => Invoke(() => { action(); return 0; });

        // Counts the app's HTTP requests in flight (HttpClient's diagnostic events), so WaitIdle waits for them.
        sealed class NetworkWatch : IObserver<System.Diagnostics.DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public static int InFlight;

            public void OnNext(System.Diagnostics.DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(this, name => name.StartsWith("System.Net.Http.HttpRequestOut"));
            }

            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key.EndsWith(".Start")) Interlocked.Increment(ref InFlight);
                else if (e.Key.EndsWith(".Stop")) { Interlocked.Decrement(ref InFlight); Interlocked.Exchange(ref lastWork, clock.ElapsedMilliseconds); }
            }

            public void OnCompleted() { }

            public void OnError(Exception error) { }
        }

        static Phone() => System.Diagnostics.DiagnosticListener.AllListeners.Subscribe(new NetworkWatch());

        // Waits until the UI thread has had nothing to do and no HTTP request has been in flight for `quiet`
        // (default 700 ms: longer than the app's short delays, e.g. the 500 ms search interval); false on timeout.
        public static bool WaitIdle(TimeSpan timeout, TimeSpan? quiet = null)
        {
            var q = (long)(quiet ?? TimeSpan.FromMilliseconds(700)).TotalMilliseconds;
            var end = clock.ElapsedMilliseconds + (long)timeout.TotalMilliseconds;
            while (clock.ElapsedMilliseconds < end)
            {
                if (Volatile.Read(ref pending) == 0 && Volatile.Read(ref NetworkWatch.InFlight) <= 0 && clock.ElapsedMilliseconds - Interlocked.Read(ref lastWork) >= q)
                    return true;
                Thread.Sleep(20);
            }
            return false;
        }

        internal static void Crash(Exception e)
        {
            lock (Errors)
                Errors.Add(e);
            Console.Error.WriteLine(e);
            Screen.Show("[error] " + e.GetType().Name + ": " + e.Message);
        }

        // ---- the app ----

        public static Activity Foreground { get { lock (stack) return stack.LastOrDefault(); } }

        public static IReadOnlyList<Activity> Activities { get { lock (stack) return stack.ToList(); } }

        // The view model on the screen: the foreground activity's, or the one shown as it is.
        public static object ShownViewModel => (Foreground as IHasViewModel)?.ViewModel;

        // Starts the app as a phone does: its Application subclass (if any), then the launcher activity.
        public static void Start(System.Type launcherActivity)
        {
            Invoke(() =>
            {
                var appType = launcherActivity.Assembly.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && !t.IsAbstract);
                if (appType != null)
                {
                    var app = (Application)(appType.GetConstructor(new[] { typeof(IntPtr), typeof(Android.Runtime.JniHandleOwnership) }) is ConstructorInfo c
                        ? c.Invoke(new object[] { IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer })
                        : Activator.CreateInstance(appType));
                    Application.Context = app;
                    app.OnCreate();
                }
                var intent = new Intent(Intent.ActionMain) { Component = launcherActivity };
                intent.AddCategory(Intent.CategoryLauncher);
                Launch(null, intent, -1);
            });
        }

        // Closes every activity and dialog (the app is stopped).
        public static void Stop()
        {
            Invoke(() =>
            {
                foreach (var d in dialogs.ToList())
                    d.Dismiss();
                foreach (var a in Activities.Reverse())
                {
                    a.IsFinishing = true;
                    if (a.State == LifeState.Resumed) Pause(a);
                    if (a.State != LifeState.Stopped) Stop(a);
                    Destroy(a);
                }
                lock (stack) stack.Clear();
                lock (toasts) toasts.Clear();
                focused = null;
            });
        }

        internal static void StartActivity(Activity caller, Intent intent, int requestCode)
        {
            if (Resolve(intent) == null)
                throw new ActivityNotFoundException("No Activity found to handle Intent { " + intent + " }");
            Post(() => Launch(caller, intent, requestCode));
        }

        static readonly HashSet<string> webSchemes = new HashSet<string> { "http", "https" };
        static readonly HashSet<string> smsSchemes = new HashSet<string> { "sms", "smsto", "mms", "mmsto" };

        // The package of the app that handles the intent, or null when none does.
        internal static string Resolve(Intent intent)
        {
            if (intent.Component != null || AppActivityFor(intent) != null)
                return AppResources.PackageName;
            var scheme = intent.Data?.Scheme;
            string package = null;
            if (intent.Action == Intent.ActionView && scheme != null && webSchemes.Contains(scheme)) package = "com.android.chrome";
            else if ((intent.Action == Intent.ActionView || intent.Action == Intent.ActionSendto) && scheme != null && smsSchemes.Contains(scheme)) package = "com.android.messaging";
            else if (intent.Action == Intent.ActionDial || scheme == "tel") package = "com.android.dialer";
            else if (intent.Action == Intent.ActionSend) package = "com.android.messaging";
            else if (intent.Action == "com.instagram.share.ADD_TO_STORY") package = "com.instagram.android";
            if (intent.Package != null && intent.Package != package)
                return null;
            return package;
        }

        static IEnumerable<System.Type> AppActivities()
        {
            var entry = AppResources.ResourceClass?.Assembly;
            var assemblies = entry != null ? new[] { entry } : AppDomain.CurrentDomain.GetAssemblies();
            return assemblies.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract && t.GetCustomAttributes<IntentFilterAttribute>().Any());
        }

        // The app's activity whose [IntentFilter] takes the intent (a link: action, scheme, host, path).
        static System.Type AppActivityFor(Intent intent)
        {
            if (intent.Data == null)
                return null;
            foreach (var type in AppActivities())
                foreach (var f in type.GetCustomAttributes<IntentFilterAttribute>())
                {
                    // Intent categories are not compared with the filter's here. Android requires
                    // every category of the intent, such as the browsable one Link adds, to be
                    // listed in the filter.
                    if (!f.Actions.Contains(intent.Action) || (f.DataScheme != null && f.DataScheme != intent.Data.Scheme))
                        continue;
                    var host = intent.Data.Host ?? "";
                    if (f.DataHost != null && !(f.DataHost.StartsWith("*.") ? host.EndsWith(f.DataHost.Substring(1)) || host == f.DataHost.Substring(2) : host == f.DataHost))
                        continue;
                    var path = intent.Data.Path ?? "";
                    if (f.DataPath != null && path != f.DataPath) continue;
                    if (f.DataPathPrefix != null && !path.StartsWith(f.DataPathPrefix)) continue;
                    if (f.DataPathPattern != null && !Regex.IsMatch(path, "^" + string.Concat(f.DataPathPattern.Select(ch => ch == '.' ? "." : ch == '*' ? "*" : Regex.Escape(ch.ToString()))) + "$")) continue;
                    return type;
                }
            return null;
        }

        /// <summary>
        /// Every launch adds a new instance on top of the stack. Launch modes and intent flags
        /// other than NoHistory are not honoured here, whereas on Android flags such as ClearTop or
        /// SingleTop can reuse an activity already in the task.
        /// </summary>
        static void Launch(Activity caller, Intent intent, int requestCode)
        {
            var type = intent.Component ?? AppActivityFor(intent);
            var activity = type == null ? new ExternalApp() : (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            activity.Caller = caller;
            activity.RequestCode = requestCode;
            var previous = Foreground;
            if (previous != null && previous.State == LifeState.Resumed)
                Pause(previous);
            lock (stack) stack.Add(activity);
            activity.State = LifeState.Created;
            activity.PerformCreate(null);
            if (activity.IsFinishing)
            {
                FinishNow(activity);
                return;
            }
            Start(activity);
            activity.PerformPostCreate(null);
            Resume(activity);
            if (previous != null && previous.State == LifeState.Paused)
                Stop(previous);
            if (previous != null && previous.Intent?.Flags.HasFlag(ActivityFlags.NoHistory) == true || previous?.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                Finish(previous);
        }

        internal static void Finish(Activity activity)
        {
            if (activity.IsFinishing && activity.State != LifeState.Created)
                return;
            activity.IsFinishing = true;
            if (activity.State == LifeState.Created)
                return; // finished inside OnCreate: Launch ends it
            Post(() => FinishNow(activity));
        }

        static void FinishNow(Activity activity)
        {
            lock (stack)
                if (!stack.Contains(activity))
                    return;
            var wasTop = Foreground == activity;
            if (activity.State == LifeState.Resumed)
                Pause(activity);
            lock (stack) stack.Remove(activity);
            var caller = activity.Caller;
            // The result goes to the caller at once, even when the caller is not on top. Android
            // holds a result until its caller comes back to the front.
            if (activity.RequestCode >= 0 && caller != null && caller.State != LifeState.Destroyed)
            {
                if (caller == Foreground && caller.State == LifeState.Stopped)
                {
                    caller.PerformRestart();
                    Start(caller);
                }
                caller.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
            }
            var top = Foreground;
            if (wasTop && top != null && top.State != LifeState.Resumed)
            {
                if (top.State == LifeState.Stopped)
                {
                    top.PerformRestart();
                    Start(top);
                }
                Resume(top);
            }
            if (activity.State != LifeState.Stopped && activity.State != LifeState.Created)
                Stop(activity);
            Destroy(activity);
        }

        static void Start(Activity a)
        {
            a.PerformStart();
            a.State = LifeState.Started;
            foreach (var f in a.Fragments.ToList())
                BringUp(f);
        }

        static void Resume(Activity a)
        {
            a.PerformResume();
            a.State = LifeState.Resumed;
            foreach (var f in a.Fragments.ToList())
                BringUp(f);
            // The menu is built and prepared only on the first resume, while OptionsMenu is still
            // null. Android calls OnPrepareOptionsMenu again each time before the menu is shown.
            if (a.OptionsMenu == null)
            {
                a.OptionsMenu = new Android.Views.Menu();
                if (a.OnCreateOptionsMenu(a.OptionsMenu))
                    a.OnPrepareOptionsMenu(a.OptionsMenu);
            }
            a.PerformPostResume();
            a.Appeared();
        }

        static void Pause(Activity a)
        {
            foreach (var f in a.Fragments.Where(f => f.State == LifeState.Resumed).ToList())
            {
                f.Pause();
                f.State = LifeState.Paused;
            }
            a.PerformPause();
            a.State = LifeState.Paused;
        }

        static void Stop(Activity a)
        {
            foreach (var f in a.Fragments.Where(f => f.State == LifeState.Paused || f.State == LifeState.Started).ToList())
            {
                f.Stop();
                f.State = LifeState.Stopped;
            }
            a.PerformStop();
            a.State = LifeState.Stopped;
        }

        static void Destroy(Activity a)
        {
            foreach (var f in a.Fragments.ToList())
                RemoveFragment(f);
            foreach (var d in dialogs.Where(d => d.Context == a).ToList())
                d.Dismiss();
            a.PerformDestroy();
            a.State = LifeState.Destroyed;
        }

        // Brings a fragment to its activity's state (started, resumed).
        internal static void BringUp(IHostedFragment f)
        {
            var host = f.Host;
            if (host == null)
                return;
            var target = host.State;
            if ((target == LifeState.Started || target == LifeState.Resumed || target == LifeState.Paused) && (f.State == LifeState.Initial || f.State == LifeState.Created || f.State == LifeState.Stopped))
            {
                f.Start();
                f.State = LifeState.Started;
            }
            if (target == LifeState.Resumed && (f.State == LifeState.Started || f.State == LifeState.Paused))
            {
                f.Resume();
                f.State = LifeState.Resumed;
            }
        }

        internal static void RemoveFragment(IHostedFragment f)
        {
            var host = f.Host;
            if (host == null || !host.Fragments.Remove(f))
                return;
            if (f.State == LifeState.Resumed) { f.Pause(); f.State = LifeState.Paused; }
            if (f.State == LifeState.Paused || f.State == LifeState.Started) { f.Stop(); f.State = LifeState.Stopped; }
            f.Destroy();
            f.State = LifeState.Destroyed;
        }

        // A <fragment> element of a layout: the fragment is created, added to its activity and gives its view.
        internal static View CreateFragmentView(Context context, string className, int id, string tag, ViewGroup parent)
        {
            var type = ViewTypes.Find(className ?? "", typeof(IHostedFragment))
                ?? throw new InflateException("Binary XML file: error inflating class fragment: no fragment class " + className);
            var fragment = (IHostedFragment)Activator.CreateInstance(type);
            var host = context as Activity;
            fragment.Attach(host, id, tag);
            host?.Fragments.Add(fragment);
            fragment.State = LifeState.Created;
            var view = fragment.CreateView(LayoutInflater.From(context), parent) ?? new FrameLayout(context);
            view.Id = id;
            BringUp(fragment);
            return view;
        }

        /// <summary>
        /// An intent with no component gives null here, whereas Android throws
        /// IllegalArgumentException for an implicit service intent. Each call also creates a new
        /// Service, runs OnCreate and passes start id 1. Android runs OnCreate once for a running
        /// service and gives each start its own id.
        /// </summary>
        internal static ComponentName StartService(Context context, Intent intent)
        {
            if (intent.Component == null)
                return null;
            Post(() =>
            {
                var service = (Service)Activator.CreateInstance(intent.Component);
                service.OnCreate();
                service.OnStartCommand(intent, 0, 1);
            });
            return new ComponentName(AppResources.PackageName, intent.Component.FullName);
        }

        // ---- screen: dialogs, toasts, focus ----

        internal static void ShowDialog(Dialog dialog)
        {
            lock (dialogs) dialogs.Add(dialog);
            Screen.Show("[dialog] " + (dialog.TitleText ?? dialog.GetType().Name) + " opened (see screen)");
        }

        internal static void CloseDialog(Dialog dialog)
        {
            lock (dialogs) dialogs.Remove(dialog);
        }

        /// <summary>
        /// A toast stays listed until the next Describe, which shows and then clears it. Android
        /// toasts disappear after a set time.
        /// </summary>
        internal static void Toast(string text)
        {
            lock (toasts) toasts.Add(text);
            Screen.Show("[toast] " + text);
        }

        internal static void Focus(View view)
        {
            var old = focused;
            focused = view;
            old?.SetFocused(false);
            view?.SetFocused(true);
        }

        internal static bool IsInForeground(View view)
        {
            var root = view;
            while (root.ParentGroup != null)
                root = root.ParentGroup;
            return Roots().Contains(root);
        }

        // The view trees a person sees, topmost first: open dialogs, then the foreground activity's action bar and content.
        static List<View> Roots()
        {
            var roots = new List<View>();
            lock (dialogs)
                roots.AddRange(dialogs.AsEnumerable().Reverse().Select(d => d.ContentView).Where(v => v != null));
            var a = Foreground;
            if (a is AndroidX.AppCompat.App.AppCompatActivity compat && compat.SupportActionBar is var bar && bar != null && bar.IsShowing && bar.ShowCustom && bar.CustomView != null)
                roots.Add(bar.CustomView);
            if (a?.Content != null)
                roots.Add(a.Content);
            return roots;
        }

        public static IEnumerable<View> Descendants(View view)
        {
            if (view == null)
                yield break;
            yield return view;
            if (view is ViewGroup g)
                foreach (var c in g.Children.ToList())
                    foreach (var d in Descendants(c))
                        yield return d;
        }

        static IEnumerable<View> Shown(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                yield break;
            yield return view;
            if (view is ViewGroup g)
                foreach (var c in g.ShownChildren.ToList())
                    foreach (var d in Shown(c))
                        yield return d;
        }

        // ---- what the screen shows ----

        public static string Describe() => Invoke(() =>
        {
            var sb = new StringBuilder();
            var a = Foreground;
            if (a == null)
                sb.AppendLine("(home screen: the app is not running)");
            else if (a is IDescribed d)
                sb.AppendLine(d.Describe());
            else
            {
                var vm = (a as IHasViewModel)?.ViewModel;
                sb.AppendLine("== " + a.GetType().Name + (vm != null ? " (" + vm.GetType().Name + ")" : "") + " ==");
                if (a is AndroidX.AppCompat.App.AppCompatActivity compat && compat.SupportActionBar is var bar && bar != null && bar.IsShowing)
                {
                    sb.AppendLine(("[action bar]" + (bar.HomeAsUp ? " [home]" : "") + (bar.ShowTitle ? " " + (bar.Title ?? a.Title ?? "") : "")).TrimEnd());
                    if (bar.ShowCustom && bar.CustomView != null)
                        DescribeView(sb, bar.CustomView, 1);
                }
                var items = a.OptionsMenu?.Items.Where(i => i.IsVisible).ToList();
                if (items != null && items.Count > 0)
                    sb.AppendLine("[menu] " + string.Join(", ", items.Select(i => i.Title + " (" + i.ItemId + ")")));
                if (a.Content != null)
                    foreach (var c in a.Content.ShownChildren)
                        DescribeView(sb, c, 0);
            }
            lock (dialogs)
                foreach (var dialog in dialogs)
                {
                    sb.AppendLine("[dialog]" + (dialog.TitleText != null ? " " + dialog.TitleText : "") + (dialog is AlertDialog ad && ad.Message != null ? ": " + ad.Message : ""));
                    DescribeView(sb, dialog.ContentView, 1);
                }
            var question = Screen.Current;
            if (question != null)
                sb.AppendLine(question.ToString());
            lock (toasts)
            {
                foreach (var t in toasts)
                    sb.AppendLine("[toast] " + t);
                toasts.Clear();
            }
            return sb.ToString().TrimEnd();
        });

        static readonly HashSet<System.Type> plainLayouts = new HashSet<System.Type> { typeof(View), typeof(LinearLayout), typeof(RelativeLayout), typeof(FrameLayout), typeof(ScrollView), typeof(ViewGroup) };

        static void DescribeView(StringBuilder sb, View v, int depth)
        {
            if (v == null)
                return;
            var indent = new string(' ', depth * 2);
            var idName = v.Id > 0 ? AppResources.IdName(v.Id) : null;
            if (v.Visibility != ViewStates.Visible)
            {
                if (idName != null)
                    sb.AppendLine(indent + v.GetType().Name + " #" + idName + " (" + v.Visibility.ToString().ToLowerInvariant() + ")");
                return;
            }
            var own = v is IDescribed described ? described.Describe()
                : v.GetType().GetMethod("ToString", System.Type.EmptyTypes).DeclaringType != typeof(object) ? v.ToString() : null;
            if (own != null)
            {
                sb.AppendLine(indent + v.GetType().Name + (idName != null ? " #" + idName : "") + " " + own.Replace("\n", "\n" + indent + "  "));
                return;
            }
            var skip = idName == null && plainLayouts.Contains(v.GetType());
            if (!skip)
                sb.AppendLine(indent + Line(v, idName));
            var inner = skip ? depth : depth + 1;
            if (v is AdapterView || v is RecyclerView)
            {
                var rows = ((ViewGroup)v).Children.ToList();
                if (rows.Count == 0)
                    sb.AppendLine(new string(' ', inner * 2) + "(no rows)");
                for (int i = 0; i < rows.Count; i++)
                    sb.AppendLine(new string(' ', inner * 2) + "[" + i + "] " + RowLine(rows[i]));
                if (v is RecyclerView rv && rv.ScrolledTo > 0)
                    sb.AppendLine(new string(' ', inner * 2) + "(scrolled to row " + rv.ScrolledTo + ")");
                return;
            }
            if (v is ViewGroup g)
            {
                if (g is AndroidX.DrawerLayout.Widget.DrawerLayout dl && dl.FirstDrawer != null && !dl.IsDrawerOpen(dl.FirstDrawer))
                    sb.AppendLine(new string(' ', inner * 2) + "(drawer closed: tap home to open)");
                foreach (var c in g.ShownChildren)
                    DescribeView(sb, c, inner);
            }
        }

        static string Line(View v, string idName)
        {
            var s = v.GetType().Name + (idName != null ? " #" + idName : "");
            if (v is TextView t)
            {
                s += " \"" + t.Text + "\"";
                if (string.IsNullOrEmpty(t.Text) && t.Hint != null)
                    s += " hint \"" + t.Hint + "\"";
                if (t is CompoundButton cb && cb.Checked)
                    s += " [checked]";
                if (v == focused)
                    s += " [focused]";
            }
            if (v is ImageView iv && iv.Drawable != null)
                s += " [" + iv.Drawable.Source + "]";
            if (!v.Enabled)
                s += " (disabled)";
            return s;
        }

        static string RowLine(View row)
        {
            var parts = new List<string>();
            foreach (var v in Shown(row))
            {
                var idName = v.Id > 0 ? AppResources.IdName(v.Id) : null;
                if (v is TextView t && t.Text != "")
                    parts.Add((idName != null ? "#" + idName + " " : "") + "\"" + t.Text + "\"" + (t is CompoundButton cb && cb.Checked ? " [checked]" : ""));
                else if (idName != null && !(v is ViewGroup))
                    parts.Add("#" + idName + (v is ImageView iv && iv.Drawable != null ? " [" + iv.Drawable.Source + "]" : ""));
            }
            return parts.Count == 0 ? row.GetType().Name : string.Join("  ", parts);
        }

        // ---- what the person does ----

        static View FindShown(string viewId, int? row, out bool inRow)
        {
            inRow = false;
            var id = AppResources.IdOf("id", viewId);
            if (id == 0)
                return null;
            var shown = Roots().SelectMany(Shown).ToList();
            var view = shown.FirstOrDefault(v => v.Id == id && !InsideList(v));
            if (view != null || row == null)
                return view ?? shown.FirstOrDefault(v => v.Id == id);
            foreach (var list in shown.Where(v => v is AdapterView || v is RecyclerView).Cast<ViewGroup>())
            {
                var r = list.GetChildAt(row.Value);
                var inner = Shown(r).FirstOrDefault(v => v.Id == id);
                if (inner != null)
                {
                    inRow = true;
                    return inner;
                }
            }
            return null;
        }

        static bool InsideList(View v)
        {
            for (var p = v.ParentGroup; p != null; p = p.ParentGroup)
                if (p is AdapterView || p is RecyclerView)
                    return true;
            return false;
        }

        // Taps a view by its id name ("btnDone"), a row of a list ("left_drawer", 2) or a view inside a row;
        // "home" is the action bar's home button, and a menu item is tapped by its title.
        public static bool Tap(string viewId, int? row = null) => Invoke(() =>
        {
            var a = Foreground;
            if (a == null)
                return false;
            if (viewId == "home" || viewId == "up")
                return a.OnOptionsItemSelected(new MenuItem(0, Android.Resource.Id.Home, "home"));
            var item = a.OptionsMenu?.Items.FirstOrDefault(i => i.IsVisible && (string.Equals(i.Title, viewId, StringComparison.OrdinalIgnoreCase) || i.ItemId.ToString() == viewId));
            if (item != null)
                return a.OnOptionsItemSelected(item);
            var view = FindShown(viewId, row, out var inRow);
            if (view == null)
                return false;
            if (view is ITappable tappable)
                return tappable.Tap(row);
            if (row != null && !inRow)
            {
                if (view is AdapterView list)
                    return row < list.ChildCount && list.PerformItemClick(list.GetChildAt(row.Value), row.Value, row.Value);
                if (view is RecyclerView rv)
                    return row < rv.Holders.Count && rv.Holders[row.Value].ItemView.PerformClick();
                if (view is ViewGroup group)
                    return row < group.ChildCount && group.GetChildAt(row.Value).PerformClick();
            }
            return view.PerformClick();
        });

        // Types text into a text field (it gets the focus first).
        public static bool Type(string viewId, string text) => Invoke(() =>
        {
            if (!(FindShown(viewId, null, out _) is TextView field) || !field.Enabled)
                return false;
            field.RequestFocus();
            field.Text = text;
            return true;
        });

        static PropertyInfo Member(object vm, string name) =>
            vm?.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0)
                .OrderBy(p => p.Name == name ? 0 : 1).FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));

        // Sets a property of the shown view model from text; a dotted path reaches into it (User.Name).
        public static bool Set(string property, string value) => Invoke(() =>
        {
            object target = ShownViewModel;
            var path = property.Split('.');
            foreach (var name in path.Take(path.Length - 1))
                target = Member(target, name)?.GetValue(target);
            var p = Member(target, path.Last());
            if (p == null || !p.CanWrite)
                return false;
            p.SetValue(target, ConvertText(value, p.PropertyType));
            return true;
        });

        // Runs a command of the shown view model ("Login" or "LoginCommand"), with an optional argument.
        public static bool Run(string command, string argument = null) => Invoke(() =>
        {
            var vm = ShownViewModel;
            var p = Member(vm, command) is PropertyInfo m && typeof(ICommand).IsAssignableFrom(m.PropertyType) ? m : Member(vm, command + "Command");
            if (p == null || !(p.GetValue(vm) is ICommand cmd))
                return false;
            var generic = cmd.GetType().GetInterfaces().Concat(BaseTypes(cmd.GetType())).FirstOrDefault(t => t.IsGenericType && t.GetGenericArguments().Length == 1 && t.Name.Contains("Command"));
            object arg = argument;
            if (argument != null && generic != null)
            {
                var type = generic.GetGenericArguments()[0];
                arg = type.IsClass && type != typeof(string) && type != typeof(object) ? Item(vm, type, argument) : ConvertText(argument, type);
                if (arg == null)
                    return false;
            }
            if (!cmd.CanExecute(arg))
                return false;
            cmd.Execute(arg);
            return true;
        });

        static IEnumerable<System.Type> BaseTypes(System.Type t)
        {
            for (; t != null; t = t.BaseType)
                yield return t;
        }

        internal static object ConvertText(string text, System.Type type)
        {
            var t = Nullable.GetUnderlyingType(type) ?? type;
            if (text == null || (text == "null" && !t.IsValueType))
                return null;
            if (t == typeof(string) || t == typeof(object)) return text;
            if (t.IsEnum) return Enum.Parse(t, text, true);
            if (t == typeof(DateTime)) return DateTime.Parse(text, CultureInfo.InvariantCulture);
            return Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
        }

        // The back key: answers an open question with "cancel", closes a dialog or an open drawer, else the activity's back.
        public static bool Back() => Invoke(() =>
        {
            if (Screen.Current != null)
                return Screen.Answer("cancel");
            Dialog top;
            lock (dialogs) top = dialogs.LastOrDefault();
            if (top != null)
            {
                if (top.Cancelable) top.Cancel();
                return true;
            }
            var a = Foreground;
            if (a == null)
                return false;
            var drawer = a.Content == null ? null : Descendants(a.Content).OfType<AndroidX.DrawerLayout.Widget.DrawerLayout>().FirstOrDefault(dl => dl.FirstDrawer != null && dl.IsDrawerOpen(dl.FirstDrawer));
            if (drawer != null)
                drawer.CloseDrawers();
            else
                a.OnBackPressed();
            return true;
        });

        // Opens a link as a browser would: the app's activity whose intent filter takes it (a new one, or the
        // running one gets it through OnNewIntent); false when the app does not take it.
        public static bool Link(string url) => Invoke(() =>
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            intent.AddCategory(Intent.CategoryBrowsable);
            var type = AppActivityFor(intent);
            if (type == null)
                return false;
            var running = Activities.LastOrDefault(x => x.GetType() == type && !x.IsFinishing);
            if (running == null)
            {
                Post(() => Launch(null, intent, -1));
                return true;
            }
            foreach (var above in Activities.SkipWhile(x => x != running).Skip(1).Reverse().ToList())
            {
                above.IsFinishing = true;
                FinishNow(above);
            }
            if (running.State == LifeState.Resumed)
                Pause(running);
            running.PerformNewIntent(intent);
            if (running.State == LifeState.Stopped)
            {
                running.PerformRestart();
                Start(running);
            }
            Resume(running);
            return true;
        });

        // The person taps a push notification carrying a deal (the push SDK stand-in delivers it to the app).
        public static bool Push(string dealId, string uniqueId) => Sdk.Push(dealId, uniqueId);

        // ---- a view model with no view in the app ----

        internal static string DescribeViewModel(object vm)
        {
            var sb = new StringBuilder();
            sb.AppendLine("== " + vm.GetType().Name + " (no view in this app: its properties and commands) ==");
            var props = vm.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0 && p.DeclaringType.Namespace?.StartsWith("MvvmCross") != true).OrderBy(p => p.Name).ToList();
            var commands = new List<string>();
            foreach (var p in props)
            {
                if (typeof(ICommand).IsAssignableFrom(p.PropertyType))
                {
                    commands.Add(p.Name);
                    continue;
                }
                object value;
                try { value = p.GetValue(vm); }
                catch (Exception e) { value = "(" + (e.InnerException ?? e).GetType().Name + ")"; }
                if (value is IEnumerable list && !(value is string))
                {
                    var items = list.Cast<object>().ToList();
                    sb.AppendLine("  " + p.Name + ": " + items.Count + " item(s)" + (p.CanWrite ? "" : ""));
                    for (int i = 0; i < items.Count && i < 30; i++)
                        sb.AppendLine("    [" + i + "] " + Summary(items[i]));
                }
                else
                {
                    sb.AppendLine("  " + p.Name + " = " + Summary(value) + (p.CanWrite && p.SetMethod.IsPublic ? "" : " (read-only)"));
                    foreach (var inner in Lists(value))
                    {
                        sb.AppendLine("    " + inner.Key + ": " + inner.Value.Count + " item(s)");
                        for (int i = 0; i < inner.Value.Count && i < 30; i++)
                            sb.AppendLine("      [" + i + "] " + Summary(inner.Value[i]));
                    }
                }
            }
            sb.AppendLine("  commands: " + string.Join(", ", commands));
            return sb.ToString().TrimEnd();
        }

        // The lists an object of the app's model holds (a university's campuses), by property name.
        static IEnumerable<KeyValuePair<string, List<object>>> Lists(object value) =>
            value == null || value is string || value.GetType().Namespace?.StartsWith("System") == true ? Enumerable.Empty<KeyValuePair<string, List<object>>>()
            : value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0 && typeof(IEnumerable).IsAssignableFrom(p.PropertyType) && p.PropertyType != typeof(string))
                .Select(p => new KeyValuePair<string, List<object>>(p.Name, (p.GetValue(value) as IEnumerable)?.Cast<object>().ToList())).Where(l => l.Value != null);

        // An item of the shown view model's lists (or of its objects' lists) of the given type, found by its id.
        static object Item(object vm, System.Type type, string id) =>
            vm.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0)
                .Select(p => { try { return p.GetValue(vm); } catch { return null; } })
                .SelectMany(v => v is IEnumerable l && !(v is string) ? l.Cast<object>() : Lists(v).SelectMany(x => x.Value))
                .FirstOrDefault(x => type.IsInstanceOfType(x) && string.Equals(Convert.ToString(x.GetType().GetProperty("id", BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)?.GetValue(x), CultureInfo.InvariantCulture), id));

        static string Summary(object value)
        {
            if (value == null) return "null";
            if (value is string s) return "\"" + s + "\"";
            var t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is decimal || value is DateTime) return Convert.ToString(value, CultureInfo.InvariantCulture);
            if (t.GetMethod("ToString", System.Type.EmptyTypes).DeclaringType != typeof(object)) return value.ToString();
            var simple = t.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0 && (p.PropertyType.IsPrimitive || p.PropertyType == typeof(string))).Take(6)
                .Select(p => { try { return p.Name + "=" + Summary(p.GetValue(value)); } catch { return p.Name + "=?"; } });
            return "{" + string.Join(", ", simple) + "}";
        }
    }

    // An app of the phone other than this one (messages, browser, ...): shows the intent it was given.
    sealed class ExternalApp : Activity, IDescribed
    {
        public string Describe()
        {
            var package = Phone.Resolve(Intent) ?? "?";
            return "== external app " + package + " (back returns to the app) ==\n  " + Intent.ToString().Replace(", ", "\n  ");
        }
    }
}
