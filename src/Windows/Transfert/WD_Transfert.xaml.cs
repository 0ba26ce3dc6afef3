/*
 * Drives one transfer of the current room project to its room controller over the network, in four
 * visible stages: connection, file transfer, configuration and reset. A start click resets the
 * stage flags and icons. BACnet discovery then looks for a device whose MAC address contains the
 * first peripheral's id, and the matched device is checked for firmware and model compatibility
 * before Transfert builds the configuration files locally. A background worker uploads them by
 * FTP, and a telnet configuration run then reports back through an event that triggers the reset
 * and the final success or failure dialog. Work done off the UI thread is handed back through the
 * Dispatcher, and the start and menu buttons stay disabled until one of the end paths re-enables
 * them.
 */
namespace Product_Configuration_Tool.Windows.Transfert 
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.IO.BACnet;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using static Product_Configuration_Tool.AProject;
    using Firmware;
    using Product_Configuration_Tool.ClassesRessouces.Connection.Bacnet;
    using ICSharpCode.SharpZipLib.Zip;
    using GalaSoft.MvvmLight.Messaging;
    using Product_Configuration_Tool;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using Product_Configuration_Tool.ClassesRessouces.Tools;

    /// <summary>
    /// The transfer window.
    /// </summary>
    public partial class WD_Transfert : Window
    { 
        #region ATTRIBUTES

        /// <summary>
        /// Time to wait after the reset, in milliseconds.
        /// </summary>
        private const int TIME2WAIT_AFTER_RESET = 1000;

        public int startTime;

        /// <summary>
        /// BACnet helper kept for the window's lifetime; in this window it is used only by
        /// Do_Config, to locate the application folder that holds the bacts.exe tool.
        /// </summary>
        private BacnetTool bacnet = new BacnetTool();

        /// <summary>
        /// The OBI and RC files builder.
        /// </summary>
        private FilesObiRc buildFilesObiRc = new FilesObiRc();

        /// <summary>
        /// The device object.
        /// </summary>
        private Device_Object deviceObject = new Device_Object();

        /// <summary>
        /// background worker for connection.
        /// </summary>
        private BackgroundWorker bwConnection = new BackgroundWorker();

        /// <summary>
        /// background worker for transfert.
        /// </summary>
        private BackgroundWorker bwTransfer = new BackgroundWorker();

        /// <summary>
        /// background worker for update firmware.
        /// </summary>
        private BackgroundWorker bwUpdateFirmware = new BackgroundWorker();

        /// <summary>
        /// The images.
        /// </summary>
        private Images images = new Images();

        /// <summary>
        /// bool for done file map.
        /// </summary>
        private bool transferredFileMap = false;

        /// <summary>
        /// The done file obi rc.
        /// </summary>
        private bool transferredFileObiRc = false;

        /// <summary>
        /// bool for test.
        /// </summary>
        private bool testTranferred = false;

        /// <summary>
        /// bool for done config.
        /// </summary>
        private bool isConfigCorrect = false;

        /// <summary>
        /// Parses the hex colour string used to darken the owner window while this one is open.
        /// </summary>
        private BrushConverter bc = new BrushConverter();

        /// <summary>
        /// The bacnet device.
        /// </summary>
        private BacnetTool.BacnetDevice bacnetDevice;

        /// <summary>
        /// The file map.
        /// </summary>
        private FileMap fileMap = new FileMap();

        /// <summary>
        /// The version.
        /// </summary>
        private string version;

        /// <summary>
        /// The Wd warning firmware.
        /// </summary>
        private WD_WarningFirmware wdWarningFirmware;

        /// <summary>
        /// The Wd Update Firmware.
        /// </summary>
        private WD_UpdaterFirmware wdUpdateFirmware;

        /// <summary>
        /// The telnet access to the device.
        /// </summary>
        public MiddleTelnet middleTelnet = new MiddleTelnet();

        /// <summary>
        /// The FTP access to the device.
        /// </summary>
        public MiddleFTP middleFTP = new MiddleFTP();

        /// <summary>
        /// Set when Alt+F4 is pressed.
        /// </summary>
        private bool ALT_F4 = false;

        #endregion ATTRIBUTES

        /// <summary>
        /// Initializes a new instance of the <see cref="WD_Transfert"/> class.
        /// </summary>
        public WD_Transfert()
        {
            this.InitializeComponent();

            // Cleared again on every start click; Do_Transfer sets it to true only once the remote
            // delete, the BACNET.CO step and the upload have all returned without throwing.
            this.testTranferred = false;
            /*Buttons menu start*/
            LA_LibBtnOk.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelStart;
            // OK starts the whole transfer sequence; the menu button closes the window through
            // BT_Close_Click.
            BT_OK.Click += new RoutedEventHandler(BT_Start_Click);
            LA_LibBtnMenu.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelMenu;
            BT_Menu.Click += new RoutedEventHandler(BT_Close_Click);
            /*Button menu end*/
            LA_TitleTransfert.Content = MainWindow.listRoomController.room.peripherals[0].info + " - " + MainWindow.translatorManager.translatorManagerTitle.titleTransfert;
            // The title set just above reads peripherals[0], so the window expects the room to
            // hold at least one peripheral from the moment it is built.
            TB_ConnecctionStatus.Text = MainWindow.translatorManager.translatorManagerLabels.textBoxConnecctionStatus;
            TB_FileTransfer.Text = MainWindow.translatorManager.translatorManagerLabels.textBoxFileTransfer;
            TB_Reset.Text = MainWindow.translatorManager.translatorManagerLabels.textBoxReset;
            TB_Configuration.Text = MainWindow.translatorManager.translatorManagerLabels.textBoxConfiguration;
            TB_enunciate.Text = MainWindow.translatorManager.translatorManagerMessages.messageTransfert;

            // Every property change raised by the telnet client is treated as a progress tick; the
            // handler reads CurrentCount and repaints the counter on the UI thread.
            middleTelnet.PropertyChanged += middleTelnet_CounterChanged;

            // These four shared stage flags on the room controller record how far the last
            // transfer got; they start false and are set true one by one as each stage succeeds.
            MainWindow.listRoomController.transfert.connectionStatus = false;
            MainWindow.listRoomController.transfert.fileTransfert = false;
            MainWindow.listRoomController.transfert.reset = false;
            MainWindow.listRoomController.transfert.scsConf = false;

            /*BackGround worker*/
            bwConnection.DoWork += this.Do_CheckConnection;
            // RunWorkerCompleted is raised on the thread that called RunWorkerAsync; Transfert
            // starts bwTransfer from the UI thread, so Do_EndTransfer can update controls
            // directly.
            bwConnection.RunWorkerCompleted += this.Do_EndCheckConnection;
            bwTransfer.DoWork += this.Do_Transfer;
            bwTransfer.RunWorkerCompleted += this.Do_EndTransfer;
        }

        /// <summary>
        /// Shows the window modelessly while imitating a modal dialog: the owner gets a black
        /// background at 60% opacity and the process main window is disabled for input until
        /// CloseWindow re-enables it. Errors are logged rather than thrown.
        /// </summary>
        public void OpenWindow()
        {
            try
            {
                this.Focus();
                this.Owner = Window.GetWindow(MainWindow.listRoomController);
                this.Owner.Background = (Brush)this.bc.ConvertFrom("#000000");
                this.Owner.Opacity = 0.6;
                // Disabling by window handle blocks mouse and keyboard input to the main window;
                // CloseWindow must run to restore it, which is why the menu button goes through
                // it.
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
                this.Show();
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Reverses OpenWindow: restores the owner's opacity and re-enables the main window before
        /// closing. Any exception is logged at low priority.
        /// </summary>
        public void CloseWindow()
        {
            try
            {
                this.Owner.Opacity = 1;
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, true);
                this.Close();
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Runs on whatever thread the telnet client raises PropertyChanged on. It captures the
        /// count there and queues the label update on the Dispatcher at normal priority, so the
        /// telnet side never waits for the UI.
        /// </summary>
        public void middleTelnet_CounterChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                int productDone = ((MiddleTelnet)sender).CurrentCount;
                UpdateProgressDelegate updPbDelegate = new UpdateProgressDelegate(this.UpdateProgressLabel);
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, updPbDelegate, productDone);
            }
            catch (Exception e1)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e1);
            }
        }

        /// <summary>
        /// Shows the counter as "(done/total)", taking the total from middleTelnet.totalCount at
        /// paint time; for example 3 products done out of 12 displays "(3/12)".
        /// </summary>
        private void UpdateProgressLabel(int productDone)
        {
            try
            {
                /*Publish progress*/
                this.TB_ConfigurationProgress.Visibility = Visibility.Visible;
                int totalProducts = this.middleTelnet.totalCount;
                float importedPercent = (float)productDone / (float)totalProducts;
                this.TB_ConfigurationProgress.Text = "(" + productDone.ToString() + "/" + totalProducts.ToString() + ")";
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Entry point of a transfer run. It clears the three per-run result flags and the
        /// configuration result, and empties the telnet message log so the failure report cannot
        /// pick up replies from an earlier run. It then locks both buttons; each failure branch
        /// later in the chain unlocks them again. Finally the stage icons are reset and the
        /// connection spinner started before it decides whether there is anything to send.
        /// </summary>
        private void BT_Start_Click(object sender, RoutedEventArgs e)
        {
            this.transferredFileMap = false;
            this.transferredFileObiRc = false;
            this.testTranferred = false;
            this.isConfigCorrect = false;

            this.middleTelnet.listMessage.Clear();

            this.BT_Menu.IsEnabled = false;
            this.BT_OK.IsEnabled = false;

            try
            {
                TB_enunciate.Visibility = Visibility.Hidden;
                MainWindow.listRoomController.transfert.connectionStatus = false;
                // An empty path asks the image helper for the neutral icon, which returns each
                // stage indicator to its idle state before the run.
                this.IM_ConnectionStatus.Source = this.images.ReturnBuildingImages(string.Empty, this.IM_ConnectionStatus.Source);
                this.TB_ConnecctionStatus.Opacity = 0.6;
                MainWindow.listRoomController.transfert.fileTransfert = false;
                this.IM_FileTransfert.Source = this.images.ReturnBuildingImages(string.Empty, this.IM_FileTransfert.Source);
                this.TB_FileTransfer.Opacity = 0.6;
                this.GIF_Transfert.Visibility = Visibility.Hidden;
                MainWindow.listRoomController.transfert.reset = false;
                this.IM_Reset.Source = this.images.ReturnBuildingImages(string.Empty, this.IM_Reset.Source);
                this.TB_Reset.Opacity = 0.6;
                this.GIF_Reset.Visibility = Visibility.Hidden;
                MainWindow.listRoomController.transfert.scsConf = false;
                this.IM_Configuration.Source = this.images.ReturnBuildingImages(string.Empty, this.IM_Configuration.Source);
                this.TB_Configuration.Opacity = 0.6;
                // The progress counter is both transparent and collapsed until the configuration
                // stage makes it visible again.
                this.TB_ConfigurationProgress.Opacity = 0;
                this.TB_ConfigurationProgress.Visibility = Visibility.Collapsed;
                this.GIF_Configuration.Visibility = Visibility.Hidden;
                // Only the connection stage is highlighted at this point; the later stages are
                // raised to full opacity as the chain reaches them.
                this.GIF_ConnectionStatus.ShowAndStartAnimate();
                this.TB_ConnecctionStatus.Opacity = 1;

                // The missing lists are created only when the peripherals list itself is null. A
                // project without devices therefore ends up with three empty lists and falls into
                // the failure branch below.
                if (MainWindow.listRoomController.room.scenarios == null ||
                    MainWindow.listRoomController.room.advancedLinks == null)
                {
                    /*  if project is present but not devices */
                    if (MainWindow.listRoomController.room.peripherals == null)
                    {
                        if (MainWindow.listRoomController.room.scenarios == null)
                        {
                            MainWindow.listRoomController.room.scenarios = new List<Scenario>();
                        }
                        if (MainWindow.listRoomController.room.advancedLinks == null)
                        {
                            MainWindow.listRoomController.room.advancedLinks = new List<Device_Object.MAP_DATA_LINE>();
                        }
                        if (MainWindow.listRoomController.room.peripherals == null)
                        {
                            MainWindow.listRoomController.room.peripherals = new List<Peripheral>();
                        }
                    }

                }

                // Discovery starts when the project has both scenarios and peripherals, or at
                // least one advanced link. With 2 peripherals, 0 scenarios and 1 advanced link it
                // proceeds; with 2 peripherals, 0 scenarios and 0 links it goes straight to the
                // not-connected display.
                if ((MainWindow.listRoomController.room.scenarios.Count != 0 &&
                   MainWindow.listRoomController.room.peripherals.Count != 0) ||
                    MainWindow.listRoomController.room.advancedLinks.Count != 0)
                {
                    this.StartCheckConnection();
                }
                else
                {
                    // Calling the post-connection step with false reuses its failure display: red
                    // icon, stopped spinner, message shown and both buttons unlocked.
                    this.AfterTestConnexion(false);
                }

            }
            catch (Exception e1)
            {
                // Any exception during setup stops the spinner and unlocks both buttons so the
                // user can retry or leave.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e1);
                TB_enunciate.Visibility = Visibility.Hidden;
                this.GIF_ConnectionStatus.HideAndStopAnimate();
                this.BT_Menu.IsEnabled = true;
                this.BT_OK.IsEnabled = true;
            }
        }

        #region RC discovery with analog of action

        /// <summary>
        /// Discovery client for the current run; a new one is created on each start and subscribed
        /// to the two callbacks below.
        /// </summary>
        private RoomControllerDiscovery _roomControllerClient;

        /// <summary>
        /// Devices reported during discovery: DeviceInformationReceived appends to this list and
        /// DiscoveryEnded reads it. A new list is created in InitRoomControllersDiscovery.
        /// </summary>
        private List<BacNetDeviceInformation> _bacnetDevices;

        /// <summary>
        /// Clears the per-run transfer flags again and starts discovery filtered on the first
        /// peripheral's id, which DiscoveryEnded compares against each device's MAC address.
        /// </summary>
        private void StartCheckConnection()
        {
            try
            {
                transferredFileMap = false;
                transferredFileObiRc = false;
                testTranferred = false;

                InitRoomControllersDiscovery(MainWindow.listRoomController.room.peripherals[0].id);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        private void InitRoomControllersDiscovery(string macAddressFilter)
        {
            try
            {
                // Both timeouts come from the Bacnet section of the application ini file. A
                // missing or non-numeric value falls back to 60000 ms for the whole discovery and
                // 3000 ms between two I-Am replies.
                var configIni = new ConfigIniParser(ApplicationSettings.ConfigIniFilePath);
                string tmpGlobalTimeOut = configIni.GetKey("Bacnet", "TimeOutGlobal");
                int globalTimeOut = 0;
                if (!Int32.TryParse(tmpGlobalTimeOut, out globalTimeOut))
                {
                    globalTimeOut = 60000;
                }
                string tmpTimeOutBetweenTwoIAm = configIni.GetKey("Bacnet", "TimeOutBetweenTwoIAm");
                int timeOutBetweenTwoIAm = 0;
                if (!Int32.TryParse(tmpTimeOutBetweenTwoIAm, out timeOutBetweenTwoIAm))
                {
                    timeOutBetweenTwoIAm = 3000;
                }

                // The receiver address comes from configuration when one is set, and the MAC
                // filter is handed to the discovery client along with the two timeouts.
                _roomControllerClient = new RoomControllerDiscovery(globalTimeOut, timeOutBetweenTwoIAm, RoomControllerDiscovery.GetIpAddressReceiverIfConfigurated(), macAddressFilter, "99.99.99");
                _roomControllerClient.DiscoveryEnded += DiscoveryEnded;
                _roomControllerClient.DeviceInformationReceived += DeviceInformationReceived;
                // Both handlers are attached before Discover is called, so the event wiring is in
                // place for the first reply.
                _roomControllerClient.Discover();
                _bacnetDevices = new List<BacNetDeviceInformation>();
            }
            catch (RoomControllerDiscoveryException exception)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, exception);
                // Only discovery exceptions are caught here. The failure display is queued on the
                // Dispatcher, as in the other end paths, while any other exception reaches
                // StartCheckConnection's handler.
                Dispatcher.BeginInvoke((Action)(() => { this.AfterTestConnexion(false); }));
            }
        }

        /// <summary>
        /// Called when discovery finishes. It turns the collected replies into BacnetDevice values,
        /// refreshes their connection and fills in their MAC addresses, then substitutes serial
        /// numbers when simulated devices are present. It keeps only devices whose MAC address
        /// contains the filter, ignoring case. The first match is tested for firmware and model
        /// compatibility and the result is queued to AfterTestConnexion on the UI thread. No match,
        /// or no reply at all, queues a failure.
        /// </summary>
        private void DiscoveryEnded(string macAddressFilter)
        {
            if (_bacnetDevices.Any())
            {
                var bacnetToolInst = new BacnetTool();
                var devicesDetected = this.ConvertDeviceInformationToBacNetDeviceStruct().ToArray();
                bacnetToolInst.RefreshBacnetDeviceConnection(devicesDetected);
                bacnetToolInst.GetMacAddressForBacnetDevices(devicesDetected);
                var devicesToDisplay = new List<BacnetTool.BacnetDevice>();
                if (this.ListHasSimulatedDevices())
                {
                    AssignSimulatedMacAddressToDevicesInStruct(devicesDetected, devicesToDisplay);
                }
                else
                {
                    devicesToDisplay = devicesDetected.ToList();
                }
                // Case is ignored by upper-casing both sides, and devices without a MAC address
                // are dropped; a filter typed in lower case still matches the same characters in
                // an upper-case MAC address.
                IEnumerable<BacnetTool.BacnetDevice> query = from d in devicesToDisplay where d.MacAdress != null && d.MacAdress.ToUpper().Contains(macAddressFilter.ToUpper()) select d;

                if (query.Any())
                {
                	// When several devices contain the filter only the first is used. It is kept
                	// in the field so the later steps share it.
                	this.bacnetDevice = query.First();
                    // TestConnexion runs on the discovery callback thread. It also stores the
                    // detected firmware version in this.version, which AfterTestConnexion then
                    // compares with the update version.
                    var connectionStatus = this.TestConnexion(this.bacnetDevice);
                    this.bacnetDevice.ConnectionStatus = connectionStatus;
                    Dispatcher.BeginInvoke((Action)(() => { this.AfterTestConnexion(connectionStatus); }));
                }
                else
                {
                    Dispatcher.BeginInvoke((Action)(() => { this.AfterTestConnexion(false); }));
                }
            }
            else
            {
                Dispatcher.BeginInvoke((Action)(() => { this.AfterTestConnexion(false); }));
            }
        }

        /// <summary>
        /// Continues on the UI thread after the connection test. On success it compares the
        /// available firmware update with the version read from the device. If the update is
        /// flagged critical and is newer, a warning window lets the user transfer anyway or stop;
        /// otherwise the transfer starts at once. On failure it shows the red connection icon,
        /// stops the spinner, shows the message and unlocks both buttons.
        /// </summary>
        private void AfterTestConnexion(bool connectionStatus)
        {
            try
            {
                this.TB_ConnecctionStatus.Opacity = 1;
                if (connectionStatus)
                {
                    // Both strings are parsed as semantic versions; for example an update at 2.1.0
                    // and a device at 2.0.3 gives versionFirm greater than versionTool, so a
                    // critical update opens the warning.
                    SemVer.Version versionFirm = new SemVer.Version(MainWindow.listRoomController.updaterFirmware.softwareVersion, true);
					SemVer.Version versionTool = new SemVer.Version(this.version, true);
                    if (MainWindow.listRoomController.updaterFirmware.isCritical && versionFirm > versionTool)
                    {
                        this.wdWarningFirmware = new WD_WarningFirmware();
                        // The warning window's buttons are wired here: Yes continues into
                        // Transfert and No ends the run as a failed connection.
                        this.wdWarningFirmware.BT_Yes.Click += new RoutedEventHandler(this.BT_YES_Warning_Click);
                        this.wdWarningFirmware.BT_No.Click += new RoutedEventHandler(this.BT_NO_Warning_Click);
                        this.wdWarningFirmware.OpenWindow();
                    }
                    else
                    {
                        this.Transfert();
                    }
                }
                else
                {
                    this.IM_ConnectionStatus.Source = this.images.ReturnBuildingImages("icons/notValid.png", this.IM_ConnectionStatus.Source);
                    this.GIF_ConnectionStatus.HideAndStopAnimate();
                    this.TB_enunciate.Visibility = Visibility.Visible;
                    this.BT_Menu.IsEnabled = true;
                    this.BT_OK.IsEnabled = true;
                    MainWindow.listRoomController.transfert.connectionStatus = false;
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
                TB_enunciate.Visibility = Visibility.Hidden;
            }
        }

        #endregion

        /// <summary>
        /// Used only when discovery reported simulated devices. Each detected device is matched
        /// back to its discovery reply by BACnet instance number; when that reply has a serial
        /// number, the serial number replaces the MAC address so the id filter can match it. Every
        /// device is added to devicesToDisplay, whether changed or not.
        /// </summary>
        private void AssignSimulatedMacAddressToDevicesInStruct(BacnetTool.BacnetDevice[] devicesDetected, List<BacnetTool.BacnetDevice> devicesToDisplay)
        {
            for (int i = 0; i < devicesDetected.Length; i++)
            {
                var device = devicesDetected[i];
                // The instance strings were built from Device.Id in
                // CreateBacNetDeviceStructFromBacNetDeviceInformation, so parsing them back finds
                // the reply each converted device came from.
                var deviceInformation = _bacnetDevices.First(b => b.Device.Id == int.Parse(device.BacnetInstance));
                if (!string.IsNullOrEmpty(deviceInformation.SerialNumber))
                {
                    device.MacAdress = deviceInformation.SerialNumber;
                }
                devicesToDisplay.Add(device);
            }
        }

        /// <summary>
        /// A single reply with a non-empty serial number is enough to switch the whole list to the
        /// serial-number path.
        /// </summary>
        private bool ListHasSimulatedDevices()
        {
            return _bacnetDevices.Any(b => !string.IsNullOrEmpty(b.SerialNumber));
        }

        /// <summary>
        /// Converts the collected replies in order, and before each conversion sends a progress
        /// message through the MvvmLight messenger with a newline, the running count and the total;
        /// with 4 replies the counts sent are 1 to 4 of 4.
        /// </summary>
        private List<BacnetTool.BacnetDevice> ConvertDeviceInformationToBacNetDeviceStruct()
        {
            var nbDone = 0;
            List<BacnetTool.BacnetDevice> devicesToAdd = new List<BacnetTool.BacnetDevice>();
            foreach (var deviceInformation in _bacnetDevices)
            {
                nbDone++;
                Messenger.Default.Send<ScanBacnetMessage>(new ScanBacnetMessage(string.Format(MainWindow.translatorManager.translatorManagerMessages.messageGetMacAddressForRCU, Environment.NewLine, nbDone, _bacnetDevices.Count)));
                devicesToAdd.Add(CreateBacNetDeviceStructFromBacNetDeviceInformation(deviceInformation));
            }
            return devicesToAdd;
        }

        /// <summary>
        /// Builds the tool-side device value from a discovery reply: the instance number as a
        /// string, a connection status of false until tested, and the endpoint converted from the
        /// BACnet address. Vendor id, model name, object name and software version are copied into
        /// a dictionary keyed by BACnet property id, which the firmware and model helpers read
        /// later.
        /// </summary>
        private static BacnetTool.BacnetDevice CreateBacNetDeviceStructFromBacNetDeviceInformation(BacNetDeviceInformation bacnetDevice)
        {
            BacnetTool.BacnetDevice bacnetToSend = new BacnetTool.BacnetDevice
            {
                BacnetInstance = bacnetDevice.Device.Id.ToString(),
                ConnectionStatus = false,
                IpDevice = bacnetDevice.Device.Address.ConvertToIPEndPoint(),
            };

            var dicProperty = new System.Collections.Generic.Dictionary<int, string>()
            {
                { (int)BacnetPropertyId.PROP_VENDOR_IDENTIFIER, bacnetDevice.VendorIdentifier },
                { (int)BacnetPropertyId.PROP_MODEL_NAME, bacnetDevice.ModelName },
                { (int)BacnetPropertyId.PROP_OBJECT_NAME, bacnetDevice.ObjectName },
                { (int)BacnetPropertyId.PROP_SOFTWARE_VERSION, bacnetDevice.SoftwareVersion }
            };
            bacnetToSend.DicProperty = dicProperty;
            return bacnetToSend;
        }

        /// <summary>
        /// Runs once per reply during discovery and only appends; all processing waits for
        /// DiscoveryEnded.
        /// </summary>
        private void DeviceInformationReceived(BacNetDeviceInformation deviceInformation)
        {
            _bacnetDevices.Add(deviceInformation);
        }

        /// <summary>
        /// Work method for the connection worker; it only resets the three transfer result flags.
        /// </summary>
        private void Do_CheckConnection(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.transferredFileMap = false;
                this.transferredFileObiRc = false;
                this.testTranferred = false;
            }
            catch (Exception e1)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e1);
            }
        }

        /// <summary>
        /// Completion handler for the connection worker. It makes the same decision as
        /// AfterTestConnexion, but reads the outcome from bacnetDevice.ConnectionStatus instead of
        /// taking it as a parameter. With a good connection it checks for a newer critical firmware
        /// update before transferring; otherwise it shows the failed connection state and unlocks
        /// the buttons.
        /// </summary>
        private void Do_EndCheckConnection(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                TB_ConnecctionStatus.Opacity = 1;
                if (bacnetDevice.ConnectionStatus)
                {
                    SemVer.Version versionFirm = new SemVer.Version(MainWindow.listRoomController.updaterFirmware.softwareVersion, true);
                    SemVer.Version versionTool = new SemVer.Version(this.version, true);
                    if (MainWindow.listRoomController.updaterFirmware.isCritical && versionFirm > versionTool)
                    {
                        this.wdWarningFirmware = new WD_WarningFirmware();
                        this.wdWarningFirmware.BT_Yes.Click += new RoutedEventHandler(this.BT_YES_Warning_Click);
                        this.wdWarningFirmware.BT_No.Click += new RoutedEventHandler(this.BT_NO_Warning_Click);
                        this.wdWarningFirmware.OpenWindow();
                    }
                    else
                    {
                        this.Transfert();
                    }
                }
                else
                {
                    IM_ConnectionStatus.Source = images.ReturnBuildingImages("icons/notValid.png", IM_ConnectionStatus.Source);
                    GIF_ConnectionStatus.HideAndStopAnimate();
                    TB_enunciate.Visibility = Visibility.Visible;
                    BT_Menu.IsEnabled = true;
                    BT_OK.IsEnabled = true;
                    MainWindow.listRoomController.transfert.connectionStatus = false;
                }
            }
            catch (Exception e1)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e1);
                TB_enunciate.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Upload completion callback that closes the firmware updater window; any exception is
        /// logged.
        /// </summary>
        private void wc_UploadFileCompleted(object sender, System.Net.UploadFileCompletedEventArgs e)
        {
            try
            {
                this.wdUpdateFirmware.Close();
            }
            catch (Exception e1)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e1);
            }
        }

        /// <summary>
        /// Yes on the critical firmware warning: closes the warning and transfers with the firmware
        /// the device already has.
        /// </summary>
        private void BT_YES_Warning_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.wdWarningFirmware.Close();
                this.Transfert();
            }
            catch (Exception e1)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e1);
            }
        }

        /// <summary>
        /// No on the critical firmware warning: the run ends here and is shown as a failed
        /// connection, with both buttons unlocked.
        /// </summary>
        private void BT_NO_Warning_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.wdWarningFirmware.Close();
                this.IM_ConnectionStatus.Source = images.ReturnBuildingImages("icons/notValid.png", IM_ConnectionStatus.Source);
                GIF_ConnectionStatus.HideAndStopAnimate();
                TB_enunciate.Visibility = Visibility.Visible;
                BT_Menu.IsEnabled = true;
                BT_OK.IsEnabled = true;
                MainWindow.listRoomController.transfert.connectionStatus = false;
            }
            catch (Exception e1)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e1);
            }
        }

        /// <summary>
        /// Marks the connection stage as passed and prepares every configuration file locally
        /// before any network transfer. It regenerates, in order, the OBI and RC files, the map
        /// file, the map data, the EDE sheet, the FileCo output and the exported room archive. Only
        /// then does it start the upload worker, and everything up to RunWorkerAsync runs on the UI
        /// thread.
        /// </summary>
        public void Transfert()
        {
            try
            {
                int i = 0;
                IM_ConnectionStatus.Source = images.ReturnBuildingImages("icons/valid.png", IM_ConnectionStatus.Source);
                GIF_ConnectionStatus.HideAndStopAnimate();
                MainWindow.listRoomController.transfert.connectionStatus = true;
                string fileDirConfig = ApplicationSettings.FileConfigDirPath + "\\";
                TB_FileTransfer.Opacity = 1;
                GIF_Transfert.ShowAndStartAnimate();
                /*Find all line map data to save it*/
                middleFTP.DeletedFilesInFileConfig();
                // WriteFileRc receives the builder's own listProduct, so it runs after the builder
                // has built and written its OBI files.
                buildFilesObiRc.BuildingFiles();
                buildFilesObiRc.writeAllObiFiles();
                buildFilesObiRc.WriteFileRc(buildFilesObiRc.listProduct);
                fileMap.buildingLineMapFile();
                // The array holds the basic map lines followed by the project's advanced links; i
                // runs across both loops, so the links start right after the basic lines. With 5
                // basic lines and 2 links, indices 0 to 4 hold the basic lines and 5 to 6 the
                // links.
                Device_Object.MAP_DATA_LINE[] mapData = new Device_Object.MAP_DATA_LINE[MainWindow.listRoomController.listMapDataBasique.Count + MainWindow.listRoomController.room.advancedLinks.Count];
                foreach (Device_Object.MAP_DATA_LINE m in MainWindow.listRoomController.listMapDataBasique)
                {
                    mapData[i] = m;
                    i += 1;
                }
                foreach (Device_Object.MAP_DATA_LINE m in MainWindow.listRoomController.room.advancedLinks)
                {
                    mapData[i] = m;
                    i += 1;
                }
                // The result of writing the map data is the first of the three flags
                // Do_EndTransfer requires.
                transferredFileMap = deviceObject.UpdateMapData(mapData, fileDirConfig);
                /*file EDE*/
                if (File.Exists(ApplicationSettings.FileConfigDirPath + "\\EDE.csv"))
                {
                    File.Delete(ApplicationSettings.FileConfigDirPath + "\\EDE.csv");
                }
                MainWindow.listRoomController.supervision.CreateFileEde(ApplicationSettings.FileConfigDirPath + "\\EDE.csv", true);
                /*file Fileco*/
                FileCo fileCo = new FileCo();
                fileCo.WriteFileCo();
                /*recuperation of the new data per RC to save*/
                string fileSaveData = ApplicationSettings.FileConfigDirPath + "\\PCT_CONF.CR";
                ImportExportRoom saveFile = new ImportExportRoom();
                // The current room is exported to PCT_CONF.CR, which the next two steps wrap into
                // a zip under the same name.
                saveFile.ExportTheRoom(fileSaveData);
                /*Compress file in a zip*/
                FastZip fastZip = new FastZip();
                // FastZip archives the configuration folder without recursing into subfolders. It
                // keeps only file names matched by the regular expression .CR$, with the leading +
                // marking it as an include filter, and at this point that selects the exported
                // PCT_CONF.CR.
                fastZip.CreateZip(ApplicationSettings.FileConfigDirPath + "\\PCT_CONF.zip", ApplicationSettings.FileConfigDirPath, false, "+.CR$");

                // The plain export is deleted and the zip renamed into its place, so the file
                // named PCT_CONF.CR ends up holding a zip archive of the export. If the export was
                // not written, the zip keeps its .zip name.
                if (File.Exists(fileSaveData))
                {
                    File.Delete(fileSaveData);
                    File.Move(ApplicationSettings.FileConfigDirPath + "\\PCT_CONF.zip", ApplicationSettings.FileConfigDirPath + "\\PCT_CONF.CR");
                }

                // Network work continues on the transfer worker; Do_EndTransfer resumes on the UI
                // thread when it finishes.
                this.bwTransfer.RunWorkerAsync();
            }
            catch (Exception e1)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e1);
                TB_enunciate.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Worker thread body. It clears files on the device over FTP, aligns the device's
        /// BACNET.CO with the project's BACnet open setting, then uploads the generated files.
        /// transferredFileObiRc holds the upload result, and testTranferred records that the whole
        /// sequence ran without an exception escaping.
        /// </summary>
        private void Do_Transfer(object sender, DoWorkEventArgs e)
        {
            try
            {
                middleFTP.DeletedFiles(MainWindow.AddressIp, MainWindow.user, MainWindow.password);
                // The project's isBacnetOpen flag decides which value the proprietary-object
                // setting must hold in BACNET.CO.
                if (MainWindow.listRoomController.systemManagement.isBacnetOpen)
                {
                    this.Do_Transfert_BacnetCO(true);
                }
                else
                {
                    this.Do_Transfert_BacnetCO(false);
                }
                transferredFileObiRc = middleFTP.UploadFiles(MainWindow.AddressIp, MainWindow.user, MainWindow.password);
                testTranferred = true;
            }
            catch (Exception e1)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e1);
                TB_enunciate.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Downloads BACNET.CO into the local configuration folder and rewrites the
        /// proprietary-object setting to match isBacnetOpen. The file is uploaded back only when a
        /// line actually changed, and if the download fails nothing is touched. Exceptions are
        /// logged, and the message hide is queued to the UI thread because this runs on the worker.
        /// </summary>
        private void Do_Transfert_BacnetCO(bool isBacnetOpen)
        {
            try
            {
                string TheFile = ApplicationSettings.FileConfigDirPath + "\\BACNET.CO";
                if (middleFTP.DownloadFileSysteme("BACNET.CO", MainWindow.AddressIp, MainWindow.user, MainWindow.password))
                {
                    if (traitementFileSys(TheFile, isBacnetOpen))
                    {
                        middleFTP.UploadFileSYS(TheFile, MainWindow.AddressIp, MainWindow.user, MainWindow.password); ;
                    }
                }

            }
            catch (Exception e1)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e1);
                this.Dispatcher.BeginInvoke((Action)(() => { TB_enunciate.Visibility = Visibility.Hidden; }));
            }
        }

        /// <summary>
        /// Copies a text file line by line into fileName plus .tmp, then deletes the original and
        /// renames the temporary file over it. Each line containing the setting with the opposite
        /// value is replaced by the whole setting with the wanted value, and every line is ended
        /// with CRLF whatever its original ending was. Returns true when at least one line was
        /// replaced; on an exception it logs and returns the value reached so far.
        /// </summary>
        public bool traitementFileSys(string fileName, bool isBacnetOpen)
        {
            bool modify = false;
            try
            {
                //Vérification sur le fichier BACNET.CO
                FileStream fsExisting = File.OpenRead(fileName);
                FileStream fsNew = File.Create(fileName + ".tmp");

                StreamReader sr = new StreamReader(fsExisting);
                StreamWriter sw = new StreamWriter(fsNew);

                string currentLine = "";
                if (isBacnetOpen)
                {
                    while ((currentLine = sr.ReadLine()) != null)
                    { 
                        // Example with isBacnetOpen true: a line
                        // PROP_CONFIG_BACNET_ADD_PROPRIETARY_OBJECT=0 becomes the same setting
                        // with =1 and modify turns true. A file already at =1 is copied unchanged
                        // and the method returns false, so no upload follows. The replacement
                        // writes the literal setting, so anything else on a matched line is
                        // dropped.
                        if (currentLine.Contains("PROP_CONFIG_BACNET_ADD_PROPRIETARY_OBJECT=0"))
                        {
                            sw.Write("PROP_CONFIG_BACNET_ADD_PROPRIETARY_OBJECT=1");
                            modify = true;
                        }
                        else
                        {
                            sw.Write(currentLine);
                        }
                        sw.Write("\r\n");
                    }
                }
                else
                {
                    // The closed case is the mirror image: a line holding the setting with =1 is
                    // rewritten with =0.
                    while ((currentLine = sr.ReadLine()) != null)
                    {
                        if (currentLine.Contains("PROP_CONFIG_BACNET_ADD_PROPRIETARY_OBJECT=1"))
                        {
                            sw.Write("PROP_CONFIG_BACNET_ADD_PROPRIETARY_OBJECT=0");
                            modify = true;
                        }
                        else
                        {
                            sw.Write(currentLine);
                        }
                        sw.Write("\r\n");
                    }
                }

                // All writers and streams are released before File.Delete and File.Move; a handle
                // still open on either file would make those calls fail.
                sw.Flush();

                sw.Dispose();
                sr.Dispose();

                fsNew.Close();

                fsNew.Dispose();
                fsExisting.Dispose();

                File.Delete(fileName);
                File.Move(fileName + ".tmp", fileName);
            }
            catch (Exception bfe)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, bfe);
            }

            return modify;
        }


        /// <summary>
        /// Completes the file stage on the UI thread. Three flags must all be true: the map data
        /// write, the FTP upload, and the worker reaching its end without an exception. In that
        /// case the configuration stage is lit and Do_Config starts; otherwise the file stage shows
        /// the red icon and both buttons are unlocked.
        /// </summary>
        private void Do_EndTransfer(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (transferredFileMap && transferredFileObiRc && testTranferred)
                {
                    this.IM_FileTransfert.Source = images.ReturnBuildingImages("icons/valid.png", IM_FileTransfert.Source);
                    this.GIF_Transfert.HideAndStopAnimate();
                    MainWindow.listRoomController.transfert.fileTransfert = true;
                    TB_Configuration.Opacity = 1;
                    TB_ConfigurationProgress.Opacity = 1;
                    GIF_Configuration.ShowAndStartAnimate();
                    this.Do_Config();
                }
                else
                {
                    this.IM_FileTransfert.Source = images.ReturnBuildingImages("icons/notValid.png", IM_FileTransfert.Source);
                    this.GIF_Transfert.HideAndStopAnimate();
                    this.TB_enunciate.Visibility = Visibility.Visible;
                    this.BT_Menu.IsEnabled = true;
                    this.BT_OK.IsEnabled = true;
                    MainWindow.listRoomController.transfert.fileTransfert = false;
                }

            }
            catch (Exception e1)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e1);
                TB_enunciate.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Runs the telnet configuration, then starts the bacts.exe tool from the application's
        /// Library\bacnetool folder in a hidden window. StartReset is removed and then added, so
        /// repeated runs never leave it subscribed twice. A false result from ScsConf shows the
        /// configuration failure and unlocks the buttons, but the tool is started in either case.
        /// </summary>
        private void Do_Config()
        {
            try
            {
                GIF_Configuration.ShowAndStartAnimate();
                middleTelnet.SendResultConfig -= StartReset;
                middleTelnet.SendResultConfig += StartReset;
                isConfigCorrect = middleTelnet.ScsConf(MainWindow.AddressIp, MainWindow.user, MainWindow.password);
                if (!isConfigCorrect)
                {
                    // Do_Config is reached from the worker completion handler on the UI thread, so
                    // this Invoke runs the block synchronously on that same thread.
                    this.Dispatcher.Invoke(new Action(() =>  {
                        IM_Configuration.Source = images.ReturnBuildingImages("icons/notValid.png", IM_Reset.Source); ;
                        GIF_Configuration.HideAndStopAnimate();
                        MainWindow.listRoomController.transfert.scsConf = false;
                        TB_enunciate.Text = MainWindow.translatorManager.translatorManagerMessages.messageTransfert;
                        TB_enunciate.Visibility = Visibility.Visible;
                        BT_Menu.IsEnabled = true;
                        BT_OK.IsEnabled = true;
                    }));
                }
                System.Diagnostics.ProcessStartInfo BacTSProcessInfo = new System.Diagnostics.ProcessStartInfo();
                // The tool is started without waiting for it, and neither its exit code nor its
                // output is read.
                BacTSProcessInfo.FileName = this.bacnet.GetExecutablePath() + "\\Library\\bacnetool\\bacts.exe";
                Console.WriteLine("---> Synchro horaire");
                BacTSProcessInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                System.Diagnostics.Process.Start(BacTSProcessInfo);
            }
            catch (Exception e1)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e1);
                TB_enunciate.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Handler for middleTelnet.SendResultConfig, which passes in the configuration result. It
        /// unsubscribes itself first so one result triggers only one reset, waits 500 ms and
        /// records the result in the shared scsConf flag. It then updates the configuration icon
        /// and starts the reset spinner synchronously on the UI thread, resets the device over
        /// telnet and waits TIME2WAIT_AFTER_RESET before reporting.
        /// </summary>
        private void StartReset(bool isConfigCorrect)
        {
            try
            {
                Console.WriteLine("---> Start Reset");
                middleTelnet.SendResultConfig -= StartReset;
                Time.MakePause(500);
                /*information in the xf*/
                MainWindow.listRoomController.transfert.scsConf = isConfigCorrect;

                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (isConfigCorrect)
                    {
                        this.IM_Configuration.Source = images.ReturnBuildingImages("icons/valid.png", IM_Configuration.Source);
                    }
                    else
                    {
                        IM_Configuration.Source = images.ReturnBuildingImages("icons/notValid.png", IM_Reset.Source);
                    }

                    
                    this.TB_Reset.Opacity = 1;
                    this.GIF_Configuration.HideAndStopAnimate();
                    this.GIF_Reset.ShowAndStartAnimate();
                }));

                middleTelnet.Reset();
                Time.MakePause(TIME2WAIT_AFTER_RESET);
                
                // The stored flag, not the parameter, decides the final dialog; both hold the same
                // value here because the flag was assigned from the parameter above.
                UpdateImageConfig(MainWindow.listRoomController.transfert.scsConf);
            }
            catch (Exception e1)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e1);
                TB_enunciate.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Validates the matched device before any file is built. The shared MainWindow.AddressIp
        /// is cleared and refilled from the device's endpoint, and the later FTP and telnet calls
        /// use it. With an address, the device's firmware version is stored in this.version and
        /// checked against the application's major branch, and the device model must equal the
        /// first peripheral's reference exactly. Any problem opens a diagnostic window queued on
        /// the UI thread; when both checks fail, the model message replaces the firmware message.
        /// Exceptions are logged and give false.
        /// </summary>
        public bool TestConnexion(BacnetTool.BacnetDevice bacnetDevice)
        {
            try
            {
				MainWindow.AddressIp = "";
                var isCorrectConfiguration = true;
                bool hasConnecticityProblems = false;
                var messageError = string.Empty;
                // AddressIp was cleared just above, so the address is taken from the device
                // endpoint whenever one exists.
                if (MainWindow.AddressIp == "" && bacnetDevice.IpDevice != null)
                {
                    MainWindow.AddressIp = bacnetDevice.IpDevice.Address.ToString();
                }

                if (MainWindow.AddressIp == "")
                {
                    hasConnecticityProblems = true;
                    messageError = MainWindow.translatorManager.translatorManagerVariables.messageError;
                }
                else
                {
                    this.version = this.GetFirmwareVersionOnDetectedHardware(bacnetDevice);
                    if (!this.CheckCompatibilityBetweenSoftwareAndRcFirmwareVersions(this.version))
                    {
                        hasConnecticityProblems = true;
                        messageError = string.Format(MainWindow.translatorManager.translatorManagerToolTip.tooltipTransferImpossibleOnFirmwareIncompatible, this.version);
                        isCorrectConfiguration = false;
                    }
                    var productType = MainWindow.listRoomController.room.peripherals[0].reference;
                    var productTypeDetected = this.GetModelOfDeviceOnDetectedHardware(bacnetDevice);
                    if (!this.CheckCompatibilityBetweenProjectAndDetectedHardware(productTypeDetected, productType))
                    {
                        hasConnecticityProblems = true;
                        messageError = string.Format(MainWindow.translatorManager.translatorManagerToolTip.tooltipIncompatibilityBetweenProjectAndDetectedHardware, productType, productTypeDetected);
                        isCorrectConfiguration = false;
                    }
                }

                if (hasConnecticityProblems)
                {
                    Dispatcher.BeginInvoke((Action)(() => { 
                        MainWindow.listRoomController.menu.wdTransfertDiagnostic = new WD_Message
                        {
                            TB_Title = { Text = messageError }
                        };
                        // A missing address adds a line naming the first peripheral's id to the
                        // diagnostic.
                        if (MainWindow.AddressIp == "")
                        {
                            var runPenultimateMessage= new Run(MainWindow.translatorManager.translatorManagerMessages.messageNoIp + MainWindow.listRoomController.room.peripherals[0].id + ".");
                            MainWindow.listRoomController.menu.wdTransfertDiagnostic.TB_ConfOKOrNotOk.Inlines.Add(runPenultimateMessage);
                        }
                        MainWindow.listRoomController.menu.wdTransfertDiagnostic.IM_Title.Source = this.images.ReturnBuildingImages("icons/notValid.png", MainWindow.listRoomController.menu.wdTransfertDiagnostic.IM_Title.Source);
                        MainWindow.listRoomController.menu.wdTransfertDiagnostic.SetOnlyCloseProperty();
                        MainWindow.listRoomController.menu.wdTransfertDiagnostic.OpenWindow();
                    }));
                }
                return isCorrectConfiguration;
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
                return false;
            }
        }

        /// <summary>
        /// Reads PROP_SOFTWARE_VERSION from the property dictionary filled during discovery. A
        /// device without a dictionary is queried through BacnetTool using the project's BACnet
        /// instance from systemManagement, not the device's own, and a dictionary without the key
        /// yields an empty string.
        /// </summary>
        private string GetFirmwareVersionOnDetectedHardware(BacnetTool.BacnetDevice bacnetDevice)
        {
            if (bacnetDevice.DicProperty != null)
            {
                if (bacnetDevice.DicProperty.ContainsKey((int)BacnetPropertyId.PROP_SOFTWARE_VERSION))
                {
                    return bacnetDevice.DicProperty[(int)BacnetPropertyId.PROP_SOFTWARE_VERSION];
                }
            }
            else
            {
                var bacnetTool = new BacnetTool();
                return bacnetTool.GetVersionOfDevice(MainWindow.listRoomController.systemManagement.bacnetInstance.ToString());
            }
            return string.Empty;
        }

        /// <summary>
        /// Compatibility is decided by FirmwareCompatibility, built from the application's major
        /// branch; an empty version string from the helper above is passed on as it is.
        /// </summary>
        private bool CheckCompatibilityBetweenSoftwareAndRcFirmwareVersions(string firmwareVersion)
        {
            var versionData = new VersionApp();
            var firmwareCompatibility = new FirmwareCompatibility(versionData.GetMajorBranch());
            return firmwareCompatibility.Check(firmwareVersion);
        }

        /// <summary>
        /// Same lookup pattern as GetFirmwareVersionOnDetectedHardware, but returns the model name.
        /// Without a dictionary the project's BACnet instance is queried, and a dictionary that
        /// fails the key check yields an empty string.
        /// </summary>
        private string GetModelOfDeviceOnDetectedHardware(BacnetTool.BacnetDevice bacnetDevice)
        {
            if (bacnetDevice.DicProperty != null)
            {
                if (bacnetDevice.DicProperty.ContainsKey((int)BacnetPropertyId.PROP_SOFTWARE_VERSION))
                {
                    return bacnetDevice.DicProperty[(int)BacnetPropertyId.PROP_MODEL_NAME];
                }
            }
            else
            {
                var bacnetTool = new BacnetTool();
                return bacnetTool.GetModelOfDevice(MainWindow.listRoomController.systemManagement.bacnetInstance.ToString());
            }
            return string.Empty;
        }

        /// <summary>
        /// Exact, case-sensitive string equality; an empty detected model matches only an empty
        /// project reference.
        /// </summary>
        private bool CheckCompatibilityBetweenProjectAndDetectedHardware(string modelOfDetectedDevice, string referenceProject)
        {
            return modelOfDetectedDevice == referenceProject;
        }

        /// <summary>
        /// The update image config.
        /// </summary>
        /// <param name="isCorrectConfiguration">The is correct configuration.</param>
        private void UpdateImageConfig(bool isCorrectConfiguration)
        {
            try
            {
                // On success the whole final display is queued on the UI thread. The reset stage
                // is marked done and a success dialog names the first peripheral's id. OK stays
                // disabled while Menu is enabled, so a finished run cannot be started again from
                // this window.
                if (isCorrectConfiguration)
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                     {
                         this.GIF_Reset.HideAndStopAnimate();
                         MainWindow.listRoomController.transfert.reset = true;
                         MainWindow.listRoomController.menu.wdTransfertDiagnostic = new WD_Message();
                         MainWindow.listRoomController.menu.wdTransfertDiagnostic.TB_Title.Text = MainWindow.translatorManager.translatorManagerVariables.messageSuccess;
                         MainWindow.listRoomController.menu.wdTransfertDiagnostic.TB_ConfOKOrNotOk.Text = "RC \" " + MainWindow.listRoomController.room.peripherals[0].id + "\" " + MainWindow.translatorManager.translatorManagerMessages.messageSendOk;
                         // Thermostat master configured on change over ?
                         if (this.IsThermostatMasterConfiguredOnChangeOver())
                         {
                             // The note about setting change-over mode manually is appended only
                             // when a thermostat matches the check in
                             // IsThermostatMasterConfiguredOnChangeOver.
                             MainWindow.listRoomController.menu.wdTransfertDiagnostic.TB_ConfOKOrNotOk.Text += "\r\n\r\n" + MainWindow.translatorManager.translatorManagerMessages.messageThermoChangeOverModeManually;
                         }
                         MainWindow.listRoomController.menu.wdTransfertDiagnostic.IM_Title.Source = this.images.ReturnBuildingImages("icons/valid.png", MainWindow.listRoomController.menu.wdTransfertDiagnostic.IM_Title.Source);
                         MainWindow.listRoomController.menu.wdTransfertDiagnostic.SetOnlyCloseProperty();
                         MainWindow.listRoomController.menu.wdTransfertDiagnostic.OpenWindow();
                         this.IM_Reset.Source = this.images.ReturnBuildingImages("icons/valid.png", this.IM_Configuration.Source);
                         TB_enunciate.Text = MainWindow.translatorManager.translatorManagerMessages.messageTransfert;
                         TB_enunciate.Visibility = Visibility.Visible;
                         this.BT_Menu.IsEnabled = true;
                         this.BT_OK.IsEnabled = false;
                     }));
                }
                else
                {
                    // A failed configuration builds the per-device failure report from the telnet
                    // log.
                    this.CreateTransfertDiagnosticFail();
                }
            }
            catch (Exception e1)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e1);
            }
        }

        /// <summary>
        /// Returns true as soon as any thermostat peripheral has a setting at index 94 whose value
        /// is the string "0". Other peripheral types are not inspected, and an empty list gives
        /// false.
        /// </summary>
        private bool IsThermostatMasterConfiguredOnChangeOver()
        {
            foreach (Peripheral peripheral in MainWindow.listRoomController.room.peripherals)
            {
                Peripheral peripheralToAdd = peripheral;
                if (peripheralToAdd.type == PeripheralType.Thermostat)
                {
                    if (peripheral.infoThermo.settingThermo.Any(s => s.index == 94 && s.value == "0"))
                    {
                        return true;
                    }

                }
            }
            return false;
        }

        /// <summary>
        /// Shows the diagnostic of a failed transfer.
        /// </summary>
        private void CreateTransfertDiagnosticFail()
        {
            try
            {
                Console.WriteLine("---> Transfer Diagnostic Fail");
                // Ids of peripherals on the SCS medium are collected in lower case so telnet
                // replies can be matched without regard to case.
                List<string> listRefNotConfig = new List<string>();
                List<string> listRefScs = new List<string>();
                foreach (Peripheral infos in MainWindow.listRoomController.room.peripherals)
                {
                    if (infos.media == MediaType.SCS)
                    {
                        listRefScs.Add(infos.id.ToLower());
                    }
                }
                // Everything after this point runs on the UI thread because it builds a dialog and
                // updates controls; this method is reached from StartReset.
                Dispatcher.BeginInvoke((Action)(() => { 
                    bool endOfReportRecovery = false;
                    // The report is parsed only if some telnet message contains End Conf once the
                    // ← characters are stripped; otherwise the dialog lists no devices.
                    for (int i = 0; i < middleTelnet.listMessage.Count(); i++)
                    {
                        if (middleTelnet.listMessage[i].Replace("←", "").Contains("End Conf"))
                        {
                            endOfReportRecovery = true;
                        }
                    }
                    if (endOfReportRecovery)
                    {
                        for (int i = 0; i < middleTelnet.listMessage.Count(); i++)
                        {
                            // A message counts as a device line only when it equals an SCS
                            // peripheral id, ignoring case.
                            if (listRefScs.Contains(middleTelnet.listMessage[i].ToLower()))
                            {
                                // Ids longer than eight characters are reported by their first
                                // eight characters.
                                if (middleTelnet.listMessage[i].Length > 8)
                                {
                                    if (!listRefScs.Contains("OK"))
                                    {
                                        string tmpRef = middleTelnet.listMessage[i].Substring(0, 8);
                                        listRefNotConfig.Add(tmpRef);
                                    }
                                }
                                else
                                {
                                    // Otherwise the message after the id is its status. For
                                    // example, the log lines a1b2c3d4 and then NOK add "a1b2c3d4:
                                    // " followed by the translated id-not-found text. A status of
                                    // OK or End conf adds nothing, and any unknown status is shown
                                    // as received.
                                    string tmpMessage = middleTelnet.listMessage[i + 1];
                                    if (tmpMessage != "OK" && tmpMessage != "End conf")
                                    {
                                        if (tmpMessage == "Wrong Configuration")
                                        {
                                            listRefNotConfig.Add(middleTelnet.listMessage[i] + ": " + MainWindow.translatorManager.translatorManagerMessages.messageCFGWrongConfiguration);
                                        }
                                        else if (tmpMessage == "NOK")
                                        {
                                            listRefNotConfig.Add(middleTelnet.listMessage[i] + ": " + MainWindow.translatorManager.translatorManagerMessages.messageCFGIDNotFound);
                                        }
                                        else if (tmpMessage == "KO not free or can't implemented")
                                        {
                                            listRefNotConfig.Add(middleTelnet.listMessage[i] + ": " + MainWindow.translatorManager.translatorManagerMessages.messageCFGWrongKeyObject);
                                        }
                                        else
                                        {
                                            listRefNotConfig.Add(middleTelnet.listMessage[i] + ": " + tmpMessage);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    Run runType1;
                    int peripheralIndex = 0;
                    // The dialog shows a header, then one ID# line per entry in listRefNotConfig,
                    // with a single-space run after the entry equal to the last one.
                    runType1 = new Run(MainWindow.translatorManager.translatorManagerMessages.messageCFGDevicesNotConfigured + "\n\n");
                    MainWindow.listRoomController.menu.wdTransfertDiagnostic = new WD_Message();
                    MainWindow.listRoomController.menu.wdTransfertDiagnostic.TB_Title.Text = MainWindow.translatorManager.translatorManagerVariables.messageError;
                    MainWindow.listRoomController.menu.wdTransfertDiagnostic.TB_PeriphNotOk.Inlines.Add(runType1);
                    foreach (string str in listRefNotConfig)
                    {
                        peripheralIndex++;
                        Run runNotConfig = new Run("ID#" + str + "\n");
                        MainWindow.listRoomController.menu.wdTransfertDiagnostic.TB_PeriphNotOk.Inlines.Add(runNotConfig);
                        if (str == listRefNotConfig.LastOrDefault())
                        {
                            Run strSepa = new Run(" ");
                            MainWindow.listRoomController.menu.wdTransfertDiagnostic.TB_PeriphNotOk.Inlines.Add(strSepa);
                        }


                    }
                    Run runNote2 = new Run(MainWindow.translatorManager.translatorManagerMessages.messageSendNotOkMiddleEnd);
                    MainWindow.listRoomController.menu.wdTransfertDiagnostic.TB_PeriphNotOk.Inlines.Add("");
                    MainWindow.listRoomController.menu.wdTransfertDiagnostic.TB_Note.Text = MainWindow.translatorManager.translatorManagerMessages.messageSendNotOkEnd;
                    MainWindow.listRoomController.menu.wdTransfertDiagnostic.TB_ConfOKOrNotOk.Text = MainWindow.translatorManager.translatorManagerMessages.messageSendNotOk;
                    MainWindow.listRoomController.menu.wdTransfertDiagnostic.IM_Title.Source = this.images.ReturnBuildingImages("icons/notValid.png", MainWindow.listRoomController.menu.wdTransfertDiagnostic.IM_Title.Source);
                    MainWindow.listRoomController.menu.wdTransfertDiagnostic.SetOnlyCloseProperty();
                    MainWindow.listRoomController.menu.wdTransfertDiagnostic.OpenWindow();
                    // The telnet session is suspended here; on this path the reset icon is still
                    // set to the valid image and both buttons are unlocked for another attempt.
                    middleTelnet.SuspendConnection();
                    GIF_Reset.HideAndStopAnimate();
                    this.IM_Reset.Source = this.images.ReturnBuildingImages("icons/valid.png", this.IM_Configuration.Source);
                    TB_enunciate.Text = MainWindow.translatorManager.translatorManagerMessages.messageTransfert;
                    TB_enunciate.Visibility = Visibility.Visible;
                    this.BT_Menu.IsEnabled = true;
                    this.BT_OK.IsEnabled = true;
                }));
            }
            catch (Exception e1)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e1);
            }
        }

        /// <summary>
        /// Menu button: detaches the telnet buffer handler, then closes through CloseWindow so the
        /// main window is re-enabled.
        /// </summary>
        private void BT_Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                middleTelnet.RemoveTelnetBufferEventHandler();
                CloseWindow();
            }
            catch (Exception e1)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e1);
            }
        }

        /// <summary>
        /// Cancels exactly one close request after Window_KeyDown has seen Alt+F4, then clears the
        /// flag. The shortcut therefore cannot bypass CloseWindow, while a close from the menu
        /// button, which never sets the flag, goes through.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e) {
            if (ALT_F4)
            {
                e.Cancel = true;
                ALT_F4 = false;
                return;
            }
        }

        /// <summary>
        /// Sets the flag when F4 is down together with either Alt key; Window_Closing consumes it.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                if (Keyboard.IsKeyDown(Key.F4))
                {
                    ALT_F4 = true;
                }
            }
        }

        /// <summary>
        /// Signature used to pass the telnet progress count to UpdateProgressLabel through the
        /// Dispatcher.
        /// </summary>
        private delegate void UpdateProgressDelegate(int importedDone);
    }
}
