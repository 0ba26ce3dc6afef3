/*
 * Shows a user-interface settings window whose view model is created from a title and later filled
 * with one peripheral's parameters through LoadListParam. OpenWindow turns the owning window's
 * background black at 0.6 opacity and disables the process main window before a non-modal Show;
 * CloseWindow restores a white background, full opacity and input, unregisters from the default
 * Messenger and closes. A CloseSettingsWindowMessage received through that Messenger also calls
 * CloseWindow. Window_KeyDown sets the ALT_F4 flag and Window_Closing uses it to cancel that
 * close.
 */
using static Product_Configuration_Tool.AProject;
using GalaSoft.MvvmLight.Messaging;
using Product_Configuration_Tool.Windows.Configuration.Messages;
using Product_Configuration_Tool.Windows.Configuration.ViewModels;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Logique d'interaction pour WD_SettingUserInterface.xaml
    /// </summary>
    public partial class WD_SettingUserInterface : Window
    {
        BrushConverter bc = new BrushConverter();

        //For catch popup event close 
        Boolean ALT_F4 = false;
        private readonly WD_SettingsUserInterfaceViewModel _viewModel;

        public WD_SettingUserInterface(string title)
        {
            // Registration happens before the view model exists, so the view model can send the
            // close message from its first use.
            InitializeComponent();
            Messenger.Default.Register<CloseSettingsWindowMessage>(this, OnCloseWindow);
            _viewModel = new WD_SettingsUserInterfaceViewModel(title);
            this.DataContext = _viewModel;
        }

        

        /// <summary>
        /// Can be called before or after OpenWindow; any exception from InitParameters is logged at
        /// low priority and the window stays open.
        /// </summary>
        public void LoadListParam(Peripheral peripheral)
        {
            try
            {
                _viewModel.InitParameters(peripheral);
            }
            catch (Exception e) { App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e); }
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
                // The owner is the window that hosts the room controller, and CloseWindow relies
                // on it being set here.
                this.Owner = Window.GetWindow(MainWindow.listRoomController);
                Owner.Background = (Brush)bc.ConvertFrom("#000000");
                Owner.Opacity = 0.6;

                // Non-modal Show returns at once; the disabled main window is what keeps the user
                // in this window.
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
                Owner.Background = (Brush)bc.ConvertFrom("#FFFFFF");
                Owner.Opacity = 1;
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, true);
                // Unregistering here stops a later message from calling CloseWindow on an already
                // closed window.
                Messenger.Default.Unregister<CloseSettingsWindowMessage>(this, OnCloseWindow);

                Close();
            }
            catch (Exception e) { App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e); }
        }

        #region EVENT CLOSING AREA
        /// <summary>
        /// EVENT OR CLOSING AREA
        /// </summary>

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A close with the flag set is cancelled and the flag is cleared, so only that one
            // attempt is blocked.
            if (ALT_F4)
            {
                // Alt-F4 detected!
                e.Cancel = true;
                ALT_F4 = false;
            }

            if (Owner != null)
            {
                Owner.Activate();
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Checks the live keyboard state rather than e.Key, so Alt and F4 held together are
            // detected whichever was pressed last.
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
