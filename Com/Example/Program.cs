/*
 * Builds one horizontal and one vertical pager from Java class names and sets their scale, offset,
 * duration and interpolator properties, then prints them back. It subscribes the transform events,
 * drives the listener the way the Java pager would, then unsubscribes and reports whether the
 * listener is still set. Each pager, plus a third one seen only through IViewPageable, then goes
 * through the same paging and fake-drag calls. Finally the Java calls made on each handle are
 * printed.
 */
using System;
using Android.Runtime;
using Android.Views.Animations;
using Com.Ixlevex.Infinitecycleviewpager;

namespace Com.Ixlevex.Infinitecycleviewpager.Example
{
    // Uses the pager binding the way an app does, with the Java side of the JNI stand-in making the pagers
    // (as a Java layout would) and printing what comes back.
    class Program
    {
        /// <summary>
        /// JNI class paths use slashes, so Package + "HorizontalInfiniteCycleViewPager" gives
        /// "com/ixlevex/infinitecycleviewpager/HorizontalInfiniteCycleViewPager".
        /// </summary>
        const string Package = "com/ixlevex/infinitecycleviewpager/";

        /// <summary>
        /// Declares no members of its own. Main uses one instance only to check that the
        /// Interpolator getter gives back the same object that was set.
        /// </summary>
        class LinearInterpolator : Java.Lang.Object, IInterpolator
        {
        }

        static void Main()
        {
            var interpolator = new LinearInterpolator();

            // TransferLocalRef hands the local reference from NewJavaObject to the wrapper, so
            // nothing else may delete it.
            var horizontal = Java.Lang.Object.GetObject<HorizontalInfiniteCycleViewPager>(JNIEnv.NewJavaObject(Package + "HorizontalInfiniteCycleViewPager"), JniHandleOwnership.TransferLocalRef);
            horizontal.MinPageScale = 0.55f;
            horizontal.MaxPageScale = 0.8f;
            horizontal.CenterPageScaleOffset = 30f;
            horizontal.MinPageScaleOffset = 5f;
            horizontal.MediumScaled = true;
            horizontal.ScrollDuration = 500;
            horizontal.Interpolator = interpolator;
            // Interpolator == interpolator compares references, so it is true only if the getter
            // returns the very instance set at the line above.
            Console.WriteLine("horizontal: vertical={0} scale={1}..{2} offset={3}/{4} medium={5} duration={6} interpolator set={7}",
                horizontal.IsVertical, horizontal.MinPageScale, horizontal.MaxPageScale, horizontal.CenterPageScaleOffset,
                horizontal.MinPageScaleOffset, horizontal.MediumScaled, horizontal.ScrollDuration, horizontal.Interpolator == interpolator);
            horizontal.PreTransform += OnPreTransform;
            horizontal.PostTransform += OnPostTransform;
            // With both handlers subscribed, each listener call reaches OnPreTransform or
            // OnPostTransform and prints 0.25.
            Transform("horizontal", horizontal.OnInfiniteCyclePageTransformListener);
            horizontal.StartAutoScroll(true);
            horizontal.StopAutoScroll();
            horizontal.NotifyDataSetChanged();
            horizontal.PreTransform -= OnPreTransform;
            // PostTransform still has a handler at this point; only PreTransform has been removed.
            Console.WriteLine("horizontal: listener after one unsubscribe: {0}", horizontal.OnInfiniteCyclePageTransformListener != null);
            horizontal.PostTransform -= OnPostTransform;
            Console.WriteLine("horizontal: listener after both: {0}", horizontal.OnInfiniteCyclePageTransformListener != null);
            Pageable("horizontal", horizontal);

            var vertical = Java.Lang.Object.GetObject<VerticalInfiniteCycleViewPager>(JNIEnv.NewJavaObject(Package + "VerticalInfiniteCycleViewPager"), JniHandleOwnership.TransferLocalRef);
            vertical.MinPageScale = 0.6f;
            vertical.MaxPageScale = 0.9f;
            vertical.CenterPageScaleOffset = 40f;
            vertical.MinPageScaleOffset = 10f;
            vertical.ScrollDuration = 750;
            // MediumScaled and Interpolator are never set on this pager, so these values are
            // whatever the Java side returns. That is why a null check is printed here instead of
            // an identity check.
            Console.WriteLine("vertical: vertical={0} scale={1}..{2} offset={3}/{4} medium={5} duration={6} interpolator set={7}",
                vertical.IsVertical, vertical.MinPageScale, vertical.MaxPageScale, vertical.CenterPageScaleOffset,
                vertical.MinPageScaleOffset, vertical.MediumScaled, vertical.ScrollDuration, vertical.Interpolator != null);
            // Only PostTransform is subscribed, so the OnPreTransform call in Transform finds no
            // handler and prints nothing.
            vertical.PostTransform += OnPostTransform;
            Transform("vertical", vertical.OnInfiniteCyclePageTransformListener);
            vertical.PostTransform -= OnPostTransform;
            Console.WriteLine("vertical: listener after unsubscribe: {0}", vertical.OnInfiniteCyclePageTransformListener != null);
            vertical.StartAutoScroll(false);
            vertical.StopAutoScroll();
            vertical.InvalidateTransformer();
            Pageable("vertical", vertical);

            // A Java object seen only as ViewPageable is reached through the interface's invoker.
            var pageable = Java.Lang.Object.GetObject<IViewPageable>(JNIEnv.NewJavaObject(Package + "HorizontalInfiniteCycleViewPager"), JniHandleOwnership.TransferLocalRef);
            Pageable("ViewPageable", pageable);

            Calls("horizontal", horizontal);
            Calls("vertical", vertical);
            Calls("ViewPageable", pageable);
        }

        // What the Java pager does around each page transform: it calls its listener.
        static void Transform(string name, IOnInfiniteCyclePageTransformListener listener)
        {
            // The flag is printed before the two calls, which dereference listener and so need it
            // set.
            Console.WriteLine("{0}: listener set: {1}", name, listener != null);
            // The View argument is null; the handlers read only e.P1, which is 0.25 here.
            listener.OnPreTransform(null, 0.25f);
            listener.OnPostTransform(null, 0.25f);
        }

        static void OnPreTransform(object sender, PreTransformEventArgs e)
        {
            // sender is the object the listener implementor was built with, not the listener
            // itself.
            Console.WriteLine("  PreTransform from {0} at {1}", sender.GetType().Name, e.P1);
        }

        static void OnPostTransform(object sender, PostTransformEventArgs e)
        {
            Console.WriteLine("  PostTransform from {0} at {1}", sender.GetType().Name, e.P1);
        }

        static void Pageable(string name, IViewPageable pager)
        {
            // Set first so the print below can read it back.
            pager.CurrentItem = 3;
            pager.SetOffscreenPageLimit(5);
            pager.SetPageMargin(12);
            pager.SetOverScrollMode(0);
            pager.SetDrawingCacheEnabled(true);
            pager.SetClipChildren(false);
            pager.SetWillNotCacheDrawing(true);
            // IsFakeDragging is read before EndFakeDrag, so the print shows the state in the
            // middle of the drag.
            var dragging = pager.BeginFakeDrag();
            pager.FakeDragBy(20f);
            Console.WriteLine("{0}: current item={1} children={2} first child={3} drag began={4} dragging={5} focus={6}",
                name, pager.CurrentItem, pager.ChildCount, pager.GetChildAt(0) != null, dragging, pager.IsFakeDragging, pager.HasWindowFocus);
            pager.EndFakeDrag();
        }

        /// <summary>
        /// Taking IJavaObject lets the concrete pagers and the interface-only pager all be passed.
        /// </summary>
        static void Calls(string name, IJavaObject pager)
        {
            Console.WriteLine("{0} Java calls: {1}", name, string.Join(", ", JNIEnv.GetJavaCalls(pager.Handle)));
        }
    }
}
