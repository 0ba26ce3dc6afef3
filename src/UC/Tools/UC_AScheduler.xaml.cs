/*
 * Drives a scheduling panel that builds seven day and twelve month toggle buttons in code and
 * turns them, together with the scene name, hour and minute boxes, on or off according to the
 * CK_Scheduler checkbox. Unchecking the box opens a confirmation window. Confirming clears and
 * disables every input, and declining puts the check back. LoadDay and LoadMonth copy the checked
 * states of one scheduler, picked by index from MainWindow.listRoomController.room.schedulers,
 * onto the buttons. Each method after the constructor catches any exception and logs it through
 * App.managedError instead of letting it reach the caller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Product_Configuration_Tool.UC.Tools
{
    /// <summary>
    /// Interaction logic for UC_AScheduler.xaml
    /// </summary>
    public partial class UC_AScheduler : UserControl
    {
        public Data data;
        /// <summary>
        /// Holds the confirmation window from the latest uncheck. Each uncheck replaces it with a
        /// new window, and the Yes and No handlers close whichever window this field holds at that
        /// moment.
        /// </summary>
        Windows.WD_DuplicationContinue WarningScheduler;

        /// <summary>
        /// Labels and validation messages come from the shared translator first. The buttons are
        /// built next, and LoadScheduler runs last because it reads the buttons by index and would
        /// otherwise find empty panels.
        /// </summary>
        public UC_AScheduler()
        {
            InitializeComponent();
            //Load translation
            LA_LUN.Content = MainWindow.translatorManager.translatorManagerVariables.monday;
            LA_MAR.Content = MainWindow.translatorManager.translatorManagerVariables.tuesday;
            LA_MER.Content = MainWindow.translatorManager.translatorManagerVariables.wednesday;
            LA_JEU.Content = MainWindow.translatorManager.translatorManagerVariables.thurday;
            LA_VEN.Content = MainWindow.translatorManager.translatorManagerVariables.friday;
            LA_SAM.Content = MainWindow.translatorManager.translatorManagerVariables.saturday;
            LA_DIM.Content  = MainWindow.translatorManager.translatorManagerVariables.sunday;
            LA_Day.Content = MainWindow.translatorManager.translatorManagerLabels.day;
            LA_Month.Content = MainWindow.translatorManager.translatorManagerLabels.month;
            LA_SceneName.Content =  MainWindow.translatorManager.translatorManagerLabels.namescene;
            validationErrorHour.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.messageErrorFieldHour;
            validationErrorMinutes.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.messageErrorFieldMinuteSeconde;
            validationErrorInfo.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;


            // Day buttons Day0 to Day6 go in at child indexes 0 to 6. Every loop below casts those
            // indexes to ToggleButton, and LoadDay matches them to listDay, so this order must be
            // kept.
            for (int i = 0; i < 7; i++)
            {
                ToggleButton button = new ToggleButton();
                // FindResource throws if the style key cannot be found, and the constructor has no
                // try block, so building the control would fail.
                button.Style = (Style)this.FindResource("styleBouton");
                button.Margin = new Thickness(5, 5, 5, 0);
                button.Name = "Day" + i;
                ST_DayButton.Children.Add(button);
            }

            // Month buttons Month0 to Month11 fill indexes 0 to 11, which LoadMonth pairs with
            // listMonth entries 0 to 11.
            for (int i = 0; i < 12; i++)
            {
                ToggleButton button = new ToggleButton();
                button.Style = (Style)this.FindResource("styleBouton");
                button.Name = "Month" + i;
                ST_MonthButton.Children.Add(button);
            }

            /*Reload values of Scheduler */
            LoadScheduler();
        }

        /// <summary>
        /// IsChecked is a nullable bool, so both false and null take the disabling branch. Only
        /// IsEnabled changes here. Checked states and text are left as they are.
        /// </summary>
        public void LoadScheduler()
        {
            try
            {
                if (CK_Scheduler.IsChecked == true)
                {
                    TB_SceneName.IsEnabled = true;
                    TB_Hour.IsEnabled = true;
                    TB_Minutes.IsEnabled = true;
                    for (int i = 0; i < 12; i++)
                    {
                        ToggleButton contentItem = (ToggleButton)ST_MonthButton.Children[i];
                        contentItem.IsEnabled = true;

                        // Removing the button and inserting it again at the same index leaves the
                        // order of the panel unchanged, so the index mapping still holds.
                        ST_MonthButton.Children.RemoveAt(i);
                        ST_MonthButton.Children.Insert(i, contentItem);
                    }

                    for (int i = 0; i < 7; i++)
                    {
                        ToggleButton contentItem = (ToggleButton)ST_DayButton.Children[i];
                        contentItem.IsEnabled = true;

                        ST_DayButton.Children.RemoveAt(i);
                        ST_DayButton.Children.Insert(i, contentItem);

                    }
                }
                else
                {
                    // Unlike the Yes handler, this branch only disables the inputs and keeps what
                    // the user had selected or typed.
                    TB_SceneName.IsEnabled = false;
                    TB_Hour.IsEnabled = false;
                    TB_Minutes.IsEnabled = false;
                    for (int i = 0; i < 12; i++)
                    {
                        ToggleButton contentItem = (ToggleButton)ST_MonthButton.Children[i];
                        contentItem.IsEnabled = false;

                        ST_MonthButton.Children.RemoveAt(i);
                        ST_MonthButton.Children.Insert(i, contentItem);
                    }

                    for (int i = 0; i < 7; i++)
                    {
                        ToggleButton contentItem = (ToggleButton)ST_DayButton.Children[i];
                        contentItem.IsEnabled = false;

                        ST_DayButton.Children.RemoveAt(i);
                        ST_DayButton.Children.Insert(i, contentItem);
                    }
                }
            }
            catch (Exception ex)
            {
                /*Log error*/
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /*Check if the scheduler is checked*/
        private void CK_Scheduler_Checked(object sender, RoutedEventArgs e)
        {
            // Enables the same inputs as the checked branch of LoadScheduler. Checked states and
            // typed text stay as they were, so a re-check shows the earlier selections.
            try
            {
                TB_SceneName.IsEnabled = true;
                TB_Hour.IsEnabled = true;
                TB_Minutes.IsEnabled = true;
                for (int i = 0; i < 12; i++)
                {
                    ToggleButton contentItem = (ToggleButton)ST_MonthButton.Children[i];
                    contentItem.IsEnabled = true;

                    ST_MonthButton.Children.RemoveAt(i);
                    ST_MonthButton.Children.Insert(i, contentItem);
                }

                for (int i = 0; i < 7; i++)
                {
                    ToggleButton contentItem = (ToggleButton)ST_DayButton.Children[i];
                    contentItem.IsEnabled = true;

                    ST_DayButton.Children.RemoveAt(i);
                    ST_DayButton.Children.Insert(i, contentItem);

                }
            }
            catch (Exception ex)
            {
                /*Log error*/
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /*Check if the scheduler is unchecked*/
        private void CK_Scheduler_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Every uncheck creates a fresh window and adds the Yes and No handlers to that
                // window's own buttons.
                WarningScheduler = new Product_Configuration_Tool.Windows.WD_DuplicationContinue();
                WarningScheduler.BT_No.Click += new RoutedEventHandler(BT_No_Click_VK);
                WarningScheduler.BT_Yes.Click += new RoutedEventHandler(BT_Yes_Click_VK);
                WarningScheduler.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.attention, MainWindow.translatorManager.translatorManagerMessages.messageUpdatetype);
            }
            catch (Exception ex)
            {
                /*Log error*/
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void BT_Yes_Click_VK(object sender, RoutedEventArgs e)
        {
            try
            {
                // Closes the dialog first. It then disables every input and wipes it: day and
                // month buttons go unchecked and the three text boxes go empty, so a later
                // re-check starts blank.
                WarningScheduler.CloseWindow();
                TB_SceneName.IsEnabled = false;
                TB_Hour.IsEnabled =false;
                TB_Minutes.IsEnabled = false;
                for (int i = 0; i < 12; i++)
                {
                    ToggleButton contentItem = (ToggleButton)ST_MonthButton.Children[i];
                    contentItem.IsEnabled = false;
                    contentItem.IsChecked = false;
                    ST_MonthButton.Children.RemoveAt(i);
                    ST_MonthButton.Children.Insert(i, contentItem);
                }

                for (int i = 0; i < 7; i++)
                {
                    ToggleButton contentItem = (ToggleButton)ST_DayButton.Children[i];
                    contentItem.IsEnabled = false;
                    contentItem.IsChecked = false;
                    ST_DayButton.Children.RemoveAt(i);
                    ST_DayButton.Children.Insert(i, contentItem);

                }
                TB_SceneName.Text = "";
                TB_Hour.Text = "";
                TB_Minutes.Text = "";
                // The checkbox is already unchecked at this point, so this assignment leaves it
                // unchanged and raises no new Unchecked event.
                CK_Scheduler.IsChecked = false;
            }
            catch (Exception ex)
            {
                /*Log error*/
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void BT_No_Click_VK(object sender, RoutedEventArgs e)
        {
            try
            {
                // Declining restores the check before the dialog closes, so the scheduler stays on
                // and the inputs keep their contents.
                CK_Scheduler.IsChecked = true;
                WarningScheduler.CloseWindow();
            }
            catch (Exception ex)
            {
                /*Log error*/
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Parameter i is an index into the room's schedulers. For example, i = 2 reads
        /// schedulers[2] and copies listDay[0] through listDay[6] onto day buttons 0 through 6. If
        /// i is out of range, or listDay has fewer than seven entries, the exception is logged. Any
        /// buttons already set before the failure keep their new state. IsEnabled is not touched.
        /// </summary>
        public void LoadDay(int i)
        {

            try
            {
                AProject.Scheduler scheduler = MainWindow.listRoomController.room.schedulers[i];
                for (int ii = 0; ii < 7; ii++)
                {
                    ToggleButton contentItem = (ToggleButton)ST_DayButton.Children[ii];
                    if (scheduler.listDay[ii].isChecked == true)
                    {
                        contentItem.IsChecked =true;
                    }
                    else
                    {
                        contentItem.IsChecked = false;
                    }

                    // The button is put back at its own index, so the day order that later calls
                    // rely on is unchanged.
                    ST_DayButton.Children.RemoveAt(ii);
                    ST_DayButton.Children.Insert(ii, contentItem);
                }
            }
            catch (Exception ex)
            {
                /*Log error*/
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Works like LoadDay over the twelve month buttons. For example, i = 0 maps
        /// schedulers[0].listMonth[0..11] onto buttons Month0 to Month11. A failure partway through
        /// is logged and leaves the earlier buttons updated.
        /// </summary>
        public void LoadMonth(int i)
        {

            try
            {

                AProject.Scheduler scheduler = MainWindow.listRoomController.room.schedulers[i];
                for (int ii = 0; ii < 12; ii++)
                {
                    ToggleButton contentItem = (ToggleButton)ST_MonthButton.Children[ii];

                    if (scheduler.listMonth[ii].isChecked == true)
                    {
                        contentItem.IsChecked = true;
                    }
                    else
                    {
                        contentItem.IsChecked = false;
                    }


                    // Re-inserting at the same index keeps button ii paired with listMonth[ii] for
                    // the next load.
                    ST_MonthButton.Children.RemoveAt(ii);
                    ST_MonthButton.Children.Insert(ii, contentItem);
                }
            }
            catch (Exception ex)
            {
                /*Log error*/
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
    }
}
