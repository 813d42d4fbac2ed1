// Stand-in for Mono.Android's Android.Content, Android.Content.PM, Android.Content.Res, Android.OS,
// Android.Net and Android.Preferences: a plain device's context, intents, bundles and preferences
// (kept as JSON in StandIn.DeviceStorage.Folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.App;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using StandIn.Droid;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";
        public const string ConnectivityService = "connectivity";

        public Context() { }

        protected Context(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual Context ApplicationContext => Application.Context;

        public virtual string PackageName => AppResources.PackageName;

        public virtual Java.IO.File FilesDir
        {
            get
            {
                var dir = new Java.IO.File(System.IO.Path.Combine(StandIn.DeviceStorage.Folder, "files"));
                dir.Mkdirs();
                return dir;
            }
        }

        public virtual Java.IO.File CacheDir
        {
            get
            {
                var dir = new Java.IO.File(System.IO.Path.Combine(StandIn.DeviceStorage.Folder, "cache"));
                dir.Mkdirs();
                return dir;
            }
        }

        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();

        public virtual PackageManager PackageManager { get; } = new PackageManager();

        public virtual Android.Content.Res.Resources Resources => Android.Content.Res.Resources.System;

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            // Any name other than the layout inflater gives null here, ConnectivityService
            // included. Android instead returns the matching system service object, such as a
            // ConnectivityManager.
            return name == LayoutInflaterService ? Android.Views.LayoutInflater.From(this) : null;
        }

        public string GetString(int resId) => AppResources.StringOf(resId);

        public Drawable GetDrawable(int id) => Drawable.FromResource(id);

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(name);

        public virtual void StartActivity(Intent intent) => Phone.StartActivity(this as Activity, intent, -1);

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public virtual ComponentName StartService(Intent service) => Phone.StartService(this, service);
    }

    public enum FileCreationMode { Private = 0 }

    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(string packageName, string className) { PackageName = packageName; ClassName = className; }

        public string PackageName { get; }

        public string ClassName { get; }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        GrantWriteUriPermission = 0x2,
        NoHistory = 0x40000000,
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        ClearTop = 0x4000000,
        ClearTask = 0x8000,
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";

        public Intent() { }

        public Intent(string action) { Action = action; }

        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

        /// <summary>
        /// Sets Component to the managed Type itself, while Android builds a ComponentName from the
        /// context's package and the class name.
        /// </summary>
        public Intent(Context packageContext, Type type) { Component = type; }

        public Intent(Intent o)
        {
            Action = o.Action; Data = o.Data; Type = o.Type; Package = o.Package; Component = o.Component; Flags = o.Flags;
            Categories = new List<string>(o.Categories);
            Extras.PutAll(o.Extras);
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string DataString => Data?.ToString();

        public string Type { get; set; }

        public string Package { get; private set; }

        public ActivityFlags Flags { get; set; }

        public IList<string> Categories { get; private set; } = new List<string>();

        public Bundle Extras { get; } = new Bundle();

        // The app's activity or service class this intent names (an explicit intent), or null.
        public Type Component { get; set; }

        public Intent SetAction(string action) { Action = action; return this; }

        public Intent SetClass(Context packageContext, Type type) { Component = type; return this; }

        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        public Intent AddCategory(string category) { Categories.Add(category); return this; }

        // As on Android, setting the type clears the data and setting the data clears the type.
        public Intent SetType(string type) { Type = type; Data = null; return this; }

        public Intent SetData(Android.Net.Uri data) { Data = data; Type = null; return this; }

        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }

        public Intent SetPackage(string packageName) { Package = packageName; return this; }

        public Intent PutExtra(string name, string value) { Extras.Put(name, value); return this; }

        public Intent PutExtra(string name, bool value) { Extras.Put(name, value); return this; }

        public Intent PutExtra(string name, int value) { Extras.Put(name, value); return this; }

        public Intent PutExtra(string name, long value) { Extras.Put(name, value); return this; }

        public Intent PutExtra(string name, string[] value) { Extras.Put(name, value); return this; }

        public Intent PutExtra(string name, IParcelable value) { Extras.Put(name, value); return this; }

        public Intent PutExtra(string name, Java.IO.ISerializable value) { Extras.Put(name, value); return this; }

        public Intent PutExtras(Bundle extras) { Extras.PutAll(extras); return this; }

        public bool HasExtra(string name) => Extras.ContainsKey(name);

        public string GetStringExtra(string name) => Extras.GetString(name);

        public bool GetBooleanExtra(string name, bool defaultValue) => Extras.GetBoolean(name, defaultValue);

        public int GetIntExtra(string name, int defaultValue) => Extras.GetInt(name, defaultValue);

        /// <summary>
        /// Returns the target itself and drops the title, unlike Android, which wraps the target in
        /// a new chooser intent that carries it and the title as extras.
        /// </summary>
        public static Intent CreateChooser(Intent target, string title) => target;

        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null) parts.Add("action=" + Action);
            if (Data != null) parts.Add("data=" + Data);
            if (Type != null) parts.Add("type=" + Type);
            if (Package != null) parts.Add("package=" + Package);
            if (Component != null) parts.Add("component=" + Component.Name);
            foreach (var key in Extras.KeySet())
                parts.Add("extra " + key + "=" + Bundle.Show(Extras.Get(key)));
            return string.Join(", ", parts);
        }
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException() { }

        public ActivityNotFoundException(string message) : base(message) { }
    }

    public interface IDialogInterface : Android.Runtime.IJavaObject
    {
        void Cancel();

        void Dismiss();
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }

        public int Which { get; }
    }

    public interface ISharedPreferences : Android.Runtime.IJavaObject
    {
        ISharedPreferencesEditor Edit();

        string GetString(string key, string defValue);

        bool GetBoolean(string key, bool defValue);

        int GetInt(string key, int defValue);

        bool Contains(string key);

        IDictionary<string, object> All { get; }
    }

    public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
    {
        ISharedPreferencesEditor PutString(string key, string value);

        ISharedPreferencesEditor PutBoolean(string key, bool value);

        ISharedPreferencesEditor PutInt(string key, int value);

        ISharedPreferencesEditor Remove(string key);

        ISharedPreferencesEditor Clear();

        bool Commit();

        void Apply();
    }

    // A preferences file: shared_prefs/<name>.json in the device's storage folder.
    sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly object gate = new object();
        readonly string path;

        SharedPreferences(string name)
        {
            path = System.IO.Path.Combine(StandIn.DeviceStorage.Folder, "shared_prefs", name + ".json");
        }

        public static ISharedPreferences Open(string name) => new SharedPreferences(name);

        Dictionary<string, JsonElement> Read()
        {
            lock (gate)
            {
                return File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) ?? new Dictionary<string, JsonElement>()
                    : new Dictionary<string, JsonElement>();
            }
        }

        T Get<T>(string key, T defValue, Func<JsonElement, T> read)
        {
            // Every read reloads the whole JSON file from disk, whereas Android loads a
            // preferences file once and answers from memory.
            if (!Read().TryGetValue(key, out var e) || e.ValueKind == JsonValueKind.Null)
                return defValue;
            try { return read(e); }
            catch (Exception ex) when (ex is InvalidOperationException || ex is FormatException)
            {
                throw new Java.Lang.ClassCastException("Preference " + key + " is not of the type asked for");
            }
        }

        public string GetString(string key, string defValue) => Get(key, defValue, e => e.GetString());

        public bool GetBoolean(string key, bool defValue) => Get(key, defValue, e => e.GetBoolean());

        public int GetInt(string key, int defValue) => Get(key, defValue, e => e.GetInt32());

        public bool Contains(string key) => Read().ContainsKey(key);

        /// <summary>
        /// Each value comes back as its text, not as the typed Integer, Boolean or String that
        /// Android's GetAll returns.
        /// </summary>
        public IDictionary<string, object> All => Read().ToDictionary(p => p.Key, p => (object)p.Value.ToString());

        public ISharedPreferencesEditor Edit() => new Editor(this);

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            bool clear;

            public Editor(SharedPreferences prefs) { this.prefs = prefs; }

            ISharedPreferencesEditor Put(string key, object value) { lock (changes) changes[key] = value; return this; }

            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);

            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);

            public ISharedPreferencesEditor Remove(string key) => Put(key, null);

            public ISharedPreferencesEditor Clear() { clear = true; return this; }

            public bool Commit()
            {
                lock (gate)
                {
                    var all = clear ? new Dictionary<string, JsonElement>() : prefs.Read();
                    lock (changes)
                        foreach (var c in changes)
                        {
                            if (c.Value == null)
                                all.Remove(c.Key);
                            else
                                all[c.Key] = JsonSerializer.SerializeToElement(c.Value);
                        }
                    Directory.CreateDirectory(System.IO.Path.GetDirectoryName(prefs.path));
                    File.WriteAllText(prefs.path, JsonSerializer.Serialize(all, new JsonSerializerOptions { WriteIndented = true }));
                    return true;
                }
            }

            /// <summary>
            /// Writes the file synchronously before returning, whereas Android's Apply updates
            /// memory at once and writes the file in the background.
            /// </summary>
            public void Apply() => Commit();
        }
    }

    // Answers queries on the phone's contacts (StandIn.PhoneBook) as Android's contacts provider does.
    public class ContentResolver : Java.Lang.Object
    {
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            return Android.Provider.ContactsContract.Query(uri, projection, selection, selectionArgs, sortOrder);
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources System = new Resources();

        public string GetString(int id) => AppResources.StringOf(id);

        public int GetColor(int id) => AppResources.ColorOf(id);

        public Drawable GetDrawable(int id) => Drawable.FromResource(id);

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, Sensor = 4, Locked = 14 }

    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum PackageInfoFlags { Activities = 1, MetaData = 128 }

    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024, KeyboardHidden = 32 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string VersionName { get; set; }

        public int VersionCode { get; set; }
    }

    public class ResolveInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public override string ToString() => "ResolveInfo{" + PackageName + "}";
    }

    // The phone's installed apps: this app, a messaging app (the default SMS app), a browser, a dialer and Instagram.
    public class PackageManager : Java.Lang.Object
    {
        internal static readonly string[] Installed = { "com.android.messaging", "com.android.chrome", "com.android.dialer", "com.instagram.android" };

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName == AppResources.PackageName)
                return new PackageInfo { PackageName = packageName, VersionName = AppResources.Manifest?.Attribute(System.Xml.Linq.XName.Get("versionName", Android.Views.LayoutInflater.AndroidNs))?.Value };
            if (Installed.Contains(packageName))
                return new PackageInfo { PackageName = packageName, VersionName = "1.0", VersionCode = 1 };
            throw new NameNotFoundException(packageName);
        }

        public ResolveInfo ResolveActivity(Intent intent, PackageInfoFlags flags)
        {
            var package = Phone.Resolve(intent);
            return package == null ? null : new ResolveInfo { PackageName = package };
        }

        public class NameNotFoundException : Android.Util.AndroidException
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}

namespace Android.Util
{
    public class AndroidException : Java.Lang.Exception
    {
        public AndroidException(string message) : base(message) { }
    }

    public class AndroidRuntimeException : Java.Lang.RuntimeException
    {
        public AndroidRuntimeException(string message) : base(message) { }
    }

    // The attributes of a view's element in a layout file.
    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
        int AttributeCount { get; }

        string GetAttributeName(int index);

        string GetAttributeValue(int index);

        string GetAttributeValue(string namespaceUri, string name);
    }

}

namespace Android.OS
{
    public interface IParcelable : Android.Runtime.IJavaObject
    {
    }

    public interface IBinder : Android.Runtime.IJavaObject
    {
    }

    public sealed class Bundle : Java.Lang.Object, IParcelable
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Bundle() { }

        internal void Put(string key, object value) { lock (values) values[key] = value; }

        public object Get(string key) { lock (values) return values.TryGetValue(key, out var v) ? v : null; }

        public void PutAll(Bundle bundle) { foreach (var k in bundle.KeySet()) Put(k, bundle.Get(k)); }

        public ICollection<string> KeySet() { lock (values) return values.Keys.ToList(); }

        public bool ContainsKey(string key) { lock (values) return values.ContainsKey(key); }

        public int Size() { lock (values) return values.Count; }

        public void Remove(string key) { lock (values) values.Remove(key); }

        public void PutString(string key, string value) => Put(key, value);

        public void PutInt(string key, int value) => Put(key, value);

        public void PutBoolean(string key, bool value) => Put(key, value);

        public void PutLong(string key, long value) => Put(key, value);

        public void PutParcelable(string key, IParcelable value) => Put(key, value);

        public void PutSerializable(string key, Java.IO.ISerializable value) => Put(key, value);

        public string GetString(string key) => Get(key) as string;

        public string GetString(string key, string defaultValue) => Get(key) as string ?? defaultValue;

        public int GetInt(string key, int defaultValue = 0) => Get(key) is int i ? i : defaultValue;

        public bool GetBoolean(string key, bool defaultValue = false) => Get(key) is bool b ? b : defaultValue;

        public long GetLong(string key, long defaultValue = 0) => Get(key) is long l ? l : defaultValue;

        public Java.Lang.Object GetParcelable(string key) => Get(key) as Java.Lang.Object;

        internal static string Show(object value) => value is string[] a ? "[" + string.Join(",", a) + "]" : value is string s ? "\"" + s + "\"" : Convert.ToString(value);
    }

    public enum BuildVersionCodes { Kitkat = 19, Lollipop = 21, M = 23, N = 24, O = 26, P = 28, Q = 29, R = 30 }

    public static class Build
    {
        public static string Model => "StandIn Phone";

        public static string Manufacturer => "StandIn";

        public static class VERSION
        {
            /// <summary>
            /// Fixed at API 29 and release "10" on every run, where a real device reports its own
            /// version.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;

            public static string Release => "10";
        }
    }

}

namespace Android.Net
{
    // A Uri as Android parses it: scheme, then either //authority/path?query#fragment or an opaque part.
    public class Uri : Java.Lang.Object, IParcelable
    {
        readonly string text;

        Uri(string text) { this.text = text; }

        /// <summary>
        /// A null string gives null here, unlike Android, whose Uri.parse throws on null.
        /// </summary>
        public static Uri Parse(string uriString) => uriString == null ? null : new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

        public string Scheme { get { var i = text.IndexOf(':'); return i > 0 && text.IndexOf('/') is var s && (s < 0 || s > i) ? text.Substring(0, i) : null; } }

        string Rest => Scheme == null ? text : text.Substring(Scheme.Length + 1);

        public bool IsHierarchical => Scheme == null || Rest.StartsWith("/");

        public string SchemeSpecificPart { get { var r = Rest; var h = r.IndexOf('#'); return h >= 0 ? r.Substring(0, h) : r; } }

        public string Authority
        {
            get
            {
                var r = Rest;
                if (!r.StartsWith("//"))
                    return null;
                r = r.Substring(2);
                var end = r.IndexOfAny(new[] { '/', '?', '#' });
                return end < 0 ? r : r.Substring(0, end);
            }
        }

        public string Host { get { var a = Authority; if (a == null) return null; a = a.Substring(a.IndexOf('@') + 1); var c = a.LastIndexOf(':'); return c >= 0 ? a.Substring(0, c) : a; } }

        public string Path
        {
            get
            {
                if (!IsHierarchical)
                    return null;
                var r = Rest;
                if (r.StartsWith("//"))
                {
                    var slash = r.IndexOf('/', 2);
                    r = slash < 0 ? "" : r.Substring(slash);
                }
                var end = r.IndexOfAny(new[] { '?', '#' });
                return System.Uri.UnescapeDataString(end < 0 ? r : r.Substring(0, end));
            }
        }

        public string Query { get { var r = Rest; var q = r.IndexOf('?'); if (q < 0) return null; r = r.Substring(q + 1); var h = r.IndexOf('#'); return h < 0 ? r : r.Substring(0, h); } }

        public IList<string> PathSegments => (Path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries).ToList();

        public string LastPathSegment => PathSegments.LastOrDefault();

        public string GetQueryParameter(string key)
        {
            foreach (var pair in (Query ?? "").Split('&'))
            {
                var kv = pair.Split('=', 2);
                if (System.Uri.UnescapeDataString(kv[0]) == key)
                    return kv.Length > 1 ? System.Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
            }
            return null;
        }

        public override string ToString() => text;

        public override bool Equals(object obj) => obj is Uri u && u.text == text;

        public override int GetHashCode() => text.GetHashCode();
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        // <package>_preferences, as Android names the default file.
        public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context)
        {
            return Android.Content.SharedPreferences.Open(AppResources.PackageName + "_preferences");
        }
    }
}
