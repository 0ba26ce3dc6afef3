/*
 * Builds the left-hand menu for a room and handles its buttons. Each click handler either swaps
 * the content of MainWindow.listRoomController.TI_Item or opens a window, and most handlers pass
 * any exception to App.managedError at low priority. TheMenu creates the UC_MenuRoom, sets its
 * translated labels, enables or disables buttons from VerificationIfConfigIsOk and the expert key
 * in the config ini, and attaches every handler. Importing a room runs on bwImportRoom: Import
 * picks a file, DoWork calls ImportExportRoom.ImportRoom, counter changes become progress
 * percentages in windowWait, and RunWorkerCompleted turns the returned status string into a
 * message and refreshes the menu and tab header. Shared state lives mostly in static MainWindow
 * fields, above all listRoomController.room, whose first peripheral's info is used as the room
 * name.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using static Product_Configuration_Tool.Device_Object;
using System.Windows.Threading;
using System.Windows.Interop;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Classe represent all menu with is button in the left menu.
    /// </summary>
    public class MenuRoom : IDisposable
    {
        /// <summary>
        /// Holds the importer shared by the import steps. DoWork sets it, UpdateProgressLabel reads
        /// its totalCount, and RunWorkerCompleted reads its referenceRcFile. Export replaces it
        /// with a fresh instance.
        /// </summary>
        private ImportExportRoom importExportRoom;

        public Product_Configuration_Tool.ClassesRessouces.Tools.DiagnosticTools diagnostic = new Product_Configuration_Tool.ClassesRessouces.Tools.DiagnosticTools();
        public Product_Configuration_Tool.Classes.TelNetEvents TelNetEvent = new Product_Configuration_Tool.Classes.TelNetEvents();
        public Product_Configuration_Tool.AProject projet = new Product_Configuration_Tool.AProject();
        public Product_Configuration_Tool.UC.List.UC_ListGeneric uc_PrepheralsListGeneric = new Product_Configuration_Tool.UC.List.UC_ListGeneric();
        public Product_Configuration_Tool.UC.Configuration.UC_Wiring theUserControlWiring = new Product_Configuration_Tool.UC.Configuration.UC_Wiring();
        /// <summary>
        /// Used as the info of the default peripheral that SystemManagement creates when the room
        /// has none. Because the menu label and the tab header read peripherals[0].info, this text
        /// then appears as the room name.
        /// </summary>
        private const string NAMEPERIPH = "RC IP 0";

        /// <summary>
        /// TheMenu replaces this instance each time it runs. RunWorkerCompleted styles whichever
        /// instance is current when the import finishes.
        /// </summary>
        public Product_Configuration_Tool.UC.Menus.UC_MenuRoom menuRoom = new Product_Configuration_Tool.UC.Menus.UC_MenuRoom();
        public BackgroundWorker bwImportRoom;
        /// <summary>
        /// Created by Import and by ConfigDiagnostic_Click. The progress and completion handlers
        /// act on whichever instance was assigned last.
        /// </summary>
        public Product_Configuration_Tool.Windows.WD_WindowWaiting windowWait;

        /// <summary>
        /// Filled through ImportRoom's out parameter on the worker thread. It is compared with
        /// Translator.applicationLanguage once the import completes.
        /// </summary>
        private string language;
        public UC.Configuration.Avanced.UC_ConfigurationAvanced configAvanced;
        public UC.Tools.Diagnostic.UC_Diagnostic diagnosticBoard;
        public UC.Tools.Diagnostic.UC_Event EventUC;
        public UC.SystemConfiguration.Management.UC_SystemManagement systemManagement;
        public Windows.Transfert.WD_Transfert wdTransfer;
        public Windows.Report.WD_Report wdReport;
        /// <summary>
        /// Its buildingLineMapFile is called by ConfigAdvanced before the map tabs are loaded.
        /// </summary>
        FileMap fileMap = new FileMap();
        public UC.Configuration.UC_StepsForARoom stepsForARoom;
        public UC.Configuration.UC_IdRoom userControlIdRoom;
        public Windows.WD_Message wdTransfertDiagnostic;


        /// <summary>
        /// Constructor, create new background worker to import a room on importRoom event.
        /// </summary>
        public MenuRoom()
        {
            // prepare the background worker
            bwImportRoom = new BackgroundWorker();
            // ReportProgress throws InvalidOperationException unless this flag is true, so
            // importExportRoom_CounterChanged depends on it.
            bwImportRoom.WorkerReportsProgress = true;
            // DoWork runs on a thread-pool thread, so the import itself must not touch WPF
            // controls.
            bwImportRoom.DoWork += new DoWorkEventHandler(bwImportRoom_DoWork);
            // When RunWorkerAsync is called from the UI thread, the completed and progress events
            // are raised back on that thread. That lets these handlers update the windows
            // directly.
            bwImportRoom.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwImportRoom_RunWorkerCompleted);
            bwImportRoom.ProgressChanged += new ProgressChangedEventHandler(bwImportRoom_ProgressChanged);
        }

        /// <summary>
        /// To replace the basic configuration tab in the project.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ConfigBasic(object sender, RoutedEventArgs e)
        {
            try
            {
                // Shows the basic configuration step: the room note goes into RT_Note, and
                // peripherals[0].info is wrapped in a Data object as the binding source for
                // userControlIdRoom. With an empty peripherals list, indexing [0] throws
                // ArgumentOutOfRangeException; it is caught and logged, and the tab content is
                // left unchanged.
                MainWindow.listRoomController.menu.userControlIdRoom.RT_Note.Text = MainWindow.listRoomController.room.Note;
                Data data = new Data();
                data.TheNameRoom = MainWindow.listRoomController.room.peripherals[0].info;
                MainWindow.listRoomController.menu.userControlIdRoom.DataContext = data;
                // The tab receives this instance's stepsForARoom, while IdRoomSelected is called
                // on listRoomController.menu.stepsForARoom. They are the same control only when
                // that menu is this object.
                MainWindow.listRoomController.TI_Item.Content = stepsForARoom;
                MainWindow.listRoomController.menu.stepsForARoom.IdRoomSelected();
            }
            catch (Exception ex)
            {
                // Catch exception if an error arrived.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// To replace the amdvanced configuration tab in the project.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ConfigAdvanced(object sender, RoutedEventArgs e)
        {
            try
            {
                // A new advanced control is built on every click. Its list is cleared and
                // indexLine reset to 0 so that line numbering starts fresh.
                configAvanced = new UC.Configuration.Avanced.UC_ConfigurationAvanced();
                fileMap.buildingLineMapFile();
                configAvanced.LV_MAP_View.Items.Clear();
                configAvanced.indexLine = 0;
                // The basic map lines are loaded first and the advanced links second, so the
                // advanced rows are numbered after the basic ones. The final indexLine after both
                // loads is copied to userControlIdRoom.indexMapDataLine.
                configAvanced.LoadTab(MainWindow.listRoomController.listMapDataBasique, "Basique");
                configAvanced.LoadTab(MainWindow.listRoomController.room.advancedLinks, "Avanced");
                MainWindow.listRoomController.menu.userControlIdRoom.indexMapDataLine = configAvanced.indexLine;
                MainWindow.listRoomController.TI_Item.Content = configAvanced;
                // Records the current project step, matching the screen just placed in the tab.
                MainWindow.curentStep = StepsInProject.expert;
            }
            catch (Exception ex)
            {
                // Catch exception if an error arrived.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

        }

        /// <summary>
        /// To replace the system management in the project.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SystemManagement(object sender, RoutedEventArgs e)
        {
            try
            {
                // Guarantees at least one peripheral before the management screen opens, since
                // other code reads peripherals[0]. The default entry takes NAMEPERIPH as info and
                // the BACnet device's MacAdress as id.
                if (MainWindow.listRoomController.room.peripherals == null || MainWindow.listRoomController.room.peripherals.Count == 0)
                {
                    MainWindow.listRoomController.room.peripherals = new List<AProject.Peripheral>();
                    AProject.Peripheral RC = new AProject.Peripheral();
                    RC.info = NAMEPERIPH;
                    RC.id = MainWindow.deviceBacnet.MacAdress;
                    MainWindow.listRoomController.room.peripherals.Add(RC);
                }
                // A new management control is created on each click, so the screen starts from its
                // freshly constructed state.
                systemManagement = new UC.SystemConfiguration.Management.UC_SystemManagement();
                MainWindow.listRoomController.TI_Item.Content = systemManagement;
                MainWindow.curentStep = StepsInProject.parameter;
            }
            catch (Exception ex)
            {
                // Catch exception if an error arrived.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// To replace the transfer in the project.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Transfer(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each click opens a new transfer window and keeps the reference in wdTransfer.
                wdTransfer = new Windows.Transfert.WD_Transfert();
                wdTransfer.OpenWindow();
            }
            catch (Exception ex)
            {
                // Catch exception if an error arrived.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// To import a room if there are already a room, show the choose window, otherwise import\.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Import(object sender, RoutedEventArgs e)
        {
            try
            {
                
                // When MainWindow.AddressIp is an empty string, the import goes straight to file
                // selection. Otherwise WD_ChooseWhereImportConfig opens and lets the user choose
                // the source.
                if (MainWindow.AddressIp == "")
                {
                    
                    this.Import();
                }
                else
                {
                    Windows.WD_ChooseWhereImportConfig wd = new Windows.WD_ChooseWhereImportConfig();
                    wd.OpenWindow();
                }
            }
            catch (Exception ex)
            {
                // Catch exception if an error arrived.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Method to import a room.
        /// </summary>
        public void Import()
        {
            try
            {
                // The wait window is created before the dialog opens. That way the progress and
                // completion handlers find an instance once the worker starts.
                windowWait = new Windows.WD_WindowWaiting();
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
                openFileDialog.InitialDirectory = ApplicationSettings.MyDocumentsDirPath;
                // Matches any file whose extension begins with .CR.
                openFileDialog.Filter = "CR Files (*.CR*)|*.CR*";
                Nullable<bool> result = openFileDialog.ShowDialog();
                // ShowDialog returns a nullable bool; comparing with true treats both false and
                // null as a cancel.
                if (result == true)
                {
                    if (openFileDialog.FileName != "")
                    {
                        windowWait.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.titleImport,
                            MainWindow.translatorManager.translatorManagerMessages.messageImport);
                        // The file path goes to DoWork as e.Argument. Calling RunWorkerAsync while
                        // a previous import is still running throws InvalidOperationException,
                        // which is caught and logged below.
                        bwImportRoom.RunWorkerAsync(openFileDialog.FileName);

                    }
                }
            }
            catch (Exception ex)
            {
                // Catch exception if an error arrived.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            finally
            {
                this.Dispose();
            }
        }


        /// <summary>
        /// Event dowork to import a room.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwImportRoom_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // A new importer is made for each import. Subscribing before ImportRoom runs
                // ensures that every counter change during the import is forwarded as progress.
                importExportRoom = new ImportExportRoom();
                importExportRoom.PropertyChanged += importExportRoom_CounterChanged;
                // The status string returned by ImportRoom becomes e.Result, and the file's
                // language comes back through the out parameter. If an exception is caught here
                // instead, e.Result stays null.
                e.Result = importExportRoom.ImportRoom(e.Argument.ToString(), out language);
            }
            catch (Exception ex)
            {
                // Catch exception if an error arrived.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Event to show when the import is finish.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwImportRoom_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The wait window closes first, whatever the outcome.
                windowWait.CloseWindow();
                // When DoWork failed and left e.Result null, this call throws
                // NullReferenceException. The exception is logged and no message window opens.
                string resultImport = e.Result.ToString();
                Windows.WD_Message wdMessage = new Windows.WD_Message();
                wdMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.titleMessageImport;
                 
                // For "Ok", the room has been replaced by the imported one. The menu's error icon
                // and transfer button are then restyled from a fresh check, and the tab header is
                // rebuilt with the new room name.
                if (resultImport == "Ok")
                {
                    bool configIsOk = VerificationIfConfigIsOk();
                    // A different file language does not block the import; it only adds a note to
                    // the message body.
                    if (language != Translator.applicationLanguage)
                    {
                        wdMessage.TB_ConfOKOrNotOk.Text = MainWindow.translatorManager.translatorManagerMessages.messageFileIsNotInSameLanguage;
                    }
                    // Uses the same enabled/disabled styles as TheMenu, so an imported room with
                    // incomplete configuration cannot be transferred.
                    if (!configIsOk)
                    {
                        menuRoom.IM_Error.Visibility = Visibility.Visible;
                        menuRoom.BT_Transfert.IsEnabled = false;
                        menuRoom.LA_LibBtnTransfert.Style = (Style)menuRoom.FindResource("styleTextBlockBtnMenuDisable");
                        menuRoom.IM_BtnTransfert.Style = (Style)menuRoom.FindResource("StyleImageMenuDisable");
                    }
                    else
                    {
                        menuRoom.IM_Error.Visibility = Visibility.Hidden;
                        menuRoom.BT_Transfert.IsEnabled = true;
                        menuRoom.LA_LibBtnTransfert.Style = (Style)menuRoom.FindResource("styleTextBlockBtnMenu");
                        menuRoom.IM_BtnTransfert.Style = (Style)menuRoom.FindResource("StyleImageMenu");
                    }
                    // The tab header is rebuilt with the search icon hidden. Its close button is
                    // wired to listRoomController's close handler.
                    UC.UC_TabItem tabItem = new UC.UC_TabItem();
                    tabItem.IM_search.Visibility = Visibility.Hidden;
                    tabItem.LA_TitleRoom.Text = MainWindow.listRoomController.room.peripherals[0].info;
                    tabItem.BT_CloseTabItem.Click += new RoutedEventHandler(MainWindow.listRoomController.BT_CloseTabItem_Click);
                    MainWindow.listRoomController.TI_Item.Header = tabItem;
                    menuRoom.LA_NameRoom.Content = MainWindow.listRoomController.room.peripherals[0].info;
                    wdMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.resultOkImport;
                }
                else if (resultImport == "Fail")
                {
                    wdMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.resultFailImport;
                }
                else if (resultImport == "Fail old")
                {
                    wdMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageImportToOld;
                    // The body text is cleared so only the failure title is shown.
                    wdMessage.TB_ConfOKOrNotOk.Text = "";
                }
                else if (resultImport == "Fail RC")
                {
                    // Appends the RC reference read from the file in parentheses, for example the
                    // message, then " (", then referenceRcFile, then ").".
                    wdMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageImportRcRef + " (" + importExportRoom.referenceRcFile + ").";
                    wdMessage.TB_ConfOKOrNotOk.Text = "";
                }
                else if (resultImport == "Fail to import greater project version")
                {
                    wdMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageFailImportGreaterVersionProject;
                    wdMessage.TB_ConfOKOrNotOk.Text = "";
                }

                // Only these five known status strings open the message window. Any other result
                // just closes the wait window and shows nothing.
                if (resultImport == "Ok" || resultImport == "Fail" || resultImport == "Fail old" || resultImport == "Fail RC" || resultImport == "Fail to import greater project version")
                {
                    // Applies the same title margin used by Export's message.
                    wdMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                    wdMessage.OpenWindow();
                }
            }
            catch (Exception ex)
            {
                // Catch exception if an error arrived.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        

        /// <summary>
        /// For window wait, to show a progress bar loading.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwImportRoom_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                UpdateProgressDelegate updateProgress = new UpdateProgressDelegate(UpdateProgressLabel);
                // BeginInvoke queues the label update on the wait window's dispatcher at Normal
                // priority and returns without waiting for it to run.
                windowWait.Dispatcher.BeginInvoke(DispatcherPriority.Normal, updateProgress, e.ProgressPercentage);
            }
            catch (Exception ex)
            {
                // Catch exception if an error arrived.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Delegate use when backgroundworker is runworkerasync.
        /// </summary>
        /// <param name="importedDone"></param>
        private delegate void UpdateProgressDelegate(int importedDone);

        /// <summary>
        /// To update the result of import inside window wait.
        /// </summary>
        /// <param name="importedDone"></param>
        private void UpdateProgressLabel(int importedDone)
        {
            try
            {
                // Converts the imported count to a truncated percentage. For example, 30 of 120
                // gives 0.25, then 25, so the title reads "…: 25%"; 119 of 120 shows 99, not 100.
                int t = importExportRoom.totalCount;
                float c = (float)importedDone / (float)t;
                int p = (int)(c * 100f);
                windowWait.LA_TitleWindow.Content = MainWindow.translatorManager.translatorManagerTitle.titleProgress + ": " + p.ToString() + "%";
            }
            catch (Exception ex)
            {
                // Catch exception if an error arrived.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Event for background to show progress loading, and we put it in the window wait.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void importExportRoom_CounterChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Raised on the worker thread by the importer's PropertyChanged. ReportProgress
                // carries CurrentCount to bwImportRoom_ProgressChanged on the UI thread. If the
                // sender is not an ImportExportRoom, the as-cast yields null and the resulting
                // exception is logged.
                int reportProgress = (sender as Product_Configuration_Tool.ImportExportRoom).CurrentCount;
                bwImportRoom.ReportProgress(reportProgress);
            }
            catch (Exception ex)
            {
                // Catch exception if an error arrived.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// To replace the export tab in the project.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Export(object sender, RoutedEventArgs e)
        {
            try
            {
                // Export runs synchronously on the UI thread with a new importer, which replaces
                // the one kept from the last import.
                importExportRoom = new ImportExportRoom();
                string resultExport = importExportRoom.ExportRoom();
                Windows.WD_Message wdMessage = new Windows.WD_Message();
                wdMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.titleMessageExport;
                if (resultExport == "Ok")
                {
                    wdMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.resultOkExport;
                }
                else if (resultExport == "Fail")
                {
                    wdMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.resultFailExport;
                }
                // A result other than "Ok" or "Fail" shows no message.
                if (resultExport == "Ok" || resultExport == "Fail")
                {
                    wdMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                    wdMessage.OpenWindow();
                }
            }
            catch (Exception ex)
            {
                // Catch exception if an error arrived.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// To replace the report tab in the project.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Rapport(object sender, RoutedEventArgs e)
        {
            try
            {
                // The report window is kept in wdReport so that Dispose can dispose it.
                wdReport = new Windows.Report.WD_Report();
                wdReport.OpenWindow();
            }
            catch (Exception ex)
            {
                // Catch exception if an error arrived.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Input all click click event in left menu.
        /// </summary>
        /// <returns></returns>
        public Product_Configuration_Tool.UC.Menus.UC_MenuRoom TheMenu()
        {
            // Runs before the menu is built. Besides deciding the transfer and error-icon state,
            // it replaces null scenario, peripheral and supervision lists with empty ones.
            var configIsOk = VerificationIfConfigIsOk();
            // Each call makes a new menu control and attaches handlers only to it, so controls
            // returned by earlier calls keep their own handlers.
            menuRoom = new UC.Menus.UC_MenuRoom();
            try
            {
                menuRoom.LA_LibBtnConfig.Text = MainWindow.translatorManager.translatorManagerLabels.labelNameBtnConf;
                menuRoom.LA_LibBtnExport.Text = MainWindow.translatorManager.translatorManagerLabels.labelNameBtnSystemExport;
                menuRoom.LA_LibBtnAvanced.Text = MainWindow.translatorManager.translatorManagerLabels.labelNameBtnAdvanced;
                menuRoom.LA_LibBtnDiagnostic.Text = MainWindow.translatorManager.translatorManagerLabels.labelNameBtnDiagnostic;
                menuRoom.LA_LibBtn.Text = MainWindow.translatorManager.translatorManagerLabels.labelNameBtnSystemImport;
                menuRoom.LA_LibBtnManagement.Text = MainWindow.translatorManager.translatorManagerLabels.labelNameBtnSystemManagement;
                menuRoom.LA_LibBtnTransfert.Text = MainWindow.translatorManager.translatorManagerLabels.labelNameBtnTransfert;
                menuRoom.LA_LibBtnReport.Text = MainWindow.translatorManager.translatorManagerLabels.labelNameBtnRapport;
                menuRoom.LA_LibBtnFirmware.Text = MainWindow.translatorManager.translatorManagerLabels.labelNameFirmware;
                menuRoom.LA_Access.Content = MainWindow.translatorManager.translatorManagerLabels.labelNameAccess;
                menuRoom.LA_Assistance.Content = MainWindow.translatorManager.translatorManagerLabels.labelNameAssistance;
                menuRoom.LA_System.Content = MainWindow.translatorManager.translatorManagerLabels.labelNameSystem;
                // If the room has no peripherals, this throws. The exception is logged, and the
                // menu is still returned with its labels set but none of the handlers below
                // attached.
                menuRoom.LA_NameRoom.Content = MainWindow.listRoomController.room.peripherals[0].info;

                // Only the exact string "False" for ExpertMode hides the advanced button and its
                // border. Any other value, or a missing key, leaves them visible.
                ConfigIniParser configIni = new ConfigIniParser(ApplicationSettings.ConfigIniFilePath);
                string expert = configIni.GetKey("Expert", "ExpertMode");
                if (expert == "False")
                {
                    // These lines, and the diagnostic button styling below, change
                    // MainWindow.listRoomController.menu.menuRoom rather than the local menuRoom.
                    // They reach the menu just built only when listRoomController.menu refers to
                    // this object.
                    MainWindow.listRoomController.menu.menuRoom.BT_Avanced.Visibility = Visibility.Collapsed;
                    MainWindow.listRoomController.menu.menuRoom.BO_Avanced.Visibility = Visibility.Collapsed;
                }
                // Diagnostic is disabled only when the first peripheral's id is an empty string. A
                // null id goes to the enabled branch.
                if (MainWindow.listRoomController.room.peripherals[0].id == "")
                {
                    MainWindow.listRoomController.menu.menuRoom.BT_Diagnostic.IsEnabled = false;
                    MainWindow.listRoomController.menu.menuRoom.LA_LibBtnDiagnostic.Style = (Style)MainWindow.listRoomController.menu.menuRoom.FindResource("styleTextBlockBtnMenuDisable");
                    MainWindow.listRoomController.menu.menuRoom.IM_Diag.Style = (Style)MainWindow.listRoomController.menu.menuRoom.FindResource("StyleImageMenuDisable");
                }
                else
                {
                    MainWindow.listRoomController.menu.menuRoom.BT_Diagnostic.IsEnabled = true;
                    MainWindow.listRoomController.menu.menuRoom.LA_LibBtnDiagnostic.Style = (Style)MainWindow.listRoomController.menu.menuRoom.FindResource("styleTextBlockBtnMenu");
                    MainWindow.listRoomController.menu.menuRoom.IM_Diag.Style = (Style)MainWindow.listRoomController.menu.menuRoom.FindResource("StyleImageMenu");
                }
                menuRoom.BT_Confuguration.Click += new RoutedEventHandler(this.ConfigBasic);
                // The error icon shows when VerificationIfConfigIsOk found the room incomplete.
                if (!configIsOk)
                {
                    menuRoom.IM_Error.Visibility = Visibility.Visible;
                }
                else
                {
                    menuRoom.IM_Error.Visibility = Visibility.Hidden;
                }


                menuRoom.BT_Avanced.Click += new RoutedEventHandler(this.ConfigAdvanced);
                menuRoom.BT_Diagnostic.Click += new RoutedEventHandler(this.ConfigDiagnostic_Click);
                menuRoom.BT_Export.Click += new RoutedEventHandler(this.Export);
                menuRoom.BT_Import.Click += new RoutedEventHandler(this.Import);
                menuRoom.BT_Mangement.Click += new RoutedEventHandler(this.SystemManagement);
                // Gives the room an empty advanced link list so that ConfigAdvanced's LoadTab
                // always receives a list.
                if (MainWindow.listRoomController.room.advancedLinks == null)
                {
                    MainWindow.listRoomController.room.advancedLinks = new List<MAP_DATA_LINE>();
                }
                // Transfer stays disabled until the configuration check passes; RunWorkerCompleted
                // applies the same rule after an import.
                if (!configIsOk)
                {
                    menuRoom.BT_Transfert.IsEnabled = false;
                    menuRoom.LA_LibBtnTransfert.Style = (Style)menuRoom.FindResource("styleTextBlockBtnMenuDisable");
                    menuRoom.IM_BtnTransfert.Style = (Style)menuRoom.FindResource("StyleImageMenuDisable");
                }
                else
                {
                    menuRoom.BT_Transfert.IsEnabled = true;
                    menuRoom.LA_LibBtnTransfert.Style = (Style)menuRoom.FindResource("styleTextBlockBtnMenu");
                    menuRoom.IM_BtnTransfert.Style = (Style)menuRoom.FindResource("StyleImageMenu");
                }
                menuRoom.BT_Transfert.Click += new RoutedEventHandler(this.Transfer);
                menuRoom.BT_Rapport.Click += new RoutedEventHandler(this.Rapport);
                menuRoom.BT_UpdateFirmware.Click += new RoutedEventHandler(this.UpdateFirmware);
            }
            catch (Exception ex)
            {
                // Catch exception if an error arrived.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            // The menu is returned even after a logged exception, so callers always receive a
            // control.
            return menuRoom;
        }

        /// <summary>
        /// Opens the diagnostic board for the room's device and does nothing when the first
        /// peripheral's id is empty. IsIp returns the address as a string and the BACnet serial
        /// through its out parameter. An empty address, or a failed ConnectionAndProcess, shows the
        /// same connection-error message.
        /// </summary>
        public void ConfigDiagnostic_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (MainWindow.listRoomController.room.peripherals[0].id != "")
                {
                    windowWait = new Product_Configuration_Tool.Windows.WD_WindowWaiting();
                    windowWait.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.titleDiagnosticConnection,
                        MainWindow.translatorManager.translatorManagerMessages.messageDiagnosticConnection);
                    string numSerieBACnet = "";
                    string ip_str = diagnostic.IsIp(out numSerieBACnet);
                    if (ip_str != "")
                    {
                        // The diagnostic lists are cleared before connecting so earlier results
                        // are not mixed in.
                        diagnostic.ClearList();
                        if (diagnostic.ConnectionAndProcess(ip_str, numSerieBACnet))
                        {
                            windowWait.CloseWindow();
                            diagnosticBoard = new UC.Tools.Diagnostic.UC_Diagnostic();
                            // The board gets its address and the diagnostic object, and RAZ_STOP
                            // is called, before BuildingListOfIO runs.
                            diagnosticBoard.IP_RC = ip_str;
                            diagnosticBoard.MyDiagnostic = diagnostic;
                            diagnostic.RAZ_STOP();
                            diagnosticBoard.BuildingListOfIO();
                            MainWindow.listRoomController.TI_Item.Content = diagnosticBoard;
                            // The event control shares this class's TelNetEvents instance and is
                            // attached to the board.
                            EventUC = new UC.Tools.Diagnostic.UC_Event();
                            EventUC.TNEvent = TelNetEvent;
                            diagnosticBoard.My_UCEvent = EventUC;
                            MainWindow.curentStep = StepsInProject.diagnostic;
                            new MiddleFTP();
                            // Called last, after the board is in the tab and the step is set to
                            // diagnostic.
                            diagnostic.ConnectionToRCWhile();
                        }
                        else
                        {
                            // The wait window closes on every path before a message or the board
                            // is shown.
                            windowWait.CloseWindow();
                            Windows.WD_Message wdMessage = new Windows.WD_Message();
                            wdMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.titleDiagnosticErrorConnection;
                            wdMessage.TB_ConfOKOrNotOk.Text = MainWindow.translatorManager.translatorManagerMessages.messageDiagnosticErrorConnection;
                            wdMessage.OpenWindow();
                        }
                    }
                    else
                    {
                        windowWait.CloseWindow();
                        Windows.WD_Message wdMessage = new Windows.WD_Message();
                        wdMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.titleDiagnosticErrorConnection;
                        wdMessage.TB_ConfOKOrNotOk.Text = MainWindow.translatorManager.translatorManagerMessages.messageDiagnosticErrorConnection;
                        wdMessage.OpenWindow();
                    }
                }
            }
            catch (Exception ex)
            {
                // Catch exception if an error arrived.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public void UpdateFirmware(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each click opens a new firmware update window.
                Product_Configuration_Tool.Windows.Firmware.WD_UpdaterFirmware wd = new Windows.Firmware.WD_UpdaterFirmware();
                wd.OpenWindow();
            }
            catch (Exception ex)
            {
                // Catch exception if an error arrived.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// To know if configuration is ok.
        /// </summary>
        /// <returns></returns>
        public bool VerificationIfConfigIsOk()
        {
            // Starts as true and becomes false when any of the three room lists is empty, or when
            // any non-mechanical peripheral has a null or empty id. Null lists are replaced by
            // empty ones as a side effect, so callers can count them afterwards. If an exception
            // occurs, the value reached so far is returned.
            bool result = true;
            try
            {
                if (MainWindow.listRoomController.room.scenarios == null)
                {
                    MainWindow.listRoomController.room.scenarios = new List<AProject.Scenario>();
                }
                if (MainWindow.listRoomController.room.peripherals == null)
                {
                    MainWindow.listRoomController.room.peripherals = new List<AProject.Peripheral>();
                }
                if (MainWindow.listRoomController.room.supervisions == null)
                {
                    MainWindow.listRoomController.room.supervisions = new List<AProject.ModuleValueSupervision>();
                }
                // All three lists need entries. For example, 2 scenarios, 1 peripheral and 0
                // supervisions returns false without looking at any peripheral.
                if (MainWindow.listRoomController.room.scenarios.Count != 0 && MainWindow.listRoomController.room.peripherals.Count != 0 && MainWindow.listRoomController.room.supervisions.Count != 0)
                {
                    foreach (AProject.Peripheral item in MainWindow.listRoomController.room.peripherals)
                    {
                        // Peripherals of media MECHANICAL are exempt from the id rule; every other
                        // peripheral needs an id.
                        if (item.media != MediaType.MECHANICAL)
                        {
                            if (item.id == "" || item.id == null)
                            {
                                result = false;
                            }
                        }
                    }

                }
                else
                {
                    result = false;
                }

            }
            catch (Exception ex)
            {
                // Catch exception if an error arrived.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return result;
        }


        /// <summary>
        /// Dispose for the class.
        /// </summary>
        public void Dispose()
        {
            // The null checks let Dispose run before the worker or the report window exist. The
            // same MenuRoom can call it more than once, since Import invokes it in its finally
            // block.
            if (bwImportRoom != null)
            {
                bwImportRoom.Dispose();
                GC.SuppressFinalize(this.bwImportRoom);
            }
            if (this.wdReport != null)
            {
                this.wdReport.Dispose();
            }
        }
    }
}
