/*
 * Models one storey of a building, tagged ElementType.BuildingStorey, that holds the spaces on
 * that floor in an ObservableCollection. The collection is swapped through the setter or edited in
 * place by AddSpace and RemoveSpace, each of which then reports "Spaces" through
 * OnPropertyChanged.
 */
using Product_Configuration_Tool.Converters;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;


namespace Product_Configuration_Tool.DataModel
{
    public class BuildingStorey : HrcElement, INotifyPropertyChanged
    {
        private ObservableCollection<Space> spaces = new ObservableCollection<Space>();
        public ObservableCollection<Space> Spaces
        {
            get
            {
                return spaces;
            }
            set
            {
                // Only a different instance replaces the list and notifies.
                if (value == spaces)
                    return;

                spaces = value;
                OnPropertyChanged("Spaces");
            }
        }
        
        public BuildingStorey(string elementName, int elementId) : base(elementName, elementId, ElementType.BuildingStorey)
        {

        }
        /// <summary>
        /// Without an id, the base receives 0.
        /// </summary>
        public BuildingStorey(string elementName) : base(elementName, 0, ElementType.BuildingStorey)
        {

        }
        public void AddSpace(Space newSpace)
        {
            this.Spaces.Add(newSpace);
            OnPropertyChanged("Spaces");
        }

        public void RemoveSpace(Space spaceToRemove)
        {
            this.Spaces.Remove(spaceToRemove);
            OnPropertyChanged("Spaces");
        }
    }
}
