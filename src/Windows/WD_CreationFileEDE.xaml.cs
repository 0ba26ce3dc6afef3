/*
 * Exports EDE data for one building to a CSV file chosen by the user. After the save dialog, it
 * walks the selected building's storeys, their spaces and their flow controllers, then the spaces
 * attached directly to the building. For each flow controller it loads the room controller, system
 * management data and supervisions into the shared MainWindow.listRoomController state, then calls
 * supervision.CreateFileEde with the same path. The window is owned by the project list window,
 * which stays dimmed until CloseWindow restores it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.DataModel;
using Product_Configuration_Tool.DataAccess;

namespace Product_Configuration_Tool.Windows
{
    /// <summary>
    /// Logique d'interaction pour WD_CreateFileEDE.xaml
    /// </summary>
    public partial class WD_CreateFileEDE : Window
    {
        /// <summary>
        /// Set on Alt+F4 by Window_KeyDown, then consumed by Window_Closing to cancel that one
        /// close, which would otherwise skip CloseWindow's restoring of the owner.
        /// </summary>
        private bool ALT_F4 = false;
        BrushConverter bc = new BrushConverter();
      
        public WD_CreateFileEDE()
        {
            InitializeComponent();
            LA_Title.Content = MainWindow.translatorManager.translatorManagerTitle.titleGenerateEde;
            LA_Cancel.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelCancel;
            LA_LibBtnOk.Content = MainWindow.translatorManager.translatorManagerLabels.generateEde;
            TB_SelectRC.Text = MainWindow.translatorManager.translatorManagerTitle.titleGenerateEde;
            this.BT_Cancel.Click += BT_Cancel_Click;
            this.BT_Ok.Click += BT_Ok_Click;
        }

        private void BT_Ok_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string filePath = "";
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.InitialDirectory = ApplicationSettings.MyDocumentsDirPath;
                // The pattern *.csv* also lists files with text after .csv in their names.
                dlg.Filter = "CSV Files (*.csv*)|*.csv*";
                
                // Show save file dialog box
                Nullable<bool> result = dlg.ShowDialog();


                // Process save file dialog box results
                if (result == true)
                {
                    if (dlg.FileName != "")
                    {
                        filePath = dlg.FileName;
                        // The extension is added only when .csv appears nowhere in the name, and
                        // the check is case-sensitive. "report" becomes "report.csv",
                        // "report.csv.bak" is kept as is, and "REPORT.CSV" becomes
                        // "REPORT.CSV.csv".
                        if (!(filePath.Contains(".csv")))
                        {
                            filePath += ".csv";
                        }

                        // Any existing file is removed first, so the run starts with no file at
                        // that path, and every CreateFileEde call in this run gets the same path.
                        if (System.IO.File.Exists(filePath))
                        {
                            System.IO.File.Delete(filePath);
                        }


                        // SelectedIndex is -1 when no building is chosen. The indexing below then
                        // throws, the error is only logged, and the window stays open because the
                        // CloseWindow call at the end is skipped.
                        int building = CB_Building.SelectedIndex;
                        // The infoProject names are set level by level, so at each CreateFileEde
                        // call they hold the building, storey, space and flow controller currently
                        // being exported.
                        MainWindow.listRoomController.room.infoProject.nameBuilding = MainWindow.projectList.buildings[building].ElementName;
                        foreach(BuildingStorey buildingStorey in MainWindow.projectList.buildings[building].BuildingStoreys)
                        {
                            MainWindow.listRoomController.room.infoProject.nameFloor = buildingStorey.ElementName;
                            foreach (Space space in buildingStorey.Spaces)
                            {

                                MainWindow.listRoomController.room.infoProject.nameSpace = space.ElementName;
                                foreach (FlowController flowController in space.FlowControllers)
                                {
                                    MainWindow.listRoomController.room.infoProject.nameFlowController = flowController.ElementName;
                                    // Each flow controller gets a fresh list holding only its own
                                    // room controller, so no peripheral from the previous
                                    // controller remains.
                                    MainWindow.listRoomController.room.peripherals = new List<Peripheral>();
                                    Peripheral peripheral = DataAccessTool.GetRoomControllerByFlowController(flowController.ElementId);
                                    MainWindow.listRoomController.room.peripherals.Add(peripheral);
                                    MainWindow.listRoomController.room.SystemManagementSynthesis = DataAccessTool.GetSystemManagementFromFlowController(flowController.ElementId);
                                    // A stored bacnetInstance of 0 counts as unset, and the
                                    // instance is then derived from the room controller's MAC
                                    // address. Either way the value goes into systemManagement,
                                    // not into SystemManagementSynthesis.
                                    if (MainWindow.listRoomController.room.SystemManagementSynthesis.bacnetInstance == 0)
                                    {
                                        BacnetInstanceCalculateFromMacAddress(peripheral.id, out MainWindow.listRoomController.systemManagement.bacnetInstance);
                                    }
                                    else
                                    {
                                        MainWindow.listRoomController.systemManagement.bacnetInstance = MainWindow.listRoomController.room.SystemManagementSynthesis.bacnetInstance;
                                    }
                                    MainWindow.listRoomController.room.supervisions = DataAccessTool.GetSupervisions(flowController.ElementId);
                                    // Only the path and a flag are passed here. Everything else
                                    // this loop gathers is left in the shared listRoomController
                                    // fields set just above, before this call.
                                    MainWindow.listRoomController.supervision.CreateFileEde(filePath, true);
                                }
                            }
                        }

                        // Spaces attached directly to the building are exported after the storeys,
                        // with no floor.
                        MainWindow.listRoomController.room.infoProject.nameFloor = "";
                        foreach (Space space in MainWindow.projectList.buildings[building].Spaces)
                        {
                            MainWindow.listRoomController.room.infoProject.nameSpace = space.ElementName;
                            foreach (FlowController flowController in space.FlowControllers)
                            {
                                MainWindow.listRoomController.room.infoProject.nameFlowController = flowController.ElementName;
                                // Same per-controller steps as in the storey loop above.
                                MainWindow.listRoomController.room.peripherals = new List<Peripheral>();
                                Peripheral peripheral = DataAccessTool.GetRoomControllerByFlowController(flowController.ElementId);
                                MainWindow.listRoomController.room.peripherals.Add(peripheral);
                                MainWindow.listRoomController.room.SystemManagementSynthesis = DataAccessTool.GetSystemManagementFromFlowController(flowController.ElementId);
                                if (MainWindow.listRoomController.room.SystemManagementSynthesis.bacnetInstance == 0)
                                {
                                    BacnetInstanceCalculateFromMacAddress(peripheral.id, out MainWindow.listRoomController.systemManagement.bacnetInstance);
                                }
                                else
                                {
                                    MainWindow.listRoomController.systemManagement.bacnetInstance = MainWindow.listRoomController.room.SystemManagementSynthesis.bacnetInstance;
                                }
                                MainWindow.listRoomController.room.supervisions = DataAccessTool.GetSupervisions(flowController.ElementId);
                                MainWindow.listRoomController.supervision.CreateFileEde(filePath, true);
                            }
                        }
                    }
                }
                // Also reached when the dialog is cancelled or no name is given, so the window
                // closes either way; only an exception keeps it open.
                this.CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);

            }
        }

        private void BT_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        private void BacnetInstanceCalculateFromMacAddress(string macAddress, out int InstanceBacnet)
        {
            try
            {
                // Takes the characters from index 12 onward, removes the colons and parses the
                // rest as hexadecimal. For example, 00:11:22:33:44:55 gives 44:55, then 4455, then
                // 17493. A too-short string or non-hex characters throw, and the instance falls
                // back to 0 with the error logged.
                int instance = Convert.ToInt32(macAddress.Substring(12).Replace(":", ""), 16);
                InstanceBacnet = instance;
            }
            catch (Exception ex)
            {
                InstanceBacnet = 0;
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// METHODS
        /// </summary>
        public void OpenWindow()
        {
            try
            {
                // The project list window becomes Owner, which CloseWindow needs in order to undo
                // the dimming.
                this.Owner = Window.GetWindow(MainWindow.projectList);

                // background the window attach
                Owner.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#000000");
                Owner.Opacity = 0.6;

                // desactivate site
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);

                this.Show();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        public void CloseWindow()
        {
            try
            {
                // background the window attach
                Owner.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFFFFF");
                Owner.Opacity = 1;

                // reactivate site
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, true);
                // The owner is restored before Close, because Window_Closing does not restore it.
                this.Close();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.ALT_F4 == true)
            {
                // An Alt+F4 close is cancelled once and the flag cleared, so that the window is
                // closed only through CloseWindow.
                e.Cancel = true;
                this.ALT_F4 = false;
            }
        }
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                if (Keyboard.IsKeyDown(Key.F4))
                {
                    // Both keys must be held during the same KeyDown for the flag to be set.
                    this.ALT_F4 = true;
                }
            }
        }
    }
}
