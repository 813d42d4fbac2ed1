using System.Collections.ObjectModel;
using CyveTix.Model;
using CyveTix.ViewModels;

namespace Galravex.Droid.Fragments
{
    /// <summary>
    /// The member's badges waiting to be redeemed; a badge's button asks and redeems it in the store.
    /// </summary>
    public class MyBadgesListFragment : BadgeListFragment<MyBadgesListViewModel>
    {
        public MyBadgesListFragment()
        {
        }

        public MyBadgesListFragment(MyBadgesListViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        protected override ObservableCollection<Badge> Badges => ViewModel.Badges;
    }
}
