/*
 * Describes one controller output, pairing integer activation and state values with string option
 * lists and selected indexes. As in the other data model classes, no setter raises PropertyChanged
 * on its own.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Product_Configuration_Tool.DataModel
{
    public class RoomControllerOutputs : INotifyPropertyChanged
    {
        public string TerminalOutputs { get; set; }
        public string NameOutputs { get; set; }
        public int ActivationOutputs { get; set; }

        /// <summary>
        /// This class never allocates either option list, so both stay null until a caller assigns
        /// them.
        /// </summary>
        public List<string> ActivationOutputsList { get; set; }
        public List<string> StateOutputsList { get; set; }
        public int StateOutputs { get; set; }
        public string PriorityOutputs { get; set; }
        public string LinksInputNameOutputs { get; set; }

        public int IndexActivationOutputSelected { get; set; }
        public int IndexStateOutputSelected { get; set; }

        public override string ToString()
        {
            return NameOutputs;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string prop)
        {
            if (this.PropertyChanged != null)
            { this.PropertyChanged(this, new PropertyChangedEventArgs(prop)); }
        }
    }

    
}
