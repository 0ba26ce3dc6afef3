using GalaSoft.MvvmLight.Messaging;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Product_Configuration_Tool.Windows
{
    /// <summary>
    /// Logique d'interaction pour WD_WindowWaiting.xaml
    /// </summary>
    public partial class WD_WindowWaiting : Window
    {
        private BrushConverter bc = new BrushConverter();
        private bool ALT_F4;

        public WD_WindowWaiting()
        {
            InitializeComponent();
            // Enregistre un MessengerInstance pour être notifiés des évènements "ScanBacnetMessage" 
            Messenger.Default.Register<ScanBacnetMessage>(this, OnReceiveScanBacnetMessage);
        }

        /// <summary>
        /// Méthode pour recevoir les évènements "OnReceiveScanBacnetMessage"
        /// </summary>
        /// <param name="scanMessage">le message reçu</param>
        private void OnReceiveScanBacnetMessage(ScanBacnetMessage scanMessage)
        {
            // Update l'affichage dans le thread principal (thread IHM)
            this.Dispatcher.BeginInvoke(new Action(() =>
            {

                // Met à jour le message
                TB_MessageWaiting.Text = scanMessage.Message;
            }));
        }


        /// <MethodName>OpenWindow</MethodName>
        /// <Creation Date="30/08/2018"></Creation>
        /// <Description> Open the window with message</Description>
        /// <ReturnType>None</ReturnType>
        /// <Parameter Name="title"> le titre de la fenêtre</Parameter>
        /// <Parameter Name="message"> le message affiché au client</Parameter>
        public void OpenWindow(string title, string message)
        {
            try
            {
                // The animation start is queued on the dispatcher, so it runs after the window is
                // shown rather than inside this call.
                this.Dispatcher.BeginInvoke(new Action(() => { GIF_Wait.ShowAndStartAnimate(); }));
                LA_TitleWindow.Content = title;
                TB_MessageWaiting.Text = message;

                this.Focus();
                // The owner is the window that holds MainWindow.listRoomController; CloseWindow
                // relies on Owner being set here, so it must not run before OpenWindow.
                this.Owner = Window.GetWindow(MainWindow.listRoomController);
                this.Owner.Background = (Brush)bc.ConvertFrom("#000000");
                this.Owner.Opacity = 0.6;
                // Disables the process main window at the native level as well, so it takes no
                // mouse or keyboard input while the wait runs.
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
                this.Show();
            }
            catch (Exception Ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, Ex, null);
            }
        }


        /// <MethodName>CloseWindow</MethodName>
        /// <Creation Date="30/08/2018"></Creation>
        /// <Description> Close the window</Description>
        /// <ReturnType>None</ReturnType>
        public void CloseWindow()
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() => { GIF_Wait.StopAnimate(); }));

                // Undoes the dimming and disabling done in OpenWindow; each change there needs its
                // reverse here, or the main window stays dark or locked.
                this.Owner.IsEnabled = true;
                this.Owner.Background = (Brush)bc.ConvertFrom("#FFFFFF");
                this.Owner.Opacity = 1;
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, true);

                this.Close();
            }
            catch (Exception Ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, Ex, null);
            }
        }

        /// <MethodName>Window_Closing</MethodName>
        /// <Creation Date="30/08/2018"></Creation>
        /// <Description> Cancel the closing when it comes from Alt+F4</Description>
        /// <ReturnType>None</ReturnType>
        /// <Parameter Name="CancelEventArgs"> The parameter of event closing</Parameter>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Cancels exactly one close after Alt+F4 and clears the flag, so the next close (for
            // example from CloseWindow) goes through.
            if (ALT_F4)
            {
                e.Cancel = true;
                ALT_F4 = false;
                return;
            }
        }

        /// <MethodName>Window_KeyDown</MethodName>
        /// <Creation Date="30/08/2018"></Creation>
        /// <Description> Detect the key pressed</Description>
        /// <ReturnType>None</ReturnType>
        /// <Parameter Name="KeyEventArgs"> The parameter of keyboad event</Parameter>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Only sets a flag; the close itself is refused in Window_Closing. The flag is armed
            // only while this window has keyboard focus, so Alt+F4 pressed elsewhere is not
            // caught.
            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
                if (Keyboard.IsKeyDown(Key.F4))
                    ALT_F4 = true;
        }
    }

    /// <summary>
    /// Sent through Messenger.Default; every open waiting window shows its Message as the status
    /// text.
    /// </summary>
    public class ScanBacnetMessage
    {
        /// Constructeur
        public ScanBacnetMessage(string message)
        {
            Message = message;
        }

        public string Message { get; set; }
    }
}
