/*
 * Puts translated text on a BACnet object activation label and on its hidden and visible radio
 * buttons.
 */
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.SystemConfiguration.Management
{
    /// <summary>
    /// Interaction logic for UC_BacnetObject.xaml
    /// </summary>
    public partial class UC_BacnetObject : UserControl
    {
        public UC_BacnetObject()
        {
            // The texts below are assigned after this call, because it creates the named label and
            // buttons.
            InitializeComponent();
            LA_ActivationObjetBacnet.Content = MainWindow.translatorManager.translatorManagerLabels.LabelBacnetCO;
            RB_Hidden.Content = MainWindow.translatorManager.translatorManagerLabels.RadioBHidden;
            RB_Visible.Content = MainWindow.translatorManager.translatorManagerLabels.RadioBVisible;
        }

        private void RB_Visible_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void RB_Hidden_Checked(object sender, RoutedEventArgs e)
        {
        }
    }
}
