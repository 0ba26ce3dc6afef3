/*
 * Fills the luminosity panel's labels and validation messages with translated text from
 * MainWindow.translatorManager when the control is built. The code-behind holds no other logic or
 * state.
 */
using System.Windows.Controls;
using Product_Configuration_Tool.UC.Tools.Configuration;

namespace Product_Configuration_Tool.UC.Tools.Settings
{
    /// <summary>
    /// Logique d'interaction pour UC_SettingPropertyLuminosity.xaml
    /// </summary>
    public partial class UC_SettingPropertyLuminosity : UserControl
    {
        public UC_SettingPropertyLuminosity()
        {
            InitializeComponent();

            LA_MaxLevel.Content = MainWindow.translatorManager.translatorManagerLabels.luminosityMaxLevel;
            LA_MinLevel.Content = MainWindow.translatorManager.translatorManagerLabels.luminosityMinLevel;

            // The maximum and minimum level validators are given the same message string.
            validationErrorInfoMaxLevel.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.messageErrorBacnetInstanceNumber;
            validationErrorInfoMinLevel.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.messageErrorBacnetInstanceNumber;
        }
    }
}
