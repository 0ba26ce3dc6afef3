/*
 * Sets the insert-time, remove-time and release-message captions of a key-card settings panel from
 * the shared translator when the control is built.
 */
using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools.Configuration
{
  public partial class UC_SettingPropertyKeyCard : UserControl
  {
    public UC_SettingPropertyKeyCard()
    {
      this.InitializeComponent();
      this.LA_InsertTime.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelInsertTime;
      this.LA_RemoveTime.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelRemoveTime;
      // This element takes Text rather than Content.
      this.LA_MessageReleaseTime.Text = MainWindow.translatorManager.translatorManagerLabels.labelReleaseMessage;
    }
  }
}
