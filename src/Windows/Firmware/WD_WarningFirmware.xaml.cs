/*
 * Shows a translated warning about a firmware update with Yes and No labels. While it is open, the
 * owner is dimmed and the process main window is disabled; CloseWindow restores both. Alt+F4 is
 * swallowed once.
 */
using System;
using System.Windows;

namespace Product_Configuration_Tool.Windows.Firmware
{
    public partial class WD_WarningFirmware : Window
    {
        #region Constructor
        /// <summary>
        /// Fills the title, the warning texts and the Yes/No labels from the translator.
        /// </summary>
        public WD_WarningFirmware()
        {
            InitializeComponent();

            LA_TitleWindow.Content = MainWindow.translatorManager.translatorManagerTitle.titleFirmware;
            TB_Title.Text = MainWindow.translatorManager.translatorManagerTitle.attention;
            TB_MessageUpdate.Text = MainWindow.translatorManager.translatorManagerMessages.messageUpdateFirmware;
            TB_MessageUpdateAnswer.Text = MainWindow.translatorManager.translatorManagerMessages.messageUpdateFirmwareContinueTransfert;

            LA_NoOrRetry.Content = MainWindow.translatorManager.translatorManagerVariables.no;
            LA_LibBtnCloseOrIgnoreOrYes.Content = MainWindow.translatorManager.translatorManagerVariables.yes;
        }
        #endregion

        #region ALT_F4 Method
        private bool ALT_F4 = false;

        #region Public Method
        public void OpenWindow()
        {
            try
            {
                this.Focus();

                // Window.GetWindow throws on null, so without a controller the window opens
                // unowned and nothing is dimmed.
                if (MainWindow.listRoomController != null)
                {
                    this.Owner = GetWindow(MainWindow.listRoomController);
                    this.Owner.Opacity = 0.6;
                }

                // The main window is disabled whether or not an owner was set.
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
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
                // Owner is null if none was set at open.
                if (this.Owner != null)
                {
                    this.Owner.Opacity = 1;
                }
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, true);
                Close();
            }
            catch (Exception ex)
            {
                // Close errors are logged at low priority.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Cancels one close after Alt+F4, then clears the flag.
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
            // Alt and F4 held together set the flag read by Window_Closing.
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
