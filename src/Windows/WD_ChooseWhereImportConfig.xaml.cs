/*
 * Lets the user choose where a configuration import comes from: from files, which hands over to
 * the menu's Import, or from the room controller itself. The controller path looks up the device
 * over BACnet by the current room's first peripheral id and downloads PCT_CONF.CR over FTP into
 * the configuration folder. It unwraps that file if it is a zip holding a file of the same name,
 * then passes the path to the menu's bwImportRoom background worker. A waiting window is shown
 * meanwhile; on failure paths it is closed and a WD_Message explains the failure.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.IO;
using static Product_Configuration_Tool.BacnetTool;
using ICSharpCode.SharpZipLib.Zip;

namespace Product_Configuration_Tool.Windows
{
    /// <summary>
    /// Logique d'interaction pour WD_ChooseWhereImportConfig.xaml
    /// </summary>
    public partial class WD_ChooseWhereImportConfig : Window
    {
        /// <summary>
        /// Set by Window_KeyDown when Alt+F4 is held. Window_Closing cancels that one close and
        /// resets the flag, because closing that way would skip CloseWindow and leave the owner
        /// dimmed.
        /// </summary>
        private bool ALT_F4 = false;
        BrushConverter bc = new BrushConverter();
        Images images = new Images();


        public WD_ChooseWhereImportConfig()
        {
            InitializeComponent();
            LA_Cancel.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelCancel;
            LA_Title.Content = MainWindow.translatorManager.translatorManagerTitle.titleImport;
            LA_ImportByRc.Text = MainWindow.translatorManager.translatorManagerLabels.importFromRc;
            LA_LibBtn.Text = MainWindow.translatorManager.translatorManagerLabels.importFromFiles;
        }

        /// <summary>
        /// METHODS
        /// </summary>

        public void OpenWindow()
        {
            try
            {
                // CloseWindow relies on this Owner being set, so it must not run before
                // OpenWindow.
                this.Owner = Window.GetWindow(MainWindow.listRoomController);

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
                this.Close();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);

            }
        }

        /// <summary>
        /// EVENTS
        /// </summary>

        // close window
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
        private void BT_Import_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Closing first restores the owner and re-enables the main window before the file
                // import starts.
                CloseWindow();
                MainWindow.listRoomController.menu.Import();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);

            }
        }
        private void BT_ImportByRc_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The chooser is closed before the slow steps, so only the waiting window is shown
                // over the list.
                CloseWindow();
                
                // The transfer window is created only to reach its middleFTP helper; this method
                // never shows it.
                Windows.Transfert.WD_Transfert transfert = new Transfert.WD_Transfert();
                MainWindow.listRoomController.menu.windowWait = new WD_WindowWaiting();
                MainWindow.listRoomController.menu.windowWait.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.titleImport, MainWindow.translatorManager.translatorManagerMessages.messageImport);

                BacnetDevice bacnetDevice;
                // TestConnexion fills bacnetDevice and MainWindow.AddressIp. When IpDevice is
                // null, TestConnexion has already queued its own error message, so the else branch
                // below only closes the waiting window.
                TestConnexion(out bacnetDevice);
                if (bacnetDevice.IpDevice != null)
                {
                    transfert.middleFTP.DeletedFilesInFileConfig();
                    // A false return leads to the same failure message as a downloaded file that
                    // is missing.
                    if (transfert.middleFTP.DownloadFile("PCT_CONF.CR", MainWindow.AddressIp, MainWindow.user, MainWindow.password))
                    {
                        if (System.IO.File.Exists(ApplicationSettings.FileConfigDirPath + @"\PCT_CONF.CR") == true)
                        {
                            try
                            {
                                ZipFile zipFile = new ZipFile(ApplicationSettings.FileConfigDirPath + @"\PCT_CONF.CR");
                                // TestArchive(false) checks the archive structure without testing
                                // entry data. A file that is not a zip makes the ZipFile
                                // constructor throw; the catch below logs it, and the file is then
                                // imported unchanged.
                                if (zipFile.TestArchive(false) == true)
                                {
                                    FastZip fastZip = new FastZip();
                                    // Extracts into a PCT_CONF subfolder only the entries whose
                                    // names match the include filter +.CR$.
                                    fastZip.ExtractZip(ApplicationSettings.FileConfigDirPath + @"\PCT_CONF.CR", ApplicationSettings.FileConfigDirPath + @"\PCT_CONF", "+.CR$");

                                    if (System.IO.File.Exists(ApplicationSettings.FileConfigDirPath + @"\PCT_CONF\PCT_CONF.CR"))
                                    {
                                        // When the archive wrapped a file of the same name, the
                                        // outer archive is closed so its file is no longer held
                                        // open. It is then deleted and replaced by the extracted
                                        // file, and the subfolder is removed. Directory.Delete
                                        // without the recursive flag throws if the folder still
                                        // holds anything, and the catch below logs that.
                                        zipFile.Close();
                                        zipFile = null;
                                        GC.Collect();
                                        System.IO.File.Delete(ApplicationSettings.FileConfigDirPath + @"\PCT_CONF.CR");
                                        File.Move(ApplicationSettings.FileConfigDirPath + @"\PCT_CONF\PCT_CONF.CR", ApplicationSettings.FileConfigDirPath + @"\PCT_CONF.CR");
                                        Directory.Delete(ApplicationSettings.FileConfigDirPath + @"\PCT_CONF");
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // Every failure while unwrapping is logged with this one message.
                                // The import below still runs on whatever file is at PCT_CONF.CR.
                                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, new Exception("CR file download is not compressed file"));
                            }

                            // The import runs on the menu's background worker, which receives the
                            // file path as its argument.
                            MainWindow.listRoomController.menu.bwImportRoom.RunWorkerAsync(ApplicationSettings.FileConfigDirPath + @"\PCT_CONF.CR");
                        }
                        else
                        {
                            // Same failure message as a failed download, built on a fresh
                            // WD_Message.
                            MainWindow.listRoomController.menu.windowWait.CloseWindow();

                            WD_Message message = new WD_Message();
                            message.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.titleMessageImport;
                            message.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.resultFailImport;
                            message.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                            message.TB_ConfOKOrNotOk.Text = MainWindow.translatorManager.translatorManagerMessages.messageImportRC;
                            message.OpenWindow();
                        }
                    }
                    else
                    {
                        MainWindow.listRoomController.menu.windowWait.CloseWindow();

                        WD_Message message = new WD_Message();
                        message.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.titleMessageImport;
                        message.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.resultFailImport;
                        message.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                        message.TB_ConfOKOrNotOk.Text = MainWindow.translatorManager.translatorManagerMessages.messageImportRC;
                        message.OpenWindow();
                    }
                }
                else
                {
                    MainWindow.listRoomController.menu.windowWait.CloseWindow();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);

            }
        }
        public void TestConnexion(out BacnetDevice bacnetDevice)
        {
            bacnetDevice = new BacnetDevice();
            try
            {
                // Clearing the shared address makes the lookup below run on every call, so an
                // address found for an earlier device is not reused.
                MainWindow.AddressIp = "";
                if (MainWindow.AddressIp == "")
                {
                    // The device is looked up by the id of the room's first peripheral. An empty
                    // peripherals list throws here, and the error is only logged, leaving
                    // bacnetDevice as the instance created above.
                    MainWindow.listRoomController.classbacnet.WaitForConnection(out bacnetDevice, MainWindow.listRoomController.room.peripherals[0].id);
                    if (bacnetDevice.IpDevice != null)
                    {
                        MainWindow.AddressIp = bacnetDevice.IpDevice.Address.ToString();
                    }
                }
                if (MainWindow.AddressIp == "")
                {
                    // BeginInvoke queues the message on this window's dispatcher. Called from the
                    // click handler on the UI thread, the message appears only after that handler
                    // returns.
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        // The message text ends with the peripheral id that was searched for,
                        // followed by a period.
                        Run run = new Run(MainWindow.translatorManager.translatorManagerMessages.messageNoIp + MainWindow.listRoomController.room.peripherals[0].id + ".");

                        WD_Message message = new WD_Message();
                        message.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.titleMessageImport;
                        message.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.resultFailImport;
                        message.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                        message.TB_ConfOKOrNotOk.Inlines.Add(run);
                        message.OpenWindow();
                    }));
                }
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
                // The Alt+F4 close is cancelled once, and the flag is cleared so closes through
                // CloseWindow still work.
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


                    // Only Alt+F4 sets the flag; F4 alone or Alt with another key leaves it false.
                    this.ALT_F4 = true;
                }
            }
        }
    }
}
