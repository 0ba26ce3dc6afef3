/*
 * Sets the label and Enable/Disable radio captions of a settings panel from the shared translator
 * once, when the control is built.
 */
using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools.Configuration
{
    public partial class UC_SettingPropertyActuatorScs : UserControl
    {
        public UC_SettingPropertyActuatorScs()
        {
            // Must run first, because it creates the named elements assigned below.
            this.InitializeComponent();
            this.LA_EnableDisable.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelEnableDisable;
            this.RB_Disable.Content = (object) MainWindow.translatorManager.translatorManagerVariables.disable.name;
            this.RB_Enable.Content = (object) MainWindow.translatorManager.translatorManagerVariables.enable.name;
        }
    }
}
