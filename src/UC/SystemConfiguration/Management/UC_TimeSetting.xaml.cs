/*
 * Shows SNTP time-setting controls with translated labels, blocks typed characters that are not
 * numeric, and enables the SNTP server box only while the On button is checked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Product_Configuration_Tool.UC.SystemConfiguration.Management
{
    /// <summary>
    /// Logique d'interaction pour UC_TimeSetting.xaml
    /// </summary>
    /// 
    public partial class UC_TimeSetting : UserControl
    {
        public UC_TimeSetting()
        {
            InitializeComponent();

            LA_SNTP.Content = MainWindow.translatorManager.translatorManagerLabels.labelSNTP;
            LA_SntpServer.Content = MainWindow.translatorManager.translatorManagerLabels.labelSntpServer;
            RB_SntpOn.Content = MainWindow.translatorManager.translatorManagerLabels.radioButtonSntpOn;
            RB_SntpOff.Content = MainWindow.translatorManager.translatorManagerLabels.radioButtonSntpOff;
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                // Only the last character of e.Text is tested, and Char.IsNumber also accepts
                // non-ASCII numeric characters; setting Handled true drops the input. An empty
                // e.Text makes the index -1, which throws and is logged at low priority.
                if (!Char.IsNumber(e.Text, e.Text.Length - 1))
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void RB_SntpOnOff_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Reads RB_SntpOn rather than the sender, so the result is the same whichever
                // button raised the event.
                if (RB_SntpOn.IsChecked == true)
                {
                    TB_SntpServer.IsEnabled = true;
                }
                else
                {
                    TB_SntpServer.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
    }
}
