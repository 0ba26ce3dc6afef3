/*
 * Sets up a time entry whose hour, minutes and seconds values start empty and are bound through
 * data. Each field's validation rule gets translated error text.
 */
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools.Settings
{
    /// <summary>
    /// Logique d'interaction pour UC_SettingHourMinutesSeconde.xaml
    /// </summary>
    public partial class UC_SettingHourMinutesSeconde : UserControl
    {
        public Data data = new Data();

        public UC_SettingHourMinutesSeconde()
        {
            InitializeComponent();
            data.TheHour = "";
            data.TheMinutes = "";
            data.TheSecondes = "";
            validationErrorHour.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.messageErrorFieldHour;
            // Minutes and seconds share one range message; hour has its own.
            validationErrorMinutes.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.messageErrorFieldMinuteSeconde;
            validationErrorSecondes.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.messageErrorFieldMinuteSeconde;
            this.DataContext = data;
        }
    }
}
