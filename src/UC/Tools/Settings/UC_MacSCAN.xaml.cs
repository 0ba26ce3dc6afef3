using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Product_Configuration_Tool.UC.Tools.Settings
{
    /// <summary>
    /// Logique d'interaction pour UC_MacSCAN.xaml
    /// </summary>
    public partial class UC_MacSCAN : UserControl
    {
        // The counters start at 3, so every change of a box, the first and third included,
        // recomputes the address and the BACnet number.
        public int creat1 = 3;
        public int creat2 = 3;
        public int creat3 = 3;
        /// <summary>
        /// These static members are shared by all instances and are read through the Return
        /// methods.
        /// </summary>
        public static bool IsMacValid;
        public static string MyBacnet { get; set; }
        public static string MyAdresseMAC { get; set; }
        public static bool GlobalChecked { get; set; }
        public UC_MacSCAN()
        {
            InitializeComponent();
            // Setting this here raises Checked, which hides the address panel and sets
            // GlobalChecked to true before the user acts.
            RB_ChoiceScanGlobal.IsChecked = true;
            UC_MacSCAN.IsMacValid = false;
            //Mise en place des textes d'aide
            TB_ScanMAC1.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.addressMacStep1;
            TB_ScanMAC2.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.addressMacStep1;
            TB_ScanMAC3.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.addressMacStep1;
        }

        #region AdresseMAC_Maked
        public void AdresseMAC_Maked()
        {
            try
            {
                // The parts are joined with ':' as typed, with no validation here. Empty parts
                // give empty segments.
                UC_MacSCAN.MyAdresseMAC = this.TB_ScanMAC1.Text + ":" + this.TB_ScanMAC2.Text + ":" + this.TB_ScanMAC3.Text;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        #region BacNet_Calcul
        public int BacNet_Calcul()
        {
            // Stays -1 if the conversion throws. MyBacnet then keeps its previous value.
            int BacnetLocal = -1;
            try
            {
                //Calcule du Bacnet
                BacnetLocal = Convert.ToInt32((this.LA_StartIdRoomController.Content.ToString().Replace(" ", "") + this.TB_ScanMAC1.Text + ":" + this.TB_ScanMAC2.Text + ":" + this.TB_ScanMAC3.Text).Substring(12).Replace(":", ""), 16);
                UC_MacSCAN.MyBacnet = BacnetLocal.ToString();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return BacnetLocal;
        }
        #endregion

        #region Check_SN
        private void TB_ScanMAC1_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as System.Windows.Controls.TextBox;
            // Si la valeur rentrée n'est pas correcte la couleur change avec section rouge.
            // Si la valeur rentrée est OK, alors la couleur change avec section verte.
            ValidConfigMacAddress(textBox);
            // Focus moves on once the box holds its two characters. The third box has no next box.
            if (TB_ScanMAC1.Text.Length == TB_ScanMAC1.MaxLength)
            {
                // automatic switch to next textbox
                Keyboard.Focus(TB_ScanMAC2);
            }
            // The counter starts at 3, so every call recomputes through the else branch.
            if (this.creat1 < 3)
            {
                this.creat1++;
            }
            else
            {
                BacNet_Calcul();
                AdresseMAC_Maked();
            }
            // Not reached while the counter starts at 3.
            if(this.creat1 == 2)
            {
                BacNet_Calcul();
                AdresseMAC_Maked();
            }
        }

        private void TB_ScanMAC2_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as System.Windows.Controls.TextBox;
            // Si la valeur rentrée n'est pas correcte la couleur change avec section rouge.
            // Si la valeur rentrée est OK, alors la couleur change avec section verte.
            ValidConfigMacAddress(textBox);

            if (TB_ScanMAC2.Text.Length == TB_ScanMAC2.MaxLength)
            {
                // automatic switch to next textbox
                Keyboard.Focus(TB_ScanMAC3);
            }
            if (this.creat2 < 3)
            {
                this.creat2++;
            }
            else
            {
                BacNet_Calcul();
                AdresseMAC_Maked();
            }
            if (this.creat2 == 2)
            {
                BacNet_Calcul();
                AdresseMAC_Maked();
            }
        }

        private void TB_ScanMAC3_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as System.Windows.Controls.TextBox;
            // Si la valeur rentrée n'est pas correcte la couleur change avec section rouge.
            // Si la valeur rentrée est OK, alors la couleur change avec section verte.
            ValidConfigMacAddress(textBox);
            if (this.creat3 < 3)
            {
                this.creat3++;
            }
            else
            {
                BacNet_Calcul();
                AdresseMAC_Maked();
            }
            if (this.creat3 == 2)
            {
                BacNet_Calcul();
                AdresseMAC_Maked();
            }
        }

        private void ValidConfigMacAddress(TextBox tb)
        {
            try
            {
                // All three parts are validated on every change, so IsMacValid reflects the whole
                // address. The length check below applies only to the box that changed.
                ValidationResult res = validationError.Validate(TB_ScanMAC1.Text, CultureInfo.CreateSpecificCulture("en-US"));
                ValidationResult res1 = validationError1.Validate(TB_ScanMAC2.Text, CultureInfo.CreateSpecificCulture("en-US"));
                ValidationResult res2 = validationError2.Validate(TB_ScanMAC3.Text, CultureInfo.CreateSpecificCulture("en-US"));
                // We directly control that the textBox with null but just validate with IsValid Variable from the result 
                // which is able to know if the syntax is good or not
                if (tb.Text.Length == 2 && res.IsValid == true && res1.IsValid == true && res2.IsValid == true)
                {
                    // IsMacValid is static, so every instance of this control and every reader
                    // share the last result.
                    UC_MacSCAN.IsMacValid = true;
                }
                else
                {
                    UC_MacSCAN.IsMacValid = false;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        #region RadioButton
        private void RB_ChoiceScanGlobal_Checked(object sender, RoutedEventArgs e)
        {
            // Hidden keeps the panel's layout space, so the radio buttons do not move when the
            // panel reappears.
            SP_MAC_Adress.Visibility = Visibility.Hidden;
            UC_MacSCAN.GlobalChecked = true;
        }
        private void RB_ChoiceScanMAC_Checked(object sender, RoutedEventArgs e)
        {
            SP_MAC_Adress.Visibility = Visibility.Visible;
            UC_MacSCAN.GlobalChecked = false;
        }
        #endregion

        public bool ReturnGlobalChecked()
        {
            // This local shadows the static property of the same name. The static value is
            // returned.
            bool GlobalChecked = false;
            try
            {
                GlobalChecked = UC_MacSCAN.GlobalChecked;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return GlobalChecked;
        }

        public string ReturnBacnet()
        {
            string Bacnet = "";
            try
            {
                Bacnet = UC_MacSCAN.MyBacnet;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return Bacnet;
        }

        public string ReturnAdresseMAC()
        {
            string MAC = "";
            try
            {
                MAC = UC_MacSCAN.MyAdresseMAC;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return MAC;
        }
    }
}
