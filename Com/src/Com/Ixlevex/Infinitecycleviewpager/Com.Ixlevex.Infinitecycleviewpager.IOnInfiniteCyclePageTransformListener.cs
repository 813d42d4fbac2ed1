/*
 * Declares the managed view of a Java listener with two callbacks, each taking an Android View and
 * a float.
 */
using Android.Runtime;


namespace Com.Ixlevex.Infinitecycleviewpager {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.ixlevex.infinitecycleviewpager']/interface[@name='OnInfiniteCyclePageTransformListener']"
	[Register ("com/ixlevex/infinitecycleviewpager/OnInfiniteCyclePageTransformListener", "", "Com.Ixlevex.Infinitecycleviewpager.IOnInfiniteCyclePageTransformListenerInvoker")]
	public interface IOnInfiniteCyclePageTransformListener : IJavaObject {
		/// <summary>
		/// The signature (Landroid/view/View;F)V means a View and a float in and void out. The
		/// third string names the handler in the invoker type that routes Java calls to this
		/// method.
		/// </summary>
		[global::Android.Runtime.Register ("onPostTransform", "(Landroid/view/View;F)V", "GetOnPostTransform_Landroid_view_View_FHandler:Com.Ixlevex.Infinitecycleviewpager.IOnInfiniteCyclePageTransformListenerInvoker, InfiniteCycleViewPager")]
		void OnPostTransform (global::Android.Views.View p0, float p1);

		/// <summary>
		/// Same signature as OnPostTransform; only the Java method name and the handler differ.
		/// </summary>
		[global::Android.Runtime.Register ("onPreTransform", "(Landroid/view/View;F)V", "GetOnPreTransform_Landroid_view_View_FHandler:Com.Ixlevex.Infinitecycleviewpager.IOnInfiniteCyclePageTransformListenerInvoker, InfiniteCycleViewPager")]
		void OnPreTransform (global::Android.Views.View p0, float p1);

	}
}
