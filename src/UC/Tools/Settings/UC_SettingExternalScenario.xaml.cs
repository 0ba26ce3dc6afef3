/*
 * Lets the user turn external scenarios on or off as a whole and pick up to five scenario slots,
 * each paired with a name text box. The constructor reads the stored room.externalScenario into
 * the check boxes. After that, the check-box handlers fill or clear the paired text boxes. Before
 * anything is unchecked, they ask for confirmation through a WD_DuplicationContinue window. The
 * StateCK flag, shared by every slot handler, decides whether a slot's Checked or Unchecked
 * handler acts at all. The master Yes handler clears StateCK before unchecking all slots. The data
 * object is the DataContext and receives each stored, non-empty name when its slot is checked; no
 * method here writes back to room.externalScenario.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools.Settings
{
    /// <summary>
    /// Logique d'interaction pour UC_SettingExternalScenario.xaml
    /// </summary>
    public partial class UC_SettingExternalScenario : UserControl
    {
        /// <summary>
        /// Confirmation window currently in use. Each Unchecked handler replaces it with a new
        /// instance. The Yes/No handlers close whichever instance this field holds when they run,
        /// so only the latest window is closed through it.
        /// </summary>
        private Product_Configuration_Tool.Windows.WD_DuplicationContinue WarningExtScenario = null;
        /// <summary>
        /// Binding source assigned as DataContext at the end of the constructor. The slot Checked
        /// handlers copy a stored scenario name into its TheExternalScenarioN property only when
        /// that name is non-empty; the default text never reaches data from here.
        /// </summary>
        private Data data = new Data();
        /// <summary>
        /// Guard read by all ten slot handlers: when false, they do nothing, so the slots can be
        /// unchecked in bulk without a prompt per slot. It starts false (bool default). It is set
        /// true at the end of the constructor, by the master Checked and Unchecked handlers and by
        /// the master No handler; only the master Yes handler sets it false.
        /// </summary>
        private bool StateCK;

        /// <summary>
        /// Labels are filled before LoadExternalScenario, and DataContext is assigned last. StateCK
        /// is still false while LoadExternalScenario sets IsChecked values and becomes true only
        /// after it returns. A slot handler raised in between is skipped unless the master Checked
        /// handler, which sets the flag itself, has already run.
        /// </summary>
        public UC_SettingExternalScenario()
        {
            InitializeComponent();
            // All five slot labels show the same translated name. The slot number is appended only
            // to the default text placed in the text boxes.
            LA_SceneName.Content = MainWindow.translatorManager.translatorManagerLabels.nameExternalScenario;
            LA_SceneName1.Content = MainWindow.translatorManager.translatorManagerLabels.nameExternalScenario;
            LA_SceneName2.Content = MainWindow.translatorManager.translatorManagerLabels.nameExternalScenario;
            LA_SceneName3.Content = MainWindow.translatorManager.translatorManagerLabels.nameExternalScenario;
            LA_SceneName4.Content = MainWindow.translatorManager.translatorManagerLabels.nameExternalScenario;
            TB_ActivationFunction.Text = MainWindow.translatorManager.translatorManagerLabels.pmsActiveFunction;
            // Error text for validationErrorInfo is the translated required-value message.
            validationErrorInfo.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;
            LoadExternalScenario();
            this.StateCK = true;
            this.DataContext = data;
        }

        /// <summary>
        /// Mirrors the stored room.externalScenario into the check boxes. When isActive is true,
        /// the master box is checked, all five slots are enabled, and each slot is checked only if
        /// its stored name is neither null nor empty. Otherwise the slots are only disabled. Any
        /// exception, for example from a null room, is logged at low priority, and the remaining
        /// assignments are skipped.
        /// </summary>
        private void LoadExternalScenario()
        {
            try
            {
                if (MainWindow.listRoomController.room.externalScenario.isActive == true)
                {
                    this.CK_ActiveExternalScenario.IsChecked = true;
                    this.CK_ExternalScenario1.IsEnabled = true;
                    this.CK_ExternalScenario2.IsEnabled = true;
                    this.CK_ExternalScenario3.IsEnabled = true;
                    this.CK_ExternalScenario4.IsEnabled = true;
                    this.CK_ExternalScenario5.IsEnabled = true;

                    // Null and empty are treated alike: scenarioName1 = "" or null leaves slot 1
                    // unchecked, while any non-empty text checks it. Slots 2 to 5 repeat this test
                    // with scenarioName2 to scenarioName5.
                    if (MainWindow.listRoomController.room.externalScenario.scenarioName1 != null)
                    {
                        if (MainWindow.listRoomController.room.externalScenario.scenarioName1 != "")
                        {
                            this.CK_ExternalScenario1.IsChecked = true;
                        }
                        else
                        {
                            this.CK_ExternalScenario1.IsChecked = false;
                        }
                    }
                    else
                    {
                        this.CK_ExternalScenario1.IsChecked = false;
                    }

                    if (MainWindow.listRoomController.room.externalScenario.scenarioName2 != null)
                    {
                        if (MainWindow.listRoomController.room.externalScenario.scenarioName2 != "")
                        {
                            CK_ExternalScenario2.IsChecked = true;
                        }
                        else
                        {
                            CK_ExternalScenario2.IsChecked = false;
                        }
                    }
                    else
                    {
                        CK_ExternalScenario2.IsChecked = false;
                    }

                    if (MainWindow.listRoomController.room.externalScenario.scenarioName3 != null)
                    {
                        if (MainWindow.listRoomController.room.externalScenario.scenarioName3 != "")
                        {
                            CK_ExternalScenario3.IsChecked = true;
                        }
                        else
                        {
                            CK_ExternalScenario3.IsChecked = false;
                        }
                    }
                    else
                    {
                        CK_ExternalScenario3.IsChecked = false;
                    }

                    if (MainWindow.listRoomController.room.externalScenario.scenarioName4 != null)
                    {
                        if (MainWindow.listRoomController.room.externalScenario.scenarioName4 != "")
                        {
                            CK_ExternalScenario4.IsChecked = true;
                        }
                        else
                        {
                            CK_ExternalScenario4.IsChecked = false;
                        }
                    }
                    else
                    {
                        CK_ExternalScenario4.IsChecked = false;
                    }

                    if (MainWindow.listRoomController.room.externalScenario.scenarioName5 != null)
                    {
                        if (MainWindow.listRoomController.room.externalScenario.scenarioName5 != "")
                        {
                            this.CK_ExternalScenario5.IsChecked = true;
                        }
                        else
                        {
                            this.CK_ExternalScenario5.IsChecked = false;
                        }
                    }
                    else
                    {
                        this.CK_ExternalScenario5.IsChecked = false;
                    }
                }
                else
                {
                    // Inactive case: slots are disabled, but their IsChecked values and their text
                    // boxes are left as they are.
                    this.CK_ExternalScenario1.IsEnabled = false;
                    this.CK_ExternalScenario2.IsEnabled = false;
                    this.CK_ExternalScenario3.IsEnabled = false;
                    this.CK_ExternalScenario4.IsEnabled = false;
                    this.CK_ExternalScenario5.IsEnabled = false;
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e,null);
            }
        }

        /// <summary>
        /// Master box checked: opens the guard and enables the five slot boxes. It does not check
        /// any slot or fill any text box, so after a master Yes the slots stay unchecked and empty
        /// until the user checks them one by one. It also runs when BT_No_Click_ActiveEX re-checks
        /// the master box.
        /// </summary>
        private void CK_ActiveCK_ActiveExternalScenario_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.StateCK = true;
                this.CK_ExternalScenario1.IsEnabled = true;
                this.CK_ExternalScenario2.IsEnabled = true;
                this.CK_ExternalScenario3.IsEnabled = true;
                this.CK_ExternalScenario4.IsEnabled = true;
                this.CK_ExternalScenario5.IsEnabled = true;               
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Master box unchecked: nothing is cleared here; the answer in the confirmation window
        /// decides. Unlike the slot handlers, this one has no StateCK guard, so it always prompts.
        /// It also sets StateCK true, which BT_Yes_Click_ActiveEX then turns false before
        /// unchecking the slots.
        /// </summary>
        private void CK_ActiveCK_ActiveExternalScenario_UnChecked(object sender, RoutedEventArgs e)
        {
            this.StateCK = true;
            WarningExtScenario = new Product_Configuration_Tool.Windows.WD_DuplicationContinue();
            WarningExtScenario.BT_No.Click += BT_No_Click_ActiveEX;
            WarningExtScenario.BT_Yes.Click += BT_Yes_Click_ActiveEX;
            // The same attention title and update message are used for the master box and for
            // every slot prompt.
            WarningExtScenario.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.attention, MainWindow.translatorManager.translatorManagerMessages.messageUpdatetype);
        }

        /// <summary>
        /// Slot 1 checked with the guard open: enables TB_SceneName and shows the stored name. When
        /// that name is null or empty, it shows the translated base name followed by "1" instead.
        /// Only a non-empty stored name is copied into data.TheExternalScenario1.
        /// </summary>
        private void CK_ExternalScenario1_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.StateCK == true)
                {
                    TB_SceneName.IsEnabled = true;
                    if (MainWindow.listRoomController.room.externalScenario.scenarioName1 != null)
                    {
                        if (MainWindow.listRoomController.room.externalScenario.scenarioName1 != "")
                        {
                            data.TheExternalScenario1 = MainWindow.listRoomController.room.externalScenario.scenarioName1;
                            TB_SceneName.Text = MainWindow.listRoomController.room.externalScenario.scenarioName1;
                        }
                        else
                        {
                            // Default text: the translated base name with the slot digit appended
                            // as a string, here "1"; slots 2 to 5 append "2" to "5".
                            TB_SceneName.Text = MainWindow.translatorManager.translatorManagerVariables.externalScenario.name + "1";
                        }
                    }
                    else
                    {
                        TB_SceneName.Text = MainWindow.translatorManager.translatorManagerVariables.externalScenario.name + "1";
                    }
                }
            }
            catch (Exception ex)
            {
                // Checked failures are logged at low priority and leave the text box partly
                // updated; the check box stays checked.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Slot 1 unchecked with the guard open: the box is already unchecked, but TB_SceneName
        /// keeps its text until the user answers. Yes empties it; No re-checks the box. While
        /// StateCK is false, as during the master Yes handler, no prompt is shown.
        /// </summary>
        private void CK_ExternalScenario1_UnChecked(object sender, RoutedEventArgs e)
        {
            if (this.StateCK == true)
            {
                WarningExtScenario = new Product_Configuration_Tool.Windows.WD_DuplicationContinue();
                WarningExtScenario.BT_No.Click += BT_No_Click_EX1;
                WarningExtScenario.BT_Yes.Click += BT_Yes_Click_EX1;
                WarningExtScenario.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.attention, MainWindow.translatorManager.translatorManagerMessages.messageUpdatetype);
            }
        }

        /// <summary>
        /// Same as slot 1 for TB_SceneName1 and scenarioName2, plus a re-test of IsChecked. If the
        /// box is not checked when this runs, the text box is disabled and emptied instead of
        /// filled.
        /// </summary>
        private void CK_ExternalScenario2_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.StateCK == true)
                {
                    if (CK_ExternalScenario2.IsChecked == true)
                    {
                        TB_SceneName1.IsEnabled = true;
                        if (MainWindow.listRoomController.room.externalScenario.scenarioName2 != null)
                        {
                            if (MainWindow.listRoomController.room.externalScenario.scenarioName2 != "")
                            {
                                // Only a non-empty stored name reaches data.TheExternalScenario2;
                                // a null or empty one leaves its previous value.
                                data.TheExternalScenario2 = MainWindow.listRoomController.room.externalScenario.scenarioName2;
                                TB_SceneName1.Text = MainWindow.listRoomController.room.externalScenario.scenarioName2;
                            }
                            else
                            {
                                TB_SceneName1.Text = MainWindow.translatorManager.translatorManagerVariables.externalScenario.name + "2";
                            }
                        }
                        else
                        {
                            TB_SceneName1.Text = MainWindow.translatorManager.translatorManagerVariables.externalScenario.name + "2";
                        }
                    }
                    else
                    {
                        TB_SceneName1.IsEnabled = false;
                        TB_SceneName1.Text = "";
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Slot 2 prompt: same flow as slot 1, wired to BT_Yes_Click_EX2 and BT_No_Click_EX2.
        /// </summary>
        private void CK_ExternalScenario2_UnChecked(object sender, RoutedEventArgs e)
        {
            if (this.StateCK == true)
            {
                WarningExtScenario = new Product_Configuration_Tool.Windows.WD_DuplicationContinue();
                WarningExtScenario.BT_No.Click += BT_No_Click_EX2;
                WarningExtScenario.BT_Yes.Click += BT_Yes_Click_EX2;
                WarningExtScenario.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.attention, MainWindow.translatorManager.translatorManagerMessages.messageUpdatetype);
            }
        }

        /// <summary>
        /// Slot 3 counterpart: scenarioName3 feeds TB_SceneName2 and data.TheExternalScenario3,
        /// with "3" as the default suffix.
        /// </summary>
        private void CK_ExternalScenario3_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.StateCK == true)
                {
                    if (CK_ExternalScenario3.IsChecked == true)
                    {
                        TB_SceneName2.IsEnabled = true;
                        if (MainWindow.listRoomController.room.externalScenario.scenarioName3 != null)
                        {
                            if (MainWindow.listRoomController.room.externalScenario.scenarioName3 != "")
                            {
                                data.TheExternalScenario3 = MainWindow.listRoomController.room.externalScenario.scenarioName3;
                                TB_SceneName2.Text = MainWindow.listRoomController.room.externalScenario.scenarioName3;
                            }
                            else
                            {
                                TB_SceneName2.Text = MainWindow.translatorManager.translatorManagerVariables.externalScenario.name + "3";
                            }
                        }
                        else
                        {
                            TB_SceneName2.Text = MainWindow.translatorManager.translatorManagerVariables.externalScenario.name + "3";
                        }
                    }
                    else
                    {
                        TB_SceneName2.IsEnabled = false;
                        TB_SceneName2.Text = "";
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Slot 3 prompt, wired to the EX3 Yes/No handlers.
        /// </summary>
        private void CK_ExternalScenario3_UnChecked(object sender, RoutedEventArgs e)
        {
            if (this.StateCK == true)
            {
                WarningExtScenario = new Product_Configuration_Tool.Windows.WD_DuplicationContinue();
                WarningExtScenario.BT_No.Click += BT_No_Click_EX3;
                WarningExtScenario.BT_Yes.Click += BT_Yes_Click_EX3;
                WarningExtScenario.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.attention, MainWindow.translatorManager.translatorManagerMessages.messageUpdatetype);
            }
        }

        /// <summary>
        /// Slot 4 counterpart: scenarioName4 feeds TB_SceneName3 and data.TheExternalScenario4,
        /// with "4" as the default suffix.
        /// </summary>
        private void CK_ExternalScenario4_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.StateCK == true)
                {
                    if (CK_ExternalScenario4.IsChecked == true)
                    {
                        TB_SceneName3.IsEnabled = true;
                        if (MainWindow.listRoomController.room.externalScenario.scenarioName4 != null)
                        {
                            if (MainWindow.listRoomController.room.externalScenario.scenarioName4 != "")
                            {
                                data.TheExternalScenario4 = MainWindow.listRoomController.room.externalScenario.scenarioName4;
                                TB_SceneName3.Text = MainWindow.listRoomController.room.externalScenario.scenarioName4;
                            }
                            else
                            {
                                TB_SceneName3.Text = MainWindow.translatorManager.translatorManagerVariables.externalScenario.name + "4";
                            }
                        }
                        else
                        {
                            TB_SceneName3.Text = MainWindow.translatorManager.translatorManagerVariables.externalScenario.name + "4";
                        }
                    }
                    else
                    {
                        TB_SceneName3.IsEnabled = false;
                        TB_SceneName3.Text = "";
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Slot 4 prompt, wired to the EX4 Yes/No handlers.
        /// </summary>
        private void CK_ExternalScenario4_UnChecked(object sender, RoutedEventArgs e)
        {
            if (this.StateCK == true)
            {
                WarningExtScenario = new Product_Configuration_Tool.Windows.WD_DuplicationContinue();
                WarningExtScenario.BT_No.Click += BT_No_Click_EX4;
                WarningExtScenario.BT_Yes.Click += BT_Yes_Click_EX4;
                WarningExtScenario.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.attention, MainWindow.translatorManager.translatorManagerMessages.messageUpdatetype);
            }
        }

        /// <summary>
        /// Slot 5 counterpart: scenarioName5 feeds TB_SceneName4 and data.TheExternalScenario5,
        /// with "5" as the default suffix.
        /// </summary>
        private void CK_ExternalScenario5_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.StateCK == true)
                {
                    if (CK_ExternalScenario5.IsChecked == true)
                    {
                        TB_SceneName4.IsEnabled = true;
                        if (MainWindow.listRoomController.room.externalScenario.scenarioName5 != null)
                        {
                            if (MainWindow.listRoomController.room.externalScenario.scenarioName5 != "")
                            {
                                data.TheExternalScenario5 = MainWindow.listRoomController.room.externalScenario.scenarioName5;
                                TB_SceneName4.Text = MainWindow.listRoomController.room.externalScenario.scenarioName5;
                            }
                            else
                            {
                                TB_SceneName4.Text = MainWindow.translatorManager.translatorManagerVariables.externalScenario.name + "5";
                            }
                        }
                        else
                        {
                            TB_SceneName4.Text = MainWindow.translatorManager.translatorManagerVariables.externalScenario.name + "5";
                        }
                    }
                    else
                    {
                        TB_SceneName4.IsEnabled = false;
                        TB_SceneName4.Text = "";
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Slot 5 prompt, wired to the EX5 Yes/No handlers.
        /// </summary>
        private void CK_ExternalScenario5_UnChecked(object sender, RoutedEventArgs e)
        {
            if (this.StateCK == true)
            {
                WarningExtScenario = new Product_Configuration_Tool.Windows.WD_DuplicationContinue();
                WarningExtScenario.BT_No.Click += BT_No_Click_EX5;
                WarningExtScenario.BT_Yes.Click += BT_Yes_Click_EX5;
                WarningExtScenario.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.attention, MainWindow.translatorManager.translatorManagerMessages.messageUpdatetype);
            }
        }

        #region External1

        /// <summary>
        /// Confirms clearing slot 1: closes the window, then disables and empties TB_SceneName. The
        /// box is already unchecked, so setting IsChecked to false changes nothing and raises no
        /// second Unchecked event or prompt.
        /// </summary>
        private void BT_Yes_Click_EX1(object sender, RoutedEventArgs e)
        {
            try
            {
                WarningExtScenario.CloseWindow();
                TB_SceneName.IsEnabled = false;
                TB_SceneName.Text = "";
                this.CK_ExternalScenario1.IsChecked = false;
            }
            catch (Exception ex)
            {
                // Dialog button failures are logged at normal priority, unlike the low priority
                // used by the check-box handlers.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Cancels clearing slot 1. Re-checking the box raises its Checked event, so with StateCK
        /// true the slot's Checked handler refills TB_SceneName from the stored name or the default
        /// text. Any text typed before the uncheck is therefore replaced. The window is closed
        /// after the re-check.
        /// </summary>
        private void BT_No_Click_EX1(object sender, RoutedEventArgs e)
        {
            try
            {
                this.CK_ExternalScenario1.IsChecked = true;
                WarningExtScenario.CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        #endregion

        #region External2

        /// <summary>
        /// Confirms clearing slot 2: TB_SceneName1 is disabled and emptied. The IsChecked
        /// assignment repeats the current unchecked state.
        /// </summary>
        private void BT_Yes_Click_EX2(object sender, RoutedEventArgs e)
        {
            try
            {
                WarningExtScenario.CloseWindow();
                TB_SceneName1.IsEnabled = false;
                TB_SceneName1.Text = "";
                CK_ExternalScenario2.IsChecked = false;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Cancels for slot 2: re-checking raises Checked, which refills TB_SceneName1 from
        /// scenarioName2 or its default text.
        /// </summary>
        private void BT_No_Click_EX2(object sender, RoutedEventArgs e)
        {
            try
            {
                CK_ExternalScenario2.IsChecked = true;
                WarningExtScenario.CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        #endregion

        #region External3

        /// <summary>
        /// Confirms clearing slot 3 through TB_SceneName2, as for slot 1.
        /// </summary>
        private void BT_Yes_Click_EX3(object sender, RoutedEventArgs e)
        {
            try
            {
                WarningExtScenario.CloseWindow();
                TB_SceneName2.IsEnabled = false;
                TB_SceneName2.Text = "";
                CK_ExternalScenario3.IsChecked = false;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Cancels for slot 3: the re-check refills TB_SceneName2 through the slot 3 Checked
        /// handler.
        /// </summary>
        private void BT_No_Click_EX3(object sender, RoutedEventArgs e)
        {
            try
            {
                CK_ExternalScenario3.IsChecked = true;
                WarningExtScenario.CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        #endregion

        #region External4

        /// <summary>
        /// Confirms clearing slot 4 through TB_SceneName3, as for slot 1.
        /// </summary>
        private void BT_Yes_Click_EX4(object sender, RoutedEventArgs e)
        {
            try
            {
                WarningExtScenario.CloseWindow();
                TB_SceneName3.IsEnabled = false;
                TB_SceneName3.Text = "";
                CK_ExternalScenario4.IsChecked = false;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Cancels for slot 4: the re-check refills TB_SceneName3 through the slot 4 Checked
        /// handler.
        /// </summary>
        private void BT_No_Click_EX4(object sender, RoutedEventArgs e)
        {
            try
            {
                CK_ExternalScenario4.IsChecked = true;
                WarningExtScenario.CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        #endregion

        #region External5

        /// <summary>
        /// Confirms clearing slot 5 through TB_SceneName4, as for slot 1.
        /// </summary>
        private void BT_Yes_Click_EX5(object sender, RoutedEventArgs e)
        {
            try
            {
                WarningExtScenario.CloseWindow();
                TB_SceneName4.IsEnabled = false;
                TB_SceneName4.Text = "";
                CK_ExternalScenario5.IsChecked = false;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Cancels for slot 5: the re-check refills TB_SceneName4 through the slot 5 Checked
        /// handler.
        /// </summary>
        private void BT_No_Click_EX5(object sender, RoutedEventArgs e)
        {
            try
            {
                CK_ExternalScenario5.IsChecked = true;
                WarningExtScenario.CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        #endregion

        /// <summary>
        /// Confirms turning external scenarios off. StateCK goes false first, so unchecking the
        /// five slots below opens no prompt for each one. It stays false until the master box is
        /// checked again. Slots are disabled before they are unchecked, then every text box is
        /// disabled and emptied. Slot 1 maps to TB_SceneName, and slots 2 to 5 map to TB_SceneName1
        /// to TB_SceneName4.
        /// </summary>
        private void BT_Yes_Click_ActiveEX(object sender, RoutedEventArgs e)
        {
            try
            {
                this.StateCK = false;
                WarningExtScenario.CloseWindow();

                this.CK_ExternalScenario1.IsEnabled = false;
                this.CK_ExternalScenario2.IsEnabled = false;
                this.CK_ExternalScenario3.IsEnabled = false;
                this.CK_ExternalScenario4.IsEnabled = false;
                this.CK_ExternalScenario5.IsEnabled = false;

                // With StateCK false, any Unchecked events raised here reach slot handlers that
                // skip their prompts.
                this.CK_ExternalScenario1.IsChecked = false;
                this.CK_ExternalScenario2.IsChecked = false;
                this.CK_ExternalScenario3.IsChecked = false;
                this.CK_ExternalScenario4.IsChecked = false;
                this.CK_ExternalScenario5.IsChecked = false;

                // Text boxes are cleared directly, because the guarded slot handlers do nothing
                // while StateCK is false.
                TB_SceneName.IsEnabled = false;
                TB_SceneName.Text = "";

                TB_SceneName1.IsEnabled = false;
                TB_SceneName1.Text = "";

                TB_SceneName2.IsEnabled = false;
                TB_SceneName2.Text = "";

                TB_SceneName3.IsEnabled = false;
                TB_SceneName3.Text = "";

                TB_SceneName4.IsEnabled = false;
                TB_SceneName4.Text = "";

                // The master box is already unchecked at this point, so this assignment changes
                // nothing and raises no second prompt.
                this.CK_ActiveExternalScenario.IsChecked = false;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Cancels turning external scenarios off. Re-checking the master box raises its Checked
        /// event, which re-enables the slots. The slot check states and text boxes were never
        /// changed by the master Unchecked handler, so the previous selection is still shown.
        /// </summary>
        private void BT_No_Click_ActiveEX(object sender, RoutedEventArgs e)
        {
            try
            {
                CK_ActiveExternalScenario.IsChecked = true;
                this.StateCK = true;
                WarningExtScenario.CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
    }
}
