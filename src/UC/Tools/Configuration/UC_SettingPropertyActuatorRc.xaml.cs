/*
 * Sets the label and Enable/Disable radio-button captions of an actuator settings panel from the
 * shared translator once, when the control is built.
 */
using System.Windows.Controls;


namespace Product_Configuration_Tool.UC.Tools.Configuration
{
    public partial class UC_SettingPropertyActuatorRc : UserControl
    {
        public UC_SettingPropertyActuatorRc()
        {
            this.InitializeComponent();
            // Takes the actuator-specific label string, not the shared labelEnableDisable.
            this.LA_EnableDisable.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelEnableDisableActuator;
            this.RB_Disable.Content = (object) MainWindow.translatorManager.translatorManagerVariables.disable.name;
            this.RB_Enable.Content = (object) MainWindow.translatorManager.translatorManagerVariables.enable.name;
        }
    }
}
