/*
 * Exposes a Java ViewPageable interface to C#, listing what an implementer must offer: adapter and
 * child access, the current item, fake dragging, posting a Runnable and several layout settings.
 * Each Register attribute pairs a Java method name with its JNI signature and a handler in
 * IViewPageableInvoker, which the runtime uses to connect Java and managed calls. Properties map
 * Java getter/setter pairs by name, so CurrentItem reads through getCurrentItem and writes through
 * setCurrentItem.
 */
using Android.Runtime;


namespace Com.Ixlevex.Infinitecycleviewpager {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.ixlevex.infinitecycleviewpager']/interface[@name='ViewPageable']"
	[Register ("com/ixlevex/infinitecycleviewpager/ViewPageable", "", "Com.Ixlevex.Infinitecycleviewpager.IViewPageableInvoker")]
	public partial interface IViewPageable : IJavaObject {
		/// <summary>
		/// Read-only property whose getter maps to getAdapter, which returns an AndroidX
		/// PagerAdapter.
		/// </summary>
		AndroidX.ViewPager.Widget.PagerAdapter Adapter { [Register ("getAdapter", "()Landroidx/viewpager/widget/PagerAdapter;", "GetGetAdapterHandler:Com.Ixlevex.Infinitecycleviewpager.IViewPageableInvoker, InfiniteCycleViewPager")] get; }

		int ChildCount { [Register ("getChildCount", "()I", "GetGetChildCountHandler:Com.Ixlevex.Infinitecycleviewpager.IViewPageableInvoker, InfiniteCycleViewPager")] get; }

		/// <summary>
		/// The only read-write property. Its setter maps to setCurrentItem with signature (I)V,
		/// taking an int and returning nothing.
		/// </summary>
		int CurrentItem { [Register ("getCurrentItem", "()I", "GetGetCurrentItemHandler:Com.Ixlevex.Infinitecycleviewpager.IViewPageableInvoker, InfiniteCycleViewPager")] get; [Register ("setCurrentItem", "(I)V", "GetSetCurrentItem_IHandler:Com.Ixlevex.Infinitecycleviewpager.IViewPageableInvoker, InfiniteCycleViewPager")] set; }

		bool HasWindowFocus { [Register ("hasWindowFocus", "()Z", "GetHasWindowFocusHandler:Com.Ixlevex.Infinitecycleviewpager.IViewPageableInvoker, InfiniteCycleViewPager")] get; }

		/// <summary>
		/// Z in the JNI signature denotes a Java boolean, which surfaces here as a C# bool.
		/// </summary>
		bool IsFakeDragging { [Register ("isFakeDragging", "()Z", "GetIsFakeDraggingHandler:Com.Ixlevex.Infinitecycleviewpager.IViewPageableInvoker, InfiniteCycleViewPager")] get; }

		[global::Android.Runtime.Register ("addOnPageChangeListener", "(Landroidx/viewpager/widget/ViewPager$OnPageChangeListener;)V", "GetAddOnPageChangeListener_Landroid_support_v4_view_ViewPager_OnPageChangeListener_Handler:Com.Ixlevex.Infinitecycleviewpager.IViewPageableInvoker, InfiniteCycleViewPager")]
		void AddOnPageChangeListener (global::AndroidX.ViewPager.Widget.ViewPager.IOnPageChangeListener p0);

		/// <summary>
		/// BeginFakeDrag returns a boolean (()Z), while EndFakeDrag (()V) returns nothing and
		/// FakeDragBy takes a single float.
		/// </summary>
		[global::Android.Runtime.Register ("beginFakeDrag", "()Z", "GetBeginFakeDragHandler:Com.Ixlevex.Infinitecycleviewpager.IViewPageableInvoker, InfiniteCycleViewPager")]
		bool BeginFakeDrag ();

		[global::Android.Runtime.Register ("endFakeDrag", "()V", "GetEndFakeDragHandler:Com.Ixlevex.Infinitecycleviewpager.IViewPageableInvoker, InfiniteCycleViewPager")]
		void EndFakeDrag ();

		[global::Android.Runtime.Register ("fakeDragBy", "(F)V", "GetFakeDragBy_FHandler:Com.Ixlevex.Infinitecycleviewpager.IViewPageableInvoker, InfiniteCycleViewPager")]
		void FakeDragBy (float p0);

		/// <summary>
		/// Takes an int index and returns an Android View, per the signature
		/// (I)Landroid/view/View;.
		/// </summary>
		[global::Android.Runtime.Register ("getChildAt", "(I)Landroid/view/View;", "GetGetChildAt_IHandler:Com.Ixlevex.Infinitecycleviewpager.IViewPageableInvoker, InfiniteCycleViewPager")]
		global::Android.Views.View GetChildAt (int p0);

		/// <summary>
		/// Takes a java.lang.Runnable and hands back the boolean result of the Java post call.
		/// </summary>
		[global::Android.Runtime.Register ("post", "(Ljava/lang/Runnable;)Z", "GetPost_Ljava_lang_Runnable_Handler:Com.Ixlevex.Infinitecycleviewpager.IViewPageableInvoker, InfiniteCycleViewPager")]
		bool Post (global::Java.Lang.IRunnable p0);

		[global::Android.Runtime.Register ("setClipChildren", "(Z)V", "GetSetClipChildren_ZHandler:Com.Ixlevex.Infinitecycleviewpager.IViewPageableInvoker, InfiniteCycleViewPager")]
		void SetClipChildren (bool p0);

		[global::Android.Runtime.Register ("setDrawingCacheEnabled", "(Z)V", "GetSetDrawingCacheEnabled_ZHandler:Com.Ixlevex.Infinitecycleviewpager.IViewPageableInvoker, InfiniteCycleViewPager")]
		void SetDrawingCacheEnabled (bool p0);

		[global::Android.Runtime.Register ("setOffscreenPageLimit", "(I)V", "GetSetOffscreenPageLimit_IHandler:Com.Ixlevex.Infinitecycleviewpager.IViewPageableInvoker, InfiniteCycleViewPager")]
		void SetOffscreenPageLimit (int p0);

		/// <summary>
		/// The mode is passed as a raw int rather than an enum, matching the (I)V signature.
		/// </summary>
		[global::Android.Runtime.Register ("setOverScrollMode", "(I)V", "GetSetOverScrollMode_IHandler:Com.Ixlevex.Infinitecycleviewpager.IViewPageableInvoker, InfiniteCycleViewPager")]
		void SetOverScrollMode (int p0);

		[global::Android.Runtime.Register ("setPageMargin", "(I)V", "GetSetPageMargin_IHandler:Com.Ixlevex.Infinitecycleviewpager.IViewPageableInvoker, InfiniteCycleViewPager")]
		void SetPageMargin (int p0);

		/// <summary>
		/// The Java signature takes the boolean first and a ViewPager.PageTransformer second, which
		/// matches the order of p0 and p1.
		/// </summary>
		[global::Android.Runtime.Register ("setPageTransformer", "(ZLandroidx/viewpager/widget/ViewPager$PageTransformer;)V", "GetSetPageTransformer_ZLandroid_support_v4_view_ViewPager_PageTransformer_Handler:Com.Ixlevex.Infinitecycleviewpager.IViewPageableInvoker, InfiniteCycleViewPager")]
		void SetPageTransformer (bool p0, global::AndroidX.ViewPager.Widget.ViewPager.IPageTransformer p1);

		[global::Android.Runtime.Register ("setWillNotCacheDrawing", "(Z)V", "GetSetWillNotCacheDrawing_ZHandler:Com.Ixlevex.Infinitecycleviewpager.IViewPageableInvoker, InfiniteCycleViewPager")]
		void SetWillNotCacheDrawing (bool p0);

	}
}
