/*
 * Builds the scheduler panel as five UC_AScheduler rows stacked in SP_Schedulers, one for each
 * index from 0 to 4. Each row is filled from room.schedulers at the same index when that entry is
 * active; otherwise its hour, minute and text fields are left empty. Every row then receives
 * translated validation messages and tooltips. Any exception during the build is logged at low
 * priority through App.managedError.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools.Settings
{
    /// <summary>
    /// Logique d'interaction pour UC_SettingPropertyScheduler.xaml
    /// </summary>
    public partial class UC_SettingPropertyScheduler : UserControl
    {
        public UC_SettingPropertyScheduler()
        {
            InitializeComponent();
            buildTheFiveScheduler();
        }

        /// <summary>
        /// Row i always reads schedulers[i]. When the list is not empty it is read at indexes 0 to
        /// 4, so it needs at least five entries. An exception there stops the loop, and only the
        /// rows added before it remain.
        /// </summary>
        private void buildTheFiveScheduler()
        {
            try
            {
                for (int i = 0; i < 5; i++)
                {
                    UC_AScheduler AScheduler = new UC_AScheduler();
                    // Rows are named aScheduler0 to aScheduler4; for example, the third entry
                    // becomes aScheduler2.
                    AScheduler.Name = "aScheduler" + i;
                    if (MainWindow.listRoomController.room.schedulers.Count != 0)
                    {
                        if (MainWindow.listRoomController.room.schedulers[i].isActive)
                        {
                            // For an active entry, the row's box is checked and its hour, minutes
                            // and scene name are bound through the Data object set as DataContext.
                            // Its days and months are then loaded by the same index.
                            AScheduler.data = new Data();
                            AScheduler.data.TheMinutes = MainWindow.listRoomController.room.schedulers[i].minutes;
                            AScheduler.data.TheHour = MainWindow.listRoomController.room.schedulers[i].hour;
                            AScheduler.data.TheInformation = MainWindow.listRoomController.room.schedulers[i].sceneName;
                            AScheduler.CK_Scheduler.IsChecked = true;
                            AScheduler.DataContext = AScheduler.data;
                            AScheduler.LoadDay(i);
                            AScheduler.LoadMonth(i);
                        }
                        else
                        {
                            AScheduler.data = new Data();
                            AScheduler.data.TheMinutes = "";
                            AScheduler.data.TheHour = "";
                            AScheduler.data.TheInformation = "";
                            AScheduler.DataContext = AScheduler.data;
                        }

                    }
                    else
                    {
                        // An empty list gives every row blank fields, the same as an inactive
                        // entry.
                        AScheduler.data = new Data();
                        AScheduler.data.TheMinutes = "";
                        AScheduler.data.TheHour = "";
                        AScheduler.data.TheInformation = "";
                        AScheduler.DataContext = AScheduler.data;
                    }
                    AScheduler.validationErrorHour.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.messageErrorFieldHour;
                    AScheduler.validationErrorMinutes.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.messageErrorFieldMinuteSeconde;
                    AScheduler.validationErrorInfo.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;
                    AScheduler.TB_Hour.ToolTip = MainWindow.translatorManager.translatorManagerMessages.messageErrorFieldHour;
                    AScheduler.TB_Minutes.ToolTip = MainWindow.translatorManager.translatorManagerMessages.messageErrorFieldMinuteSeconde;
                    if (i == 4)
                    {
                        // Only the last row hides its RE_Line, so no line follows the final
                        // scheduler.
                        AScheduler.RE_Line.Visibility = Visibility.Hidden;
                    }
                    SP_Schedulers.Children.Add(AScheduler);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

    }
}
