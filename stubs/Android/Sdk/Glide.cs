// Stand-in for the Glide 4 image loader (Bumptech.Glide): loading a url or a drawable into an ImageView
// sets what the view shows and tells the request's listener whether the load succeeded.
using System;
using Android.Content;
using Android.Runtime;
using Android.Widget;
using Bumptech.Glide.Load;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;

namespace Bumptech.Glide
{
    /// <summary>
    /// Each request finishes inside Into: the view is set and the listener answered before Into
    /// returns, where Glide normally loads in the background. Any well-formed absolute url counts
    /// as loaded without being fetched.
    /// </summary>
    public class Glide
    {
        static readonly Glide instance = new Glide();

        public static RequestManager With(Context context) => new RequestManager();

        public static Glide Get(Context context) => instance;

        // Nothing is held in memory: every load sets the view's source anew.
        public void ClearMemory()
        {
        }
    }

    public class RequestManager
    {
        public RequestBuilder Load(string url) => new RequestBuilder(url, 0);

        public RequestBuilder Load(int resourceId) => new RequestBuilder(null, resourceId);
    }

    public class RequestBuilder
    {
        readonly string url;
        readonly int resourceId;
        IRequestListener listener;

        internal RequestBuilder(string url, int resourceId)
        {
            this.url = url;
            this.resourceId = resourceId;
        }

        public RequestBuilder Listener(IRequestListener requestListener)
        {
            listener = requestListener;
            return this;
        }

        public ITarget Into(ImageView view)
        {
            var target = new ImageViewTarget(view);
            if (resourceId != 0)
            {
                view.SetImageResource(resourceId);
                // The listener's bool is ignored here; in Glide, a true return keeps the target
                // from being set.
                listener?.OnResourceReady(view.Drawable, null, target, DataSource.Local, true);
            }
            else if (Uri.TryCreate(url, UriKind.Absolute, out _))
            {
                view.SetImageURI(Android.Net.Uri.Parse(url));
                listener?.OnResourceReady(view.Drawable, null, target, DataSource.Remote, true);
            }
            else
            {
                view.SetImageDrawable(null);
                listener?.OnLoadFailed(new GlideException(string.IsNullOrEmpty(url) ? "Received null model" : "Failed to load resource " + url), null, target, true);
            }
            return target;
        }
    }
}

namespace Bumptech.Glide.Load
{
    public enum DataSource
    {
        Local, Remote, DataDiskCache, ResourceDiskCache, MemoryCache
    }
}

namespace Bumptech.Glide.Load.Engine
{
    public class GlideException : Java.Lang.Exception
    {
        public GlideException(string message) : base(message)
        {
        }
    }
}

namespace Bumptech.Glide.Request
{
    public interface IRequestListener : IJavaObject
    {
        bool OnLoadFailed(GlideException p0, Java.Lang.Object p1, ITarget p2, bool p3);

        bool OnResourceReady(Java.Lang.Object p0, Java.Lang.Object p1, ITarget p2, DataSource p3, bool p4);
    }
}

namespace Bumptech.Glide.Request.Target
{
    public interface ITarget : IJavaObject
    {
    }

    public class ImageViewTarget : Java.Lang.Object, ITarget
    {
        public ImageViewTarget(ImageView view) => View = view;

        public ImageView View { get; }
    }
}
