/*
 * Exposes a Java horizontal cycling view pager to managed code by forwarding each property and
 * method through JNI to the Java object behind Handle. Every bound member follows one pattern: a
 * static method ID is resolved once against class_ref and cached, then the call goes virtually
 * when the instance is exactly this type, or nonvirtually against ThresholdClass when it is a
 * managed subclass. In the other direction, each Register attribute names a Get...Handler that
 * builds a cached delegate to an n_ method. That method recovers the managed object through Self
 * and uses the same managed member, so Java callers reach managed overrides. The PreTransform and
 * PostTransform events share one listener implementor, installed through the
 * OnInfiniteCyclePageTransformListener property.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;

namespace Com.Ixlevex.Infinitecycleviewpager {
	[global::Android.Runtime.Register ("com/ixlevex/infinitecycleviewpager/HorizontalInfiniteCycleViewPager", DoNotGenerateAcw=true)]
	public partial class HorizontalInfiniteCycleViewPager : global::AndroidX.ViewPager.Widget.ViewPager, global::Com.Ixlevex.Infinitecycleviewpager.IViewPageable {

		/// <summary>
		/// These are non-readonly statics shared by every instance. The Set methods below read
		/// DEFAULT_DISABLE_FLAG, DEFAULT_OFFSCREEN_PAGE_LIMIT and DEFAULT_PAGE_MARGIN, so
		/// reassigning one changes what those methods apply to all pagers in the process.
		/// </summary>
		protected static bool DEFAULT_ENABLE_FLAG = true;
		protected static bool DEFAULT_DISABLE_FLAG = false;
		protected static int DEFAULT_OFFSCREEN_PAGE_LIMIT = 2;
		protected static int DEFAULT_PAGE_MARGIN = 0;

		/// <summary>
		/// Holds the Java class reference once class_ref has looked it up. It stays IntPtr.Zero
		/// until the first member call needs it.
		/// </summary>
		internal static IntPtr java_class_handle;

		/// <summary>
		/// Wraps a Java instance that already exists. The transfer argument tells the base whether
		/// this wrapper takes over the JNI reference or leaves it with the caller. The runtime
		/// needs this constructor when it must create a managed peer for a Java object, for example
		/// from Self.
		/// </summary>
		protected HorizontalInfiniteCycleViewPager (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{ }

		public void SetDrawingCacheEnabled(bool enabled) {
			DrawingCacheEnabled = DEFAULT_DISABLE_FLAG;
		}

		public void SetOffscreenPageLimit(int limit) {
			OffscreenPageLimit = DEFAULT_OFFSCREEN_PAGE_LIMIT;
		}

		public void SetOverScrollMode(int overScrollMode) {
			OverScrollMode = OverScrollMode.Never;
		}

		public void SetPageMargin(int marginPixels) {
			PageMargin = DEFAULT_PAGE_MARGIN;
		}

		/// <summary>
		/// FindClass writes the looked-up class into java_class_handle through the ref argument, so
		/// only the first read does a lookup and later reads return the stored handle. Every method
		/// ID in this class is resolved against this class reference.
		/// </summary>
		internal static IntPtr class_ref {
			get { return JNIEnv.FindClass ("com/ixlevex/infinitecycleviewpager/HorizontalInfiniteCycleViewPager", ref java_class_handle); }
		}

		/// <summary>
		/// Together with ThresholdType, this decides dispatch. Members compare GetType() with
		/// ThresholdType, and for a managed subclass they call this class's Java implementation
		/// nonvirtually. That skips any Java-side override, so a subclass that calls base does not
		/// loop back into its own managed override.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Only an instance whose runtime type is exactly this class passes the GetType() ==
		/// ThresholdType checks. For example, for a subclass named MyPager, GetType() is MyPager
		/// and every member takes the nonvirtual branch.
		/// </summary>
		protected override Type ThresholdType {
			get { return typeof (HorizontalInfiniteCycleViewPager); }
		}

		static HorizontalInfiniteCycleViewPager Self (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves native__this with the JNI caller, because callback arguments
			// are local references that Java releases itself. The result is the managed wrapper
			// whose members the n_ callbacks then use.
			return Java.Lang.Object.GetObject<HorizontalInfiniteCycleViewPager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		}

		// CenterPageScaleOffset

		static Delegate cb_getCenterPageScaleOffset;
		/// <summary>
		/// The runtime looks this method up by the name in the getter's Register attribute when it
		/// binds a Java-side call to managed code. The delegate is built on the first call and kept
		/// in cb_getCenterPageScaleOffset, so later requests reuse the same instance.
		/// </summary>
		static Delegate GetGetCenterPageScaleOffsetHandler ()
		{
			if (cb_getCenterPageScaleOffset == null)
				cb_getCenterPageScaleOffset = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetCenterPageScaleOffset);
			return cb_getCenterPageScaleOffset;
		}

		/// <summary>
		/// Java reaches managed code here for getCenterPageScaleOffset. Because this returns the
		/// managed property, a managed override of CenterPageScaleOffset answers Java callers too.
		/// </summary>
		static float n_GetCenterPageScaleOffset (IntPtr jnienv, IntPtr native__this)
		{
			return Self (jnienv, native__this).CenterPageScaleOffset;
		}

		static Delegate cb_setCenterPageScaleOffset_F;
		/// <summary>
		/// This is the setter counterpart: a cached Action delegate taking the environment, the
		/// object and one float.
		/// </summary>
		static Delegate GetSetCenterPageScaleOffset_FHandler ()
		{
			if (cb_setCenterPageScaleOffset_F == null)
				cb_setCenterPageScaleOffset_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetCenterPageScaleOffset_F);
			return cb_setCenterPageScaleOffset_F;
		}

		/// <summary>
		/// p0 arrives as a JNI float and is assigned directly, since primitive values need no
		/// wrapper conversion.
		/// </summary>
		static void n_SetCenterPageScaleOffset_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Self (jnienv, native__this).CenterPageScaleOffset = p0;
		}

		/// <summary>
		/// These method IDs are cached per class after first use, and IntPtr.Zero means not yet
		/// resolved. Each ID depends on class_ref, so class_ref is always looked up first.
		/// </summary>
		static IntPtr id_getCenterPageScaleOffset;
		static IntPtr id_setCenterPageScaleOffset_F;
		/// <summary>
		/// The value lives only on the Java object. Both accessors cross JNI on every use, and no
		/// managed copy is kept to fall out of sync.
		/// </summary>
		public virtual float CenterPageScaleOffset {
			[Register ("getCenterPageScaleOffset", "()F", "GetGetCenterPageScaleOffsetHandler")]
			get {
				// "()F" is the JNI descriptor for no arguments and a float result. If the
				// descriptor does not match the Java method, GetMethodID fails at runtime, not at
				// compile time.
				if (id_getCenterPageScaleOffset == IntPtr.Zero)
					id_getCenterPageScaleOffset = JNIEnv.GetMethodID (class_ref, "getCenterPageScaleOffset", "()F");
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod (Handle, id_getCenterPageScaleOffset);
				// Unlike the virtual branch, this path resolves the method ID on ThresholdClass on
				// every call instead of reusing id_getCenterPageScaleOffset, so a subclass read
				// costs one extra lookup.
				return JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getCenterPageScaleOffset", "()F"));
			}
			[Register ("setCenterPageScaleOffset", "(F)V", "GetSetCenterPageScaleOffset_FHandler")]
			set {
				if (id_setCenterPageScaleOffset_F == IntPtr.Zero)
					id_setCenterPageScaleOffset_F = JNIEnv.GetMethodID (class_ref, "setCenterPageScaleOffset", "(F)V");
				// new JValue(value) packs the float as the single JNI argument that the "(F)V"
				// descriptor expects. The order and types of arguments must match the descriptor
				// exactly.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setCenterPageScaleOffset_F, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setCenterPageScaleOffset", "(F)V"), new JValue (value));
			}
		}

		// Interpolator

		static Delegate cb_getInterpolator;
		/// <summary>
		/// This handler serves the Interpolator getter. Its delegate returns an IntPtr because an
		/// object crosses JNI as a reference, not as a value.
		/// </summary>
		static Delegate GetGetInterpolatorHandler ()
		{
			if (cb_getInterpolator == null)
				cb_getInterpolator = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetInterpolator);
			return cb_getInterpolator;
		}

		static IntPtr n_GetInterpolator (IntPtr jnienv, IntPtr native__this)
		{
			// ToLocalJniHandle turns the managed interpolator into a local reference that Java
			// receives and then releases.
			return JNIEnv.ToLocalJniHandle (Self (jnienv, native__this).Interpolator);
		}

		static Delegate cb_setInterpolator_Landroid_view_animation_Interpolator_;
		static Delegate GetSetInterpolator_Landroid_view_animation_Interpolator_Handler ()
		{
			if (cb_setInterpolator_Landroid_view_animation_Interpolator_ == null)
				cb_setInterpolator_Landroid_view_animation_Interpolator_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetInterpolator_Landroid_view_animation_Interpolator_);
			return cb_setInterpolator_Landroid_view_animation_Interpolator_;
		}

		static void n_SetInterpolator_Landroid_view_animation_Interpolator_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// The incoming native_p0 is owned by the Java caller, hence DoNotTransfer on the next
			// line. GetObject yields the managed peer for that interpolator, and the managed
			// setter then forwards it back to Java.
			var pager = Self (jnienv, native__this);
			var interpolator = Java.Lang.Object.GetObject<IInterpolator> (native_p0, JniHandleOwnership.DoNotTransfer);
			pager.Interpolator = interpolator;
		}

		static IntPtr id_getInterpolator;
		static IntPtr id_setInterpolator_Landroid_view_animation_Interpolator_;
		/// <summary>
		/// Same two-way pattern as the float properties, but with object descriptors that name
		/// android/view/animation/Interpolator in L...; form.
		/// </summary>
		public virtual IInterpolator Interpolator {
			[Register ("getInterpolator", "()Landroid/view/animation/Interpolator;", "GetGetInterpolatorHandler")]
			get {
				if (id_getInterpolator == IntPtr.Zero)
					id_getInterpolator = JNIEnv.GetMethodID (class_ref, "getInterpolator", "()Landroid/view/animation/Interpolator;");
				// result receives a new local reference from whichever call branch runs.
				IntPtr result;
				if (GetType () == ThresholdType)
					result = JNIEnv.CallObjectMethod (Handle, id_getInterpolator);
				else
					result = JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getInterpolator", "()Landroid/view/animation/Interpolator;"));
				// TransferLocalRef hands that local reference to the returned wrapper, which
				// releases it, so repeated reads do not pile up JNI references. A null Java result
				// comes back as null.
				return Java.Lang.Object.GetObject<IInterpolator> (result, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setInterpolator", "(Landroid/view/animation/Interpolator;)V", "GetSetInterpolator_Landroid_view_animation_Interpolator_Handler")]
			set {
				if (id_setInterpolator_Landroid_view_animation_Interpolator_ == IntPtr.Zero)
					id_setInterpolator_Landroid_view_animation_Interpolator_ = JNIEnv.GetMethodID (class_ref, "setInterpolator", "(Landroid/view/animation/Interpolator;)V");
				// JValue built from the interface carries the Java object behind the managed
				// interpolator as the one reference argument.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setInterpolator_Landroid_view_animation_Interpolator_, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setInterpolator", "(Landroid/view/animation/Interpolator;)V"), new JValue (value));
			}
		}

		// IsVertical

		static Delegate cb_isVertical;
		/// <summary>
		/// IsVertical has no setter, so this is its only registered handler.
		/// </summary>
		static Delegate GetIsVerticalHandler ()
		{
			if (cb_isVertical == null)
				cb_isVertical = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsVertical);
			return cb_isVertical;
		}

		/// <summary>
		/// A bool maps to the JNI boolean type written "Z" in the descriptors.
		/// </summary>
		static bool n_IsVertical (IntPtr jnienv, IntPtr native__this)
		{
			return Self (jnienv, native__this).IsVertical;
		}

		static IntPtr id_isVertical;
		/// <summary>
		/// This property is read-only here. The orientation is reported by the Java object, and
		/// this class has no member to change it.
		/// </summary>
		public virtual bool IsVertical {
			[Register ("isVertical", "()Z", "GetIsVerticalHandler")]
			get {
				if (id_isVertical == IntPtr.Zero)
					id_isVertical = JNIEnv.GetMethodID (class_ref, "isVertical", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_isVertical);
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isVertical", "()Z"));
			}
		}

		// MaxPageScale

		static Delegate cb_getMaxPageScale;
		/// <summary>
		/// This handler serves the MaxPageScale getter and follows the CenterPageScaleOffset scheme
		/// under its own cached delegate.
		/// </summary>
		static Delegate GetGetMaxPageScaleHandler ()
		{
			if (cb_getMaxPageScale == null)
				cb_getMaxPageScale = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetMaxPageScale);
			return cb_getMaxPageScale;
		}

		static float n_GetMaxPageScale (IntPtr jnienv, IntPtr native__this)
		{
			return Self (jnienv, native__this).MaxPageScale;
		}

		static Delegate cb_setMaxPageScale_F;
		static Delegate GetSetMaxPageScale_FHandler ()
		{
			if (cb_setMaxPageScale_F == null)
				cb_setMaxPageScale_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetMaxPageScale_F);
			return cb_setMaxPageScale_F;
		}

		/// <summary>
		/// p0 goes through the managed setter, so a managed override sees values set from the Java
		/// side as well.
		/// </summary>
		static void n_SetMaxPageScale_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Self (jnienv, native__this).MaxPageScale = p0;
		}

		static IntPtr id_getMaxPageScale;
		static IntPtr id_setMaxPageScale_F;
		/// <summary>
		/// Managed code does no range check, so any float, including negative values or NaN,
		/// reaches setMaxPageScale unchanged.
		/// </summary>
		public virtual float MaxPageScale {
			[Register ("getMaxPageScale", "()F", "GetGetMaxPageScaleHandler")]
			get {
				if (id_getMaxPageScale == IntPtr.Zero)
					id_getMaxPageScale = JNIEnv.GetMethodID (class_ref, "getMaxPageScale", "()F");
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod (Handle, id_getMaxPageScale);
				return JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMaxPageScale", "()F"));
			}
			[Register ("setMaxPageScale", "(F)V", "GetSetMaxPageScale_FHandler")]
			set {
				if (id_setMaxPageScale_F == IntPtr.Zero)
					id_setMaxPageScale_F = JNIEnv.GetMethodID (class_ref, "setMaxPageScale", "(F)V");
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setMaxPageScale_F, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMaxPageScale", "(F)V"), new JValue (value));
			}
		}

		// MediumScaled

		static Delegate cb_isMediumScaled;
		/// <summary>
		/// The Java getter is named isMediumScaled, and this handler is the one named in its
		/// Register attribute.
		/// </summary>
		static Delegate GetIsMediumScaledHandler ()
		{
			if (cb_isMediumScaled == null)
				cb_isMediumScaled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsMediumScaled);
			return cb_isMediumScaled;
		}

		static bool n_IsMediumScaled (IntPtr jnienv, IntPtr native__this)
		{
			return Self (jnienv, native__this).MediumScaled;
		}

		static Delegate cb_setMediumScaled_Z;
		static Delegate GetSetMediumScaled_ZHandler ()
		{
			if (cb_setMediumScaled_Z == null)
				cb_setMediumScaled_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetMediumScaled_Z);
			return cb_setMediumScaled_Z;
		}

		/// <summary>
		/// The bool p0 is assigned as given; no default is applied when Java passes false.
		/// </summary>
		static void n_SetMediumScaled_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			Self (jnienv, native__this).MediumScaled = p0;
		}

		static IntPtr id_isMediumScaled;
		static IntPtr id_setMediumScaled_Z;
		/// <summary>
		/// The managed property name drops the "is" prefix. The Register strings, not the property
		/// name, decide which Java method is called, so renaming the property alone does not break
		/// the binding.
		/// </summary>
		public virtual bool MediumScaled {
			[Register ("isMediumScaled", "()Z", "GetIsMediumScaledHandler")]
			get {
				if (id_isMediumScaled == IntPtr.Zero)
					id_isMediumScaled = JNIEnv.GetMethodID (class_ref, "isMediumScaled", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_isMediumScaled);
				return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isMediumScaled", "()Z"));
			}
			[Register ("setMediumScaled", "(Z)V", "GetSetMediumScaled_ZHandler")]
			set {
				if (id_setMediumScaled_Z == IntPtr.Zero)
					id_setMediumScaled_Z = JNIEnv.GetMethodID (class_ref, "setMediumScaled", "(Z)V");
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setMediumScaled_Z, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMediumScaled", "(Z)V"), new JValue (value));
			}
		}

		// MinPageScale

		static Delegate cb_getMinPageScale;
		/// <summary>
		/// This handler serves the MinPageScale getter and has its own delegate cache, separate
		/// from MaxPageScale.
		/// </summary>
		static Delegate GetGetMinPageScaleHandler ()
		{
			if (cb_getMinPageScale == null)
				cb_getMinPageScale = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetMinPageScale);
			return cb_getMinPageScale;
		}

		static float n_GetMinPageScale (IntPtr jnienv, IntPtr native__this)
		{
			return Self (jnienv, native__this).MinPageScale;
		}

		static Delegate cb_setMinPageScale_F;
		static Delegate GetSetMinPageScale_FHandler ()
		{
			if (cb_setMinPageScale_F == null)
				cb_setMinPageScale_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetMinPageScale_F);
			return cb_setMinPageScale_F;
		}

		/// <summary>
		/// Routed through the managed setter so that overrides observe Java-side writes.
		/// </summary>
		static void n_SetMinPageScale_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Self (jnienv, native__this).MinPageScale = p0;
		}

		static IntPtr id_getMinPageScale;
		static IntPtr id_setMinPageScale_F;
		/// <summary>
		/// Nothing here compares this value with MaxPageScale. Each scale is forwarded on its own,
		/// so any ordering between min and max is left to the Java object.
		/// </summary>
		public virtual float MinPageScale {
			[Register ("getMinPageScale", "()F", "GetGetMinPageScaleHandler")]
			get {
				if (id_getMinPageScale == IntPtr.Zero)
					id_getMinPageScale = JNIEnv.GetMethodID (class_ref, "getMinPageScale", "()F");
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod (Handle, id_getMinPageScale);
				return JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMinPageScale", "()F"));
			}
			[Register ("setMinPageScale", "(F)V", "GetSetMinPageScale_FHandler")]
			set {
				if (id_setMinPageScale_F == IntPtr.Zero)
					id_setMinPageScale_F = JNIEnv.GetMethodID (class_ref, "setMinPageScale", "(F)V");
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setMinPageScale_F, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMinPageScale", "(F)V"), new JValue (value));
			}
		}

		// MinPageScaleOffset

		static Delegate cb_getMinPageScaleOffset;
		/// <summary>
		/// This handler serves MinPageScaleOffset, which is cached separately from
		/// CenterPageScaleOffset even though both are floats.
		/// </summary>
		static Delegate GetGetMinPageScaleOffsetHandler ()
		{
			if (cb_getMinPageScaleOffset == null)
				cb_getMinPageScaleOffset = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, float>) n_GetMinPageScaleOffset);
			return cb_getMinPageScaleOffset;
		}

		static float n_GetMinPageScaleOffset (IntPtr jnienv, IntPtr native__this)
		{
			return Self (jnienv, native__this).MinPageScaleOffset;
		}

		static Delegate cb_setMinPageScaleOffset_F;
		static Delegate GetSetMinPageScaleOffset_FHandler ()
		{
			if (cb_setMinPageScaleOffset_F == null)
				cb_setMinPageScaleOffset_F = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, float>) n_SetMinPageScaleOffset_F);
			return cb_setMinPageScaleOffset_F;
		}

		static void n_SetMinPageScaleOffset_F (IntPtr jnienv, IntPtr native__this, float p0)
		{
			Self (jnienv, native__this).MinPageScaleOffset = p0;
		}

		static IntPtr id_getMinPageScaleOffset;
		static IntPtr id_setMinPageScaleOffset_F;
		/// <summary>
		/// Same float round trip through getMinPageScaleOffset and setMinPageScaleOffset. No value
		/// is clamped or validated on the managed side.
		/// </summary>
		public virtual float MinPageScaleOffset {
			[Register ("getMinPageScaleOffset", "()F", "GetGetMinPageScaleOffsetHandler")]
			get {
				if (id_getMinPageScaleOffset == IntPtr.Zero)
					id_getMinPageScaleOffset = JNIEnv.GetMethodID (class_ref, "getMinPageScaleOffset", "()F");
				if (GetType () == ThresholdType)
					return JNIEnv.CallFloatMethod (Handle, id_getMinPageScaleOffset);
				return JNIEnv.CallNonvirtualFloatMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMinPageScaleOffset", "()F"));
			}
			[Register ("setMinPageScaleOffset", "(F)V", "GetSetMinPageScaleOffset_FHandler")]
			set {
				if (id_setMinPageScaleOffset_F == IntPtr.Zero)
					id_setMinPageScaleOffset_F = JNIEnv.GetMethodID (class_ref, "setMinPageScaleOffset", "(F)V");
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setMinPageScaleOffset_F, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMinPageScaleOffset", "(F)V"), new JValue (value));
			}
		}

		// OnInfiniteCyclePageTransformListener

		static Delegate cb_getOnInfiniteCyclePageTransformListener;
		/// <summary>
		/// This handler serves the listener getter. It returns a Func with an IntPtr result because
		/// the listener crosses JNI as an object reference.
		/// </summary>
		static Delegate GetGetOnInfiniteCyclePageTransformListenerHandler ()
		{
			if (cb_getOnInfiniteCyclePageTransformListener == null)
				cb_getOnInfiniteCyclePageTransformListener = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetOnInfiniteCyclePageTransformListener);
			return cb_getOnInfiniteCyclePageTransformListener;
		}

		static IntPtr n_GetOnInfiniteCyclePageTransformListener (IntPtr jnienv, IntPtr native__this)
		{
			// The managed listener goes back to Java as a local reference to its Java peer.
			return JNIEnv.ToLocalJniHandle (Self (jnienv, native__this).OnInfiniteCyclePageTransformListener);
		}

		static Delegate cb_setOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_;
		/// <summary>
		/// The long name encodes the JNI parameter type, so handler names stay distinct even if
		/// Java had overloads with other parameter types.
		/// </summary>
		static Delegate GetSetOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_Handler ()
		{
			if (cb_setOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_ == null)
				cb_setOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_);
			return cb_setOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_;
		}

		static void n_SetOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// The listener reference belongs to the Java caller, so it is wrapped with
			// DoNotTransfer and then passed to the managed setter.
			var pager = Self (jnienv, native__this);
			var listener = Java.Lang.Object.GetObject<IOnInfiniteCyclePageTransformListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			pager.OnInfiniteCyclePageTransformListener = listener;
		}

		static IntPtr id_getOnInfiniteCyclePageTransformListener;
		static IntPtr id_setOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_;
		/// <summary>
		/// The PreTransform and PostTransform events below install their implementor through this
		/// same property, and on removal they set it to null.
		/// </summary>
		public virtual IOnInfiniteCyclePageTransformListener OnInfiniteCyclePageTransformListener {
			[Register ("getOnInfiniteCyclePageTransformListener", "()Lcom/ixlevex/infinitecycleviewpager/OnInfiniteCyclePageTransformListener;", "GetGetOnInfiniteCyclePageTransformListenerHandler")]
			get {
				if (id_getOnInfiniteCyclePageTransformListener == IntPtr.Zero)
					id_getOnInfiniteCyclePageTransformListener = JNIEnv.GetMethodID (class_ref, "getOnInfiniteCyclePageTransformListener", "()Lcom/ixlevex/infinitecycleviewpager/OnInfiniteCyclePageTransformListener;");
				IntPtr result;
				if (GetType () == ThresholdType)
					result = JNIEnv.CallObjectMethod (Handle, id_getOnInfiniteCyclePageTransformListener);
				else
					result = JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getOnInfiniteCyclePageTransformListener", "()Lcom/ixlevex/infinitecycleviewpager/OnInfiniteCyclePageTransformListener;"));
				// As with Interpolator, the local reference from the call is handed to the
				// returned wrapper for release.
				return Java.Lang.Object.GetObject<IOnInfiniteCyclePageTransformListener> (result, JniHandleOwnership.TransferLocalRef);
			}
			[Register ("setOnInfiniteCyclePageTransformListener", "(Lcom/ixlevex/infinitecycleviewpager/OnInfiniteCyclePageTransformListener;)V", "GetSetOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_Handler")]
			set {
				if (id_setOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_ == IntPtr.Zero)
					id_setOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_ = JNIEnv.GetMethodID (class_ref, "setOnInfiniteCyclePageTransformListener", "(Lcom/ixlevex/infinitecycleviewpager/OnInfiniteCyclePageTransformListener;)V");
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setOnInfiniteCyclePageTransformListener_Lcom_ixlevex_infinitecycleviewpager_OnInfiniteCyclePageTransformListener_, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setOnInfiniteCyclePageTransformListener", "(Lcom/ixlevex/infinitecycleviewpager/OnInfiniteCyclePageTransformListener;)V"), new JValue (value));
			}
		}

		// RealItem

		static Delegate cb_getRealItem;
		/// <summary>
		/// This handler serves RealItem, an int getter with the descriptor "()I".
		/// </summary>
		static Delegate GetGetRealItemHandler ()
		{
			if (cb_getRealItem == null)
				cb_getRealItem = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetRealItem);
			return cb_getRealItem;
		}

		static int n_GetRealItem (IntPtr jnienv, IntPtr native__this)
		{
			return Self (jnienv, native__this).RealItem;
		}

		static IntPtr id_getRealItem;
		/// <summary>
		/// RealItem has only a getter and is read from Java on each access; no managed setter
		/// exists to pair with it.
		/// </summary>
		public virtual int RealItem {
			[Register ("getRealItem", "()I", "GetGetRealItemHandler")]
			get {
				if (id_getRealItem == IntPtr.Zero)
					id_getRealItem = JNIEnv.GetMethodID (class_ref, "getRealItem", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getRealItem);
				return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getRealItem", "()I"));
			}
		}

		// ScrollDuration

		static Delegate cb_getScrollDuration;
		/// <summary>
		/// This handler serves the ScrollDuration getter. The int crosses JNI directly as a
		/// primitive.
		/// </summary>
		static Delegate GetGetScrollDurationHandler ()
		{
			if (cb_getScrollDuration == null)
				cb_getScrollDuration = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetScrollDuration);
			return cb_getScrollDuration;
		}

		static int n_GetScrollDuration (IntPtr jnienv, IntPtr native__this)
		{
			return Self (jnienv, native__this).ScrollDuration;
		}

		static Delegate cb_setScrollDuration_I;
		static Delegate GetSetScrollDuration_IHandler ()
		{
			if (cb_setScrollDuration_I == null)
				cb_setScrollDuration_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetScrollDuration_I);
			return cb_setScrollDuration_I;
		}

		/// <summary>
		/// The int p0 passes through the managed setter unchanged.
		/// </summary>
		static void n_SetScrollDuration_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			Self (jnienv, native__this).ScrollDuration = p0;
		}

		static IntPtr id_getScrollDuration;
		static IntPtr id_setScrollDuration_I;
		/// <summary>
		/// Managed code does no clamping, so zero or negative durations reach setScrollDuration as
		/// given.
		/// </summary>
		public virtual int ScrollDuration {
			[Register ("getScrollDuration", "()I", "GetGetScrollDurationHandler")]
			get {
				if (id_getScrollDuration == IntPtr.Zero)
					id_getScrollDuration = JNIEnv.GetMethodID (class_ref, "getScrollDuration", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getScrollDuration);
				return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getScrollDuration", "()I"));
			}
			[Register ("setScrollDuration", "(I)V", "GetSetScrollDuration_IHandler")]
			set {
				if (id_setScrollDuration_I == IntPtr.Zero)
					id_setScrollDuration_I = JNIEnv.GetMethodID (class_ref, "setScrollDuration", "(I)V");
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setScrollDuration_I, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setScrollDuration", "(I)V"), new JValue (value));
			}
		}

		// State

		static Delegate cb_getState;
		/// <summary>
		/// This handler serves State, a getter-only int like RealItem.
		/// </summary>
		static Delegate GetGetStateHandler ()
		{
			if (cb_getState == null)
				cb_getState = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetState);
			return cb_getState;
		}

		static int n_GetState (IntPtr jnienv, IntPtr native__this)
		{
			return Self (jnienv, native__this).State;
		}

		static IntPtr id_getState;
		/// <summary>
		/// The Java object reports this int state, and this class gives the numbers no meaning of
		/// its own.
		/// </summary>
		public virtual int State {
			[Register ("getState", "()I", "GetGetStateHandler")]
			get {
				if (id_getState == IntPtr.Zero)
					id_getState = JNIEnv.GetMethodID (class_ref, "getState", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getState);
				return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getState", "()I"));
			}
		}

		// InvalidateTransformer

		static Delegate cb_invalidateTransformer;
		/// <summary>
		/// Methods without arguments use an Action over only the environment and object pointers,
		/// because there is nothing else to marshal.
		/// </summary>
		static Delegate GetInvalidateTransformerHandler ()
		{
			if (cb_invalidateTransformer == null)
				cb_invalidateTransformer = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_InvalidateTransformer);
			return cb_invalidateTransformer;
		}

		/// <summary>
		/// Calling the managed method here lets a managed override of InvalidateTransformer run
		/// when Java invokes invalidateTransformer.
		/// </summary>
		static void n_InvalidateTransformer (IntPtr jnienv, IntPtr native__this)
		{
			Self (jnienv, native__this).InvalidateTransformer ();
		}

		static IntPtr id_invalidateTransformer;
		/// <summary>
		/// Methods follow the property pattern with a void "()V" call: a cached ID on the exact
		/// type, and a per-call lookup plus nonvirtual call for subclasses.
		/// </summary>
		[Register ("invalidateTransformer", "()V", "GetInvalidateTransformerHandler")]
		public virtual void InvalidateTransformer ()
		{
			if (id_invalidateTransformer == IntPtr.Zero)
				id_invalidateTransformer = JNIEnv.GetMethodID (class_ref, "invalidateTransformer", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_invalidateTransformer);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "invalidateTransformer", "()V"));
		}

		// NotifyDataSetChanged

		static Delegate cb_notifyDataSetChanged;
		static Delegate GetNotifyDataSetChangedHandler ()
		{
			if (cb_notifyDataSetChanged == null)
				cb_notifyDataSetChanged = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_NotifyDataSetChanged);
			return cb_notifyDataSetChanged;
		}

		static void n_NotifyDataSetChanged (IntPtr jnienv, IntPtr native__this)
		{
			// Java calls to notifyDataSetChanged on a managed subclass land in its override
			// through this callback.
			Self (jnienv, native__this).NotifyDataSetChanged ();
		}

		static IntPtr id_notifyDataSetChanged;
		/// <summary>
		/// This is declared virtual and registered under the Java name, so overriding it in managed
		/// code intercepts both managed and Java callers.
		/// </summary>
		[Register ("notifyDataSetChanged", "()V", "GetNotifyDataSetChangedHandler")]
		public virtual void NotifyDataSetChanged ()
		{
			if (id_notifyDataSetChanged == IntPtr.Zero)
				id_notifyDataSetChanged = JNIEnv.GetMethodID (class_ref, "notifyDataSetChanged", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_notifyDataSetChanged);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "notifyDataSetChanged", "()V"));
		}

		// PostInvalidateTransformer

		static Delegate cb_postInvalidateTransformer;
		static Delegate GetPostInvalidateTransformerHandler ()
		{
			if (cb_postInvalidateTransformer == null)
				cb_postInvalidateTransformer = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_PostInvalidateTransformer);
			return cb_postInvalidateTransformer;
		}

		static void n_PostInvalidateTransformer (IntPtr jnienv, IntPtr native__this)
		{
			// This callback forwards Java's postInvalidateTransformer call to the managed method,
			// so a managed override also runs for Java callers.
			Self (jnienv, native__this).PostInvalidateTransformer ();
		}

		static IntPtr id_postInvalidateTransformer;
		/// <summary>
		/// The managed side adds no logic of its own, so any scheduling that
		/// postInvalidateTransformer does is entirely on the Java side.
		/// </summary>
		[Register ("postInvalidateTransformer", "()V", "GetPostInvalidateTransformerHandler")]
		public virtual void PostInvalidateTransformer ()
		{
			if (id_postInvalidateTransformer == IntPtr.Zero)
				id_postInvalidateTransformer = JNIEnv.GetMethodID (class_ref, "postInvalidateTransformer", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_postInvalidateTransformer);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "postInvalidateTransformer", "()V"));
		}

		// StartAutoScroll

		static Delegate cb_startAutoScroll_Z;
		static Delegate GetStartAutoScroll_ZHandler ()
		{
			if (cb_startAutoScroll_Z == null)
				cb_startAutoScroll_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_StartAutoScroll_Z);
			return cb_startAutoScroll_Z;
		}

		/// <summary>
		/// The bool p0 from Java reaches the managed StartAutoScroll unchanged.
		/// </summary>
		static void n_StartAutoScroll_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			Self (jnienv, native__this).StartAutoScroll (p0);
		}

		static IntPtr id_startAutoScroll_Z;
		/// <summary>
		/// "(Z)V" takes one boolean and returns nothing. p0 is forwarded as given, and its meaning
		/// is defined by the Java method.
		/// </summary>
		[Register ("startAutoScroll", "(Z)V", "GetStartAutoScroll_ZHandler")]
		public virtual void StartAutoScroll (bool p0)
		{
			if (id_startAutoScroll_Z == IntPtr.Zero)
				id_startAutoScroll_Z = JNIEnv.GetMethodID (class_ref, "startAutoScroll", "(Z)V");
			// JValue(p0) packs the boolean as the single argument that both call branches pass.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_startAutoScroll_Z, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "startAutoScroll", "(Z)V"), new JValue (p0));
		}

		// StopAutoScroll

		static Delegate cb_stopAutoScroll;
		static Delegate GetStopAutoScrollHandler ()
		{
			if (cb_stopAutoScroll == null)
				cb_stopAutoScroll = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StopAutoScroll);
			return cb_stopAutoScroll;
		}

		static void n_StopAutoScroll (IntPtr jnienv, IntPtr native__this)
		{
			// A managed override of StopAutoScroll therefore also runs for stop requests that
			// start in Java.
			Self (jnienv, native__this).StopAutoScroll ();
		}

		static IntPtr id_stopAutoScroll;
		/// <summary>
		/// StopAutoScroll takes no argument, so it can be called whether or not auto scrolling was
		/// started. What happens in that case is decided by Java.
		/// </summary>
		[Register ("stopAutoScroll", "()V", "GetStopAutoScrollHandler")]
		public virtual void StopAutoScroll ()
		{
			if (id_stopAutoScroll == IntPtr.Zero)
				id_stopAutoScroll = JNIEnv.GetMethodID (class_ref, "stopAutoScroll", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_stopAutoScroll);
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "stopAutoScroll", "()V"));
		}

		// Transform events

		WeakReference weak_implementor___SetOnInfiniteCyclePageTransformListener;

		/// <summary>
		/// The first handler added to either transform event creates one implementor through
		/// __CreateIOnInfiniteCyclePageTransformListenerImplementor and installs it with the setter
		/// lambda. Later adds reuse it while the weak reference still resolves.
		/// </summary>
		public event EventHandler<PostTransformEventArgs> PostTransform {
			add {
				// The last lambda attaches value to the implementor's post-transform delegate, so
				// several handlers can share one Java listener.
				Java.Interop.EventHelper.AddEventHandler<IOnInfiniteCyclePageTransformListener, IOnInfiniteCyclePageTransformListenerImplementor> (
					ref weak_implementor___SetOnInfiniteCyclePageTransformListener,
					__CreateIOnInfiniteCyclePageTransformListenerImplementor,
					__v => OnInfiniteCyclePageTransformListener = __v,
					__h => __h.OnPostTransformHandler += value);
			}
			// The handler is detached first. When __IsEmpty reports the implementor empty, the
			// setter lambda clears the Java listener so callbacks stop.
			remove {
				Java.Interop.EventHelper.RemoveEventHandler<IOnInfiniteCyclePageTransformListener, IOnInfiniteCyclePageTransformListenerImplementor> (
					ref weak_implementor___SetOnInfiniteCyclePageTransformListener,
					IOnInfiniteCyclePageTransformListenerImplementor.__IsEmpty,
					__v => OnInfiniteCyclePageTransformListener = null,
					__h => __h.OnPostTransformHandler -= value);
			}
		}

		/// <summary>
		/// PreTransform uses the same weak reference field as PostTransform, so both events are
		/// served by a single listener object instead of replacing each other's.
		/// </summary>
		public event EventHandler<PreTransformEventArgs> PreTransform {
			add {
				Java.Interop.EventHelper.AddEventHandler<IOnInfiniteCyclePageTransformListener, IOnInfiniteCyclePageTransformListenerImplementor> (
					ref weak_implementor___SetOnInfiniteCyclePageTransformListener,
					__CreateIOnInfiniteCyclePageTransformListenerImplementor,
					__v => OnInfiniteCyclePageTransformListener = __v,
					__h => __h.OnPreTransformHandler += value);
			}
			// Because the field is shared, removing a PreTransform handler goes through the same
			// emptiness check, and the listener is cleared only when __IsEmpty says the
			// implementor has nothing left.
			remove {
				Java.Interop.EventHelper.RemoveEventHandler<IOnInfiniteCyclePageTransformListener, IOnInfiniteCyclePageTransformListenerImplementor> (
					ref weak_implementor___SetOnInfiniteCyclePageTransformListener,
					IOnInfiniteCyclePageTransformListenerImplementor.__IsEmpty,
					__v => OnInfiniteCyclePageTransformListener = null,
					__h => __h.OnPreTransformHandler -= value);
			}
		}

		/// <summary>
		/// Passes this so the implementor is bound to the pager whose events it reports.
		/// AddEventHandler calls this factory only when it needs a new implementor.
		/// </summary>
		IOnInfiniteCyclePageTransformListenerImplementor __CreateIOnInfiniteCyclePageTransformListenerImplementor ()
		{
			return new IOnInfiniteCyclePageTransformListenerImplementor (this);
		}
	}
}
