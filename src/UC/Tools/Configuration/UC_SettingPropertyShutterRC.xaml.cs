/*
 * Localizes a shutter settings panel once, when the control is built: the enable label, the
 * shutter time delay, slat step and slat period labels, and the Enable/Disable radio buttons.
 */
using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools.Configuration
{
  public partial class UC_SettingPropertyShutterRC : UserControl
  {
    public UC_SettingPropertyShutterRC()
    {
      // Must come before the assignments, which use elements it creates.
      this.InitializeComponent();
      this.LA_EnableDisable.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelEnableDisable;
      // Uses the shutter-specific time-delay string, not the detector's labelTimeDelay.
      this.LA_TimeDelay.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelTimeDelayShutter;
      this.LA_StepSlat.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelStepSlat;
      this.LA_PeriodSlat.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelPeriodSlat;
      this.RB_Disable.Content = (object) MainWindow.translatorManager.translatorManagerVariables.disable.name;
      this.RB_Enable.Content = (object) MainWindow.translatorManager.translatorManagerVariables.enable.name;
    }
  }
}
