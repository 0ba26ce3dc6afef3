/*
 * Runs a firmware update for the first peripheral of the current room controller and reports the
 * result. The Ok click goes to StartUpdateProcess. It polls over BACnet until the device answers,
 * compares its version with the packaged one, resets it over Telnet and waits for it again. It
 * then opens the device's upload page with a WebClient. wc_OpenReadCompleted POSTs the update
 * file, and wc_UploadFileCompleted either offers a retry dialog or calls the reset URL and saves
 * the new version. State is shared through MainWindow statics: AddressIp, listRc and
 * listRoomController.room.peripherals[0].
 */
using static Product_Configuration_Tool.BacnetTool;
using Product_Configuration_Tool.DataAccess;
using System;
using System.Net;
using System.Windows;
using System.Windows.Media;
using Peripheral = Product_Configuration_Tool.AProject.Peripheral;

namespace Product_Configuration_Tool.Windows.Firmware
{
    public partial class WD_UpdaterFirmware : Window
    {
        #region Repositories
        /// <summary>
        /// Turns the hex colour strings in OpenWindow and CloseWindow into brushes for dimming and
        /// restoring the owner's background.
        /// </summary>
        private BrushConverter bc = new BrushConverter();
        private Images images = new Images();

        #endregion

        #region Variables

        /// <summary>
        /// Full path of the update file, built once in the constructor and posted on every upload
        /// attempt, including retries.
        /// </summary>
        private string file;
        /// <summary>
        /// Upload endpoint built in StartUpdateProcess; the retry handler reuses it, so it must be
        /// set before any upload.
        /// </summary>
        private Uri url;

        #region test ouverture fermeture de window car pas d'event WindowShown
        /// <summary>
        /// Set by Window_KeyDown when Alt+F4 is pressed and consumed by the next Window_Closing.
        /// </summary>
        private bool ALT_F4 = false;

        /// <summary>
        /// Milliseconds compared against Environment.TickCount, so both wait loops give up after 65
        /// seconds.
        /// </summary>
        private const int TIME_AFTER_RESET = 65000;
        #endregion

        /// <summary>
        /// Started with each upload; stopped and disposed after a successful upload or when the
        /// user picks the No/Cancel button on the failure dialog.
        /// </summary>
        private System.Timers.Timer timerDownloadTimeout = new System.Timers.Timer();

        /// <summary>
        /// Fetched with a synchronous GET right after a successful upload.
        /// </summary>
        public Uri url1; // url to reset

        /// <summary>
        /// Replaced with a fresh client for each update run and set to null after success or
        /// No/Cancel, so the retry handler relies on the failed client still being held here.
        /// </summary>
        public WebClient wc = new WebClient();
        public delegate void ReadyToTransfertAfterUpdateEventHandler();
        /// <summary>
        /// Raised only while isUpdateTransfert is true: either when the Cancel/Menu button is
        /// clicked, or after a successful upload once the device answers again.
        /// </summary>
        public event ReadyToTransfertAfterUpdateEventHandler ReadyToTransfertAfterUpdate;

        public bool isUpdateTransfert = false;

        #endregion

        /// <summary>
        /// Holds the most recent result dialog so the retry and No handlers can close it.
        /// </summary>
        public WD_Message wd_message;

        #region Constructor

        public WD_UpdaterFirmware()
        {
            InitializeComponent();

            LA_LibBtnOk.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelStart;
            LA_LibBtnCancel.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelMenu;

            LA_TitleUpdateFirmware.Content = MainWindow.translatorManager.translatorManagerTitle.titleFirmware;
            // Shows the info text of the first room peripheral, the only device this window
            // updates.
            TB_NameRoom.Text = MainWindow.listRoomController.room.peripherals[0].info;

            // The packaged version comes from updaterFirmware, not from the device.
            TB_Version.Text = MainWindow.translatorManager.translatorManagerLabels.labelInstallVersion + " " + MainWindow.listRoomController.updaterFirmware.softwareVersion;

            //Create instance SM
            if (MainWindow.listRoomController.systemManagement.bacnetInstance == 0)
            {
                // Takes the id from character 12 onward, drops the colons and parses the rest as
                // hex; for an id ending in "01:2A" that gives "012A", which is 298.
                int bacnetInstance = Convert.ToInt32(MainWindow.listRoomController.room.peripherals[0].id.Substring(12).Replace(":", ""), 16); //Parse string hexadecimal to int
                MainWindow.listRoomController.systemManagement.bacnetInstance = bacnetInstance;
                // Saved so the instance is derived only while the stored value is still 0.
                DataAccessTool.UpdateSystemManagement(MainWindow.listRoomController.systemManagement);
            }

            //if the RCU already has the Firmware version
            if (MainWindow.listRoomController.updaterFirmware.softwareVersion == MainWindow.listRoomController.room.peripherals[0].version)
            {
                //appear the text box Notification to say it is already at this version
                TB_Infomation.Text = MainWindow.translatorManager.translatorManagerMessages.messageNotUpdaterFirmware + "( V." + MainWindow.listRoomController.room.peripherals[0].version + " )";

                // With the versions equal, only the notice stays visible; Ok will then just close
                // the window.
                PB_UpdaterFirmware.Visibility = Visibility.Hidden;
                TB_NameRoom.Visibility = Visibility.Hidden;
                TB_Version.Visibility = Visibility.Hidden;
            }
            else
            {
                TB_Infomation.Text = MainWindow.translatorManager.translatorManagerMessages.messageUpdaterFirmware;
                TB_Note.Text = MainWindow.listRoomController.updaterFirmware.technicalReleaseNote;
            }

            // Built once, so later changes to updaterFirmware do not reach this window.
            file = MainWindow.listRoomController.updaterFirmware.tempDirPath + @"\entry1\" + MainWindow.listRoomController.updaterFirmware.updateFileName;

        }

        #endregion


        #region Public Method

        public void OpenWindow()
        {
            try
            {
                this.Focus();

                // Owner is the window hosting listRoomController; it is dimmed to black at 0.6
                // opacity while this window is open.
                this.Owner = GetWindow(MainWindow.listRoomController);
                this.Owner.Background = (Brush)bc.ConvertFrom("#000000");
                this.Owner.Opacity = 0.6;
                // Disables the process main window; CloseWindow enables it again.
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
                // Show rather than ShowDialog, so this returns at once and the window stays
                // modeless.
                Show();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public void CloseWindow()
        {
            try
            {
                // Undoes each change OpenWindow made to the owner and the main window before
                // closing.
                this.Owner.IsEnabled = true;
                this.Owner.Background = (Brush)bc.ConvertFrom("#FFFFFF");
                this.Owner.Opacity = 1;
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, true);
                Close();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        #endregion

        #region Methods

        private void BT_Ok_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unlike the constructor's test, an empty stored version never counts as up to
                // date here, so the update proceeds.
                if (MainWindow.listRoomController.updaterFirmware.softwareVersion == MainWindow.listRoomController.room.peripherals[0].version && MainWindow.listRoomController.room.peripherals[0].version != "")
                {
                    this.CloseWindow();
                }
                else
                {
                    //start the updater is the Firmware available
                    PB_UpdaterFirmware.Value = 1;
                    TB_Percentage.Text = PB_UpdaterFirmware.Value.ToString() + "%";
                    // Both buttons stay disabled until a result handler or the No/Cancel handler
                    // enables them again.
                    BT_Cancel.IsEnabled = false;
                    BT_Ok.IsEnabled = false;

                    // Runs on the UI thread and can block it for up to two 65-second device waits
                    // before the upload begins.
                    StartUpdateProcess();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void StartUpdateProcess()
        {
            try
            {
                // Passed to ShowUpToDateMessage, which replaces it with peripherals[0].
                Peripheral PRtoConnect = new Peripheral();
                //Wait RCU and Check if RCU detected with right software version, if yes =>Updater else reset and wait RCU
                if (WaitRCUdevice(MainWindow.listRoomController.room.peripherals[0].id))
                {
                    // If no listRc entry matches the id, FindIndex returns -1 and the indexer
                    // throws, which lands in the catch below.
                    int index = MainWindow.listRc.FindIndex(p => p.id == MainWindow.listRoomController.room.peripherals[0].id);
                    MainWindow.AddressIp = MainWindow.listRc[index].ipAddress;

                    //Check if Firmware is not compatible
                    if (IsAnUpdateAvailable(MainWindow.listRc[index].version))
                    {
                        // Reset for go to bootloader
                        ResetRCU(MainWindow.AddressIp);
                        // Cleared so the reset device's address is read again from listRc once it
                        // reappears.
                        MainWindow.AddressIp = "";

                        if (WaitRCUdevice(MainWindow.listRoomController.room.peripherals[0].id))
                        {
                            index = MainWindow.listRc.FindIndex(p => p.id == MainWindow.listRoomController.room.peripherals[0].id);
                            MainWindow.AddressIp = MainWindow.listRc[index].ipAddress;
                            PRtoConnect = MainWindow.listRoomController.room.peripherals[0];
                            // Takes the version the device reports after the reset and stores it
                            // on peripherals[0]; writing the object back keeps the list updated
                            // whether Peripheral is a class or a struct.
                            PRtoConnect.version = MainWindow.listRc[index].version;
                            MainWindow.listRoomController.room.peripherals[0] = PRtoConnect;

                            // Both URLs use the address found after the reset.
                            url = new Uri("http://" + MainWindow.AddressIp + "/upload.cgi?maj=UP");
                            url1 = new Uri("http://" + MainWindow.AddressIp + "/resetmcu.cgi");

                            PB_UpdaterFirmware.Value = 5;
                            TB_Percentage.Text = PB_UpdaterFirmware.Value.ToString() + "%";

                            // A fresh client per run, authenticated with MainWindow.user and
                            // MainWindow.password.
                            wc = new WebClient();
                            wc.Credentials = new NetworkCredential(MainWindow.user, MainWindow.password);
                            wc.UploadProgressChanged += new UploadProgressChangedEventHandler(wc_UploadProgressChanged);
                            wc.OpenReadCompleted += new OpenReadCompletedEventHandler(wc_OpenReadCompleted);
                            // Called on the UI thread, so the WebClient events are raised back on
                            // it; the flow continues in wc_OpenReadCompleted.
                            wc.OpenReadAsync(url);
                        }
                    }
                    else
                    {
                        // Reached when the device already reports the packaged version.
                        ShowUpToDateMessage(PRtoConnect);
                    }
                }
                else
                {
                    // The device did not answer within 65 seconds.
                    ShowUpdateErrorMessage();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        // if the RCU is not on the packaged software version return true else return false
        private bool IsAnUpdateAvailable(String version)
        {
            try
            {
                // Plain string inequality, so any difference counts, including an empty version or
                // "2.1" against "2.10".
                if (MainWindow.listRoomController.updaterFirmware.softwareVersion != version)
                {
                    return true;
                }
                else return false;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
                return false;
            }
        }

        // send a WhoIs request for the bacnet instance and decode the answer, return true if no exception
        private bool DetectRCUdevice(string bacnetInstance)
        {
            try
            {
                string recvPacket = "";
                // The reply packet is handed to Decodage in "scan" mode; true only means neither
                // call threw, not that a device answered.
                MainWindow.listRoomController.classbacnet.ExecuteWhoIsBacnetInstance(bacnetInstance, out recvPacket);

                // refresh Adapteur
                MainWindow.listRoomController.classbacnet.Decodage(recvPacket, "scan", 0, 0);
                return true;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
                return false;
            }

        }

        // wait for the RCU until the timeout, return true if the device is detected else return false
        private bool WaitRCUdevice(string mac_adresse)
        {
            try
            {
                // The start tick that the 65000 ms budget is counted from.
                int tickCount = Environment.TickCount;
                BacnetDevice bacnetDevice = new BacnetDevice();

                // Polls without any delay between attempts until TestConnexion yields a device
                // with an IP or the budget runs out.
                while (bacnetDevice.IpDevice == null && Environment.TickCount < tickCount + TIME_AFTER_RESET)
                    TestConnexion(out bacnetDevice);

                if (bacnetDevice.IpDevice != null) return true;
                else return false;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
                return false;
            }
        }

        //test if the device is online and store its AdressIP when found
        private void TestConnexion(out BacnetDevice bacnetDevice)
        {
            // Assigned before the try, so the out value exists even when the lookup throws.
            bacnetDevice = new BacnetDevice();
            try
            {
                // An empty id skips the lookup and leaves the new, unfilled BacnetDevice.
                if (MainWindow.listRoomController.room.peripherals[0].id != "")
                {
                    // test if the device is online
                    MainWindow.listRoomController.classbacnet.WaitForConnection(out bacnetDevice, MainWindow.listRoomController.room.peripherals[0].id);

                    // Side effect: the address found becomes MainWindow.AddressIp for the rest of
                    // the flow.
                    if (bacnetDevice.IpDevice != null)
                        MainWindow.AddressIp = bacnetDevice.IpDevice.Address.ToString();
                }
            }
            catch (Exception ex)
            {
                // Logged at low priority because this runs many times in a row inside the wait
                // loop.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        // if Ip detected return true else return false
        private bool WaitRCUTestPing(string IP)
        {
            try
            {
                int tickCount = Environment.TickCount;
                MiddleTelnet middleTelnet = new MiddleTelnet();
                Boolean result = false;
                // Retries the Telnet connection test with no pause until it succeeds or 65 seconds
                // pass.
                while (result != true && Environment.TickCount < tickCount + TIME_AFTER_RESET)
                    result = middleTelnet.TestConnection(IP);
                return result;

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
                return false;
            }

        }

        // send reset with Telnet return true if no exception
        private bool ResetRCU(string IpAddress)
        {
            try
            {
                MiddleTelnet middleTelnet = new MiddleTelnet();
                // The address is set on a static TelnetConnection property, so it applies to every
                // MiddleTelnet user, not only this instance.
                MiddleTelnet.TelnetConnection.IPAdresse = IpAddress;

                middleTelnet.Reset();

                // The connection is suspended after sending the reset, since the device restarts.
                middleTelnet.SuspendConnection();
                return true;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
                return false;
            }
        }

        //  write a message Wd_Message :  Error during the update => problem in the code update...
        private void ShowUpdateErrorMessage()
        {
            try
            {
                // A new dialog each time, shown with only a close action.
                wd_message = new WD_Message();

                wd_message.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.titleresultFirmware;

                wd_message.TB_Title.Text = MainWindow.translatorManager.translatorManagerVariables.messageError;
                wd_message.TB_ConfOKOrNotOk.TextWrapping = TextWrapping.Wrap;
                wd_message.TB_ConfOKOrNotOk.Text = MainWindow.translatorManager.translatorManagerMessages.messageUpdaterFirmwareNotOkRetry;
                wd_message.IM_Title.Source = images.ReturnBuildingImages("icons/notValid.png", wd_message.IM_Title.Source);
                wd_message.SetOnlyCloseProperty();
                wd_message.OpenWindow();

                // Lets the user retry with Ok or leave with Cancel.
                BT_Cancel.IsEnabled = true;
                BT_Ok.IsEnabled = true;

                PB_UpdaterFirmware.Value = 0;
                TB_Percentage.Text = "";

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        //  write a message Wd_Message :  No update
        private void ShowUpToDateMessage(Peripheral RC)
        {
            try
            {
                PB_UpdaterFirmware.Value = 0;
                TB_Percentage.Text = "";
                BT_Cancel.IsEnabled = true;
                BT_Ok.IsEnabled = true;

                // The parameter value is discarded; the stored peripheral is updated instead.
                RC = MainWindow.listRoomController.room.peripherals[0];
                RC.version = MainWindow.listRoomController.updaterFirmware.softwareVersion;
                MainWindow.listRoomController.room.peripherals[0] = RC;

                // Saves the packaged version as the peripheral's version.
                DataAccessTool.UpdatePeripheral(MainWindow.listRoomController.room.peripherals[0]);

                //appear the text box Notification to say it is already at this version
                TB_Infomation.Text = MainWindow.translatorManager.translatorManagerMessages.messageNotUpdaterFirmware + "( V." + MainWindow.listRoomController.room.peripherals[0].version + " )";

                PB_UpdaterFirmware.Visibility = Visibility.Hidden;
                TB_NameRoom.Visibility = Visibility.Hidden;
                TB_Version.Visibility = Visibility.Hidden;
                // Clears the release note, leaving only the up-to-date notice.
                TB_Note.Text = "";
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

        }
        #endregion

        #region Events

        private void BT_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The transfer request is raised even when the user leaves without updating.
                if (isUpdateTransfert == true)
                    if (ReadyToTransfertAfterUpdate != null)
                    {
                        ReadyToTransfertAfterUpdate();//Ask class ListRoomController to Start Transfert after update firmware
                    }

                CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        #region WebClient
        private void wc_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            try
            {
                PB_UpdaterFirmware.Value = 10;
                TB_Percentage.Text = PB_UpdaterFirmware.Value.ToString() + "%";

                // Blocks the UI thread for up to 65 seconds while pinging the device; the upload
                // below starts whether or not the ping wait succeeded.
                WaitRCUTestPing(MainWindow.AddressIp);

                wc.CancelAsync();
                // POSTs the update file to the upload URL as an asynchronous multipart upload.
                wc.UploadFileAsync(url, "POST", file);
                // A new timer each time, since a cancel or a finished update disposes the last one.
                timerDownloadTimeout = new System.Timers.Timer();
                timerDownloadTimeout.Start();//Start detection timeout

                // Attached after the upload starts; completion is posted to this UI thread, so it
                // cannot run before this handler returns.
                wc.UploadFileCompleted += new UploadFileCompletedEventHandler(wc_UploadFileCompleted);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public void wc_UploadFileCompleted(object sender, UploadFileCompletedEventArgs e)
        {
            try
            {
                // A cancelled or failed upload opens a dialog offering Retry
                // (BT_CloseOrIgnoreOrYes) or Cancel (BT_NoOrRetry).
                if (e.Cancelled || e.Error != null)
                {
                    wd_message = new WD_Message();
                    // Detaches WD_Message's own click handler so this button runs only the retry
                    // handler attached below.
                    wd_message.BT_CloseOrIgnoreOrYes.Click -= new RoutedEventHandler(wd_message.BT_CloseOrIgnoreOrYes_Click);

                    wd_message.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.titleresultFirmware;
                    wd_message.TB_Title.Text = MainWindow.translatorManager.translatorManagerVariables.messageError;
                    wd_message.TB_ConfOKOrNotOk.TextWrapping = TextWrapping.Wrap;
                    wd_message.TB_ConfOKOrNotOk.Text = MainWindow.translatorManager.translatorManagerMessages.messageUpdaterFirmwareNotOkRetry;
                    wd_message.TB_PeriphNotOk.Text = MainWindow.translatorManager.translatorManagerMessages.messageUpdaterFirmwareNotOkNotRetry;
                    // Makes the second button visible so the user can give up instead of retrying.
                    wd_message.BO_NoOrRetry.Visibility = Visibility.Visible;
                    wd_message.LA_LibBtnCloseOrIgnoreOrYes.Content = MainWindow.translatorManager.translatorManagerLabels.retry;
                    wd_message.LA_NoOrRetry.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelCancel;
                    wd_message.BT_CloseOrIgnoreOrYes.Click += new RoutedEventHandler(BT_CloseOrIgnoreOrYes_Click);
                    wd_message.BT_NoOrRetry.Click += new RoutedEventHandler(BT_NoOrRetry_Click);

                    wd_message.IM_Title.Source = images.ReturnBuildingImages("icons/notValid.png", wd_message.IM_Title.Source);
                    wd_message.SetOnlyCloseProperty();
                    wd_message.OpenWindow();

                }
                else
                {
                    wc.CancelAsync();
                    // A synchronous GET on the reset URL, made before the client is disposed.
                    wc.OpenRead(url1);
                    wc.Dispose();
                    PB_UpdaterFirmware.Value = 0;
                    TB_Percentage.Text = "";
                    BT_Cancel.IsEnabled = true;
                    BT_Ok.IsEnabled = true;
                    GC.SuppressFinalize(wc);
                    // With wc null, the retry and No handlers cannot run for this update; the next
                    // Ok click creates a new client.
                    wc = null;

                    Peripheral RC = MainWindow.listRoomController.room.peripherals[0];
                    RC.version = MainWindow.listRoomController.updaterFirmware.softwareVersion;
                    // Records the packaged version as installed, persists it and shows the done
                    // notice.
                    MainWindow.listRoomController.room.peripherals[0] = RC;

                    DataAccessTool.UpdatePeripheral(MainWindow.listRoomController.room.peripherals[0]);

                    //appear the text box Notification to say it is now at this version
                    TB_Infomation.Text = MainWindow.translatorManager.translatorManagerMessages.messageNotUpdaterFirmware + "( V." + MainWindow.listRoomController.room.peripherals[0].version + " )";

                    PB_UpdaterFirmware.Visibility = Visibility.Hidden;
                    TB_NameRoom.Visibility = Visibility.Hidden;
                    TB_Version.Visibility = Visibility.Hidden;
                    TB_Note.Text = "";
                    //send the Firmware update to Update Transfert with delegate
                    if (isUpdateTransfert == true && WaitRCUdevice(MainWindow.listRoomController.room.peripherals[0].id))
                    {
                        if (ReadyToTransfertAfterUpdate != null)
                        {
                            ReadyToTransfertAfterUpdate();//Ask class ListRoomController to Start Transfert after update firmware
                        }
                    }

                    // The timer is disposed here; a later update in the same window starts a new
                    // one in wc_OpenReadCompleted.
                    timerDownloadTimeout.Stop();
                    timerDownloadTimeout.Dispose();
                    GC.SuppressFinalize(timerDownloadTimeout);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void BT_NoOrRetry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // No/Cancel on the failure dialog: resets the progress, releases the client and
                // the timer, and closes the dialog.
                BT_Cancel.IsEnabled = true;
                BT_Ok.IsEnabled = true;

                PB_UpdaterFirmware.Value = 0;
                TB_Percentage.Text = "";

                wc.CancelAsync();
                wc.Dispose();

                GC.SuppressFinalize(wc);

                this.timerDownloadTimeout.Stop();
                this.timerDownloadTimeout.Dispose();
                wc = null;
                GC.SuppressFinalize(timerDownloadTimeout);

                // Calls Close directly rather than WD_Message.CloseWindow.
                wd_message.Close();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void BT_CloseOrIgnoreOrYes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                wd_message.CloseWindow();
                // Removing and re-adding the handler keeps exactly one subscription; delegates for
                // the same method and target compare equal.
                wc.UploadFileCompleted -= new UploadFileCompletedEventHandler(wc_UploadFileCompleted);

                PB_UpdaterFirmware.Value = 10;
                TB_Percentage.Text = PB_UpdaterFirmware.Value.ToString() + "%";

                wc.CancelAsync();
                // Retries with the same client, URL and file as the failed attempt.
                wc.UploadFileAsync(url, "POST", file);
                // Restarts the same timer object, which is only disposed on success or No/Cancel.
                timerDownloadTimeout.Start();//Start detection timeout

                wc.UploadFileCompleted += new UploadFileCompletedEventHandler(wc_UploadFileCompleted);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void wc_UploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
        {
            try
            {
                Console.WriteLine("Updater Firmware :" + PB_UpdaterFirmware.Value.ToString());
                Console.WriteLine("progress :" + e.ProgressPercentage.ToString());
                // Offsets the upload percentage by the 10% already shown for the connection step.
                double readyProgress = 10 + e.ProgressPercentage;

                // Values strictly between 60 and 70 show as 60 and values strictly between 80 and
                // 90 show as 80; for example 55% gives 65 and shows 60, 75% gives 85 and shows 80,
                // and 50% shows 60 unchanged.
                if (readyProgress > 60 && readyProgress < 70 && readyProgress != 100)
                {
                    PB_UpdaterFirmware.Value = 60;
                }
                else if (readyProgress > 80 && readyProgress < 90 && readyProgress != 100)
                {
                    PB_UpdaterFirmware.Value = 80;
                }
                else
                {
                    PB_UpdaterFirmware.Value = readyProgress;
                }


                TB_Percentage.Text = PB_UpdaterFirmware.Value.ToString() + "%";
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        #endregion

        #region ALT_F4
        /// <summary>
        /// Cancels one close after Alt+F4, whatever triggers it, then clears the flag so the next
        /// close goes through.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (ALT_F4 == true)
            {
                e.Cancel = true; //ne pas fermer la fenetre si on fait ALT_F4
                ALT_F4 = false;
                return;
            }
        }

        //KeyEventArgs pour la touche appuyée sur fenêtre
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Checks the keyboard state when any key goes down, so Alt and F4 held together set
            // the flag.
            if ((System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftAlt))
                || (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightAlt)))
            {
                if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.F4))
                {
                    ALT_F4 = true;
                }
            }
        }
        #endregion

        #endregion

    }
}
