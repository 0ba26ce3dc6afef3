/*
 * Sets the translated texts of the polarity panel when the control is built: its label and the two
 * radio buttons for normally closed and normally open. The code-behind holds no other logic or
 * state.
 */
using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools.Settings
{
    /// <summary>
    /// Logique d'interaction pour UC_SettingPropertyMecanical.xaml
    /// </summary>
    public partial class UC_SettingPropertyMecanical : UserControl
    {
        public UC_SettingPropertyMecanical()
        {
            InitializeComponent();
            RB_NormallyClose.Content = MainWindow.translatorManager.translatorManagerLabels.normallyClose;
            RB_NormallyOpen.Content = MainWindow.translatorManager.translatorManagerLabels.normallyOpen;
            LA_NormallyOpenClose.Content = MainWindow.translatorManager.translatorManagerLabels.polarity;
        }
    }
}
