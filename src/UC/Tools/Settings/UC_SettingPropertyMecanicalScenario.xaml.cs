/*
 * Translated Yes/No panel asking whether a mechanical device is controlled in scenarios. The
 * private OKChangement flag links two handlers. RB_IsInScenarioYES_OFF sets it from the current
 * radio states, and RB_IsInScenarioNO reads it to decide whether to show a warning about the
 * change of type.
 */
using Product_Configuration_Tool.Windows;
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools.Settings
{
    /// <summary>
    /// Logique d'interaction pour UC_SettingPropertyMecanicalScenario.xaml
    /// </summary>
    public partial class UC_SettingPropertyMecanicalScenario : UserControl
    {
        /// <summary>
        /// True only when No was checked and Yes was not at the last run of RB_IsInScenarioYES_OFF.
        /// It is false until that handler first runs.
        /// </summary>
        private bool OKChangement;
        public UC_SettingPropertyMecanicalScenario()
        {
            InitializeComponent();
            RB_NormallyNo.Content = MainWindow.translatorManager.translatorManagerLabels.normallyNotInScenario;
            RB_NormallyNo.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.ToolTipNo;
            RB_NormallyYes.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.ToolTipYes;
            RB_NormallyYes.Content = MainWindow.translatorManager.translatorManagerLabels.normallyInScenario;
            LA_NormallyYesNo.Content = MainWindow.translatorManager.translatorManagerLabels.mecaIsControlInScenario;
        }

        private void RB_IsInScenarioNO(object sender, RoutedEventArgs e)
        {
            if (OKChangement)
            {
                WD_Message forUpdate = new WD_Message()
                {
                    TB_Title = { Text = MainWindow.translatorManager.translatorManagerMessages.messageUpdatetype, Margin = new Thickness(-22, 5, 10, 10) },
                    LA_TitleTransfertDiagnostic = { Content = MainWindow.translatorManager.translatorManagerTitle.attention }
                };
                // Only a close button is offered, so the message is a notice, not a choice the
                // user can refuse.
                forUpdate.SetOnlyCloseProperty();
                MainWindow.listRoomController.menu.stepsForARoom.peripherals.windowSetting.IsEnabled = false;
                forUpdate.OpenWindow();
            }
        }

        private void RB_IsInScenarioYES(object sender, RoutedEventArgs e)
        {
           
        }

        private void RB_IsInScenarioYES_OFF(object sender, RoutedEventArgs e)
        {
            // Both radio states are tested, so an unchecked Yes with No not yet checked leaves the
            // flag false.
            if (RB_NormallyNo.IsChecked == true && RB_NormallyYes.IsChecked == false) OKChangement = true;
            else OKChangement = false;
        }

        private void RB_IsInScenarioNO_OFF(object sender, RoutedEventArgs e)
        {
           
        }
    }
}
