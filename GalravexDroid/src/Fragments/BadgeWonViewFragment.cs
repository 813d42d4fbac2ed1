/*
 * A dialog that shows a deal's title and, when the deal has one, its banner image. newInstance
 * sets the deal and the context Glide loads with directly on the instance, so the dialog must be
 * made through it. OnCreateView reads both when it builds the view.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Bumptech.Glide;
using CyveTix.Model;

namespace Galravex.Droid.Fragments
{
    /// <summary>
    /// The popup telling the member a badge was won, with the deal whose share earned it.
    /// </summary>
    public class BadgeWonViewFragment : DialogFragment
    {
        Deal _deal;
        Context _host;

        public static BadgeWonViewFragment newInstance(Deal deal, Context host)
        {
            return new BadgeWonViewFragment
            {
                _deal = deal,
                _host = host
            };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.badge_won_dialog, container, false);
            // Android needs RequestFeature before the dialog's content is set, and DialogFragment
            // sets the content only after OnCreateView returns.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            view.FindViewById<TextView>(Resource.Id.txtBadgeWonDeal).Text = _deal.Title;
            // With no banner URL, the image view keeps whatever its layout gives it.
            if (!string.IsNullOrEmpty(_deal.BannerImageURL))
            {
                Glide.With(_host).Load(_deal.BannerImageURL).Into(view.FindViewById<ImageView>(Resource.Id.imgBadgeWonDeal));
            }
            return view;
        }
    }
}
