/*
 * Sets the translated labels of the temperature panel when the control is built: the format and
 * the maximum and minimum levels. The code-behind holds no other logic or state.
 */
using System.Windows.Controls;
using Product_Configuration_Tool.UC.Tools.Configuration;

namespace Product_Configuration_Tool.UC.Tools.Settings
{
    /// <summary>
    /// Logique d'interaction pour UC_SettingPropertyPhobe.xaml
    /// </summary>
    public partial class UC_SettingPropertyPhobe : UserControl
    {
        public UC_SettingPropertyPhobe()
        {
            InitializeComponent();
            LA_TemperatureFormat.Content = MainWindow.translatorManager.translatorManagerLabels.temperatureFormat;
            LA_MaxTemperatureLevel.Content = MainWindow.translatorManager.translatorManagerLabels.temperatureMaxLevel;
            LA_MinTemperatureLevel.Content = MainWindow.translatorManager.translatorManagerLabels.temperatureMinLevel;
        }
    }
}
