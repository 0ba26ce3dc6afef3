/*
 * Models a building node in the element hierarchy, tagged ElementType.Building in its base, that
 * owns two separate ObservableCollections: one of storeys and one of spaces placed directly on the
 * building. The add and remove helpers change a collection in place and then report its property
 * name through OnPropertyChanged. The setters instead swap the whole collection.
 */
using Product_Configuration_Tool.Converters;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;


namespace Product_Configuration_Tool.DataModel
{
    public class Building : HrcElement, INotifyPropertyChanged
    {
        private ObservableCollection<BuildingStorey> buildingStoreys = new ObservableCollection<BuildingStorey>();
        public ObservableCollection<BuildingStorey> BuildingStoreys
        {
            get
            {
                return buildingStoreys;
            }
            set
            {
                // Reference comparison: assigning the same instance raises nothing, while a
                // different instance with equal contents still notifies, and null is accepted.
                if (value == buildingStoreys)
                    return;

                buildingStoreys = value;
                OnPropertyChanged("BuildingStoreys");
            }
        }
        
        private ObservableCollection<Space> spaces = new ObservableCollection<Space>();
        public ObservableCollection<Space> Spaces
        {
            get
            {
                return spaces;
            }
            set
            {
                if (value == spaces)
                    return;

                spaces = value;
                OnPropertyChanged("Spaces");
            }
        }

        public Building(string elementName, int elementId) : base(elementName, elementId, ElementType.Building)
        {

        }
        /// <summary>
        /// The name-only form passes element id 0.
        /// </summary>
        public Building(string elementName) : base(elementName,0,ElementType.Building)
        {

        }
        public void AddSpace(Space newSpace)
        {
            this.Spaces.Add(newSpace);
            OnPropertyChanged("Spaces");
        }

        public void RemoveSpace(Space spaceToRemove)
        {
            // Remove just returns false when the space is absent, yet the notification below is
            // still raised.
            this.Spaces.Remove(spaceToRemove);
            OnPropertyChanged("Spaces");
        }
        public void AddBuildingStorey(BuildingStorey newBuildingStorey)
        {
            this.BuildingStoreys.Add(newBuildingStorey);
            OnPropertyChanged("BuildingStoreys");
        }
        public void RemoveBuildingStorey(BuildingStorey buildingStoreyToRemove)
        {
            this.BuildingStoreys.Remove(buildingStoreyToRemove);
            OnPropertyChanged("BuildingStoreys");
        }
    }
}
