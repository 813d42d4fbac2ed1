/*
 * Shows a badge collection, given by the subclass, in a RecyclerView and keeps the no-record text
 * in step with it. OnCreateView passes that one collection to BadgesAdapter and as ItemsSource,
 * subscribes to its changes and sets the text once. Each later change sets the text again on the
 * UI thread. OnDestroyView unsubscribes, so a destroyed view's text is not touched again.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Galravex.Droid.Adapters;
using MvvmCross.ViewModels;
using CyveTix.Model;

namespace Galravex.Droid.Fragments
{
    /// <summary>
    /// A list of the member's badges through BadgesAdapter; the no-record text shows while it is empty.
    /// </summary>
    public abstract class BadgeListFragment<TViewModel> : MvxFragment<TViewModel> where TViewModel : class, IMvxViewModel
    {
        TextView _txtNoRecord;

        protected abstract ObservableCollection<Badge> Badges { get; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.badge_list_fragment, container, false);
            _txtNoRecord = view.FindViewById<TextView>(Resource.Id.txtNoRecord);
            var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.badgesRecyclerView);
            recyclerView.Adapter = new BadgesAdapter((IMvxAndroidBindingContext)BindingContext, Badges, Activity);
            recyclerView.ItemsSource = Badges;
            // Subscribed once per created view. The removal in OnDestroyView keeps a recreated
            // view from adding a second handler.
            Badges.CollectionChanged += Badges_CollectionChanged;
            ShowNoRecord();
            return view;
        }

        public override void OnDestroyView()
        {
            Badges.CollectionChanged -= Badges_CollectionChanged;
            base.OnDestroyView();
        }

        void Badges_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Changes may arrive on any thread. Activity is null once the fragment is detached,
            // and then the change is dropped.
            Activity?.RunOnUiThread(ShowNoRecord);
        }

        void ShowNoRecord()
        {
            _txtNoRecord.Visibility = Badges.Count > 0 ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
