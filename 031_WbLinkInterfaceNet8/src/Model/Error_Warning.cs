/*
 * Holds one row of a result list for data binding. Only SelectedIndex and Visibility raise
 * PropertyChanged, so a bound view sees changes to the other properties only when it reads them
 * again.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace WbLinkInterfaceNet8.Model
{
    /// <summary>
    /// One row of the test result list: TypeError 0 fatal error, 1 warning, 2 information.
    /// </summary>
    internal class Error_Warning : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private int selectedIndex;
        private Visibility visibility = Visibility.Visible;

        public string Name { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Starts as an empty list, so reading it never gives null unless a caller assigns null.
        /// </summary>
        public List<string> Resolution { get; set; } = new List<string>();
        public bool IsEnabled { get; set; }
        public string Source { get; set; }
        public int TypeError { get; set; }

        public int SelectedIndex
        {
            get => selectedIndex;
            // Raises PropertyChanged on every set, even when the value is unchanged.
            set { selectedIndex = value; OnChanged(); }
        }

        public Visibility Visibility
        {
            get => visibility;
            set { visibility = value; OnChanged(); }
        }

        /// <summary>
        /// CallerMemberName fills name with the calling property's name, so the setters call
        /// OnChanged() with no argument.
        /// </summary>
        private void OnChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
