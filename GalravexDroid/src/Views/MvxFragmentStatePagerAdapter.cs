using System;
using System.Collections.Generic;
using Android.Content;
using AndroidX.Fragment.App;

namespace Galravex.Droid.Views
{
    /// <summary>
    /// Pages of the home screen's pager: one fragment per entry, in list order, so a page's index is
    /// its position in the list.
    /// </summary>
    public class MvxFragmentStatePagerAdapter : FragmentStatePagerAdapter
    {
        private readonly List<FragmentInfo> _fragments;

        public MvxFragmentStatePagerAdapter(Context context, FragmentManager fragmentManager, List<FragmentInfo> fragments) : base(fragmentManager)
        {
            _fragments = fragments;
        }

        public override int Count => _fragments.Count;

        public override Fragment GetItem(int position)
        {
            return _fragments[position].PagerFragment;
        }

        /// <summary>
        /// A page: the fragment shown and its type.
        /// </summary>
        public class FragmentInfo
        {
            public Type FragmentType { get; set; }

            public Fragment PagerFragment { get; set; }
        }
    }
}
