/*
 * Translated Yes/No panel asking whether the SCS element is used in scenarios.
 * RB_IsInScenarioYES_OFF sets the OKChangement flag from the radio states, and RB_IsInScenarioNO
 * reads that flag to decide whether to disable the settings window and show a close-only warning
 * about the change of type.
 */
using Product_Configuration_Tool.Windows;
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools.Settings
{
    /// <summary>
    /// Logique d'interaction pour UC_SettingPropertySCSUsedInScenario.xaml
    /// </summary>
    public partial class UC_SettingPropertySCSUsedInScenario : UserControl
    {
        /// <summary>
        /// Set only by RB_IsInScenarioYES_OFF, to true when No is checked and Yes is not at that
        /// moment. It starts false.
        /// </summary>
        private bool OKChangement;
        public UC_SettingPropertySCSUsedInScenario()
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
            // While the flag is false, choosing No shows nothing and leaves the settings window
            // enabled.
            if (OKChangement)
            {
                WD_Message forUpdate = new WD_Message()
                {
                    TB_Title = { Text = MainWindow.translatorManager.translatorManagerMessages.messageUpdatetype, Margin = new Thickness(-22, 5, 10, 10) },
                    LA_TitleTransfertDiagnostic = { Content = MainWindow.translatorManager.translatorManagerTitle.attention }
                };
                forUpdate.SetOnlyCloseProperty();
                MainWindow.listRoomController.menu.stepsForARoom.peripherals.windowSetting.IsEnabled = false;
                forUpdate.OpenWindow();
            }
        }

        private void RB_IsInScenarioYES_OFF(object sender, RoutedEventArgs e)
        {
            // Both radio states are tested, so an unchecked Yes with No not yet checked leaves the
            // flag false.
            if (RB_NormallyNo.IsChecked == true && RB_NormallyYes.IsChecked == false) OKChangement = true;
            else OKChangement = false;
        }

       
    }
}
