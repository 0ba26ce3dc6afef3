/*
 * Runs the room-controller scan screen. A scan starts a BACnet discovery. Each discovered device
 * becomes a peripheral record in the shared MainWindow.listRc and a row in the DG_RoomController
 * grid, linked to the room and flow controllers already stored for the current project. Discovery
 * goes through RoomControllerDiscovery: its DeviceInformationReceived events fill _bacnetDevices,
 * and its DiscoveryEnded event converts, filters and hands them to BuildingListOfRC, then updates
 * the online icons of the project tree and closes the wait window. Opening a row builds a
 * configuration tab on a BackgroundWorker that loads the room into the shared
 * MainWindow.listRoomController state, and closing the tab saves according to
 * MainWindow.curentStep before resetting that state. Column header handlers toggle sort arrows,
 * and the search box filters the grid by name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SQLite;
using System.IO.BACnet;
using System.Linq;
using System.Runtime.Remoting.Lifetime;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GalaSoft.MvvmLight.Messaging;
using Product_Configuration_Tool.ClassesRessouces.Connection.Bacnet;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.DataModel;
using Product_Configuration_Tool.UC.List;
using Product_Configuration_Tool.UC.Menus;
using Product_Configuration_Tool.UC.Tools.Settings;
using Product_Configuration_Tool.Windows;

namespace Product_Configuration_Tool.UC
{
    /// <summary>
    /// Logique d'interaction pour UC_RcScan.xaml
    /// </summary>
    public partial class UC_RcScan : UserControl, IDisposable
    {
        /// <summary>
        /// Header control of the room configuration tab; recreated in
        /// bgBuildingTabItem_RunWorkerCompleted each time a room is opened, with its close button
        /// wired to BT_CloseTabItem_Click at that moment.
        /// </summary>
        private UC_TabItem uc_TabItemRoom;
        const string NAMEPROJECT = "project";
        /// <summary>
        /// NTP server written into systemManagement.sntpServer whenever a room configuration is
        /// prepared in bgBuildingTabItem_DoWork.
        /// </summary>
        const string SNTP_SERVER = "pool.ntp.org";

        /// <summary>
        /// Rows shown in DG_RoomController after a scan. The same collection instance lives as long
        /// as the control; Btn_Scan_Click clears it rather than replacing it, and
        /// AddPeripheralInList appends to it and rebinds the grid to it.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<RoomController> RoomControllerCollection {
            get {
                return this._RoomControllerCollection;
            }
        }
        private System.Collections.ObjectModel.ObservableCollection<RoomController> _RoomControllerCollection = new System.Collections.ObjectModel.ObservableCollection<RoomController>();

        /// <summary>
        /// Room controllers stored in the current project, flattened out of the flow controllers
        /// loaded in Btn_Scan_Click. AddPeripheralInList matches detected devices against them by
        /// upper-cased identifier to recover the database id and the space link.
        /// </summary>
        private List<RoomController> _RoomControllersInCurrentProject = new List<RoomController>();
        /// <summary>
        /// Flow controllers of the current project, reloaded from the database at each scan; used
        /// to go from a known room controller to its flow controller and, through the flow
        /// controller's parent id, to the space shown as the link.
        /// </summary>
        private Collection<FlowController> _FlowControllersInCurrentProject = new Collection<FlowController>();
        private Product_Configuration_Tool.UC.List.UC_ListGeneric listRcDetected;
        /// <summary>
        /// Worker whose DoWork and RunWorkerCompleted handlers are Do_Scan and Do_EndScan, attached
        /// in the constructor; Dispose releases it.
        /// </summary>
        private BackgroundWorker bwScan = new BackgroundWorker();
        private UC_MacSCAN MacScan;
        /// <summary>
        /// Confirmation dialog created in OpenNewTabItem when a room tab is already open; kept in a
        /// field so BT_NoOrRetry_Click can close it.
        /// </summary>
        private Product_Configuration_Tool.Windows.WD_Message windowsMessage;
        /// <summary>
        /// Holds the latest wait window, opened when a scan or a tab build starts, so the
        /// completion paths (UpdatedSearchMessageAndCloseScanWindow, the discovery error path,
        /// Do_EndScan and bgBuildingTabItem_RunWorkerCompleted) can close it.
        /// </summary>
        private Product_Configuration_Tool.Windows.WD_WindowWaiting windowWait;
        public AProject.SystemManagement systemManagement;
        public AProject.Transfert transfert;
        public DataGridDragDropManager<RoomController> dragMgr;
        /// <summary>
        /// Sort state per grid column: empty before the first click, then ASC or DESC. Each
        /// GCH_*_Click handler reads its own field to pick the next direction, and ReInitSortImages
        /// sets the fields it lists to DESC.
        /// </summary>
        private string ascDescIndex = "";
        private string ascDescRc = "";
        private string ascDescIp = "";
        private string ascDescId = "";
        private string ascDescLink = "";
        private string ascDescVersion = "";
        private string ascDescReference = "";
        private string ascDescBacnetInstance = "";
        private Images image = new Images();
        private AProject aProject = new AProject();
        /// <summary>
        /// One TabItem instance is reused for every opened room: CloseTabItemRoom removes it from
        /// TC_RcScan, and bgBuildingTabItem_RunWorkerCompleted refills its header and content and
        /// adds it again.
        /// </summary>
        public System.Windows.Controls.TabItem TI_Item = new System.Windows.Controls.TabItem();
        public BacnetTool classbacnet = new BacnetTool();
        private BackgroundWorker bgBuildingTabItem;
        public List<Device_Object.MAP_DATA_LINE> listMapDataBasique = new List<Device_Object.MAP_DATA_LINE>();
        /// <summary>
        /// Flow controller being configured. bgBuildingTabItem_DoWork replaces the one on
        /// MainWindow.listRoomController with a named one, and CloseTabItemRoom resets this one to
        /// an unnamed instance.
        /// </summary>
        public FlowController room = new FlowController("");
        /// <summary>
        /// Upper-case MAC of the opened room controller, set in bgBuildingTabItem_DoWork;
        /// bgBuildingTabItem_RunWorkerCompleted derives a default BACnet instance from its last
        /// characters.
        /// </summary>
        public string IdRc = "";
        public string search_mac = "";
        private LoadRoom loadRoom = new LoadRoom();
        public MenuRoom menu = new MenuRoom();
        /// <summary>
        /// Running row index for grid entries. Btn_Scan_Click sets it to 1 and AddPeripheralInList
        /// post-increments it, so the first controller of a scan gets index 1, the second 2, and so
        /// on.
        /// </summary>
        private int myAccountIndex = 0;
        public UC.Configuration.UC_Supervision supervision;

        public UpdaterFirmware updaterFirmware;
        /// <summary>
        /// Project whose flow controllers are read when a scan starts; -1 until a caller sets it.
        /// </summary>
        public int currentProjectId = -1;
        public string interfaceSelected = "";
        /// <summary>
        /// Handle of the stopwatch that times a full scan; started in Do_Scan and stopped in
        /// Do_EndScan.
        /// </summary>
        private Guid _fullScanBacnetWatchInstance;
        /// <summary>
        /// Discovery client of the running scan. Each InitRoomControllersDiscovery call recreates
        /// it with that scan's timeouts, receiver address and MAC filter.
        /// </summary>
        private RoomControllerDiscovery _roomControllerClient;
        /// <summary>
        /// Device information gathered during one discovery by DeviceInformationReceived;
        /// DiscoveryEnded converts and filters it once the discovery is over.
        /// </summary>
        private List<BacNetDeviceInformation> _bacnetDevices;

        /// <summary>
        /// UI state chosen by ShowNoRCDetectedMessage: Init hides the messages and the grid, ScanOk
        /// shows the grid, and ScanNok and ErrorInIpAddressReceiver show a message with the grid
        /// collapsed.
        /// </summary>
        private enum ScanPhasis
        {
            Init,
            ScanOk,
            ScanNok,
            ErrorInIpAddressReceiver
        }


        /// <summary>
        /// Needs MainWindow.translatorManager to be ready, since every header, label and tooltip
        /// text is read from it here before any handler is attached.
        /// </summary>
        public UC_RcScan()
        {
            InitializeComponent();
            //Récuperation des traductions
            this.TB_HeaderIndex.Text = MainWindow.translatorManager.translatorManagerTitle.titleAvancedIndexHeader;
            this.TB_HeaderRcName.Text = MainWindow.translatorManager.translatorManagerTitle.titleRcNameHeader;
            this.TB_HeaderIPAddress.Text = MainWindow.translatorManager.translatorManagerTitle.titleIPAddressHeader;
            this.TB_HeaderMacAddress.Text = MainWindow.translatorManager.translatorManagerMessages.messageMacAddressHeader;
            this.TB_HeaderLink.Text = MainWindow.translatorManager.translatorManagerTitle.titleLinkHeader;
            this.TB_HeaderReference.Text = MainWindow.translatorManager.translatorManagerTitle.titleRef;
            this.TB_HeaderVersion.Text = MainWindow.translatorManager.translatorManagerTitle.titleVersionHeader;
            this.TB_HeaderMenu.Text = MainWindow.translatorManager.translatorManagerTitle.titleMenuHeader;
            this.TB_HeaderInstanceBacnet.Text = MainWindow.translatorManager.translatorManagerTitle.titleInstance;
            this.LA_LibBtn.Content = MainWindow.translatorManager.translatorManagerLabels.labelBtnScan;
            this.TB_Search.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.sheachRcProject;

            //drag drop enable
            this.dragMgr = new DataGridDragDropManager<RoomController>(this.DG_RoomController);
            // DataGridDragDropManager moves the grid rows; OnListViewDragEnter only sets the
            // effect shown while dragging.
            this.DG_RoomController.DragEnter += new DragEventHandler(this.OnListViewDragEnter);

            // The close button is hidden on the scan list's own tab header, so only room tabs can
            // be closed by the user.
            this.uc_tabItem.BT_CloseTabItem.Visibility = Visibility.Hidden;
            this.uc_tabItem.LA_TitleRoom.Text = MainWindow.translatorManager.translatorManagerTitle.titleTableItem;
            //pour recevoir les retours de la tache bacnet
            classbacnet.BacnetDeviceDetected += new BacnetTool.BacnetDeviceDetectedEventHandler(BuildingListOfRC);
            var bc = new BrushConverter();
            listRcDetected = new Product_Configuration_Tool.UC.List.UC_ListGeneric();
            this.supervision = new UC.Configuration.UC_Supervision();
            // The scan button drives the discovery path through Btn_Scan_Click, while bwScan is
            // given Do_Scan and Do_EndScan as its handlers.
            BT_BtnScan.Click += Btn_Scan_Click;
            this.systemManagement.isSntp = true;
            bwScan.DoWork += Do_Scan;
            bwScan.RunWorkerCompleted += Do_EndScan;
            bgBuildingTabItem = new BackgroundWorker();
            bgBuildingTabItem.DoWork += new DoWorkEventHandler(bgBuildingTabItem_DoWork);
            bgBuildingTabItem.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgBuildingTabItem_RunWorkerCompleted);
            // MacScan holds the choice between a global scan and a scan for one MAC; BeginScan
            // reads ReturnGlobalChecked and ReturnAdresseMAC from it when a scan starts.
            MacScan = new UC_MacSCAN();
            MacScan.TB_ChoiceScanGlobal.Text = MainWindow.translatorManager.translatorManagerVariables.scanGlobal;
            MacScan.TB_ChoiceScanMAC.Text = MainWindow.translatorManager.translatorManagerVariables.scanMAC;
            this.CA_ChoiceScan.Children.Add(MacScan);
        }

        public void AddPeripheralInList(AProject.Peripheral peripheral)
        {
            // Builds one grid row from a peripheral. When its MAC matches a room controller saved
            // in the project, the row takes that controller's database id. If the controller's
            // flow controller has a parent space that still lists it, the row also takes the space
            // name as Link and the flow controller id. Unknown controllers keep an empty link. Any
            // failure, such as an instanceBacnet that int.Parse rejects, is logged and no row is
            // added, while the peripheral stays in MainWindow.listRc.
            try
            {
                RoomController roomController = new RoomController();
                roomController.Status = "";
                roomController.Name = peripheral.info;
                // Post-increment: the row takes the current counter value, and the next row gets
                // one more.
                roomController.IndexRC = this.myAccountIndex++;
                roomController.IpAddress = peripheral.ipAddress;
                roomController.Identifier = peripheral.id;
                roomController.Reference = peripheral.reference;
                roomController.Version = peripheral.version;
                roomController.InstanceBacnet = int.Parse(peripheral.instanceBacnet);

                //Search Room controller by mac address
                var currentRoomControllerSearched = _RoomControllersInCurrentProject.Where(rc => rc.Identifier.ToUpper() == peripheral.id);
                //if Room controller was founded
                if (currentRoomControllerSearched.Count() > 0)
                {
                    // peripheral.id is already upper-case from BuildingListOfRC, so only the
                    // stored identifier is upper-cased for the comparison. When several stored
                    // controllers share the MAC, the first one is used.
                    var currentRoomController = currentRoomControllerSearched.First();
                    //retrieve room controller Ids
                    roomController.RoomControllerId = currentRoomController.RoomControllerId;
                    //Search Flow controller 
                    var currentFlowControllerSearched = _FlowControllersInCurrentProject.Where(o => o.ElementId == currentRoomController.FlowControllerId);
                    //if one flow controller fount
                    if (currentFlowControllerSearched.Count() > 0)
                    {
                        var flowController = currentFlowControllerSearched.First();
                        // A parent_id of 0 or less means the flow controller has no parent space,
                        // so the row gets no link.
                        var parentId = flowController.parent_id;
                        //if has a parent
                        if (parentId > 0)
                        {
                            //Search Space
                            Space space = DataAccessTool.GetSpace(parentId);
                            // The link is set only if the space returned by GetSpace lists this
                            // flow controller among its own.
                            var findFlowController = space.FlowControllers.Where(fl => fl.ElementId == flowController.ElementId);
                            if (findFlowController.Count() > 0)
                            {
                                roomController.Link = space.ElementName;
                                roomController.FlowControllerId = flowController.ElementId;
                            }
                        }
                    }
                }

                //Add Room controller in list
                _RoomControllerCollection.Add(roomController);

                // Dispatcher.CurrentDispatcher differs from the application dispatcher when this
                // runs on another thread. In that case the grid binding is assigned through
                // Invoke, because WPF controls may only be touched on the thread that owns them.
                if (System.Windows.Threading.Dispatcher.CurrentDispatcher != Application.Current.Dispatcher)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        this.DG_RoomController.ItemsSource = _RoomControllerCollection;
                    });
                }
                else
                {
                    this.DG_RoomController.ItemsSource = _RoomControllerCollection;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void Menu_ClickButton(object sender, RoutedEventArgs e)
        {
            try
            {
                // The row's RoomController is read from the clicked button's DataContext, which
                // the button inherits from the grid row it sits in.
                RoomController theRoomController = (RoomController)((Button)sender).DataContext;
                OpenNewTabItem(theRoomController);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        void BT_CloseOrIgnoreOrYes_Click(object sender, RoutedEventArgs e)
        {
            // Yes button of the confirmation dialog. The dialog button's DataContext carries the
            // controller chosen in OpenNewTabItem. The open tab is closed first, with its
            // step-dependent save, and only then is the new room built into the same TI_Item.
            RoomController roomController = (RoomController)((Button)sender).DataContext;
            try
            {
                CloseTabItemRoom(TI_Item);
                buildingTabItem(roomController);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Cette fonction ouvre un nouvel onglet pour ouvrir un projet
        /// </summary>
        void OpenNewTabItem(RoomController selectedRC)
        {
            // A TC_RcScan with more than one item is treated as having a room tab open. The user
            // is then asked to confirm, and the yes and no handlers continue the flow. Otherwise
            // the tab is built straight away.
            try
            {
                //Verification si un onglet est deja ouvert
                if (TC_RcScan.Items.Count > 1)
                {
                    windowsMessage = new Product_Configuration_Tool.Windows.WD_Message();
                    windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.attention;
                    windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageCloseTabItem;
                    windowsMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                    windowsMessage.LA_LibBtnCloseOrIgnoreOrYes.Content = MainWindow.translatorManager.translatorManagerLabels.yes;
                    // Handlers are attached to a fresh dialog every time. The chosen room
                    // controller travels in the yes button's DataContext for
                    // BT_CloseOrIgnoreOrYes_Click to read.
                    windowsMessage.BT_CloseOrIgnoreOrYes.Click += new RoutedEventHandler(BT_CloseOrIgnoreOrYes_Click);
                    windowsMessage.BT_CloseOrIgnoreOrYes.DataContext = selectedRC;
                    windowsMessage.BO_NoOrRetry.Visibility = Visibility.Visible;
                    windowsMessage.LA_NoOrRetry.Content = MainWindow.translatorManager.translatorManagerLabels.no;
                    windowsMessage.BT_NoOrRetry.Click += BT_NoOrRetry_Click;
                    windowsMessage.OpenWindow();
                }
                else
                {
                    buildingTabItem(selectedRC);
                }

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Editer la configuration d'une room controller
        /// </summary>
        /// <param name="selectedRC"></param>
        public void EditConfiguration(RoomController selectedRC)
        {
            try
            {
                // Public entry point for editing a controller. It goes through the same open-tab
                // confirmation as a click on a grid row.
                OpenNewTabItem(selectedRC);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Cette fonction ferme l'onglet spécifier par l'utilisateur
        /// </summary>
        /// 
        public void CloseTabItemRoom(System.Windows.Controls.TabItem TI_Item)
        {
            try
            {
                // The save that runs depends on MainWindow.curentStep, so these checks come before
                // curentStep is set back to mainwindow at the end. The diagnostic step disconnects
                // instead of saving. The TI_Item parameter hides the field of the same name, and
                // every caller in this class passes that field.
                if (MainWindow.curentStep == StepsInProject.step1)
                {
                    MainWindow.listRoomController.menu.userControlIdRoom.SaveUpdateIdRoom(1);
                }
                if (MainWindow.curentStep == StepsInProject.step5)
                {
                    MainWindow.listRoomController.supervision.Save();
                }

                if (MainWindow.curentStep == StepsInProject.expert)
                {
                    MainWindow.listRoomController.menu.configAvanced.UpdateMap();
                }
                if (MainWindow.curentStep == StepsInProject.parameter)
                {
                    MainWindow.listRoomController.menu.systemManagement.Save();
                }

                if (MainWindow.curentStep == StepsInProject.diagnostic)
                {
                    MainWindow.listRoomController.menu.diagnosticBoard.DeconnectDiagnostic();
                }

                // After the tab is removed, the shared per-room state (room, deviceBacnet,
                // systemManagement, supervision, the IP address and IdRc) is replaced with empty
                // values, so the next room opened starts without leftovers from this one.
                TC_RcScan.Items.Remove(TI_Item);
                room = new FlowController("");
                MainWindow.deviceBacnet = new BacnetTool.BacnetDevice();
                MainWindow.listRoomController.systemManagement = new AProject.SystemManagement();
                supervision = new UC.Configuration.UC_Supervision();
                MainWindow.AddressIp = "";
                MainWindow.listRoomController.IdRc = "";
                aProject.GetInstancesObject();
                MainWindow.curentStep = StepsInProject.mainwindow;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Construction de la Liste des RC
        /// </summary>
        public void BuildingListOfRC(BacnetTool.BacnetDevice[] bacnetDeviceList)
        {
            try
            {
                // Receives devices from BacnetTool's BacnetDeviceDetected event and from
                // DiscoveryEnded. Each device with a MAC becomes a RoomController-type peripheral
                // keyed by its upper-case MAC. MainWindow.listRc keeps one entry per MAC, and only
                // the first sighting of a MAC gets a grid row. An exception ends the loop and is
                // logged, and devices handled before it stay processed.
                foreach (BacnetTool.BacnetDevice device in bacnetDeviceList)
                {
                    // A device whose MAC address was not resolved is skipped, as in the filters.
                    if (device.MacAdress == null)
                        continue;
                    AProject.Peripheral p = new AProject.Peripheral();
                    p.id = device.MacAdress.ToUpper();
                    p.ipAddress = device.IpDevice.Address.ToString();
                    p.type = PeripheralType.RoomController;
                    p.instanceBacnet = device.BacnetInstance;
                    // Properties are read only when present in DicProperty; without a software
                    // version, p.version is left as the new peripheral had it.
                    if (device.DicProperty.ContainsKey((int)BacnetPropertyId.PROP_SOFTWARE_VERSION))
                    {
                        p.version = device.DicProperty[(int)BacnetPropertyId.PROP_SOFTWARE_VERSION];
                    }
                    // The name is chosen in this order. First the device's object name. Then, for
                    // a colon-separated MAC, the prefix plus its last 8 characters, so
                    // AA:BB:CC:DD:EE:FF gives prefix + DD:EE:FF. Otherwise the prefix plus the
                    // current listRc count, e.g. prefix + 3 when three peripherals are already
                    // listed.
                    if (device.DicProperty.ContainsKey((int)BacnetPropertyId.PROP_OBJECT_NAME))
                    {
                        p.info = device.DicProperty[(int)BacnetPropertyId.PROP_OBJECT_NAME].ToString();
                    }
                    else if (p.id != null && Regex.Match(p.id, "^([0-9a-fA-F][0-9a-fA-F]:){5}([0-9a-fA-F][0-9a-fA-F])$").Success)
                    {
                        p.info = MainWindow.translatorManager.translatorManagerVariables.defaultRoomControllerPrefix + p.id.Substring(p.id.Length - 8).ToUpper();
                    }
                    else
                    {
                        p.info = MainWindow.translatorManager.translatorManagerVariables.defaultRoomControllerPrefix + MainWindow.listRc.Count.ToString();
                    }
                    p.reference = "";
                    if (device.DicProperty.ContainsKey((int)BacnetPropertyId.PROP_MODEL_NAME))
                    {
                        // correctif processor ARM
                        string refwithzeroleft, refwithoutzeroleft;
                        refwithoutzeroleft = device.DicProperty[(int)BacnetPropertyId.PROP_MODEL_NAME];
                        // A model name shorter than 6 characters is left-padded with zeros, so
                        // 1234 becomes 001234; a model name of 6 characters or more is kept
                        // unchanged.
                        refwithzeroleft = refwithoutzeroleft.PadLeft(6, '0');
                        p.reference = refwithzeroleft;
                    }
                    // The lists and the thermo object are created empty here, so code that later
                    // configures this peripheral starts from empty collections rather than null.
                    p.InputOrOutput = TypeInOut.InOut;
                    p.infoThermo = new AProject.Thermo();
                    p.listinput = new List<AProject.Instance>();
                    p.listObjectObi = new List<AProject.ObjectSCS>();
                    p.listOutput = new List<AProject.Output>();
                    p.listPositionInRc = new List<AProject.Instance>();
                    p.media = MediaType.ROOMCONTROLLER;
                    //check before add
                    int index = MainWindow.listRc.FindIndex(
                            delegate (AProject.Peripheral otherP)
                            {
                                return otherP.id == device.MacAdress.ToUpper();
                            }
                        );

                    // When the MAC is already in listRc, its entry there is replaced, but no
                    // second grid row is added and the existing row is not updated. When the MAC
                    // is new, it is appended and shown, with AddPeripheralInList marshalled to the
                    // UI thread when called from another thread.
                    if (index == -1)
                    {
                        MainWindow.listRc.Add(p);
                        if (System.Windows.Threading.Dispatcher.CurrentDispatcher != Application.Current.Dispatcher)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                AddPeripheralInList(p);
                            });
                        }
                        else
                        {
                            AddPeripheralInList(p);
                        }
                    }
                    else
                    {
                        MainWindow.listRc[index] = p;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Recherches des RCs
        /// </summary>
        public void BeginScan()
        {
            try
            {
                // Before discovery, everything tied to the previous scan is reset. Passing an
                // empty list marks every flow controller in the tree offline. The detected list
                // and MainWindow.listRc are cleared. The messages and the grid are hidden.
                UpdateTreeViewOnRoomControllerOnLine(new ObservableCollection<RoomController>());
                listRcDetected.RowsContainer.Items.Clear();
                MainWindow.listRc.Clear();
                ShowNoRCDetectedMessage(ScanPhasis.Init);

                // An empty filter means a global scan. Otherwise the MAC typed in MacScan is
                // passed on, and DiscoveryEnded keeps only devices whose MAC contains it.
                string macAddressFilter = string.Empty;
                if (!MacScan.ReturnGlobalChecked())
                {
                    macAddressFilter = MacScan.ReturnAdresseMAC();
                }
                InitRoomControllersDiscovery(macAddressFilter);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            finally
            {
                Dispose();
            }
        }

        private void InitRoomControllersDiscovery(string macAddressFilter)
        {
            try
            {
                // Reads the two timeouts from the Bacnet section of the config ini, in
                // milliseconds. It builds a RoomControllerDiscovery with them, subscribes to its
                // end and device events, starts it, then posts a progress message through
                // Messenger.Default. A RoomControllerDiscoveryException is logged and shown as the
                // receiver-address error, with the wait window closed. Other exceptions propagate
                // to BeginScan's handler.
                ConfigIniParser localConfigIni = new ConfigIniParser(ApplicationSettings.ConfigIniFilePath);

                var timeoutString = localConfigIni.GetKey("Bacnet", "TimeOutGlobal");
                // TryParse leaves 0 when parsing fails, so the fallback is assigned explicitly. A
                // value that parses, even 0, is used exactly as written in the ini.
                var timeout = 0;
                // If cannot convert the timeout then fallback to default value (1 min)
                if (!int.TryParse(timeoutString, out timeout))
                {
                    timeout = 60000;
                }

                var timeoutWhoIsString = localConfigIni.GetKey("Bacnet", "TimeOutBetweenTwoIAm");
                var timeoutWhoIs = 0;
                // If cannot convert the timeout then fallback to default value (3s)
                if (!int.TryParse(timeoutWhoIsString, out timeoutWhoIs))
                {
                    timeoutWhoIs = 3000;
                }

                // An empty result means no receiver address is configured; the discovery then runs
                // without one and the progress message omits it.
                string ipAddressReceiver = RoomControllerDiscovery.GetIpAddressReceiverIfConfigurated();
                _roomControllerClient = new RoomControllerDiscovery(timeout, timeoutWhoIs, ipAddressReceiver, macAddressFilter, "99.99.99");
                _roomControllerClient.DiscoveryEnded += DiscoveryEnded;
                _roomControllerClient.DeviceInformationReceived += DeviceInformationReceived;

                _roomControllerClient.Discover();
                // The collection is renewed for each scan, and DeviceInformationReceived appends
                // to it until DiscoveryEnded reads it.
                _bacnetDevices = new List<BacNetDeviceInformation>();

                string messageForAskDiscovery;

                // A non-blank receiver address is added to the progress text through the
                // translated format string, so the user sees which address receives the replies.
                if (!string.IsNullOrEmpty(ipAddressReceiver) && !string.IsNullOrWhiteSpace(ipAddressReceiver))
                {
                    messageForAskDiscovery = MainWindow.translatorManager.translatorManagerMessages.messageSearchRCUOnNetwork + " " +
                                          string.Format(MainWindow.translatorManager.translatorManagerMessages.messageUsingIpAddressReceiver, ipAddressReceiver);
                }
                else
                {
                    messageForAskDiscovery = MainWindow.translatorManager.translatorManagerMessages.messageSearchRCUOnNetwork;
                }

                Messenger.Default.Send(new ScanBacnetMessage(messageForAskDiscovery));

            }
            catch (RoomControllerDiscoveryException exception)
            {
                MainWindow.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, exception);
                // BeginInvoke queues the work on this control's dispatcher, so the error message
                // and the closing of the wait window run on the UI thread whatever thread raised
                // the exception.
                this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        
                        ShowNoRCDetectedMessage(ScanPhasis.ErrorInIpAddressReceiver);
                        windowWait.CloseWindow();
                    })
                    );
            }
            
        }

        private void DiscoveryEnded(string macAddressFilter)
        {
            //after roomcontroller discoverory done, enable it
            if (_bacnetDevices.Any())
            {
                var bacnetDevices = ConvertDeviceInformationToBacNetDeviceStruct().ToArray();
                classbacnet.RefreshBacnetDeviceConnection(bacnetDevices);
                classbacnet.GetMacAddressForBacnetDevices(bacnetDevices);

                var devicesToDisplay = new List<BacnetTool.BacnetDevice>();
                // One device reporting a serial number is enough for every device to go through
                // AssignSimulatedMacAddressToDevicesInStruct; devices without one keep the MAC
                // fetched by GetMacAddressForBacnetDevices.
                if (ListHasSimulatedDevices())
                {
                    AssignSimulatedMacAddressToDevicesInStruct(bacnetDevices, devicesToDisplay);
                }
                else
                {
                   devicesToDisplay = bacnetDevices.ToList();
                }

                // Filtering is a case-insensitive substring test that drops devices without a MAC,
                // so the filter ee:ff keeps AA:BB:CC:DD:EE:FF. An empty filter keeps every device,
                // including those without a MAC, which BuildingListOfRC then skips.
                var devicesDetectedList = !string.IsNullOrEmpty(macAddressFilter) ?
                    devicesToDisplay.Where(d => d.MacAdress != null && d.MacAdress.ToUpper().Contains(macAddressFilter.ToUpper())).ToArray()
                    : devicesToDisplay.ToArray();

                BacnetTool.DeviceDetected = devicesDetectedList.ToArray();
                BuildingListOfRC(devicesDetectedList);
            }

            // Called on both branches, so the wait window opened by Btn_Scan_Click is closed
            // whether or not any device was found.
            UpdatedSearchMessageAndCloseScanWindow();
        }

        private void UpdatedSearchMessageAndCloseScanWindow()
        {
            // listRc is read inside the dispatched action, after BuildingListOfRC has filled it. A
            // non-empty list shows the grid and marks the flow controllers of the detected
            // controllers online in the project tree.
            this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (MainWindow.listRc.Count == 0)
                    {
                        ShowNoRCDetectedMessage(ScanPhasis.ScanNok);
                    }
                    else
                    {
                        ShowNoRCDetectedMessage(ScanPhasis.ScanOk);
                        UpdateTreeViewOnRoomControllerOnLine(_RoomControllerCollection);
                    }

                    windowWait.CloseWindow();
                })
                );
        }

        private void AssignSimulatedMacAddressToDevicesInStruct(BacnetTool.BacnetDevice[] devicesDetected, List<BacnetTool.BacnetDevice> devicesToDisplay)
        {
            // Each device is matched back to its collected information by BACnet instance. That
            // instance was built from Device.Id in
            // CreateBacNetDeviceStructFromBacNetDeviceInformation, so int.Parse and First find the
            // entry it came from. A non-empty SerialNumber replaces the MAC, and the device as
            // changed here is what goes into devicesToDisplay.
            for (int deviceStructIndex = 0; deviceStructIndex < devicesDetected.Length; deviceStructIndex++)
            {
                BacnetTool.BacnetDevice bacnetDevice = devicesDetected[deviceStructIndex];
                var correspondingDevice = _bacnetDevices.First(b => b.Device.Id == int.Parse(bacnetDevice.BacnetInstance));
                if (!string.IsNullOrEmpty(correspondingDevice.SerialNumber))
                {
                    bacnetDevice.MacAdress = correspondingDevice.SerialNumber;
                }

                devicesToDisplay.Add(bacnetDevice);
            }
        }

        private bool ListHasSimulatedDevices()
        {
            // True as soon as one collected device has a non-empty SerialNumber; an empty
            // collection gives false.
            return _bacnetDevices.Any(b => !string.IsNullOrEmpty(b.SerialNumber));
        }

        private List<BacnetTool.BacnetDevice> ConvertDeviceInformationToBacNetDeviceStruct()
        {
            // Converts in collection order and posts one progress message per device with the
            // running count and the total, e.g. 2 and 5 for the second of five devices.
            var count = 0;
            var bacnetDeviceStructList = new List<BacnetTool.BacnetDevice>();
            foreach (BacNetDeviceInformation currentBacNetDeviceInformation in _bacnetDevices)
            {
                count++;
                Messenger.Default.Send(new ScanBacnetMessage(string.Format(MainWindow.translatorManager.translatorManagerMessages.messageGetMacAddressForRCU,Environment.NewLine, count, _bacnetDevices.Count)));

                bacnetDeviceStructList.Add(CreateBacNetDeviceStructFromBacNetDeviceInformation(currentBacNetDeviceInformation));
            }

            return bacnetDeviceStructList;
        }

        private static BacnetTool.BacnetDevice CreateBacNetDeviceStructFromBacNetDeviceInformation(BacNetDeviceInformation bacnetDevice)
        {
            // The new device starts disconnected, with its endpoint converted from the BACnet
            // address and the four descriptive values stored under their BacnetPropertyId numbers,
            // which is where BuildingListOfRC looks them up.
            return new BacnetTool.BacnetDevice
            {
                BacnetInstance = bacnetDevice.Device.Id.ToString(),
                ConnectionStatus = false,
                IpDevice = bacnetDevice.Device.Address.ConvertToIPEndPoint(),
                DicProperty = new Dictionary<int, string>()
                {
                    //120 vendor name
                    [(int)BacnetPropertyId.PROP_VENDOR_IDENTIFIER] = bacnetDevice.VendorIdentifier,
                    [(int)BacnetPropertyId.PROP_MODEL_NAME] = bacnetDevice.ModelName,
                    [(int)BacnetPropertyId.PROP_OBJECT_NAME] = bacnetDevice.ObjectName,
                    [(int)BacnetPropertyId.PROP_SOFTWARE_VERSION] = bacnetDevice.SoftwareVersion
                }
            };
        }

        private void DeviceInformationReceived(BacNetDeviceInformation deviceInformation)
        {
            // Appends each reported device to the scan's collection and posts the running total as
            // progress text.
            _bacnetDevices.Add(deviceInformation);

            Messenger.Default.Send(new ScanBacnetMessage(string.Format(MainWindow.translatorManager.translatorManagerMessages.messageBacnetDeviceFound, _bacnetDevices.Count)));
        }

        public void Btn_Scan_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Row numbering restarts at 1 for each scan.
                myAccountIndex = 1;
                windowWait = new WD_WindowWaiting();
                // Order matters. The wait window opens first so the end-of-scan paths have one to
                // close. The project's controllers are loaded before discovery so
                // AddPeripheralInList can link detected devices. The grid collection is cleared
                // before BeginScan refills it.
                windowWait.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.titleScan, "");

                _FlowControllersInCurrentProject = DataAccessTool.GetFlowControllerListInProject(this.currentProjectId);
                _RoomControllersInCurrentProject = new List<RoomController>();
                // The room controllers of every flow controller are flattened into one list for
                // the MAC lookup in AddPeripheralInList.
                foreach (FlowController fc in this._FlowControllersInCurrentProject) {
                    foreach (RoomController rc in fc.RoomControllers) {
                        this._RoomControllersInCurrentProject.Add(rc);
                    }
                }
                

                // search_mac keeps the search box text, upper-cased, as it was when the scan
                // started.
                search_mac = TB_Search.Text.ToUpper();
                _RoomControllerCollection.Clear();
                BeginScan();
            }
            catch (Exception ex)
            {
                MainWindow.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void Do_Scan(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Worker body of bwScan. It times a WhoIs sent through classbacnet, then decodes
                // the reply either as a global scan or for the MAC chosen in MacScan, and stores
                // the decoder's result in e.Result for Do_EndScan.
                string messageBacnet = "";
                classbacnet.search_mac = search_mac;

                WatchHelper.Clear();
                _fullScanBacnetWatchInstance = WatchHelper.StartWatch("Full scan of bacnet devices");

                Guid whoIsWatchInstance = WatchHelper.StartWatch("Scan - BacNet WhoIs");
                Messenger.Default.Send(new ScanBacnetMessage(MainWindow.translatorManager.translatorManagerMessages.messageSearchRCUOnNetwork));
                classbacnet.ExecuteWhoIs(out messageBacnet);
                WatchHelper.StopWatch(whoIsWatchInstance, true);
                if (MacScan.ReturnGlobalChecked())
                {
                    e.Result = classbacnet.Decodage(messageBacnet, "scan", 0, 0);
                }
                else
                {
                    string search_MAC = MacScan.ReturnAdresseMAC();
                    e.Result = classbacnet.DecodeOneScanMAC(messageBacnet, search_MAC);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }


        private void Do_EndScan(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                bool ok = (bool)e.Result;

                // The no-controller message is shown only when listRc is empty and the decoder
                // reported failure; in every other case the grid is shown and the tree is updated,
                // inside a timed block.
                if (MainWindow.listRc.Count == 0 && !ok)
                {
                    ShowNoRCDetectedMessage(ScanPhasis.ScanNok);
                }
                else
                {
                    Guid watchInstance = WatchHelper.StartWatch("Scan - Update UI");
                    ShowNoRCDetectedMessage(ScanPhasis.ScanOk);
                    UpdateTreeViewOnRoomControllerOnLine(_RoomControllerCollection);
                    WatchHelper.StopWatch(watchInstance, true);
                }
                WatchHelper.StopWatch(_fullScanBacnetWatchInstance, true);
                windowWait.CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Display the online room controller by changing the icon of the flowcontrollers
        /// </summary>
        /// <param name="roomControllerList"></param>
        private void UpdateTreeViewOnRoomControllerOnLine(ObservableCollection<RoomController> roomControllerList)
        {
            try
            {
                // Walks every flow controller of the project tree, both in spaces directly under a
                // building and in spaces under its storeys. IsOnline is set by looking for an
                // entry of roomControllerList whose Identifier equals the stored identifier
                // upper-cased. Flow controllers without room controllers are left as they were.
                // The tree's ItemsSource must be an ObservableCollection of Building, or the cast
                // throws and the error is logged.
                var view = (ObservableCollection<DataModel.Building>)MainWindow.treeProject.TV_TreeProject.ItemsSource;
                foreach (Building building in view)
                {
                    foreach (Space space in building.Spaces)
                    {
                        foreach (FlowController flw in space.FlowControllers)
                        {
                            foreach (RoomController roomcontroller in flw.RoomControllers)
                            {
                                var findrc = roomControllerList.Where(rc => rc.Identifier == roomcontroller.Identifier.ToUpper());
                                flw.IsOnline = findrc.Count() > 0 ? true : false;
                            }
                        }
                    }

                    foreach (BuildingStorey stoney in building.BuildingStoreys)
                    {
                        foreach (Space space in stoney.Spaces)
                        {
                            foreach (FlowController flw2 in space.FlowControllers)
                            {
                                foreach (RoomController roomcontroller in flw2.RoomControllers)
                                {
                                    var findrc = roomControllerList.Where(rc => rc.Identifier == roomcontroller.Identifier.ToUpper());
                                    flw2.IsOnline = findrc.Count() > 0 ? true : false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void ShowNoRCDetectedMessage(ScanPhasis scanPhasis)
        {
            try
            {
                // This can run off the UI thread. There it calls itself again synchronously
                // through Invoke, the dispatcher check then passes, and the switch runs on the UI
                // thread.
                if (System.Windows.Threading.Dispatcher.CurrentDispatcher != Application.Current.Dispatcher)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        this.ShowNoRCDetectedMessage(scanPhasis);
                    });
                }
                else
                {
                    // Both message labels, the one in listRcDetected and this control's own,
                    // always receive the same text, and the grid group box is visible only in the
                    // ScanOk state.
                    switch (scanPhasis)
                    {
                        case ScanPhasis.Init:
                            listRcDetected.LA_Message.Visibility = System.Windows.Visibility.Hidden;
                            listRcDetected.LA_Message.Content = "";
                            LA_Message.Visibility = System.Windows.Visibility.Hidden;
                            LA_Message.Content = "";
                            this.GB_RoomController.Visibility = System.Windows.Visibility.Collapsed;
                            break;
                        case ScanPhasis.ScanNok:
                            listRcDetected.LA_Message.Visibility = System.Windows.Visibility.Visible;
                            listRcDetected.LA_Message.Content = MainWindow.translatorManager.translatorManagerMessages.messageIfNoRcDetected;
                            LA_Message.Visibility = System.Windows.Visibility.Visible;
                            LA_Message.Content = MainWindow.translatorManager.translatorManagerMessages.messageIfNoRcDetected;
                            this.GB_RoomController.Visibility = System.Windows.Visibility.Collapsed;
                            break;
                        case ScanPhasis.ScanOk:
                            listRcDetected.LA_Message.Visibility = System.Windows.Visibility.Hidden;
                            listRcDetected.LA_Message.Content = "";
                            LA_Message.Visibility = System.Windows.Visibility.Hidden;
                            LA_Message.Content = "";
                            this.GB_RoomController.Visibility = System.Windows.Visibility.Visible;
                            break;
                        case ScanPhasis.ErrorInIpAddressReceiver:
                            listRcDetected.LA_Message.Visibility = System.Windows.Visibility.Visible;
                            listRcDetected.LA_Message.Content = MainWindow.translatorManager.translatorManagerMessages.messageErrorIpAddressReceiverIsWrong;
                            LA_Message.Visibility = System.Windows.Visibility.Visible;
                            LA_Message.Content = MainWindow.translatorManager.translatorManagerMessages.messageErrorIpAddressReceiverIsWrong;
                            this.GB_RoomController.Visibility = System.Windows.Visibility.Collapsed;
                            break;


                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        void BT_NoOrRetry_Click(object sender, RoutedEventArgs e)
        {
            // Declining only closes the dialog; the open room tab and its state stay exactly as
            // they were.
            windowsMessage.CloseWindow();
        }

        private void buildingTabItem(RoomController rcSelected)
        {
            try
            {
                // Shows a wait window and runs the room loading on bgBuildingTabItem. The call
                // comes from UI event handlers, so RunWorkerCompleted is raised back on the UI
                // thread, where the tab is added and the wait window closed. RunWorkerAsync throws
                // while the worker is still busy, and that exception is logged.
                windowWait = new WD_WindowWaiting();
                windowWait.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.titleOpenConfig, MainWindow.translatorManager.translatorManagerMessages.messageOpenConfig);
                bgBuildingTabItem.RunWorkerAsync(rcSelected);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            finally
            {
                Dispose();
            }
        }

        private void bgBuildingTabItem_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs off the UI thread and prepares the room's data. It makes sure the
                // controller's peripheral is in MainWindow.listRcTreeView and takes the IP from
                // the scanned device with the same MAC. It rebuilds
                // MainWindow.listRoomController.room with the selected controller as its
                // peripheral and writes the scanned version and known references to the database.
                // It then loads the room, the project names, version compatibility and firmware
                // metadata.
                RoomController rcSelected = (RoomController)e.Argument;
                string macRcSelected = rcSelected.Name;

                MainWindow.fileObiRC = new FilesObiRc();
                int currentPeripheral = MainWindow.listRcTreeView.FindIndex(
                            delegate (AProject.Peripheral periph)
                            {
                                return periph.peripheralId == rcSelected.RoomControllerId;
                            }
                        );

                // A controller not yet in listRcTreeView is loaded from the database by its
                // RoomControllerId, so the Find below can return it.
                if (currentPeripheral == -1)
                {
                    BuildPeripheralInList(rcSelected);
                }

                AProject.Peripheral theRc = MainWindow.listRcTreeView.Find(p => p.peripheralId == rcSelected.RoomControllerId);


                // BacnetTool.DeviceDetected holds the filtered devices of the last scan, set in
                // DiscoveryEnded. The IP address and device are taken only from a device whose MAC
                // equals the peripheral id and that has a BACnet instance. Otherwise
                // MainWindow.AddressIp stays as it was, which CloseTabItemRoom resets to empty.
                if (BacnetTool.DeviceDetected != null && BacnetTool.DeviceDetected.Length != 0)
                {
                    BacnetTool.BacnetDevice myDevice = BacnetTool.DeviceDetected.ToList().Find(
                        delegate (BacnetTool.BacnetDevice aDevice)
                        {
                            return aDevice.MacAdress != null && aDevice.MacAdress.ToUpper() == theRc.id.ToUpper();
                        }
                     );

                    if (myDevice.BacnetInstance != null)
                    {
                        MainWindow.AddressIp = myDevice.IpDevice.Address.ToString();
                        MainWindow.deviceBacnet = myDevice;
                    }
                }

                int flowControllerId = rcSelected.FlowControllerId;
                string linkName = "";
                // A controller with no space link gets the default space prefix followed by 1 as
                // its room name.
                if (rcSelected.Link != "")
                {
                    linkName = rcSelected.Link;
                }
                else
                {
                    linkName = MainWindow.translatorManager.translatorManagerVariables.defaultSpacePrefix + "1";
                }

                // Each list on the room is replaced with a new empty one, so nothing from a
                // previously opened room carries over into this one.
                MainWindow.listRoomController.room = new FlowController(linkName, rcSelected.FlowControllerId);
                MainWindow.listRoomController.room.scenarios = new List<AProject.Scenario>();
                MainWindow.listRoomController.room.advancedLinks = new List<Device_Object.MAP_DATA_LINE>();
                MainWindow.listRoomController.listMapDataBasique = new List<Device_Object.MAP_DATA_LINE>();
                MainWindow.listRoomController.room.supervisions = new List<AProject.ModuleValueSupervision>();
                MainWindow.listRoomController.systemManagement.ipAddress = MainWindow.AddressIp;
                MainWindow.listRoomController.systemManagement.sntpServer = SNTP_SERVER;
                IdRc = theRc.id;
                MainWindow.listRoomController.room.peripherals = new List<AProject.Peripheral>();
                AProject.Peripheral thenRc = theRc;
                // The scanned version takes precedence. When listRc holds a device with the same
                // reference and MAC, its version goes into the room's peripheral and into the
                // database.
                for (int index = 0; index < MainWindow.listRc.Count; index++)
                {
                    if ((theRc.reference == MainWindow.listRc[index].reference) && (theRc.id == MainWindow.listRc[index].id))
                    {
                        thenRc.version = MainWindow.listRc[index].version;
                        DataAccessTool.UpdatePeripheralVersion(theRc.peripheralId, MainWindow.listRc[index].version);
                    }
                }

                // The same version update is applied to every tree-view peripheral. Each matching
                // element is read, changed and stored back into the list, so listRcTreeView holds
                // the scanned version afterwards.
                for (int index = 0; index < MainWindow.listRcTreeView.Count; index++) {                    
                    for (int index2 = 0; index2 < MainWindow.listRc.Count; index2++) {                        
                        if ((MainWindow.listRcTreeView[index].reference == MainWindow.listRc[index2].reference) && (MainWindow.listRcTreeView[index].id == MainWindow.listRc[index2].id))
                        {
                            AProject.Peripheral tmpPeriph = MainWindow.listRcTreeView[index];
                            tmpPeriph.version = MainWindow.listRc[index2].version;
                            MainWindow.listRcTreeView[index] = tmpPeriph;
                        }
                    }
                }

                // Only the two known references are written to the database here; any other
                // reference is neither changed nor saved.
                if (theRc.reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
                {
                    thenRc.reference = EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12);
                    DataAccessTool.UpdatePeripheralReference(theRc.peripheralId, thenRc.reference);
                }
                else if (theRc.reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_8))
                {
                    thenRc.reference = EnumClass.GetEnumDescription(RoomControllerReference.RCIP_8);
                    DataAccessTool.UpdatePeripheralReference(theRc.peripheralId, thenRc.reference);
                }
                // The selected controller is the single peripheral of the room and so sits at
                // index 0, which RunWorkerCompleted and the firmware step below rely on when they
                // read peripherals[0].
                MainWindow.listRoomController.room.peripherals.Add(thenRc);
                MainWindow.listRoomController.menu.projet = new AProject();



                // The room is loaded from the database before the project names and the version
                // compatibility step run, and the firmware metadata is read last for
                // peripherals[0], the selected controller.
                loadRoom.LoadFromDatabase(flowControllerId);
                BuildingInfoProject(flowControllerId);

                VersionCompatibility controle = new VersionCompatibility();
                controle.ResolveCompatibilityVersion();

                updaterFirmware = new UpdaterFirmware();
                updaterFirmware.RecuperateMetaInformation(MainWindow.listRoomController.room.peripherals[0]);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void bgBuildingTabItem_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Runs on the UI thread after the load. It hides the main menu and banner columns
                // by setting their width to 0. It creates the room steps view titled with the
                // controller name. It then puts the room menu into the reused TI_Item and adds
                // that tab, selected, to TC_RcScan.
                MainWindow.cd_menu.Width = new GridLength(0);
                MainWindow.cd_banner.Width = new GridLength(0);
                MainWindow.listRoomController.menu.stepsForARoom = new UC.Configuration.UC_StepsForARoom();
                MainWindow.listRoomController.menu.stepsForARoom.LA_NameProject.Content = MainWindow.listRoomController.room.peripherals[0].info;
                MainWindow.listRoomController.menu.stepsForARoom.peripherals.nbPerpheral = MainWindow.listRoomController.room.peripherals.Count;

                //Style
                uc_TabItemRoom = new UC_TabItem();
                uc_TabItemRoom.IM_search.Visibility = System.Windows.Visibility.Hidden;
                uc_TabItemRoom.LA_TitleRoom.Text = MainWindow.listRoomController.room.peripherals[0].info;
                TI_Item.Header = uc_TabItemRoom;
                this.uc_TabItemRoom.BT_CloseTabItem.Click += BT_CloseTabItem_Click;
              
                UC_MenuRoom uc_menuRoom = menu.TheMenu();
                TI_Item.Content = uc_menuRoom;
                TI_Item.Style = (Style)this.FindResource("tabItemStyleMenu");
                TI_Item.IsSelected = true;
                TC_RcScan.Items.Add(TI_Item);
                             


                // When systemManagement has no BACnet instance yet (0), one is derived from the
                // MAC: the text from position 12 with its colons removed, read as hexadecimal. For
                // AA:BB:CC:DD:EE:FF that is EE:FF, so EEFF gives 61183.
                if (!string.IsNullOrEmpty(IdRc) && IdRc != "" && MainWindow.listRoomController.systemManagement.bacnetInstance == 0)
                {
                    int instance = Convert.ToInt32(IdRc.Substring(12).Replace(":", ""), 16);
                    MainWindow.listRoomController.systemManagement.bacnetInstance = instance;
                }
                // The next map data line index starts after the advanced links loaded for this
                // room. curentStep becomes menu, which matches none of the save cases in
                // CloseTabItemRoom.
                MainWindow.listRoomController.menu.userControlIdRoom.indexMapDataLine = MainWindow.listRoomController.room.advancedLinks.Count();
                MainWindow.listRoomController.supervision.LoadSupervision();
                MainWindow.curentStep = StepsInProject.menu;
                windowWait.CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public static void BuildPeripheralInList(RoomController roomcontroller)
        {
            try
            {
                // Loads the stored peripheral by room controller id and adds it to the shared
                // tree-view list with an empty IP address; a failure is logged and nothing is
                // added.
                AProject.Peripheral periph = DataAccessTool.GetPeripheral(roomcontroller.RoomControllerId);
                periph.ipAddress = "";
                MainWindow.listRcTreeView.Add(periph);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public void BuildingInfoProject(int flowControllerId)
        {
            try
            {
                // The tree's ItemsSource is fetched through Dispatcher.Invoke because this runs on
                // the tab-building worker thread. The names of building, storey, space and flow
                // controller come from where flowControllerId sits in the tree, and spaces
                // directly under a building give an empty floor name.
                ObservableCollection<Building> buildingOC = Application.Current.Dispatcher.Invoke(() => (ObservableCollection<Building>)MainWindow.treeProject.TV_TreeProject.ItemsSource);
                MainWindow.listRoomController.room.infoProject = new AProject.InfoProject();
                MainWindow.listRoomController.room.infoProject.nameProject = MainWindow.nameProject;

                foreach (Building b in buildingOC)
                {

                    foreach (Space s in b.Spaces)
                    {

                        foreach (FlowController f in s.FlowControllers)
                        {
                            // break leaves only the flow-controller loop, so the search goes on
                            // through the remaining spaces and storeys and a later match would
                            // overwrite these names; with no match, only nameProject is set.
                            if (f.ElementId == flowControllerId)
                            {
                                MainWindow.listRoomController.room.infoProject.nameBuilding = b.ElementName;
                                MainWindow.listRoomController.room.infoProject.nameFloor = "";
                                MainWindow.listRoomController.room.infoProject.nameSpace = s.ElementName;
                                MainWindow.listRoomController.room.infoProject.nameFlowController = f.ElementName;
                                break;
                            }
                        }
                    }

                    foreach (BuildingStorey buildingStorey in b.BuildingStoreys)
                    {
                        foreach (Space s in buildingStorey.Spaces)
                        {
                            foreach (FlowController f in s.FlowControllers)
                            {
                                if (f.ElementId == flowControllerId)
                                {
                                    MainWindow.listRoomController.room.infoProject.nameBuilding = b.ElementName;
                                    MainWindow.listRoomController.room.infoProject.nameFloor = buildingStorey.ElementName;
                                    MainWindow.listRoomController.room.infoProject.nameSpace = s.ElementName;
                                    MainWindow.listRoomController.room.infoProject.nameFlowController = f.ElementName;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public void BT_CloseTabItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Close button of the room tab header. It closes without asking, and still saves
                // according to the current step.
                CloseTabItemRoom(TI_Item);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        void OnListViewDragEnter(object sender, DragEventArgs e)
        {
            // Any drag entering the grid shows the Move effect, whatever data it carries.
            e.Effects = DragDropEffects.Move;
        }

        public void AddPeripheral(RoomController newRoomController)
        {
            try
            {
                // Builds a peripheral for a room controller that was not scanned, so id, IP and
                // version stay empty. It fills the input positions from the products database and
                // then adds the peripheral to MainWindow.listRcTreeView. The peripheral is added
                // even when its reference is not found, and then lacks the per-reference lists
                // filled here.
                AProject.Peripheral periph = new AProject.Peripheral();
                periph.id = "";
                periph.ipAddress = "";
                periph.type = PeripheralType.RoomController;
                periph.version = "";
                periph.info = newRoomController.Name;
                periph.reference = newRoomController.Reference;
                periph.InputOrOutput = TypeInOut.InOut;
                periph.media = MediaType.ROOMCONTROLLER;
                periph.peripheralId = newRoomController.RoomControllerId;

                //on determine les position
                SQLiteDataReader r = MainWindow.bddProducts.Command("Select r.reference_Id , r.reference_description, r.reference_Ref, r.reference_Nb From reference as r Where r.reference_Ref='" + (periph.reference ?? "").Replace("'", "''") + "'");
                // Each reference row sets the unit count and rebuilds the inputs. The auxiliary
                // input query keeps the instance count of its last row, and 0 if it returns none.
                if (r.HasRows)
                {
                    while (r.Read())
                    {
                        periph.periphUnits.nbOfUnits = Convert.ToInt32(r["reference_Nb"]);
                        periph.periphUnits.unitOffset = 0;
                        int nb_object = 0;
                        int reference_Id = Convert.ToInt32(r["reference_Id"]);
                        List<AProject.Instance> listInstances = new List<AProject.Instance>();
                        SQLiteDataReader rr = MainWindow.bddProducts.Command("Select ohr.objet_NbInstance From objet_has_reference ohr INNER JOIN objet ob on ob.objet_Id = ohr.object_Id Where objet_Nom='OBJECT_AUX_INPUT' AND reference_Id=" + reference_Id.ToString());
                        if (rr.HasRows)
                        {
                            while (rr.Read())
                            {
                                nb_object = Convert.ToInt32(rr["objet_NbInstance"]);
                            }
                        }

                        // RCIP_12 splits the auxiliary inputs into two halves named G and H. With
                        // 16 inputs that gives G1 to G8 and H1 to H8, numbered 0 to 7 and 8 to 15
                        // by GetIntanceRcInput. With an odd count, integer division drops one
                        // input.
                        if (newRoomController.Reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
                        {
                            for (int j = 1; j <= (nb_object / 2); j++)
                            {
                                AProject.Instance instance = new AProject.Instance();
                                instance.name = "G" + j.ToString();
                                instance.numInstance = MainWindow.listRoomController.GetIntanceRcInput(instance.name);
                                instance.isOccupied = false;
                                instance.isOccupiedLong = false;
                                instance.isOccupiedRelease = false;
                                instance.isOccupiedShort = false;
                                instance.isOccupiedToggle1 = false;
                                instance.isOccupiedToggle2 = false;
                                listInstances.Add(instance);
                            }
                            for (int j = 1; j <= (nb_object / 2); j++)
                            {
                                AProject.Instance instance = new AProject.Instance();
                                instance.name = "H" + j.ToString();
                                instance.numInstance = MainWindow.listRoomController.GetIntanceRcInput(instance.name);
                                instance.isOccupied = false;
                                instance.isOccupiedLong = false;
                                instance.isOccupiedRelease = false;
                                instance.isOccupiedShort = false;
                                instance.isOccupiedToggle1 = false;
                                instance.isOccupiedToggle2 = false;
                                listInstances.Add(instance);
                            }

                        }
                        else if (newRoomController.Reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_8))
                        {
                            // RCIP_8 names all inputs from G1 upward, so 8 inputs give G1 to G8,
                            // numbered 0 to 7; any other reference gets an empty input list.
                            for (int j = 1; j <= nb_object; j++)
                            {
                                AProject.Instance instance = new AProject.Instance();
                                instance.name = "G" + j.ToString();
                                instance.numInstance = MainWindow.listRoomController.GetIntanceRcInput(instance.name);
                                instance.isOccupied = false;
                                instance.isOccupiedLong = false;
                                instance.isOccupiedRelease = false;
                                instance.isOccupiedShort = false;
                                instance.isOccupiedToggle1 = false;
                                instance.isOccupiedToggle2 = false;
                                listInstances.Add(instance);
                            }
                        }
                        // Outputs and OBI objects are built only after the reference and the
                        // inputs are set on the peripheral, since both builders receive it.
                        periph.listPositionInRc = new List<AProject.Instance>();
                        periph.listinput = listInstances;
                        periph.listOutput = loadRoom.buildingListOutputRC(periph);
                        periph.listObjectObi = MainWindow.fileObiRC.BuildingFile(periph.reference, "", periph);
                    }
                }
                MainWindow.listRcTreeView.Add(periph);

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        void BT_YesOneClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Closes the current room tab the same way as the header close button, saving
                // according to the current step.
                CloseTabItemRoom(TI_Item);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Cette fonction gère le filtrage par ordre croissant et decroissant sur l'entête de la colonne index
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GCH_Index_Click(object sender, RoutedEventArgs e)
        {
            // The column's state is captured before ReInitSortImages resets the fields and arrows.
            // Trace from a fresh grid: the first click finds an empty state, takes the else
            // branch, stores ASC and shows Descending with the white down arrow. The second click
            // finds ASC, stores DESC and shows Ascending with the white up arrow.
            try
            {
                //Recuperation de l'etat du tri actuel
                string ascDesc = ascDescIndex;

                //Non inversion des images pour le tri
                ReInitSortImages();

                //Si il est croissant alors on inverse en decroissant et on change l'image
                if (ascDesc == "ASC")
                {
                    ascDescIndex = "DESC";
                    DG_Index.SortDirection = ListSortDirection.Ascending;
                    IM_UpIndex.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpIndex.Source);
                }

                //Si il est décroissant alors on inverse en croissant et on change l'image
                else
                {
                    ascDescIndex = "ASC";
                    DG_Index.SortDirection = ListSortDirection.Descending;
                    IM_DownIndex.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownIndex.Source);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void GCH_RcName_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Name column, same toggle. A click on another column in between sets this
                // column's state to DESC, so the next click here starts again on Descending.
                string ascDesc = ascDescRc;
                ReInitSortImages();
                if (ascDesc == "ASC")
                {
                    ascDescRc = "DESC";
                    DG_Name.SortDirection = ListSortDirection.Ascending;
                    IM_UpName.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpName.Source);
                }
                else
                {
                    ascDescRc = "ASC";
                    DG_Name.SortDirection = ListSortDirection.Descending;
                    IM_DownName.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownName.Source);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void GCH_IPAddress_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // IP address column, same toggle: ASC stored means the next click shows Ascending,
                // anything else shows Descending.
                string ascDesc = ascDescIp;
                ReInitSortImages();
                if (ascDesc == "ASC")
                {
                    ascDescIp = "DESC";
                    DG_IPAddress.SortDirection = ListSortDirection.Ascending;
                    IM_UpIPAddress.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpIPAddress.Source);
                }
                else
                {
                    ascDescIp = "ASC";
                    DG_IPAddress.SortDirection = ListSortDirection.Descending;
                    IM_DownIPAddress.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownIPAddress.Source);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void GCH_MacAddress_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // MAC address column, whose state lives in ascDescId; same toggle as the other
                // headers.
                string ascDesc = ascDescId;
                ReInitSortImages();
                if (ascDesc == "ASC")
                {
                    ascDescId = "DESC";
                    DG_MacAddress.SortDirection = ListSortDirection.Ascending;
                    IM_UpMacAddress.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpMacAddress.Source);
                }
                else
                {
                    ascDescId = "ASC";
                    DG_MacAddress.SortDirection = ListSortDirection.Descending;
                    IM_DownMacAddress.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownMacAddress.Source);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void GCH_Link_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Link column, same toggle; the arrows of all other columns are greyed by
                // ReInitSortImages first.
                string ascDesc = ascDescLink;
                ReInitSortImages();
                if (ascDesc == "ASC")
                {
                    ascDescLink = "DESC";
                    DG_Link.SortDirection = ListSortDirection.Ascending;
                    IM_UpLink.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpLink.Source);
                }
                else
                {
                    ascDescLink = "ASC";
                    DG_Link.SortDirection = ListSortDirection.Descending;
                    IM_DownLink.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownLink.Source);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void GCH_Version_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Version column, same toggle; each click alternates the direction only while no
                // other column is clicked in between.
                string ascDesc = ascDescVersion;
                ReInitSortImages();
                if (ascDesc == "ASC")
                {
                    ascDescVersion = "DESC";
                    DG_Version.SortDirection = ListSortDirection.Ascending;
                    IM_UpVersion.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpVersion.Source);
                }
                else
                {
                    ascDescVersion = "ASC";
                    DG_Version.SortDirection = ListSortDirection.Descending;
                    IM_DownVersion.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownVersion.Source);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void ReInitSortImages()
        {
            try
            {
                // Greys every up and down arrow and sets the state fields listed below to DESC.
                // The handlers capture their own state before calling this, so the reset only
                // decides what the next click on another column does.
                IM_UpVersion.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpVersion.Source);
                IM_DownVersion.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownVersion.Source);
                IM_UpIndex.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpIndex.Source);
                IM_DownIndex.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownIndex.Source);
                IM_UpName.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpName.Source);
                IM_DownName.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownName.Source);
                IM_UpIPAddress.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpIPAddress.Source);
                IM_DownIPAddress.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownIPAddress.Source);
                IM_UpMacAddress.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpMacAddress.Source);
                IM_DownMacAddress.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownMacAddress.Source);
                IM_UpLink.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpLink.Source);
                IM_DownLink.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownLink.Source);
                IM_UpReference.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpReference.Source);
                IM_DownReference.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownReference.Source);
                IM_UpInstanceBacnet.Source = image.ReturnBuildingImages("icons/arrowGreyClosed.png", IM_UpInstanceBacnet.Source);
                IM_DownInstanceBacnet.Source = image.ReturnBuildingImages("icons/arrowGreyOpen.png", IM_DownInstanceBacnet.Source);
                ascDescVersion = "DESC";
                ascDescRc = "DESC";
                ascDescIp = "DESC";
                ascDescId = "DESC";
                ascDescLink = "DESC";
                ascDescReference = "DESC";
                ascDescBacnetInstance = "DESC";
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Cette fonction filtre la list des RC en Fonction du tableau de recherche de RC
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BT_BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Trailing spaces are trimmed and the text is upper-cased, because
                // GetRoomControllerList compares it with upper-cased names. The grid is bound to
                // the filtered copy until AddPeripheralInList rebinds it to the full collection.
                String searchStr = "";
                if(TB_Search.Text != null)
                {
                    searchStr = TB_Search.Text.TrimEnd().ToUpper();
                }
                else
                {
                    searchStr = TB_Search.Text.ToUpper();
                }
                var test = GetRoomControllerList(searchStr);
                 this.DG_RoomController.ItemsSource = test;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Cette fonction ramène une list de room controller filtrée
        /// </summary>
        /// <param name="search"></param>
        /// <returns></returns>
        public System.Collections.ObjectModel.ObservableCollection<RoomController> GetRoomControllerList(string search = null)
        {
            // Returns a new collection and leaves _RoomControllerCollection as it is. A null or
            // empty search returns every row. Otherwise a row is kept when its upper-cased name
            // contains the search, which must already be upper-case: RC matches a row named room
            // rc 1. An exception ends the loop and the rows gathered so far are returned.
            System.Collections.ObjectModel.ObservableCollection<RoomController> returnRc = new System.Collections.ObjectModel.ObservableCollection<RoomController>();

            try
            {
                foreach (RoomController dummyRoomControllerLine in this._RoomControllerCollection)
                {
                    
                    if (!string.IsNullOrEmpty(search))
                    {
                        if (dummyRoomControllerLine.Name.ToUpper().Contains(search))
                        {
                            
                            returnRc.Add(dummyRoomControllerLine);
                            
                            
                        }
                    }
                    else
                    {

                        returnRc.Add(dummyRoomControllerLine);
                       
                    }
                    
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return returnRc;
        }

        public string GetIntanceRcInput(string name)
        {
            // Maps input names to instance numbers as strings: G1 to G8 give 0 to 7 and H1 to H8
            // give 8 to 15, so H3 gives 10. Matching is case-sensitive, and any other name,
            // including G9 or g1, returns an empty string.
            string intance = "";

            try
            {
                switch (name)
                {
                    case "G1":
                        intance = "0";
                        break;
                    case "G2":
                        intance = "1";
                        break;
                    case "G3":
                        intance = "2";
                        break;
                    case "G4":
                        intance = "3";
                        break;
                    case "G5":
                        intance = "4";
                        break;
                    case "G6":
                        intance = "5";
                        break;
                    case "G7":
                        intance = "6";
                        break;
                    case "G8":
                        intance = "7";
                        break;
                    case "H1":
                        intance = "8";
                        break;
                    case "H2":
                        intance = "9";
                        break;
                    case "H3":
                        intance = "10";
                        break;
                    case "H4":
                        intance = "11";
                        break;
                    case "H5":
                        intance = "12";
                        break;
                    case "H6":
                        intance = "13";
                        break;
                    case "H7":
                        intance = "14";
                        break;
                    case "H8":
                        intance = "15";
                        break;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

            return intance;
        }

        /// <summary>
        /// Nettoyage de l'objet courant
        /// </summary>
        public void Dispose()
        {
            // Disposes both workers, the menu and the supervision control, each only when not
            // null. This method itself resets neither the scan results, nor the discovery client,
            // nor the shared MainWindow state.
            if (bwScan != null)
            {
                bwScan.Dispose();
                GC.SuppressFinalize(bwScan);
            }

            if (bgBuildingTabItem != null)
            {
                bgBuildingTabItem.Dispose();
                GC.SuppressFinalize(bgBuildingTabItem);
            }

            if (menu != null)
            {
                menu.Dispose();
                GC.SuppressFinalize(menu);
            }

            if (this.supervision != null)
            {
                this.supervision.Dispose();
            }

        }

        private void GCH_Reference_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reference column, same toggle; its state field is one of those ReInitSortImages
                // sets back to DESC.
                string ascDesc = ascDescReference;
                ReInitSortImages();
                if (ascDesc == "ASC")
                {
                    ascDescReference = "DESC";
                    DG_Reference.SortDirection = ListSortDirection.Ascending;
                    IM_UpReference.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpReference.Source);
                }

                //Si il est décroissant alors on inverse en croissant et on change l'image
                else
                {
                    ascDescReference = "ASC";
                    DG_Reference.SortDirection = ListSortDirection.Descending;
                    IM_DownReference.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownReference.Source);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void GCH_InstanceBacnet_Click(object sender, RoutedEventArgs e)
        {
            // BACnet instance column. Like the other headers, it captures ascDescBacnetInstance
            // before ReInitSortImages runs, so the reset does not decide the direction of this
            // click.
            try
            {
                //Recuperation de l'etat du tri actuel
                string ascDesc = ascDescBacnetInstance;

                //Non inversion des images pour le tri
                ReInitSortImages();

                //Si il est croissant alors on inverse en decroissant et on change l'image
                if (ascDesc == "ASC")
                {
                    ascDescBacnetInstance = "DESC";
                    DG_InstanceBacnet.SortDirection = ListSortDirection.Ascending;
                    IM_UpInstanceBacnet.Source = image.ReturnBuildingImages("icons/arrowWhiteClosed.png", IM_UpInstanceBacnet.Source);
                }

                //Si il est décroissant alors on inverse en croissant et on change l'image
                else
                {
                    ascDescBacnetInstance = "ASC";
                    DG_InstanceBacnet.SortDirection = ListSortDirection.Descending;
                    IM_DownInstanceBacnet.Source = image.ReturnBuildingImages("icons/arrowWhiteOpen.png", IM_DownInstanceBacnet.Source);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);

            }
        }
    }

}
