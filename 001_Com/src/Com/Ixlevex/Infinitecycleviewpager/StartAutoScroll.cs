using System;
using Android.Runtime;

namespace Com.Ixlevex.Infinitecycleviewpager {
	partial class HorizontalInfiniteCycleViewPager {
		[Register ("startAutoScroll", "(Z)V", "GetStartAutoScroll_ZHandler")]
		public virtual void StartAutoScroll (bool p0)
		{
			if (id_startAutoScroll_Z == IntPtr.Zero)
				id_startAutoScroll_Z = JNIEnv.GetMethodID (class_ref, "startAutoScroll", "(Z)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_startAutoScroll_Z, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "startAutoScroll", "(Z)V"), new JValue (p0));
		}
	}

	partial class VerticalInfiniteCycleViewPager {
		[Register ("startAutoScroll", "(Z)V", "GetStartAutoScroll_ZHandler")]
		public virtual void StartAutoScroll (bool p0)
		{
			if (id_startAutoScroll_Z == IntPtr.Zero)
				id_startAutoScroll_Z = JNIEnv.GetMethodID (class_ref, "startAutoScroll", "(Z)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod (Handle, id_startAutoScroll_Z, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "startAutoScroll", "(Z)V"), new JValue (p0));
		}
	}
}
