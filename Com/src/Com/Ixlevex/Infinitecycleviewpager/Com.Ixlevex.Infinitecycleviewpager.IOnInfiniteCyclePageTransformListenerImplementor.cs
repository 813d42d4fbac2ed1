/*
 * Carries each transform callback's View and float in its own EventArgs class. The implementor is
 * a Java-registered listener whose OnPreTransform and OnPostTransform raise the matching handler,
 * passing the stored sender. __IsEmpty reports when neither handler remains.
 */
using System;
using Android.Runtime;

namespace Com.Ixlevex.Infinitecycleviewpager {
	// event args for com.ixlevex.infinitecycleviewpager.OnInfiniteCyclePageTransformListener.onPostTransform
	public partial class PostTransformEventArgs : global::System.EventArgs {

		public PostTransformEventArgs (global::Android.Views.View p0, float p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		global::Android.Views.View p0;
		public global::Android.Views.View P0 {
			get { return p0; }
		}

		float p1;
		public float P1 {
			get { return p1; }
		}
	}

	// event args for com.ixlevex.infinitecycleviewpager.OnInfiniteCyclePageTransformListener.onPreTransform
	public partial class PreTransformEventArgs : global::System.EventArgs {

		public PreTransformEventArgs (global::Android.Views.View p0, float p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		global::Android.Views.View p0;
		public global::Android.Views.View P0 {
			get { return p0; }
		}

		float p1;
		public float P1 {
			get { return p1; }
		}
	}

	[global::Android.Runtime.Register ("mono/com/ixlevex/infinitecycleviewpager/OnInfiniteCyclePageTransformListenerImplementor")]
	internal sealed partial class IOnInfiniteCyclePageTransformListenerImplementor : global::Java.Lang.Object, IOnInfiniteCyclePageTransformListener {

		/// <summary>
		/// Passed as the sender of every event this listener raises.
		/// </summary>
		object sender;

		public IOnInfiniteCyclePageTransformListenerImplementor (object sender)
		{
			this.sender = sender;
		}

#pragma warning disable 0649
		public EventHandler<PostTransformEventArgs> OnPostTransformHandler;
#pragma warning restore 0649

		public void OnPostTransform (global::Android.Views.View p0, float p1)
		{
			// Copying the delegate to a local means an unsubscribe between the null check and the
			// call cannot leave a null to invoke. If no handler is set, the callback is ignored.
			var __h = OnPostTransformHandler;
			if (__h != null)
				__h (sender, new PostTransformEventArgs (p0, p1));
		}

#pragma warning disable 0649
		public EventHandler<PreTransformEventArgs> OnPreTransformHandler;
#pragma warning restore 0649

		public void OnPreTransform (global::Android.Views.View p0, float p1)
		{
			var __h = OnPreTransformHandler;
			if (__h != null)
				__h (sender, new PreTransformEventArgs (p0, p1));
		}

		internal static bool __IsEmpty (IOnInfiniteCyclePageTransformListenerImplementor value)
		{
			// True only when both handlers are null; with either one set, the listener still has
			// work.
			return value.OnPostTransformHandler == null && value.OnPreTransformHandler == null;
		}
	}
}
