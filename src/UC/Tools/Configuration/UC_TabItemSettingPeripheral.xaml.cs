/*
 * Builds a peripheral settings tab with translated name, type and apply labels. Its name-field
 * filter refuses symbols, punctuation and '²'. The class also exposes one public field for each
 * peripheral property panel type.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Product_Configuration_Tool.UC.Tools.Configuration
{
    /// <summary>
    /// Interaction logic for UC_TabItemSettingPeripheral.xaml
    /// </summary>
    public partial class UC_TabItemSettingPeripheral : UserControl
    {
        public UC_SettingPropertyActuatorRc UC_PropertyActuatorRc;
        public UC_SettingPropertyActuatorScs UC_PropertyActuatorScs;
        public UC_SettingPropertyDali UC_PropertyDali;
        public UC_SettingPropertyDetector UC_PropertyDetector;
        public UC_SettingPropertyDimmer UC_PropertyDimmer;
        public UC_SettingPropertyKeyCard UC_PropertyKeyCard;
        public UC_SettingPropertyShutterRC UC_PropertyShutterRC;
        public UC_SettingPropertyShutterScs UC_PropertyShutterScs;
        public UC.Tools.Settings.UC_SettingPropertyLuminosity UC_PropertyLuminosity;
        public UC.Tools.Settings.UC_SettingPropertyMecanical UC_SettingPropertyMecanical;
        public UC.Tools.Settings.UC_SettingPropertyMecanicalScenario UC_SettingPropertyMecanicalScenario;
        public UC.Tools.Settings.UC_SettingPropertySCSUsedInScenario UC_SettingPropertySCSUsedInScenario;
        public UC.Tools.Settings.UC_SettingPropertyPhobe UC_SettingPropertyPhobe;

        public UC_TabItemSettingPeripheral()
        {
            // Must precede the label assignments, since it creates LA_Name, LA_Type and LA_Apply.
            InitializeComponent();
            LA_Name.Content = MainWindow.translatorManager.translatorManagerLabels.name;
            LA_Type.Content = MainWindow.translatorManager.translatorManagerLabels.labelType;
            // The apply label takes its text from the variables group, not the labels group.
            LA_Apply.Content = MainWindow.translatorManager.translatorManagerVariables.all;
        }

        /// <summary>
        /// A keystroke is blocked when its last character is a Unicode symbol, such as '+', or
        /// punctuation, such as '-', or when the text contains '²' anywhere. '²' is a numeral, so
        /// neither category test catches it, and the explicit check is needed. Letters, digits and
        /// spaces pass.
        /// </summary>
        private void TB_Name_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                if (Char.IsSymbol(e.Text, e.Text.Length - 1) || Char.IsPunctuation(e.Text, e.Text.Length - 1) || e.Text.Contains("²"))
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

                // An empty e.Text throws on index -1. The error is logged at low priority, and
                // Handled stays unset, so the input is not blocked.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

        }
    }
}
