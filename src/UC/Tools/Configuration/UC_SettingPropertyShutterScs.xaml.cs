/*
 * Sets the enable/disable label and the two radio captions of a shutter settings panel from the
 * shared translator when the control is built.
 */
using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools.Configuration
{
    public partial class UC_SettingPropertyShutterScs : UserControl
    {
        public UC_SettingPropertyShutterScs()
        {
            // Creates the elements named below, so it must run first.
            this.InitializeComponent();
            this.LA_EnableDisable.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelEnableDisable;
            this.RB_Disable.Content = (object) MainWindow.translatorManager.translatorManagerVariables.disable.name;
            this.RB_Enable.Content = (object) MainWindow.translatorManager.translatorManagerVariables.enable.name;
        }
    }
}
