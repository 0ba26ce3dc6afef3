/*
 * Edits a room's hotel settings in a window with four tabs (virtual keycard, scheduler, PMS and
 * external scenario), each a user control built in the constructor. All state lives in
 * MainWindow.listRoomController.room. LoadInfoVirtualKeycard copies part of it into the controls.
 * The Update button validates three tabs, then writes each tab back into the room and persists it
 * through DataAccessTool. Saving also relabels binary objects on the first peripheral and deletes
 * or renames linked scenarios and supervision entries. OpenWindow must run before CloseWindow,
 * which restores the Owner it set, and most methods log exceptions through App.managedError
 * instead of throwing.
 */
using static Product_Configuration_Tool.AProject;
using GalaSoft.MvvmLight;
using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.UC.Tools;
using Product_Configuration_Tool.UC.Tools.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Product_Configuration_Tool.Windows.Configuration
{
    public partial class WD_ModuleHotel : Window
    {
        /// <summary>
        /// Parses the hex color strings that OpenWindow and CloseWindow apply to the owner window's
        /// background.
        /// </summary>
        BrushConverter bc = new BrushConverter();
        /// <summary>
        /// The four tab controls are kept as fields so the validation, load and save methods can
        /// read their checkboxes, combo boxes and text boxes after the constructor has placed them
        /// in tabs.
        /// </summary>
        UC_SettingPropertyVirtualKeycard virtualKeycard;
        UC_SettingPropertyScheduler scheduler;
        UC_SettingPropertyPMS pms;
        UC_SettingExternalScenario externalScenario;
        /// <summary>
        /// Set by Window_KeyDown when Alt+F4 is pressed and consumed by Window_Closing, which
        /// cancels that one close and clears the flag. A close started by CloseWindow runs while
        /// the flag is false and goes through.
        /// </summary>
        bool ALT_F4 = false;
        public WD_ModuleHotel()
        {
            // InitializeComponent must run first, because it creates TC_ListOutputs, BT_Cancel,
            // BT_Update and the labels used below.
            InitializeComponent();

            // Tabs are added in a fixed order: 0 virtual keycard, 1 scheduler, 2 PMS, 3 external
            // scenario. BT_Update_Click selects a tab by these indices to show where validation or
            // saving failed, so reordering here means changing those indices too.
            TabItem virtualKey = new TabItem();
            virtualKey.Header = MainWindow.translatorManager.translatorManagerTitle.titleTabItemVirtualKeycard;
            virtualKeycard = new UC_SettingPropertyVirtualKeycard();
            // Both delay controls get translated error text for their hour, minute and second
            // rules, which ValidationVirtualKeycard later runs through Validate.
            virtualKeycard.UC_TempoWithoutPresence.validationErrorHour.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.messageErrorFieldHour;
            virtualKeycard.UC_TempoWithoutPresence.validationErrorMinutes.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.messageErrorFieldMinuteSeconde;
            virtualKeycard.UC_TempoWithoutPresence.validationErrorSecondes.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.messageErrorFieldMinuteSeconde;
            virtualKeycard.UC_TempoWithPresence.validationErrorHour.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.messageErrorFieldHour;
            virtualKeycard.UC_TempoWithPresence.validationErrorMinutes.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.messageErrorFieldMinuteSeconde;
            virtualKeycard.UC_TempoWithPresence.validationErrorSecondes.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.messageErrorFieldMinuteSeconde;
            virtualKey.Content = virtualKeycard;
             TC_ListOutputs.Items.Add(virtualKey);

            TabItem schedulerTabItem = new TabItem();
            schedulerTabItem.Header = MainWindow.translatorManager.translatorManagerTitle.scheduler;
            scheduler = new UC_SettingPropertyScheduler();
            schedulerTabItem.Content = scheduler;
            TC_ListOutputs.Items.Add(schedulerTabItem);

            TabItem pmsTabItem = new TabItem();
            pmsTabItem.Header = MainWindow.translatorManager.translatorManagerLabels.pms;
             pms = new UC_SettingPropertyPMS();
            pmsTabItem.Content = pms;
            TC_ListOutputs.Items.Add(pmsTabItem);

            TabItem externalScenarioTabItem = new TabItem();
            externalScenarioTabItem.Header = MainWindow.translatorManager.translatorManagerTitle.titleExternalScenario;
            externalScenario = new UC_SettingExternalScenario();
            externalScenarioTabItem.Content = externalScenario;
            TC_ListOutputs.Items.Add(externalScenarioTabItem);

            // Cancel closes without writing anything back. Update validates, saves, and closes
            // only when the saves it checks all succeed.
            BT_Cancel.Click += BT_Cancel_Click;
            BT_Update.Click += BT_Update_Click;

            // Only the button captions are set here; the tab headers were set above from the same
            // translatorManager.
            LA_LibBtnCancel.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelCancel;
            LA_LibBtnUpdate.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelSave;
        }

        /// <summary>
        /// Shows the window non-modally over the room list. The owner is dimmed to a black
        /// background at 0.6 opacity, and the process main window handle is passed to
        /// MouseUtilities.SetWindowEnabled with false. CloseWindow reverses both. If any step
        /// throws, the exception is logged and Show is not reached.
        /// </summary>
        public void OpenWindow()
        {
            try
            {
                //Ajout d'effet visuel au parent
                Owner = GetWindow(MainWindow.listRoomController);
                Owner.Background = (Brush)bc.ConvertFrom("#000000");
                Owner.Opacity = 0.6;
                MouseUtilities.SetWindowEnabled(Process.GetCurrentProcess().MainWindowHandle, false);

                // Show returns at once, unlike ShowDialog, so the session ends only through this
                // window's buttons.
                Show();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Undoes OpenWindow's effects before closing: white background, full opacity, and the main
        /// window handle re-enabled. It needs Owner to be set. With Owner null, the first line
        /// throws, the catch logs it, and Close is never reached.
        /// </summary>
        public void CloseWindow()
        {
            try
            {
                //Ajout d'effet visuel au parent
                Owner.Background = (Brush)bc.ConvertFrom("#FFFFFF");
                Owner.Opacity = 1;
                MouseUtilities.SetWindowEnabled(Process.GetCurrentProcess().MainWindowHandle, true);

                // Close raises the Closing event, where Window_Closing cancels only when ALT_F4 is
                // set.
                Close();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Copies the room's stored virtual keycard into the tab. When active, it fills the
        /// checkbox, both delays, and the first door contact and first sensor; when inactive, it
        /// only unchecks the checkbox. An empty listDoorContact or listSensor, or an id with no
        /// matching peripheral, throws. The exception is logged and leaves the controls partly
        /// filled.
        /// </summary>
        public void LoadInfoVirtualKeycard()
        {
            try
            {
                VitualKeycard virtualKey = MainWindow.listRoomController.room.VirtualKeycard;

                if (virtualKey.isActive == true)
                {
                    virtualKeycard.CK_ActiveVirtual.IsChecked = true;

                    // The hour produced for the delay without presence is discarded and only
                    // minutes and seconds are shown. The save path likewise reads no hour for this
                    // delay and caps it at 600.
                    Time.ConvertSecondToHourMinuteSecond(virtualKey.tempoWithoutPresence, out int hourWithoutPresence, out int minute, out int secondes);
                    virtualKeycard.UC_TempoWithoutPresence.data.TheMinutes = minute.ToString();
                    virtualKeycard.UC_TempoWithoutPresence.data.TheSecondes = secondes.ToString();

                    // minute and secondes are reused as out variables, so from here on they hold
                    // the parts of tempoWithPresence, which fills all three fields.
                    Time.ConvertSecondToHourMinuteSecond(virtualKey.tempoWithPresence, out int hour, out minute, out secondes);
                    virtualKeycard.UC_TempoWithPresence.data.TheHour = hour.ToString();
                    virtualKeycard.UC_TempoWithPresence.data.TheMinutes = minute.ToString();
                    virtualKeycard.UC_TempoWithPresence.data.TheSecondes = secondes.ToString();

                    // listDoorContact[0] holds either the VKActivationMode.BacNet value or a
                    // peripheral id. SaveVirtualKeycard writes the same encoding, so the combo
                    // text "Bacnet" maps both ways.
                    if (virtualKey.listDoorContact[0] == (int)VKActivationMode.BacNet)
                    {
                        virtualKeycard.data.TheDoorContact = "Bacnet";
                    }
                    else
                    {
                        // List.Find returns null when no peripheral has that id, and reading info
                        // then throws into the catch below.
                        Peripheral doorContact = MainWindow.listRoomController.room.peripherals.Find(p => p.peripheralId == virtualKey.listDoorContact[0]);
                        virtualKeycard.data.TheDoorContact = doorContact.info;
                    }

                    // Only the first stored sensor id is shown, though SaveVirtualKeycard can
                    // store up to ten.
                    Peripheral sensor = MainWindow.listRoomController.room.peripherals.Find(p => p.peripheralId == virtualKey.listSensor[0]);
                    virtualKeycard.data.TheSensor = sensor.info;
                }
                else
                {
                    virtualKeycard.CK_ActiveVirtual.IsChecked = false;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Runs all three validations before saving anything; PMS has no validation step. If all
        /// pass, the tabs are saved in order, and each failed save selects its tab, with a later
        /// failure overriding an earlier selection. If a validation fails, nothing is saved and one
        /// tab is selected.
        /// </summary>
        private void BT_Update_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool schedulerValidate = false;
                bool virtualKeycardValidate = false;
                bool pmsValidate = false;
                bool externalScenarioValidate = false;

                bool condition = false;
                bool condition1 = false;
                bool condition3 = false;

                // The three validation calls are separate statements, so each one runs and
                // refreshes its controls' bindings even when an earlier one has already failed.
                ValidationVirtualKeycard(out condition);
                ValidationScheduler(out condition1);
                ValidationExternalScenario(out condition3);

                if (condition == true && condition1 == true && condition3 == true)
                {
                    // Saves run in tab order: keycard, schedulers, PMS, external scenario. Each
                    // writes through DataAccessTool and updates MainWindow.listRoomController.room
                    // in place, so a later save sees the room as changed by earlier ones.
                    virtualKeycardValidate = SaveVirtualKeycard();
                    if (!virtualKeycardValidate)
                        TC_ListOutputs.SelectedIndex = 0;

                    schedulerValidate = SaveScheduler();
                    if (!schedulerValidate)
                        TC_ListOutputs.SelectedIndex = 1;

                    // SavePms runs only when the checkbox differs from the stored isActive, that
                    // is when PMS is being switched on or off. With no change, pmsValidate keeps
                    // its initial false.
                    if ((MainWindow.listRoomController.room.pms.isActive == true && pms.CK_ActivePMS.IsChecked == false) || (MainWindow.listRoomController.room.pms.isActive == false && pms.CK_ActivePMS.IsChecked == true))
                    {
                      pmsValidate = SavePms();
                    }
                    
                    if (!pmsValidate)
                        TC_ListOutputs.SelectedIndex = 2;

                    // The external scenario is saved even when earlier saves failed, and the
                    // selected tab then ends on the last failing one.
                    externalScenarioValidate = SaveExternalScenario();
                    if (!externalScenarioValidate)
                        TC_ListOutputs.SelectedIndex = 3;
                }
                else if (condition == false)
                {
                    // Only one tab is selected on validation failure, checked in keycard,
                    // scheduler, external-scenario order, even if several tabs failed.
                    TC_ListOutputs.SelectedIndex = 0;
                }
                else if (condition1 == false)
                {
                    TC_ListOutputs.SelectedIndex = 1;
                }
                else if (condition3 == false)
                {
                    TC_ListOutputs.SelectedIndex = 3;
                }

                //Close modal
                if (virtualKeycardValidate == true && schedulerValidate == true && externalScenarioValidate == true)
                {
                    // The window closes only when the keycard, scheduler and external-scenario
                    // saves all returned true; pmsValidate is not part of this test. On any
                    // validation failure all three flags stay false, so the window stays open.
                    CloseWindow();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Writes the external-scenario tab into room.externalScenario and persists it, returning
        /// true only when every step finished without an exception. An exception after the first
        /// writes keeps the in-memory and stored changes made so far and returns false.
        /// </summary>
        private bool SaveExternalScenario()
        {
            bool result = false;
            try
            {
                // A null scenarioName1 is taken to mean no stored external scenario, and the
                // object is replaced with a new ExternalScenario before any field is set. If
                // externalScenario itself is null, this read throws and the method returns false.
                if (MainWindow.listRoomController.room.externalScenario.scenarioName1 == null)
                {
                    MainWindow.listRoomController.room.externalScenario = new ExternalScenario();
                }

                // The checkbox picks the label written to the seventh through eleventh binary
                // outputs of the first peripheral: "ES" when active, "BO" when not.
                if (externalScenario.CK_ActiveExternalScenario.IsChecked == true)
                {
                    MainWindow.listRoomController.room.externalScenario.isActive = true;
                    UpdateNameToObjectBinaryOutput6To10("ES");
                }
                else
                {
                    MainWindow.listRoomController.room.externalScenario.isActive = false;
                    UpdateNameToObjectBinaryOutput6To10("BO");
                }

                // Must run before the names are copied below. Each
                // DeleteOrUpdateLinkExternalScenarioN compares the stored name with its text box,
                // and after the copy the two would be equal, so no linked scenario would be
                // renamed or deleted.
                DeleteOrUpdateLinkExternalScenario();

                // The pairing is offset by one: TB_SceneName goes to scenarioName1, TB_SceneName1
                // to scenarioName2, and so on to TB_SceneName4 and scenarioName5. The link methods
                // use the same pairing.
                MainWindow.listRoomController.room.externalScenario.scenarioName1 = externalScenario.TB_SceneName.Text;
                MainWindow.listRoomController.room.externalScenario.scenarioName2 = externalScenario.TB_SceneName1.Text;
                MainWindow.listRoomController.room.externalScenario.scenarioName3 = externalScenario.TB_SceneName2.Text;
                MainWindow.listRoomController.room.externalScenario.scenarioName4 = externalScenario.TB_SceneName3.Text;
                MainWindow.listRoomController.room.externalScenario.scenarioName5 = externalScenario.TB_SceneName4.Text;

                // An id of 0 marks an external scenario not yet stored. It gets a default instance
                // and is created, and the object returned by CreateExternalScenario replaces the
                // room's copy, so the room holds whatever the data layer returned.
                if (MainWindow.listRoomController.room.externalScenario.idExternalScenario == 0)
                {
                    Instance instance = new Instance();
                    instance.name = "1A";
                    instance.numInstance = "6";
                    instance.isOccupied = false;
                    instance.isOccupiedLong = false;
                    instance.isOccupiedRelease = false;
                    instance.isOccupiedShort = false;
                    instance.isOccupiedToggle1 = false;
                    instance.isOccupiedToggle2 = false;
                    instance.IsInScenario = false;
                    MainWindow.listRoomController.room.externalScenario.instance = instance;
                    MainWindow.listRoomController.room.externalScenario = DataAccessTool.CreateExternalScenario(MainWindow.listRoomController.room.ElementId, MainWindow.listRoomController.room.externalScenario);
                }
                else
                {
                    DataAccessTool.UpdateExternalScenario(MainWindow.listRoomController.room.externalScenario);
                }

                result = true;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }

            return result;
        }

        /// <summary>
        /// Runs the five per-name link updates in order. Each has its own try/catch, so a failure
        /// in one is logged inside it and the others still run.
        /// </summary>
        private void DeleteOrUpdateLinkExternalScenario()
        {
            try
            {
                DeleteOrUpdateLinkExternalScenario1();
                DeleteOrUpdateLinkExternalScenario2();
                DeleteOrUpdateLinkExternalScenario3();
                DeleteOrUpdateLinkExternalScenario4();
                DeleteOrUpdateLinkExternalScenario5();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Keeps the scenario linked to stored name 1 in step with TB_SceneName, acting only when
        /// the two differ. Empty text deletes that scenario from storage, supervision and the list.
        /// Other text renames it, updates the externalScenarioN1 supervision value and stores it
        /// with fresh translations. With no matching scenario, nothing changes.
        /// </summary>
        private void DeleteOrUpdateLinkExternalScenario1()
        {
            try
            {
                if (MainWindow.listRoomController.room.externalScenario.scenarioName1 != externalScenario.TB_SceneName.Text)
                {
                    // FindIndex searches by the old stored name and returns the first match, so
                    // only that scenario is touched; others with the same ergonomics keep the old
                    // value.
                    int indexScenario = MainWindow.listRoomController.room.scenarios.FindIndex(s => s.ergonomics == MainWindow.listRoomController.room.externalScenario.scenarioName1);
                    if (indexScenario != -1)
                    {
                        Scenario scenario = MainWindow.listRoomController.room.scenarios[indexScenario];
                        // An emptied text box removes the link. The scenario is deleted in
                        // storage, its supervision entries are cleared by name, and it is removed
                        // from room.scenarios at the index found above.
                        if(externalScenario.TB_SceneName.Text == "")
                        {
                            DataAccessTool.DeleteScenario(scenario.scenarioId);
                            MainWindow.listRoomController.supervision.DeleteSupervisionIfDeletePeriphOrScenario(scenario.name);
                            MainWindow.listRoomController.room.scenarios.RemoveAt(indexScenario);
                        }
                        else
                        {
                            scenario.ergonomics = externalScenario.TB_SceneName.Text;
                            // The supervision entry whose modeName text is externalScenarioN1 gets
                            // the new scene name as its value and is stored again.
                            UpdateSupervisionIfUpdateScenarioName(SupervisionStruct.ModuleSupervision.externalScenarioN1.ToString(), externalScenario.TB_SceneName.Text);
                            // Removing and reinserting at the same index writes the edited
                            // scenario back without changing the order of room.scenarios.
                            MainWindow.listRoomController.room.scenarios.RemoveAt(indexScenario);
                            MainWindow.listRoomController.room.scenarios.Insert(indexScenario, scenario);
                            string nameTranslate;
                            string nameEnglish;
                            // Translations are looked up from the new ergonomics text, then
                            // UpdateScenario stores the scenario with its other fields unchanged.
                            MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(scenario.ergonomics, out nameTranslate, out nameEnglish);
                            DataAccessTool.UpdateScenario(scenario.scenarioId, scenario.name, scenario.flowControllerId, scenario.indexPeripheral, scenario.ergonomics, scenario.selectedPosition, nameTranslate, nameEnglish);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Same steps as DeleteOrUpdateLinkExternalScenario1 for the second name: scenarioName2
        /// against TB_SceneName1, with supervision module externalScenarioN2.
        /// </summary>
        private void DeleteOrUpdateLinkExternalScenario2()
        {
            try
            {
                if (MainWindow.listRoomController.room.externalScenario.scenarioName2 != externalScenario.TB_SceneName1.Text)
                {
                    // The lookup uses scenarioName2 as it was before SaveExternalScenario
                    // overwrites it after these calls.
                    int indexScenario = MainWindow.listRoomController.room.scenarios.FindIndex(s => s.ergonomics == MainWindow.listRoomController.room.externalScenario.scenarioName2);
                    if (indexScenario != -1)
                    {
                        Scenario scenario = MainWindow.listRoomController.room.scenarios[indexScenario];
                        if (externalScenario.TB_SceneName1.Text == "")
                        {
                            DataAccessTool.DeleteScenario(scenario.scenarioId);
                            MainWindow.listRoomController.supervision.DeleteSupervisionIfDeletePeriphOrScenario(scenario.name);
                            MainWindow.listRoomController.room.scenarios.RemoveAt(indexScenario);
                        }
                        else
                        {
                            scenario.ergonomics = externalScenario.TB_SceneName1.Text;
                            UpdateSupervisionIfUpdateScenarioName(SupervisionStruct.ModuleSupervision.externalScenarioN2.ToString(), externalScenario.TB_SceneName1.Text);
                            MainWindow.listRoomController.room.scenarios.RemoveAt(indexScenario);
                            MainWindow.listRoomController.room.scenarios.Insert(indexScenario, scenario);
                            string nameTranslate;
                            string nameEnglish;
                            MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(scenario.ergonomics, out nameTranslate, out nameEnglish);
                            DataAccessTool.UpdateScenario(scenario.scenarioId, scenario.name, scenario.flowControllerId, scenario.indexPeripheral, scenario.ergonomics, scenario.selectedPosition, nameTranslate, nameEnglish);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Same steps as DeleteOrUpdateLinkExternalScenario1 for the third name: scenarioName3
        /// against TB_SceneName2, with supervision module externalScenarioN3.
        /// </summary>
        private void DeleteOrUpdateLinkExternalScenario3()
        {
            try
            {
                if (MainWindow.listRoomController.room.externalScenario.scenarioName3 != externalScenario.TB_SceneName2.Text)
                {
                    // Only the first scenario whose ergonomics equals the old scenarioName3 is
                    // renamed or deleted.
                    int indexScenario = MainWindow.listRoomController.room.scenarios.FindIndex(s => s.ergonomics == MainWindow.listRoomController.room.externalScenario.scenarioName3);
                    if (indexScenario != -1)
                    {
                        Scenario scenario = MainWindow.listRoomController.room.scenarios[indexScenario];
                        if (externalScenario.TB_SceneName2.Text == "")
                        {
                            DataAccessTool.DeleteScenario(scenario.scenarioId);
                            MainWindow.listRoomController.supervision.DeleteSupervisionIfDeletePeriphOrScenario(scenario.name);
                            MainWindow.listRoomController.room.scenarios.RemoveAt(indexScenario);
                        }
                        else
                        {
                            scenario.ergonomics = externalScenario.TB_SceneName2.Text;
                            UpdateSupervisionIfUpdateScenarioName(SupervisionStruct.ModuleSupervision.externalScenarioN3.ToString(), externalScenario.TB_SceneName2.Text);
                            MainWindow.listRoomController.room.scenarios.RemoveAt(indexScenario);
                            MainWindow.listRoomController.room.scenarios.Insert(indexScenario, scenario);
                            string nameTranslate;
                            string nameEnglish;
                            MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(scenario.ergonomics, out nameTranslate, out nameEnglish);
                            DataAccessTool.UpdateScenario(scenario.scenarioId, scenario.name, scenario.flowControllerId, scenario.indexPeripheral, scenario.ergonomics, scenario.selectedPosition, nameTranslate, nameEnglish);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Same steps as DeleteOrUpdateLinkExternalScenario1 for the fourth name: scenarioName4
        /// against TB_SceneName3, with supervision module externalScenarioN4.
        /// </summary>
        private void DeleteOrUpdateLinkExternalScenario4()
        {
            try
            {
                if (MainWindow.listRoomController.room.externalScenario.scenarioName4 != externalScenario.TB_SceneName3.Text)
                {
                    // Only the first scenario whose ergonomics equals the old scenarioName4 is
                    // renamed or deleted.
                    int indexScenario = MainWindow.listRoomController.room.scenarios.FindIndex(s => s.ergonomics == MainWindow.listRoomController.room.externalScenario.scenarioName4);
                    if (indexScenario != -1)
                    {
                        Scenario scenario = MainWindow.listRoomController.room.scenarios[indexScenario];
                        if (externalScenario.TB_SceneName3.Text == "")
                        {
                            DataAccessTool.DeleteScenario(scenario.scenarioId);
                            MainWindow.listRoomController.supervision.DeleteSupervisionIfDeletePeriphOrScenario(scenario.name);
                            MainWindow.listRoomController.room.scenarios.RemoveAt(indexScenario);
                        }
                        else
                        {
                            scenario.ergonomics = externalScenario.TB_SceneName3.Text;
                            UpdateSupervisionIfUpdateScenarioName(SupervisionStruct.ModuleSupervision.externalScenarioN4.ToString(), externalScenario.TB_SceneName3.Text);
                            MainWindow.listRoomController.room.scenarios.RemoveAt(indexScenario);
                            MainWindow.listRoomController.room.scenarios.Insert(indexScenario, scenario);
                            string nameTranslate;
                            string nameEnglish;
                            MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(scenario.ergonomics, out nameTranslate, out nameEnglish);
                            DataAccessTool.UpdateScenario(scenario.scenarioId, scenario.name, scenario.flowControllerId, scenario.indexPeripheral, scenario.ergonomics, scenario.selectedPosition, nameTranslate, nameEnglish);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Same steps as DeleteOrUpdateLinkExternalScenario1 for the fifth name: scenarioName5
        /// against TB_SceneName4, with supervision module externalScenarioN5.
        /// </summary>
        private void DeleteOrUpdateLinkExternalScenario5()
        {

            try
            {
                if (MainWindow.listRoomController.room.externalScenario.scenarioName5 != externalScenario.TB_SceneName4.Text)
                {
                    // Only the first scenario whose ergonomics equals the old scenarioName5 is
                    // renamed or deleted.
                    int indexScenario = MainWindow.listRoomController.room.scenarios.FindIndex(s => s.ergonomics == MainWindow.listRoomController.room.externalScenario.scenarioName5);
                    if (indexScenario != -1)
                    {
                        Scenario scenario = MainWindow.listRoomController.room.scenarios[indexScenario];
                        if (externalScenario.TB_SceneName4.Text == "")
                        {
                            DataAccessTool.DeleteScenario(scenario.scenarioId);
                            MainWindow.listRoomController.supervision.DeleteSupervisionIfDeletePeriphOrScenario(scenario.name);
                            MainWindow.listRoomController.room.scenarios.RemoveAt(indexScenario);
                        }
                        else
                        {
                            scenario.ergonomics = externalScenario.TB_SceneName4.Text;
                            UpdateSupervisionIfUpdateScenarioName(SupervisionStruct.ModuleSupervision.externalScenarioN5.ToString(), externalScenario.TB_SceneName4.Text);
                            MainWindow.listRoomController.room.scenarios.RemoveAt(indexScenario);
                            MainWindow.listRoomController.room.scenarios.Insert(indexScenario, scenario);
                            string nameTranslate;
                              string nameEnglish;
                              MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(scenario.ergonomics, out nameTranslate, out nameEnglish);
                              DataAccessTool.UpdateScenario(scenario.scenarioId, scenario.name, scenario.flowControllerId, scenario.indexPeripheral, scenario.ergonomics, scenario.selectedPosition, nameTranslate, nameEnglish);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Rebuilds room.supervisions. Each entry whose modeName text equals name is copied field
        /// by field, given newValue as its value, and stored through UpdateSupervision; all other
        /// entries are carried over unchanged. The new list is assigned only at the end, so an
        /// exception midway leaves the room's list as it was while the entries already stored stay
        /// updated.
        /// </summary>
        public void UpdateSupervisionIfUpdateScenarioName(string name, string newValue)
        {
            try
            {
                List<ModuleValueSupervision> listSupervision = new List<ModuleValueSupervision>();
                foreach (ModuleValueSupervision module in MainWindow.listRoomController.room.supervisions)
                {
                    ModuleValueSupervision moduleValueSupervisionUpdate = new ModuleValueSupervision();
                    // modeName is compared through ToString, so name must match that text exactly,
                    // as the callers'
                    // SupervisionStruct.ModuleSupervision.externalScenarioN1.ToString() and
                    // similar values do.
                    if (module.modeName.ToString() == name)
                    {
                        // FindIndex returns the first entry with this modeName. If several entries
                        // share it, each is rebuilt from the first one's fields.
                        int indexSupervision = MainWindow.listRoomController.room.supervisions.FindIndex(m => m.modeName == module.modeName);
                        moduleValueSupervisionUpdate.supervisionId = MainWindow.listRoomController.room.supervisions[indexSupervision].supervisionId;
                        moduleValueSupervisionUpdate.modeName = MainWindow.listRoomController.room.supervisions[indexSupervision].modeName;
                        moduleValueSupervisionUpdate.value = newValue;
                        moduleValueSupervisionUpdate.eventTriggerRelease.triggerEventName = MainWindow.listRoomController.room.supervisions[indexSupervision].eventTriggerRelease.triggerEventName;
                        moduleValueSupervisionUpdate.eventTriggerRelease.triggerEventNameIds = MainWindow.listRoomController.room.supervisions[indexSupervision].eventTriggerRelease.triggerEventNameIds;
                        moduleValueSupervisionUpdate.eventTriggerRelease.triggerEventNameModule = MainWindow.listRoomController.room.supervisions[indexSupervision].eventTriggerRelease.triggerEventNameModule;
                        moduleValueSupervisionUpdate.eventTriggerRelease.triggerSelectedPosition = MainWindow.listRoomController.room.supervisions[indexSupervision].eventTriggerRelease.triggerSelectedPosition;
                        moduleValueSupervisionUpdate.eventTriggerRelease.releaseEventName = MainWindow.listRoomController.room.supervisions[indexSupervision].eventTriggerRelease.releaseEventName;
                        moduleValueSupervisionUpdate.eventTriggerRelease.releaseEventNameIds = MainWindow.listRoomController.room.supervisions[indexSupervision].eventTriggerRelease.releaseEventNameIds;
                        moduleValueSupervisionUpdate.eventTriggerRelease.releaseEventNameModule = MainWindow.listRoomController.room.supervisions[indexSupervision].eventTriggerRelease.releaseEventNameModule;
                        moduleValueSupervisionUpdate.eventTriggerRelease.releaseSelectedPosition = MainWindow.listRoomController.room.supervisions[indexSupervision].eventTriggerRelease.releaseSelectedPosition;
                        // Only the value changes. The id, modeName and all eight trigger and
                        // release fields are sent as they were, together with the room's
                        // ElementId.
                        DataAccessTool.UpdateSupervision(moduleValueSupervisionUpdate.supervisionId, MainWindow.listRoomController.room.ElementId, moduleValueSupervisionUpdate.modeName.ToString(), moduleValueSupervisionUpdate.value, moduleValueSupervisionUpdate.eventTriggerRelease.triggerEventName, moduleValueSupervisionUpdate.eventTriggerRelease.triggerEventNameIds, moduleValueSupervisionUpdate.eventTriggerRelease.triggerEventNameModule, moduleValueSupervisionUpdate.eventTriggerRelease.triggerSelectedPosition, moduleValueSupervisionUpdate.eventTriggerRelease.releaseEventName, moduleValueSupervisionUpdate.eventTriggerRelease.releaseEventNameIds, moduleValueSupervisionUpdate.eventTriggerRelease.releaseEventNameModule, moduleValueSupervisionUpdate.eventTriggerRelease.releaseSelectedPosition);
                    }
                    else
                    {
                        moduleValueSupervisionUpdate = module;
                    }
                    listSupervision.Add(moduleValueSupervisionUpdate);
                }
                MainWindow.listRoomController.room.supervisions = listSupervision;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Writes name into property index 1 of the 7th to 11th "OBJECT_BINARY_OUTPUT" objects (indices
        /// 6–10) of peripherals[0]. The list must contain at least 11 such objects. With fewer than
        /// 11 (but more than 0), the index throws and the catch logs it.
        /// </summary>
        private void UpdateNameToObjectBinaryOutput6To10(string name)
        {
            try
            {
                // FindAll keeps the order of listObjectObi, so index i here is the i-th
                // OBJECT_BINARY_OUTPUT in the full list. The write-back loop below reproduces that
                // same mapping.
                List<ObjectSCS> lsitObjectBinaryOutput = MainWindow.listRoomController.room.peripherals[0].listObjectObi.FindAll(o => o.objectName == "OBJECT_BINARY_OUTPUT");
                // With no binary outputs at all, nothing is written and no error is logged.
                if (lsitObjectBinaryOutput.Count > 0)
                {
                    for (int i = 6; i < 11; i++)
                    {
                        // Property index 1 is the one relabelled, so each of these objects needs
                        // at least two properties.
                        Property theProperty = lsitObjectBinaryOutput[i].listeProperties[1];
                        Property propertyUpdate = new Property();
                        propertyUpdate = theProperty;
                        propertyUpdate.value = name;

                        ObjectSCS objectSCS = lsitObjectBinaryOutput[i];
                        // Removing and reinserting at index 1 writes the edited property back into
                        // the object. UpdateObjectObiProperty then stores it with the property's
                        // own objectObiId.
                        objectSCS.listeProperties.RemoveAt(1);
                        objectSCS.listeProperties.Insert(1, propertyUpdate);
                        DataAccessTool.UpdateObjectObiProperty(propertyUpdate.propertyId, propertyUpdate.name, propertyUpdate.value, propertyUpdate.objectObiId, propertyUpdate.isUpdate);

                        // j counts only the "OBJECT_BINARY_OUTPUT" objects in the full list, so that the
                        // i-th one found by FindAll is written back to its real position l.
                        int j = 0;
                        // Example: with two other objects ahead of the outputs, listObjectObi =
                        // [X, Y, BO0, BO1, ...], so BO6 sits at l = 8, where j reaches 6 and that
                        // slot is replaced. The scan runs to the end of the list for each i.
                        for (int l = 0; l < MainWindow.listRoomController.room.peripherals[0].listObjectObi.Count; l++)
                        {
                            if (MainWindow.listRoomController.room.peripherals[0].listObjectObi[l].objectName == "OBJECT_BINARY_OUTPUT")
                            {
                                if (j == i)
                                {
                                    MainWindow.listRoomController.room.peripherals[0].listObjectObi[l] = objectSCS;
                                }
                                j++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Valid when the external-scenario checkbox is off, or when it is on and at least one of
        /// the five scenario checkboxes is ticked. Scene names are not checked here. The out value
        /// starts false, so an exception leaves the tab invalid.
        /// </summary>
        private void ValidationExternalScenario(out bool externalScenarioIsValid)
        {
            externalScenarioIsValid = false;
            try
            {
                //If externalScenario isActive
                if (externalScenario.CK_ActiveExternalScenario.IsChecked == true)
                {
                    if (externalScenario.CK_ExternalScenario1.IsChecked == true ||
                        externalScenario.CK_ExternalScenario2.IsChecked == true ||
                        externalScenario.CK_ExternalScenario3.IsChecked == true ||
                        externalScenario.CK_ExternalScenario4.IsChecked == true ||
                        externalScenario.CK_ExternalScenario5.IsChecked == true)
                    {
                        externalScenarioIsValid = true;
                    }

                }
                else
                {
                    externalScenarioIsValid = true;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Writes the keycard tab into room.VirtualKeycard and persists it, returning true on
        /// success. When active, it rebuilds the door-contact and sensor id lists, updates each
        /// chosen SCS sensor, converts and caps both delays, and creates or updates the record.
        /// When inactive, a stored keycard is deleted together with its linked scenarios and the
        /// room steps are refreshed.
        /// </summary>
        private bool SaveVirtualKeycard()
        {
            bool result = false;
            try
            {
                //If virtual keycard is active
                if (virtualKeycard.CK_ActiveVirtual.IsChecked == true)
                {
                    // isActive and the lists are changed on the room object before anything can
                    // fail. A later exception, such as a non-numeric delay, leaves them changed in
                    // memory but unsaved, and the method returns false.
                    MainWindow.listRoomController.room.VirtualKeycard.isActive = true;

                    // A combo counts as chosen when its selected item's text differs from the
                    // translated placeholder select.name.
                    if (virtualKeycard.CB_DoorContact.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        // The door-contact list is recreated only when the first combo is chosen;
                        // the second and third combos append to whatever list is current.
                        // ValidationVirtualKeycard requires the first combo, so after a passed
                        // validation the list here is a new one.
                        MainWindow.listRoomController.room.VirtualKeycard.listDoorContact = new List<int>();
                        // The combo text "Bacnet" is stored as the VKActivationMode.BacNet value
                        // instead of a peripheral id. Any other text is matched against each
                        // peripheral's info, the first match wins, and no match throws when
                        // peripheralId is read.
                        if (virtualKeycard.CB_DoorContact.Text == "Bacnet")
                        {
                            MainWindow.listRoomController.room.VirtualKeycard.listDoorContact.Add((int)VKActivationMode.BacNet);
                        }
                        else
                        {
                            Peripheral door_Contact = MainWindow.listRoomController.room.peripherals.Find(p => p.info == virtualKeycard.CB_DoorContact.Text);
                            MainWindow.listRoomController.room.VirtualKeycard.listDoorContact.Add(door_Contact.peripheralId);
                        }
                    }

                    if (virtualKeycard.CB_DoorContact1.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        if (virtualKeycard.CB_DoorContact1.Text == "Bacnet")
                        {
                            MainWindow.listRoomController.room.VirtualKeycard.listDoorContact.Add((int)VKActivationMode.BacNet);
                        }
                        else
                        {
                            Peripheral door_Contact = MainWindow.listRoomController.room.peripherals.Find(p => p.info == virtualKeycard.CB_DoorContact1.Text);
                            MainWindow.listRoomController.room.VirtualKeycard.listDoorContact.Add(door_Contact.peripheralId);
                        }
                    }

                    if (virtualKeycard.CB_DoorContact2.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        if (virtualKeycard.CB_DoorContact2.Text == "Bacnet")
                        {
                            MainWindow.listRoomController.room.VirtualKeycard.listDoorContact.Add((int)VKActivationMode.BacNet);
                        }
                        else
                        {
                            Peripheral door_Contact = MainWindow.listRoomController.room.peripherals.Find(p => p.info == virtualKeycard.CB_DoorContact2.Text);
                            MainWindow.listRoomController.room.VirtualKeycard.listDoorContact.Add(door_Contact.peripheralId);
                        }
                    }


                    // Unlike the door contacts, the sensor list is always recreated in the active
                    // branch, then filled from up to ten combos in combo order.
                    MainWindow.listRoomController.room.VirtualKeycard.listSensor = new List<int>();

                    if (virtualKeycard.CB_Sensor.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        // Each chosen sensor is looked up by its info text and has its detection
                        // property updated before its id is added. A null lookup is logged inside
                        // ChangeTimeForSensorUsedInVirtualKeycard, then throws here on
                        // peripheralId into this method's catch.
                        Peripheral sensor = MainWindow.listRoomController.room.peripherals.Find(p => p.info == virtualKeycard.CB_Sensor.Text);
                        ChangeTimeForSensorUsedInVirtualKeycard(sensor);
                        MainWindow.listRoomController.room.VirtualKeycard.listSensor.Add(sensor.peripheralId);
                    }

                    if (virtualKeycard.CB_Sensor1.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        Peripheral sensor = MainWindow.listRoomController.room.peripherals.Find(p => p.info == virtualKeycard.CB_Sensor1.Text);
                        ChangeTimeForSensorUsedInVirtualKeycard(sensor);
                        MainWindow.listRoomController.room.VirtualKeycard.listSensor.Add(sensor.peripheralId);
                    }

                    if (virtualKeycard.CB_Sensor2.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        Peripheral sensor = MainWindow.listRoomController.room.peripherals.Find(p => p.info == virtualKeycard.CB_Sensor2.Text);
                        ChangeTimeForSensorUsedInVirtualKeycard(sensor);
                        MainWindow.listRoomController.room.VirtualKeycard.listSensor.Add(sensor.peripheralId);
                    }

                    if (virtualKeycard.CB_Sensor3.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        Peripheral sensor = MainWindow.listRoomController.room.peripherals.Find(p => p.info == virtualKeycard.CB_Sensor3.Text);
                        ChangeTimeForSensorUsedInVirtualKeycard(sensor);
                        MainWindow.listRoomController.room.VirtualKeycard.listSensor.Add(sensor.peripheralId);
                    }

                    if (virtualKeycard.CB_Sensor4.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        Peripheral sensor = MainWindow.listRoomController.room.peripherals.Find(p => p.info == virtualKeycard.CB_Sensor4.Text);
                        ChangeTimeForSensorUsedInVirtualKeycard(sensor);
                        MainWindow.listRoomController.room.VirtualKeycard.listSensor.Add(sensor.peripheralId);
                    }

                    if (virtualKeycard.CB_Sensor5.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        Peripheral sensor = MainWindow.listRoomController.room.peripherals.Find(p => p.info == virtualKeycard.CB_Sensor5.Text);
                        ChangeTimeForSensorUsedInVirtualKeycard(sensor);
                        MainWindow.listRoomController.room.VirtualKeycard.listSensor.Add(sensor.peripheralId);
                    }

                    if (virtualKeycard.CB_Sensor6.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        Peripheral sensor = MainWindow.listRoomController.room.peripherals.Find(p => p.info == virtualKeycard.CB_Sensor6.Text);
                        ChangeTimeForSensorUsedInVirtualKeycard(sensor);
                        MainWindow.listRoomController.room.VirtualKeycard.listSensor.Add(sensor.peripheralId);
                    }

                    if (virtualKeycard.CB_Sensor7.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        Peripheral sensor = MainWindow.listRoomController.room.peripherals.Find(p => p.info == virtualKeycard.CB_Sensor7.Text);
                        ChangeTimeForSensorUsedInVirtualKeycard(sensor);
                        MainWindow.listRoomController.room.VirtualKeycard.listSensor.Add(sensor.peripheralId);
                    }

                    if (virtualKeycard.CB_Sensor8.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        Peripheral sensor = MainWindow.listRoomController.room.peripherals.Find(p => p.info == virtualKeycard.CB_Sensor8.Text);
                        ChangeTimeForSensorUsedInVirtualKeycard(sensor);
                        MainWindow.listRoomController.room.VirtualKeycard.listSensor.Add(sensor.peripheralId);
                    }

                    if (virtualKeycard.CB_Sensor9.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        Peripheral sensor = MainWindow.listRoomController.room.peripherals.Find(p => p.info == virtualKeycard.CB_Sensor9.Text);
                        ChangeTimeForSensorUsedInVirtualKeycard(sensor);
                        MainWindow.listRoomController.room.VirtualKeycard.listSensor.Add(sensor.peripheralId);
                    }

                    // The delay without presence reads no hour box, so hour stays 0. Empty boxes
                    // count as 0, and non-numeric text makes Convert.ToInt32 throw.
                    int hour = 0;
                    int minute = 0;
                    int secondes = 0;

                    if (virtualKeycard.UC_TempoWithoutPresence.TB_Minutes.Text != "")
                    {
                        minute = Convert.ToInt32(virtualKeycard.UC_TempoWithoutPresence.TB_Minutes.Text);
                    }
                    if (virtualKeycard.UC_TempoWithoutPresence.TB_Secondes.Text != "")
                    {
                        secondes = Convert.ToInt32(virtualKeycard.UC_TempoWithoutPresence.TB_Secondes.Text);
                    }
                    MainWindow.listRoomController.room.VirtualKeycard.tempoWithoutPresence = Time.ConvertHourMinuteSecondToSecond(hour, minute, secondes);
                    // Any value above 600 is replaced by 600. For example, a converted 750 becomes
                    // 600, while 599 is kept.
                    if (MainWindow.listRoomController.room.VirtualKeycard.tempoWithoutPresence > 600)
                        MainWindow.listRoomController.room.VirtualKeycard.tempoWithoutPresence = 600;

                    // The three parts are reset so nothing from the first delay carries into the
                    // second.
                    hour = 0;
                    minute = 0;
                    secondes = 0;
                    if (virtualKeycard.UC_TempoWithPresence.TB_Hour.Text != "")
                    {
                        hour = Convert.ToInt32(virtualKeycard.UC_TempoWithPresence.TB_Hour.Text);
                    }
                    if (virtualKeycard.UC_TempoWithPresence.TB_Minutes.Text != "")
                    {
                        minute = Convert.ToInt32(virtualKeycard.UC_TempoWithPresence.TB_Minutes.Text);
                    }
                    if (virtualKeycard.UC_TempoWithPresence.TB_Secondes.Text != "")
                    {
                        secondes = Convert.ToInt32(virtualKeycard.UC_TempoWithPresence.TB_Secondes.Text);
                    }
                    MainWindow.listRoomController.room.VirtualKeycard.tempoWithPresence = Time.ConvertHourMinuteSecondToSecond(hour, minute, secondes);
                    // The delay with presence has a higher cap of 65535. For example, a converted
                    // 70000 is stored as 65535.
                    if (MainWindow.listRoomController.room.VirtualKeycard.tempoWithPresence > 65535)
                        MainWindow.listRoomController.room.VirtualKeycard.tempoWithPresence = 65535;

                    // An id of 0 marks a keycard not yet stored. It gets a default instance, and
                    // the object returned by CreateVirtualKeycard replaces the room's copy.
                    if (MainWindow.listRoomController.room.VirtualKeycard.idVitualKeycard == 0)
                    {
                        Instance instance = new Instance();
                        instance.name = "1A";
                        instance.numInstance = "0";
                        instance.isOccupied = false;
                        instance.isOccupiedLong = false;
                        instance.isOccupiedRelease = false;
                        instance.isOccupiedShort = false;
                        instance.isOccupiedToggle1 = false;
                        instance.isOccupiedToggle2 = false;
                        instance.IsInScenario = false;
                        MainWindow.listRoomController.room.VirtualKeycard.instance = instance;
                        VitualKeycard virtualKey = DataAccessTool.CreateVirtualKeycard(MainWindow.listRoomController.room.VirtualKeycard, MainWindow.listRoomController.room.ElementId);
                        MainWindow.listRoomController.room.VirtualKeycard = virtualKey;
                    }
                    else
                    {
                        // Update Virtual Keycard data access
                        DataAccessTool.UpdateVirtualKeycard(MainWindow.listRoomController.room.VirtualKeycard);
                    }
                    result = true;
                }
                else
                {
                    // Turning the feature off only touches storage when a keycard was stored.
                    // Without an exception, the result is true either way.
                    if (MainWindow.listRoomController.room.VirtualKeycard.idVitualKeycard != 0)
                    {
                        DataAccessTool.DeleteVirtualKeycard(MainWindow.listRoomController.room.VirtualKeycard.idVitualKeycard);
                        // The room's keycard is reset before its scenarios are removed.
                        // DeleteLinkVirtualKeycard works only from room.scenarios, so this order
                        // does not affect it.
                        MainWindow.listRoomController.room.VirtualKeycard = new VitualKeycard();
                        DeleteLinkVirtualKeycard();
                        // The two stepsForARoom calls come after the deletions, so they see the
                        // room without the keycard and its scenarios.
                        MainWindow.listRoomController.menu.stepsForARoom.validationConfig();
                        MainWindow.listRoomController.menu.stepsForARoom.peripheralSelected();
                    }
                    result = true;
                }

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }

            return result;
        }

        /// <summary>
        /// For an SCS sensor, sets PROP_SCS_DETECTION_TIME_BETWEEN to "2" on its first object, in
        /// the sensor, in room.peripherals and in storage. Other media return true with nothing
        /// changed. A null sensor, or an SCS sensor with no objects, throws, is logged and returns
        /// false; SaveVirtualKeycard does not read the return value.
        /// </summary>
        private bool ChangeTimeForSensorUsedInVirtualKeycard(Peripheral sensor)
        {
            bool result = false;
            try
            {
                if (sensor.media == MediaType.SCS)
                {
                    ObjectSCS sensorObject = sensor.listObjectObi[0];
                    int index = 0;
                    foreach (Property property in sensor.listObjectObi[0].listeProperties)
                    {
                        if (property.name == "PROP_SCS_DETECTION_TIME_BETWEEN")
                        {
                            // Only the first property with that name is changed before the loop
                            // breaks; index tracks its position because foreach gives none.
                            Property propertyUpdate = sensor.listObjectObi[0].listeProperties[index];
                            propertyUpdate.value = "2";
                            sensor.listObjectObi[0].listeProperties[index] = propertyUpdate;
                            // The sensor is written back at sensor.indexPeripheral, which must
                            // equal its position in room.peripherals, or a different peripheral is
                            // overwritten.
                            MainWindow.listRoomController.room.peripherals[sensor.indexPeripheral] = sensor;
                            // The owning object's objectSCSId is passed as the object id for this
                            // property.
                            DataAccessTool.UpdateObjectObiProperty(propertyUpdate.propertyId, propertyUpdate.name, propertyUpdate.value, sensor.listObjectObi[0].objectSCSId, propertyUpdate.isUpdate);
                            break;
                        }
                        index = index + 1;
                    }
                }
                result = true;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
            return result;
        }

        /// <summary>
        /// Valid when the keycard checkbox is off, or when it is on and four conditions hold: all
        /// five delay fields pass their rules, the first door-contact combo is chosen, and at least
        /// one of the ten sensor combos is chosen. Door contacts 2 and 3 are optional. An exception
        /// is logged and leaves the result false.
        /// </summary>
        private void ValidationVirtualKeycard(out bool virtualKeycardIsValid)
        {
            virtualKeycardIsValid = false;
            try
            {
                if (virtualKeycard.CK_ActiveVirtual.IsChecked == true)
                {
                    // Each rule is run directly on the text with en-US culture to get a result.
                    // UpdateSource then pushes the same text through the TextBox binding, which in
                    // WPF also runs that binding's own validation so the field can show its error
                    // state.
                    ValidationResult result1 = virtualKeycard.UC_TempoWithoutPresence.validationErrorMinutes.Validate(virtualKeycard.UC_TempoWithoutPresence.TB_Minutes.Text, new CultureInfo("en-US"));
                    virtualKeycard.UC_TempoWithoutPresence.TB_Minutes.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                    ValidationResult result2 = virtualKeycard.UC_TempoWithoutPresence.validationErrorSecondes.Validate(virtualKeycard.UC_TempoWithoutPresence.TB_Secondes.Text, new CultureInfo("en-US"));
                    virtualKeycard.UC_TempoWithoutPresence.TB_Secondes.GetBindingExpression(TextBox.TextProperty).UpdateSource();

                    // The delay without presence has no hour field to check, matching the save
                    // path, while the delay with presence checks hour, minutes and seconds.
                    ValidationResult result3 = virtualKeycard.UC_TempoWithPresence.validationErrorHour.Validate(virtualKeycard.UC_TempoWithPresence.TB_Hour.Text, new CultureInfo("en-US"));
                    virtualKeycard.UC_TempoWithPresence.TB_Hour.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                    ValidationResult result4 = virtualKeycard.UC_TempoWithPresence.validationErrorMinutes.Validate(virtualKeycard.UC_TempoWithPresence.TB_Minutes.Text, new CultureInfo("en-US"));
                    virtualKeycard.UC_TempoWithPresence.TB_Minutes.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                    ValidationResult result5 = virtualKeycard.UC_TempoWithPresence.validationErrorSecondes.Validate(virtualKeycard.UC_TempoWithPresence.TB_Secondes.Text, new CultureInfo("en-US"));
                    virtualKeycard.UC_TempoWithPresence.TB_Secondes.GetBindingExpression(TextBox.TextProperty).UpdateSource();


                    // All five results are computed before this test, so every field's binding is
                    // refreshed even when an earlier field is invalid.
                    if (result1.IsValid == true && result2.IsValid == true && result3.IsValid == true && result4.IsValid == true && result5.IsValid == true)
                    {
                        /*If combobox selected*/
                        if (virtualKeycard.CB_DoorContact.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name && ((virtualKeycard.CB_Sensor.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name ||
                            virtualKeycard.CB_Sensor1.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name ||
                            virtualKeycard.CB_Sensor2.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name ||
                            virtualKeycard.CB_Sensor3.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name ||
                            virtualKeycard.CB_Sensor4.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name ||
                            virtualKeycard.CB_Sensor5.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name ||
                            virtualKeycard.CB_Sensor6.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name ||
                            virtualKeycard.CB_Sensor7.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name ||
                            virtualKeycard.CB_Sensor8.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name ||
                            virtualKeycard.CB_Sensor9.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name)))
                        {
                            virtualKeycardIsValid = true;
                        }

                    }
                }
                else
                {
                    virtualKeycardIsValid = true;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Checks each of the five scheduler rows, skipping rows whose checkbox is off. A checked
        /// row needs a valid hour, a valid scene name, at least one of seven day toggles and at
        /// least one of twelve month toggles. The first failing row sets false and stops the loop.
        /// Since the value starts true, all rows off counts as valid, and an exception keeps the
        /// value reached so far.
        /// </summary>
        private void ValidationScheduler(out bool schedulerIsValid)
        {
            schedulerIsValid = true;
            try
            {
                for (int i = 0; i < 5; i++)
                {
                    // The first five children of SP_Schedulers must be UC_AScheduler controls.
                    // Another type throws InvalidCastException, and fewer children throw on the
                    // index.
                    UC_AScheduler theScheduler = (UC_AScheduler)scheduler.SP_Schedulers.Children[i];
                    if (theScheduler.CK_Scheduler.IsChecked == true)
                    {
                        ValidationResult result = theScheduler.validationErrorHour.Validate(theScheduler.TB_Hour.Text, new CultureInfo("en-US"));
                        theScheduler.TB_Hour.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                        ValidationResult result1 = theScheduler.validationErrorMinutes.Validate(theScheduler.TB_Minutes.Text, new CultureInfo("en-US"));
                        theScheduler.TB_Minutes.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                        // Minutes are not required. When they are empty with an hour given, or
                        // invalid, they are replaced by "00". This happens after result1 is
                        // computed, so the new text is not revalidated here, and the replacement
                        // stays in the box for SaveScheduler to read.
                        if ((theScheduler.TB_Minutes.Text == "" && theScheduler.TB_Hour.Text != "") || result1.IsValid == false)
                        {
                            theScheduler.TB_Minutes.Text = "00";
                        }
                        ValidationResult result2 = theScheduler.validationErrorInfo.Validate(theScheduler.TB_SceneName.Text, new CultureInfo("en-US"));
                        theScheduler.TB_SceneName.GetBindingExpression(TextBox.TextProperty).UpdateSource();

                        bool Day = false;
                        // The day panel is read as seven toggles and the month panel as twelve, in
                        // the same order SaveDay and SaveMonth read them.
                        for (int j = 0; j < 7; j++)
                        {
                            if (((ToggleButton)theScheduler.ST_DayButton.Children[j]).IsChecked == true)
                            {
                                Day = true;
                                break;
                            }
                        }

                        bool Month = false;
                        for (int j = 0; j < 12; j++)
                        {
                            if (((ToggleButton)theScheduler.ST_MonthButton.Children[j]).IsChecked == true)
                            {
                                Month = true;
                                break;
                            }
                        }

                        if (result.IsValid == true && result2.IsValid == true && Day != false && Month != false)
                        {
                            schedulerIsValid = true;
                        }
                        else
                        {
                            schedulerIsValid = false;
                            break;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Copies the five scheduler rows into room.schedulers and persists them, returning true
        /// when no exception occurred. When five schedulers already exist, each new row inherits
        /// the stored instance, id and day/month lists. Otherwise each row gets a new instance
        /// numbered by its row and is appended. Unchecked rows delete their linked scenarios. The
        /// list is then either created in bulk, with ids read back, or updated in bulk.
        /// </summary>
        private bool SaveScheduler()
        {
            bool result = false;
            try
            {
                #region Create or update scheduler
                // A null list is replaced so the Count checks below work on first use.
                if (MainWindow.listRoomController.room.schedulers == null)
                {
                    MainWindow.listRoomController.room.schedulers = new List<Scheduler>();
                }
                for (int i = 0; i < 5; i++)
                {
                    UC_AScheduler theScheduler = (UC_AScheduler)scheduler.SP_Schedulers.Children[i];
                    Scheduler scheduler1 = new Scheduler();
                    scheduler1.flowControllerId = MainWindow.listRoomController.room.ElementId;
                    scheduler1.hour = theScheduler.TB_Hour.Text;
                    scheduler1.minutes = theScheduler.TB_Minutes.Text;
                    scheduler1.sceneName = theScheduler.TB_SceneName.Text;
                    if (theScheduler.CK_Scheduler.IsChecked == true)
                    {
                        scheduler1.isActive = true;
                    }
                    else
                    {
                        scheduler1.isActive = false;
                        // Deleting linked scenarios uses the stored sceneName, read before row i
                        // is replaced, so the old name is the one searched. This runs only when
                        // five schedulers already exist.
                        if (MainWindow.listRoomController.room.schedulers.Count == 5)
                        {
                            DeleteScheduler(MainWindow.listRoomController.room.schedulers[i].sceneName, MainWindow.listRoomController.room.schedulers[i].flowControllerId);
                        }
                    }
                    // Count == 5 separates a room with stored schedulers from one being set up. On
                    // first setup, the list grows by one per row: row 0 is appended at index 0 and
                    // row 4 at index 4, after which Count is 5.
                    if (MainWindow.listRoomController.room.schedulers.Count == 5)
                    {

                        scheduler1.instance = MainWindow.listRoomController.room.schedulers[i].instance;
                        scheduler1.schedulerId = MainWindow.listRoomController.room.schedulers[i].schedulerId;
                        scheduler1.listDay = MainWindow.listRoomController.room.schedulers[i].listDay;
                        scheduler1.listMonth = MainWindow.listRoomController.room.schedulers[i].listMonth;
                        MainWindow.listRoomController.room.schedulers.RemoveAt(i);
                        MainWindow.listRoomController.room.schedulers.Insert(i, scheduler1);

                    }
                    else
                    {
                        scheduler1.instance = new Instance { name = "1A", numInstance = i.ToString(), isOccupied = false, isOccupiedLong = false, isOccupiedRelease = false, isOccupiedShort = false, isOccupiedToggle1 = false, isOccupiedToggle2 = false };
                        scheduler1.listDay = new List<DayMonth>();
                        scheduler1.listMonth = new List<DayMonth>();
                        MainWindow.listRoomController.room.schedulers.Add(scheduler1);
                    }
                    // SaveDay and SaveMonth rebuild the day and month lists from the toggles,
                    // consulting room.schedulers[i] for stored entries to reuse.
                    SaveDay(theScheduler, i, out scheduler1.listDay);
                    SaveMonth(theScheduler, i, out scheduler1.listMonth);
                    // Row i is replaced once more, so the list holds the version carrying the
                    // rebuilt day and month lists.
                    MainWindow.listRoomController.room.schedulers.RemoveAt(i);
                    MainWindow.listRoomController.room.schedulers.Insert(i, scheduler1);
                }
                // A schedulerId of 0 on the first row is taken to mean none of the rows is stored
                // yet, so all five are created together.
                if (MainWindow.listRoomController.room.schedulers[0].schedulerId == 0)
                {
                    DataAccessTool.CreateBulkScheduler(MainWindow.listRoomController.room.schedulers);

                    List<DayMonth> ListOfDayMonth = new List<DayMonth>();

                    // Schedulers are read back without their day and month lists and paired with
                    // the in-memory rows by index. This relies on the data layer returning them in
                    // row order; fewer than the in-memory count throws on ListOfScheduler[i].
                    List<Scheduler> ListOfScheduler = DataAccessTool.GetSchedulersWithoutDayMonth(MainWindow.listRoomController.room.ElementId);

                    for (int i = 0; i < MainWindow.listRoomController.room.schedulers.Count; i++)
                    {
                        Scheduler scheduler1 = MainWindow.listRoomController.room.schedulers[i];
                        Scheduler scheduler2 = ListOfScheduler[i];
                        scheduler1.schedulerId = scheduler2.schedulerId;

                        List<DayMonth> listDayMonth = new List<DayMonth>();
                        foreach (var DayMonth in scheduler1.listDay)
                        {
                            DayMonth DayMonth2 = new DayMonth();
                            DayMonth2 = DayMonth;
                            // Each day and month entry gets its scheduler's new id, so the bulk
                            // insert below can link them to the right row.
                            DayMonth2.schedulerId = scheduler1.schedulerId;
                            listDayMonth.Add(DayMonth2);
                        }

                        foreach (var DayMonth in scheduler1.listMonth)
                        {
                            DayMonth DayMonth2 = new DayMonth();
                            DayMonth2 = DayMonth;
                            DayMonth2.schedulerId = scheduler1.schedulerId;
                            listDayMonth.Add(DayMonth2);
                        }

                        ListOfDayMonth.AddRange(listDayMonth);

                        MainWindow.listRoomController.room.schedulers[i] = scheduler1;
                    }

                    // With each row holding 7 days and 12 months, 5 × 19 = 95 entries go in one
                    // call. The room's list is then reloaded from storage so it carries the stored
                    // ids.
                    DataAccessTool.CreateBulkDaysMonths(ListOfDayMonth);

                    MainWindow.listRoomController.room.schedulers.Clear();
                    MainWindow.listRoomController.room.schedulers = DataAccessTool.GetSchedulers(MainWindow.listRoomController.room.ElementId);
                }
                else
                {
                    // Stored schedulers are updated in bulk, then all their day and month entries
                    // are gathered and updated in one more call.
                    DataAccessTool.UpdateBulkSchedulers(MainWindow.listRoomController.room.schedulers);
                    List<DayMonth> listDayMonth = new List<DayMonth>();
                    foreach (Scheduler scheduler1 in MainWindow.listRoomController.room.schedulers)
                    {
                        listDayMonth.AddRange(scheduler1.listDay);
                        listDayMonth.AddRange(scheduler1.listMonth);
                    }
                    DataAccessTool.UpdateBulkDayMonth(listDayMonth);

                }
                #endregion
                result = true;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
            return result;
        }

        /// <summary>
        /// Builds the seven day entries of row indexScheduler from the day toggles, in toggle
        /// order. When five schedulers exist and that scheduler has exactly seven day entries,
        /// entry i is reused with its stored fields; otherwise a new entry gets the scheduler's id.
        /// isChecked mirrors toggle i and IsDay is true. The out list is assigned before the try,
        /// so an exception returns the entries built so far.
        /// </summary>
        private void SaveDay(UC_AScheduler theScheduler, int indexScheduler, out List<DayMonth> listDay)
        {

            listDay = new List<DayMonth>();
            try
            {
                DayMonth dayMonth;
                for (int i = 0; i < 7; i++)
                {
                    dayMonth = new DayMonth();
                    if (MainWindow.listRoomController.room.schedulers.Count == 5)
                    {
                        // Reuse needs exactly seven stored days; a list of any other length is
                        // ignored and new entries are made.
                        if (MainWindow.listRoomController.room.schedulers[indexScheduler].listDay.Count == 7)
                        {
                            dayMonth = MainWindow.listRoomController.room.schedulers[indexScheduler].listDay[i];
                        }
                        else
                        {
                            dayMonth.schedulerId = MainWindow.listRoomController.room.schedulers[indexScheduler].schedulerId;
                        }
                    }
                    else
                    {
                        dayMonth.schedulerId = MainWindow.listRoomController.room.schedulers[indexScheduler].schedulerId;
                    }
                    if (((ToggleButton)theScheduler.ST_DayButton.Children[i]).IsChecked == true)
                    {
                        dayMonth.isChecked = true;
                    }
                    else
                    {
                        dayMonth.isChecked = false;
                    }
                    dayMonth.IsDay = true;
                    listDay.Add(dayMonth);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Same as SaveDay for the twelve month toggles, reusing stored entries only when exactly
        /// twelve exist and marking each entry with IsDay false.
        /// </summary>
        private void SaveMonth(UC_AScheduler theScheduler, int indexScheduler, out List<DayMonth> listMonth)
        {
            listMonth = new List<DayMonth>();
            try
            {
                DayMonth dayMonth;
                for (int i = 0; i < 12; i++)
                {
                    dayMonth = new DayMonth();
                    if (MainWindow.listRoomController.room.schedulers.Count == 5)
                    {
                        // Reuse needs exactly twelve stored months; a list of any other length is
                        // ignored and new entries are made.
                        if (MainWindow.listRoomController.room.schedulers[indexScheduler].listMonth.Count == 12)
                        {
                            dayMonth = MainWindow.listRoomController.room.schedulers[indexScheduler].listMonth[i];
                        }
                        else
                        {
                            dayMonth.schedulerId = MainWindow.listRoomController.room.schedulers[indexScheduler].schedulerId;
                        }
                    }
                    else
                    {
                        dayMonth.schedulerId = MainWindow.listRoomController.room.schedulers[indexScheduler].schedulerId;
                    }
                    if (((ToggleButton)theScheduler.ST_MonthButton.Children[i]).IsChecked == true)
                    {
                        dayMonth.isChecked = true;
                    }
                    else
                    {
                        dayMonth.isChecked = false;
                    }
                    dayMonth.IsDay = false;
                    listMonth.Add(dayMonth);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Applies the PMS checkbox to room.pms and persists it. Turning it on gives the PMS a
        /// default instance if it has none and labels the fifteenth binary value "PMS". Turning it
        /// off clears the instance's occupancy flags, relabels that value "BV_14", and deletes
        /// every room scenario whose indexPeripheral is -3. The record is then updated when idPms
        /// is positive, otherwise created, and the returned object replaces room.pms.
        /// </summary>
        private bool SavePms()
        {
            bool result = false;
            try
            {
                if (pms.CK_ActivePMS.IsChecked == true)
                {
                    MainWindow.listRoomController.room.pms.isActive = true;
                    // A null instance name is taken as no instance yet, and the new one gets name
                    // "1A" and numInstance "14".
                    if (MainWindow.listRoomController.room.pms.instance.name == null)
                    {
                        MainWindow.listRoomController.room.pms.instance = new Instance();
                        MainWindow.listRoomController.room.pms.instance.name = "1A";
                        MainWindow.listRoomController.room.pms.instance.numInstance = "14";
                        MainWindow.listRoomController.room.pms.instance.isOccupied = false;
                        MainWindow.listRoomController.room.pms.instance.isOccupiedLong = false;
                        MainWindow.listRoomController.room.pms.instance.isOccupiedRelease = false;
                        MainWindow.listRoomController.room.pms.instance.isOccupiedShort = false;
                        MainWindow.listRoomController.room.pms.instance.isOccupiedToggle1 = false;
                        MainWindow.listRoomController.room.pms.instance.isOccupiedToggle2 = false;
                    }
                    UpdateNameToObjectBinaryValue14("PMS");
                }
                else
                {
                    // When switching off, the existing instance is kept and all six of its
                    // occupancy flags are cleared.
                    MainWindow.listRoomController.room.pms.isActive = false;
                    MainWindow.listRoomController.room.pms.instance.isOccupied = false;
                    MainWindow.listRoomController.room.pms.instance.isOccupiedLong = false;
                    MainWindow.listRoomController.room.pms.instance.isOccupiedRelease = false;
                    MainWindow.listRoomController.room.pms.instance.isOccupiedShort = false;
                    MainWindow.listRoomController.room.pms.instance.isOccupiedToggle1 = false;
                    MainWindow.listRoomController.room.pms.instance.isOccupiedToggle2 = false;
                    UpdateNameToObjectBinaryValue14("BV_14");

                    List<int> listIds = new List<int>();
                    List<Scenario> listRemove = new List<Scenario>();
                    int i = 0;
                    // Matching scenarios are collected first and removed after the loop, because
                    // removing from room.scenarios while a foreach runs over it would throw
                    // InvalidOperationException.
                    foreach (Scenario scenario in MainWindow.listRoomController.room.scenarios)
                    {
                        if (scenario.indexPeripheral == -3)
                        {
                            listIds.Add(scenario.scenarioId);
                            listRemove.Add(scenario);
                        }
                        i++;
                    }
                    // One bulk delete covers storage. Supervision entries are then removed by
                    // scenario name, and each scenario is removed from the list with List.Remove,
                    // which drops the first equal item.
                    DataAccessTool.DeleteBulkScenario(listIds);
                    for (int j = 0; j < listRemove.Count; j++)
                    {
                        MainWindow.listRoomController.supervision.DeleteSupervisionIfDeletePeriphOrScenario(listRemove[j].name);
                        MainWindow.listRoomController.room.scenarios.Remove(listRemove[j]);
                    }
                }

                if (MainWindow.listRoomController.room.pms.idPms > 0)
                {
                    DataAccessTool.UpdatePms(MainWindow.listRoomController.room.pms);
                }
                else
                {
                    MainWindow.listRoomController.room.pms = DataAccessTool.CreatePms(MainWindow.listRoomController.room.ElementId, MainWindow.listRoomController.room.pms);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }

            return result;
        }

        /// <summary>
        /// Writes name into property index 1 of the fifteenth OBJECT_BINARY_VALUE object (index 14)
        /// of peripherals[0], in memory and in storage. With no such objects, nothing happens; with
        /// 1 to 14 of them, the index throws and the catch logs it.
        /// </summary>
        private void UpdateNameToObjectBinaryValue14(string name)
        {

            try
            {
                List<ObjectSCS> lsitObjectBinaryValue = MainWindow.listRoomController.room.peripherals[0].listObjectObi.FindAll(o => o.objectName == "OBJECT_BINARY_VALUE");
                if (lsitObjectBinaryValue.Count > 0)
                {
                    Property theProperty = lsitObjectBinaryValue[14].listeProperties[1];
                    Property propertyUpdate = new Property();
                    propertyUpdate = theProperty;
                    propertyUpdate.value = name;

                    ObjectSCS objectSCS = lsitObjectBinaryValue[14];
                    objectSCS.listeProperties.RemoveAt(1);
                    objectSCS.listeProperties.Insert(1, propertyUpdate);
                    // Unlike the output relabelling, this call passes the object's objectSCSId
                    // rather than the property's objectObiId.
                    DataAccessTool.UpdateObjectObiProperty(propertyUpdate.propertyId, propertyUpdate.name, propertyUpdate.value, lsitObjectBinaryValue[14].objectSCSId, propertyUpdate.isUpdate);

                    // j counts binary values in the full list, so the edited object goes back at
                    // the real position of the fifteenth one. For example, with three other
                    // objects ahead of them, it lands at l = 17.
                    int j = 0;
                    for (int l = 0; l < MainWindow.listRoomController.room.peripherals[0].listObjectObi.Count; l++)
                    {
                        if (MainWindow.listRoomController.room.peripherals[0].listObjectObi[l].objectName == "OBJECT_BINARY_VALUE")
                        {
                            if (j == 14)
                            {
                                MainWindow.listRoomController.room.peripherals[0].listObjectObi[l] = objectSCS;
                            }
                            j++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Deletes every room scenario whose indexPeripheral is -1. For each one it removes the
        /// supervision entries by name and the stored scenario, then removes the list entries.
        /// </summary>
        public void DeleteLinkVirtualKeycard()
        {
            try
            {
                List<int> listToDelete = new List<int>();
                for (int i = 0; i < MainWindow.listRoomController.room.scenarios.Count; i++)
                {
                    if (MainWindow.listRoomController.room.scenarios[i].indexPeripheral == -1)
                    {
                        listToDelete.Add(i);
                    }
                }

                // Indices were collected in ascending order, and both loops walk them from the
                // end. The removal loop needs this: with indices [2, 5], removing 5 first leaves 2
                // valid, while removing 2 first would shift the old 5 to 4.
                for (int i = listToDelete.Count - 1; i >= 0; i--)
                {
                    // Supervision and storage deletions all run before any list removal, so each
                    // listToDelete index still points at its scenario.
                    MainWindow.listRoomController.supervision.DeleteSupervisionIfDeletePeriphOrScenario(MainWindow.listRoomController.room.scenarios[listToDelete[i]].name);
                    DataAccessTool.DeleteScenario(MainWindow.listRoomController.room.scenarios[listToDelete[i]].scenarioId);
                }

                for (int i = listToDelete.Count - 1; i >= 0; i--)
                {
                    MainWindow.listRoomController.room.scenarios.RemoveAt(listToDelete[i]);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Deletes the scenarios linked to a scheduler, meaning those with indexPeripheral -2, the
        /// given flowControllerId, and ergonomics equal to SceneName. An empty SceneName returns at
        /// once without searching.
        /// </summary>
        public void DeleteScheduler(string SceneName, int flowControllerId)
        {
            try
            {
                if (SceneName != "")
                {
                    List<int> listIds = new List<int>();
                    List<Scenario> listRemove = new List<Scenario>();
                    int i = 0;
                    foreach (Scenario scenario in MainWindow.listRoomController.room.scenarios)
                    {
                        if (scenario.indexPeripheral == -2 && scenario.flowControllerId == flowControllerId && scenario.ergonomics == SceneName)
                        {
                            listIds.Add(scenario.scenarioId);
                            listRemove.Add(scenario);
                            // i is the scenario's position in room.scenarios at this point, taken
                            // before any removal.
                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.ChangeToNotOccupiedInstanceIfDeleteLink(i);
                        }
                        i++;
                    }
                    // Removal happens after the foreach for the same reason as in SavePms, and
                    // List.Remove drops the first equal item.
                    DataAccessTool.DeleteBulkScenario(listIds);
                    for (int j = 0; j < listRemove.Count; j++)
                    {
                        MainWindow.listRoomController.supervision.DeleteSupervisionIfDeletePeriphOrScenario(listRemove[j].name);
                        MainWindow.listRoomController.room.scenarios.Remove(listRemove[j]);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Closes without saving; the room is unchanged because tabs are written back only by
        /// BT_Update_Click.
        /// </summary>
        private void BT_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Cancels the close that follows Alt+F4 and clears the flag, so only that one close is
        /// blocked and a later CloseWindow still closes the window.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (ALT_F4)
            {
                e.Cancel = true;
                ALT_F4 = false;
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard.IsKeyDown reads the current key state, so Alt and F4 must both be down when
            // this key event arrives. The flag then stays set until the next close attempt.
            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                if (Keyboard.IsKeyDown(Key.F4))
                {
                    ALT_F4 = true;
                }
            }
        }
    }
}
