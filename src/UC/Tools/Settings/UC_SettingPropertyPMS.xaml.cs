/*
 * Panel for the room's PMS function. The constructor sets translated texts and lists the check-in
 * and check-out function names, then LoadPms copies room.pms.isActive into the CK_ActivePMS check
 * box. Unchecking the box asks for confirmation in a WD_DuplicationContinue window: its Yes button
 * keeps the box unchecked and its No button checks it again. Errors are passed to App.managedError
 * instead of propagating.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Product_Configuration_Tool.Windows;

namespace Product_Configuration_Tool.UC.Tools.Settings
{
    public partial class UC_SettingPropertyPMS : UserControl
    {
        /// <summary>
        /// Holds the dialog opened by the most recent uncheck, so the Yes and No handlers close
        /// that instance. Each uncheck replaces it with a new dialog.
        /// </summary>
        private WD_DuplicationContinue WarningPMS;
        public UC_SettingPropertyPMS()
        {
            InitializeComponent();
            TB_ActivationFunction.Text = MainWindow.translatorManager.translatorManagerLabels.pmsActiveFunction;
            TB_AvailableFunctions.Text = MainWindow.translatorManager.translatorManagerLabels.functionAvailable;
            // With names X and Y, the label reads "X, Y. ", with a trailing space.
            LA_AvailableFunctions.Content = MainWindow.translatorManager.translatorManagerVariables.checkIn.name + ", "
                                            + MainWindow.translatorManager.translatorManagerVariables.checkOut.name + ". ";
            LoadPms();
        }


        #region functions

        private void LoadPms()
        {
            try
            {
                if (MainWindow.listRoomController.room.pms.isActive)
                {
                    CK_ActivePMS.IsChecked = true;
                }
                else
                {
                    CK_ActivePMS.IsChecked = false;
                }
            }
            catch (Exception exe)
            {
                // If reading the room's PMS state fails, the failure is logged at low priority and
                // the check box keeps its current state.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exe);
            }
        }

        #endregion


        #region events

        private void CK_PMS_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void CK_PMS_UnChecked(object sender, RoutedEventArgs e)
        {
            WarningPMS = new WD_DuplicationContinue();
            WarningPMS.BT_No.Click += BT_No_Click_VK;
            WarningPMS.BT_Yes.Click += BT_Yes_Click_VK;
            WarningPMS.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.attention, MainWindow.translatorManager.translatorManagerMessages.messageUpdatetype);
        }
        private void BT_Yes_Click_VK(object sender, RoutedEventArgs e)
        {
            try
            {
                WarningPMS.CloseWindow();
                // The box is already unchecked at this point. Assigning the same value raises no
                // new Unchecked event, so no second dialog opens.
                CK_ActivePMS.IsChecked = false;
            }
            catch (Exception exe)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, exe);
            }
        }

        private void BT_No_Click_VK(object sender, RoutedEventArgs e)
        {
            try
            {
                // Restores the check before closing, which cancels the user's uncheck.
                CK_ActivePMS.IsChecked = true;
                WarningPMS.CloseWindow();
            }
            catch (Exception exe)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, exe);
            }
        }
        #endregion
    }
}
