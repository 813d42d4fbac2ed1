/*
 * One phone number of a phone-book contact. Contacts sort by name.
 */
using System;

namespace CyveTix.Models
{
    public class ContactModel : IComparable<ContactModel>
    {
        public string id { get; set; }

        public string name { get; set; }

        public string phNo { get; set; }

        public string phType { get; set; }

        public string phDisplayName { get; set; }

        public int CompareTo(ContactModel other)
        {
            return string.Compare(name, other?.name, StringComparison.CurrentCulture);
        }
    }
}
