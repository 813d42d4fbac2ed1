using System.ComponentModel;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using CyveTix.ViewModels;

namespace Galravex.Droid.Adapters
{
    /// <summary>
    /// Rows of a deal list (the daily deals and the favourites): title, address, distance, dates and
    /// the favourite state of each DealDetailViewModel. A row opens its deal through the list's
    /// ItemClick command (the list view model's DealSelectedCommand); its buttons favourite, share and show the deal on the map.
    /// </summary>
    public class DealListAdapter : MvxRecyclerAdapter
    {
        public DealListAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.deal_row, parent, false);
            var holder = new DealViewHolder(itemView);
            itemView.Click += (s, e) => ItemClick?.Execute(holder.DealView);
            holder.BtnFavorite.Click += (s, e) => holder.DealView.DealFavoriteBtnSelectedCommand.Execute(holder.DealView);
            holder.BtnShare.Click += (s, e) => holder.DealView.Deal.ShareAction?.Invoke(holder.DealView.Deal);
            holder.BtnMap.Click += (s, e) => holder.DealView.Deal.MapViewAction?.Invoke(holder.DealView.Deal);
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ((DealViewHolder)holder).Bind((DealDetailViewModel)GetItem(position));
        }
    }

    public class DealViewHolder : RecyclerView.ViewHolder
    {
        public DealDetailViewModel DealView;
        public TextView TxtTitle, TxtAddress, TxtDistance, TxtDates;
        public Button BtnFavorite, BtnShare, BtnMap;

        public DealViewHolder(View itemView) : base(itemView)
        {
            TxtTitle = itemView.FindViewById<TextView>(Resource.Id.txtDealTitle);
            TxtAddress = itemView.FindViewById<TextView>(Resource.Id.txtDealAddress);
            TxtDistance = itemView.FindViewById<TextView>(Resource.Id.txtDealDistance);
            TxtDates = itemView.FindViewById<TextView>(Resource.Id.txtDealDates);
            BtnFavorite = itemView.FindViewById<Button>(Resource.Id.btnFavorite);
            BtnShare = itemView.FindViewById<Button>(Resource.Id.btnShare);
            BtnMap = itemView.FindViewById<Button>(Resource.Id.btnMap);
        }

        // The favourite button follows the deal view model, which changes it when the server
        // answers a favourite request.
        public void Bind(DealDetailViewModel dealView)
        {
            if (DealView != null)
                DealView.PropertyChanged -= DealView_PropertyChanged;
            DealView = dealView;
            DealView.PropertyChanged += DealView_PropertyChanged;
            TxtTitle.Text = dealView.Deal.Title;
            TxtAddress.Text = dealView.Deal.VendorAddress;
            TxtDistance.Text = dealView.Deal.DistanceWithUnit;
            TxtDates.Text = dealView.Deal.StartDate + " - " + dealView.Deal.EndDate;
            ShowFavorite();
        }

        void DealView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == nameof(DealDetailViewModel.IsFavorite))
                ShowFavorite();
        }

        void ShowFavorite()
        {
            BtnFavorite.Text = DealView.IsFavorite ? "★" : "☆";
        }
    }
}
