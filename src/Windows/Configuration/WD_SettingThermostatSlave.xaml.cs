/*
 * Shows a settings window for a slave thermostat peripheral, bound to a view model built from that
 * peripheral and the project's peripheral list. OpenWindow dims the owning window and disables the
 * process main window before showing this one non-modally; CloseWindow undoes both, unregisters
 * from the default Messenger and closes, and it also runs whenever a CloseSettingsWindowMessage is
 * received. The KeyDown and Closing handlers share the ALT_F4 flag so that a close started by
 * Alt+F4 is cancelled.
 */
using static Product_Configuration_Tool.AProject;
using GalaSoft.MvvmLight.Messaging;
using Product_Configuration_Tool.Windows.Configuration.Messages;
using Product_Configuration_Tool.Windows.Configuration.ViewModels;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Product_Configuration_Tool.Windows.Configuration
{
    public partial class WD_SettingThermostatSlave : Window
    {
        BrushConverter bc = new BrushConverter();

        //For catch popup event close 
        Boolean ALT_F4 = false;
        private readonly WD_SettingsThermostatSlaveViewModel _viewModel;

        public WD_SettingThermostatSlave(Peripheral currentPeripheral, List<Peripheral> peripheralsInProject)
        {
            InitializeComponent();
            // Stays registered until CloseWindow unregisters it, so the view model can close this
            // window by sending the message.
            Messenger.Default.Register<CloseSettingsWindowMessage>(this, OnCloseWindow);
            // IndexOf returns -1 when currentPeripheral is not in the list, and that value is
            // passed on unchanged.
            _viewModel = new WD_SettingsThermostatSlaveViewModel(currentPeripheral.info, currentPeripheral, peripheralsInProject, peripheralsInProject.IndexOf(currentPeripheral));
            this.DataContext = _viewModel;
        }

        private void OnCloseWindow(CloseSettingsWindowMessage obj)
        {
            CloseWindow();
        }

        /// <summary>
        /// OPEN SETTINGS WINDOW
        /// </summary>
        public void OpenWindow()
        {
            try
            {
                this.Owner = Window.GetWindow(MainWindow.listRoomController);
                Owner.Background = (Brush)bc.ConvertFrom("#000000");
                Owner.Opacity = 0.6;

                // The main window stays disabled while this window is open; only CloseWindow
                // enables it again.
                MouseUtilities.SetWindowEnabled(Process.GetCurrentProcess().MainWindowHandle, false);
                Show();
            }
            catch (Exception e) { App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e); }
        }

        /// <summary>
        /// CLOSE SETTINGS WINDOW
        /// </summary>
        public void CloseWindow()
        {
            try
            {
                // Throws if OpenWindow never set Owner; the error is then logged and Close is not
                // reached.
                Owner.Background = (Brush)bc.ConvertFrom("#FFFFFF");
                Owner.Opacity = 1;
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, true);
                Messenger.Default.Unregister<CloseSettingsWindowMessage>(this, OnCloseWindow);

                Close();
            }
            catch (Exception e) { App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e); }
        }
        #region EVENT CLOSING AREA

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Set by Window_KeyDown while Alt and F4 are held; resetting it lets the next close go
            // through.
            if (ALT_F4)
            {
                // Alt-F4 detected!
                e.Cancel = true;
                ALT_F4 = false;
            }

            // Runs even when the close was cancelled, so focus returns to the owner either way.
            if (Owner != null)
            {
                Owner.Activate();
            }
        }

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

        #endregion
    }
}
