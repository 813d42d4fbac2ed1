// Stand-in for the AndroidX libraries the app uses: AppCompat (activity, action bar, drawer toggle),
// Core (ContextCompat, FileProvider), DrawerLayout, Fragment (fragments, dialog fragments, manager,
// state pager adapter), ViewPager and RecyclerView, on top of the plain views of this device.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using StandIn.Droid;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => AppResources.ColorOf(id);

        public static Drawable GetDrawable(Context context, int id) => context.GetDrawable(id);

        /// <summary>
        /// Every permission reads as granted here, whereas AndroidX reports whether the app
        /// actually holds it, so code for a denied permission never runs against this stub.
        /// </summary>
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) => Android.Content.PM.Permission.Granted;
    }

    public class FileProvider : Java.Lang.Object
    {
        // content://<authority>/files/<path of the file under the device's storage folder>.
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            var root = System.IO.Path.GetFullPath(StandIn.DeviceStorage.Folder);
            var path = file.AbsolutePath;
            // A file outside the storage folder still gets a URI here, while AndroidX's
            // FileProvider throws IllegalArgumentException for a file under no configured root.
            var relative = path.StartsWith(root) ? path.Substring(root.Length).TrimStart('/', '\\') : path.TrimStart('/');
            return Android.Net.Uri.Parse("content://" + authority + "/files/" + Uri.EscapeDataString(relative).Replace("%2F", "/"));
        }
    }
}

namespace AndroidX.Core.App
{
    /// <summary>
    /// The enabled check is fixed to true here; AndroidX's version reports whether the user allows
    /// the app's notifications.
    /// </summary>
    public sealed class NotificationManagerCompat : Java.Lang.Object
    {
        NotificationManagerCompat() { }

        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        // This device lets every app show notifications.
        public bool AreNotificationsEnabled() => true;
    }
}

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : Activity
    {
        FragmentManager supportFragmentManager;

        public FragmentActivity() { }

        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public FragmentManager SupportFragmentManager => supportFragmentManager ?? (supportFragmentManager = new FragmentManager(this));
    }

    public class Fragment : Java.Lang.Object, IHostedFragment
    {
        public Fragment() { }

        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public FragmentActivity Activity => Host as FragmentActivity;

        internal Activity Host { get; private set; }

        public Context Context => Host;

        public Bundle Arguments { get; set; }

        public View View { get; private set; }

        public int Id { get; private set; }

        public string Tag { get; private set; }

        public bool IsAdded => Host != null;

        public bool IsVisible => IsAdded && View != null && View.IsShown;

        public FragmentManager FragmentManager => (Host as FragmentActivity)?.SupportFragmentManager;

        public LayoutInflater LayoutInflater => Host == null ? null : Binder == null ? Host.LayoutInflater : new LayoutInflater(Host, Binder);

        public string GetString(int resId) => AppResources.StringOf(resId);

        // Applies MvxBind attributes of the fragment's layouts (an MvvmCross fragment gives one).
        internal virtual Action<View, string> Binder => null;

        public virtual void OnAttach(Context context) { }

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

        public virtual void OnDetach() { }

        public virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }

        Android.App.LifeState IHostedFragment.State { get; set; }
        Activity IHostedFragment.Host => Host;
        int IHostedFragment.Id => Id;
        string IHostedFragment.Tag => Tag;
        View IHostedFragment.View => View;
        void IHostedFragment.Attach(Activity host, int id, string tag) { Host = host; Id = id; Tag = tag; OnAttach(host); }
        View IHostedFragment.CreateView(LayoutInflater inflater, ViewGroup container)
        {
            // OnCreate runs again whenever the view is created, and every callback gets a null
            // saved state. AndroidX calls OnCreate once per fragment instance and passes saved
            // state back after recreation.
            OnCreate(null);
            View = OnCreateView(Binder == null ? inflater : LayoutInflater, container, null);
            if (View != null)
                OnViewCreated(View, null);
            OnActivityCreated(null);
            return View;
        }
        void IHostedFragment.Start() => OnStart();
        void IHostedFragment.Resume() => OnResume();
        void IHostedFragment.Pause() => OnPause();
        void IHostedFragment.Stop() => OnStop();
        void IHostedFragment.Destroy()
        {
            if (View != null)
            {
                OnDestroyView();
                (View.ParentGroup)?.RemoveView(View);
            }
            OnDestroy();
            OnDetach();
            Host = null;
        }
    }

    public class DialogFragment : Fragment, IDialogInterface
    {
        public DialogFragment() { }

        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Dialog Dialog { get; private set; }

        public bool Cancelable { get; set; } = true;

        public bool ShowsDialog { get; set; } = true;

        /// <summary>
        /// The style and theme are ignored, whereas AndroidX applies them to the dialog it creates.
        /// </summary>
        public void SetStyle(int style, int theme) { }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);

        public virtual void OnDismiss(IDialogInterface dialog) { }

        public virtual void OnCancel(IDialogInterface dialog) { }

        public void Show(FragmentManager manager, string tag) => manager.ShowDialog(this, tag);

        internal void Open(FragmentActivity host, string tag)
        {
            var fragment = (IHostedFragment)this;
            fragment.Attach(host, 0, tag);
            host.Fragments.Add(fragment);
            Dialog = OnCreateDialog(null);
            Dialog.SetCancelable(Cancelable);
            var view = fragment.CreateView(host.LayoutInflater, null);
            if (view != null)
                Dialog.SetContentView(view);
            Dialog.Dismissed = () =>
            {
                OnDismiss(Dialog);
                Phone.RemoveFragment(this);
            };
            Phone.BringUp(fragment);
            Dialog.Show();
        }

        public void Dismiss() => Dialog?.Dismiss();

        public void DismissAllowingStateLoss() => Dialog?.Dismiss();

        void IDialogInterface.Cancel()
        {
            OnCancel(this);
            Dismiss();
        }

        void IDialogInterface.Dismiss() => Dismiss();
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity host;

        internal FragmentManager(FragmentActivity host) { this.host = host; }

        public IList<Fragment> Fragments => host.Fragments.OfType<Fragment>().ToList();

        public Fragment FindFragmentById(int id) => host.Fragments.OfType<Fragment>().LastOrDefault(f => f.Id == id);

        public Fragment FindFragmentByTag(string tag) => host.Fragments.OfType<Fragment>().LastOrDefault(f => f.Tag == tag);

        internal void ShowDialog(DialogFragment dialog, string tag) => dialog.Open(host, tag);

        // Adds a fragment whose view goes into the container (a pager page or a layout container).
        internal void Add(Fragment fragment, ViewGroup container, string tag)
        {
            var hosted = (IHostedFragment)fragment;
            hosted.Attach(host, container?.Id ?? 0, tag);
            host.Fragments.Add(hosted);
            var view = hosted.CreateView(host.LayoutInflater, container);
            if (view != null && container != null)
                container.AddView(view);
            Phone.BringUp(hosted);
        }
    }

    public abstract class FragmentStatePagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        public const int BehaviorResumeOnlyCurrentFragment = 1;

        readonly FragmentManager manager;

        protected FragmentStatePagerAdapter(FragmentManager fm) { manager = fm; }

        /// <summary>
        /// The behavior is ignored, so BehaviorResumeOnlyCurrentFragment has no effect here. In
        /// AndroidX it keeps only the current page's fragment resumed.
        /// </summary>
        protected FragmentStatePagerAdapter(FragmentManager fm, int behavior) { manager = fm; }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var fragment = GetItem(position);
            manager.Add(fragment, container, null);
            return fragment;
        }

        /// <summary>
        /// The page's fragment is removed without saving its state. AndroidX's state pager adapter
        /// saves it and restores it when the page comes back.
        /// </summary>
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => Phone.RemoveFragment((Fragment)@object);

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => @object is Fragment f && f.View == view;
    }

}

namespace AndroidX.ViewPager.Widget
{
    public class PagerAdapter : Java.Lang.Object
    {
        public PagerAdapter() { }

        protected PagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal event Action Changed;

        public virtual int Count => 0;

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => null;

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) { }

        public virtual bool IsViewFromObject(View view, Java.Lang.Object @object) => view == @object;

        public void NotifyDataSetChanged() => Changed?.Invoke();
    }

    // Pages are created through the adapter for the current item and OffscreenPageLimit pages on each side.
    public class ViewPager : ViewGroup
    {
        PagerAdapter adapter;
        int currentItem;
        int offscreenPageLimit = 1;
        readonly Dictionary<int, Java.Lang.Object> pages = new Dictionary<int, Java.Lang.Object>();
        readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();

        public ViewPager(Context context) : base(context) { }

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                {
                    adapter.Changed -= Populate;
                    foreach (var p in pages.ToList())
                        adapter.DestroyItem(this, p.Key, p.Value);
                    pages.Clear();
                }
                adapter = value;
                currentItem = 0;
                if (adapter != null)
                    adapter.Changed += Populate;
                Populate();
            }
        }

        public int CurrentItem
        {
            get => currentItem;
            set => SetCurrentItem(value, true);
        }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count == 0)
                return;
            item = Math.Max(0, Math.Min(item, adapter.Count - 1));
            if (item == currentItem && pages.ContainsKey(item))
                return;
            currentItem = item;
            Populate();
            // Only OnPageSelected is delivered. OnPageScrolled and OnPageScrollStateChanged, which
            // AndroidX also calls while pages move, never fire here.
            foreach (var l in listeners.ToList())
                l.OnPageSelected(item);
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        // A horizontal drag (down, then up further than a touch slop) turns to the next or previous page.
        const float TouchSlop = 8;
        float downX;

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
                downX = e.GetX();
            else if (e.Action == MotionEventActions.Up && Math.Abs(e.GetX() - downX) > TouchSlop)
                SetCurrentItem(currentItem + (e.GetX() < downX ? 1 : -1), true);
            return true;
        }

        public int OffscreenPageLimit
        {
            get => offscreenPageLimit;
            set { offscreenPageLimit = Math.Max(1, value); Populate(); }
        }

        public int PageMargin { get; set; }

        public bool IsFakeDragging { get; private set; }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);

        public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => listeners.Remove(listener);

        public bool BeginFakeDrag() { IsFakeDragging = true; return true; }

        public void EndFakeDrag() => IsFakeDragging = false;

        /// <summary>
        /// Nothing moves during a fake drag here; in AndroidX this scrolls the pager by the offset.
        /// </summary>
        public void FakeDragBy(float xOffset) { }

        /// <summary>
        /// The transformer is dropped, so pages are never transformed while scrolling as they are
        /// in AndroidX.
        /// </summary>
        public void SetPageTransformer(bool reverseDrawingOrder, IPageTransformer transformer) { }

        void Populate()
        {
            if (adapter == null)
                return;
            var count = adapter.Count;
            if (currentItem >= count)
                currentItem = Math.Max(0, count - 1);
            foreach (var p in pages.ToList())
                if (p.Key >= count || Math.Abs(p.Key - currentItem) > offscreenPageLimit)
                {
                    adapter.DestroyItem(this, p.Key, p.Value);
                    pages.Remove(p.Key);
                }
            for (int i = Math.Max(0, currentItem - offscreenPageLimit); i < Math.Min(count, currentItem + offscreenPageLimit + 1); i++)
                if (!pages.ContainsKey(i))
                    pages[i] = adapter.InstantiateItem(this, i);
        }

        internal override IEnumerable<View> ShownChildren
        {
            get
            {
                if (adapter == null || !pages.TryGetValue(currentItem, out var page))
                    return Enumerable.Empty<View>();
                return Children.Where(c => c.Visibility == ViewStates.Visible && adapter.IsViewFromObject(c, page));
            }
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }

            public int Position { get; }
        }

        public interface IOnPageChangeListener : IJavaObject
        {
            void OnPageScrollStateChanged(int state);

            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);

            void OnPageSelected(int position);
        }

        public interface IPageTransformer : IJavaObject
        {
            void TransformPage(View page, float position);
        }
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    // The drawer is the child with layout_gravity start/left/end/right; it is shown only while open.
    public class DrawerLayout : ViewGroup
    {
        readonly List<IDrawerListener> listeners = new List<IDrawerListener>();
        readonly HashSet<View> open = new HashSet<View>();

        public DrawerLayout(Context context) : base(context) { }

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal IEnumerable<View> Drawers => Children.Where(c => c.LayoutGravity != null && (c.LayoutGravity.Contains("start") || c.LayoutGravity.Contains("left") || c.LayoutGravity.Contains("end") || c.LayoutGravity.Contains("right")));

        internal View FirstDrawer => Drawers.FirstOrDefault();

        public void AddDrawerListener(IDrawerListener listener) => listeners.Add(listener);

        public void RemoveDrawerListener(IDrawerListener listener) => listeners.Remove(listener);

        public bool IsDrawerOpen(View drawer) => open.Contains(drawer);

        /// <summary>
        /// The gravity is ignored here and in OpenDrawer and CloseDrawer: the first drawer child
        /// stands for every gravity. AndroidX picks the drawer whose layout_gravity matches.
        /// </summary>
        public bool IsDrawerOpen(int gravity) => FirstDrawer != null && open.Contains(FirstDrawer);

        public void OpenDrawer(View drawer)
        {
            if (drawer == null || !open.Add(drawer))
                return;
            foreach (var l in listeners.ToList())
                l.OnDrawerOpened(drawer);
        }

        public void OpenDrawer(int gravity) => OpenDrawer(FirstDrawer);

        public void CloseDrawer(View drawer)
        {
            if (drawer == null || !open.Remove(drawer))
                return;
            foreach (var l in listeners.ToList())
                l.OnDrawerClosed(drawer);
        }

        public void CloseDrawer(int gravity) => CloseDrawer(FirstDrawer);

        public void CloseDrawers()
        {
            foreach (var d in open.ToList())
                CloseDrawer(d);
        }

        internal override IEnumerable<View> ShownChildren => base.ShownChildren.Where(c => !Drawers.Contains(c) || open.Contains(c));

        public interface IDrawerListener : IJavaObject
        {
            void OnDrawerClosed(View drawerView);

            void OnDrawerOpened(View drawerView);

            void OnDrawerSlide(View drawerView, float slideOffset);

            void OnDrawerStateChanged(int newState);
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        ActionBar actionBar;

        public AppCompatActivity() { }

        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        // Hidden when the window asked for no title.
        public ActionBar SupportActionBar => Window.Has(WindowFeatures.NoTitle) ? null : actionBar ?? (actionBar = new ActionBar(this));

        public void SupportInvalidateOptionsMenu() => InvalidateOptionsMenu();
    }

    public class ActionBar : Java.Lang.Object
    {
        readonly Activity activity;

        internal ActionBar(Activity activity) { this.activity = activity; }

        public View CustomView { get; private set; }

        public string Title { get; set; }

        public bool IsShowing { get; private set; } = true;

        internal bool ShowCustom { get; private set; }

        internal bool ShowTitle { get; private set; } = true;

        internal bool HomeAsUp { get; private set; }

        public void SetCustomView(int resId) => CustomView = activity.LayoutInflater.Inflate(resId, null, false);

        public void SetCustomView(View view) => CustomView = view;

        public void SetDisplayShowCustomEnabled(bool showCustom) => ShowCustom = showCustom;

        public void SetDisplayShowTitleEnabled(bool showTitle) => ShowTitle = showTitle;

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;

        public void SetHomeButtonEnabled(bool enabled) { }

        public void SetDisplayShowHomeEnabled(bool showHome) { }

        public void SetHomeAsUpIndicator(int resId) { }

        public void Hide() => IsShowing = false;

        public void Show() => IsShowing = true;
    }

    // Opens and closes the drawer when the action bar's home button is pressed.
    public class ActionBarDrawerToggle : Java.Lang.Object, AndroidX.DrawerLayout.Widget.DrawerLayout.IDrawerListener
    {
        readonly AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout;

        public ActionBarDrawerToggle(Activity activity, AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            this.drawerLayout = drawerLayout;
        }

        public bool DrawerIndicatorEnabled { get; set; } = true;

        /// <summary>
        /// Does nothing here; AndroidX's toggle uses it to match the indicator to the drawer's
        /// state.
        /// </summary>
        public void SyncState() { }

        public bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item == null || item.ItemId != Android.Resource.Id.Home || !DrawerIndicatorEnabled)
                return false;
            var drawer = drawerLayout.FirstDrawer;
            if (drawerLayout.IsDrawerOpen(drawer))
                drawerLayout.CloseDrawer(drawer);
            else
                drawerLayout.OpenDrawer(drawer);
            return true;
        }

        public virtual void OnDrawerClosed(View drawerView) { }

        public virtual void OnDrawerOpened(View drawerView) { }

        public virtual void OnDrawerSlide(View drawerView, float slideOffset) { }

        public virtual void OnDrawerStateChanged(int newState) { }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    // A list whose rows are view holders the adapter creates and binds (all rows: no height limit here).
    public class RecyclerView : ViewGroup
    {
        Adapter adapter;
        LayoutManager layoutManager;

        public RecyclerView(Context context) : base(context) { }

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal readonly List<ViewHolder> Holders = new List<ViewHolder>();

        public Adapter GetAdapter() => adapter;

        public virtual void SetAdapter(Adapter value)
        {
            if (adapter != null)
                adapter.Changed -= Refresh;
            adapter = value;
            if (adapter != null)
                adapter.Changed += Refresh;
            Refresh();
        }

        public LayoutManager GetLayoutManager() => layoutManager;

        public void SetLayoutManager(LayoutManager layout)
        {
            layoutManager = layout;
            if (layout != null)
                layout.Recycler = this;
        }

        internal int ScrolledTo { get; set; }

        /// <summary>
        /// Only the position is recorded and no row moves, whereas AndroidX scrolls the list.
        /// </summary>
        public void ScrollToPosition(int position) => ScrolledTo = position;

        internal void Refresh()
        {
            RemoveAllViews();
            Holders.Clear();
            if (adapter == null)
                return;
            for (int i = 0; i < adapter.ItemCount; i++)
            {
                // Every refresh creates a new holder for every row. AndroidX reuses holders and
                // creates them only for rows on screen, so work done in OnCreateViewHolder, such
                // as attaching click handlers, runs on each change here.
                var holder = adapter.OnCreateViewHolder(this, adapter.GetItemViewType(i));
                holder.AdapterPosition = i;
                adapter.OnBindViewHolder(holder, i);
                Holders.Add(holder);
                AddView(holder.ItemView);
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            protected Adapter() { }

            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            internal event Action Changed;

            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual int GetItemViewType(int position) => 0;

            public virtual long GetItemId(int position) => -1;

            public void NotifyDataSetChanged() => Changed?.Invoke();

            /// <summary>
            /// Each item-level notify rebuilds the whole list just as NotifyDataSetChanged does;
            /// AndroidX updates only the named items.
            /// </summary>
            public void NotifyItemChanged(int position) => Changed?.Invoke();

            public void NotifyItemInserted(int position) => Changed?.Invoke();

            public void NotifyItemRemoved(int position) => Changed?.Invoke();

            public void NotifyItemRangeChanged(int positionStart, int itemCount) => Changed?.Invoke();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView ?? throw new ArgumentNullException(nameof(itemView)); }

            public View ItemView { get; }

            public int AdapterPosition { get; internal set; } = -1;

            public int LayoutPosition => AdapterPosition;

            public int Position => AdapterPosition;
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView Recycler { get; set; }

            public virtual void ScrollToPosition(int position)
            {
                if (Recycler != null)
                    Recycler.ScrolledTo = position;
            }
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context) { }
    }
}
