/*
 * Shows a message window with one close button over the room list's window. Callers fill its
 * labels and text and then call OpenWindow, as WD_UpdateParameters does. The button has two
 * behaviours. By default it goes through CloseWindow, which restores the owner's opacity and
 * passes true for the main window. After SetOnlyCloseProperty it closes directly and re-enables
 * whichever of three settings windows under the room list's menu exist. Window_KeyDown and
 * Window_Closing share the ALT_F4 flag so that an Alt+F4 press cancels one close.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;

namespace Product_Configuration_Tool.Windows
{
    /// <summary>
    /// Logique d'interaction pour WD_Message.xaml
    /// </summary>
    public partial class WD_Message : Window
    {
        BrushConverter bc = new BrushConverter();

        /// <summary>
        /// SetOnlyCloseProperty sets this flag. While it stays false, the button goes through
        /// CloseWindow.
        /// </summary>
        bool closeOnlyWindow = false;

        private bool ALT_F4;

        public WD_Message()
        {
            InitializeComponent();

            LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.titleMessageSend;
            LA_LibBtnCloseOrIgnoreOrYes.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelClose;

            // The handler is subscribed in code, which is how a button click reaches
            // BT_CloseOrIgnoreOrYes_Click.
            this.BT_CloseOrIgnoreOrYes.Click += BT_CloseOrIgnoreOrYes_Click;
        }

        public void OpenWindow()
        {
            try
            {
                Focus();
                // Without a room list controller no owner is set and nothing is dimmed.
                // CloseWindow's null check on Owner covers that case.
                if (MainWindow.listRoomController != null)
                {
                    Owner = Window.GetWindow(MainWindow.listRoomController);
                    Owner.Background = (Brush)bc.ConvertFrom("#000000");
                    Owner.Opacity = 0.6;
                }
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
                Show();
            }
            catch (Exception e)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e, null);
			}
        }

        public void CloseWindow()
        {
            try
            {
                if (Owner != null)
                    Owner.Opacity = 1;
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, true);
                Close();
            }
			catch (Exception e)
			{
				App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
			}
        }

        public void BT_CloseOrIgnoreOrYes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Close-only mode skips CloseWindow, so the owner's opacity and the main window
                // handle are left as they are.
                if (closeOnlyWindow == true)
                {
                    // Each of the three windows is re-enabled only if it exists. A null anywhere
                    // on the listRoomController.menu path throws after this window has already
                    // closed, and the catch logs it.
                    this.Close();
                    if (MainWindow.listRoomController.menu.stepsForARoom.peripherals.wdSettingThermo != null)
                        MainWindow.listRoomController.menu.stepsForARoom.peripherals.wdSettingThermo.IsEnabled = true;
                    if (MainWindow.listRoomController.menu.stepsForARoom.peripherals.windowSetting != null)
                        MainWindow.listRoomController.menu.stepsForARoom.peripherals.windowSetting.IsEnabled = true;
                    if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario != null)
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.IsEnabled = true;
                }
                else
                {
                    this.CloseWindow();
                }
            }
            catch (Exception exception)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exception, null);
            }
        }

        /// <summary>
        /// Switches the button to close-only mode. Nothing in this class resets the flag, so the
        /// mode lasts for this window's life.
        /// </summary>
        public void SetOnlyCloseProperty()
        {
            try
            {
                closeOnlyWindow = true;
            }
            catch (Exception exception)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exception, null);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Window_KeyDown sets this flag. Cancelling once and clearing it lets a later close
            // proceed.
            if (this.ALT_F4 == true)
            {
                e.Cancel = true;
                this.ALT_F4 = false;
                return;
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // The current key state is checked, so any key press while Alt and F4 are both held
            // arms the cancel.
            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                if (Keyboard.IsKeyDown(Key.F4))
                {
                    this.ALT_F4 = true;
                }
            }
        }
    }
}
