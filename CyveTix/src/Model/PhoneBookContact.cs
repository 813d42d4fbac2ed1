/*
 * Holds one phone-book entry that can be ticked in a list. It has a name, one phone number or
 * e-mail address marked by ContactType, and a flag for whether it was added on the spot. Only
 * IsSelected raises PropertyChanged; the other members are plain auto-properties.
 * SearchableProperties gives the names of the two text properties a search matches against.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CyveTix.Models;

namespace CyveTix.Model
{
    public class PhoneBookContact : INotifyPropertyChanged
    {
        #region Public Property Methods
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Gets or sets id Property
        /// </summary>
        /// <value>
        /// Description for id property 
        /// </value>
		public string id { get; set; }

        public List<ContactModel> listMembers { get; set; }

        /// <summary>
        /// Gets or sets Name Property
        /// </summary>
        /// <value>
        /// Description for Name property 
        /// </value>
        public string Name { get; set; }


        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // PropertyChanged is raised only on a real change, so setting the same value twice
                // gives one notice. The name passed in must stay equal to the property name for
                // listeners to match it.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
                    }
                }
            }
        }

        public string PhoneOrEmailValue { get; set; }

        public enum ContactType
        {
            EmailContact,
            PhoneContact
        }

        public ContactType Type { get; set; }

        public bool IsAdHocContact { get; set; }
        #endregion


        #region Public Methods
        /// <summary>
        /// A new list is built on each call, so a caller may change it without affecting others.
        /// The strings must be kept in step by hand if Name or PhoneOrEmailValue is renamed.
        /// </summary>
        public static List<string> SearchableProperties()
        {
            return new System.Collections.Generic.List<string> { "Name", "PhoneOrEmailValue" };
        }
        #endregion

    }
}
