/*
 * Shows one image in a dialog and lets the user pinch-zoom it. Glide loads the image from the
 * "banner_image_url" argument, or from a bundled placeholder when that string is null or empty.
 * Nothing is loaded while offline. The fragment is its own Glide request listener, so zoom
 * handling is attached only once the image is ready, and Glide's memory cache is cleared when the
 * fragment is destroyed.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using ImageViews.Photo;
using Bumptech.Glide;
using Bumptech.Glide.Request;
using AndroidX.Fragment.App;
using CyveTix;

namespace Galravex.Droid
{
    public class ImageZoomViewFragment : DialogFragment, Bumptech.Glide.Request.IRequestListener
    {
        public ImageView imageView;

        /// <summary>
        /// The bundle becomes the fragment's Arguments, which OnCreateView reads to get the image
        /// URL.
        /// </summary>
        public static ImageZoomViewFragment NewInstance(Bundle bundle)
        {
            ImageZoomViewFragment fragment = new ImageZoomViewFragment
            {
                Arguments = bundle
            };
            return fragment;
        }



        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.imageviewerlayout, container, false);
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            imageView = view.FindViewById<ImageView>(Resource.Id.img_zoomview);

            // When offline no request is started, so the image view keeps what the layout gives it
            // and no zoom attacher is ever created.
            if (App.IsConnectedToInternet())
            {
                if (string.IsNullOrEmpty(Arguments.GetString("banner_image_url")))
                {

                    Glide.With(Activity).Load(Resource.Drawable.placeholder).Listener(this).Into(imageView);
                }
                else
                {
                    Glide.With(Activity).Load(Arguments.GetString("banner_image_url")).Listener(this).Into(imageView);
                }
            }

            ImageButton backbtnButton = view.FindViewById<ImageButton>(Resource.Id.btn_close);
            backbtnButton.Click += (sender, e) =>
            {
                // Allowing state loss lets the dialog close even after the activity has saved its
                // instance state.
                DismissAllowingStateLoss();

            };
            return view;
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
        }

        public bool OnException(Java.Lang.Exception p0, Java.Lang.Object p1, Bumptech.Glide.Request.Target.ITarget p2, bool p3)
        {
            return false;
        }

        /// <summary>
        /// Returning false lets Glide carry on with its own failure handling for the target.
        /// </summary>
        public bool OnLoadFailed(Bumptech.Glide.Load.Engine.GlideException p0, Java.Lang.Object p1, Bumptech.Glide.Request.Target.ITarget p2, bool p3)
        {
            return false;
        }

        public bool OnResourceReady(Java.Lang.Object p0, Java.Lang.Object p1, Bumptech.Glide.Request.Target.ITarget p2, Bumptech.Glide.Load.DataSource p3, bool p4)
        {
            // Wraps the image view in pinch-zoom handling once Glide has the image. Returning
            // false lets Glide still deliver the resource to the view as usual.
            PhotoViewAttacher photoViewAttacher = new PhotoViewAttacher(imageView);
            photoViewAttacher.Update();

            return false;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            Glide.Get(Activity).ClearMemory();
        }
    }


}
