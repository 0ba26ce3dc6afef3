/*
 * Models a flow controller element that groups room controllers in a bindable collection and also
 * carries its project data as plain public fields, such as timestamps, platform details, and lists
 * of scenarios, peripherals, link lines, supervisions and schedulers. Only IsOnline and
 * RoomControllers raise change notifications; assigning any field does not.
 * Space.AddFlowController and Space.RemoveFlowController write parent_id to track which space
 * holds the controller.
 */
using Product_Configuration_Tool.Converters;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;


namespace Product_Configuration_Tool.DataModel
{
    public class FlowController : HrcElement, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the owning Space's ElementId while the controller is in that space; it starts at 0
        /// and is reset to 0 on removal.
        /// </summary>
        public int parent_id;

        private bool _isOnline;

        public string Note;
        /// <summary>
        /// Project sections are stored as plain fields, so assigning them raises no notification.
        /// </summary>
        public Product_Configuration_Tool.AProject.SystemManagement SystemManagementSynthesis; public Product_Configuration_Tool.AProject.InfoProject infoProject; public Product_Configuration_Tool.AProject.Transfert TransferSynthesis; public Product_Configuration_Tool.AProject.VitualKeycard VirtualKeycard;
        public DateTime CreateDate;
        public DateTime UpdateDate;

        public string PlatformType;
        public string SoftwareVersion;

        public string TimeZone;
        

        public List<Product_Configuration_Tool.AProject.Scenario> scenarios = new List<AProject.Scenario>();

        public List<Product_Configuration_Tool.AProject.Peripheral> peripherals = new List<AProject.Peripheral>();

        /// <summary>
        /// MAP_DATA_LINE entries, each pairing an input reference with an output reference, as
        /// built in WD_AddUpdateLine.
        /// </summary>
        public List<Device_Object.MAP_DATA_LINE> advancedLinks = new List<Device_Object.MAP_DATA_LINE>();

        public Product_Configuration_Tool.AProject.Pms pms;

        public List<Product_Configuration_Tool.AProject.ModuleValueSupervision> supervisions = new List<AProject.ModuleValueSupervision>();

        public Product_Configuration_Tool.AProject.ExternalScenario externalScenario;

        public List<Product_Configuration_Tool.AProject.Scheduler> schedulers = new List<AProject.Scheduler>();


        public bool IsOnline
        {
            get
            {
                return _isOnline;
            }
            set
            {
                _isOnline = value;
                // The name raised here is "IsOnline", matching the property IsOnline, so
                // a binding to IsOnline refreshes from this notification. Each set raises
                // it, even when the value has not changed.
                OnPropertyChanged("IsOnline");
            }
        }

        private ObservableCollection<RoomController> roomControllers = new ObservableCollection<RoomController>();
        public ObservableCollection<RoomController> RoomControllers
        {
            get
            {
                return roomControllers;
            }
            set
            {
                // Reference check only: a new instance always replaces the collection and
                // notifies.
                if (value == roomControllers)
                    return;

                roomControllers = value;
                OnPropertyChanged("RoomControllers");
            }
        }

        public FlowController(string elementName, int elementId) : base(elementName, elementId, ElementType.FlowController)
        {

        }
        public FlowController(string elementName) : base(elementName, 0, ElementType.FlowController)
        {

        }
        /// <summary>
        /// The parameterless form gives an empty name and id 0.
        /// </summary>
        public FlowController() : base("", 0, ElementType.FlowController)
        {

        }

        public void AddRoomController(RoomController newRoomController)
        {
            this.RoomControllers.Add(newRoomController);
            OnPropertyChanged("RoomControllers");
        }
        /// <summary>
        /// The notification is raised even when the controller was not in the collection.
        /// </summary>
        public void RemoveRoomController(RoomController roomControllerToRemove)
        {
            this.RoomControllers.Remove(roomControllerToRemove);
            OnPropertyChanged("RoomControllers");
        }
    }
}
