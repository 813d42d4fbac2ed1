using System.Collections.Specialized;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Galravex.Droid.Adapters;
using CyveTix.ViewModels;

namespace Galravex.Droid.Fragments
{
    /// <summary>
    /// The member's redeemed badges.
    /// The no-record text shows while the list is empty.
    /// </summary>
    public class MyBedgeHistoryListFragment : MvxFragment<MyBedgeHistoryListViewModel>
    {
        TextView _txtNoRecord;

        public MyBedgeHistoryListFragment()
        {
        }

        public MyBedgeHistoryListFragment(MyBedgeHistoryListViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.badge_list_fragment, container, false);
            _txtNoRecord = view.FindViewById<TextView>(Resource.Id.txtNoRecord);
            var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.badgesRecyclerView);
            recyclerView.Adapter = new BadgesAdapter((IMvxAndroidBindingContext)BindingContext, ViewModel.Badges, Activity)
            {
                ItemsSource = ViewModel.Badges
            };
            ViewModel.Badges.CollectionChanged += Badges_CollectionChanged;
            ShowNoRecord();
            return view;
        }

        public override void OnDestroyView()
        {
            ViewModel.Badges.CollectionChanged -= Badges_CollectionChanged;
            base.OnDestroyView();
        }

        void Badges_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Activity?.RunOnUiThread(ShowNoRecord);
        }

        void ShowNoRecord()
        {
            _txtNoRecord.Visibility = ViewModel.Badges.Count > 0 ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
