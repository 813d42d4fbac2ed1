/*
 * Lets .NET code and Java code call each other through JNI for objects that implement the Java
 * interface `com.ixlevex.infinitecycleviewpager.ViewPageable`. `IViewPageableInvoker` wraps a Java
 * object handle. Its constructor checks the handle against the Java interface class, which is
 * found once per type, and then keeps a global reference to the object's runtime class. Calls from
 * managed code look up their JNI method IDs on that class the first time they run, cache them per
 * instance, and call through `Handle`. Calls from Java come in through the static `n_*` functions,
 * which look up the managed wrapper for the Java `this` and pass the call to the matching member.
 * The `Get*Handler` methods build the delegates around the `n_*` functions and cache them in
 * static fields.
 */
using Android.Runtime;
using AndroidX.ViewPager.Widget;
using Java.Lang;
using System;

namespace Com.Ixlevex.Infinitecycleviewpager
{
    partial interface IViewPageable : IJavaObject
    {
    }

    [Register("com/ixlevex/infinitecycleviewpager/ViewPageable", DoNotGenerateAcw = true)]
    internal partial class IViewPageableInvoker : Java.Lang.Object, IViewPageable
    {
        /// <summary>
        /// Looked up once, when the type is first initialised, and shared by every instance.
        /// `Validate` checks each incoming handle against this interface class before any wrapper
        /// is built.
        /// </summary>
        private static IntPtr java_class_ref = JNIEnv.FindClass("com/ixlevex/infinitecycleviewpager/ViewPageable");

        /// <summary>
        /// Global reference to the wrapped object's concrete runtime class, not to the interface
        /// class. Method IDs are resolved against it, so the implementing class's own methods are
        /// found. It stays valid across calls until `Dispose` deletes it and sets it back to zero.
        /// </summary>
        private IntPtr class_ref;

        /// <summary>
        /// Each `cb_*` field is static and shared by all instances, and its `Get*Handler` method
        /// fills it on first request. Each `id_*` field belongs to one instance, holds zero until
        /// its member is first called, and then keeps the resolved method ID.
        /// </summary>
        private static Delegate cb_getAdapter;
        private IntPtr id_getAdapter;
        private static Delegate cb_getChildCount;
        private IntPtr id_getChildCount;
        private static Delegate cb_getCurrentItem;
        private static Delegate cb_setCurrentItem_I;
        private IntPtr id_getCurrentItem;
        private IntPtr id_setCurrentItem_I;
        private static Delegate cb_hasWindowFocus;
        private IntPtr id_hasWindowFocus;
        private static Delegate cb_isFakeDragging;
        private IntPtr id_isFakeDragging;
        private static Delegate cb_addOnPageChangeListener_Landroid_support_v4_view_ViewPager_OnPageChangeListener_;
        private IntPtr id_addOnPageChangeListener_Landroid_support_v4_view_ViewPager_OnPageChangeListener_;
        private static Delegate cb_beginFakeDrag;
        private IntPtr id_beginFakeDrag;
        private static Delegate cb_endFakeDrag;
        private IntPtr id_endFakeDrag;
        private static Delegate cb_fakeDragBy_F;
        private IntPtr id_fakeDragBy_F;
        private static Delegate cb_getChildAt_I;
        private IntPtr id_getChildAt_I;
        private static Delegate cb_post_Ljava_lang_Runnable_;
        private IntPtr id_post_Ljava_lang_Runnable_;
        private static Delegate cb_setClipChildren_Z;
        private IntPtr id_setClipChildren_Z;
        private static Delegate cb_setDrawingCacheEnabled_Z;
        private IntPtr id_setDrawingCacheEnabled_Z;
        private static Delegate cb_setOffscreenPageLimit_I;
        private IntPtr id_setOffscreenPageLimit_I;
        private static Delegate cb_setOverScrollMode_I;
        private IntPtr id_setOverScrollMode_I;
        private static Delegate cb_setPageMargin_I;
        private IntPtr id_setPageMargin_I;
        private static Delegate cb_setPageTransformer_ZLandroid_support_v4_view_ViewPager_PageTransformer_;
        private IntPtr id_setPageTransformer_ZLandroid_support_v4_view_ViewPager_PageTransformer_;
        private static Delegate cb_setWillNotCacheDrawing_Z;
        private IntPtr id_setWillNotCacheDrawing_Z;

        /// <summary>
        /// `Validate(handle)` runs as the base-constructor argument, so a handle of the wrong type
        /// throws `InvalidCastException` before the base class takes ownership of the handle under
        /// `transfer`.
        /// </summary>
        public IViewPageableInvoker(IntPtr handle, JniHandleOwnership transfer)
            : base(Validate(handle), transfer)
        {
            // `GetObjectClass` returns a local reference, which is only valid in the current JNI
            // frame. Promoting it to a global reference keeps the class usable on later calls.
            // Deleting the local reference right away keeps the local reference table from
            // growing.
            IntPtr localRef = JNIEnv.GetObjectClass(Handle);
            class_ref = JNIEnv.NewGlobalRef(localRef);
            JNIEnv.DeleteLocalRef(localRef);
        }

        /// <summary>
        /// Gives the base class the runtime class reference stored by the constructor, paired with
        /// `ThresholdType` below.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get { return class_ref; }
        }

        protected override Type ThresholdType
        {
            get { return typeof(IViewPageableInvoker); }
        }

        /// <summary>
        /// Returns the managed wrapper for a raw handle. `transfer` decides whether the wrapper
        /// takes over the caller's JNI reference or leaves it alone.
        /// </summary>
        public static IViewPageable GetObject(IntPtr handle, JniHandleOwnership transfer)
        {
            return Java.Lang.Object.GetObject<IViewPageable>(handle, transfer);
        }

        private static IntPtr Validate(IntPtr handle)
        {
            // Example: a handle to an object whose class does not implement the interface fails
            // here, and the message names both that object's class and the expected interface.
            if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
            {
                throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.",
                    JNIEnv.GetClassNameFromInstance(handle), "com.ixlevex.infinitecycleviewpager.ViewPageable"));
            }
            return handle;
        }

        protected override void Dispose(bool disposing)
        {
            // The zero check and the reset on the next line make a second `Dispose` skip
            // `DeleteGlobalRef`, so the same global reference is never deleted twice.
            if (class_ref != IntPtr.Zero)
            {
                JNIEnv.DeleteGlobalRef(class_ref);
            }
            class_ref = IntPtr.Zero;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the JNI-callable delegate around `n_GetAdapter` on the first request and returns
        /// the cached one after that. All the other `Get*Handler` methods in this class follow the
        /// same pattern.
        /// </summary>
        private static Delegate GetGetAdapterHandler()
        {
            if (cb_getAdapter == null)
            {
                cb_getAdapter = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetAdapter);
            }
            return cb_getAdapter;
        }

        /// <summary>
        /// Entry point for calls from Java. `native__this` is wrapped with `DoNotTransfer` because
        /// that reference belongs to the JNI caller. The returned adapter is turned into a new
        /// local JNI handle, which is what the Java side receives.
        /// </summary>
        private static IntPtr n_GetAdapter(IntPtr jnienv, IntPtr native__this)
        {
            IViewPageable pageable = Java.Lang.Object.GetObject<IViewPageable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(pageable.Adapter);
        }

        public PagerAdapter Adapter
        {
            get
            {
                // Resolved only on the first call. The descriptor string must match the Java
                // method's signature exactly, otherwise the lookup fails.
                if (id_getAdapter == IntPtr.Zero)
                {
                    id_getAdapter = JNIEnv.GetMethodID(class_ref, "getAdapter", "()Landroidx/viewpager/widget/PagerAdapter;");
                }
                // `CallObjectMethod` returns a local reference. `TransferLocalRef` hands it to the
                // resulting wrapper, so the caller does not release it separately.
                return Java.Lang.Object.GetObject<PagerAdapter>(JNIEnv.CallObjectMethod(Handle, id_getAdapter), JniHandleOwnership.TransferLocalRef);
            }
        }

        private static Delegate GetGetChildCountHandler()
        {
            if (cb_getChildCount == null)
            {
                cb_getChildCount = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>)n_GetChildCount);
            }
            return cb_getChildCount;
        }

        /// <summary>
        /// Passes the value from the managed `ChildCount` back to Java unchanged.
        /// </summary>
        private static int n_GetChildCount(IntPtr jnienv, IntPtr native__this)
        {
            IViewPageable pageable = Java.Lang.Object.GetObject<IViewPageable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return pageable.ChildCount;
        }

        public int ChildCount
        {
            get
            {
                if (id_getChildCount == IntPtr.Zero)
                {
                    // The descriptor `()I` means no arguments and an int result, which matches
                    // `CallIntMethod` below.
                    id_getChildCount = JNIEnv.GetMethodID(class_ref, "getChildCount", "()I");
                }
                return JNIEnv.CallIntMethod(Handle, id_getChildCount);
            }
        }

        private static Delegate GetGetCurrentItemHandler()
        {
            if (cb_getCurrentItem == null)
            {
                cb_getCurrentItem = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>)n_GetCurrentItem);
            }
            return cb_getCurrentItem;
        }

        /// <summary>
        /// The getter and setter reach Java through two separate callbacks (`n_GetCurrentItem` and
        /// `n_SetCurrentItem_I`), each with its own cached delegate.
        /// </summary>
        private static int n_GetCurrentItem(IntPtr jnienv, IntPtr native__this)
        {
            IViewPageable pageable = Java.Lang.Object.GetObject<IViewPageable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return pageable.CurrentItem;
        }

        private static Delegate GetSetCurrentItem_IHandler()
        {
            if (cb_setCurrentItem_I == null)
            {
                cb_setCurrentItem_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_SetCurrentItem_I);
            }
            return cb_setCurrentItem_I;
        }

        private static void n_SetCurrentItem_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            IViewPageable pageable = Java.Lang.Object.GetObject<IViewPageable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            pageable.CurrentItem = p0;
        }

        /// <summary>
        /// Reading and writing use separate cached method IDs, so the getter's lookup does not
        /// cover the setter.
        /// </summary>
        public int CurrentItem
        {
            get
            {
                if (id_getCurrentItem == IntPtr.Zero)
                {
                    id_getCurrentItem = JNIEnv.GetMethodID(class_ref, "getCurrentItem", "()I");
                }
                return JNIEnv.CallIntMethod(Handle, id_getCurrentItem);
            }
            set
            {
                if (id_setCurrentItem_I == IntPtr.Zero)
                {
                    id_setCurrentItem_I = JNIEnv.GetMethodID(class_ref, "setCurrentItem", "(I)V");
                }
                // The int is boxed into a `JValue` to match the `(I)V` descriptor. For example,
                // assigning 3 calls the Java `setCurrentItem(3)` on the wrapped object.
                JNIEnv.CallVoidMethod(Handle, id_setCurrentItem_I, new JValue(value));
            }
        }

        private static Delegate GetHasWindowFocusHandler()
        {
            if (cb_hasWindowFocus == null)
            {
                cb_hasWindowFocus = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>)n_HasWindowFocus);
            }
            return cb_hasWindowFocus;
        }

        private static bool n_HasWindowFocus(IntPtr jnienv, IntPtr native__this)
        {
            IViewPageable pageable = Java.Lang.Object.GetObject<IViewPageable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return pageable.HasWindowFocus;
        }

        public bool HasWindowFocus
        {
            get
            {
                if (id_hasWindowFocus == IntPtr.Zero)
                {
                    id_hasWindowFocus = JNIEnv.GetMethodID(class_ref, "hasWindowFocus", "()Z");
                }
                // `()Z` describes a boolean result, so the call goes through `CallBooleanMethod`.
                return JNIEnv.CallBooleanMethod(Handle, id_hasWindowFocus);
            }
        }

        private static Delegate GetIsFakeDraggingHandler()
        {
            if (cb_isFakeDragging == null)
            {
                cb_isFakeDragging = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>)n_IsFakeDragging);
            }
            return cb_isFakeDragging;
        }

        private static bool n_IsFakeDragging(IntPtr jnienv, IntPtr native__this)
        {
            IViewPageable pageable = Java.Lang.Object.GetObject<IViewPageable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return pageable.IsFakeDragging;
        }

        public bool IsFakeDragging
        {
            get
            {
                // Resolved once per instance, as with the other `id_*` fields.
                if (id_isFakeDragging == IntPtr.Zero)
                {
                    id_isFakeDragging = JNIEnv.GetMethodID(class_ref, "isFakeDragging", "()Z");
                }
                return JNIEnv.CallBooleanMethod(Handle, id_isFakeDragging);
            }
        }

        private static Delegate GetAddOnPageChangeListener_Landroid_support_v4_view_ViewPager_OnPageChangeListener_Handler()
        {
            if (cb_addOnPageChangeListener_Landroid_support_v4_view_ViewPager_OnPageChangeListener_ == null)
            {
                cb_addOnPageChangeListener_Landroid_support_v4_view_ViewPager_OnPageChangeListener_ =
                    JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_AddOnPageChangeListener_Landroid_support_v4_view_ViewPager_OnPageChangeListener_);
            }
            return cb_addOnPageChangeListener_Landroid_support_v4_view_ViewPager_OnPageChangeListener_;
        }

        /// <summary>
        /// Both the pageable and the listener are wrapped without taking ownership of the caller's
        /// references. The listener becomes a managed `ViewPager.IOnPageChangeListener` before it
        /// is passed on.
        /// </summary>
        private static void n_AddOnPageChangeListener_Landroid_support_v4_view_ViewPager_OnPageChangeListener_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            IViewPageable pageable = Java.Lang.Object.GetObject<IViewPageable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            ViewPager.IOnPageChangeListener listener = Java.Lang.Object.GetObject<ViewPager.IOnPageChangeListener>(native_p0, JniHandleOwnership.DoNotTransfer);
            pageable.AddOnPageChangeListener(listener);
        }

        private static Delegate GetBeginFakeDragHandler()
        {
            if (cb_beginFakeDrag == null)
            {
                cb_beginFakeDrag = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>)n_BeginFakeDrag);
            }
            return cb_beginFakeDrag;
        }

        private static bool n_BeginFakeDrag(IntPtr jnienv, IntPtr native__this)
        {
            IViewPageable pageable = Java.Lang.Object.GetObject<IViewPageable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return pageable.BeginFakeDrag();
        }

        /// <summary>
        /// Returns the Java `beginFakeDrag` boolean result as it is, without checks of its own.
        /// </summary>
        public bool BeginFakeDrag()
        {
            if (id_beginFakeDrag == IntPtr.Zero)
            {
                id_beginFakeDrag = JNIEnv.GetMethodID(class_ref, "beginFakeDrag", "()Z");
            }
            return JNIEnv.CallBooleanMethod(Handle, id_beginFakeDrag);
        }

        private static Delegate GetEndFakeDragHandler()
        {
            if (cb_endFakeDrag == null)
            {
                cb_endFakeDrag = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr>)n_EndFakeDrag);
            }
            return cb_endFakeDrag;
        }

        private static void n_EndFakeDrag(IntPtr jnienv, IntPtr native__this)
        {
            IViewPageable pageable = Java.Lang.Object.GetObject<IViewPageable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            pageable.EndFakeDrag();
        }

        /// <summary>
        /// Has no result to convert. It only resolves the `()V` method once and then invokes it.
        /// </summary>
        public void EndFakeDrag()
        {
            if (id_endFakeDrag == IntPtr.Zero)
            {
                id_endFakeDrag = JNIEnv.GetMethodID(class_ref, "endFakeDrag", "()V");
            }
            JNIEnv.CallVoidMethod(Handle, id_endFakeDrag);
        }

        private static Delegate GetFakeDragBy_FHandler()
        {
            if (cb_fakeDragBy_F == null)
            {
                cb_fakeDragBy_F = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, float>)n_FakeDragBy_F);
            }
            return cb_fakeDragBy_F;
        }

        /// <summary>
        /// The float drag amount from Java goes to `FakeDragBy` unchanged.
        /// </summary>
        private static void n_FakeDragBy_F(IntPtr jnienv, IntPtr native__this, float p0)
        {
            IViewPageable pageable = Java.Lang.Object.GetObject<IViewPageable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            pageable.FakeDragBy(p0);
        }

        private static Delegate GetGetChildAt_IHandler()
        {
            if (cb_getChildAt_I == null)
            {
                cb_getChildAt_I = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int, IntPtr>)n_GetChildAt_I);
            }
            return cb_getChildAt_I;
        }

        /// <summary>
        /// The index `p0` goes to `GetChildAt` as given. The returned view, like the adapter, comes
        /// back as a new local JNI handle.
        /// </summary>
        private static IntPtr n_GetChildAt_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            IViewPageable pageable = Java.Lang.Object.GetObject<IViewPageable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(pageable.GetChildAt(p0));
        }

        private static Delegate GetPost_Ljava_lang_Runnable_Handler()
        {
            if (cb_post_Ljava_lang_Runnable_ == null)
            {
                cb_post_Ljava_lang_Runnable_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, bool>)n_Post_Ljava_lang_Runnable_);
            }
            return cb_post_Ljava_lang_Runnable_;
        }

        /// <summary>
        /// The runnable reference is wrapped without ownership, and the boolean from the managed
        /// `Post` is returned to Java.
        /// </summary>
        private static bool n_Post_Ljava_lang_Runnable_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            IViewPageable pageable = Java.Lang.Object.GetObject<IViewPageable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            IRunnable runnable = Java.Lang.Object.GetObject<IRunnable>(native_p0, JniHandleOwnership.DoNotTransfer);
            bool result = pageable.Post(runnable);
            return result;
        }

        private static Delegate GetSetClipChildren_ZHandler()
        {
            if (cb_setClipChildren_Z == null)
            {
                cb_setClipChildren_Z = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, bool>)n_SetClipChildren_Z);
            }
            return cb_setClipChildren_Z;
        }

        /// <summary>
        /// Like the remaining single-argument setters below, it passes the primitive value straight
        /// to the managed member and returns nothing to Java.
        /// </summary>
        private static void n_SetClipChildren_Z(IntPtr jnienv, IntPtr native__this, bool p0)
        {
            IViewPageable pageable = Java.Lang.Object.GetObject<IViewPageable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            pageable.SetClipChildren(p0);
        }

        private static Delegate GetSetDrawingCacheEnabled_ZHandler()
        {
            if (cb_setDrawingCacheEnabled_Z == null)
            {
                cb_setDrawingCacheEnabled_Z = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, bool>)n_SetDrawingCacheEnabled_Z);
            }
            return cb_setDrawingCacheEnabled_Z;
        }

        private static void n_SetDrawingCacheEnabled_Z(IntPtr jnienv, IntPtr native__this, bool p0)
        {
            IViewPageable pageable = Java.Lang.Object.GetObject<IViewPageable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            pageable.SetDrawingCacheEnabled(p0);
        }

        private static Delegate GetSetOffscreenPageLimit_IHandler()
        {
            if (cb_setOffscreenPageLimit_I == null)
            {
                cb_setOffscreenPageLimit_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_SetOffscreenPageLimit_I);
            }
            return cb_setOffscreenPageLimit_I;
        }

        /// <summary>
        /// The int page limit is forwarded unchanged.
        /// </summary>
        private static void n_SetOffscreenPageLimit_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            IViewPageable pageable = Java.Lang.Object.GetObject<IViewPageable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            pageable.SetOffscreenPageLimit(p0);
        }

        private static Delegate GetSetOverScrollMode_IHandler()
        {
            if (cb_setOverScrollMode_I == null)
            {
                cb_setOverScrollMode_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_SetOverScrollMode_I);
            }
            return cb_setOverScrollMode_I;
        }

        /// <summary>
        /// The int mode value is forwarded unchanged.
        /// </summary>
        private static void n_SetOverScrollMode_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            IViewPageable pageable = Java.Lang.Object.GetObject<IViewPageable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            pageable.SetOverScrollMode(p0);
        }

        private static Delegate GetSetPageMargin_IHandler()
        {
            if (cb_setPageMargin_I == null)
            {
                cb_setPageMargin_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_SetPageMargin_I);
            }
            return cb_setPageMargin_I;
        }

        /// <summary>
        /// The margin value is forwarded unchanged.
        /// </summary>
        private static void n_SetPageMargin_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            IViewPageable pageable = Java.Lang.Object.GetObject<IViewPageable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            pageable.SetPageMargin(p0);
        }

        private static Delegate GetSetPageTransformer_ZLandroid_support_v4_view_ViewPager_PageTransformer_Handler()
        {
            if (cb_setPageTransformer_ZLandroid_support_v4_view_ViewPager_PageTransformer_ == null)
            {
                cb_setPageTransformer_ZLandroid_support_v4_view_ViewPager_PageTransformer_ =
                    JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, bool, IntPtr>)n_SetPageTransformer_ZLandroid_support_v4_view_ViewPager_PageTransformer_);
            }
            return cb_setPageTransformer_ZLandroid_support_v4_view_ViewPager_PageTransformer_;
        }

        /// <summary>
        /// The parameter order matches the Java callback: the boolean comes first, then the
        /// transformer object reference. The transformer is wrapped as a managed
        /// `ViewPager.IPageTransformer` without taking ownership.
        /// </summary>
        private static void n_SetPageTransformer_ZLandroid_support_v4_view_ViewPager_PageTransformer_(IntPtr jnienv, IntPtr native__this, bool p0, IntPtr native_p1)
        {
            IViewPageable pageable = Java.Lang.Object.GetObject<IViewPageable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            ViewPager.IPageTransformer transformer = Java.Lang.Object.GetObject<ViewPager.IPageTransformer>(native_p1, JniHandleOwnership.DoNotTransfer);
            pageable.SetPageTransformer(p0, transformer);
        }

        private static Delegate GetSetWillNotCacheDrawing_ZHandler()
        {
            if (cb_setWillNotCacheDrawing_Z == null)
            {
                cb_setWillNotCacheDrawing_Z = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, bool>)n_SetWillNotCacheDrawing_Z);
            }
            return cb_setWillNotCacheDrawing_Z;
        }

        /// <summary>
        /// Last of the forwarding callbacks, following the same pattern as `n_SetClipChildren_Z`.
        /// </summary>
        private static void n_SetWillNotCacheDrawing_Z(IntPtr jnienv, IntPtr native__this, bool p0)
        {
            IViewPageable pageable = Java.Lang.Object.GetObject<IViewPageable>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            pageable.SetWillNotCacheDrawing(p0);
        }
    }
}
