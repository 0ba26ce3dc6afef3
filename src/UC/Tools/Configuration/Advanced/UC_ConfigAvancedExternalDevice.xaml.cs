/*
 * Sets translated labels and required-value messages for an external device's name and id fields.
 * A keystroke filter lets only numeric characters through.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Product_Configuration_Tool.UC.Tools.Configuration.Advanced
{
    /// <summary>
    /// Interaction logic for UC_ConfigAvancedExternalDevice.xaml
    /// </summary>
    public partial class UC_ConfigAvancedExternalDevice : UserControl
    {
        public UC_ConfigAvancedExternalDevice()
        {
            // Every assignment below depends on the named controls that this call creates.
            InitializeComponent();
            LA_Name.Content = MainWindow.translatorManager.translatorManagerLabels.labelNameExternal;
            LA_Id.Content = MainWindow.translatorManager.translatorManagerLabels.labelId;
            // Both validators get the same required-value text, so only the field's position tells
            // the user which one failed.
            validationErrorId.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;
            validationErrorTheExternal.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;
        }
        /// <summary>
        /// Only the last character of the typed text is tested. An empty text throws on index -1
        /// and is logged, and the input is let through.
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

                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
    }
}
