/*
 * Feeds the history view model's Badges to the shared badge-list fragment, which shows them along
 * with its no-record text.
 */
using System.Collections.ObjectModel;
using CyveTix.Model;
using CyveTix.ViewModels;

namespace Galravex.Droid.Fragments
{
    /// <summary>
    /// The member's redeemed badges.
    /// </summary>
    public class MyBedgeHistoryListFragment : BadgeListFragment<MyBedgeHistoryListViewModel>
    {
        public MyBedgeHistoryListFragment()
        {
        }

        public MyBedgeHistoryListFragment(MyBedgeHistoryListViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        /// <summary>
        /// Read on every access, so the base class always gets the collection the view model holds
        /// at that moment.
        /// </summary>
        protected override ObservableCollection<Badge> Badges => ViewModel.Badges;
    }
}
