/*
 * Lists the view model's DealViews in the deal-list layout through DealListAdapter, and a tapped
 * row goes to DealSelectedCommand. Android recreates fragments through the parameterless
 * constructor. The other constructor sets ViewModel directly for a page built in code.
 */
using Android.OS;
using Android.Views;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Galravex.Droid.Adapters;
using CyveTix.ViewModels;

namespace Galravex.Droid.Fragments
{
    /// <summary>
    /// The member's favourite deals (loaded each time the page appears); unfavouriting a deal
    /// takes it off the list.
    /// </summary>
    public class FavoriteItemFragment : MvxFragment<FavoriteDealsViewModel>
    {
        public FavoriteItemFragment()
        {
        }

        public FavoriteItemFragment(FavoriteDealsViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.deal_list_fragment, container, false);
            var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.dealsRecyclerView);
            recyclerView.Adapter = new DealListAdapter((IMvxAndroidBindingContext)BindingContext);
            // The list is given the view model's own collection, so later changes reach the rows
            // if that collection raises change events.
            recyclerView.ItemsSource = ViewModel.DealViews;
            recyclerView.ItemClick = ViewModel.DealSelectedCommand;
            return view;
        }
    }
}
