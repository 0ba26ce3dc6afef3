/*
 * Carries one controller event as five display strings. No setter raises PropertyChanged, so
 * changes reach bindings only when a caller invokes OnPropertyChanged with the property name.
 */
using System.ComponentModel;

namespace Product_Configuration_Tool.DataModel
{
    public class RoomControllerEvent : INotifyPropertyChanged
    {
        public string DateEvent { get; set; }
        public string TerminalEvent { get; set; }
        public string NameEvent { get; set; }
        public string ValueEvent { get; set; }
        public string PriorityEvent { get; set; }

        /// <summary>
        /// Returns NameEvent, which is null until it is set.
        /// </summary>
        public override string ToString()
        {
            return NameEvent;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string prop)
        {
            if (this.PropertyChanged != null)
            { this.PropertyChanged(this, new PropertyChangedEventArgs(prop)); }
        }
    }
}
