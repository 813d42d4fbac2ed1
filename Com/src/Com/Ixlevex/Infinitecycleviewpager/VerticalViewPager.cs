/*
 * Wraps the Java VerticalViewPager as a managed ViewPager subclass, resolving its Java class once
 * through FindClass.
 */
using System;

using Android.Runtime;

namespace Com.Ixlevex.Infinitecycleviewpager {
    [global::Android.Runtime.Register ("com/ixlevex/infinitecycleviewpager/VerticalViewPager", DoNotGenerateAcw=true)]
    public partial class VerticalViewPager : global::AndroidX.ViewPager.Widget.ViewPager {

        /// <summary>
        /// Starts as IntPtr.Zero. FindClass fills it on first use, and later reads reuse the cached
        /// handle.
        /// </summary>
        internal static IntPtr java_class_handle;
        internal static IntPtr class_ref {
            get {
                return JNIEnv.FindClass ("com/ixlevex/infinitecycleviewpager/VerticalViewPager", ref java_class_handle);
            }
        }

        protected override IntPtr ThresholdClass {
            get { return VerticalViewPager.class_ref; }
        }

        protected override global::System.Type ThresholdType {
            get { return typeof (VerticalViewPager); }
        }

        /// <summary>
        /// Wraps an existing Java object; transfer says who owns javaReference.
        /// </summary>
        protected VerticalViewPager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
    }
}
