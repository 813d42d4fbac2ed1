using Android.Content;
using Android.Util;
using Android.Views;
using AndroidX.ViewPager.Widget;

namespace Galravex.Droid.Views.CustomControl
{
    /// <summary>
    /// The home screen's pager, inflated from its layout: pages change only through the tabs
    /// (CurrentItem), never by a swipe.
    /// </summary>
    public class NonSwipeableViewPager : ViewPager
    {
        public NonSwipeableViewPager(Context context) : base(context)
        {
        }

        public NonSwipeableViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        // A swipe neither starts a drag nor turns the page.
        public override bool OnInterceptTouchEvent(MotionEvent ev) => false;

        public override bool OnTouchEvent(MotionEvent e) => false;
    }
}
