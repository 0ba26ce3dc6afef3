/*
 * Sets translated name, instance and properties labels for an advanced output object, and gives
 * its three validators the same required-value message.
 */
using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools.Configuration.Advanced
{
    /// <summary>
    /// Interaction logic for UC_ConfigAvancedOutput.xaml
    /// </summary>
    public partial class UC_ConfigAvancedOutput : UserControl
    {
        public UC_ConfigAvancedOutput()
        {
            // Creates the named controls, so it has to run before any of them is touched.
            InitializeComponent();
            LA_Name.Content = MainWindow.translatorManager.translatorManagerLabels.labelNameObject;
            LA_Instance.Content = MainWindow.translatorManager.translatorManagerLabels.labelInstance;
            LA_Properties.Content = MainWindow.translatorManager.translatorManagerLabels.labelProperties;
            // The same shared text is used for all three, so the message alone does not tell which
            // output field is missing.
            validationErrorInstanceOutput.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;
            validationErrorNameOutput.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;
            validationErrorPropertyOutput.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;
        }
    }
}
