/*
 * Holds one room controller's identity, network address and configuration values as a bindable
 * object. Only Link and FlowControllerId raise PropertyChanged when set, so bound views see edits
 * to the other properties only if a caller invokes OnPropertyChanged itself.
 */
using System.ComponentModel;

namespace Product_Configuration_Tool.DataModel
{
    public class RoomController : INotifyPropertyChanged
    {
        public string Status { get; set; }
        public string Name { get; set; }
        public string IpAddress { get; set; }
        public int IndexRC { get; set; }

        public string Identifier { get; set; }

        /// <summary>
        /// Starts empty rather than null, so bindings read an empty string before any link is
        /// assigned.
        /// </summary>
        private string _Link = string.Empty;
        public string Link { get { return _Link; } set { _Link = value; OnPropertyChanged("Link"); } }

        int _flowControllerId;
        public int FlowControllerId { get { return _flowControllerId; } set { _flowControllerId = value; OnPropertyChanged("FlowControllerId"); } }

        public string Version { get; set; }
        public string Reference { get; set; }
        public int InstanceBacnet { get; set; }

        public int RoomControllerId { get; set; }

        public override string ToString()
        {
            return Name;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string prop)
        {
            if (this.PropertyChanged != null)
            { this.PropertyChanged(this, new PropertyChangedEventArgs(prop)); }
        }
    }
}
