// Stand-in for the Android side of MvvmCross: the AppCompat activity and support fragment bases that hold a
// view model (and run its lifecycle as MvvmCross does), the RecyclerView parts, the Android setup and splash
// screen, the view presenter (XViewModel -> XView activity; a view model without a view is shown as it is),
// the main-thread dispatcher and the current top activity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Converters;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Plugin.File;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using StandIn.Droid;

namespace MvvmCross.Platforms.Android
{
    public interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }
}

namespace MvvmCross.Platforms.Android.Views
{
    // The device's UI thread.
    public class MvxAndroidMainThreadDispatcher : IMvxMainThreadDispatcher
    {
        public bool RequestMainThreadAction(Action action, bool maskExceptions = true)
        {
            Phone.RunOnUiThread(() =>
            {
                try { action(); }
                catch (Exception e) when (maskExceptions) { Mvx.IoCProvider.Resolve<IMvxLog>().Trace("Exception masked in main thread action: {0}", e); }
            });
            return true;
        }
    }

    public class MvxAndroidCurrentTopActivity : IMvxAndroidCurrentTopActivity
    {
        public Activity Activity => Phone.Foreground;
    }
}

namespace MvvmCross.Platforms.Android.Presenters
{
    // Shows XViewModel in the app's XView activity; a view model without a view is shown as it is.
    public class MvxAndroidViewPresenter : IMvxViewPresenter
    {
        public virtual void Show(IMvxViewModel viewModel)
        {
            if (ViewModelHandover.IsClosed(viewModel))
                return;
            // This falls back to ViewModelScreen when no activity matches. MvvmCross fails
            // instead, because it finds no view for the view model.
            var intent = new Intent(global::Android.App.Application.Context, FindView(viewModel.GetType()) ?? typeof(ViewModelScreen));
            ViewModelHandover.Put(intent, viewModel);
            Phone.StartActivity(Phone.Foreground, intent, -1);
        }

        public virtual void Close(IMvxViewModel viewModel)
        {
            ViewModelHandover.Close(viewModel);
            Phone.RunOnUiThread(() => Phone.Activities.LastOrDefault(a => (a as IHasViewModel)?.ViewModel == viewModel)?.Finish());
        }

        protected virtual Type FindView(Type viewModelType)
        {
            var name = viewModelType.Name.EndsWith("ViewModel") ? viewModelType.Name.Substring(0, viewModelType.Name.Length - "Model".Length) : viewModelType.Name + "View";
            var candidates = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == typeof(Activity).Assembly.GetName().Name))
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .Where(t => t.Name == name && typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract).ToList();
            return candidates.FirstOrDefault(t => t.Namespace?.Split('.')[0] == viewModelType.Namespace?.Split('.')[0]) ?? candidates.FirstOrDefault();
        }
    }
}

namespace StandIn.Droid
{
    // Hands a view model from the presenter to the activity it starts (MvvmCross passes a request in the intent).
    static class ViewModelHandover
    {
        const string Key = "MvxViewModelKey";
        static readonly Dictionary<string, IMvxViewModel> waiting = new Dictionary<string, IMvxViewModel>();
        static readonly ConditionalWeakTable<IMvxViewModel, object> closed = new ConditionalWeakTable<IMvxViewModel, object>();

        public static void Put(Intent intent, IMvxViewModel viewModel)
        {
            var key = Guid.NewGuid().ToString();
            lock (waiting) waiting[key] = viewModel;
            intent.PutExtra(Key, key);
        }

        public static IMvxViewModel Take(Intent intent)
        {
            var key = intent?.GetStringExtra(Key);
            if (key == null)
                return null;
            lock (waiting)
            {
                waiting.TryGetValue(key, out var vm);
                waiting.Remove(key);
                return vm;
            }
        }

        // A view model closed before (or while) its view was being shown is not shown.
        public static void Close(IMvxViewModel viewModel) { lock (closed) closed.AddOrUpdate(viewModel, null); }

        public static bool IsClosed(IMvxViewModel viewModel) { lock (closed) return viewModel != null && closed.TryGetValue(viewModel, out _); }
    }

    // The screen of a view model that has no view in this app: its lifecycle runs; the device lists its
    // properties and commands.
    sealed class ViewModelScreen : Activity, IHasViewModel, IDescribed
    {
        IMvxViewModel viewModel;

        object IHasViewModel.ViewModel => viewModel;

        public string Describe() => viewModel == null ? "(no view model)" : Phone.DescribeViewModel(viewModel);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            viewModel = ViewModelHandover.Take(Intent);
            if (viewModel == null || ViewModelHandover.IsClosed(viewModel))
            {
                Finish();
                return;
            }
            viewModel.ViewCreated();
        }

        protected override void OnResume() => viewModel?.ViewAppearing();

        internal override void Appeared() => viewModel?.ViewAppeared();

        protected override void OnPause() => viewModel?.ViewDisappearing();

        protected override void OnStop() => viewModel?.ViewDisappeared();

        protected override void OnDestroy() => viewModel?.ViewDestroy(IsFinishing);
    }
}

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    public class MvxAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity, IMvxBindingContextOwner, IMvxLayoutInflaterHolder, IHasViewModel
    {
        IMvxViewModel viewModel;

        public MvxAppCompatActivity() { BindingContext = new MvxAndroidBindingContext(this, this); }

        protected MvxAppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { BindingContext = new MvxAndroidBindingContext(this, this); }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => viewModel;
            set
            {
                viewModel = value;
                DataContext = value;
                OnViewModelSet();
            }
        }

        object IHasViewModel.ViewModel => viewModel;

        protected virtual void OnViewModelSet() { }

        internal override Action<View, string> Binder => (BindingContext as MvxAndroidBindingContext)?.Binder;

        // The view model the activity makes itself when it was started without one (e.g. by a link).
        internal virtual IMvxViewModel CreateViewModel() => null;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (ViewModel == null)
            {
                var handed = ViewModelHandover.Take(Intent);
                if (handed != null && ViewModelHandover.IsClosed(handed))
                {
                    Finish();
                    return;
                }
                ViewModel = handed ?? CreateViewModel();
            }
            ViewModel?.ViewCreated();
        }

        protected override void OnResume()
        {
            base.OnResume();
            ViewModel?.ViewAppearing();
        }

        internal override void Appeared() => ViewModel?.ViewAppeared();

        protected override void OnPause()
        {
            ViewModel?.ViewDisappearing();
            base.OnPause();
        }

        protected override void OnStop()
        {
            base.OnStop();
            ViewModel?.ViewDisappeared();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel?.ViewDestroy(IsFinishing);
            BindingContext.ClearAllBindings();
        }
    }

    public class MvxAppCompatActivity<TViewModel> : MvxAppCompatActivity where TViewModel : class, IMvxViewModel
    {
        public MvxAppCompatActivity() { }

        protected MvxAppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        internal override IMvxViewModel CreateViewModel()
        {
            var vm = Mvx.IoCProvider.IoCConstruct<TViewModel>();
            vm.Initialize();
            return vm;
        }
    }

    // The Android setup: registers the platform's pieces in IoC, lets the app's setup add its own
    // (InitializeFirstChance, FillValueConverters, InitializeLastChance) and initializes the app.
    public abstract class MvxAppCompatSetup<TApplication> : MvvmCross.Core.MvxSetup where TApplication : MvxApplication
    {
        static readonly object gate = new object();
        static bool initialized;

        // Once per process (a launcher started again finds it done); the splash screen runs it.
        internal void EnsureInitialized()
        {
            lock (gate)
            {
                if (initialized)
                    return;
                var ioc = Mvx.IoCProvider;
                ioc.RegisterSingleton<IMvxMainThreadDispatcher>(new MvxAndroidMainThreadDispatcher());
                ioc.RegisterSingleton<IMvxAndroidCurrentTopActivity>(new MvxAndroidCurrentTopActivity());
                ioc.RegisterSingleton<IMvxViewPresenter>(CreateViewPresenter());
                ioc.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
                ioc.RegisterSingleton<IMvxFileStore>(new MvxFileStore());
                ioc.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService());
                ioc.RegisterSingleton<IMvxLog>(new MvxDebugLog());
                var registry = new MvxValueConverterRegistry();
                ioc.RegisterSingleton<IMvxValueConverterRegistry>(registry);
                InitializeFirstChance();
                FillValueConverters(registry);
                var app = (TApplication)ioc.IoCConstruct(typeof(TApplication));
                app.Initialize();
                InitializeLastChance();
                initialized = true;
            }
        }

        protected virtual void InitializeFirstChance() { }

        protected virtual void InitializeLastChance() { }

        protected virtual IEnumerable<Assembly> ValueConverterAssemblies => new[] { GetType().Assembly, typeof(TApplication).Assembly };

        protected virtual void FillValueConverters(IMvxValueConverterRegistry registry) => (registry as MvxValueConverterRegistry)?.Fill(ValueConverterAssemblies);

        protected virtual IMvxViewPresenter CreateViewPresenter() => new MvxAndroidViewPresenter();
    }

    // The launcher activity MvvmCross starts an app from: sets MvvmCross up with the app's setup (once per
    // process), shows its layout if it has one, and runs the app's start once it is in front.
    public abstract class MvxSplashScreenAppCompatActivity : MvxAppCompatActivity
    {
        protected const int NoContent = 0;
        readonly int resourceId;

        protected MvxSplashScreenAppCompatActivity(int resourceId = NoContent) { this.resourceId = resourceId; }

        internal abstract void InitializeSetup();

        protected override void OnCreate(Bundle bundle)
        {
            // The setup runs synchronously on the UI thread before the activity is created.
            // MvvmCross's splash screen initializes it on a background thread and starts the app
            // once that completes.
            InitializeSetup();
            base.OnCreate(bundle);
            if (resourceId != NoContent)
                SetContentView(resourceId);
        }

        protected override async void OnResume()
        {
            base.OnResume();
            await Mvx.IoCProvider.Resolve<IMvxAppStart>().StartAsync();
        }
    }

    public abstract class MvxSplashScreenAppCompatActivity<TMvxAndroidSetup, TApplication> : MvxSplashScreenAppCompatActivity
        where TMvxAndroidSetup : MvxAppCompatSetup<TApplication>, new() where TApplication : MvxApplication, new()
    {
        protected MvxSplashScreenAppCompatActivity(int resourceId = NoContent) : base(resourceId) { }

        internal override void InitializeSetup() => new TMvxAndroidSetup().EnsureInitialized();
    }
}

namespace MvvmCross.Droid.Support.V4
{
    // A support fragment holding a view model; its lifecycle runs the view model's as MvvmCross does.
    public class MvxFragment : AndroidX.Fragment.App.Fragment, IMvxBindingContextOwner, IMvxLayoutInflaterHolder, IHasViewModel
    {
        IMvxViewModel viewModel;

        public MvxFragment() { BindingContext = new MvxAndroidBindingContext(null, this); }

        protected MvxFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { BindingContext = new MvxAndroidBindingContext(null, this); }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => viewModel;
            set
            {
                viewModel = value;
                DataContext = value;
                OnViewModelSet();
            }
        }

        object IHasViewModel.ViewModel => viewModel;

        protected virtual void OnViewModelSet() { }

        internal override Action<View, string> Binder => (BindingContext as MvxAndroidBindingContext)?.Binder;

        internal virtual IMvxViewModel CreateViewModel() => null;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (ViewModel == null)
                ViewModel = CreateViewModel();
            ViewModel?.ViewCreated();
        }

        public override void OnResume()
        {
            base.OnResume();
            ViewModel?.ViewAppearing();
            ViewModel?.ViewAppeared();
        }

        public override void OnPause()
        {
            ViewModel?.ViewDisappearing();
            base.OnPause();
        }

        public override void OnStop()
        {
            base.OnStop();
            ViewModel?.ViewDisappeared();
        }

        /// <summary>
        /// Bindings are not cleared here. MvvmCross's fragments clear them in OnDestroyView.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel?.ViewDestroy(true);
        }
    }

    public class MvxFragment<TViewModel> : MvxFragment where TViewModel : class, IMvxViewModel
    {
        public MvxFragment() { }

        protected MvxFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }

        internal override IMvxViewModel CreateViewModel()
        {
            var vm = Mvx.IoCProvider.IoCConstruct<TViewModel>();
            vm.Initialize();
            return vm;
        }
    }
}

namespace MvvmCross.Droid.Support.V7.RecyclerView
{
    using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;

    public interface IMvxRecyclerAdapter
    {
        IEnumerable ItemsSource { get; set; }

        int ItemTemplateId { get; set; }

        ICommand ItemClick { get; set; }

        object GetItem(int position);
    }

    public interface IMvxRecyclerViewHolder
    {
        object DataContext { get; set; }
    }

    // A recycler view with a bindable ItemsSource, ItemClick and item template (MvxItemTemplate).
    public class MvxRecyclerView : RecyclerView
    {
        public MvxRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetLayoutManager(new LinearLayoutManager(context));
            var template = attrs?.GetAttributeValue(null, "MvxItemTemplate");
            var bindingContext = context is IMvxBindingContextOwner owner ? owner.BindingContext as IMvxAndroidBindingContext : null;
            Adapter = new MvxRecyclerAdapter(bindingContext ?? new MvxAndroidBindingContext(context, null)) { ItemTemplateId = AppResources.Ref(template) };
        }

        // A new adapter takes over the old one's items, item template and item click, as MvvmCross's setter does.
        public new IMvxRecyclerAdapter Adapter
        {
            get => GetAdapter() as IMvxRecyclerAdapter;
            set
            {
                var old = Adapter;
                if (old == value)
                    return;
                if (old != null && value != null)
                {
                    value.ItemsSource = old.ItemsSource;
                    value.ItemTemplateId = old.ItemTemplateId;
                    value.ItemClick = old.ItemClick;
                }
                SetAdapter(value as Adapter);
                if (old != null)
                    old.ItemsSource = null;
            }
        }

        public IEnumerable ItemsSource
        {
            get => Adapter?.ItemsSource;
            set => Adapter.ItemsSource = value;
        }

        public int ItemTemplateId
        {
            get => Adapter?.ItemTemplateId ?? 0;
            set => Adapter.ItemTemplateId = value;
        }

        public ICommand ItemClick
        {
            get => Adapter?.ItemClick;
            set => Adapter.ItemClick = value;
        }
    }

    // Rows from the item template bound to each item of ItemsSource; a tap on a row runs ItemClick with the item.
    public class MvxRecyclerAdapter : RecyclerView.Adapter, IMvxRecyclerAdapter
    {
        IEnumerable itemsSource;

        public MvxRecyclerAdapter(IMvxAndroidBindingContext bindingContext) { BindingContext = bindingContext; }

        protected MvxRecyclerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public IMvxAndroidBindingContext BindingContext { get; }

        public int ItemTemplateId { get; set; }

        public ICommand ItemClick { get; set; }

        public virtual IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                if (itemsSource is INotifyCollectionChanged oldList)
                    oldList.CollectionChanged -= OnCollectionChanged;
                itemsSource = value;
                if (itemsSource is INotifyCollectionChanged newList)
                    newList.CollectionChanged += OnCollectionChanged;
                Phone.RunOnUiThread(NotifyDataSetChanged);
            }
        }

        /// <summary>
        /// Any change, even a single added item, reloads every row. MvvmCross's adapter turns each
        /// collection change into the matching item insert, remove, move or change notice.
        /// </summary>
        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Phone.RunOnUiThread(NotifyDataSetChanged);

        public override int ItemCount => itemsSource?.Cast<object>().Count() ?? 0;

        public virtual object GetItem(int position) => itemsSource?.Cast<object>().ElementAtOrDefault(position);

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext?.LayoutInflaterHolder);
            return new MvxRecyclerViewHolder(InflateViewForHolder(parent, viewType, itemBindingContext), itemBindingContext);
        }

        /// <summary>
        /// viewType is not used, and every row inflates ItemTemplateId. MvvmCross's adapter picks
        /// the layout for the view type through its item template selector.
        /// </summary>
        protected virtual View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
        {
            if (ItemTemplateId == 0)
                throw new InvalidOperationException("MvxRecyclerAdapter: no item template (MvxItemTemplate) is set");
            return bindingContext.BindingInflate(ItemTemplateId, parent, false);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = GetItem(position);
            if (holder is IMvxRecyclerViewHolder mvx)
                mvx.DataContext = item;
            if (holder is MvxRecyclerViewHolder h)
                h.Click = () =>
                {
                    if (ItemClick != null && ItemClick.CanExecute(item))
                        ItemClick.Execute(item);
                };
        }
    }

    public class MvxRecyclerViewHolder : RecyclerView.ViewHolder, IMvxRecyclerViewHolder, IMvxBindingContextOwner
    {
        public MvxRecyclerViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView)
        {
            BindingContext = context;
            itemView.Click += (s, e) => Click?.Invoke();
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        internal Action Click { get; set; }
    }
}
