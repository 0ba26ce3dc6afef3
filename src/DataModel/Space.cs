/*
 * Models a space that holds flow controllers and keeps each controller's parent_id in step with
 * membership. Adding a controller stamps the space's ElementId into it, removing one resets it to
 * 0, and both then report "FlowControllers" through OnPropertyChanged. Replacing the whole
 * collection through the setter leaves the controllers' parent_id untouched.
 */
using Product_Configuration_Tool.Converters;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;


namespace Product_Configuration_Tool.DataModel
{
    public class Space : HrcElement, INotifyPropertyChanged
    {
        #region Attributs
        private ObservableCollection<FlowController> flowControllers = new ObservableCollection<FlowController>();
        #endregion

        #region Properties
        public ObservableCollection<FlowController> FlowControllers
        {
            get
            {
                return flowControllers;
            }
            set
            {
                if (value == flowControllers)
                    return;

                flowControllers = value;
                OnPropertyChanged("FlowControllers");
            }
        }
        #endregion

        #region Constructor
        public Space(string elementName, int elementId) : base(elementName, elementId, ElementType.Space)
        {

        }
        public Space(string elementName) : base(elementName, 0, ElementType.Space)
        {

        }
        #endregion

        #region Methods
        public void AddFlowController(FlowController newFlowController)
        {
            // The id is written before insertion and copies whatever ElementId holds now, so a
            // later change to this space's id is not carried into controllers already added.
            newFlowController.parent_id = this.ElementId;
            this.FlowControllers.Add(newFlowController);
            OnPropertyChanged("FlowControllers");
        }
        public void RemoveFlowController(FlowController flowControllerToRemove)
        {
            // The reset happens even if the controller was not in this space.
            flowControllerToRemove.parent_id = 0;
            this.FlowControllers.Remove(flowControllerToRemove);
            OnPropertyChanged("FlowControllers");
        }
        #endregion
    }
}
