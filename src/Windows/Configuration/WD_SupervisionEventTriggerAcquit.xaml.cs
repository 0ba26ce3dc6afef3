/*
 * Shows a modeless dialog for choosing which scenario event triggers a supervision and which one
 * releases it, each with a button location on the room's command peripheral. LoadInfoInComboBox
 * finds the peripheral whose info text equals the given command. It asks the products database for
 * that reference's scenario ergonomics and builds a location set sized by the peripheral's input
 * count. It then restores a saved choice, or the defaults, into the shared data object. Both event
 * lists always begin with a translated placeholder, which later steps use as the default at index
 * 0. OpenWindow dims the owner and disables the main window, and CloseWindow reverses both, so
 * OpenWindow must run first because it sets the Owner that CloseWindow restores.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.UC.Tools.Configuration;
using static Product_Configuration_Tool.SupervisionStruct;

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Logique d'interaction pour WD_SupervisionEventTriggerAcquit.xaml
    /// </summary>
    public partial class WD_SupervisionEventTriggerAcquit : Window
    {
        #region Variables

        /// <summary>
        /// Set by Window_KeyDown when Alt and F4 are held together; Window_Closing cancels one
        /// close while it is true and then clears it, so a later close goes through normally.
        /// </summary>
        private bool ALT_F4 = false;

        /// <summary>
        /// Converts the hex colour strings used to dim the owner in OpenWindow (black) and to
        /// restore it in CloseWindow (white) into brushes.
        /// </summary>
        System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();
        /// <summary>
        /// Holds the chosen trigger and release events and their locations. It is the window's
        /// DataContext, and SelectItemToComboboxGreenSencitiveOrRoomServiceOrAlarmSos fills it
        /// either with placeholder defaults or with a supervision's saved values.
        /// </summary>
        Data data = new Data();
        Images images = new Images();

        #endregion Variables

        #region --> Constructor and open methods

        /// <summary>
        /// Constructor
        /// </summary>
        public WD_SupervisionEventTriggerAcquit()
        {
            // Must run before the lines below, which reach labels and buttons that it creates from
            // the markup.
            InitializeComponent();

            // Both location labels take the same translated text; only the event labels differ
            // between the trigger half and the release half.
            LA_EventTrigger.Content = MainWindow.translatorManager.translatorManagerLabels.triggerEvent;
            LA_LocationEventTrigger.Content = MainWindow.translatorManager.translatorManagerLabels.labelLocation;
            LA_EventRelease.Content = MainWindow.translatorManager.translatorManagerLabels.releaseEvent;
            LA_LocationEventRelease.Content = MainWindow.translatorManager.translatorManagerLabels.labelLocation;

            // Both button captions come from the translator, like the labels, so they follow the
            // current language.
            LA_LibBtnCancel.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelCancel;
            LA_LibBtnSave.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelSave;

            // Cancel is wired here in code; its handler only calls CloseWindow and writes nothing
            // back to any supervision.
            this.BT_Cancel.Click += BT_Cancel_Click;

            // Bindings in the window's markup resolve against this object.
            DataContext = data;
        }

        /// <summary>
        /// Event to open window
        /// </summary>

        public void OpenWindow()
        {
            try
            {
                // The owner is the window hosting the room controller. CloseWindow restores this
                // same Owner, so it depends on OpenWindow having run.
                this.Owner = Window.GetWindow(MainWindow.listRoomController);

                // Dims the owner to a black background at 60 percent opacity while this dialog is
                // up; CloseWindow sets white and full opacity back.
                this.Owner.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#000000");
                this.Owner.Opacity = 0.6;

                // Called here with false and in CloseWindow with true, on the process main window
                // handle. Show does not block, so this call is what keeps the main window unusable
                // while the dialog is up.
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
                // Show returns at once, unlike ShowDialog, so code after OpenWindow runs while the
                // dialog is still open.
                this.Show();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        #endregion Constructor and open methods

        #region --> Window methods

        /// <summary>
        /// Event to close window
        /// </summary>
        public void CloseWindow()
        {
            try
            {
                // If OpenWindow never set an Owner, this line throws; the catch logs it at low
                // priority, and the main window is then neither re-enabled nor this window closed.
                this.Owner.Background = (System.Windows.Media.Brush)bc.ConvertFrom("#FFFFFF");
                this.Owner.Opacity = 1;

                // Re-enables the main window that OpenWindow disabled; it runs before Close so the
                // main window is usable again once the dialog is gone.
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, true);
                // Close raises the Closing event, where Window_Closing can cancel it while ALT_F4
                // is true.
                this.Close();

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        #endregion Window methods

        /// <summary>
        /// Handle LoadInfoInComboBox event
        /// </summary>
        /// <param name="nameTypeSupervision"></param>
        /// <param name="nameCommand"></param>
        /// <param name="isChanged"></param>
        /// <param name="listtempModuleValueSupervision"></param>
        public void LoadInfoInComboBox(string nameTypeSupervision, string nameCommand, List<ModuleValueSupervision> listtempModuleValueSupervision, bool isChanged)
        {
            try
            {
                // Defaults that stay when no peripheral matches nameCommand: the query then runs
                // with an empty reference, and an input count of 0 makes BuildComboboxLocation add
                // no locations.
                string idreferenceInput = "";
                int nbUnit = 0;

                // There is no break, so every peripheral whose info equals nameCommand overwrites
                // both values, and the last match in room.peripherals decides them.
                foreach (Peripheral peripheral1 in MainWindow.listRoomController.room.peripherals)
                {
                    if (peripheral1.info.Equals(nameCommand))
                    {
                        string myId = "";
                        // TranslateMechanical turns the peripheral's reference into the id that is
                        // used as reference_Ref in the query below and checked against the listed
                        // references in the BuildComboboxLocationNbUnit8 methods.
                        MainWindow.translatorManager.TranslateMechanical(out myId, peripheral1.reference);
                        idreferenceInput = myId;  // le reference

                        // The input count picks the location set; for example, a peripheral with
                        // four inputs gets the four positions from BuildComboboxLocationNbUnit4.
                        nbUnit = peripheral1.listinput.Count;
                    }
                }

                // The placeholder is added before any scenario name, so it is always index 0 in
                // both event boxes, and SelectItemToComboboxGreenSencitiveOrRoomServiceOrAlarmSos
                // uses Items[0] as its default. Items are appended and never cleared here, so a
                // second call to this method repeats every entry.
                CB_EventTrigger.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                CB_EventRelease.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);

                SQLiteDataReader dataReader;

                // Doubling each single quote keeps the value inside the SQL string literal, e.g.
                // ab'c becomes ab''c; a null id becomes an empty string first.
                string safeReference = (idreferenceInput ?? "").Replace("'", "''");
                // Joins the reference to its functional ergonomics through reference_has_ergonomie
                // and keeps only rows whose ergonomie_TypeOf is Scenario, reading back each
                // ergonomie_Nom.
                dataReader = MainWindow.bddProducts.Command("Select e.ergonomie_Nom From reference_has_ergonomie as rhe LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = rhe.ergonomie_Id LEFT JOIN reference as r ON r.reference_Id = rhe.reference_Id WHERE reference_Ref='" + safeReference + "' AND ergonomie_TypeOf='Scenario'");

                // With no rows, both event boxes hold only the placeholder, and any saved event
                // name then cannot match a list item.
                if (dataReader.HasRows)
                {
                    while (dataReader.Read())
                    {
                        string translate2 = "";

                        // A new WD_AddScenario is stored on the shared scenarios object for each
                        // row. The BuildComboboxLocationNbUnit methods later fetch their location
                        // controls from whichever instance is stored there, so with no rows they
                        // use the one that was already present.
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario = new WD_AddScenario();
                        // CB_TypologyTranslate maps the database name to its displayed text; an
                        // empty result drops that row from both lists.
                        translate2 = MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_TypologyTranslate(dataReader["ergonomie_Nom"].ToString());
                        // The same text goes into both boxes, so trigger and release always offer
                        // the same events in the same order.
                        if (translate2 != "")
                        {
                            CB_EventTrigger.Items.Add(translate2);
                            CB_EventRelease.Items.Add(translate2);
                        }
                    }
                }

                // Locations are built before the selection step, because restoring a saved
                // position searches these items by Name.
                BuildComboboxLocation(idreferenceInput, nbUnit);

                // Runs last, once all four boxes are filled, so the placeholder at index 0 and the
                // location items it looks up already exist.
                SelectItemToCombobox(nameTypeSupervision, listtempModuleValueSupervision, isChanged);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Handle BuildComboboxLocation event
        /// </summary>
        /// <param name="idreferenceInput"></param>
        /// <param name="nbUnit"></param>
        private void BuildComboboxLocation(string idreferenceInput, int nbUnit)
        {
            try
            {
                // Only input counts 1, 2, 3, 4, 6 and 8 have a builder; any other count, including
                // 0 when no peripheral matched, leaves both location boxes empty.
                if (nbUnit == 1) // Cas d'une et une seule PosRelat choix possible (Possibilité : 1U)
                {
                    BuildComboboxLocationNbUnit1();
                }

                else if (nbUnit == 2) // Cas de 2 PosRelat choix possible (Possibilité : 2U)
                {
                    BuildComboboxLocationNbUnit2();
                }

                else if (nbUnit == 3) // Cas de 3 PosRelat choix possible (Possibilité : Base avec 6 touches)
                {
                    BuildComboboxLocationNbUnit3();
                }

                else if (nbUnit == 4) // Cas de 4 PosRelat choix possible (Possibilité : 4U)
                {
                    BuildComboboxLocationNbUnit4();
                }

                else if (nbUnit == 6) // Cas de 6 PosRelat choix possible (Possibilité : Base avec 3 double touches)
                {
                    BuildComboboxLocationNbUnit6();
                }

                else if (nbUnit == 8) // Cas de 8 PosRelat choix possible (Possibilité : 8U)
                {
                    BuildComboboxLocationNbUnit8(idreferenceInput);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Handle BuildComboboxLocationNbUnit1 event
        /// </summary>
        private void BuildComboboxLocationNbUnit1()
        {
            try
            {
                // The out argument replaces this instance with the control that
                // GetUserControlListBoxLocationScenario returns for the given name.
                UC_ListBoxLocationScenario locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("Btn1", out locationName);
                // The single position Btn1 is index 0 in each box, so the SelectionChanged
                // handlers always land on it.
                CB_LocationEventTrigger.Items.Add(locationName);

                // A separate fetch fills the release box; every builder lists the same names in
                // the same order for trigger and release.
                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("Btn1", out locationName);
                CB_LocationEventRelease.Items.Add(locationName);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Handle BuildComboboxLocationNbUnit2 event
        /// </summary>
        private void BuildComboboxLocationNbUnit2()
        {
            try
            {
                UC_ListBoxLocationScenario locationName = new UC_ListBoxLocationScenario();
                // Two positions, BtnG then BtnD, in both boxes; index 0, BtnG, is the one the
                // SelectionChanged handlers select.
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnG", out locationName);
                CB_LocationEventTrigger.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnD", out locationName);
                CB_LocationEventTrigger.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnG", out locationName);
                CB_LocationEventRelease.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnD", out locationName);
                CB_LocationEventRelease.Items.Add(locationName);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Handle BuildComboboxLocationNbUnit3 event
        /// </summary>
        private void BuildComboboxLocationNbUnit3()
        {
            try
            {
                UC_ListBoxLocationScenario locationName = new UC_ListBoxLocationScenario();
                // Three positions, BtnG6S, BtnM6S and BtnD6S in that order, the same for trigger
                // and release.
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnG6S", out locationName);
                CB_LocationEventTrigger.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnM6S", out locationName);
                CB_LocationEventTrigger.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnD6S", out locationName);
                CB_LocationEventTrigger.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnG6S", out locationName);
                CB_LocationEventRelease.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnM6S", out locationName);
                CB_LocationEventRelease.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnD6S", out locationName);
                CB_LocationEventRelease.Items.Add(locationName);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Handle BuildComboboxLocationNbUnit4 event
        /// </summary>
        private void BuildComboboxLocationNbUnit4()
        {
            try
            {
                UC_ListBoxLocationScenario locationName = new UC_ListBoxLocationScenario();
                // Four positions added as BtnHG, BtnBG, BtnHD, BtnBD, so after an event change the
                // location goes to BtnHG.
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHG", out locationName);
                CB_LocationEventTrigger.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBG", out locationName);
                CB_LocationEventTrigger.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHD", out locationName);
                CB_LocationEventTrigger.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBD", out locationName);
                CB_LocationEventTrigger.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHG", out locationName);
                CB_LocationEventRelease.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBG", out locationName);
                CB_LocationEventRelease.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHD", out locationName);
                CB_LocationEventRelease.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBD", out locationName);
                CB_LocationEventRelease.Items.Add(locationName);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Handle BuildComboboxLocationNbUnit6 event
        /// </summary>
        private void BuildComboboxLocationNbUnit6()
        {
            try
            {
                UC_ListBoxLocationScenario locationName = new UC_ListBoxLocationScenario();
                // Six positions in the order BtnHD6S, BtnBD6S, BtnHM6S, BtnBM6S, BtnHG6S, BtnBG6S
                // for both boxes; index 0 is BtnHD6S.
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHD6S", out locationName);
                CB_LocationEventTrigger.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBD6S", out locationName);
                CB_LocationEventTrigger.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHM6S", out locationName);
                CB_LocationEventTrigger.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBM6S", out locationName);
                CB_LocationEventTrigger.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHG6S", out locationName);
                CB_LocationEventTrigger.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBG6S", out locationName);
                CB_LocationEventTrigger.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHD6S", out locationName);
                CB_LocationEventRelease.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBD6S", out locationName);
                CB_LocationEventRelease.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHM6S", out locationName);
                CB_LocationEventRelease.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBM6S", out locationName);
                CB_LocationEventRelease.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHG6S", out locationName);
                CB_LocationEventRelease.Items.Add(locationName);

                locationName = new UC_ListBoxLocationScenario();
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBG6S", out locationName);
                CB_LocationEventRelease.Items.Add(locationName);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Handle BuildComboboxLocationNbUnit8 event
        /// </summary>
        private void BuildComboboxLocationNbUnit8(string reference)
        {
            try
            {
                // Trigger first, then release; each fills only its own box, with the same eight
                // names chosen from the same reference.
                BuildComboboxLocationNbUnit8Trigger(reference);

                BuildComboboxLocationNbUnit8Release(reference);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Handle BuildComboboxLocationNbUnit8Trigger event
        /// </summary>
        /// <param name="reference"></param>
        private void BuildComboboxLocationNbUnit8Trigger(string reference)
        {
            try
            {
                // Added order for the three listed references: BtnHG8SV, BtnHD8SV, BtnHMG8SV,
                // BtnHMD8SV, BtnBMG8SV, BtnBMD8SV, BtnBG8SV, BtnBD8SV. For every other reference:
                // BtnHD8S, BtnBD8S, BtnHMD8S, BtnBMD8S, BtnHMG8S, BtnBMG8S, BtnHG8S, BtnBG8S.
                UC_ListBoxLocationScenario initList = new UC_ListBoxLocationScenario();
                // Each of the eight slots repeats this same reference test; an empty reference
                // falls in the second set.
                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHG8SV", out initList);
                }
                else
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHD8S", out initList);
                }
                // Index 0 is BtnHG8SV for the listed references and BtnHD8S otherwise, which is
                // the entry CB_EventTrigger_SelectionChanged selects.
                CB_LocationEventTrigger.Items.Add(initList);

                UC_ListBoxLocationScenario locationName1 = new UC_ListBoxLocationScenario();
                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHD8SV", out locationName1);
                }
                else
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBD8S", out locationName1);
                }
                CB_LocationEventTrigger.Items.Add(locationName1);

                UC_ListBoxLocationScenario locationName2 = new UC_ListBoxLocationScenario();
                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHMG8SV", out locationName2);
                }
                else
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHMD8S", out locationName2);
                }
                CB_LocationEventTrigger.Items.Add(locationName2);

                UC_ListBoxLocationScenario locationName3 = new UC_ListBoxLocationScenario();
                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHMD8SV", out locationName3);
                }
                else
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBMD8S", out locationName3);
                }
                CB_LocationEventTrigger.Items.Add(locationName3);


                UC_ListBoxLocationScenario locationName4 = new UC_ListBoxLocationScenario();
                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBMG8SV", out locationName4);
                }
                else
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHMG8S", out locationName4);
                }
                CB_LocationEventTrigger.Items.Add(locationName4);

                UC_ListBoxLocationScenario locationName5 = new UC_ListBoxLocationScenario();
                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBMD8SV", out locationName5);
                }
                else
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBMG8S", out locationName5);
                }
                CB_LocationEventTrigger.Items.Add(locationName5);

                UC_ListBoxLocationScenario locationName6 = new UC_ListBoxLocationScenario();
                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBG8SV", out locationName6);
                }
                else
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHG8S", out locationName6);
                }
                CB_LocationEventTrigger.Items.Add(locationName6);

                UC_ListBoxLocationScenario locationName7 = new UC_ListBoxLocationScenario();
                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBD8SV", out locationName7);
                }
                else
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBG8S", out locationName7);
                }
                CB_LocationEventTrigger.Items.Add(locationName7);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Handle BuildComboboxLocationNbUnit8Release event
        /// </summary>
        /// <param name="reference"></param>
        private void BuildComboboxLocationNbUnit8Release(string reference)
        {
            try
            {
                // Must produce the same eight names, in the same order, as
                // BuildComboboxLocationNbUnit8Trigger for the same reference, so both boxes offer
                // matching positions.
                UC_ListBoxLocationScenario locationName = new UC_ListBoxLocationScenario();
                // Saved release positions are restored by Name, so a saved name that this set does
                // not contain cannot be reselected.
                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHG8SV", out locationName);
                }
                else
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHD8S", out locationName);
                }
                // Index 0 here is the same name as in the trigger box, so
                // CB_EventRelease_SelectionChanged lands on the same position as its trigger
                // counterpart.
                CB_LocationEventRelease.Items.Add(locationName);

                UC_ListBoxLocationScenario locationName1 = new UC_ListBoxLocationScenario();
                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHD8SV", out locationName1);
                }
                else
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBD8S", out locationName1);
                }
                CB_LocationEventRelease.Items.Add(locationName1);

                UC_ListBoxLocationScenario locationName2 = new UC_ListBoxLocationScenario();
                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHMG8SV", out locationName2);
                }
                else
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHMD8S", out locationName2);
                }
                CB_LocationEventRelease.Items.Add(locationName2);

                UC_ListBoxLocationScenario locationName3 = new UC_ListBoxLocationScenario();
                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHMD8SV", out locationName3);
                }
                else
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBMD8S", out locationName3);
                }
                CB_LocationEventRelease.Items.Add(locationName3);


                UC_ListBoxLocationScenario locationName4 = new UC_ListBoxLocationScenario();
                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBMG8SV", out locationName4);
                }
                else
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHMG8S", out locationName4);
                }
                CB_LocationEventRelease.Items.Add(locationName4);

                UC_ListBoxLocationScenario locationName5 = new UC_ListBoxLocationScenario();
                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBMD8SV", out locationName5);
                }
                else
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBMG8S", out locationName5);
                }
                CB_LocationEventRelease.Items.Add(locationName5);

                UC_ListBoxLocationScenario locationName6 = new UC_ListBoxLocationScenario();
                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBG8SV", out locationName6);
                }
                else
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnHG8S", out locationName6);
                }
                CB_LocationEventRelease.Items.Add(locationName6);

                UC_ListBoxLocationScenario locationName7 = new UC_ListBoxLocationScenario();
                if (reference == "067592" || reference == "H4652" || reference == "LN4652")
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBD8SV", out locationName7);
                }
                else
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.GetUserControlListBoxLocationScenario("BtnBG8S", out locationName7);
                }
                CB_LocationEventRelease.Items.Add(locationName7);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Handle SelectItemToCombobox event
        /// </summary>
        /// <param name="nameTypeSupervision"></param>
        /// <param name="listtempModuleValueSupervision"></param>
        private void SelectItemToCombobox(string nameTypeSupervision, List<ModuleValueSupervision> listtempModuleValueSupervision, bool isChanged)
        {
            try
            {
                // nameTypeSupervision is compared with translated label text, so it must be passed
                // in the current language; a value matching none of the three labels selects
                // nothing and leaves data unchanged.
                if (nameTypeSupervision == MainWindow.translatorManager.translatorManagerLabels.supervisionGreenSensitive)
                {
                    ModuleValueSupervision greenSensitiveOfmoduleValueSupervision;

                    // The caller's list is searched first, and room.supervisions only when it
                    // holds no green sensitive entry; FindIndex gives -1 when absent.
                    int index = listtempModuleValueSupervision.FindIndex(mod => mod.modeName == SupervisionStruct.ModuleSupervision.greenSensitiveRc);

                    if (index != -1)
                    {
                        greenSensitiveOfmoduleValueSupervision = listtempModuleValueSupervision[index];
                    }
                    else
                    {
                        // Find returns null when the room holds no such supervision either; with
                        // isChanged false the null module then throws in the selection step, which
                        // logs it and leaves the boxes as they are.
                        greenSensitiveOfmoduleValueSupervision = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == ModuleSupervision.greenSensitiveRc);
                    }

                    SelectItemToComboboxGreenSencitiveOrRoomServiceOrAlarmSos(greenSensitiveOfmoduleValueSupervision, isChanged);
                }
                else if (nameTypeSupervision == MainWindow.translatorManager.translatorManagerLabels.supervisionRoomService)
                {
                    ModuleValueSupervision roomOfmoduleValueSupervision;

                    // Same two-step lookup as above, for the room service mode.
                    int index = listtempModuleValueSupervision.FindIndex(mod => mod.modeName == SupervisionStruct.ModuleSupervision.roomServiceScs);

                    if (index != -1)
                    {
                        roomOfmoduleValueSupervision = listtempModuleValueSupervision[index];
                    }
                    else
                    {
                        roomOfmoduleValueSupervision = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == ModuleSupervision.roomServiceScs);
                    }

                    SelectItemToComboboxGreenSencitiveOrRoomServiceOrAlarmSos(roomOfmoduleValueSupervision, isChanged);
                }
                else if (nameTypeSupervision == MainWindow.translatorManager.translatorManagerLabels.supervisionSOSAlarm)
                {
                    ModuleValueSupervision sosOfmoduleValueSupervision;

                    // SOS entries are matched by a substring of the enum name rather than by a
                    // single value, so any mode whose name contains alarmeSos qualifies, and the
                    // first in list order wins.
                    int index = listtempModuleValueSupervision.FindIndex(mod => mod.modeName.ToString().Contains("alarmeSos"));

                    if (index != -1)
                    {
                        sosOfmoduleValueSupervision = listtempModuleValueSupervision[index];
                    }
                    else
                    {
                        // The same substring rule is applied to the room's supervisions when the
                        // caller's list has no SOS entry.
                        sosOfmoduleValueSupervision = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName.ToString().Contains("alarmeSos"));
                    }

                    // All three kinds share one selection routine, so they restore the same four
                    // fields in the same way.
                    SelectItemToComboboxGreenSencitiveOrRoomServiceOrAlarmSos(sosOfmoduleValueSupervision, isChanged);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Handle SelectItemToComboboxGreenSencitiveOrRoomServiceOrAlarmSos event
        /// </summary>
        /// <param name="module"></param>
        /// <param name="isChanged"></param>
        private void SelectItemToComboboxGreenSencitiveOrRoomServiceOrAlarmSos(ModuleValueSupervision module, bool isChanged)
        {
            try
            {
                // isChanged true resets the form: both events go to the placeholder at index 0 and
                // both locations to empty. module is never read in this branch, so a null module
                // does no harm here.
                if (isChanged)
                {
                    // Only data changes in this branch; the combo boxes' own selections are not
                    // set.
                    data.TheEventTrigger = CB_EventTrigger.Items[0].ToString();
                    data.TheEventRelease = CB_EventRelease.Items[0].ToString();
                    data.TheLocationEventTrigger = "";
                    data.TheLocationEventRelease = "";
                }
                else
                {
                    // A null or empty saved trigger falls back to the placeholder text. A saved
                    // name is written to data directly, whether or not SelectedItem finds it among
                    // the items.
                    if (module.eventTriggerRelease.triggerEventName != null && module.eventTriggerRelease.triggerEventName != "")
                    {
                        // Events are set before locations, because
                        // CB_EventTrigger_SelectionChanged moves the location back to index 0 on a
                        // new event choice and would overwrite a location chosen earlier.
                        CB_EventTrigger.SelectedItem = module.eventTriggerRelease.triggerEventName;
                        data.TheEventTrigger = module.eventTriggerRelease.triggerEventName;
                    }
                    else
                    {
                        // The placeholder text at index 0 stands for no chosen event.
                        data.TheEventTrigger = CB_EventTrigger.Items[0].ToString();
                    }

                    // Same rule for the release event: a saved name is used as is, otherwise the
                    // placeholder.
                    if (module.eventTriggerRelease.releaseEventName != null && module.eventTriggerRelease.releaseEventName != "")
                    {
                        CB_EventRelease.SelectedItem = module.eventTriggerRelease.releaseEventName;
                        data.TheEventRelease = module.eventTriggerRelease.releaseEventName;
                    }
                    else
                    {
                        data.TheEventRelease = CB_EventRelease.Items[0].ToString();
                    }

                    if (module.eventTriggerRelease.triggerSelectedPosition != null && module.eventTriggerRelease.triggerSelectedPosition != "")
                    {
                        // Locations are matched by control Name against the saved position string.
                        // There is no break, so with duplicate names the last match is selected;
                        // with no match the selection and data stay as they were.
                        for (int i = 0; i < CB_LocationEventTrigger.Items.Count; i++)
                        {
                            if (((UC_ListBoxLocationScenario)CB_LocationEventTrigger.Items[i]).Name == module.eventTriggerRelease.triggerSelectedPosition)
                            {
                                CB_LocationEventTrigger.SelectedItem = CB_LocationEventTrigger.Items[i];
                                // data takes the item's ToString text, while the match above used
                                // its Name.
                                data.TheLocationEventTrigger = CB_LocationEventTrigger.Items[i].ToString();
                            }
                        }
                    }
                    else
                    {
                        // No saved position means no location selection and an empty data value.
                        data.TheLocationEventTrigger = "";
                    }

                    // Same search for the release box, against the saved release position.
                    if (module.eventTriggerRelease.releaseSelectedPosition != null && module.eventTriggerRelease.releaseSelectedPosition != "")
                    {
                        for (int i = 0; i < CB_LocationEventRelease.Items.Count; i++)
                        {
                            if (((UC_ListBoxLocationScenario)CB_LocationEventRelease.Items[i]).Name == module.eventTriggerRelease.releaseSelectedPosition)
                            {
                                CB_LocationEventRelease.SelectedItem = CB_LocationEventRelease.Items[i];
                                data.TheLocationEventRelease = CB_LocationEventRelease.Items[i].ToString();
                            }
                        }
                    }
                    else
                    {
                        data.TheLocationEventRelease = "";
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Handle BT_Cancel_Click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BT_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Restores the owner and re-enables the main window through CloseWindow; nothing
                // chosen in the dialog is kept.
                CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Handle CB_EventTrigger_SelectionChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_EventTrigger_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A new trigger event choice moves its location to the first entry, e.g. BtnHG on
                // a four-input peripheral. If that box is empty, no location is selected.
                CB_LocationEventTrigger.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Handle CB_EventRelease_SelectionChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_EventRelease_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Same reset on the release side, e.g. BtnG on a two-input peripheral.
                CB_LocationEventRelease.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// Blocks a single close that follows an Alt+F4 press, then clears the flag; any close made
        /// while the flag is false, including the one in CloseWindow, proceeds.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // The flag is only ever set by Window_KeyDown, so without an Alt+F4 press this handler
            // lets every close go through.
            if (ALT_F4)
            {
                e.Cancel = true;
                ALT_F4 = false;
                return;
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // The live key state is read rather than e.Key, because for Alt combinations WPF
            // reports Key.System in e.Key.
            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                // The flag stays set until a close is attempted; pressing Alt+F4 again before then
                // changes nothing.
                if (Keyboard.IsKeyDown(Key.F4))
                    ALT_F4 = true;
            }
        }
    }
}
