/*
 * Lets the user enter an IPv4 setup as four one-octet text boxes each for the address, mask,
 * gateway and DNS, and switches those boxes between a DHCP mode and a static mode. The constructor
 * translates the labels and makes the shared Data object the binding source. The DHCP radio
 * handler locks and clears the fields, filling the address from MainWindow.AddressIp when there is
 * one. In static mode it unlocks them and seeds the mask with 255.255.255.0. The other handlers
 * keep typing to digits and move the caret to the next box when one fills, in the order IP, mask,
 * gateway, DNS.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Product_Configuration_Tool.UC.SystemConfiguration.Management
{
    /// <summary>
    /// Logique d'interaction pour UC_IpConguration.xaml
    /// </summary>
    public partial class UC_IpConguration : UserControl
    {
        /// <summary>
        /// Public so other code can reach the values this view edits; the constructor sets it as
        /// the DataContext, so replacing the instance later does not rebind the view.
        /// </summary>
        public Data data = new Data ();
        /// <summary>
        /// InitializeComponent must run first, because the label and radio controls it creates are
        /// only assigned after it returns.
        /// </summary>
        public UC_IpConguration()
        {
            /// <summary>
            /// Load view components
            /// </summary>
            InitializeComponent();

            /// <summary>
            /// Translate tags
            /// </summary>
            LA_AddressConfiguration.Content = MainWindow.translatorManager.translatorManagerLabels.labelAddressConfiguration;
            RB_Dhcp.Content = MainWindow.translatorManager.translatorManagerLabels.radioButtonDhcp;
            RB_Static.Content = MainWindow.translatorManager.translatorManagerLabels.radioButtonStatic;
            LA_IpAdd.Content = MainWindow.translatorManager.translatorManagerLabels.labelIpAdd;
            LA_IpMaskAdd.Content = MainWindow.translatorManager.translatorManagerLabels.labelIpMaskAdd;
            LA_Gateway.Content = MainWindow.translatorManager.translatorManagerLabels.labelGateway;
            LA_DnsAdd.Content = MainWindow.translatorManager.translatorManagerLabels.labelDnsAdd;
            // Set last, so the bindings in the view resolve against this Data instance once the
            // controls exist.
            this.DataContext = this.data;
        }
        /// <summary>
        /// Branches on IsChecked rather than assuming it is true, so the same body can lock or
        /// unlock the fields whichever state the radio button is in when this runs. Any exception
        /// is logged at low priority, and the boxes changed before it stay as they are.
        /// </summary>
        private void RB_Dhcp_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (RB_Dhcp.IsChecked == true)
                {
                    //Disable editing
                    TB_DnsAdd.IsEnabled = false;
                    TB_DnsAdd1.IsEnabled = false;
                    TB_DnsAdd2.IsEnabled = false;
                    TB_DnsAdd3.IsEnabled = false;
                    //Reset text
                    TB_DnsAdd.Text = "";
                    TB_DnsAdd1.Text = "";
                    TB_DnsAdd2.Text = "";
                    TB_DnsAdd3.Text = "";
                    //Disable editing
                    TB_Gateway.IsEnabled = false;
                    TB_Gateway1.IsEnabled = false;
                    TB_Gateway2.IsEnabled = false;
                    TB_Gateway3.IsEnabled = false;
                    //Reset text
                    TB_Gateway.Text = "";
                    TB_Gateway1.Text = "";
                    TB_Gateway2.Text = "";
                    TB_Gateway3.Text = "";
                    //Disable editing
                    TB_IpAdd.IsEnabled = false;
                    TB_IpAdd1.IsEnabled = false;
                    TB_IpAdd2.IsEnabled = false;
                    TB_IpAdd3.IsEnabled = false;
                    // An empty AddressIp clears the address boxes. Any other value is shown
                    // read-only, so in DHCP mode the user sees the current address but cannot edit
                    // it.
                    if (MainWindow.AddressIp != "")
                    {
                        string[] IP = MainWindow.AddressIp.Split('.');
                        TB_IpAdd.Text = IP[0];
                        TB_IpAdd1.Text = IP[1];
                        TB_IpAdd2.Text = IP[2];
                        TB_IpAdd3.Text = IP[3];
                    }
                    //Reset text
                    else
                    {
                        TB_IpAdd.Text = "";
                        TB_IpAdd1.Text = "";
                        TB_IpAdd2.Text = "";
                        TB_IpAdd3.Text = "";
                    }
                   
                    //Disable editing
                    TB_IpMaskAdd.IsEnabled = false;
                    TB_IpMaskAdd1.IsEnabled = false;
                    TB_IpMaskAdd2.IsEnabled = false;
                    TB_IpMaskAdd3.IsEnabled = false;
                    //Reset text
                    TB_IpMaskAdd.Text = "";
                    TB_IpMaskAdd1.Text = "";
                    TB_IpMaskAdd2.Text = "";
                    TB_IpMaskAdd3.Text = "";
                }
                else
                {
                    //Enable editing
                    TB_DnsAdd.IsEnabled = true;
                    TB_DnsAdd1.IsEnabled = true;
                    TB_DnsAdd2.IsEnabled = true;
                    TB_DnsAdd3.IsEnabled = true;
                    //Enable editing
                    TB_Gateway.IsEnabled = true;
                    TB_Gateway1.IsEnabled = true;
                    TB_Gateway2.IsEnabled = true;
                    TB_Gateway3.IsEnabled = true;
                    //Enable editing
                    TB_IpAdd.IsEnabled = true;
                    TB_IpAdd1.IsEnabled = true;
                    TB_IpAdd2.IsEnabled = true;
                    TB_IpAdd3.IsEnabled = true;
                    //initialize
                    MainWindow.listRoomController.menu.systemManagement.uc_ipConfiguration.data.TheIpMaskAdd = "255";
                    MainWindow.listRoomController.menu.systemManagement.uc_ipConfiguration.data.TheIpMaskAdd1 = "255";
                    MainWindow.listRoomController.menu.systemManagement.uc_ipConfiguration.data.TheIpMaskAdd2 = "255";
                    MainWindow.listRoomController.menu.systemManagement.uc_ipConfiguration.data.TheIpMaskAdd3 = "0";

                    //Enable editing
                    TB_IpMaskAdd.IsEnabled = true;
                    TB_IpMaskAdd1.IsEnabled = true;
                    TB_IpMaskAdd2.IsEnabled = true;
                    TB_IpMaskAdd3.IsEnabled = true;
                    //Text
                    TB_IpMaskAdd.Text = MainWindow.listRoomController.menu.systemManagement.uc_ipConfiguration.data.TheIpMaskAdd;
                    TB_IpMaskAdd1.Text = MainWindow.listRoomController.menu.systemManagement.uc_ipConfiguration.data.TheIpMaskAdd1;
                    TB_IpMaskAdd2.Text = MainWindow.listRoomController.menu.systemManagement.uc_ipConfiguration.data.TheIpMaskAdd2;
                    TB_IpMaskAdd3.Text = MainWindow.listRoomController.menu.systemManagement.uc_ipConfiguration.data.TheIpMaskAdd3;
                }
            }
            catch (Exception ex) { App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null); }
        }

        /// <summary>
        /// Runs before the text reaches the box. Setting Handled to true drops the typed text, so
        /// only input whose last character is numeric gets through.
        /// </summary>
        private void TextBox_PreviewTextInput (object sender, TextCompositionEventArgs e)
        {
            //An ip is a number
            try
            {
                // Only the last character of the composed text is checked. Char.IsNumber accepts
                // any Unicode numeric character, not just 0 to 9.
                if (!(Char.IsNumber(e.Text, e.Text.Length - 1)))
                {
                    e.Handled = true;//Do nothing
                }
                else
                {
                    e.Handled = false;//appy pressed buton
                }
            }
            catch (Exception ex) { App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null); }
        }
        /// <summary>
        /// Each of these handlers moves focus to the next box once its own box holds MaxLength
        /// characters. The maximum is set in the view, so with a length of 3, typing "192" jumps
        /// straight to the next octet.
        /// </summary>
        private void TB_IpAdd_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TB_IpAdd.Text.Length == TB_IpAdd.MaxLength)
            {
                Keyboard.Focus(TB_IpAdd1);
            }
        }

        private void TB_IpAdd1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TB_IpAdd1.Text.Length == TB_IpAdd1.MaxLength)
            {
                Keyboard.Focus(TB_IpAdd2);
            }
        }

        private void TB_IpAdd2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TB_IpAdd2.Text.Length == TB_IpAdd2.MaxLength)
            {
                Keyboard.Focus(TB_IpAdd3);
            }
        }

        private void TB_IpAdd3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TB_IpAdd3.Text.Length == TB_IpAdd3.MaxLength)
            {
                // Closes the address group and sends focus on to the first mask box.
                Keyboard.Focus(TB_IpMaskAdd);
            }
        }

        private void TB_IpMaskAdd_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TB_IpMaskAdd.Text.Length == TB_IpMaskAdd.MaxLength)
            {
                Keyboard.Focus(TB_IpMaskAdd1);
            }
        }

        private void TB_IpMaskAdd1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TB_IpMaskAdd1.Text.Length == TB_IpMaskAdd1.MaxLength)
            {
                Keyboard.Focus(TB_IpMaskAdd2);
            }
        }

        private void TB_IpMaskAdd2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TB_IpMaskAdd2.Text.Length == TB_IpMaskAdd2.MaxLength)
            {
                Keyboard.Focus(TB_IpMaskAdd3);
            }
        }

        private void TB_IpMaskAdd3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TB_IpMaskAdd3.Text.Length == TB_IpMaskAdd3.MaxLength)
            {
                // Closes the mask group and sends focus on to the first gateway box.
                Keyboard.Focus(TB_Gateway);
            }
        }

        private void TB_Gateway_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TB_Gateway.Text.Length == TB_Gateway.MaxLength)
            {
                Keyboard.Focus(TB_Gateway1);
            }
        }

        private void TB_Gateway1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TB_Gateway1.Text.Length == TB_Gateway1.MaxLength)
            {
                Keyboard.Focus(TB_Gateway2);
            }
        }

        private void TB_Gateway2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TB_Gateway2.Text.Length == TB_Gateway2.MaxLength)
            {
                Keyboard.Focus(TB_Gateway3);
            }
        }

        private void TB_Gateway3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TB_Gateway3.Text.Length == TB_Gateway3.MaxLength)
            {
                // Closes the gateway group and sends focus on to the first DNS box.
                Keyboard.Focus(TB_DnsAdd);
            }
        }

        private void TB_DnsAdd_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TB_DnsAdd.Text.Length == TB_DnsAdd.MaxLength)
            {
                Keyboard.Focus(TB_DnsAdd1);
            }
        }

        private void TB_DnsAdd1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TB_DnsAdd1.Text.Length == TB_DnsAdd1.MaxLength)
            {
                Keyboard.Focus(TB_DnsAdd2);
            }
        }

        private void TB_DnsAdd2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TB_DnsAdd2.Text.Length == TB_DnsAdd2.MaxLength)
            {
                // TB_DnsAdd3 has no TextChanged handler here, so focus stays in the last DNS box
                // when it fills.
                Keyboard.Focus(TB_DnsAdd3);
            }
        }
    }
}
