/*
 * The universities with their campuses (answer of campuslist, also cached on disk). IsSelected
 * marks the campus chosen in the list; it tells the list when it changes.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace CyveTix.Model
{
    public class RootUniversityObject
    {
        public UniversityList response { get; set; }
    }

    public class UniversityList
    {
        public List<University> universities { get; set; }
    }

    public class University
    {
        public List<Campus> Campuses { get; set; }
    }

    public class Campus : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int id { get; set; }

        public string Name { get; set; }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsSelected"));
                }
            }
        }
    }
}
