/*
 * A WPF dialog for adding a scenario to the current room: it reads the room's peripherals and
 * records the outputs ticked by the user in lists held on the shared scenarios step
 * (MainWindow.listRoomController.menu.stepsForARoom.scenarios). The constructor resets those lists
 * and loads translated texts, OpenWindow dims the owner and disables the main window, and
 * CloseWindow undoes both, so the two must be called as a pair. The checkbox handler works in
 * Basic or Advanced mode by tab: Basic records outputs and ergonomics and greys out rows of other
 * ergonomics, while Advanced builds one scene entry per ticked row with state, priority, delays
 * and instance. Each tick then rebuilds the typology combo. Exceptions are logged through
 * App.managedError at low priority rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.UC.Tools.Configuration;
using Product_Configuration_Tool.UC.ItemsList.ItemsListCheckBox;

namespace Product_Configuration_Tool.Windows.Configuration
{
    public partial class WD_AddScenario : Window
    {
        #region - Constant -
        /// <summary>
        /// Ergonomic value recorded for each peripheral in Advanced mode; MODESAUXINPUT replaces it
        /// when the peripheral's media is MECHANICAL.
        /// </summary>
        private const string MODESCENARIO = "Scenario";
        private const string MODESAUXINPUT = "AUXINPUT";
        private const string MODEDALI = "Dali";
        private const string NAMEWINDOWLINK = "newWindowAddLink";
        private const string GROUPNAMERADIOBOXCOMMAND = "GNPeripheral";
        #endregion

        #region - Attributes -
        private UC_ItemsListCheckBoxScene itemCkeckBoxScene = new UC_ItemsListCheckBoxScene();
        public UC_ListBoxLocationScenario itemSelected;

        /// <summary>
        /// Replaced on each checkbox tick by the row collection of the basic or advanced scene
        /// control, so the empty instance made here only holds until the first tick.
        /// </summary>
        private ObservableCollection<UC_ItemsListCheckBoxScene> collection = new ObservableCollection<UC_ItemsListCheckBoxScene>();
        public Data data;

        /// <summary>
        /// Passed with reference to GetErgonomie when the typology list is rebuilt after a tick.
        /// </summary>
        public int indexPeriphInput;

        private System.Data.SQLite.SQLiteDataReader readerErgonomieOutput;
        private System.Data.SQLite.SQLiteDataReader readerErgonomieInput;

        private Scenario link;

        private Instance newInstance;

        /// <summary>
        /// Set per matched row in Basic mode and to Scenario or AUXINPUT in Advanced mode;
        /// DesactivedCheckBoxWithNotTheSameErgo then overwrites it with the ergonomics that stays
        /// enabled.
        /// </summary>
        private string ergoSelected = "";
        private List<string> listErgonomieOutput = new List<string>();
        private List<string> listErgonomieOutputTemp = new List<string>();
        private string listErgonomieOutputTemps = "";
        public string reference = "";
        private string ergonomie = "";
        private string validationErrorRequired = "";
        private string ValidationErrorNoOutputCheck = "";
        private string ValidationErrorNbMax = "";
        private string messageNotPosition = "";
        public string ergoSelectedForPosition = "";
        public string selectedPosition = "";
        private Images images = new Images();
        private WD_Message windowsMessage = null;

        /// <summary>
        /// Turns the hex colour strings in OpenWindow and CloseWindow into brushes for the owner's
        /// background.
        /// </summary>
        private BrushConverter bc = new BrushConverter();

        private string messageAttentionNameAlreadyExists = "";

        bool ALT_F4 = false;

    
        #endregion

        #region - Constructors -
        public WD_AddScenario()
        {
            // Controls must exist before the tab index, click handler and label texts below are
            // set.
            InitializeComponent();

            TC_Scene.SelectedIndex = 0; //0 corresponds to Basic mode
            BT_Cancel.Click += BT_Cancel_Click;
            
            // Starts each new dialog with empty checked-output, header, scene and ergonomics lists
            // on the shared scenarios step; CB_CheckBox_Checked only appends to them, so without
            // this reset ticks from an earlier dialog would carry over.
            MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOuputCheck = new List<ScenarioOutput>();
            MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOutputHearderTabCheck = new List<string>();
            MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck = new List<ScenarioScene>();
            MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected = new List<string>();


            LA_MessNotSpacePossible.Content = messageNotPosition;

            LA_Scene.Content = MainWindow.translatorManager.translatorManagerTitle.labelScene;
            LA_Command.Content = MainWindow.translatorManager.translatorManagerTitle.labelCommand;
            LA_Ergonomic.Content = MainWindow.translatorManager.translatorManagerTitle.labelErgonomic;
            // The Basic tab's header text is what the checkbox handler compares with modeBasic to
            // pick the mode, so these translations decide which branch runs.
            TI_Basic.Header = MainWindow.translatorManager.translatorManagerTitle.tabItemBasicHeader;
            TI_Advanced.Header = MainWindow.translatorManager.translatorManagerTitle.tabItemAdvancedHeader;
            LA_Location.Content = MainWindow.translatorManager.translatorManagerTitle.labelLocation;

            //Cancel
            LA_LibBtnCancel.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelCancel;
            //Invocateur name
            LA_Name.Content = MainWindow.translatorManager.translatorManagerLabels.labelName;

            // Validation Error
            validationErrorRequired = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;
            // Messages kept for validating the scenario before it is saved: no output ticked and
            // too many items.
            ValidationErrorNoOutputCheck = MainWindow.translatorManager.translatorManagerMessages.messageValidationErrorNoOutputCheck;
            ValidationErrorNbMax = MainWindow.translatorManager.translatorManagerMessages.messageValidationErrorNbMax;
            // The three bound validation rules (name, typology, location) all show the same
            // value-required message.
            validationErrorNameScenario.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;
            validationErrorTypology.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;
            validationErrorLocation.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;

            messageNotPosition = MainWindow.translatorManager.translatorManagerMessages.messageNotPosition;

            messageAttentionNameAlreadyExists = MainWindow.translatorManager.translatorManagerMessages.messageAttentionNameScenarioAlreadyExists;
        }
        #endregion

        #region - Methods -
        public void OpenWindow()
        {
            try
            {
                // Owner is the window that contains the room controller; it is dimmed to black at
                // 60% opacity while this dialog is open.
                Owner = Window.GetWindow(MainWindow.listRoomController);
                Owner.Background = (Brush)bc.ConvertFrom("#000000");
                Owner.Opacity = 0.6;
                // Show is non-modal, so input to the main window is blocked through its process
                // window handle instead; CloseWindow is what re-enables it.
                MouseUtilities.SetWindowEnabled(Process.GetCurrentProcess().MainWindowHandle, false);
                Show();
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        public void CloseWindow()
        {
            try
            {
                // Expects OpenWindow to have set Owner; if it is null this line throws, the error
                // is logged and the dialog stays open with the main window still disabled.
                Owner.Background = (Brush)bc.ConvertFrom("#FFFFFF");
                Owner.Opacity = 1;
                MouseUtilities.SetWindowEnabled(Process.GetCurrentProcess().MainWindowHandle, true);
                this.Close();
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Check all item check box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CB_CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Keeps the typology chosen before this tick so it can be written back into
                // CB_Typology once the list has been rebuilt.
                string oldErgonomie = ergonomie;
                TB_Error.Text = "";
                TabItem mode = (TabItem)TC_Scene.SelectedItem; 
                CheckBox ckBox = sender as CheckBox;
                // The checkbox name must be IndexPeriph followed by a peripheral index, e.g.
                // IndexPeriph2 gives 2; any other remainder makes the conversion throw, which is
                // caught and logged below.
                var indexPeripheral = Convert.ToInt32(ckBox.Name.Replace("IndexPeriph", ""));
                // Only the peripheral whose info equals this name is acted on in the loop below;
                // others pass through without changes in Basic mode.
                string namePeriph = MainWindow.listRoomController.room.peripherals[indexPeripheral].info;
                

                // One Output object is built per tick and filled from the matched output before
                // being wrapped in a ScenarioOutput.
                Output newOutput = new Output();
                List<Output> listOutput = new List<Output>();
                // Every peripheral is visited and the mode is tested for each one, so in Advanced
                // mode the per-peripheral steps run once for each peripheral in the room.
                foreach (Peripheral inOutput in MainWindow.listRoomController.room.peripherals)
                {                    
                    if (mode.Header.ToString() == MainWindow.translatorManager.translatorManagerTitle.modeBasic)
                    {
                        // Finds the first peripheral with the same info; this position, not the
                        // peripheral id, is what gets stored as the output's indexPeripheral.
                        int indexPeript = MainWindow.listRoomController.room.peripherals.FindIndex(p => p.info == inOutput.info);

                        // Outputs are matched on their number against the checkbox Uid; for
                        // MECHANICAL media the owner id is taken from the first peripheral,
                        // otherwise from the ticked peripheral.
                        if (inOutput.media.ToString() == "MECHANICAL")
                        {
                            
                            listOutput = inOutput.listOutput.FindAll(aOutput => aOutput.number == ckBox.Uid && aOutput.indexPeripheral == MainWindow.listRoomController.room.peripherals[0].peripheralId);
                        }
                        else
                        {
                            listOutput = inOutput.listOutput.FindAll(aOutput => aOutput.number == ckBox.Uid && aOutput.indexPeripheral == MainWindow.listRoomController.room.peripherals[indexPeripheral].peripheralId);
                        }

                        if (listOutput.Count != 0)
                        {
                            // Basic mode works on the rows of the basic scene control.
                            this.collection = MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneBasic.collection;

                            foreach (UC_ItemsListCheckBoxScene itemCbox in collection)
                            {
                                if (inOutput.info == namePeriph)
                                {
                                    newOutput.indexPeripheral = indexPeript;
                                    foreach (Output output in listOutput)
                                    {                                        
                                        // A row matches when its output Uid equals the checkbox
                                        // Uid and its peripheral name equals this peripheral, or
                                        // for any name when the media is MECHANICAL.
                                        if (itemCbox.TB_NameOutput.Uid.ToString().Equals(ckBox.Uid))
                                        {
                                            if (itemCbox.TB_NamePeripheral.Text == inOutput.info || inOutput.media.ToString() == "MECHANICAL")
                                            {
                                                newOutput.number = output.number;
                                                newOutput.name = output.name;                                                
                                                newOutput.choiceOfModeOfUse = output.choiceOfModeOfUse;
                                                newOutput.indexPeripheral = indexPeript;
                                                newOutput.instance = output.instance;

                                                // Adds the output only once per number and
                                                // peripheral index; the header list is appended in
                                                // the same step, so in this branch both lists grow
                                                // together.
                                                if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOuputCheck.FindIndex(sco => sco.output.number == newOutput.number && sco.output.indexPeripheral == newOutput.indexPeripheral) == -1)
                                                {
                                                    ScenarioOutput so = new ScenarioOutput(); ;
                                                    so.output = newOutput;
                                                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOuputCheck.Add(so);
                                                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOutputHearderTabCheck.Add(itemCbox.TB_NamePeripheral.Text);
                                                }

                                                // The row is ticked even when its output was already
                                                // in the list.
                                                itemCbox.CB_CheckBox.IsChecked = true;

                                                // Ergonomics is read from the row Uid by substring
                                                // in this order; e.g. a Uid containing Dimmer gives
                                                // Dimmer, Dali Broadcast also counts as Dimmer, and
                                                // a Uid matching none of the names falls back to
                                                // Actuator.
                                                if (itemCbox.Uid.Contains(ModeOfUse.Shutter.ToString()))
                                                {
                                                    ergoSelected = ModeOfUse.Shutter.ToString();
                                                }
                                                else if (itemCbox.Uid.Contains(ModeOfUse.Dimmer.ToString()))
                                                {
                                                    ergoSelected = ModeOfUse.Dimmer.ToString();
                                                }
                                                else if (itemCbox.Uid.Contains(ModeOfUse.Service.ToString()))
                                                {
                                                    ergoSelected = ModeOfUse.Service.ToString();
                                                }
                                                else if (itemCbox.Uid.Contains("Dali Broadcast"))
                                                {
                                                    ergoSelected = ModeOfUse.Dimmer.ToString();
                                                }
                                                else if (itemCbox.Uid.Contains(ModeOfUse.Thermostat.ToString()))
                                                {
                                                    ergoSelected = ModeOfUse.Thermostat.ToString();
                                                }
                                                else if (itemCbox.Uid.Contains(ModeOfUse.AUXINPUT.ToString()))
                                                {
                                                    ergoSelected = ModeOfUse.AUXINPUT.ToString();
                                                }
                                                else
                                                {
                                                    ergoSelected = ModeOfUse.Actuator.ToString();
                                                }
                                                // Appended on every matched row, so the list can
                                                // hold the same ergonomics several times.
                                                MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected.Add(ergoSelected);

                                                // false disables every row whose ergonomics differs
                                                // from those already selected, keeping one
                                                // ergonomics family per scenario.
                                                DesactivedCheckBoxWithNotTheSameErgo(MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected, collection, false);
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                    else // Advanced mode
                    {
                        // Advanced mode works on the rows of the advanced scene control, and one
                        // ergonomics entry is added per peripheral visited.
                        this.collection = MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.collection;
                        ergoSelected = MODESCENARIO;
                        if (inOutput.media.ToString() == "MECHANICAL")
                        {
                            ergoSelected = MODESAUXINPUT;
                        }

                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected.Add(ergoSelected);


                        foreach (UC_ItemsListCheckBoxScene itemCbox in collection)
                        {
                            // Position of the ticked peripheral in the room, stored on each scene
                            // entry and used to read its output's mode of use.
                            var indexPeripheralScenario = MainWindow.listRoomController.room.peripherals.FindIndex(output => output.info == namePeriph);
                            if (inOutput.info == namePeriph)
                            {
                                // Lookup order: MECHANICAL media search remote-control positions
                                // by name; others search outputs by number, then outputs by name,
                                // then inputs by name, and indexFromInput records that the last
                                // list was used.
                                var indexOutputChoise = 0;
                                bool indexFromInput = false;
                                if (inOutput.media.ToString() == "MECHANICAL")
                                {
                                    indexOutputChoise = inOutput.listPositionInRc.FindIndex(Inst => Inst.name == ckBox.Uid);
                                }
                                else
                                {
                                    indexOutputChoise = inOutput.listOutput.FindIndex(aOutput => aOutput.number == ckBox.Uid && aOutput.indexPeripheral == MainWindow.listRoomController.room.peripherals[indexPeripheral].peripheralId);
                                    if (indexOutputChoise == -1)
                                    {
                                        indexOutputChoise = inOutput.listOutput.FindIndex(aOutput => aOutput.name == ckBox.Uid && aOutput.indexPeripheral == MainWindow.listRoomController.room.peripherals[indexPeripheral].peripheralId);
                                        if (indexOutputChoise == -1)
                                        {
                                            indexOutputChoise = inOutput.listinput.FindIndex(aOutput => aOutput.name == ckBox.Uid && aOutput.peripheralId == MainWindow.listRoomController.room.peripherals[indexPeripheral].peripheralId);
                                            indexFromInput = true;
                                        }
                                    }
                                }

                                // Delayed, timed and level states take a duration, so the minutes
                                // combo is shown for them.
                                if (itemCbox.CB_State.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.delayedOn.name || itemCbox.CB_State.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.delayedOff.name || itemCbox.CB_State.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.timeOn.name || itemCbox.CB_State.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.delayedLevel.name || itemCbox.CB_State.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.goToTimeLevel.name)
                                {
                                    itemCbox.CB_StateValueMinutes.Visibility = Visibility.Visible;
                                    // This test is a substring match of the output index against
                                    // the state combo's name. It is skipped when the index is a
                                    // remote-control position or an input index, not an output one.
                                    if (inOutput.media.ToString() != "MECHANICAL" && !indexFromInput && itemCbox.CB_State.Name.Contains(indexOutputChoise.ToString()))
                                    {
                                        // For timeOn, delayedLevel and goToTimeLevel on a Dimmer
                                        // output a level combo is also shown, with a 335 right
                                        // margin on the state combo to leave room for it;
                                        // otherwise the margin is 270.
                                        if ((itemCbox.CB_State.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.timeOn.name || itemCbox.CB_State.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.delayedLevel.name || itemCbox.CB_State.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.goToTimeLevel.name)
                                            && MainWindow.listRoomController.room.peripherals[indexPeripheralScenario].listOutput[indexOutputChoise].choiceOfModeOfUse == ModeOfUse.Dimmer.ToString())
                                        {
                                            itemCbox.CB_StateValueDimmer.Visibility = Visibility.Visible;
                                            itemCbox.CB_State.Margin = new Thickness(0, 0, 335, 0);
                                            itemCbox.CB_StateValueDimmer.SelectedIndex = 0;
                                        }
                                        else { itemCbox.CB_State.Margin = new Thickness(0, 0, 270, 0); }
                                    }
                                }

                                // Only the row matching the ticked checkbox becomes a scene entry,
                                // with the same peripheral-name rule as Basic mode.
                                if (itemCbox.TB_NameOutput.Uid.ToString().Equals(ckBox.Uid))
                                {
                                    if (itemCbox.TB_NamePeripheral.Text == inOutput.info || inOutput.media.ToString() == "MECHANICAL")
                                    {
                                        // Rows still showing the placeholder state are skipped, so
                                        // a tick with no chosen state adds nothing to the scene
                                        // list.
                                        if (itemCbox.CB_State.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.nameState)
                                        {
                                            ScenarioScene SoOutput = new ScenarioScene();
                                            SoOutput.indexPeripheral = indexPeripheralScenario;

                                            SoOutput.setting = new Setting();
                                            SoOutput.state = itemCbox.CB_State.SelectedItem.ToString();
                                            SoOutput.setting.priority = itemCbox.CB_Priority.SelectedItem.ToString();
                                            // The new Guid is also put on the row's Tag, which
                                            // ties the row to its scene entry.
                                            SoOutput.UniqueId = Guid.NewGuid();
                                            itemCbox.Tag = SoOutput.UniqueId;
                                            
                                            // trocValue is the minutes combo's selected index as
                                            // text, e.g. index 5 gives "5", or "0" when the combo
                                            // has no items.
                                            if (itemCbox.CB_StateValueMinutes.Items.Count != 0)
                                            {
                                                SoOutput.setting.trocValue = itemCbox.CB_StateValueMinutes.SelectedIndex.ToString();
                                            }
                                            else { SoOutput.setting.trocValue = "0"; }
                                            // The dimmer level is stored only when the level combo
                                            // has items; otherwise trocValueDim keeps its default.
                                            if (itemCbox.CB_StateValueDimmer.Items.Count != 0) { SoOutput.setting.trocValueDim = itemCbox.CB_StateValueDimmer.SelectedItem.ToString(); }

                                            SoOutput.indexOutputChoise = indexOutputChoise;

                                            if (inOutput.media.ToString() != "MECHANICAL")
                                            {
                                                // The index is read on the list it came from: the
                                                // output list, or the input list when the lookup
                                                // above fell back to it.
                                                if (inOutput.listOutput.Any() && !indexFromInput)
                                                {
                                                    SoOutput.numInstance = inOutput.listOutput[indexOutputChoise].instance.numInstance;
                                                }
                                                else if (inOutput.listinput.Any())
                                                {
                                                    SoOutput.numInstance = inOutput.listinput[indexOutputChoise].numInstance;
                                                }
                                            }
                                            else
                                            {
                                                // MECHANICAL media take the instance number from the
                                                // remote-control position found earlier.
                                                SoOutput.numInstance = inOutput.listPositionInRc[indexOutputChoise].numInstance;
                                            }

                                            string nameIdsState = "";
                                            string nameModuleState = "";
                                            // The chosen state text is resolved into its ids and
                                            // module names through the translator and stored with
                                            // the entry.
                                            MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(SoOutput.state, out nameIdsState, out nameModuleState);
                                            SoOutput.nameIdsState = nameIdsState;
                                            SoOutput.nameModuleState = nameModuleState;

                                            // The scene entry and its peripheral header are
                                            // appended together.
                                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck.Add(SoOutput);
                                            MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOutputHearderTabCheck.Add(itemCbox.TB_NamePeripheral.Text);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The typology combo is emptied and refilled by GetErgonomie from the reference,
                // the input peripheral index and the header and ergonomics lists built above.
                CB_Typology.Items.Clear();
                
                GetErgonomie(reference, indexPeriphInput, MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOutputHearderTabCheck, MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected);
                ergonomie = oldErgonomie;
                // Writes the previous typology back through the shared windowAddScenario reference
                // rather than this instance.
                MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.Text = oldErgonomie;
                // With no previous typology the first item is selected; a selected item still in
                // the list is kept, and in any other case the first item is selected.
                if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.Text == "" || MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.Text == null)
                {
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.SelectedIndex = 0;
                }
                else if ((MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.SelectedItem != null))
                {
                    if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.Items.Contains(MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.SelectedItem.ToString()))
                    {
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.SelectedItem = MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.SelectedItem.ToString();
                    }
                }
                else { MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario.CB_Typology.SelectedIndex = 0; }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

        }

        /// <summary>
        /// Desactived all checkbox that don't have the same ergo
        /// </summary>
        /// <param name="listErgoSelected"></param>
        /// <param name="collection"></param>
        public void DesactivedCheckBoxWithNotTheSameErgo(List<string> listErgoSelected, ObservableCollection<UC_ItemsListCheckBoxScene> collection, bool value)
        {
            // ergoSelected ends up as the ergonomics that stays enabled, and newErgonomie as a
            // second one allowed alongside it.
            try
            {
                string newErgonomie = "";
                // Actuator and Dimmer are treated as compatible: if either is present both stay
                // enabled; otherwise the first entry in the list decides.
                if ((listErgoSelected.Contains(ModeOfUse.Actuator.ToString()) || listErgoSelected.Contains(ModeOfUse.Dimmer.ToString())))
                {
                    ergoSelected = ModeOfUse.Actuator.ToString();
                    newErgonomie = ModeOfUse.Dimmer.ToString();
                }
                else if (listErgoSelected.Count != 0)
                {
                    ergoSelected = listErgoSelected[0].ToString();
                }
                else
                {
                    // With an empty list ergoSelected is empty, and since every Uid contains the
                    // empty string no row is changed.
                    ergoSelected = "";
                }

                TabItem mode = (TabItem)TC_Scene.SelectedItem;

                // Only rows whose Uid contains neither allowed ergonomics are set to value;
                // matching rows are left as they are. E.g. with a list of just Shutter, every row
                // without Shutter in its Uid is set to value, and with a list of Dimmer and
                // Shutter only the Shutter-only rows change.
                foreach (UC_ItemsListCheckBoxScene itemCbox in collection)
                {
                    if (newErgonomie != "")
                    {
                        if ((!itemCbox.Uid.Contains(ergoSelected)) && (!itemCbox.Uid.Contains(newErgonomie)))
                        {
                            itemCbox.IsEnabled = value;
                        }
                    }
                    else if (!itemCbox.Uid.Contains(ergoSelected))
                    {
                        itemCbox.IsEnabled = value;
                    }
                }

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Gives a running number for the remote-control position named Gi: the unit count of the
        /// first peripheral plus its 1-based rank among positions flagged IsInScenario on the
        /// following peripherals.
        /// </summary>
        private int returnIndexOutputUiD(string Gi)
        {
            int indexInRc = 0;
            try
            {

                int maxPeripheral = MainWindow.listRoomController.room.peripherals.Count;
                // Reading the first peripheral throws when the room has none; the error is logged
                // and 0 is returned.
                int maxIndexPeripheral0 = MainWindow.listRoomController.room.peripherals[0].periphUnits.nbOfUnits;
                int cpt = 0;
                // Starts at 1, so positions of the first peripheral are never counted or matched.
                for (int p =1;p< maxPeripheral; p++)
                {
                    for (int fe = 0; fe < MainWindow.listRoomController.room.peripherals[p].listPositionInRc.Count; fe++)
                    {
                        if (MainWindow.listRoomController.room.peripherals[p].listPositionInRc[fe].IsInScenario)
                        {
                            // Counts only positions in the scenario, and counts before testing the
                            // name. E.g. with 4 units on the first peripheral and positions A (in
                            // scenario), B (not) and C (in scenario) on the second, Gi equal to C
                            // gives 4 + 2 = 6.
                            cpt++;
                            if(MainWindow.listRoomController.room.peripherals[p].listPositionInRc[fe].name == Gi)
                            {
                                return maxIndexPeripheral0 + cpt;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            // Reached when no position in the scenario is named Gi, or after a logged error; 0
            // then stands for not found.
            return indexInRc;
        }
        #endregion
    }
}
