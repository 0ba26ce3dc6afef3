/*
 * A warning dialog asks, in translated text, whether to transfer firmware, naming the first
 * peripheral of the current room when there is one. OpenWindow dims the list-room window it takes
 * as owner and disables the process main window before showing itself; CloseWindow undoes both and
 * then closes. The key handler sets a flag when Alt+F4 is held, and the closing handler uses that
 * flag to cancel one close. Errors while opening or closing go to the application's error manager
 * instead of being thrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows.Media.Animation;
using System.Linq;

namespace Product_Configuration_Tool.Windows.Firmware
{
    /// <summary>
    /// Interaction logic for WD_WarningTransfertFirmware.xaml
    /// </summary>
    /// 
    public partial class WD_WarningTransfertFirmware : Window
    {
        /// <summary>
        /// Set by Window_KeyDown and cleared by Window_Closing, so each Alt+F4 press cancels at
        /// most one close.
        /// </summary>
        bool ALT_F4 = false;

        // CONSTRUCTOR WD_WarningTransfertFirmware
        public WD_WarningTransfertFirmware()
        {
            InitializeComponent();

            LA_TitleWindow.Content = MainWindow.translatorManager.translatorManagerTitle.titleFirmware;

            TB_Title.Text = MainWindow.translatorManager.translatorManagerTitle.attention;
            // The id of the first peripheral is shown when a room with peripherals is available.
            var room = MainWindow.listRoomController != null ? MainWindow.listRoomController.room : null;
            // Null checks cover a missing controller, room or peripheral list, and an empty list.
            // If the first peripheral's id is 5, the text is the message plus " 5 ?"; with no
            // peripherals it is the message plus "  ?".
            TB_MessageUpdate.Text = MainWindow.translatorManager.translatorManagerMessages.messageUpdateFirmwareTransfert1 + " " + ((room != null && room.peripherals != null && room.peripherals.Any()) ? room.peripherals[0].id + "" : "") + " ?";
            TB_MessageUpdateAnswer.Text = MainWindow.translatorManager.translatorManagerMessages.messageUpdateFirmwareTransfert;
            LA_NoOrRetry.Content = MainWindow.translatorManager.translatorManagerVariables.no;
            LA_LibBtnCloseOrIgnoreOrYes.Content = MainWindow.translatorManager.translatorManagerVariables.yes;
        }

        public void OpenWindow()
        {
            try
            {
                this.Focus();
                    
                // With no controller, Owner stays null, so nothing is dimmed here and CloseWindow
                // skips restoring opacity.
                if (MainWindow.listRoomController != null)
                {
                    /// Forcer le owner de la WD sur la WD de ListRoomController       
                    Owner = Window.GetWindow(MainWindow.listRoomController);
                    Owner.Opacity = 0.6;
                }
                /// Desactivation window principale
                MouseUtilities.SetWindowEnabled(Process.GetCurrentProcess().MainWindowHandle, false);

                // Show is non-modal, so disabling the main window above is what blocks input to it
                // while this dialog is open.
                this.Show();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        public void CloseWindow()
        { 
            try
            {
                /// dé-assombrir WD ListRoomControler
                if (Owner != null)
                    Owner.Opacity = 1;
                 // The main window is re-enabled even when there is no owner.
                 MouseUtilities.SetWindowEnabled(Process.GetCurrentProcess().MainWindowHandle, true);

                // Close raises Window_Closing, which cancels it if the Alt+F4 flag is still set.
                this.Close();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
           

        /// Handle for alt+f4  
        /// ************************************************************************************************************************************************************

        #region Window Closing and KeyDown Events

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (ALT_F4 == true)
            {
                // The flag is cleared after cancelling, so the next close attempt, such as
                // CloseWindow, succeeds.
                e.Cancel = true;
                ALT_F4 = false;
                return;
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Key states are read directly, so either Alt key held together with F4 sets the flag.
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
