using System;
using Android.OS;
using Android.Views;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Galravex.Droid.Adapters;
using CyveTix.ViewModels;

namespace Galravex.Droid
{
    /// <summary>
    /// The home screen's first page: the campus's daily deals, nearest first, or the no-record text
    /// when there are none. A row opens its deal; its buttons favourite, share and map it.
    /// </summary>
    public class DealDetailPagerFragment : MvxFragment<DealDetailPagerViewModel>
    {
        public DealDetailPagerFragment()
        {
        }

        public DealDetailPagerFragment(DealDetailPagerViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.deal_list_fragment, container, false);
            var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.dealsRecyclerView);
            recyclerView.Adapter = new DealListAdapter((IMvxAndroidBindingContext)BindingContext);
            recyclerView.ItemsSource = ViewModel.DealViews;
            recyclerView.ItemClick = ViewModel.DealSelectedCommand;
            return view;
        }

        // Opens the deal with this id when it is among the listed deals (e.g. from a push
        // notification or a shared link).
        public void NavigateToDeal(string dealId)
        {
            ViewModel.FindDealAndNavigate(Convert.ToInt32(dealId));
        }
    }
}
