/*
 * Shows a list of badges in a RecyclerView, each with an image and a redeem button. The adapter
 * makes holders, loads each badge image with Glide and styles the button as redeemed or
 * redeemable. Each holder wires its button to the badge's redeem command. It finds that badge by
 * the holder's current adapter position in the same collection the adapter reads.
 */
using System.Collections.ObjectModel;
using Android.Content;
using Android.Graphics;
using AndroidX.Core.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using MvvmCross;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using CyveTix.Interfaces;
using CyveTix.Model;

namespace Galravex.Droid.Adapters
{
    public class BadgesAdapter : MvxRecyclerAdapter
    {
        Context _context;

        /// <summary>
        /// The constructor replaces this empty default, so the adapter and every holder share the
        /// caller's collection and see its changes.
        /// </summary>
        private ObservableCollection<Badge> _Badges = new ObservableCollection<Badge>();
        public BadgesAdapter(IMvxAndroidBindingContext bindingContext, ObservableCollection<Badge> Badges, Context context) : base(bindingContext)
        {
            _context = context;
            _Badges = Badges;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Each holder gets its own binding context, built on the parent's context with the
            // adapter's layout inflater.
            var context = new MvxAndroidBindingContext(parent.Context, this.BindingContext.LayoutInflaterHolder);
            var itemView = this.InflateViewForHolder(parent, viewType, context);
            var holder = new BadgeViewHolder(itemView, context,_Badges);
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {

            // The base binding runs first, and the badge-specific appearance below is applied on
            // top of it.
            base.OnBindViewHolder(holder, position);
            BadgeViewHolder recent_holder = holder as BadgeViewHolder;
            
            // The position indexes _Badges directly, so it only matches the bound item while the
            // base adapter's items are this same collection.
            Glide.With(_context).Load(_Badges[position].BadgeImageURL).Into(recent_holder.imageView);
            // Both branches set clickability, text, colour and background, because a recycled
            // holder would otherwise keep the previous badge's button state.
            if (_Badges[position].IsRedeem)
            {
                recent_holder.redeemBtn.Clickable = false;
                recent_holder.redeemBtn.Text = "Redeemed";
                recent_holder.redeemBtn.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.colorBtnGreySubmitBlockColor)));
                recent_holder.redeemBtn.SetBackgroundResource(Resource.Drawable.button_textview_background_grey_2);
            }
            else
            {
                recent_holder.redeemBtn.Clickable = true;
                recent_holder.redeemBtn.SetTextColor(new Color(ContextCompat.GetColor(_context, Resource.Color.btnGoldTextColor)));
                recent_holder.redeemBtn.SetBackgroundResource(Resource.Drawable.button_textview_background_gold_new);
                recent_holder.redeemBtn.Text = "Redeem";
            }
        }
    }


    public class BadgeViewHolder : MvxRecyclerViewHolder
    {
        public ImageView imageView;
        public Button redeemBtn;
        public TextView txtTitle;

        public BadgeViewHolder(View itemView, IMvxAndroidBindingContext context,ObservableCollection<Badge> Badges) : base(itemView, context)
        {
          
            IFileLogService logger = Mvx.IoCProvider.Resolve<IFileLogService>();
            imageView = itemView.FindViewById<ImageView>(Resource.Id.thumbnail_image_view);
            imageView.SetScaleType(ImageView.ScaleType.FitXy);
            redeemBtn = itemView.FindViewById<Button>(Resource.Id.btnAddFriend);
            txtTitle = itemView.FindViewById<TextView>(Resource.Id.txt_item);
         // The handler is attached once per holder and reads AdapterPosition only when clicked, so
         // it targets whichever badge the holder currently shows.
         redeemBtn.Click+=(e,p)=>{ Badges[AdapterPosition].RedeemBadgeCommand.Execute();   };

        }

    }
}
