using System.Collections.Generic;
using System.ComponentModel;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using CyveTix.Model;
using CyveTix.ViewModels;

namespace Galravex.Droid
{
    /// <summary>
    /// Rows of the phone book: name, number and whether the contact is selected. The list is the
    /// bound ItemsSource, or _contacts once the view hands it over; a tap runs the list's ItemClick
    /// command (the view model's RowSelectedCommand) with the row's contact.
    /// </summary>
    public class PhoneBookAdapter : MvxRecyclerAdapter
    {
        public IList<PhoneBookContact> _contacts;

        public PhoneBookAdapter(IMvxAndroidBindingContext bindingContext, PhoneBookViewModel viewModel) : base(bindingContext)
        {
        }

        IList<PhoneBookContact> Rows => _contacts ?? ItemsSource as IList<PhoneBookContact>;

        public override int ItemCount => Rows?.Count ?? 0;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.contact_row, parent, false);
            var holder = new ContactViewHolder(itemView);
            itemView.Click += (s, e) => OnRowClick(holder.Contact, holder.AdapterPosition);
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            ((ContactViewHolder)holder).Bind(Rows[position]);
        }

        protected virtual void OnRowClick(PhoneBookContact contact, int position)
        {
            if (ItemClick != null && ItemClick.CanExecute(contact))
                ItemClick.Execute(contact);
        }
    }

    public class ContactViewHolder : RecyclerView.ViewHolder
    {
        public PhoneBookContact Contact;
        readonly TextView _name, _number, _selected;

        public ContactViewHolder(View itemView) : base(itemView)
        {
            _name = itemView.FindViewById<TextView>(Resource.Id.txtContactName);
            _number = itemView.FindViewById<TextView>(Resource.Id.txtContactNumber);
            _selected = itemView.FindViewById<TextView>(Resource.Id.txtContactSelected);
        }

        // The tick follows the contact's IsSelected, which the view model changes on a tap.
        public void Bind(PhoneBookContact contact)
        {
            if (Contact != null)
                Contact.PropertyChanged -= Contact_PropertyChanged;
            Contact = contact;
            Contact.PropertyChanged += Contact_PropertyChanged;
            _name.Text = contact.Name;
            _number.Text = contact.PhoneOrEmailValue;
            ShowSelection();
        }

        void Contact_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ShowSelection();
        }

        void ShowSelection()
        {
            _selected.Visibility = Contact.IsSelected ? ViewStates.Visible : ViewStates.Invisible;
        }
    }
}
