/*
 * Abstract base for elements identified by an id and an ElementType, whose ElementName raises
 * PropertyChanged on assignment so bound views can refresh.
 */
using System.ComponentModel;
using System.Windows;
using System.Data.SQLite;
using GalaSoft.MvvmLight.Command;
using System.Windows.Controls;
using Product_Configuration_Tool.ClassesRessouces.Tools.LanguagesCompare;
using Product_Configuration_Tool.ClassesRessouces.Tools;

namespace Product_Configuration_Tool.DataModel
{
    public abstract class HrcElement : INotifyPropertyChanged
    {
        private string _elementName;
        /// <summary>
        /// The name is assigned through the ElementName setter, so OnPropertyChanged runs during
        /// construction, when no handler can be attached yet.
        /// </summary>
        public HrcElement(string elementName, int elementId, ElementType elementType)
        {
            ElementName = elementName;
            ElementId = elementId;
            ElementType = elementType;
        }
        /// <summary>
        /// Notifies on every assignment, even when the new name equals the old one.
        /// </summary>
        public string ElementName { get => _elementName; set { _elementName = value; OnPropertyChanged("ElementName"); } }
        public int ElementId { get; private set; }
        /// <summary>
        /// ElementId and ElementType can only be set from within this class.
        /// </summary>
        public ElementType ElementType { get; private set; }
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
    }
}
