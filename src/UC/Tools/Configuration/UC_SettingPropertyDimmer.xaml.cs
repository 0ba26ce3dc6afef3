/*
 * Localizes a dimmer settings panel. The constructor copies translator strings into its labels for
 * enable state, level limits, three fade rates and load type, and into the Enable/Disable radio
 * buttons.
 */
using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools.Configuration
{
  public partial class UC_SettingPropertyDimmer : UserControl
  {
    public UC_SettingPropertyDimmer()
    {
      // Creates the named elements used below, so it must come first.
      this.InitializeComponent();
      // MainWindow.translatorManager must be set before this control is constructed, or these
      // lines throw.
      this.LA_EnableDisable.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelEnableDisable;
      this.LA_MinLevel.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelMinLevel;
      this.LA_MaxLevel.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelMaxLevel;
      this.LA_FadeRateOnOff.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelFadeRateOnOff;
      this.LA_FadeRateDim.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelFadeRateDim;
      this.LA_FadeRateLevel.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelFadeRateLevel;
      this.LA_LoadType.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelLoadType;
      this.RB_Disable.Content = (object) MainWindow.translatorManager.translatorManagerVariables.disable.name;
      this.RB_Enable.Content = (object) MainWindow.translatorManager.translatorManagerVariables.enable.name;
    }
  }
}
