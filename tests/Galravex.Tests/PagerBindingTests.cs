// The pager binding (Com) through the JNI stand-in's Java side.
using Android.Runtime;
using Com.Ixlevex.Infinitecycleviewpager;
using Xunit;

namespace Galravex.Tests
{
    public class PagerBindingTests
    {
        /// <summary>
        /// TransferLocalRef hands the new local JNI reference to the wrapper, which then owns it.
        /// </summary>
        static T Pager<T>(string name) where T : class, IJavaObject =>
            Java.Lang.Object.GetObject<T>(JNIEnv.NewJavaObject("com/ixlevex/infinitecycleviewpager/" + name), JniHandleOwnership.TransferLocalRef);

        [Fact]
        public void EventsSetAndClearTheListenerAndTheVerticalSettersReturn()
        {
            var pager = Pager<HorizontalInfiniteCycleViewPager>("HorizontalInfiniteCycleViewPager");
            float seen = 0;
            System.EventHandler<PreTransformEventArgs> pre = (s, e) => seen = e.P1;
            pager.PreTransform += pre;
            // Invoking the installed listener directly reaches the managed handler, which records
            // P1.
            pager.OnInfiniteCyclePageTransformListener.OnPreTransform(null, 0.25f);
            Assert.Equal(0.25f, seen);
            pager.PreTransform -= pre;
            Assert.Null(pager.OnInfiniteCyclePageTransformListener);

            var vertical = Pager<VerticalInfiniteCycleViewPager>("VerticalInfiniteCycleViewPager");
            vertical.SetPageMargin(12);
            vertical.SetOffscreenPageLimit(5);
            vertical.SetOverScrollMode(0);
            vertical.SetDrawingCacheEnabled(true);
            Assert.Equal((0, 2), (vertical.PageMargin, vertical.OffscreenPageLimit));
        }
    }
}
