/*
 * Drives the scenario step of a room wizard. It fills a generic list control with one row per
 * scenario of the current room and handles each row's copy, view, update and delete buttons, plus
 * the list's menu, previous, next, delete-all and add buttons. Add, copy and update share one
 * window-building sequence: InitialiseWindowScenario creates the dialog and two scene controls,
 * trigger sources are listed as radio buttons, and EndInitialiseWindow wires the tab and typology
 * handlers and opens the dialog. Deletion runs on a BackgroundWorker that edits
 * MainWindow.listRoomController.room and the database, then reloads the list.
 * ChangeToNotOccupiedInstanceIfDeleteLink clears the occupancy flags a scenario holds on its
 * trigger's input instances and persists them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.ObjectModel;
using Product_Configuration_Tool.UC.ItemsList.ItemsListCheckBox;
using Product_Configuration_Tool.UC.List;
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.ClassesRessouces;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using GalaSoft.MvvmLight.Command;
using Product_Configuration_Tool.UC.Menus;
using Product_Configuration_Tool.UC.Tools;
using Product_Configuration_Tool.UC.Tools.Configuration;
using Product_Configuration_Tool.Windows;
using Product_Configuration_Tool.Windows.Configuration;
using Product_Configuration_Tool.DataAccess;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Interface UC Scenarios.
    /// </summary>
	public class Scenarios : IDisposable
	{
        /// <summary>
        /// Scene editor for the Advanced tab of the add, copy and update window.
        /// InitialiseWindowScenario replaces it with a new instance each time a window is built,
        /// and EndInitialiseWindow places it in TI_Advanced.
        /// </summary>
        public UC.Tools.Configuration.UC_Scene ucSceneAdvanced;
        /// <summary>
        /// Scene editor for the Basic tab. It is created, named and given its filter list in
        /// InitialiseWindowScenario, then loaded with the scenario's outputs, never its scenes, by
        /// the add, copy and update handlers.
        /// </summary>
        public UC_Scene ucSceneBasic;

        /// <summary>
        /// Holds the last row built by LoadList. Each loop pass overwrites it, so after loading it
        /// refers only to the final scenario's row.
        /// </summary>
        private UC_ItemsListCheckBox itemCkeckBoxRc = new UC_ItemsListCheckBox();
        /// <summary>
        /// Supplies the visualize icon that LoadList sets on every row's parameter button.
        /// </summary>
        Images images = new Images();
        
        BrushConverter bc = new BrushConverter();

        const string NAMEBTNDELETE = "BT_Delete";
        const string NAMEBTNCLOSE = "BT_Close";
        /// <summary>
        /// Prefix for the view window's update button name. VisualisationScenarioClick appends the
        /// scenario index, so index 2 gives BT_UpdateScenario2.
        /// </summary>
        const string NAMEBTNUPDATESCENARIO = "BT_UpdateScenario";
       
        const string NAMEBTNVISUALISATIONSCENARIO = "BT_VisualisationScenario";
        /// <summary>
        /// Prefix for the view window's Name. VisualisationScenarioClick appends the scenario
        /// index, so index 4 gives WD_VisualisationScenario4.
        /// </summary>
        const string NAMEWINDOWVISUALISATIONSCENARIO = "WD_VisualisationScenario";
        
        /// <summary>
        /// Prefix for the update window's Name. UpdateScenarioClick appends the scenario index in
        /// the same way as the view window.
        /// </summary>
        const string NAMEWINDOWUPDATESCENARIO = "newWindowAddLink";

        /// <summary>
        /// Names given by InitialiseWindowScenario to the two scene controls and to the basic
        /// control's row container.
        /// </summary>
        const string NAMEUCSCENEBASIC = "ListBasicOutput";
        const string NAMEUCSCENEBASICROWSCONTAINER = "RowsContainerScene";
        const string NAMEUCSCENEADVANCED = "ListAdvancedOutput";

        /// <summary>
        /// Every command radio button shares this GroupName, so checking one trigger source
        /// unchecks the others in the add, copy and update windows.
        /// </summary>
        const string GROUPNAMERADIOBOXCOMMAND = "GNPeripheral";
        const string NAMEBTNCOPYSCENARIO = "BT_Copy";

        /// <summary>
        /// One row control per scenario, in the same order as room.scenarios. LoadList rebuilds it,
        /// and the delete-all worker uses its count to bound the scenario indexes it frees.
        /// </summary>
        ObservableCollection<UC_ItemsListCheckBox> collection;

        /// <summary>
        /// The add, copy or update dialog currently being built. InitialiseWindowScenario replaces
        /// it on each open, and the helper methods that follow act on this latest instance.
        /// </summary>
        public WD_AddScenario windowAddScenario;

        /// <summary>
        /// The list control shown for this step. Its CollectionSource holds the rows, and its
        /// CurrentPage is saved before actions and restored by LoadList.
        /// </summary>
        public UC_ListGeneric uc_ScenarioListGeneric;

        /// <summary>
        /// Ergonomics selections passed to GetErgonomie and used by UpdateScenarioClick to choose
        /// the positioning ergonomics. The handlers read it through
        /// MainWindow.listRoomController.menu.stepsForARoom.scenarios, not through this object.
        /// </summary>
        public List<string> listErgoSelected = new List<string>();

        /// <summary>
        /// Confirmation box for single and full deletion. It is kept in a field so that
        /// BT_NoOrRetry_Click can close whichever box was opened last.
        /// </summary>
        private WD_Message windowsMessage;
        /// <summary>
        /// Wait box opened just before the delete worker starts. bwDelete_RunWorkerCompleted closes
        /// it.
        /// </summary>
        private WD_WindowWaiting windowWait;
        /// <summary>
        /// Page of the scenario list. Each action handler saves it before it changes or reloads the
        /// list, and LoadList reapplies it.
        /// </summary>
        private int _currentScenariiPage;
        // Background worker in charge of deleting scenarios in a new task (other than the UI)
        BackgroundWorker bwDelete = new BackgroundWorker();

        public List<AProject.ScenarioOutput> listOuputCheck;

        /// <summary>
        /// Header-tab selections that the copy and update handlers pass to GetErgonomie together
        /// with listErgoSelected.
        /// </summary>
        public List<string> listOutputHearderTabCheck;

        /// <summary>
        /// UpdateScenarioClick empties this list and listSceneToDelete each time it opens an update
        /// window.
        /// </summary>
        public List<AProject.Output> listScenerioOutputToDelete = new List<AProject.Output>();

        public List<AProject.ScenarioScene> listSceneCheck;

        public List<AProject.ScenarioScene> listSceneToDelete = new List<AProject.ScenarioScene>();

        /// <summary>
        /// Builds the list control, fills it once and wires the list's buttons. Menu returns to the
        /// room menu, previous goes to the wiring step, next goes to supervision, delete removes
        /// all scenarios, and add opens an empty scenario window. The add and scan boxes are
        /// hidden. The delete worker's handlers are attached here only once, so each later
        /// RunWorkerAsync call reuses them.
        /// </summary>
        public Scenarios()
        {
            collection = new ObservableCollection<UC_ItemsListCheckBox>();
            // The rows area is 255 units shorter than MainWindow.heightListView; for example, 755
            // gives 500.
            uc_ScenarioListGeneric = new UC_ListGeneric { IsOnLoad = true, RowsContainer = { Height = MainWindow.heightListView - 255 } };
            // LoadList restores the page through
            // MainWindow.listRoomController.menu.stepsForARoom.scenarios and skips that step when
            // the path is null. This first fill therefore works even before that path is set.
            LoadList();
            uc_ScenarioListGeneric.BT_Menu.Click += BT_OK_Click;
            uc_ScenarioListGeneric.BO_Add.Visibility = Visibility.Hidden;
            uc_ScenarioListGeneric.BO_Scan.Visibility = Visibility.Hidden;
            uc_ScenarioListGeneric.BT_Previous.Click += BT_Back_Click;
            uc_ScenarioListGeneric.BT_Next.Click += BT_Finish_Click;
            uc_ScenarioListGeneric.LA_LibBtnMenu.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelMenu;
            uc_ScenarioListGeneric.LA_LibBtnPrevious.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelStep3;
            uc_ScenarioListGeneric.LA_LibBtnNext.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelStep5;

            uc_ScenarioListGeneric.BT_Delete.Visibility = Visibility.Visible;
            uc_ScenarioListGeneric.BT_Delete.Click += BT_Delete_Click;
            uc_ScenarioListGeneric.LA_LibBtnDelete.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelDelete;
            uc_ScenarioListGeneric.BT_AddPeriphOrScenario.Visibility = Visibility.Visible;
            uc_ScenarioListGeneric.BT_AddPeriphOrScenario.Click += BT_AddScenario_Click;
            uc_ScenarioListGeneric.LA_LibAddPeriphOrScenario.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelAddScenario;

            // DoWork runs on a thread-pool thread. RunWorkerCompleted is raised back on the thread
            // that started the worker when that thread has a synchronization context, as the WPF
            // UI thread does, and that is where the wait box is closed.
            bwDelete.DoWork += bwDelete_DoWork;
            bwDelete.RunWorkerCompleted += bwDelete_RunWorkerCompleted;
        }

        /// <summary>
        /// Loads the list of Scenarios according to the respective collection
        /// </summary>
        public void LoadList()
        {
            // Any exception while building rows is reported through App.managedError at normal
            // priority, and the list keeps the rows added up to that point.
            try
            {
                // Row position, given to each row as Index. The row passes it back to the copy,
                // view, update and delete handlers, so it must equal the scenario's position in
                // room.scenarios.
                int indexRectangles = 0;
                // Clearing first lets this method run again after a delete or an edit: the rows
                // are rebuilt from room.scenarios rather than patched.
                uc_ScenarioListGeneric.CollectionSource.Clear();
                uc_ScenarioListGeneric.IsOnLoad = true;
                collection = new ObservableCollection<UC.ItemsList.ItemsListCheckBox.UC_ItemsListCheckBox>();

                // With no scenarios the loop body never runs, the list stays empty and the saved
                // page is not reapplied.
                foreach (AProject.Scenario scenario in MainWindow.listRoomController.room.scenarios)
                {
                    itemCkeckBoxRc = new UC_ItemsListCheckBox();
                    itemCkeckBoxRc.Info = scenario.name;
                    itemCkeckBoxRc.WidthInfo = 250;
                    itemCkeckBoxRc.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Stretch;
                    itemCkeckBoxRc.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                    itemCkeckBoxRc.Index = indexRectangles;

                    // Each row's buttons call back with the row's Index as an extra argument.
                    // Update goes to UpdateScenarioClick, delete to DeleteOneClick, the parameter
                    // button to VisualisationScenarioClick and copy to CopyClick.
                    itemCkeckBoxRc.UpdateCommandButton += UpdateScenarioClick;
                    itemCkeckBoxRc.UpdateToolTip = MainWindow.translatorManager.translatorManagerToolTip.updateScenarioStep4;

                    itemCkeckBoxRc.DeleteCommandButton += DeleteOneClick;
                    itemCkeckBoxRc.DeleteToolTip = MainWindow.translatorManager.translatorManagerToolTip.deleteScenarioStep4;

                    itemCkeckBoxRc.ParamVisibility = Visibility.Visible;
                    // The parameter button is made visible and shows the visualize image, so this
                    // row button opens the read-only view.
                    itemCkeckBoxRc.IM_Param.Source = images.ReturnBuildingImages("Btn/visualize.png", itemCkeckBoxRc.IM_Param.Source);
                    itemCkeckBoxRc.ParamCommandButton += VisualisationScenarioClick;
                    itemCkeckBoxRc.ParamToolTip = MainWindow.translatorManager.translatorManagerToolTip.viewScenarioStep4;

                    // Copy button
                    itemCkeckBoxRc.CopyVisibility = Visibility.Visible;
                    itemCkeckBoxRc.CopyCommandButton += CopyClick;
                    itemCkeckBoxRc.CopyToolTip = MainWindow.translatorManager.translatorManagerToolTip.duplicateScenarioStep4;

                    // The row goes into both the local collection and the list control, so both
                    // hold the same rows in the same order.
                    collection.Add(itemCkeckBoxRc);
                    uc_ScenarioListGeneric.CollectionSource.Add(itemCkeckBoxRc);

                    indexRectangles++;

                    // The saved page is reapplied after each row is added, through the global path
                    // to the scenario step, and only when that path and its list control are set.
                    if (MainWindow.listRoomController.menu.stepsForARoom != null && MainWindow.listRoomController.menu.stepsForARoom.scenarios.uc_ScenarioListGeneric !=null)
                    {
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.uc_ScenarioListGeneric.CurrentPage = _currentScenariiPage;
                    }
                }
            }
            catch (Exception ex)
            {
                // Reporting
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        #region Copy Scenario

        /// <summary>
        /// Creates a copy of a given scenario object specified by the integer index.
        /// A window pops up to allow name copies. Parameters that need to be saved from the original scenario are identified in copying process
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="indexScenario"></param>
        private void CopyClick(object sender, RoutedEventArgs e, int indexScenario)
        {
        
            // The scenario at indexScenario gets its stored ids and those of its outputs, scenes
            // and selected input instances set to 0. The add window is then opened prefilled with
            // its name plus the translated copy suffix, its outputs and its scenes. A failure at
            // any step is reported at low priority.
            try
            {
                // The page is saved before the window opens, so a later LoadList returns to the
                // same page of rows.
                _currentScenariiPage = MainWindow.listRoomController.menu.stepsForARoom.scenarios.uc_ScenarioListGeneric.CurrentPage;

                // sender must be a Button. Any other sender throws an InvalidCastException, which
                // the catch reports.
                Button button = (Button)sender;
            
                int index = indexScenario;
      
                // indexScenario is the row Index set in LoadList, so it indexes room.scenarios
                // directly. An index past the end throws ArgumentOutOfRangeException and ends in
                // the catch.
                Scenario originalScenario = MainWindow.listRoomController.room.scenarios[index];

                // create a copy of the original scenario
                // remove Ids so that it resets as 0, otherwise it overwrites the original
                originalScenario.scenarioId = 0;
                // Each collection is replaced by a new List built from its current items. The
                // index writes below therefore go into these new lists and not into the lists the
                // scenario held before.
                originalScenario.scenarioOutputs = new List<ScenarioOutput>(originalScenario.scenarioOutputs);
                originalScenario.scenarioScenes = new List<ScenarioScene>(originalScenario.scenarioScenes);
                originalScenario.selectedInputInstance = new List<InputInstanceSelected>(originalScenario.selectedInputInstance);
                // Each element is read, its id set to 0, and written back to the same slot.
                // Writing it back keeps the change even when the element type is a value type.
                for (int i=0; i< originalScenario.scenarioOutputs.Count; i++)
                {
                    ScenarioOutput tmpOp = new ScenarioOutput();
                    tmpOp = originalScenario.scenarioOutputs[i];
                    tmpOp.output.outputId = 0;
                    originalScenario.scenarioOutputs[i] = tmpOp;
                }
                for(int a =0; a<originalScenario.scenarioScenes.Count; a++)
                {
                    ScenarioScene tmpScene = new ScenarioScene();
                    tmpScene = originalScenario.scenarioScenes[a];
                    tmpScene.sceneId = 0;
                    originalScenario.scenarioScenes[a] = tmpScene;
                }

                // Selected input instances follow the same pattern: each inputInstanceSelectedId
                // is set to 0 and the element is stored back at index a.
                for(int a=0; a<originalScenario.selectedInputInstance.Count; a++)
                {
                    InputInstanceSelected tmpSel = new InputInstanceSelected();
                    tmpSel = originalScenario.selectedInputInstance[a];
                    tmpSel.inputInstanceSelectedId = 0;
                    originalScenario.selectedInputInstance[a] = tmpSel;
                }

                // duplicate window
                InitialiseWindowScenario(MainWindow.translatorManager.translatorManagerTitle.windowAddScenarioLabelTitle);

                // A fresh Data object becomes the window's DataContext, so the name, the original
                // name followed by the translated copy word, reaches the window through binding.
                windowAddScenario.data = new Data();
                windowAddScenario.data.TheNameScenario = originalScenario.name + MainWindow.translatorManager.translatorManagerVariables.copy; 
                windowAddScenario.data.TheLocation = new UC_ListBoxLocationScenario();

                windowAddScenario.DataContext = windowAddScenario.data;

                // This call must come after InitialiseWindowScenario, because it adds radio
                // buttons to the new window and filter entries to the new scene controls.
                InitialiseListBoxPeripheral();
                windowAddScenario.LA_LibBtnAddClose.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelAddClose;
                
                // load current outputs into right tab
                if (originalScenario.scenarioOutputs.Count != 0)
                {
                    // The tab follows the copied content: Basic when there are outputs, otherwise
                    // Advanced when there are scenes, and with neither the selection is left as it
                    // is. EndInitialiseWindow has not yet attached TC_Scene_SelectionChanged, so
                    // this change does not run it.
                    windowAddScenario.TI_Basic.IsSelected = true;
                }
                else if (originalScenario.scenarioScenes.Count != 0)
                {
                    windowAddScenario.TI_Advanced.IsSelected = true;
                }

                // The basic editor receives only the outputs and the advanced editor only the
                // scenes, each with an empty list for the other kind. Both start on the translated
                // all filter.
                ucSceneBasic.LoadList(MainWindow.translatorManager.translatorManagerVariables.all, ucSceneBasic, windowAddScenario, originalScenario.scenarioOutputs,new List<ScenarioScene>());
                ucSceneAdvanced.LoadList(MainWindow.translatorManager.translatorManagerVariables.all, ucSceneAdvanced, windowAddScenario, new List<ScenarioOutput>(), originalScenario.scenarioScenes);

                // GetErgonomie receives the window's current reference, the scenario's trigger
                // index and the step's two selection lists, read through the global path.
                windowAddScenario.GetErgonomie(windowAddScenario.reference, originalScenario.indexPeripheral, MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOutputHearderTabCheck, MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected);


               
                EndInitialiseWindow();

                // EndInitialiseWindow has already attached CB_Typology_SelectionChanged, so this
                // assignment runs that handler whenever it changes the selected index.
                windowAddScenario.CB_Typology.SelectedIndex = 0;


            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }// Copy
        #endregion


        /// <summary>
        /// Initialises processes details for adding or copying a scenario
        /// </summary>
        /// <param name="nameWindow"> add or copy scenario window</param>
        private void InitialiseWindowScenario(string nameWindow)
        {
            // Every call creates a new window and two new scene controls, and overwrites the
            // references held in windowAddScenario, ucSceneBasic and ucSceneAdvanced.
            try
            {
                // The window starts in save-only form: the add-and-continue button and its border
                // are collapsed, and the close button is labelled Save. BT_AddScenario_Click shows
                // the continue button again, and the add and copy paths relabel the close button
                // afterwards.
                windowAddScenario = new WD_AddScenario
                {
                    LA_Title = { Content = nameWindow },
                    BT_AddContinue = { Visibility = Visibility.Collapsed },
                    BO_AddContinue = { Visibility = Visibility.Collapsed },
                    BT_AddClose = { Visibility = Visibility.Visible },
                    LA_LibBtnAddClose = { Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelSave },
                };

                // The window's own BT_Save_Click handles saving; this class only wires the button.
                windowAddScenario.BT_AddClose.Click += windowAddScenario.BT_Save_Click;

                // Two separate instances are required because each one becomes the content of a
                // different tab in EndInitialiseWindow.
                ucSceneBasic = new UC_Scene();
                ucSceneAdvanced = new UC_Scene();

                ucSceneBasic.Name = NAMEUCSCENEBASIC;
                ucSceneBasic.RowsContainer.Name = NAMEUCSCENEBASICROWSCONTAINER;

                ucSceneBasic.isLoaded = true;
                ucSceneBasic.pagingPressed = 1; // do what it need to do only at the first click
                // The translated all entry is the first filter item. It is selected before the
                // handler is attached, so the initial selection does not run
                // CB_Filter_SelectionChanged. Peripheral names are appended later by
                // InitialiseListBoxPeripheral or UpdateScenarioClick.
                ucSceneBasic.CB_Filter.Items.Add(MainWindow.translatorManager.translatorManagerVariables.all);
                ucSceneBasic.CB_Filter.SelectedIndex = 0;
                ucSceneBasic.CB_Filter.SelectionChanged += ucSceneBasic.CB_Filter_SelectionChanged;

                ucSceneAdvanced.isLoaded = true;
                ucSceneAdvanced.Name = NAMEUCSCENEADVANCED;

                ucSceneAdvanced.pagingPressed = 1; // do what it need to do only at the first click
                ucSceneAdvanced.CB_Filter.Items.Add(MainWindow.translatorManager.translatorManagerVariables.all);
                ucSceneAdvanced.CB_Filter.SelectedIndex = 0;
                ucSceneAdvanced.CB_Filter.SelectionChanged += ucSceneAdvanced.CB_Filter_SelectionChanged;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }// initialise scenario

        /// <summary>
        /// Gets all input peripherals into new UC_RadioBoxCommand and creates a list for command devices to add into
        /// Windows - Add and Update.
        /// The other peripherals are added to the filters
        /// </summary>
        private void InitialiseListBoxPeripheral()
        {
            // Splits peripherals by the rule below. A command source is an input, meaning In, or
            // InOut but not InputAlimented, that is neither UserInterface nor ReferenceFolder.
            // Command sources become radio buttons in the window's command list. All other
            // peripherals are added to both scene filters unless they are ActuatorThermostat.
            // Active special sources are then appended after the peripherals.
            try
            {
                foreach (Peripheral p in MainWindow.listRoomController.room.peripherals)
                {
                    // A peripheral of type InputAlimented with InOut direction fails this test and
                    // is treated like an output, so it ends up in the filters.
                    if (p.InputOrOutput == TypeInOut.In || (p.InputOrOutput == TypeInOut.InOut && p.type != PeripheralType.InputAlimented))
                    {
                        if (p.type != PeripheralType.UserInterface && p.type != PeripheralType.ReferenceFolder)
                        {
                            UC_RadioBoxCommand newItem = new UC_RadioBoxCommand();
                            newItem.RB_Command.GroupName = GROUPNAMERADIOBOXCOMMAND;
                            newItem.RB_Command.Content = p.info;

                            newItem.RB_Command.Checked += windowAddScenario.RB_Command_Checked;
                            windowAddScenario.LB_ListCommand.Items.Add(newItem);
                            // Only the first radio button added is checked, so a new window opens
                            // with the first command peripheral selected. If no peripheral
                            // qualifies, nothing is checked, because this method never checks the
                            // special sources below.
                            if (windowAddScenario.LB_ListCommand.Items.Count == 1)
                            {
                                newItem.RB_Command.IsChecked = true;
                            }
                            // continue keeps a command source out of the scene filters.
                            continue;
                        }
                    }

                    // Reached by outputs and by inputs excluded above. Both filters receive the
                    // same label, so their item lists stay aligned.
                    if (p.type != PeripheralType.ActuatorThermostat)
                    {
                        ucSceneBasic.CB_Filter.Items.Add(p.info);
                        ucSceneAdvanced.CB_Filter.Items.Add(p.info);
                    }
                }

                // The special sources are added in a fixed order: virtual keycard, scheduler, PMS,
                // external scenario. Their translated names are the labels, and elsewhere in this
                // class the same sources are coded as indexPeripheral -1 to -4.
                if (MainWindow.listRoomController.room.VirtualKeycard.isActive)
                {
                    UC_RadioBoxCommand newItem = new UC_RadioBoxCommand();
                    newItem.RB_Command.GroupName = GROUPNAMERADIOBOXCOMMAND;
                    newItem.RB_Command.Content = MainWindow.translatorManager.translatorManagerVariables.virtualKeycard.name;

                    newItem.RB_Command.Checked += windowAddScenario.RB_Command_Checked;
                    windowAddScenario.LB_ListCommand.Items.Add(newItem);
                }

                // One scheduler entry stands for all schedulers and appears when at least one of
                // them is active.
                if (MainWindow.listRoomController.room.schedulers.Exists(scheduler => scheduler.isActive))
                {
                    UC_RadioBoxCommand newItem = new UC_RadioBoxCommand();
                    newItem.RB_Command.GroupName = GROUPNAMERADIOBOXCOMMAND;
                    newItem.RB_Command.Content = MainWindow.translatorManager.translatorManagerVariables.scheduler.name;

                    newItem.RB_Command.Checked += windowAddScenario.RB_Command_Checked;
                    windowAddScenario.LB_ListCommand.Items.Add(newItem);
                }

                if (MainWindow.listRoomController.room.pms.isActive)
                {
                    UC_RadioBoxCommand newItem = new UC_RadioBoxCommand();
                    newItem.RB_Command.GroupName = GROUPNAMERADIOBOXCOMMAND;
                    newItem.RB_Command.Content = MainWindow.translatorManager.translatorManagerVariables.pms.name;

                    newItem.RB_Command.Checked += windowAddScenario.RB_Command_Checked;
                    windowAddScenario.LB_ListCommand.Items.Add(newItem);
                }

                if (MainWindow.listRoomController.room.externalScenario.isActive)
                {
                    UC_RadioBoxCommand newItem = new UC_RadioBoxCommand();
                    newItem.RB_Command.GroupName = GROUPNAMERADIOBOXCOMMAND;
                    newItem.RB_Command.Content = MainWindow.translatorManager.translatorManagerVariables.externalScenario.name;

                    newItem.RB_Command.Checked += windowAddScenario.RB_Command_Checked;
                    windowAddScenario.LB_ListCommand.Items.Add(newItem);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }// init peripheral device

        /// <summary>
        /// End initialising window by setting tab selections for basic and advanced tabs
        /// Shows window if all goes well
        /// </summary>
        private void EndInitialiseWindow()
        {
            // Must be the last step in building a window. The scene controls go into their tabs,
            // then the tab and typology handlers are attached, then the window opens. Tab or
            // typology changes that callers make before this call do not reach those handlers;
            // changes made after it do.
            try
            {
                windowAddScenario.TI_Basic.Content = ucSceneBasic;
                windowAddScenario.TI_Advanced.Content = ucSceneAdvanced;

                // The handlers are attached on every call, but each call works on a window created
                // by InitialiseWindowScenario, so each window gets them once.
                windowAddScenario.TC_Scene.SelectionChanged += windowAddScenario.TC_Scene_SelectionChanged;
                windowAddScenario.CB_Typology.SelectionChanged += windowAddScenario.CB_Typology_SelectionChanged;

                windowAddScenario.OpenWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }// end initialisation of window

        #region OK BUTTON

        /// <summary>
        /// Takes user back to the room menu
        /// - Sets current step to menu
        /// - Resets menu user control to first page
        /// - Changes wizard UI page 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BT_OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Sets the wizard step to the menu, rebuilds the room menu and shows it in the
                // controller's tab item. Unlike the previous and next buttons, it does not call
                // validationConfig first.
                MainWindow.curentStep = StepsInProject.menu;
                // TheMenu returns a new room menu control, which replaces the scenario list as the
                // tab item's content.
                UC_MenuRoom menu = MainWindow.listRoomController.menu.TheMenu();
                MainWindow.listRoomController.TI_Item.Content = menu;

                // Page initialisation
                MainWindow.listRoomController.menu.userControlIdRoom.creat1 = 1;
                MainWindow.listRoomController.menu.userControlIdRoom.creat2 = 1;
                MainWindow.listRoomController.menu.userControlIdRoom.creat3 = 1;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        /// <summary>
        ///  Takes the user back to the previous step wiring stage (step 3)
        ///  validates the configuration and initialises page. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BT_Back_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The configuration is validated before switching to the wiring step. If
                // validation throws, the step does not change and the page counters are not reset.
                MainWindow.listRoomController.menu.stepsForARoom.validationConfig();
                MainWindow.listRoomController.menu.stepsForARoom.wiringSelected();

                // Page initialisation
                MainWindow.listRoomController.menu.userControlIdRoom.creat1 = 1;
                MainWindow.listRoomController.menu.userControlIdRoom.creat2 = 1;
                MainWindow.listRoomController.menu.userControlIdRoom.creat3 = 1;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Takes user to next step in wizard (step 5)
        /// - Validates the configuration
        /// - Initialises page of supervision 
        /// - Changes wizard UI to supervision
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BT_Finish_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same order as the back button: validate, switch, here to supervision, then reset
                // the three page counters.
                MainWindow.listRoomController.menu.stepsForARoom.validationConfig();
                MainWindow.listRoomController.menu.stepsForARoom.SupervisionSelected();


                // which page initialisation
                MainWindow.listRoomController.menu.userControlIdRoom.creat1 = 1;
                MainWindow.listRoomController.menu.userControlIdRoom.creat2 = 1;
                MainWindow.listRoomController.menu.userControlIdRoom.creat3 = 1;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Opens view/visualisation scenario window and all its details, including:
        /// - Location (building position in terms of peripheral)
        /// - building & update
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="indexScenario"></param>
        private void VisualisationScenarioClick(object sender, RoutedEventArgs e, int indexScenario)
        {

            try
            {
                // Builds a read-only view of one scenario: name, ergonomics, trigger source,
                // position, and one row per output and per scene. Each click creates a new view
                // window.
                _currentScenariiPage = MainWindow.listRoomController.menu.stepsForARoom.scenarios.uc_ScenarioListGeneric.CurrentPage;

                int index = indexScenario;

                WD_VisualizationScenario windowVisualisationScenario = new WD_VisualizationScenario();
                windowVisualisationScenario.IndexScenario = index;
                // The window name carries the scenario index, so views opened for different
                // scenarios have different names.
                windowVisualisationScenario.Name = NAMEWINDOWVISUALISATIONSCENARIO + index.ToString();
                AProject.Scenario scenario = MainWindow.listRoomController.room.scenarios[index];
                windowVisualisationScenario.TB_Name.Text = scenario.name;

                windowVisualisationScenario.TB_ergonomie.Text = scenario.ergonomics;
                string sceneName = "";

                // indexPeripheral uses -1 to -4 for the virtual keycard, scheduler, PMS and
                // external scenario. Any other value indexes room.peripherals, and that
                // peripheral's info becomes the label. A negative value outside -1 to -4 throws
                // and is reported by the catch.
                if (scenario.indexPeripheral == -1)
                {
                    sceneName = MainWindow.translatorManager.translatorManagerVariables.virtualKeycard.name;
                }
                else if (scenario.indexPeripheral == -2)
                {
                    sceneName = MainWindow.translatorManager.translatorManagerVariables.scheduler.name;
                }
                else if (scenario.indexPeripheral == -3)
                {
                    sceneName = MainWindow.translatorManager.translatorManagerVariables.pms.name;
                }
                else if (scenario.indexPeripheral == -4)
                {
                    sceneName = MainWindow.translatorManager.translatorManagerVariables.externalScenario.name;
                }
                else
                {
                    sceneName = MainWindow.listRoomController.room.peripherals[scenario.indexPeripheral].info;
                }

                // buildingPosition receives the trigger index, its label, the ergonomics and the
                // stored selectedPosition.
                windowVisualisationScenario.buildingPosition(scenario.indexPeripheral, sceneName, scenario.ergonomics, scenario.selectedPosition);
                windowVisualisationScenario.TB_Command.Text = sceneName;
                windowVisualisationScenario.BT_Update.Name = NAMEBTNUPDATESCENARIO + index.ToString();
                windowVisualisationScenario.LA_LibBtnUpdate.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelUpdateScenario;

                // The view window's own methods handle the update and close buttons. The update
                // button's name carries the scenario index, for example BT_UpdateScenario3 for
                // index 3.
                windowVisualisationScenario.BT_Update.Click += windowVisualisationScenario.BT_Update_Click;
                windowVisualisationScenario.BT_Cancel.Name = NAMEBTNCLOSE;
                windowVisualisationScenario.LA_LibBtnCancel.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelClose;
                windowVisualisationScenario.BT_Cancel.Click += windowVisualisationScenario.BT_Close_Click;


                // Each output row is a horizontal panel of two text blocks: the output name in
                // bold, then the info of the peripheral found through output.indexPeripheral,
                // followed by a comma.
                if (scenario.scenarioOutputs.Count != 0)
                {
                    foreach (ScenarioOutput p in scenario.scenarioOutputs)
                    {
                        ScenarioOutput item = p;

                        StackPanel stackPanelTmp = new StackPanel();
                        stackPanelTmp.Orientation = Orientation.Horizontal;

                        TextBlock textBlockTmp = new TextBlock();
                        // The styleTextBlock resource is looked up from the view window. If it is
                        // missing, FindResource throws and the window is not opened.
                        textBlockTmp.Style = (Style)windowVisualisationScenario.FindResource("styleTextBlock");
                        textBlockTmp.FontWeight = FontWeights.Bold;
                        textBlockTmp.Margin = new Thickness(20, 0, 0, 0);
                        textBlockTmp.Text = item.output.name + " ";
                        stackPanelTmp.Children.Add(textBlockTmp);

                        textBlockTmp = new TextBlock();
                        textBlockTmp.Margin = new Thickness(20, 0, 0, 0);
                        textBlockTmp.Style = (Style)windowVisualisationScenario.FindResource("styleTextBlock");
                        textBlockTmp.Text = MainWindow.listRoomController.room.peripherals[item.output.indexPeripheral].info + ", ";
                        stackPanelTmp.Children.Add(textBlockTmp);

                        windowVisualisationScenario.SP_Scene.Children.Add(stackPanelTmp);
                    }
                }

                if (scenario.scenarioScenes.Count != 0)
                {
                    // Each scene row has three blocks: a bold name, the peripheral's info, and the
                    // state and setting priority in brackets. For example, a scene with state S
                    // and priority P reads " (S ; P), ".
                    foreach (ScenarioScene p in scenario.scenarioScenes)
                    {
                        ScenarioScene item1 = p;

                        StackPanel stackPanelTmp = new StackPanel();
                        stackPanelTmp.Orientation = Orientation.Horizontal;

                        TextBlock textBlockTmp = new TextBlock();
                        textBlockTmp.FontWeight = FontWeights.Bold;
                        textBlockTmp.Margin = new Thickness(20, 0, 0, 0);
                        textBlockTmp.Style = (Style)windowVisualisationScenario.FindResource("styleTextBlock");

                        // The scene's indexPeripheral is used directly as a peripheral index, with
                        // no -1 to -4 codes, so a negative value throws into the catch.
                        Peripheral periph = MainWindow.listRoomController.room.peripherals[item1.indexPeripheral];
                        // The source of the name depends on the peripheral: a MECHANICAL medium
                        // reads listPositionInRc, otherwise listOutput when it has items,
                        // otherwise listinput. In every case indexOutputChoise picks the entry,
                        // and an index past the end throws into the catch.
                        if (periph.media.ToString() == "MECHANICAL")
                        {
                            textBlockTmp.Text = MainWindow.listRoomController.room.peripherals[item1.indexPeripheral].listPositionInRc[item1.indexOutputChoise].name + " ";
                        }

                        else if (MainWindow.listRoomController.room.peripherals[item1.indexPeripheral].listOutput.Any())
                        {
                            textBlockTmp.Text = MainWindow.listRoomController.room.peripherals[item1.indexPeripheral].listOutput[item1.indexOutputChoise].name + " ";
                        }
                        else
                        {
                            textBlockTmp.Text = MainWindow.listRoomController.room.peripherals[item1.indexPeripheral].listinput[item1.indexOutputChoise].name + " ";
                        }

                        stackPanelTmp.Children.Add(textBlockTmp);

                        textBlockTmp = new TextBlock();
                        textBlockTmp.Margin = new Thickness(20, 0, 0, 0);
                        textBlockTmp.Style = (Style)windowVisualisationScenario.FindResource("styleTextBlock");
                        textBlockTmp.Text = MainWindow.listRoomController.room.peripherals[item1.indexPeripheral].info;
                        stackPanelTmp.Children.Add(textBlockTmp);

                        textBlockTmp = new TextBlock();
                        textBlockTmp.Margin = new Thickness(20, 0, 0, 0);
                        textBlockTmp.Style = (Style)windowVisualisationScenario.FindResource("styleTextBlock");
                        textBlockTmp.FontWeight = FontWeights.Bold;
                        // State and priority are joined by string concatenation, so each appears
                        // as its ToString text.
                        textBlockTmp.Text = " (" + item1.state + " ; " + item1.setting.priority + "), ";
                        stackPanelTmp.Children.Add(textBlockTmp);

                        windowVisualisationScenario.SP_Scene.Children.Add(stackPanelTmp);
                    }
                }

                windowVisualisationScenario.OpenWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }// view/visualisation of a scenario window


        /// <summary>
        ///initialises a window for adding scenario details 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BT_AddScenario_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens an empty scenario window: blank name and typology, a new location item,
                // and both scene editors empty. The add-and-continue button is shown and wired in
                // addition to the add-and-close button.
                _currentScenariiPage = MainWindow.listRoomController.menu.stepsForARoom.scenarios.uc_ScenarioListGeneric.CurrentPage;

                InitialiseWindowScenario(MainWindow.translatorManager.translatorManagerTitle.windowAddScenarioLabelTitle);

                // Data is replaced before InitialiseListBoxPeripheral runs, so any binding to the
                // window's DataContext starts from these empty values.
                windowAddScenario.data = new Data();
                windowAddScenario.data.TheNameScenario = "";
                windowAddScenario.data.TheTypology = "";
                windowAddScenario.data.TheLocation = new UC_ListBoxLocationScenario();

                windowAddScenario.DataContext = windowAddScenario.data;
                InitialiseListBoxPeripheral();

                // The continue button and its border are collapsed by InitialiseWindowScenario and
                // are made visible again only on this add path.
                windowAddScenario.BO_AddContinue.Visibility = Visibility.Visible;
                windowAddScenario.BT_AddContinue.Visibility = Visibility.Visible;
                windowAddScenario.LA_LibBtnAddContinue.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelAddContinue;
                windowAddScenario.BT_AddContinue.Click += windowAddScenario.BT_AddContinue_Click;

                windowAddScenario.LA_LibBtnAddClose.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelAddClose;

                // Both editors get empty output and scene lists, so the new scenario starts with
                // no content in either tab.
                ucSceneBasic.LoadList(MainWindow.translatorManager.translatorManagerVariables.all, ucSceneBasic, windowAddScenario, new List<ScenarioOutput>(),new List<ScenarioScene>());
                ucSceneAdvanced.LoadList(MainWindow.translatorManager.translatorManagerVariables.all, ucSceneAdvanced, windowAddScenario, new List<ScenarioOutput>(), new List<ScenarioScene>());

                EndInitialiseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Asks for confirmation before deleting one scenario. The row index is stored in the Yes
        /// button's Tag, because BT_YesOne_Click receives only the button and reads the index back
        /// from it.
        /// </summary>
        private void DeleteOneClick(object sender, RoutedEventArgs e, int indexScenario)
        {
            try
            {
                _currentScenariiPage = MainWindow.listRoomController.menu.stepsForARoom.scenarios.uc_ScenarioListGeneric.CurrentPage;

                Button button = (Button)sender;

                windowsMessage = new WD_Message();
                windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.messageBoxDeleteTitleScenario;
                windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageBoxDeleteScenario;
                windowsMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                windowsMessage.LA_LibBtnCloseOrIgnoreOrYes.Content = MainWindow.translatorManager.translatorManagerLabels.yes;
                // Tag holds the boxed int; BT_YesOne_Click turns it back into an int by parsing
                // its string form.
                windowsMessage.BT_CloseOrIgnoreOrYes.Tag = indexScenario;
                windowsMessage.BT_CloseOrIgnoreOrYes.Click += BT_YesOne_Click;

                windowsMessage.BO_NoOrRetry.Visibility = Visibility.Visible;
                windowsMessage.LA_NoOrRetry.Content = MainWindow.translatorManager.translatorManagerLabels.no;
                // No only closes the box; nothing is deleted.
                windowsMessage.BT_NoOrRetry.Click += BT_NoOrRetry_Click;
                
                windowsMessage.OpenWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Closes the confirmation box that was opened last by either delete handler, because both
        /// store it in windowsMessage.
        /// </summary>
        private void BT_NoOrRetry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                windowsMessage.CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Runs the deletion away from the UI thread. The argument is a list whose first item
        /// selects the mode: true deletes every scenario, false deletes the scenario whose index is
        /// the second item. The room's scenarios are removed from memory and from the database, and
        /// supervision entries named after a deleted scenario are removed.
        /// </summary>
        private void bwDelete_DoWork(object sender, DoWorkEventArgs e)
        {
            Boolean correctExecution = false;

            try
            {
                // Récupèration des paramètres
                List<object> aList = e.Argument as List<object>;
                // aList[0] as bool -> true = delete all false = delete the one selected
            
                // delete all 
                if ((Boolean)aList[0])
                {
                    // Removing in scenario Context
                    List<int> indexRemove = new List<int>();
                    // The first pass frees instance occupancy for every row while all scenarios
                    // are still in room.scenarios, because ChangeToNotOccupiedInstanceIfDeleteLink
                    // reads the scenario by index. collection has one row per scenario as built by
                    // LoadList, so its count bounds the indexes.
                    for (int i = 0 ; i < collection.Count ; i++)                    
                    {
                        ChangeToNotOccupiedInstanceIfDeleteLink(i);
                        indexRemove.Add(i);
                    }
                    // Removal runs from the last index down, so removing an item never shifts the
                    // ones still to be removed; with three scenarios it removes 2, then 1, then 0.
                    // indexRemove[i] equals i here, so the supervision lookup and the removal hit
                    // the same scenario.
                    for (int i = indexRemove.Count - 1 ; i >= 0 ; i--)
                    {
                        MainWindow.listRoomController.supervision.DeleteSupervisionIfDeletePeriphOrScenario(MainWindow.listRoomController.room.scenarios[i].name);
                        MainWindow.listRoomController.room.scenarios.RemoveAt(indexRemove[i]);

                    }
                    // delete all scenario from database
                    DataAccessTool.DeleteScenarios(MainWindow.listRoomController.room.ElementId);
                    // The database rows for the whole room are deleted by ElementId, then the
                    // in-memory list is emptied.
                    MainWindow.listRoomController.room.scenarios.Clear();
                }
                else
                {
                    // delete one scenario
                    int i = (int)aList[1];
                    // delete scenario from database
                    DataAccessTool.DeleteScenario(MainWindow.listRoomController.room.scenarios[i].scenarioId);
                    // Order matters for a single delete. The database row is deleted by scenarioId
                    // first. Then the instance flags are freed and the supervision entry is
                    // removed while the scenario is still at index i. Only then is it removed from
                    // the list.
                    ChangeToNotOccupiedInstanceIfDeleteLink(i);
                    //supervision
                   
                    MainWindow.listRoomController.supervision.DeleteSupervisionIfDeletePeriphOrScenario(MainWindow.listRoomController.room.scenarios[i].name);
                    MainWindow.listRoomController.room.scenarios.RemoveAt(i);

                }

                // Set only when the chosen branch finishes without throwing.
                correctExecution = true;

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

            // False when an exception was caught. bwDelete_RunWorkerCompleted closes the wait
            // window and reloads the list either way.
            e.Result = correctExecution;
        }

        /// <summary>
        /// Refreshes the step and the list when the scenario deletion has completed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwDelete_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            {
                try
                {
                    // A failed run is refreshed too, so the wait window closes and the list shows
                    // what the deletion did before it threw.
                    {
                        // Closes the wait box, validates the configuration, reselects the scenario
                        // step and rebuilds the rows. The LoadList call reapplies the page that
                        // was saved before the delete.
                        windowWait.CloseWindow();
                        MainWindow.listRoomController.menu.stepsForARoom.validationConfig();
                        MainWindow.listRoomController.menu.stepsForARoom.ScenarioSelected();
                        LoadList();
                    }

                }
                catch (Exception ex)
                {
                    App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
                }
            }
        }

        private void BT_YesOne_Click(object sender, RoutedEventArgs e)
        {
            // Reads the scenario index back from the Tag set in DeleteOneClick. If the Tag does
            // not parse as an int, no wait box opens and the worker is not started.
            Button bouttonTmp = (Button)sender;
            try
            {
                int indexScenario = 0;
                if (int.TryParse(bouttonTmp.Tag.ToString(), out indexScenario))
                {
                    windowWait = new WD_WindowWaiting();
                    windowWait.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.messageBoxDeleteTitleScenario, MainWindow.translatorManager.translatorManagerMessages.messageDeleteWait);

                    // Argument layout read by bwDelete_DoWork: item 0 set to false selects single
                    // deletion, and item 1 is the index.
                    List<object> aList = new List<object>();
                    aList.Add(false);    // bool false -> delete only in parameter index
                    aList.Add(indexScenario);
                    bwDelete.RunWorkerAsync(aList);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            finally
            {
                Dispose();
            }
        }

        /// <summary>
        /// Delete all Scenarios in the room
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BT_Delete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Saves the page and asks for confirmation. Yes goes to
                // BT_CloseOrIgnoreOrYes_Click, which starts the worker in delete-all mode.
                _currentScenariiPage = MainWindow.listRoomController.menu.stepsForARoom.scenarios.uc_ScenarioListGeneric.CurrentPage;

                // fill message box
                windowsMessage = new WD_Message();
                windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.messageBoxDeleteAllTitleScenario;
                windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageBoxAllDeleteScenario;
                windowsMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                windowsMessage.LA_LibBtnCloseOrIgnoreOrYes.Content = MainWindow.translatorManager.translatorManagerLabels.yes;
                windowsMessage.BT_CloseOrIgnoreOrYes.Click += BT_CloseOrIgnoreOrYes_Click;
                
                // add bouton no
                windowsMessage.BO_NoOrRetry.Visibility = Visibility.Visible;
                windowsMessage.LA_NoOrRetry.Content = MainWindow.translatorManager.translatorManagerLabels.no;
                windowsMessage.BT_NoOrRetry.Click += BT_NoOrRetry_Click;

                windowsMessage.OpenWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }// delete all     

        /// <summary>
        /// Opens the wait box and starts the worker with a one-item argument, true for delete all.
        /// The index item is not read in that mode.
        /// </summary>
        private void BT_CloseOrIgnoreOrYes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A new wait box is created on each confirmation and stored in windowWait, where
                // the completion handler finds it.
                windowWait = new WD_WindowWaiting();
                
               windowWait.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.messageBoxDeleteAllTitleScenario, MainWindow.translatorManager.translatorManagerMessages.messageDeleteWait);

                List<object> aList = new List<object>();
                aList.Add(true);    // bool true -> delete all
                bwDelete.RunWorkerAsync(aList);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            finally
            {
                Dispose();
            }
        }



        #region UPDATESCENARIO
        /// <summary>
        /// Opens the scenario window in update form for the scenario at position indexPeripheral,
        /// which is a row Index from LoadList. The window is prefilled with the scenario's name,
        /// outputs, scenes, ergonomics, position and trigger source, and the trigger's radio button
        /// is checked.
        /// </summary>
        public void UpdateScenarioClick(object sender, RoutedEventArgs e, int indexPeripheral,Boolean isOnUpdate)
        {
            try
            {
                _currentScenariiPage = MainWindow.listRoomController.menu.stepsForARoom.scenarios.uc_ScenarioListGeneric.CurrentPage;
                // Both pending-deletion lists are emptied so that removals from an earlier update
                // window do not carry over.
                listSceneToDelete.Clear();
                listScenerioOutputToDelete.Clear();

                string selectedErgo = "";

                Button button = (Button)sender;
                int index = indexPeripheral;
                // Despite its name, indexPeripheral is used here as the index into room.scenarios.
                AProject.Scenario scenario = MainWindow.listRoomController.room.scenarios[index];

                InitialiseWindowScenario(MainWindow.translatorManager.translatorManagerTitle.windowUpdateScenarioLabelTitle);

                windowAddScenario.data = new Data();
                windowAddScenario.DataContext = windowAddScenario.data;
                windowAddScenario.data.TheNameScenario = scenario.name;
                // The window name gets the scenario index appended to the update prefix.
                windowAddScenario.Name = NAMEWINDOWUPDATESCENARIO + index.ToString();
                ucSceneBasic.LoadList(MainWindow.translatorManager.translatorManagerVariables.all, ucSceneBasic, windowAddScenario, scenario.scenarioOutputs, new List<ScenarioScene>());
                ucSceneAdvanced.LoadList(MainWindow.translatorManager.translatorManagerVariables.all, ucSceneAdvanced, windowAddScenario, new List<ScenarioOutput>(), scenario.scenarioScenes);

                // Same tab rule as CopyClick: Basic when outputs exist, otherwise Advanced when
                // scenes exist.
                if (scenario.scenarioOutputs.Count != 0)
                {
                    windowAddScenario.TI_Basic.IsSelected = true;
                }
                else if (scenario.scenarioScenes.Count != 0)
                {
                    windowAddScenario.TI_Advanced.IsSelected = true;
                }


                // Picks the ergonomics used for positioning: Actuator when both Dimmer and
                // Actuator are selected, otherwise the first selected entry, otherwise Scenario.
                // For example, [Dimmer, Actuator] gives Actuator, [Dimmer] gives Dimmer and an
                // empty list gives Scenario.
                if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected.Contains("Dimmer") && MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected.Contains("Actuator"))
                {
                    selectedErgo = "Actuator";
                }
                else if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected.Any())
                {
                    selectedErgo = MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected[0].ToString();
                }
                else
                {
                    selectedErgo = "Scenario";
                }

                windowAddScenario.ergoSelectedForPosition = selectedErgo;

                // Same -1 to -4 mapping as in VisualisationScenarioClick. The chosen label becomes
                // the window's reference and is passed to GetErgonomie and buildingPosition.
                if (scenario.indexPeripheral == -1)
                {
                    windowAddScenario.reference = MainWindow.translatorManager.translatorManagerVariables.virtualKeycard.name;
                }
                else if (scenario.indexPeripheral == -2)
                {
                    windowAddScenario.reference = MainWindow.translatorManager.translatorManagerVariables.scheduler.name;
                }
                else if (scenario.indexPeripheral == -3)
                {
                    windowAddScenario.reference = MainWindow.translatorManager.translatorManagerVariables.pms.name;
                }
                else if (scenario.indexPeripheral == -4)
                {
                    windowAddScenario.reference = MainWindow.translatorManager.translatorManagerVariables.externalScenario.name;
                }
                else
                {
                    windowAddScenario.reference = MainWindow.listRoomController.room.peripherals[scenario.indexPeripheral].info;
                }
                // reference is set just above, so GetErgonomie sees the edited scenario's trigger
                // label.
                windowAddScenario.GetErgonomie(windowAddScenario.reference, scenario.indexPeripheral, MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOutputHearderTabCheck, MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected);
                windowAddScenario.selectedPosition = scenario.selectedPosition;

                // The stored ergonomics is written into the bound typology, so the window opens
                // showing the scenario's current typology.
                windowAddScenario.data.TheTypology = scenario.ergonomics;

                // add peripheral and check on the one in the scenario
                string selectedItems = "";
                // Rebuilds the command list with the same split as InitialiseListBoxPeripheral,
                // except that no first item is auto-checked. Instead, the radio button matching
                // the scenario's trigger is checked, and its label is kept in selectedItems.
                foreach (Peripheral p in MainWindow.listRoomController.room.peripherals)
                {
                    if (p.InputOrOutput == TypeInOut.In || (p.InputOrOutput == TypeInOut.InOut && p.type != PeripheralType.InputAlimented))
                    {
                        if (p.type != PeripheralType.UserInterface && p.type != PeripheralType.ReferenceFolder)
                        {
                            UC_RadioBoxCommand newItem = new UC_RadioBoxCommand();
                            newItem.RB_Command.GroupName = GROUPNAMERADIOBOXCOMMAND;
                            newItem.RB_Command.Content = p.info;
                            // Matching is by info label, not by position. The -1 to -4 guard comes
                            // first, so room.peripherals is never indexed with one of those codes.
                            if (scenario.indexPeripheral != -1 &&
                                scenario.indexPeripheral != -2 &&
                                scenario.indexPeripheral != -3 &&
                                scenario.indexPeripheral != -4 &&
                                MainWindow.listRoomController.room.peripherals[scenario.indexPeripheral].info == p.info)
                            {
                                newItem.RB_Command.IsChecked = true;
                                selectedItems = p.info;
                            }
                            // The Checked handler is attached after IsChecked is set, so
                            // preselecting the trigger does not run RB_Command_Checked.
                            newItem.RB_Command.Checked += windowAddScenario.RB_Command_Checked;
                            windowAddScenario.LB_ListCommand.Items.Add(newItem);
                            continue;
                        }
                    }

                    if (p.type != PeripheralType.ActuatorThermostat)
                    {
                        ucSceneBasic.CB_Filter.Items.Add(p.info);
                        ucSceneAdvanced.CB_Filter.Items.Add(p.info);
                    }
                }

                if (MainWindow.listRoomController.room.VirtualKeycard.isActive)
                {
                    UC_RadioBoxCommand newItem = new UC_RadioBoxCommand();
                    newItem.RB_Command.GroupName = GROUPNAMERADIOBOXCOMMAND;
                    // Each special source is checked when the scenario's indexPeripheral holds its
                    // code, here -1 for the virtual keycard. Its label then replaces
                    // selectedItems.
                    if (scenario.indexPeripheral == -1)
                    {
                        newItem.RB_Command.IsChecked = true;
                        selectedItems = MainWindow.translatorManager.translatorManagerVariables.virtualKeycard.name;
                    }
                    newItem.RB_Command.Content = MainWindow.translatorManager.translatorManagerVariables.virtualKeycard.name;

                    newItem.RB_Command.Checked += windowAddScenario.RB_Command_Checked;
                    windowAddScenario.LB_ListCommand.Items.Add(newItem);
                }

                // The scheduler entry is checked for code -2 and the PMS and external scenario
                // entries below for -3 and -4, in the same way.
                if (MainWindow.listRoomController.room.schedulers.Exists(scheduler => scheduler.isActive))
                {
                    UC_RadioBoxCommand newItem = new UC_RadioBoxCommand();
                    newItem.RB_Command.GroupName = GROUPNAMERADIOBOXCOMMAND;
                    if (scenario.indexPeripheral == -2)
                    {
                        newItem.RB_Command.IsChecked = true;
                        selectedItems = MainWindow.translatorManager.translatorManagerVariables.scheduler.name;
                    }
                    newItem.RB_Command.Content = MainWindow.translatorManager.translatorManagerVariables.scheduler.name;

                    newItem.RB_Command.Checked += windowAddScenario.RB_Command_Checked;
                    windowAddScenario.LB_ListCommand.Items.Add(newItem);
                }

                if (MainWindow.listRoomController.room.pms.isActive)
                {
                    UC_RadioBoxCommand newItem = new UC_RadioBoxCommand();
                    newItem.RB_Command.GroupName = GROUPNAMERADIOBOXCOMMAND;
                    if (scenario.indexPeripheral == -3)
                    {
                        newItem.RB_Command.IsChecked = true;
                        selectedItems = MainWindow.translatorManager.translatorManagerVariables.pms.name;
                    }
                    newItem.RB_Command.Content = MainWindow.translatorManager.translatorManagerVariables.pms.name;

                    newItem.RB_Command.Checked += windowAddScenario.RB_Command_Checked;
                    windowAddScenario.LB_ListCommand.Items.Add(newItem);
                }

                if (MainWindow.listRoomController.room.externalScenario.isActive)
                {
                    UC_RadioBoxCommand newItem = new UC_RadioBoxCommand();
                    newItem.RB_Command.GroupName = GROUPNAMERADIOBOXCOMMAND;
                    if (scenario.indexPeripheral == -4)
                    {
                        newItem.RB_Command.IsChecked = true;
                        selectedItems = MainWindow.translatorManager.translatorManagerVariables.externalScenario.name;
                    }
                    newItem.RB_Command.Content = MainWindow.translatorManager.translatorManagerVariables.externalScenario.name;

                    newItem.RB_Command.Checked += windowAddScenario.RB_Command_Checked;
                    windowAddScenario.LB_ListCommand.Items.Add(newItem);
                }
                // The lookup is by label. For the special sources no peripheral is expected to
                // match, so periphSelect is then a default Peripheral (a struct, never null).
                Peripheral periphSelect = MainWindow.listRoomController.room.peripherals.Find(p => p.info == selectedItems);
                // The Basic tab is disabled when the trigger is an IndicatorMrDndRfid peripheral,
                // any of the four special sources, or a peripheral that
                // CommonHelpers.IsACustomScenario4Flex accepts; otherwise it is enabled.
                if ((periphSelect.type == PeripheralType.IndicatorMrDndRfid) || (selectedItems == MainWindow.translatorManager.translatorManagerVariables.virtualKeycard.name) ||
                    (selectedItems == MainWindow.translatorManager.translatorManagerVariables.pms.name) || (selectedItems == MainWindow.translatorManager.translatorManagerVariables.externalScenario.name) ||
                    (selectedItems == MainWindow.translatorManager.translatorManagerVariables.scheduler.name) || CommonHelpers.IsACustomScenario4Flex(periphSelect) )
                {
                    windowAddScenario.TI_Basic.IsEnabled = false;
                }
                else
                {
                    windowAddScenario.TI_Basic.IsEnabled = true;
                }

                // buildingPosition fills itemSelected through its out parameter, and that item
                // then becomes the bound location.
                windowAddScenario.itemSelected = new UC_ListBoxLocationScenario();
                windowAddScenario.indexPeriphInput = scenario.indexPeripheral;
                windowAddScenario.buildingPosition(windowAddScenario.reference, scenario.indexPeripheral, scenario.ergonomics, out windowAddScenario.itemSelected);
                windowAddScenario.data.TheLocation = windowAddScenario.itemSelected;

                EndInitialiseWindow();

                // The typology handler attached by EndInitialiseWindow is detached while
                // buildingPositionSelected runs and attached again afterwards, so selection
                // changes it makes do not run CB_Typology_SelectionChanged.
                windowAddScenario.CB_Typology.SelectionChanged -= windowAddScenario.CB_Typology_SelectionChanged;
                windowAddScenario.buildingPositionSelected(windowAddScenario.reference, scenario.indexPeripheral, scenario.ergonomics, out windowAddScenario.itemSelected);
                windowAddScenario.CB_Typology.SelectionChanged += windowAddScenario.CB_Typology_SelectionChanged;

                // This runs when the window opens, not when it is saved. The occupancy flags this
                // scenario holds on its trigger's instances are cleared and written to the
                // database at this point.
                ChangeToNotOccupiedInstanceIfDeleteLink(index);

                // The location combo selects itemSelected and is disabled when it has no items.
                windowAddScenario.CB_Location.SelectedItem = windowAddScenario.itemSelected;
                if (windowAddScenario.CB_Location.Items.Count == 0)
                {
                    windowAddScenario.CB_Location.IsEnabled = false;
                }
                else
                {
                    windowAddScenario.CB_Location.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }// update

        /// <summary>
        /// Clears the occupancy a scenario holds on the instances of its trigger and stores the
        /// result. For scenario i it gathers the trigger's instances and builds an updated copy of
        /// each. For instances named in selectedInputInstance it clears the flag that the
        /// scenario's ergonomics uses and recomputes isOccupied from the flags still set. Results
        /// go back to the room model and to the database through the matching DataAccessTool
        /// update.
        /// </summary>
        public void ChangeToNotOccupiedInstanceIfDeleteLink(int i)
        {
            try
            {
                // peripheral of old scenario
                List<Instance> listInstanceUpdated = new List<Instance>();

                // scenario to delete
                AProject.Scenario link = MainWindow.listRoomController.room.scenarios[i];

                // index stays -1 for the special sources. For a peripheral trigger it is the first
                // peripheral whose info equals the trigger's info, which is the trigger itself
                // unless an earlier peripheral has the same label.
                int index = -1;
                if (link.indexPeripheral != -1 && link.indexPeripheral != -2
                    && link.indexPeripheral != -3 && link.indexPeripheral != -4)
                {
                    index = MainWindow.listRoomController.room.peripherals.FindIndex(input => input.info == MainWindow.listRoomController.room.peripherals[link.indexPeripheral].info);
                }
                // The instances to process are a single one for each special source, or the
                // peripheral's whole listinput. The scheduler is the one whose sceneName equals
                // the scenario's ergonomics; if none matches, FindIndex gives -1 and the indexer
                // throws into the catch.
                Instance instance = new Instance();
                List<Instance> listInstanceVirtualKeycard = new List<Instance>();
                if (link.indexPeripheral == -1)
                {
                    listInstanceVirtualKeycard.Add(MainWindow.listRoomController.room.VirtualKeycard.instance);
                }
                else if (link.indexPeripheral == -2)
                {
                    int indexScheduler = MainWindow.listRoomController.room.schedulers.FindIndex(sched => sched.sceneName == link.ergonomics);
                    listInstanceVirtualKeycard.Add(MainWindow.listRoomController.room.schedulers[indexScheduler].instance);
                }
                else if (link.indexPeripheral == -3)
                {
                    listInstanceVirtualKeycard.Add(MainWindow.listRoomController.room.pms.instance);
                }
                else if (link.indexPeripheral == -4)
                {
                    listInstanceVirtualKeycard.Add(MainWindow.listRoomController.room.externalScenario.instance);
                }
                else
                {
                    listInstanceVirtualKeycard = MainWindow.listRoomController.room.peripherals[index].listinput;
                }
                // With no instances nothing is written, neither to the model nor to the database.
                if (listInstanceVirtualKeycard.Count != 0)
                {
                    List<Instance> listInstanceToSaveBD = new List<Instance>();

                    foreach (Instance inst in listInstanceVirtualKeycard)
                    {
                        Instance instanceBefore = new Instance();
                        // instance is rebuilt for each source instance, so after the loop it holds
                        // the last one. Each special source has exactly one instance, and that is
                        // what they store below.
                        instance = new Instance();
                        instance.instanceId = inst.instanceId;
                        instance.name = inst.name;
                        instance.numInstance = inst.numInstance;
                        instance.IsInScenario = inst.IsInScenario;
                        instance.peripheralId = inst.peripheralId;
                        // Only instances whose name appears in the scenario's
                        // selectedInputInstance are changed. All others are copied unchanged in
                        // the final else branch.
                        if (link.selectedInputInstance.FindIndex(inputInstanceName => inputInstanceName.inputInstanceName == inst.name) != -1)
                        {
                            // Short-push family: clearing short also clears both toggles, and
                            // isOccupied becomes false only if long and release are both unset.
                            // For example, with short and long set and a short-push scenario, long
                            // stays set and isOccupied is kept as it was.
                            if (inst.isOccupiedShort == true &&
                                (link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.dndEvent.name ||
                                link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.dnd.name ||
                                link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.openDoorEvent.name ||
                                link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.actionShortPush.name))
                            {
                                instance.isOccupiedShort = false;
                                instance.isOccupiedToggle1 = false; // delete toogle1 if short push was link to one of this scenario
                                instance.isOccupiedToggle2 = false; // delete toogle2 if short push was link to one of this scenario
                                if (inst.isOccupiedLong == false && inst.isOccupiedRelease == false)
                                {
                                    instance.isOccupied = false;
                                }
                                else
                                {
                                    instance.isOccupied = inst.isOccupied;
                                }
                                instance.isOccupiedLong = inst.isOccupiedLong;
                                instance.isOccupiedRelease = inst.isOccupiedRelease;
                            }
                            else if (inst.isOccupiedLong == true &&
                                (link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.actionLongPush.name ||
                                link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.actionInsertAfterTimeEvent.name ||
                                link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.actionStartEvent.name ||
                                link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.murEvent.name ||
                                link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.mr.name ||
                                link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.welcomeEvent.name))
                            {
                                // Long-push family: long is cleared, the other four flags are
                                // copied, and isOccupied becomes false only when short, release
                                // and both toggles are all unset.
                                instance.isOccupiedLong = false;
                                // Update our instance with all scenarios state from the other instance in the room
                                if (inst.isOccupiedShort == false && inst.isOccupiedRelease == false && inst.isOccupiedToggle1 == false && inst.isOccupiedToggle2 == false)
                                {
                                    instance.isOccupied = false;
                                }
                                else
                                {
                                    instance.isOccupied = inst.isOccupied;
                                }
                                instance.isOccupiedShort = inst.isOccupiedShort;
                                instance.isOccupiedRelease = inst.isOccupiedRelease;
                                instance.isOccupiedToggle1 = inst.isOccupiedToggle1;
                                instance.isOccupiedToggle2 = inst.isOccupiedToggle2;
                            }
                            else if (inst.isOccupiedRelease == true &&
                                (link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.actionRelease.name ||
                                link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.actionRemoveAfterTimeEvent.name ||
                                link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.actionEndEvent.name ||
                                link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.goodbyeEvent.name))
                            {
                                // Release family: same pattern as long push. The release flag is
                                // cleared, and isOccupied is kept unless none of the other four
                                // flags is set.
                                instance.isOccupiedRelease = false;
                                // Update our instance with all scenarios state from the other instance in the room
                                if (inst.isOccupiedShort == false && inst.isOccupiedLong == false && inst.isOccupiedToggle1 == false && inst.isOccupiedToggle2 == false)
                                {
                                    instance.isOccupied = false;
                                }
                                else
                                {
                                    instance.isOccupied = inst.isOccupied;
                                }
                                instance.isOccupiedLong = inst.isOccupiedLong;
                                instance.isOccupiedShort = inst.isOccupiedShort;
                                instance.isOccupiedToggle1 = inst.isOccupiedToggle1;
                                instance.isOccupiedToggle2 = inst.isOccupiedToggle2;
                            }
                            else if (inst.isOccupiedToggle1 == true &&
                                (link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.actionToggle1.name ||
                                link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.minLuminosityLevel.name ||
                                link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.minTemperatureLevel.name ||
                                link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.checkIn.name))
                            {
                                // Toggle 1 family: toggle1 is cleared, and short is also cleared
                                // unless toggle2 is still set. isOccupied then uses the new short
                                // value; for example, toggle1 and short set with toggle2, long and
                                // release unset give short false and isOccupied false.
                                instance.isOccupiedToggle1 = false;
                                if (inst.isOccupiedToggle2 == false)
                                {
                                    instance.isOccupiedShort = false;

                                }
                                else
                                {
                                    instance.isOccupiedShort = inst.isOccupiedShort;
                                }
                                // Update our instance with all scenarios state from the other instance in the room
                                if ((instance.isOccupiedShort == false) && (inst.isOccupiedLong == false) && (inst.isOccupiedRelease == false) && (inst.isOccupiedToggle2 == false))
                                {
                                    instance.isOccupied = false;
                                }
                                else
                                {
                                    instance.isOccupied = inst.isOccupied;
                                }
                                instance.isOccupiedLong = inst.isOccupiedLong;
                                instance.isOccupiedRelease = inst.isOccupiedRelease;
                                instance.isOccupiedToggle2 = inst.isOccupiedToggle2;
                            }
                            else if (inst.isOccupiedToggle2 == true &&
                                (link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.actionToggle2.name ||
                                link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.maxLuminosityLevel.name ||
                                link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.checkOut.name ||
                                link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.maxTemperatureLevel.name))
                            {
                                // Toggle 2 family: mirrors toggle 1 with the two toggles swapped.
                                instance.isOccupiedToggle2 = false;
                                if (inst.isOccupiedToggle1 == false)
                                {
                                    instance.isOccupiedShort = false;
                                }
                                else
                                {
                                    instance.isOccupiedShort = inst.isOccupiedShort;
                                }
                                // Update our instance with all scenarios state from the other instance in the room
                                if ((instance.isOccupiedShort == false) && (inst.isOccupiedLong == false) && (inst.isOccupiedRelease == false) && (inst.isOccupiedToggle1 == false))
                                {
                                    instance.isOccupied = false;
                                }
                                else
                                {
                                    instance.isOccupied = inst.isOccupied;
                                }
                                instance.isOccupiedLong = inst.isOccupiedLong;
                                instance.isOccupiedRelease = inst.isOccupiedRelease;
                                instance.isOccupiedToggle1 = inst.isOccupiedToggle1;
                            }
                            else if (inst.isOccupiedToggle2 == true && inst.isOccupiedToggle1 == true &&
                                link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.minLuminosityLevelMaxLuminosityLevel.name)
                            {
                                // Combined min/max luminosity: both toggles are cleared together
                                // and isOccupied is kept as it was. This branch is reached only
                                // when none of the earlier tests matched.
                                instance.isOccupiedToggle2 = false;
                                instance.isOccupiedToggle1 = false;
                                instance.isOccupiedShort = inst.isOccupiedShort;
                                instance.isOccupiedLong = inst.isOccupiedLong;
                                instance.isOccupiedRelease = inst.isOccupiedRelease;
                                instance.isOccupied = inst.isOccupied;
                            }
                            else if (inst.isOccupiedLong && inst.isOccupiedRelease &&
                                link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.startEndEvent.name)
                            {
                                // Start/end event: long and release are cleared together, and
                                // every other flag and isOccupied are kept.
                                instance.isOccupiedToggle2 = inst.isOccupiedToggle2;
                                instance.isOccupiedToggle1 = inst.isOccupiedToggle1;
                                instance.isOccupiedShort = inst.isOccupiedShort;
                                instance.isOccupiedLong = false;
                                instance.isOccupiedRelease = false;
                                instance.isOccupied = inst.isOccupied;
                            }
                            // external scenario
                            else if (inst.isOccupiedShort && link.ergonomics == MainWindow.listRoomController.room.externalScenario.scenarioName1)
                            {
                                // External scenario names 1 to 5 come from the room's
                                // externalScenario and map to short, long, release, toggle1 and
                                // toggle2. Each clears only its own flag and keeps isOccupied.
                                instance.isOccupiedShort = false;
                                instance.isOccupied = inst.isOccupied;
                                instance.isOccupiedLong = inst.isOccupiedLong;
                                instance.isOccupiedRelease = inst.isOccupiedRelease;
                                instance.isOccupiedToggle1 = inst.isOccupiedToggle1;
                                instance.isOccupiedToggle2 = inst.isOccupiedToggle2;
                            }
                            else if (inst.isOccupiedLong && link.ergonomics == MainWindow.listRoomController.room.externalScenario.scenarioName2)
                            {
                                instance.isOccupiedShort = inst.isOccupiedShort;
                                instance.isOccupied = inst.isOccupied;
                                instance.isOccupiedLong = false;
                                instance.isOccupiedRelease = inst.isOccupiedRelease;
                                instance.isOccupiedToggle1 = inst.isOccupiedToggle1;
                                instance.isOccupiedToggle2 = inst.isOccupiedToggle2;
                            }
                            else if (inst.isOccupiedRelease && link.ergonomics == MainWindow.listRoomController.room.externalScenario.scenarioName3)
                            {
                                instance.isOccupiedShort = inst.isOccupiedShort;
                                instance.isOccupied = inst.isOccupied;
                                instance.isOccupiedLong = inst.isOccupiedLong;
                                instance.isOccupiedRelease = false;
                                instance.isOccupiedToggle1 = inst.isOccupiedToggle1;
                                instance.isOccupiedToggle2 = inst.isOccupiedToggle2;
                            }
                            else if (inst.isOccupiedToggle1 && link.ergonomics == MainWindow.listRoomController.room.externalScenario.scenarioName4)
                            {
                                instance.isOccupiedShort = inst.isOccupiedShort;
                                instance.isOccupied = inst.isOccupied;
                                instance.isOccupiedLong = inst.isOccupiedLong;
                                instance.isOccupiedRelease = inst.isOccupiedRelease;
                                instance.isOccupiedToggle1 = false;
                                instance.isOccupiedToggle2 = inst.isOccupiedToggle2;
                            }
                            else if (inst.isOccupiedToggle2 && link.ergonomics == MainWindow.listRoomController.room.externalScenario.scenarioName5)
                            {
                                instance.isOccupiedShort = inst.isOccupiedShort;
                                instance.isOccupied = inst.isOccupied;
                                instance.isOccupiedLong = inst.isOccupiedLong;
                                instance.isOccupiedRelease = inst.isOccupiedRelease;
                                instance.isOccupiedToggle1 = inst.isOccupiedToggle1;
                                instance.isOccupiedToggle2 = false;
                            }
                            else
                            {
                                // A named instance that matches none of the cases loses every
                                // flag, including isOccupied.
                                instance.isOccupied = false;
                                instance.isOccupiedLong = false;
                                instance.isOccupiedShort = false;
                                instance.isOccupiedRelease = false;
                                instance.isOccupiedToggle1 = false;
                                instance.isOccupiedToggle2 = false;
                            }
                        }
                        else
                        {
                            instance.isOccupied = inst.isOccupied;
                            instance.isOccupiedLong = inst.isOccupiedLong;
                            instance.isOccupiedShort = inst.isOccupiedShort;
                            instance.isOccupiedRelease = inst.isOccupiedRelease;
                            instance.isOccupiedToggle1 = inst.isOccupiedToggle1;
                            instance.isOccupiedToggle2 = inst.isOccupiedToggle2;
                        }

                        // A database copy is built only for a peripheral trigger, with
                        // peripheralId taken from the room's peripheral. The special sources are
                        // saved through their own update calls instead.
                        if (index != -1)
                        {
                            int peripheralId = MainWindow.listRoomController.room.peripherals[index].peripheralId;
                            instanceBefore.instanceId = instance.instanceId;
                            instanceBefore.name = instance.name;
                            instanceBefore.peripheralId = peripheralId;
                            instanceBefore.isOccupied = instance.isOccupied;
                            instanceBefore.numInstance = instance.numInstance;
                            instanceBefore.isOccupiedShort = instance.isOccupiedShort;
                            instanceBefore.isOccupiedLong = instance.isOccupiedLong;
                            instanceBefore.isOccupiedRelease = instance.isOccupiedRelease;
                            instanceBefore.isOccupiedToggle1 = instance.isOccupiedToggle1;
                            instanceBefore.isOccupiedToggle2 = instance.isOccupiedToggle2;
                            instanceBefore.IsInScenario = instance.IsInScenario;
                            listInstanceToSaveBD.Add(instanceBefore);
                        }
                        // Every instance, changed or not, goes into the list that replaces the
                        // peripheral's listinput, so order and count match the original list.
                        listInstanceUpdated.Add(instance);
                    }

                    // For the special sources the last built instance, their single one, replaces
                    // the stored instance before the update call persists it.
                    if (link.indexPeripheral == -1)
                    {
                        MainWindow.listRoomController.room.VirtualKeycard.instance = instance;
                        DataAccessTool.UpdateVirtualKeycard(MainWindow.listRoomController.room.VirtualKeycard);
                    }
                    else if (link.indexPeripheral == -2)
                    {
                        // The scheduler is looked up again by sceneName, given the updated
                        // instance, and put back at the same position before it is saved.
                        int indexScheduler = MainWindow.listRoomController.room.schedulers.FindIndex(sched => sched.sceneName == link.ergonomics);
                        Scheduler schedulertmp = new Scheduler();
                        schedulertmp = MainWindow.listRoomController.room.schedulers[indexScheduler];
                        schedulertmp.instance = instance;
                        MainWindow.listRoomController.room.schedulers.RemoveAt(indexScheduler);
                        MainWindow.listRoomController.room.schedulers.Insert(indexScheduler, schedulertmp);
                        DataAccessTool.UpdateScheduler(schedulertmp);
                    }
                    else if (link.indexPeripheral == -3)
                    {
                        MainWindow.listRoomController.room.pms.instance = instance;
                        DataAccessTool.UpdatePms(MainWindow.listRoomController.room.pms);
                    }
                    else if (link.indexPeripheral == -4)
                    {
                        MainWindow.listRoomController.room.externalScenario.instance = instance;
                        DataAccessTool.UpdateExternalScenario(MainWindow.listRoomController.room.externalScenario);
                    }
                    else
                    {
                        // For a peripheral trigger the instances are saved in one bulk call. The
                        // peripheral is then rebuilt field by field with the new listinput and put
                        // back at index, keeping its place in room.peripherals.
                        DataAccessTool.UpdateBulkInputInstance(listInstanceToSaveBD);
                        Peripheral periph = new Peripheral();
                        periph.peripheralId = MainWindow.listRoomController.room.peripherals[index].peripheralId;
                        periph.id = MainWindow.listRoomController.room.peripherals[index].id;
                        periph.info = MainWindow.listRoomController.room.peripherals[index].info;
                        periph.listOutput = MainWindow.listRoomController.room.peripherals[index].listOutput;
                        periph.periphUnits = MainWindow.listRoomController.room.peripherals[index].periphUnits;
                        periph.reference = MainWindow.listRoomController.room.peripherals[index].reference;
                        periph.listinput = listInstanceUpdated;
                        // flowControllerId is taken from the first peripheral in room.peripherals,
                        // not from the one at index.
                        periph.flowControllerId = MainWindow.listRoomController.room.peripherals[0].flowControllerId;
                        periph.indexPeripheral = MainWindow.listRoomController.room.peripherals[index].indexPeripheral;
                        periph.parentIndex = MainWindow.listRoomController.room.peripherals[index].parentIndex;
                        periph.media = MainWindow.listRoomController.room.peripherals[index].media;
                        periph.InputOrOutput = MainWindow.listRoomController.room.peripherals[index].InputOrOutput;
                        periph.listPositionInRc = MainWindow.listRoomController.room.peripherals[index].listPositionInRc;
                        periph.listObjectObi = MainWindow.listRoomController.room.peripherals[index].listObjectObi;
                        periph.type = MainWindow.listRoomController.room.peripherals[index].type;
                        periph.infoThermo = MainWindow.listRoomController.room.peripherals[index].infoThermo;
                        MainWindow.listRoomController.room.peripherals.RemoveAt(index);
                        MainWindow.listRoomController.room.peripherals.Insert(index, periph);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        /// <summary>
        /// Disposes the delete worker and tells the runtime not to run its finalizer. The two
        /// confirmation handlers call this in their finally blocks.
        /// </summary>
        public void Dispose()
        {
            if (bwDelete != null)
            {
                bwDelete.Dispose();
                GC.SuppressFinalize(bwDelete);
            }
        }
    }
}
