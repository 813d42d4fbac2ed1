// Stand-in for Plugin.Contacts: CrossContacts.Current reads the stand-in phone's book (StandIn.PhoneBook).
using System.Collections.Generic;
using System.Linq;
using Plugin.Contacts.Abstractions;
using StandIn;

namespace Plugin.Contacts.Abstractions
{
    public class Phone
    {
        public string Number { get; set; }
    }

    public class Contact
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DisplayName { get; set; }
        public List<Phone> Phones { get; set; } = new List<Phone>();
    }

    public interface IContacts
    {
        bool PreferContactAggregation { get; set; }
        IQueryable<Contact> Contacts { get; }
    }
}

namespace Plugin.Contacts
{
    public static class CrossContacts
    {
        public static IContacts Current { get; } = new ContactsImplementation();
    }

    public class ContactsImplementation : IContacts
    {
        /// <summary>
        /// Stored but never read by this stub; on Android the plugin uses it to choose aggregated
        /// contacts over raw ones.
        /// </summary>
        public bool PreferContactAggregation { get; set; }

        public IQueryable<Contact> Contacts => PhoneBook.Load().Select(e => new Contact
        {
            FirstName = e.FirstName,
            LastName = e.LastName,
            DisplayName = e.DisplayName,
            Phones = (e.Phones ?? new List<string>()).Select(n => new Phone { Number = n }).ToList()
        }).ToList().AsQueryable();
    }
}
