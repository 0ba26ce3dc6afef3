/*
 * Loads translated texts for the name, instance and properties labels of an advanced input object,
 * and gives all three validators one required-value message.
 */
using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools.Configuration.Advanced
{
    /// <summary>
    /// Interaction logic for UC_ConfigAvancedInput.xaml
    /// </summary>
    public partial class UC_ConfigAvancedInput : UserControl
    {
        public UC_ConfigAvancedInput()
        {
            // Must come before the assignments, because the named labels and validators exist only
            // after it runs.
            InitializeComponent();
            LA_Name.Content = MainWindow.translatorManager.translatorManagerLabels.labelNameObject;
            LA_Instance.Content = MainWindow.translatorManager.translatorManagerLabels.labelInstance;
            LA_Properties.Content = MainWindow.translatorManager.translatorManagerLabels.labelProperties;
            // Because the text is shared, the message alone does not say which of the three fields
            // is empty.
            validationErrorInstanceInput.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;
            validationErrorNameInput.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;
            validationErrorPropertyInput.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;
        }
    }
}
