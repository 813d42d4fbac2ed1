// Stand-in for Java.Lang.Object and the Android.Runtime basics of Mono.Android (a plain Java side:
// every object gets a handle in a table that the JNI stand-in reads).
using System;
using Android.Runtime;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }
}

namespace Java.Lang
{
    public class Object : IJavaObject
    {
        public Object()
        {
            Handle = JNIEnv.Register(this);
        }

        /// <summary>
        /// The transfer argument is ignored here, unlike Mono.Android, which uses it to take or
        /// release the JNI reference.
        /// </summary>
        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            Handle = handle;
            JNIEnv.Bind(handle, this);
        }

        public IntPtr Handle { get; }

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual Type ThresholdType => GetType();

        /// <summary>
        /// This only calls Dispose(true). Mono.Android's Dispose also releases the Java reference.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return JNIEnv.GetObject<T>(handle, transfer);
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return JNIEnv.GetObject<T>(handle, transfer);
        }
    }
}

namespace Java.Lang
{
    public interface IRunnable : IJavaObject
    {
        void Run();
    }
}
