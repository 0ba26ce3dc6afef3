/*
 * Describes one controller input as bindable data. None of its setters notify, so a caller must
 * raise OnPropertyChanged after any edit it wants bindings to show.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Product_Configuration_Tool.DataModel
{
    public class RoomControllerInputs : INotifyPropertyChanged
    {
        public string TerminalInputs { get; set; }
        public string NameInputs { get; set; }
        public int ActivationInputs { get; set; }
        public string StateInputs { get; set; }
        public string ScenarioLinksInputs { get; set; }
        /// <summary>
        /// This class never creates the list, so it stays null until assigned and readers must
        /// allocate it or check for null.
        /// </summary>
        public List<string> ActivationInputsList { get; set; }

        public int IndexActivationSelected { get; set; }

        public override string ToString()
        {
            return NameInputs;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string prop)
        {
            if (this.PropertyChanged != null)
            { this.PropertyChanged(this, new PropertyChangedEventArgs(prop)); }
        }
    }
}
