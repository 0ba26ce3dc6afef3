/*
 * Sets translated labels and required-value messages for a priority, Troc and Troc value row. A
 * keystroke filter keeps the attached boxes numeric.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Product_Configuration_Tool.UC.Tools.Configuration.Advanced
{
    /// <summary>
    /// Interaction logic for UC_ConfigAvancedProperty.xaml
    /// </summary>
    public partial class UC_ConfigAvancedProperty : UserControl
    {
        public UC_ConfigAvancedProperty()
        {
            // The named labels and validators are created here and are unavailable before this
            // call.
            InitializeComponent();
            LA_Priority.Content = MainWindow.translatorManager.translatorManagerLabels.labelPriority;
            LA_Troc.Content = MainWindow.translatorManager.translatorManagerLabels.labelTroc;
            LA_Value.Content = MainWindow.translatorManager.translatorManagerLabels.labelTrocValue;
            // All three validators share one required-value text, so an error does not name its
            // field.
            validationErrorPriority.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;
            validationErrorTroc.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;
            validationErrorValue.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;
        }
        /// <summary>
        /// Only the last character is tested: Char.IsNumber("12a", 2) is false, so the keystroke is
        /// blocked. Unicode numerals such as '²' pass.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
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

                // An empty text indexes at -1 and throws. It is logged at low priority and left
                // unblocked.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
    }
}
