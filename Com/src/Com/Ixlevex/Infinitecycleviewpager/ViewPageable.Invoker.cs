// The members of IViewPageableInvoker that call the Java methods of ViewPageable not bound in ViewPageable.cs.
using Android.Runtime;
using Android.Views;
using AndroidX.ViewPager.Widget;
using Java.Lang;
using System;

namespace Com.Ixlevex.Infinitecycleviewpager
{
    partial class IViewPageableInvoker
    {
        /// <summary>
        /// Every method here follows one pattern: look up the Java method ID on first call, cache
        /// it in a field, then invoke it on Handle.
        /// </summary>
        public void AddOnPageChangeListener(ViewPager.IOnPageChangeListener p0)
        {
            // The ID is found by name and JNI signature on class_ref. A signature that doesn't
            // match the Java method would fail the lookup.
            if (id_addOnPageChangeListener_Landroid_support_v4_view_ViewPager_OnPageChangeListener_ == IntPtr.Zero)
            {
                id_addOnPageChangeListener_Landroid_support_v4_view_ViewPager_OnPageChangeListener_ = JNIEnv.GetMethodID(class_ref, "addOnPageChangeListener", "(Landroidx/viewpager/widget/ViewPager$OnPageChangeListener;)V");
            }
            // The listener is passed as an object argument through JValue; the signature's V means
            // nothing is returned.
            JNIEnv.CallVoidMethod(Handle, id_addOnPageChangeListener_Landroid_support_v4_view_ViewPager_OnPageChangeListener_, new JValue(p0));
        }

        public void FakeDragBy(float p0)
        {
            if (id_fakeDragBy_F == IntPtr.Zero)
            {
                id_fakeDragBy_F = JNIEnv.GetMethodID(class_ref, "fakeDragBy", "(F)V");
            }
            // The float goes through JValue to match the F in "(F)V".
            JNIEnv.CallVoidMethod(Handle, id_fakeDragBy_F, new JValue(p0));
        }

        public View GetChildAt(int p0)
        {
            if (id_getChildAt_I == IntPtr.Zero)
            {
                id_getChildAt_I = JNIEnv.GetMethodID(class_ref, "getChildAt", "(I)Landroid/view/View;");
            }
            // CallObjectMethod yields a local reference, which TransferLocalRef hands to the
            // wrapper. A null Java result gives a null View.
            return Java.Lang.Object.GetObject<View>(JNIEnv.CallObjectMethod(Handle, id_getChildAt_I, new JValue(p0)), JniHandleOwnership.TransferLocalRef);
        }

        public bool Post(IRunnable p0)
        {
            if (id_post_Ljava_lang_Runnable_ == IntPtr.Zero)
            {
                id_post_Ljava_lang_Runnable_ = JNIEnv.GetMethodID(class_ref, "post", "(Ljava/lang/Runnable;)Z");
            }
            // Returns Java's boolean from post unchanged.
            return JNIEnv.CallBooleanMethod(Handle, id_post_Ljava_lang_Runnable_, new JValue(p0));
        }

        public void SetClipChildren(bool p0)
        {
            if (id_setClipChildren_Z == IntPtr.Zero)
            {
                id_setClipChildren_Z = JNIEnv.GetMethodID(class_ref, "setClipChildren", "(Z)V");
            }
            JNIEnv.CallVoidMethod(Handle, id_setClipChildren_Z, new JValue(p0));
        }

        public void SetDrawingCacheEnabled(bool p0)
        {
            if (id_setDrawingCacheEnabled_Z == IntPtr.Zero)
            {
                id_setDrawingCacheEnabled_Z = JNIEnv.GetMethodID(class_ref, "setDrawingCacheEnabled", "(Z)V");
            }
            JNIEnv.CallVoidMethod(Handle, id_setDrawingCacheEnabled_Z, new JValue(p0));
        }

        /// <summary>
        /// "(I)V" takes one int and returns nothing; SetOverScrollMode and SetPageMargin below use
        /// the same shape.
        /// </summary>
        public void SetOffscreenPageLimit(int p0)
        {
            if (id_setOffscreenPageLimit_I == IntPtr.Zero)
            {
                id_setOffscreenPageLimit_I = JNIEnv.GetMethodID(class_ref, "setOffscreenPageLimit", "(I)V");
            }
            JNIEnv.CallVoidMethod(Handle, id_setOffscreenPageLimit_I, new JValue(p0));
        }

        public void SetOverScrollMode(int p0)
        {
            if (id_setOverScrollMode_I == IntPtr.Zero)
            {
                id_setOverScrollMode_I = JNIEnv.GetMethodID(class_ref, "setOverScrollMode", "(I)V");
            }
            JNIEnv.CallVoidMethod(Handle, id_setOverScrollMode_I, new JValue(p0));
        }

        public void SetPageMargin(int p0)
        {
            if (id_setPageMargin_I == IntPtr.Zero)
            {
                id_setPageMargin_I = JNIEnv.GetMethodID(class_ref, "setPageMargin", "(I)V");
            }
            JNIEnv.CallVoidMethod(Handle, id_setPageMargin_I, new JValue(p0));
        }

        public void SetPageTransformer(bool p0, ViewPager.IPageTransformer p1)
        {
            if (id_setPageTransformer_ZLandroid_support_v4_view_ViewPager_PageTransformer_ == IntPtr.Zero)
            {
                id_setPageTransformer_ZLandroid_support_v4_view_ViewPager_PageTransformer_ = JNIEnv.GetMethodID(class_ref, "setPageTransformer", "(ZLandroidx/viewpager/widget/ViewPager$PageTransformer;)V");
            }
            // The arguments must follow the signature's order: the boolean (Z) first, then the
            // transformer object.
            JNIEnv.CallVoidMethod(Handle, id_setPageTransformer_ZLandroid_support_v4_view_ViewPager_PageTransformer_, new JValue(p0), new JValue(p1));
        }

        public void SetWillNotCacheDrawing(bool p0)
        {
            if (id_setWillNotCacheDrawing_Z == IntPtr.Zero)
            {
                id_setWillNotCacheDrawing_Z = JNIEnv.GetMethodID(class_ref, "setWillNotCacheDrawing", "(Z)V");
            }
            JNIEnv.CallVoidMethod(Handle, id_setWillNotCacheDrawing_Z, new JValue(p0));
        }
    }
}
