/*
 * Shows an "update available" notice with an install button. Clicking it opens a yes/no
 * WD_Message. "No" closes the message. "Yes" dims the window that holds the room list and disables
 * the process's main window through its native handle. It then runs Updater.UpdateInstallation
 * synchronously and restores the dimming and the enabled state in a finally block. The click
 * handlers share the windowsMessage field, which is replaced on each install click.
 */
using Product_Configuration_Tool.Windows;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Product_Configuration_Tool.UC
{
    /// <summary>
    /// Interaction logic for UC_MenuUpdate.xaml
    /// </summary>
    public partial class UC_MenuUpdate : UserControl
    {
        #region Attribute
        Updater updater;
        WD_Message windowsMessage;
        /// <summary>
        /// Used to turn the "#000000" colour string into the black brush that dims the owner
        /// window.
        /// </summary>
        BrushConverter bc = new BrushConverter();
        #endregion
        #region Constructor
        public UC_MenuUpdate()
        {
            InitializeComponent();
            updater = new Updater();
            LA_LibNews.Content = MainWindow.translatorManager.translatorManagerTitle.labelTitleUpdateSoftwareAvailable;
            TB_NewRelease.Text = MainWindow.translatorManager.translatorManagerMessages.messageUpdateSoftwareAvailable;
        }
        #endregion
        #region Methods private
        private void BT_UpdateInstallation_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A new message window is built on each click, so the Yes and No handlers are
                // attached only to that instance.
                windowsMessage = new WD_Message();
                windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.titleUpdateApplication;
                windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageUpdateApplication;
                windowsMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                windowsMessage.LA_LibBtnCloseOrIgnoreOrYes.Content = MainWindow.translatorManager.translatorManagerLabels.yes;
                windowsMessage.BT_CloseOrIgnoreOrYes.Click += new RoutedEventHandler(UpdateInstallation);
                windowsMessage.BO_NoOrRetry.Visibility = System.Windows.Visibility.Visible;
                windowsMessage.LA_NoOrRetry.Content = MainWindow.translatorManager.translatorManagerLabels.no;
                windowsMessage.BT_NoOrRetry.Click += new RoutedEventHandler(BT_NoOrRetry_Click);
                windowsMessage.OpenWindow();
            }
            catch (Exception exp)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, exp);
            }
        }
        private void UpdateInstallation(object sender, RoutedEventArgs e)
        {
            // Declared outside the try so the finally block can see them. While they still hold
            // these defaults, the finally block skips the matching restore step.
            Window owner = null;
            Brush previousBackground = null;
            double previousOpacity = 1.0;
            IntPtr mainHandle = IntPtr.Zero;
            try
            {
                this.Focus();
                // The message is owned by the window that contains the room list, and that window
                // is the one that gets dimmed.
                windowsMessage.Owner = Window.GetWindow(MainWindow.listRoomController);
                owner = windowsMessage.Owner;
                // The original background and opacity are saved before they are overwritten, so
                // the finally block can put them back.
                previousBackground = owner.Background;
                previousOpacity = owner.Opacity;
                windowsMessage.Owner.Background = (Brush)bc.ConvertFrom("#000000");
                // The owner is shown black at 60% opacity while the update runs.
                windowsMessage.Owner.Opacity = 0.6;
                // The main window is re-enabled and the owner restored if
                // UpdateInstallation returns or throws.
                mainHandle = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                MouseUtilities.SetWindowEnabled(mainHandle, false);
                // This call runs on the UI thread, so the finally block runs only once it returns
                // or throws.
                updater.UpdateInstallation();
            }
            catch (Exception exp)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, exp);
            }
            finally
            {
                // A zero handle means the window was never disabled, so there is nothing to
                // re-enable.
                if (mainHandle != IntPtr.Zero)
                {
                    MouseUtilities.SetWindowEnabled(mainHandle, true);
                }
                if (owner != null)
                {
                    owner.Background = previousBackground;
                    owner.Opacity = previousOpacity;
                }
            }
        }

        private void BT_NoOrRetry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // "No" only closes the message. No update is started.
                windowsMessage.CloseWindow();
            }
            catch (Exception exp)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exp);
            }
        }
        #endregion
    }
}
