// Stand-in for Mono.Android's Android.Views: views are plain objects (id, text, visibility, click and
// focus events) in a tree; LayoutInflater builds that tree from the app's layout XML (Resources/layout).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using StandIn.Droid;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public enum OverScrollMode { Always = 0, IfContentScrolls = 1, Never = 2 }

    public enum WindowFeatures { NoTitle = 1, ActionBar = 8, ActionBarOverlay = 9 }

    [Flags]
    public enum SoftInput { AdjustResize = 16, AdjustPan = 32, StateHidden = 2 }

    [Flags]
    public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2, WithText = 4 }

    public interface IViewParent : IJavaObject
    {
    }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

    [Flags]
    public enum MetaKeyStates { None = 0 }

    // A touch on the screen at (x, y).
    public sealed class MotionEvent : Java.Lang.Object
    {
        readonly float x, y;

        MotionEvent(MotionEventActions action, float x, float y) { Action = action; this.x = x; this.y = y; }

        public MotionEventActions Action { get; }

        public float GetX() => x;

        public float GetY() => y;

        /// <summary>
        /// Only the action and coordinates are kept; the times and meta state are dropped.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState) => new MotionEvent(action, x, y);
    }

    public class View : Java.Lang.Object
    {
        IOnClickListener clickListener;
        ViewStates visibility;

        public View(Context context) { Context = context; }

        /// <summary>
        /// The attribute set is ignored here, unlike Android, where the constructor reads the
        /// view's XML attributes; LayoutInflater.Apply sets the few it knows instead.
        /// </summary>
        public View(Context context, IAttributeSet attrs) : this(context) { }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }

        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; internal set; }

        public virtual int Id { get; set; } = -1;

        public IViewParent Parent => ParentGroup;

        internal ViewGroup ParentGroup { get; set; }

        // layout_gravity from the layout (DrawerLayout finds its drawer by it).
        internal string LayoutGravity { get; set; }

        public ViewStates Visibility
        {
            get => visibility;
            set => visibility = value;
        }

        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Every view starts clickable here, while in Android a plain View starts not clickable and
        /// widgets such as Button turn it on.
        /// </summary>
        public bool Clickable { get; set; } = true;

        public bool Focusable { get; set; } = true;

        public bool IsFocused { get; private set; }

        public bool HasFocus => IsFocused;

        public Java.Lang.Object Tag { get; set; }

        public Drawable Background { get; set; }

        public bool DrawingCacheEnabled { get; set; }

        public OverScrollMode OverScrollMode { get; set; }

        public bool HasWindowFocus => Phone.IsInForeground(this);

        /// <summary>
        /// A visible view with no parent counts as shown here; in Android a view that is not
        /// attached to a window is not shown.
        /// </summary>
        public bool IsShown => Visibility == ViewStates.Visible && (ParentGroup == null || ParentGroup.IsShown);

        /// <summary>
        /// Fixed at 0 here; Android gives the laid-out size once layout has run.
        /// </summary>
        public int Width => 0;

        public int Height => 0;

        public event EventHandler Click;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public void SetOnClickListener(IOnClickListener l) { clickListener = l; }

        // A tap on the view: its listener and Click handlers, as a touch on the screen would.
        public virtual bool PerformClick()
        {
            // A disabled view ignores the click here, whereas Android's PerformClick calls the
            // click listener whatever Enabled is.
            if (!Enabled)
                return false;
            var handled = false;
            if (Focusable && this is Android.Widget.EditText)
                RequestFocus();
            if (clickListener != null) { clickListener.OnClick(this); handled = true; }
            if (Click != null) { Click(this, EventArgs.Empty); handled = true; }
            return handled;
        }

        internal bool HasClickHandler => clickListener != null || Click != null;

        // A touch reaches the view (the stand-in has no geometry to pass it on to a child by).
        public virtual bool DispatchTouchEvent(MotionEvent e) => OnTouchEvent(e);

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public bool RequestFocus()
        {
            if (IsFocused || !Focusable)
                return IsFocused;
            Phone.Focus(this);
            return true;
        }

        internal void SetFocused(bool focused)
        {
            if (IsFocused == focused)
                return;
            IsFocused = focused;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(focused));
        }

        public void ClearFocus()
        {
            if (IsFocused)
                Phone.Focus(null);
        }

        public View FindViewById(int id) => FindViewTraversal(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        public void SetBackgroundResource(int resid) { Background = resid == 0 ? null : Drawable.FromResource(resid); }

        public void SetBackgroundColor(Color color) { Background = new ColorDrawable(color); }

        public bool Post(Java.Lang.IRunnable action) { Phone.Post(action.Run); return true; }

        public bool Post(Action action) { Phone.Post(action); return true; }

        public void SetWillNotCacheDrawing(bool willNotCacheDrawing) { }

        /// <summary>
        /// Invalidate and RequestLayout do nothing here, where Android schedules a redraw or a new
        /// layout pass.
        /// </summary>
        public void Invalidate() { }

        public void RequestLayout() { }

        public interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }

            public bool HasFocus { get; }
        }
    }

    public class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ChildCount => children.Count;

        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public int IndexOfChild(View child) => children.IndexOf(child);

        public virtual void AddView(View child) => AddView(child, -1);

        public virtual void AddView(View child, int index)
        {
            // A child that already has a parent is moved here; Android throws
            // IllegalStateException and wants it removed from its old parent first.
            child.ParentGroup?.RemoveView(child);
            child.ParentGroup = this;
            if (index < 0 || index > children.Count)
                children.Add(child);
            else
                children.Insert(index, child);
        }

        public virtual void RemoveView(View view)
        {
            if (children.Remove(view))
                view.ParentGroup = null;
        }

        public virtual void RemoveAllViews()
        {
            foreach (var c in children)
                c.ParentGroup = null;
            children.Clear();
        }

        public void SetClipChildren(bool clipChildren) { }

        internal IEnumerable<View> Children => children;

        // The children a person sees (a pager shows only its current page).
        internal virtual IEnumerable<View> ShownChildren => children.Where(c => c.Visibility == ViewStates.Visible);

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
                return this;
            foreach (var c in children.ToList())
            {
                var v = c.FindViewTraversal(id);
                if (v != null)
                    return v;
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { Width = width; Height = height; }

            public int Width { get; set; }

            public int Height { get; set; }
        }
    }

    public class Window : Java.Lang.Object
    {
        readonly HashSet<WindowFeatures> features = new HashSet<WindowFeatures>();

        public bool RequestFeature(WindowFeatures featureId) => features.Add(featureId);

        internal bool Has(WindowFeatures feature) => features.Contains(feature);

        /// <summary>
        /// The mode is ignored here.
        /// </summary>
        public void SetSoftInputMode(SoftInput mode) { }
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }

        int GroupId { get; }

        string Title { get; }

        bool IsVisible { get; }

        IMenuItem SetVisible(bool visible);

        IMenuItem SetIcon(int iconRes);

        IMenuItem SetTitle(string title);

        void SetShowAsAction(ShowAsAction actionEnum);
    }

    public interface IMenu : IJavaObject
    {
        IMenuItem Add(string title);

        IMenuItem Add(int groupId, int itemId, int order, string title);

        IMenuItem FindItem(int id);

        IMenuItem GetItem(int index);

        int Size();

        void Clear();
    }

    sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        public MenuItem(int groupId, int itemId, string title) { GroupId = groupId; ItemId = itemId; Title = title; }

        public int ItemId { get; }

        public int GroupId { get; }

        public string Title { get; private set; }

        public bool IsVisible { get; private set; } = true;

        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }

        /// <summary>
        /// The icon is ignored and SetShowAsAction below does nothing, so items carry no icon or
        /// action-bar placement.
        /// </summary>
        public IMenuItem SetIcon(int iconRes) => this;

        public IMenuItem SetTitle(string title) { Title = title; return this; }

        public void SetShowAsAction(ShowAsAction actionEnum) { }
    }

    sealed class Menu : Java.Lang.Object, IMenu
    {
        internal readonly List<IMenuItem> Items = new List<IMenuItem>();

        public IMenuItem Add(string title) => Add(0, 0, 0, title);

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(groupId, itemId, title);
            Items.Add(item);
            return item;
        }

        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);

        public IMenuItem GetItem(int index) => Items[index];

        public int Size() => Items.Count;

        public void Clear() => Items.Clear();
    }

    // Reads layout XML from the app's Resources/ and creates the views it names.
    public class LayoutInflater : Java.Lang.Object
    {
        public const string AndroidNs = "http://schemas.android.com/apk/res/android";

        internal LayoutInflater(Context context, Action<View, string> binder)
        {
            Context = context;
            Binder = binder;
        }

        public Context Context { get; }

        // Applies an MvxBind attribute to a created view (set for inflaters of a binding context).
        internal Action<View, string> Binder { get; }

        public static LayoutInflater From(Context context)
        {
            return context is Android.App.Activity a ? a.LayoutInflater : new LayoutInflater(context, null);
        }

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var file = AppResources.FileOf(resource);
            // A resource that is not a layout XML file throws InflateException here, where
            // Android's getLayout throws Resources.NotFoundException for an unknown id.
            if (file == null || !file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                throw new InflateException("Binary XML file: no layout resource #0x" + resource.ToString("x") + " (" + AppResources.NameOf(resource) + ")");
            var element = XDocument.Load(file).Root;
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                foreach (var child in element.Elements())
                    CreateInto(child, root);
                return root;
            }
            var view = Create(element, root);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        void CreateInto(XElement element, ViewGroup parent)
        {
            var name = element.Name.LocalName;
            if (name == "include")
            {
                var layout = AppResources.Ref(Attr(element, "layout"));
                var before = parent.ChildCount;
                Inflate(layout, parent, true);
                var id = Attr(element, "id");
                if (id != null && parent.ChildCount == before + 1)
                    parent.GetChildAt(before).Id = AppResources.Ref(id);
                return;
            }
            // requestFocus and tag elements are skipped, so unlike Android the parent neither
            // takes focus nor gets a tag from the layout.
            if (name == "requestFocus" || name == "tag")
                return;
            parent.AddView(Create(element, parent));
        }

        View Create(XElement element, ViewGroup parent)
        {
            var attrs = new AttributeSet(element);
            var tag = element.Name.LocalName;
            if (tag == "view")
                tag = Attr(element, "class") ?? "View";
            View view;
            if (tag == "fragment" || tag == "androidx.fragment.app.FragmentContainerView")
                view = Phone.CreateFragmentView(Context, Attr(element, "name") ?? Attr(element, "class"), AppResources.Ref(Attr(element, "id")), Attr(element, "tag"), parent);
            else
                view = NewView(tag, attrs, element.HasElements);
            Apply(view, element);
            if (view is ViewGroup group)
                foreach (var child in element.Elements())
                    CreateInto(child, group);
            else if (element.HasElements)
                throw new InflateException("<" + tag + "> (" + view.GetType().Name + ") cannot hold child views");
            var bind = Attr(element, "MvxBind");
            if (bind != null && Binder != null)
                Binder(view, bind);
            return view;
        }

        internal static string Attr(XElement element, string localName)
        {
            return element.Attributes().FirstOrDefault(a => a.Name.LocalName == localName)?.Value;
        }

        void Apply(View view, XElement element)
        {
            // Only the attributes in this switch take effect; layout sizes, margins, padding and
            // the rest reach a view only through the attribute set passed to its constructor.
            foreach (var a in element.Attributes())
            {
                var v = a.Value;
                switch (a.Name.LocalName)
                {
                    case "id": view.Id = AppResources.Ref(v); break;
                    case "visibility": view.Visibility = v == "gone" ? ViewStates.Gone : v == "invisible" ? ViewStates.Invisible : ViewStates.Visible; break;
                    case "enabled": view.Enabled = v != "false"; break;
                    case "clickable": view.Clickable = v != "false"; break;
                    case "layout_gravity": view.LayoutGravity = v; break;
                    case "text" when view is Android.Widget.TextView t: t.Text = AppResources.Resolve(v); break;
                    case "hint" when view is Android.Widget.TextView t: t.Hint = AppResources.Resolve(v); break;
                    case "checked" when view is Android.Widget.CompoundButton c: c.Checked = v == "true"; break;
                    case "src":
                    case "srcCompat":
                        var id = AppResources.Ref(v);
                        if (id != 0 && view is Android.Widget.ImageView image) image.SetImageResource(id);
                        break;
                    case "background":
                        var bg = AppResources.Ref(v);
                        if (bg != 0 && AppResources.NameOf(bg).StartsWith("drawable/")) view.SetBackgroundResource(bg);
                        break;
                    case "MvxItemTemplate":
                        var p = view.GetType().GetProperty("ItemTemplateId");
                        if (p != null && p.CanWrite) p.SetValue(view, AppResources.Ref(v));
                        break;
                }
            }
        }

        View NewView(string tag, AttributeSet attrs, bool hasChildren)
        {
            var type = ViewTypes.Find(tag, typeof(View));
            // Android throws InflateException for a tag whose class it cannot find; here inflation
            // goes on.
            if (type == null)
            {
                // A widget of a library this device does not have: a plain view (group) keeps its place and id.
                type = hasChildren ? typeof(Android.Widget.FrameLayout) : typeof(View);
            }
            var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            if (ctor != null)
                return (View)Invoke(ctor, new object[] { Context, attrs });
            ctor = type.GetConstructor(new[] { typeof(Context) });
            if (ctor != null)
                return (View)Invoke(ctor, new object[] { Context });
            throw new InflateException("Binary XML file: error inflating class " + tag + ": no (Context, IAttributeSet) constructor");
        }

        static object Invoke(ConstructorInfo ctor, object[] args)
        {
            try { return ctor.Invoke(args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        sealed class AttributeSet : Java.Lang.Object, IAttributeSet
        {
            readonly List<XAttribute> attributes;

            public AttributeSet(XElement element) { attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList(); }

            public int AttributeCount => attributes.Count;

            public string GetAttributeName(int index) => attributes[index].Name.LocalName;

            public string GetAttributeValue(int index) => attributes[index].Value;

            public string GetAttributeValue(string namespaceUri, string name)
            {
                return attributes.FirstOrDefault(a => a.Name.LocalName == name && (namespaceUri == null || a.Name.NamespaceName == namespaceUri))?.Value;
            }
        }
    }

    public class InflateException : Android.Util.AndroidRuntimeException
    {
        public InflateException(string message) : base(message) { }
    }
}

namespace StandIn.Droid
{
    // Finds the C# class for a layout tag: framework widgets by name, libraries and the app's own classes by
    // their Java name (com.google.android.material.tabs.TabLayout, galravex.droid.customview.CustomEditText).
    static class ViewTypes
    {
        static Dictionary<string, Type> byFullName;
        static ILookup<string, Type> byName;
        static int assemblyCount;

        public static Type Find(string tag, Type baseType)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (byFullName == null || assemblies.Length != assemblyCount)
            {
                var types = assemblies.Where(a => !a.IsDynamic && (a == typeof(ViewTypes).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == typeof(ViewTypes).Assembly.GetName().Name)))
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                    .Where(t => !t.IsAbstract && (typeof(Android.Views.View).IsAssignableFrom(t) || typeof(Android.App.Fragment).IsAssignableFrom(t) || typeof(AndroidX.Fragment.App.Fragment).IsAssignableFrom(t)))
                    .ToList();
                var map = new Dictionary<string, Type>();
                foreach (var t in types)
                    map[t.FullName.ToLowerInvariant()] = t;
                byFullName = map;
                byName = types.ToLookup(t => t.Name.ToLowerInvariant());
                assemblyCount = assemblies.Length;
            }
            var lower = tag.ToLowerInvariant();
            if (lower.Contains('.'))
            {
                foreach (var candidate in new[] { lower, lower.StartsWith("com.") ? lower.Substring(4) : null, lower.StartsWith("com.google.") ? lower.Substring(11) : null })
                    if (candidate != null && byFullName.TryGetValue(candidate, out var t) && baseType.IsAssignableFrom(t))
                        return t;
                lower = lower.Substring(lower.LastIndexOf('.') + 1);
            }
            var named = byName[lower].Where(baseType.IsAssignableFrom).ToList();
            return named.FirstOrDefault(t => t.Namespace == "Android.Widget" || t.Namespace == "Android.Views") ?? named.FirstOrDefault();
        }
    }
}
