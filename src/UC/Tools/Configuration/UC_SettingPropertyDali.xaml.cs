/*
 * Localizes a DALI settings panel. After the XAML tree is built, the constructor copies translator
 * strings into its labels for enable state, level limits, fade rates and addressing type, and into
 * its radio buttons. The text is set once, and nothing here refreshes it if the language changes
 * later.
 */
using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools.Configuration
{
  public partial class UC_SettingPropertyDali : UserControl
  {
    public UC_SettingPropertyDali()
    {
      // Builds the named elements, so touching them before this call would throw
      // NullReferenceException.
      this.InitializeComponent();
      this.LA_EnableDisable.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelEnableDisable;
      this.LA_MinLevel.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelMinLevel;
      this.LA_MaxLevel.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelMaxLevel;
      this.LA_FadeRateOnOff.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelFadeRateOnOff;
      this.LA_FadeRateDim.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelFadeRateDim;
      this.LA_FadeRateLevel.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelFadeRateLevel;
      this.RB_Disable.Content = (object) MainWindow.translatorManager.translatorManagerVariables.disable.name;
      this.RB_Enable.Content = (object) MainWindow.translatorManager.translatorManagerVariables.enable.name;
      this.LA_PhysicalMinLevel.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelPhysicalMinLevel;
      // The Broadcast and group captions take the translator values directly, not through a .name
      // member as the Enable/Disable buttons do.
      this.RB_Broadcast.Content = (object) MainWindow.translatorManager.translatorManagerVariables.broadcast;
      this.RB_GroupAdd.Content = (object) MainWindow.translatorManager.translatorManagerVariables.groupeAdd;
      this.LA_TypeAdd.Content = (object) MainWindow.translatorManager.translatorManagerLabels.typeAdd;
    }
  }
}
