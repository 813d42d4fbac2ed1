/*
 * Exposes a Java vertical view pager that cycles its pages as a C# class, so managed code can read
 * and set its scale, interpolator, scroll and listener settings and call its actions. Each bound
 * property and method resolves its Java method ID once, keeps it in a static field shared by all
 * instances, and calls through JNI on this object's Handle. The call is virtual when the runtime
 * type is exactly this class and non-virtual against ThresholdClass when it is a managed subclass.
 * Static n_ callbacks, reached through lazily built delegates named in the Register attributes,
 * carry calls from Java back into the managed members so C# overrides run. The PreTransform and
 * PostTransform events share one listener implementor, held through a weak reference and installed
 * with the OnInfiniteCyclePageTransformListener setter.
 */
using System;

using Android.Runtime;

namespace Com.Ixlevex.Infinitecycleviewpager {
    // Metadata.xml XPath class reference: path="/api/package[@name='com.ixlevex.infinitecycleviewpager']/class[@name='VerticalInfiniteCycleViewPager']"
    [global::Android.Runtime.Register ("com/ixlevex/infinitecycleviewpager/VerticalInfiniteCycleViewPager", DoNotGenerateAcw=true)]
    public partial class VerticalInfiniteCycleViewPager : VerticalViewPager, global::Com.Ixlevex.Infinitecycleviewpager.IViewPageable {

        /// <summary>
        /// Never assigned in the code shown, so it holds false, the default for a static bool.
        /// SetDrawingCacheEnabled copies it into DrawingCacheEnabled. Because it is static and not
        /// readonly, a change made through any subclass affects every instance.
        /// </summary>
        protected static bool DEFAULT_DISABLE_FLAG;

        /// <summary>
        /// The enabled argument is not read. The value assigned always comes from
        /// DEFAULT_DISABLE_FLAG, so SetDrawingCacheEnabled(true) still sets DrawingCacheEnabled to
        /// false while the flag keeps its default.
        /// </summary>
        public void SetDrawingCacheEnabled(bool enabled) {
            DrawingCacheEnabled = DEFAULT_DISABLE_FLAG;
        }

        protected static bool DEFAULT_ENABLE_FLAG = true;

        /// <summary>
        /// Starts at 2. SetOffscreenPageLimit writes it to OffscreenPageLimit whatever argument it
        /// receives. It is static and writable, so a new value applies to every instance that calls
        /// the setter afterwards.
        /// </summary>
        protected static int DEFAULT_OFFSCREEN_PAGE_LIMIT = 2;

        /// <summary>
        /// The limit argument is not read. SetOffscreenPageLimit(5) still sets OffscreenPageLimit
        /// to DEFAULT_OFFSCREEN_PAGE_LIMIT, which is 2 unless the static field has been changed.
        /// </summary>
        public void SetOffscreenPageLimit(int limit) {
            OffscreenPageLimit = DEFAULT_OFFSCREEN_PAGE_LIMIT;
        }

        /// <summary>
        /// The overScrollMode argument is not read. The inherited OverScrollMode property is always
        /// set to Never, whichever mode is passed.
        /// </summary>
        public void SetOverScrollMode(int overScrollMode) {
            OverScrollMode = global::Android.Views.OverScrollMode.Never;
        }

        /// <summary>
        /// Never assigned in the code shown, so it is 0, the default for a static int.
        /// SetPageMargin copies it into PageMargin.
        /// </summary>
        protected static int DEFAULT_PAGE_MARGIN;

        /// <summary>
        /// The marginPixels argument is not read. SetPageMargin(16) still sets PageMargin to
        /// DEFAULT_PAGE_MARGIN, which is 0 unless the static field has been changed.
        /// </summary>
        public void SetPageMargin(int marginPixels) {
            PageMargin = DEFAULT_PAGE_MARGIN;
        }
        /// <summary>
        /// Starts as zero and is filled by FindClass with a reference to the Java class. It is
        /// declared new so this class keeps its own handle instead of using the one inherited from
        /// VerticalViewPager. As a result, every method lookup below resolves against this Java
        /// class and not its parent.
        /// </summary>
        internal static new IntPtr java_class_handle;
        internal static new IntPtr class_ref {
            get {
                // FindClass takes the field by ref. It looks the class up only while
                // java_class_handle is still zero and returns the stored handle afterwards.
                // Repeated reads from every member below therefore cost one lookup in total.
                return JNIEnv.FindClass ("com/ixlevex/infinitecycleviewpager/VerticalInfiniteCycleViewPager", ref java_class_handle);
            }
        }

        /// <summary>
        /// Each member's non-virtual branch uses this class reference for its call and method
        /// lookup. The Java implementation declared for this exact class then runs, not a subclass
        /// override.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return VerticalInfiniteCycleViewPager.class_ref; }
        }

        /// <summary>
        /// Every bound member compares GetType() with this value. If they are equal, the object is
        /// exactly this class and a plain virtual JNI call is enough. If they differ, a managed
        /// subclass is involved and the call has to be non-virtual.
        /// </summary>
        protected override global::System.Type ThresholdType {
            get { return typeof (VerticalInfiniteCycleViewPager); }
        }

        /// <summary>
        /// The runtime uses this constructor when it wraps a Java instance that already exists. The
        /// transfer argument tells the base class whether this wrapper takes over the JNI reference
        /// in javaReference or leaves it with the caller.
        /// </summary>
        protected VerticalInfiniteCycleViewPager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        static IntPtr id_ctor_Landroid_content_Context_;
        static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_;

        /// <summary>
        /// Null until GetGetCenterPageScaleOffsetHandler first runs. After that it keeps the one
        /// delegate for the life of the process, shared by all instances.
        /// </summary>
        static Delegate cb_getCenterPageScaleOffset;
#pragma warning disable 0169
        /// <summary>
        /// The Register attribute on the CenterPageScaleOffset getter names this method as its
        /// connector. The runtime calls it when it binds native methods for a Java wrapper of a
        /// managed subclass and receives a delegate around n_GetCenterPageScaleOffset.
        /// </summary>
        static Delegate GetGetCenterPageScaleOffsetHandler ()
        {
            // JNINativeWrapper.CreateDelegate wraps the static method so that a managed exception
            // thrown inside it is handled at the JNI boundary and does not escape into native code
            // unhandled.
            if (cb_getCenterPageScaleOffset == null)
                cb_getCenterPageScaleOffset = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetCenterPageScaleOffset);
            return cb_getCenterPageScaleOffset;
        }

        /// <summary>
        /// Java enters here when it calls getCenterPageScaleOffset on an object whose managed peer
        /// overrides the property. The method finds the peer and reads the property, so the C#
        /// override supplies the float that Java receives.
        /// </summary>
        static float n_GetCenterPageScaleOffset (IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer is used because native__this is a reference owned by the JNI call in
            // progress, so the wrapper must not delete it.
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Reads through the virtual property. For a subclass that does not override it, the
            // read reaches the getter below, whose non-virtual branch goes straight to Java
            // instead of coming back here.
            return __this.CenterPageScaleOffset;
        }
#pragma warning restore 0169

        /// <summary>
        /// Holds the setter callback once it is first requested. It stays null until then, and
        /// later requests reuse it.
        /// </summary>
        static Delegate cb_setCenterPageScaleOffset_F;
#pragma warning disable 0169
        static Delegate GetSetCenterPageScaleOffset_FHandler ()
        {
            // Built only on first request. The cast to Action<IntPtr, IntPtr, float> fixes the
            // native shape to the JNI environment, the object and the float argument, with no
            // return value.
            if (cb_setCenterPageScaleOffset_F == null)
                cb_setCenterPageScaleOffset_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetCenterPageScaleOffset_F);
            return cb_setCenterPageScaleOffset_F;
        }

        /// <summary>
        /// Forwards a float written from Java to the managed setter, so a C# override of the setter
        /// also sees writes made on the Java side.
        /// </summary>
        static void n_SetCenterPageScaleOffset_F (IntPtr jnienv, IntPtr native__this, float p0)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Assigns through the virtual property. Without an override this reaches the setter
            // below, which uses the non-virtual Java call for subclasses.
            __this.CenterPageScaleOffset = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Zero until the getter first runs, then the cached ID of getCenterPageScaleOffset for
        /// every instance.
        /// </summary>
        static IntPtr id_getCenterPageScaleOffset;
        static IntPtr id_setCenterPageScaleOffset_F;
        /// <summary>
        /// A float read from and written to Java through getCenterPageScaleOffset and
        /// setCenterPageScaleOffset. In the JNI signatures, "()F" means no arguments returning a
        /// float and "(F)V" means one float argument returning void.
        /// </summary>
        public virtual unsafe float CenterPageScaleOffset {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.ixlevex.infinitecycleviewpager']/class[@name='VerticalInfiniteCycleViewPager']/method[@name='getCenterPageScaleOffset' and count(parameter)=0]"
            [Register ("getCenterPageScaleOffset", "()F", "GetGetCenterPageScaleOffsetHandler")]
            get {
                // Lazy lookup: the first read resolves the ID against class_ref and stores it, and
                // later reads skip GetMethodID.
                if (id_getCenterPageScaleOffset == IntPtr.Zero)
                    id_getCenterPageScaleOffset = JNIEnv.GetMethodID (class_ref, "getCenterPageScaleOffset", "()F");
                try {

                    // Example: on a plain VerticalInfiniteCycleViewPager, CallFloatMethod runs
                    // with the cached ID. For a managed subclass MyPager, GetType() is MyPager, so
                    // the else branch calls the Java method non-virtually on ThresholdClass. A
                    // virtual call there would reach MyPager's Java wrapper, return through
                    // n_GetCenterPageScaleOffset to this getter, and repeat without end.
                    if (GetType () == ThresholdType)
                        return JNIEnv.CallFloatMethod  (Handle, id_getCenterPageScaleOffset);
                    else
                        return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCenterPageScaleOffset", "()F"));
                } finally {
                }
            }
            // The connector name ties Java's setCenterPageScaleOffset to
            // GetSetCenterPageScaleOffset_FHandler, so Java writes on subclass instances reach
            // this property.
            [Register ("setCenterPageScaleOffset", "(F)V", "GetSetCenterPageScaleOffset_FHandler")]
            set {
                // Only the ID for the virtual path is cached. The non-virtual branch below calls
                // GetMethodID on every write.
                if (id_setCenterPageScaleOffset_F == IntPtr.Zero)
                    id_setCenterPageScaleOffset_F = JNIEnv.GetMethodID (class_ref, "setCenterPageScaleOffset", "(F)V");
                // new JValue(value) packs the float as the one argument the "(F)V" signature
                // expects. The dispatch choice follows the same rule as the getter.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_setCenterPageScaleOffset_F, new JValue (value));
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCenterPageScaleOffset", "(F)V"), new JValue (value));
            }
        }

        /// <summary>
        /// Holds the callback that returns the interpolator to Java. It is null until first
        /// requested.
        /// </summary>
        static Delegate cb_getInterpolator;
#pragma warning disable 0169
        /// <summary>
        /// The Register attribute on the Interpolator getter names this as its connector. It builds
        /// the delegate around n_GetInterpolator once and reuses it.
        /// </summary>
        static Delegate GetGetInterpolatorHandler ()
        {
            if (cb_getInterpolator == null)
                cb_getInterpolator = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetInterpolator);
            return cb_getInterpolator;
        }

        /// <summary>
        /// Returns an object to Java as a handle. ToLocalJniHandle produces a new local reference
        /// to the Java object behind the managed interpolator, which the Java caller then owns.
        /// </summary>
        static IntPtr n_GetInterpolator (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The local reference is created for the caller, so this method keeps no handle of its
            // own that it would need to release.
            return JNIEnv.ToLocalJniHandle (__this.Interpolator);
        }
#pragma warning restore 0169

        /// <summary>
        /// Holds the callback for Java writes to the interpolator. It is created once and shared.
        /// </summary>
        static Delegate cb_setInterpolator_Landroid_view_animation_Interpolator_;
#pragma warning disable 0169
        static Delegate GetSetInterpolator_Landroid_view_animation_Interpolator_Handler ()
        {
            if (cb_setInterpolator_Landroid_view_animation_Interpolator_ == null)
                cb_setInterpolator_Landroid_view_animation_Interpolator_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetInterpolator_Landroid_view_animation_Interpolator_);
            return cb_setInterpolator_Landroid_view_animation_Interpolator_;
        }

        /// <summary>
        /// Receives both the object and the interpolator as raw handles. Each is turned into a
        /// managed wrapper before the property is assigned.
        /// </summary>
        static void n_SetInterpolator_Landroid_view_animation_Interpolator_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // native_p0 is wrapped as a managed IInterpolator. DoNotTransfer leaves its reference
            // with the JNI caller, as with native__this.
            global::Android.Views.Animations.IInterpolator p0 = global::Java.Lang.Object.GetObject<global::Android.Views.Animations.IInterpolator> (native_p0, JniHandleOwnership.DoNotTransfer);
            __this.Interpolator = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Zero until first use, then the cached ID of getInterpolator. The matching setter ID on
        /// the next line is filled the same way on the first write.
        /// </summary>
        static IntPtr id_getInterpolator;
        static IntPtr id_setInterpolator_Landroid_view_animation_Interpolator_;
        /// <summary>
        /// An Android interpolator exchanged with Java. The JNI signature
        /// "()Landroid/view/animation/Interpolator;" names the class the getter returns, and the
        /// setter takes the same type.
        /// </summary>
        public virtual unsafe global::Android.Views.Animations.IInterpolator Interpolator {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.ixlevex.infinitecycleviewpager']/class[@name='VerticalInfiniteCycleViewPager']/method[@name='getInterpolator' and count(parameter)=0]"
            [Register ("getInterpolator", "()Landroid/view/animation/Interpolator;", "GetGetInterpolatorHandler")]
            get {
                if (id_getInterpolator == IntPtr.Zero)
                    id_getInterpolator = JNIEnv.GetMethodID (class_ref, "getInterpolator", "()Landroid/view/animation/Interpolator;");
                try {

                    // TransferLocalRef hands the local reference returned by CallObjectMethod to
                    // GetObject, which takes ownership and releases it. This keeps handles from
                    // building up in the JNI local reference table.
                    if (GetType () == ThresholdType)
                        return global::Java.Lang.Object.GetObject<global::Android.Views.Animations.IInterpolator> (JNIEnv.CallObjectMethod  (Handle, id_getInterpolator), JniHandleOwnership.TransferLocalRef);
                    else
                        return global::Java.Lang.Object.GetObject<global::Android.Views.Animations.IInterpolator> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getInterpolator", "()Landroid/view/animation/Interpolator;")), JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
            // Without this connector, Java writes to setInterpolator on a subclass instance would
            // not reach a C# override of the setter.
            [Register ("setInterpolator", "(Landroid/view/animation/Interpolator;)V", "GetSetInterpolator_Landroid_view_animation_Interpolator_Handler")]
            set {
                if (id_setInterpolator_Landroid_view_animation_Interpolator_ == IntPtr.Zero)
                    id_setInterpolator_Landroid_view_animation_Interpolator_ = JNIEnv.GetMethodID (class_ref, "setInterpolator", "(Landroid/view/animation/Interpolator;)V");
                // new JValue(value) carries the reference to the Java object behind the managed
                // interpolator, matching the object parameter in
                // "(Landroid/view/animation/Interpolator;)V".
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_setInterpolator_Landroid_view_animation_Interpolator_, new JValue (value));
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setInterpolator", "(Landroid/view/animation/Interpolator;)V"), new JValue (value));
            }
        }

        /// <summary>
        /// There is only a read callback here because the binding defines IsVertical as a getter
        /// with no setter.
        /// </summary>
        static Delegate cb_isVertical;
#pragma warning disable 0169
        static Delegate GetIsVerticalHandler ()
        {
            if (cb_isVertical == null)
                cb_isVertical = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsVertical);
            return cb_isVertical;
        }

        /// <summary>
        /// Returns the managed property's bool to Java, so a C# override of IsVertical decides what
        /// Java sees.
        /// </summary>
        static bool n_IsVertical (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.IsVertical;
        }
#pragma warning restore 0169

        static IntPtr id_isVertical;
        /// <summary>
        /// Read-only. "()Z" is the JNI signature for no arguments returning a boolean, and
        /// CallBooleanMethod converts the result into a C# bool.
        /// </summary>
        public virtual unsafe bool IsVertical {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.ixlevex.infinitecycleviewpager']/class[@name='VerticalInfiniteCycleViewPager']/method[@name='isVertical' and count(parameter)=0]"
            [Register ("isVertical", "()Z", "GetIsVerticalHandler")]
            get {
                // Cached on the first read. Both the virtual call and the callback rely on this
                // one ID resolved against class_ref.
                if (id_isVertical == IntPtr.Zero)
                    id_isVertical = JNIEnv.GetMethodID (class_ref, "isVertical", "()Z");
                try {

                    // As with the float members, a managed subclass takes the non-virtual branch
                    // so that its own override is not re-entered through n_IsVertical.
                    if (GetType () == ThresholdType)
                        return JNIEnv.CallBooleanMethod  (Handle, id_isVertical);
                    else
                        return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isVertical", "()Z"));
                } finally {
                }
            }
        }

        /// <summary>
        /// Holds the read callback for MaxPageScale and is created on first request.
        /// </summary>
        static Delegate cb_getMaxPageScale;
#pragma warning disable 0169
        static Delegate GetGetMaxPageScaleHandler ()
        {
            if (cb_getMaxPageScale == null)
                cb_getMaxPageScale = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetMaxPageScale);
            return cb_getMaxPageScale;
        }

        /// <summary>
        /// Java calls here to read MaxPageScale when the managed peer is a subclass, so an override
        /// returns the value.
        /// </summary>
        static float n_GetMaxPageScale (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.MaxPageScale;
        }
#pragma warning restore 0169

        /// <summary>
        /// Holds the write callback for MaxPageScale. It stays null until the connector first runs.
        /// </summary>
        static Delegate cb_setMaxPageScale_F;
#pragma warning disable 0169
        static Delegate GetSetMaxPageScale_FHandler ()
        {
            if (cb_setMaxPageScale_F == null)
                cb_setMaxPageScale_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetMaxPageScale_F);
            return cb_setMaxPageScale_F;
        }

        /// <summary>
        /// Carries a float written from Java into the managed MaxPageScale setter.
        /// </summary>
        static void n_SetMaxPageScale_F (IntPtr jnienv, IntPtr native__this, float p0)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.MaxPageScale = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Zero until the first read, then the cached ID of getMaxPageScale. The setter ID on the
        /// next line waits for the first write.
        /// </summary>
        static IntPtr id_getMaxPageScale;
        static IntPtr id_setMaxPageScale_F;
        /// <summary>
        /// A float pair over getMaxPageScale and setMaxPageScale. It uses the same lazy ID caching
        /// and the same virtual or non-virtual choice as CenterPageScaleOffset.
        /// </summary>
        public virtual unsafe float MaxPageScale {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.ixlevex.infinitecycleviewpager']/class[@name='VerticalInfiniteCycleViewPager']/method[@name='getMaxPageScale' and count(parameter)=0]"
            [Register ("getMaxPageScale", "()F", "GetGetMaxPageScaleHandler")]
            get {
                // Resolved once against class_ref. All instances of the exact class then share the
                // stored ID.
                if (id_getMaxPageScale == IntPtr.Zero)
                    id_getMaxPageScale = JNIEnv.GetMethodID (class_ref, "getMaxPageScale", "()F");
                try {

                    // For a subclass, the non-virtual branch resolves getMaxPageScale on
                    // ThresholdClass on every read, because that ID is not stored.
                    if (GetType () == ThresholdType)
                        return JNIEnv.CallFloatMethod  (Handle, id_getMaxPageScale);
                    else
                        return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMaxPageScale", "()F"));
                } finally {
                }
            }
            // The connector links Java's setMaxPageScale to this setter for subclass instances.
            [Register ("setMaxPageScale", "(F)V", "GetSetMaxPageScale_FHandler")]
            set {
                if (id_setMaxPageScale_F == IntPtr.Zero)
                    id_setMaxPageScale_F = JNIEnv.GetMethodID (class_ref, "setMaxPageScale", "(F)V");
                // The float is wrapped in a JValue to match "(F)V". The dispatch rule is the same
                // as in the getter.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_setMaxPageScale_F, new JValue (value));
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMaxPageScale", "(F)V"), new JValue (value));
            }
        }

        /// <summary>
        /// The read callback is named after the Java method isMediumScaled, while the C# property
        /// drops the "is" and is called MediumScaled.
        /// </summary>
        static Delegate cb_isMediumScaled;
#pragma warning disable 0169
        static Delegate GetIsMediumScaledHandler ()
        {
            if (cb_isMediumScaled == null)
                cb_isMediumScaled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsMediumScaled);
            return cb_isMediumScaled;
        }

        /// <summary>
        /// Java reads MediumScaled here for subclass peers and receives the bool returned by any
        /// override.
        /// </summary>
        static bool n_IsMediumScaled (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.MediumScaled;
        }
#pragma warning restore 0169

        /// <summary>
        /// Holds the write callback. The "_Z" suffix follows the JNI code for a boolean parameter.
        /// </summary>
        static Delegate cb_setMediumScaled_Z;
#pragma warning disable 0169
        static Delegate GetSetMediumScaled_ZHandler ()
        {
            if (cb_setMediumScaled_Z == null)
                cb_setMediumScaled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetMediumScaled_Z);
            return cb_setMediumScaled_Z;
        }

        /// <summary>
        /// Passes the bool written on the Java side into the managed MediumScaled setter.
        /// </summary>
        static void n_SetMediumScaled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.MediumScaled = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Zero until the first read of MediumScaled, then the cached ID of isMediumScaled.
        /// </summary>
        static IntPtr id_isMediumScaled;
        static IntPtr id_setMediumScaled_Z;
        /// <summary>
        /// A bool pair over isMediumScaled, with signature "()Z", and setMediumScaled, with
        /// signature "(Z)V".
        /// </summary>
        public virtual unsafe bool MediumScaled {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.ixlevex.infinitecycleviewpager']/class[@name='VerticalInfiniteCycleViewPager']/method[@name='isMediumScaled' and count(parameter)=0]"
            [Register ("isMediumScaled", "()Z", "GetIsMediumScaledHandler")]
            get {
                // Lazily resolved. A failed lookup would surface here on the first read, not at
                // construction.
                if (id_isMediumScaled == IntPtr.Zero)
                    id_isMediumScaled = JNIEnv.GetMethodID (class_ref, "isMediumScaled", "()Z");
                try {

                    // Only an instance of exactly this class takes the cached virtual path, and a
                    // subclass goes through ThresholdClass.
                    if (GetType () == ThresholdType)
                        return JNIEnv.CallBooleanMethod  (Handle, id_isMediumScaled);
                    else
                        return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isMediumScaled", "()Z"));
                } finally {
                }
            }
            // The connector lets a C# override of the MediumScaled setter receive writes made from
            // Java.
            [Register ("setMediumScaled", "(Z)V", "GetSetMediumScaled_ZHandler")]
            set {
                if (id_setMediumScaled_Z == IntPtr.Zero)
                    id_setMediumScaled_Z = JNIEnv.GetMethodID (class_ref, "setMediumScaled", "(Z)V");
                // new JValue(value) carries the bool as the single "(Z)V" argument.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_setMediumScaled_Z, new JValue (value));
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMediumScaled", "(Z)V"), new JValue (value));
            }
        }

        /// <summary>
        /// Holds the read callback for MinPageScale and is created once.
        /// </summary>
        static Delegate cb_getMinPageScale;
#pragma warning disable 0169
        static Delegate GetGetMinPageScaleHandler ()
        {
            if (cb_getMinPageScale == null)
                cb_getMinPageScale = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetMinPageScale);
            return cb_getMinPageScale;
        }

        /// <summary>
        /// Returns MinPageScale from the managed peer to Java, so overrides take part.
        /// </summary>
        static float n_GetMinPageScale (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.MinPageScale;
        }
#pragma warning restore 0169

        /// <summary>
        /// Holds the write callback for MinPageScale. It is null until first requested.
        /// </summary>
        static Delegate cb_setMinPageScale_F;
#pragma warning disable 0169
        static Delegate GetSetMinPageScale_FHandler ()
        {
            if (cb_setMinPageScale_F == null)
                cb_setMinPageScale_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetMinPageScale_F);
            return cb_setMinPageScale_F;
        }

        /// <summary>
        /// Forwards a float written on the Java side to the managed MinPageScale setter.
        /// </summary>
        static void n_SetMinPageScale_F (IntPtr jnienv, IntPtr native__this, float p0)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.MinPageScale = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Zero until first read, then the cached ID of getMinPageScale. The setter ID on the next
        /// line is filled on the first write.
        /// </summary>
        static IntPtr id_getMinPageScale;
        static IntPtr id_setMinPageScale_F;
        /// <summary>
        /// A float pair over getMinPageScale and setMinPageScale. It is read and written exactly
        /// like MaxPageScale.
        /// </summary>
        public virtual unsafe float MinPageScale {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.ixlevex.infinitecycleviewpager']/class[@name='VerticalInfiniteCycleViewPager']/method[@name='getMinPageScale' and count(parameter)=0]"
            [Register ("getMinPageScale", "()F", "GetGetMinPageScaleHandler")]
            get {
                // The first read resolves the ID against class_ref, and later reads reuse it.
                if (id_getMinPageScale == IntPtr.Zero)
                    id_getMinPageScale = JNIEnv.GetMethodID (class_ref, "getMinPageScale", "()F");
                try {

                    // The non-virtual branch keeps a subclass from looping back through
                    // n_GetMinPageScale.
                    if (GetType () == ThresholdType)
                        return JNIEnv.CallFloatMethod  (Handle, id_getMinPageScale);
                    else
                        return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMinPageScale", "()F"));
                } finally {
                }
            }
            // Connects Java's setMinPageScale to this setter when a subclass peer exists.
            [Register ("setMinPageScale", "(F)V", "GetSetMinPageScale_FHandler")]
            set {
                if (id_setMinPageScale_F == IntPtr.Zero)
                    id_setMinPageScale_F = JNIEnv.GetMethodID (class_ref, "setMinPageScale", "(F)V");
                // The float value is wrapped in a JValue for "(F)V". The dispatch rule is the same
                // as in the getter.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_setMinPageScale_F, new JValue (value));
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMinPageScale", "(F)V"), new JValue (value));
            }
        }

        /// <summary>
        /// Holds the read callback for MinPageScaleOffset and is created on first request.
        /// </summary>
        static Delegate cb_getMinPageScaleOffset;
#pragma warning disable 0169
        static Delegate GetGetMinPageScaleOffsetHandler ()
        {
            if (cb_getMinPageScaleOffset == null)
                cb_getMinPageScaleOffset = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetMinPageScaleOffset);
            return cb_getMinPageScaleOffset;
        }

        /// <summary>
        /// Java reads MinPageScaleOffset through this method when the peer is a managed subclass.
        /// </summary>
        static float n_GetMinPageScaleOffset (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.MinPageScaleOffset;
        }
#pragma warning restore 0169

        /// <summary>
        /// Holds the write callback for MinPageScaleOffset.
        /// </summary>
        static Delegate cb_setMinPageScaleOffset_F;
#pragma warning disable 0169
        static Delegate GetSetMinPageScaleOffset_FHandler ()
        {
            if (cb_setMinPageScaleOffset_F == null)
                cb_setMinPageScaleOffset_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetMinPageScaleOffset_F);
            return cb_setMinPageScaleOffset_F;
        }

        /// <summary>
        /// Hands a float from Java to the managed MinPageScaleOffset setter.
        /// </summary>
        static void n_SetMinPageScaleOffset_F (IntPtr jnienv, IntPtr native__this, float p0)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.MinPageScaleOffset = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Zero until first read, then the cached ID of getMinPageScaleOffset.
        /// </summary>
        static IntPtr id_getMinPageScaleOffset;
        static IntPtr id_setMinPageScaleOffset_F;
        /// <summary>
        /// A float pair over getMinPageScaleOffset and setMinPageScaleOffset, with signatures "()F"
        /// and "(F)V".
        /// </summary>
        public virtual unsafe float MinPageScaleOffset {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.ixlevex.infinitecycleviewpager']/class[@name='VerticalInfiniteCycleViewPager']/method[@name='getMinPageScaleOffset' and count(parameter)=0]"
            [Register ("getMinPageScaleOffset", "()F", "GetGetMinPageScaleOffsetHandler")]
            get {
                // Lazily resolved once and shared by every instance.
                if (id_getMinPageScaleOffset == IntPtr.Zero)
                    id_getMinPageScaleOffset = JNIEnv.GetMethodID (class_ref, "getMinPageScaleOffset", "()F");
                try {

                    // A subclass takes the non-virtual branch and looks up the ID on
                    // ThresholdClass on each call.
                    if (GetType () == ThresholdType)
                        return JNIEnv.CallFloatMethod  (Handle, id_getMinPageScaleOffset);
                    else
                        return JNIEnv.CallNonvirtualFloatMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMinPageScaleOffset", "()F"));
                } finally {
                }
            }
            // The connector routes Java writes on subclass instances to this setter.
            [Register ("setMinPageScaleOffset", "(F)V", "GetSetMinPageScaleOffset_FHandler")]
            set {
                if (id_setMinPageScaleOffset_F == IntPtr.Zero)
                    id_setMinPageScaleOffset_F = JNIEnv.GetMethodID (class_ref, "setMinPageScaleOffset", "(F)V");
                // The JValue wraps the float. Only the virtual branch uses the cached ID.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_setMinPageScaleOffset_F, new JValue (value));
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMinPageScaleOffset", "(F)V"), new JValue (value));
            }
        }

        /// <summary>
        /// Holds the callback that returns the transform listener to Java.
        /// </summary>
        static Delegate cb_getOnInfiniteCyclePageTransformListener;
#pragma warning disable 0169
        static Delegate GetGetOnInfiniteCyclePageTransformListenerHandler ()
        {
            if (cb_getOnInfiniteCyclePageTransformListener == null)
                cb_getOnInfiniteCyclePageTransformListener = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetOnInfiniteCyclePageTransformListener);
            return cb_getOnInfiniteCyclePageTransformListener;
        }

        /// <summary>
        /// Returns a new local reference to the Java object behind the managed listener, and the
        /// Java caller owns it.
        /// </summary>
        static IntPtr n_GetOnInfiniteCyclePageTransformListener (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.OnInfiniteCyclePageTransformListener);
        }
#pragma warning restore 0169

        /// <summary>
        /// Holds the callback for Java writes to the transform listener.
        /// </summary>
        static Delegate cb_setOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_;
#pragma warning disable 0169
        static Delegate GetSetOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_Handler ()
        {
            if (cb_setOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_ == null)
                cb_setOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_);
            return cb_setOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_;
        }

        /// <summary>
        /// Converts both handles to managed wrappers, then assigns the listener through the virtual
        /// property.
        /// </summary>
        static void n_SetOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The listener handle belongs to the JNI caller, so DoNotTransfer keeps the wrapper
            // from deleting it.
            global::Com.Ixlevex.Infinitecycleviewpager.IOnInfiniteCyclePageTransformListener p0 = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.IOnInfiniteCyclePageTransformListener> (native_p0, JniHandleOwnership.DoNotTransfer);
            __this.OnInfiniteCyclePageTransformListener = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Zero until first use, then the cached ID of getOnInfiniteCyclePageTransformListener. The
        /// setter ID follows on the first write.
        /// </summary>
        static IntPtr id_getOnInfiniteCyclePageTransformListener;
        static IntPtr id_setOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_;
        /// <summary>
        /// The single transform listener on the Java side. Besides direct assignment, the
        /// PreTransform and PostTransform events below write this property through their add and
        /// remove paths.
        /// </summary>
        public virtual unsafe global::Com.Ixlevex.Infinitecycleviewpager.IOnInfiniteCyclePageTransformListener OnInfiniteCyclePageTransformListener {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.ixlevex.infinitecycleviewpager']/class[@name='VerticalInfiniteCycleViewPager']/method[@name='getOnInfiniteCyclePageTransformListener' and count(parameter)=0]"
            [Register ("getOnInfiniteCyclePageTransformListener", "()Lcom/ixlevex/infinitecycleviewpager/OnInfiniteCyclePageTransformListener;", "GetGetOnInfiniteCyclePageTransformListenerHandler")]
            get {
                // Resolved against class_ref on first read. The long signature names the listener
                // interface as the return type.
                if (id_getOnInfiniteCyclePageTransformListener == IntPtr.Zero)
                    id_getOnInfiniteCyclePageTransformListener = JNIEnv.GetMethodID (class_ref, "getOnInfiniteCyclePageTransformListener", "()Lcom/ixlevex/infinitecycleviewpager/OnInfiniteCyclePageTransformListener;");
                try {

                    // TransferLocalRef gives GetObject ownership of the returned local reference,
                    // so it is released once wrapped.
                    if (GetType () == ThresholdType)
                        return global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.IOnInfiniteCyclePageTransformListener> (JNIEnv.CallObjectMethod  (Handle, id_getOnInfiniteCyclePageTransformListener), JniHandleOwnership.TransferLocalRef);
                    else
                        return global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.IOnInfiniteCyclePageTransformListener> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getOnInfiniteCyclePageTransformListener", "()Lcom/ixlevex/infinitecycleviewpager/OnInfiniteCyclePageTransformListener;")), JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
            // The connector ties Java's setOnInfiniteCyclePageTransformListener to this setter for
            // subclass peers.
            [Register ("setOnInfiniteCyclePageTransformListener", "(Lcom/ixlevex/infinitecycleviewpager/OnInfiniteCyclePageTransformListener;)V", "GetSetOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_Handler")]
            set {
                if (id_setOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_ == IntPtr.Zero)
                    id_setOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_ = JNIEnv.GetMethodID (class_ref, "setOnInfiniteCyclePageTransformListener", "(Lcom/ixlevex/infinitecycleviewpager/OnInfiniteCyclePageTransformListener;)V");
                // new JValue(value) passes the reference to the Java object behind the managed
                // listener, matching the single object parameter.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_setOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_, new JValue (value));
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setOnInfiniteCyclePageTransformListener", "(Lcom/ixlevex/infinitecycleviewpager/OnInfiniteCyclePageTransformListener;)V"), new JValue (value));
            }
        }

        /// <summary>
        /// Holds the read callback for RealItem.
        /// </summary>
        static Delegate cb_getRealItem;
#pragma warning disable 0169
        static Delegate GetGetRealItemHandler ()
        {
            if (cb_getRealItem == null)
                cb_getRealItem = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetRealItem);
            return cb_getRealItem;
        }

        /// <summary>
        /// Returns the managed RealItem to Java, so an override can supply the int.
        /// </summary>
        static int n_GetRealItem (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.RealItem;
        }
#pragma warning restore 0169

        /// <summary>
        /// Zero until first read, then the cached ID of getRealItem.
        /// </summary>
        static IntPtr id_getRealItem;
        /// <summary>
        /// A read-only int from getRealItem. "()I" is the JNI signature for no arguments returning
        /// an int.
        /// </summary>
        public virtual unsafe int RealItem {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.ixlevex.infinitecycleviewpager']/class[@name='VerticalInfiniteCycleViewPager']/method[@name='getRealItem' and count(parameter)=0]"
            [Register ("getRealItem", "()I", "GetGetRealItemHandler")]
            get {
                if (id_getRealItem == IntPtr.Zero)
                    id_getRealItem = JNIEnv.GetMethodID (class_ref, "getRealItem", "()I");
                try {

                    // CallIntMethod returns the Java int directly as a C# int. A subclass takes
                    // the non-virtual branch instead.
                    if (GetType () == ThresholdType)
                        return JNIEnv.CallIntMethod  (Handle, id_getRealItem);
                    else
                        return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRealItem", "()I"));
                } finally {
                }
            }
        }

        /// <summary>
        /// Holds the read callback for ScrollDuration.
        /// </summary>
        static Delegate cb_getScrollDuration;
#pragma warning disable 0169
        static Delegate GetGetScrollDurationHandler ()
        {
            if (cb_getScrollDuration == null)
                cb_getScrollDuration = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetScrollDuration);
            return cb_getScrollDuration;
        }

        /// <summary>
        /// Java reads ScrollDuration here when the peer is a managed subclass.
        /// </summary>
        static int n_GetScrollDuration (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.ScrollDuration;
        }
#pragma warning restore 0169

        /// <summary>
        /// Holds the write callback for ScrollDuration. The "_I" suffix is the JNI code for an int
        /// parameter.
        /// </summary>
        static Delegate cb_setScrollDuration_I;
#pragma warning disable 0169
        static Delegate GetSetScrollDuration_IHandler ()
        {
            if (cb_setScrollDuration_I == null)
                cb_setScrollDuration_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetScrollDuration_I);
            return cb_setScrollDuration_I;
        }

        /// <summary>
        /// Forwards an int written on the Java side to the managed ScrollDuration setter.
        /// </summary>
        static void n_SetScrollDuration_I (IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.ScrollDuration = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Zero until first read, then the cached ID of getScrollDuration. The setter ID on the
        /// next line is filled on the first write.
        /// </summary>
        static IntPtr id_getScrollDuration;
        static IntPtr id_setScrollDuration_I;
        /// <summary>
        /// An int pair over getScrollDuration and setScrollDuration, with signatures "()I" and
        /// "(I)V".
        /// </summary>
        public virtual unsafe int ScrollDuration {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.ixlevex.infinitecycleviewpager']/class[@name='VerticalInfiniteCycleViewPager']/method[@name='getScrollDuration' and count(parameter)=0]"
            [Register ("getScrollDuration", "()I", "GetGetScrollDurationHandler")]
            get {
                // Resolved lazily against class_ref and reused across instances.
                if (id_getScrollDuration == IntPtr.Zero)
                    id_getScrollDuration = JNIEnv.GetMethodID (class_ref, "getScrollDuration", "()I");
                try {

                    if (GetType () == ThresholdType)
                        return JNIEnv.CallIntMethod  (Handle, id_getScrollDuration);
                    else
                        return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getScrollDuration", "()I"));
                } finally {
                }
            }
            // The connector lets Java writes reach a C# override of this setter.
            [Register ("setScrollDuration", "(I)V", "GetSetScrollDuration_IHandler")]
            set {
                if (id_setScrollDuration_I == IntPtr.Zero)
                    id_setScrollDuration_I = JNIEnv.GetMethodID (class_ref, "setScrollDuration", "(I)V");
                // new JValue(value) carries the int. A subclass goes through the uncached
                // non-virtual lookup.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_setScrollDuration_I, new JValue (value));
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setScrollDuration", "(I)V"), new JValue (value));
            }
        }

        /// <summary>
        /// Holds the read callback for State.
        /// </summary>
        static Delegate cb_getState;
#pragma warning disable 0169
        static Delegate GetGetStateHandler ()
        {
            if (cb_getState == null)
                cb_getState = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetState);
            return cb_getState;
        }

        /// <summary>
        /// Returns the managed State to Java for subclass peers.
        /// </summary>
        static int n_GetState (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.State;
        }
#pragma warning restore 0169

        /// <summary>
        /// Zero until first read, then the cached ID of getState.
        /// </summary>
        static IntPtr id_getState;
        /// <summary>
        /// A read-only int from getState. No setter is bound, so the value can only be read from
        /// C#.
        /// </summary>
        public virtual unsafe int State {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.ixlevex.infinitecycleviewpager']/class[@name='VerticalInfiniteCycleViewPager']/method[@name='getState' and count(parameter)=0]"
            [Register ("getState", "()I", "GetGetStateHandler")]
            get {
                if (id_getState == IntPtr.Zero)
                    id_getState = JNIEnv.GetMethodID (class_ref, "getState", "()I");
                try {

                    // The same virtual or non-virtual choice as the other int getters.
                    if (GetType () == ThresholdType)
                        return JNIEnv.CallIntMethod  (Handle, id_getState);
                    else
                        return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getState", "()I"));
                } finally {
                }
            }
        }

        /// <summary>
        /// Holds the callback for Java calls to invalidateTransformer. The Action type reflects
        /// that it takes no argument and returns nothing.
        /// </summary>
        static Delegate cb_invalidateTransformer;
#pragma warning disable 0169
        static Delegate GetInvalidateTransformerHandler ()
        {
            if (cb_invalidateTransformer == null)
                cb_invalidateTransformer = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_InvalidateTransformer);
            return cb_invalidateTransformer;
        }

        /// <summary>
        /// Lets Java invoke a C# override of InvalidateTransformer on subclass peers.
        /// </summary>
        static void n_InvalidateTransformer (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.InvalidateTransformer ();
        }
#pragma warning restore 0169

        /// <summary>
        /// Zero until the first call, then the cached ID of invalidateTransformer. The method below
        /// forwards to Java with signature "()V".
        /// </summary>
        static IntPtr id_invalidateTransformer;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.ixlevex.infinitecycleviewpager']/class[@name='VerticalInfiniteCycleViewPager']/method[@name='invalidateTransformer' and count(parameter)=0]"
        [Register ("invalidateTransformer", "()V", "GetInvalidateTransformerHandler")]
        public virtual unsafe void InvalidateTransformer ()
        {
            if (id_invalidateTransformer == IntPtr.Zero)
                id_invalidateTransformer = JNIEnv.GetMethodID (class_ref, "invalidateTransformer", "()V");
            try {

                // A plain instance makes a virtual call. A subclass calls the Java implementation
                // of this class non-virtually, so its own override is not re-entered.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_invalidateTransformer);
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "invalidateTransformer", "()V"));
            } finally {
            }
        }

        /// <summary>
        /// Holds the callback for Java calls to notifyDataSetChanged.
        /// </summary>
        static Delegate cb_notifyDataSetChanged;
#pragma warning disable 0169
        static Delegate GetNotifyDataSetChangedHandler ()
        {
            if (cb_notifyDataSetChanged == null)
                cb_notifyDataSetChanged = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_NotifyDataSetChanged);
            return cb_notifyDataSetChanged;
        }

        /// <summary>
        /// Routes a Java call of notifyDataSetChanged to the managed method, so an override runs.
        /// </summary>
        static void n_NotifyDataSetChanged (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.NotifyDataSetChanged ();
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached on the first call of NotifyDataSetChanged, which forwards to the Java method of
        /// the same name.
        /// </summary>
        static IntPtr id_notifyDataSetChanged;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.ixlevex.infinitecycleviewpager']/class[@name='VerticalInfiniteCycleViewPager']/method[@name='notifyDataSetChanged' and count(parameter)=0]"
        [Register ("notifyDataSetChanged", "()V", "GetNotifyDataSetChangedHandler")]
        public virtual unsafe void NotifyDataSetChanged ()
        {
            if (id_notifyDataSetChanged == IntPtr.Zero)
                id_notifyDataSetChanged = JNIEnv.GetMethodID (class_ref, "notifyDataSetChanged", "()V");
            try {

                // The dispatch rule is the same as in InvalidateTransformer. The non-virtual path
                // looks up the ID each time.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_notifyDataSetChanged);
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "notifyDataSetChanged", "()V"));
            } finally {
            }
        }

        /// <summary>
        /// Holds the callback for Java calls to postInvalidateTransformer.
        /// </summary>
        static Delegate cb_postInvalidateTransformer;
#pragma warning disable 0169
        static Delegate GetPostInvalidateTransformerHandler ()
        {
            if (cb_postInvalidateTransformer == null)
                cb_postInvalidateTransformer = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_PostInvalidateTransformer);
            return cb_postInvalidateTransformer;
        }

        /// <summary>
        /// Java reaches a C# override of PostInvalidateTransformer through this method.
        /// </summary>
        static void n_PostInvalidateTransformer (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.PostInvalidateTransformer ();
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached on the first call of PostInvalidateTransformer, which forwards to the Java method
        /// with no arguments.
        /// </summary>
        static IntPtr id_postInvalidateTransformer;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.ixlevex.infinitecycleviewpager']/class[@name='VerticalInfiniteCycleViewPager']/method[@name='postInvalidateTransformer' and count(parameter)=0]"
        [Register ("postInvalidateTransformer", "()V", "GetPostInvalidateTransformerHandler")]
        public virtual unsafe void PostInvalidateTransformer ()
        {
            if (id_postInvalidateTransformer == IntPtr.Zero)
                id_postInvalidateTransformer = JNIEnv.GetMethodID (class_ref, "postInvalidateTransformer", "()V");
            try {

                // A plain instance uses the cached virtual path, and a subclass uses the
                // non-virtual path.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_postInvalidateTransformer);
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "postInvalidateTransformer", "()V"));
            } finally {
            }
        }

        /// <summary>
        /// Holds the callback for Java calls to startAutoScroll. It takes one bool argument.
        /// </summary>
        static Delegate cb_startAutoScroll_Z;
#pragma warning disable 0169
        static Delegate GetStartAutoScroll_ZHandler ()
        {
            if (cb_startAutoScroll_Z == null)
                cb_startAutoScroll_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_StartAutoScroll_Z);
            return cb_startAutoScroll_Z;
        }

        /// <summary>
        /// Passes Java's boolean argument p0 to the managed StartAutoScroll, so an override
        /// receives it unchanged.
        /// </summary>
        static void n_StartAutoScroll_Z (IntPtr jnienv, IntPtr native__this, bool p0)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.StartAutoScroll (p0);
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached on the first call. The signature "(Z)V" means one boolean argument and no return
        /// value.
        /// </summary>
        static IntPtr id_startAutoScroll_Z;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.ixlevex.infinitecycleviewpager']/class[@name='VerticalInfiniteCycleViewPager']/method[@name='startAutoScroll' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [Register ("startAutoScroll", "(Z)V", "GetStartAutoScroll_ZHandler")]
        public virtual unsafe void StartAutoScroll (bool p0)
        {
            if (id_startAutoScroll_Z == IntPtr.Zero)
                id_startAutoScroll_Z = JNIEnv.GetMethodID (class_ref, "startAutoScroll", "(Z)V");
            try {

                // new JValue(p0) wraps the bool as the single JNI argument on both branches.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_startAutoScroll_Z, new JValue (p0));
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "startAutoScroll", "(Z)V"), new JValue (p0));
            } finally {
            }
        }
        /// <summary>
        /// Holds the callback for Java calls to stopAutoScroll.
        /// </summary>
        static Delegate cb_stopAutoScroll;
#pragma warning disable 0169
        static Delegate GetStopAutoScrollHandler ()
        {
            if (cb_stopAutoScroll == null)
                cb_stopAutoScroll = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StopAutoScroll);
            return cb_stopAutoScroll;
        }

        /// <summary>
        /// Routes Java's stopAutoScroll to the managed method, including overrides.
        /// </summary>
        static void n_StopAutoScroll (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager __this = global::Java.Lang.Object.GetObject<global::Com.Ixlevex.Infinitecycleviewpager.VerticalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.StopAutoScroll ();
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached on the first call of StopAutoScroll, which forwards to the Java method with
        /// signature "()V".
        /// </summary>
        static IntPtr id_stopAutoScroll;
        // Metadata.xml XPath method reference: path="/api/package[@name='com.ixlevex.infinitecycleviewpager']/class[@name='VerticalInfiniteCycleViewPager']/method[@name='stopAutoScroll' and count(parameter)=0]"
        [Register ("stopAutoScroll", "()V", "GetStopAutoScrollHandler")]
        public virtual unsafe void StopAutoScroll ()
        {
            if (id_stopAutoScroll == IntPtr.Zero)
                id_stopAutoScroll = JNIEnv.GetMethodID (class_ref, "stopAutoScroll", "()V");
            try {

                // The same dispatch as the other void methods: a virtual call for the exact class
                // and a non-virtual call for a subclass.
                if (GetType () == ThresholdType)
                    JNIEnv.CallVoidMethod  (Handle, id_stopAutoScroll);
                else
                    JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "stopAutoScroll", "()V"));
            } finally {
            }
        }

        /// <summary>
        /// Shared by both events so that PreTransform and PostTransform handlers live on one
        /// implementor object. The reference is weak, so this field alone does not keep the
        /// implementor alive.
        /// </summary>
        WeakReference weak_implementor___SetOnInfiniteCyclePageTransformListener;

        /// <summary>
        /// Subscribing attaches the handler to the shared implementor, which is installed as the
        /// Java transform listener.
        /// </summary>
        public event EventHandler<global::Com.Ixlevex.Infinitecycleviewpager.PostTransformEventArgs> PostTransform
        {
            add {
                // AddEventHandler reuses the implementor in the weak field if it is still alive.
                // Otherwise it creates one with
                // __CreateIOnInfiniteCyclePageTransformListenerImplementor, stores it, and assigns
                // it to OnInfiniteCyclePageTransformListener. In both cases it then adds the
                // handler to OnPostTransformHandler.
                global::Java.Interop.EventHelper.AddEventHandler<global::Com.Ixlevex.Infinitecycleviewpager.IOnInfiniteCyclePageTransformListener, global::Com.Ixlevex.Infinitecycleviewpager.IOnInfiniteCyclePageTransformListenerImplementor>(
                        ref weak_implementor___SetOnInfiniteCyclePageTransformListener,
                        __CreateIOnInfiniteCyclePageTransformListenerImplementor,
                        (__v) => OnInfiniteCyclePageTransformListener = __v,
                        (__h) => __h.OnPostTransformHandler += value);
            }
            remove {
                // RemoveEventHandler removes the handler from OnPostTransformHandler. If __IsEmpty
                // then reports that the implementor has no handlers left, it sets
                // OnInfiniteCyclePageTransformListener to null.
                global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Ixlevex.Infinitecycleviewpager.IOnInfiniteCyclePageTransformListener, global::Com.Ixlevex.Infinitecycleviewpager.IOnInfiniteCyclePageTransformListenerImplementor> (
                        ref weak_implementor___SetOnInfiniteCyclePageTransformListener,
                        global::Com.Ixlevex.Infinitecycleviewpager.IOnInfiniteCyclePageTransformListenerImplementor.__IsEmpty,
                        (__v) => OnInfiniteCyclePageTransformListener = null,
                        (__h) => __h.OnPostTransformHandler -= value);
            }
        }
        /// <summary>
        /// Works like PostTransform and shares the same implementor, so subscribing to both
        /// installs only one Java listener.
        /// </summary>
        public event EventHandler<global::Com.Ixlevex.Infinitecycleviewpager.PreTransformEventArgs> PreTransform
        {
            add {
                // If PostTransform already created the implementor, this reuses it and adds the
                // handler to OnPreTransformHandler.
                global::Java.Interop.EventHelper.AddEventHandler<global::Com.Ixlevex.Infinitecycleviewpager.IOnInfiniteCyclePageTransformListener, global::Com.Ixlevex.Infinitecycleviewpager.IOnInfiniteCyclePageTransformListenerImplementor>(
                        ref weak_implementor___SetOnInfiniteCyclePageTransformListener,
                        __CreateIOnInfiniteCyclePageTransformListenerImplementor,
                        (__v) => OnInfiniteCyclePageTransformListener = __v,
                        (__h) => __h.OnPreTransformHandler += value);
            }
            remove {
                // Clears the Java listener only when __IsEmpty finds no handlers left for either
                // event on the shared implementor.
                global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Ixlevex.Infinitecycleviewpager.IOnInfiniteCyclePageTransformListener, global::Com.Ixlevex.Infinitecycleviewpager.IOnInfiniteCyclePageTransformListenerImplementor> (
                        ref weak_implementor___SetOnInfiniteCyclePageTransformListener,
                        global::Com.Ixlevex.Infinitecycleviewpager.IOnInfiniteCyclePageTransformListenerImplementor.__IsEmpty,
                        (__v) => OnInfiniteCyclePageTransformListener = null,
                        (__h) => __h.OnPreTransformHandler -= value);
            }
        }

         /// <summary>
         /// Used by both events' add paths to build the implementor. It passes this pager as the
         /// implementor's owner.
         /// </summary>
         global::Com.Ixlevex.Infinitecycleviewpager.IOnInfiniteCyclePageTransformListenerImplementor __CreateIOnInfiniteCyclePageTransformListenerImplementor ()
        {
            return new global::Com.Ixlevex.Infinitecycleviewpager.IOnInfiniteCyclePageTransformListenerImplementor (this);
        }

    }
}
