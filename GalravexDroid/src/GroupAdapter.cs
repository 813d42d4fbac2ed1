using System.Collections.ObjectModel;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using CyveTix.Model;
using CyveTix.ViewModels;

namespace Galravex.Droid
{
    /// <summary>
    /// Rows of the phone book's groups. A tap selects or unselects the group, runs the list's
    /// ItemClick command (the view model's GroupSelectedCommand, which keeps SelectedGroup) and then
    /// tells the listener, which adds or removes the group's members.
    /// </summary>
    public class GroupAdapter : PhoneBookAdapter
    {
        readonly OnGroupItemClick _listener;

        public GroupAdapter(IMvxAndroidBindingContext bindingContext, PhoneBookViewModel viewModel, OnGroupItemClick listener) : base(bindingContext, viewModel)
        {
            _listener = listener;
        }

        public ObservableCollection<PhoneBookContact> Contacts
        {
            get => _contacts as ObservableCollection<PhoneBookContact>;
            set => _contacts = value;
        }

        protected override void OnRowClick(PhoneBookContact contact, int position)
        {
            contact.IsSelected = !contact.IsSelected;
            base.OnRowClick(contact, position);
            _listener?.OnItemclick(position);
            NotifyDataSetChanged();
        }
    }
}
