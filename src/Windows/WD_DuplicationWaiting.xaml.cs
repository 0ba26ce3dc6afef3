/*
 * Shows a waiting window above the room list's window, with a title and message from the caller
 * and a wait animation. OpenWindow sets the owner, darkens and dims it, and passes false for the
 * process main window to MouseUtilities before calling Show. CloseWindow undoes each of these
 * steps: it stops the animation, enables the owner, sets its background to white and its opacity
 * to 1, and passes true before closing. Window_KeyDown and Window_Closing share the ALT_F4 flag so
 * that an Alt+F4 press cancels one close.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;

namespace Product_Configuration_Tool.Windows
{
    /// <summary>
    /// Logique d'interaction pour WD_DuplicationWaiting.xaml
    /// </summary>
    public partial class WD_DuplicationWaiting : Window
    {
        BrushConverter bc = new BrushConverter();

        private bool ALT_F4;

        public WD_DuplicationWaiting()
        {
            InitializeComponent();

            LA_NoOrRetry.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelCancel;
        }


        public void OpenWindow(string title, string message)
        {
            try
            {
                // BeginInvoke queues the animation start on the window's dispatcher, so it runs
                // later, once the dispatcher reaches it.
                Dispatcher.BeginInvoke(new Action(() => { GIF_Wait.ShowAndStartAnimate(); }));
                LA_TitleWindow.Content = title;
                TB_MessageWaiting.Text = message;
                Focus();
                // A failure at any step, such as a null owner, is caught and logged below, and
                // Show is then never reached.
                Owner = Window.GetWindow(MainWindow.listRoomController);
                Owner.Background = (Brush)bc.ConvertFrom("#000000");
                Owner.Opacity = 0.6;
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
                // The stop is queued the same way as the start, so it may run after the Close call
                // below.
                Dispatcher.BeginInvoke(new Action(() => { GIF_Wait.StopAnimate(); }));
                Owner.IsEnabled = true;
                Owner.Background = (Brush)bc.ConvertFrom("#FFFFFF");
                Owner.Opacity = 1;
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, true);
                Close();
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Window_KeyDown sets this flag. Cancelling once and clearing it lets the next close,
            // such as the one from CloseWindow, proceed.
            if (this.ALT_F4 == true)
            {
                e.Cancel = true;
                this.ALT_F4 = false;
                return;
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard.IsKeyDown reads the current key state, so any key press while Alt and F4
            // are both held sets the flag.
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
