/*
 * Localizes a detector settings panel and shows or hides its luminosity level rows according to
 * the luminosity check box. The constructor sets the labels and validation messages, then applies
 * the check box's starting state. The Checked and Unchecked handlers repeat the same two
 * visibility settings for later toggles, so both paths must stay in step.
 */
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools.Configuration
{
  public partial class UC_SettingPropertyDetector : UserControl
  {
    public UC_SettingPropertyDetector()
    {
      this.InitializeComponent();
      this.LA_TimeDelay.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelTimeDelay;
      this.LA_TimeBetween.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelTimeBetween;
      this.LA_Head1Sensitivity.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelHead1Sensitivity;
      this.LA_Head2Sensitivity.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelHead2Sensitivity;
      this.LA_Scheme.Content = (object) MainWindow.translatorManager.translatorManagerLabels.labelScheme;
      this.LA_MaxLevel.Content = (object) MainWindow.translatorManager.translatorManagerLabels.luminosityMaxLevel;
      this.LA_MinLevel.Content = (object) MainWindow.translatorManager.translatorManagerLabels.luminosityMinLevel;
      // The max and min level validators get the same error text.
      this.validationErrorInfoMaxLevel.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.messageErrorBacnetInstanceNumber;
      this.validationErrorInfoMinLevel.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.messageErrorBacnetInstanceNumber;
      this.LA_Luminosity.Content = (object) MainWindow.translatorManager.translatorManagerLabels.enableLuminosity;
      bool? isChecked = this.CK_Luminosity.IsChecked;
      bool flag = true;
      // IsChecked is nullable, so only true shows the rows; false or null (indeterminate) hides
      // them.
      if (isChecked.GetValueOrDefault() == flag & isChecked.HasValue)
      {
        this.SP_MaxLevel.Visibility = Visibility.Visible;
        this.SP_MinLevel.Visibility = Visibility.Visible;
      }
      else
      {
        // Hidden, unlike Collapsed, keeps the rows' layout space, so the panel does not shift when
        // they appear.
        this.SP_MaxLevel.Visibility = Visibility.Hidden;
        this.SP_MinLevel.Visibility = Visibility.Hidden;
      }
    }

    private void CK_Luminosity_Checked(object sender, RoutedEventArgs e)
    {
      this.SP_MaxLevel.Visibility = Visibility.Visible;
      this.SP_MinLevel.Visibility = Visibility.Visible;
    }

    private void CK_Luminosity_Unchecked(object sender, RoutedEventArgs e)
    {
      this.SP_MaxLevel.Visibility = Visibility.Hidden;
      this.SP_MinLevel.Visibility = Visibility.Hidden;
    }
  }
}
