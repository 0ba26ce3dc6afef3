/*
 * Persists the add-scenario window's edits and then either closes the window or resets it.
 * BT_Save_Click and BT_AddContinue_Click call Save and, when it succeeds, refresh the room's
 * validation and scenario steps. The first then closes the window; the second rebuilds the command
 * list and clears the form for another scenario. SaveScenarios stores a list of scenarios in two
 * passes, so each scenario has a database id before its input instances, scenes and outputs are
 * written. UpdateInstanceInOccuped turns a scenario's ergonomics and linked inputs into occupation
 * flags on a peripheral, virtual keycard, scheduler, PMS or external scenario instance. All of
 * this reads and replaces objects in MainWindow.listRoomController.room, compares against
 * translated names from MainWindow.translatorManager, and each method catches its own exceptions
 * and logs them at low priority.
 */
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.DataAccess;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Logique d'interaction pour WD_AddScenario.xaml
    /// </summary>
    public partial class WD_AddScenario : Window
    {
        #region UPDATE VALIDATION

        /// <summary>
        /// Update the occupation of the instance of an input
        /// </summary>
        /// <param name="indexInput">The index of the input</param>
        /// <param name="listLinkInstance">The input instances linked to the scenario</param>
        /// <param name="ergonomie">The ergonomic selected</param>
        private void UpdateInstanceInOccuped(int indexInput, List<AProject.InputInstanceSelected> listLinkInstance, string ergonomie)
        {
            // Maps indexInput to the input instances of one source. For each instance it computes
            // new occupation flags from whether the instance is linked to the scenario and which
            // ergonomics is chosen. It then writes the result back to the in-memory room and to
            // the database. Any exception, such as an out-of-range peripheral index, is caught and
            // logged at low priority, so the caller gets no signal and changes made before the
            // failure stay in place.
            try
            {
                // Negative indexes select the single instance of a room-level source: -1 is the
                // virtual keycard, -2 a scheduler, -3 the PMS and -4 the external scenario. Any
                // other value is used as a position in room.peripherals, and that peripheral's
                // whole input list is taken.
                List<AProject.Instance> listInstance = new List<AProject.Instance>();

                //Check the input index of the instance. 
                if (indexInput == -1)//If it's the virtual keycard                
                    listInstance.Add(MainWindow.listRoomController.room.VirtualKeycard.instance);
                else if (indexInput == -2)//If it's the schedulers
                {
                    // The scheduler is found by matching its sceneName against the ergonomics
                    // string, so for -2 the ergonomie argument selects the scheduler as well as
                    // the flags. If no scheduler matches, FindIndex gives -1, the next line
                    // throws, and the catch logs it.
                    int indScheduler = MainWindow.listRoomController.room.schedulers.FindIndex(sched => sched.sceneName == ergonomie);
                    listInstance.Add(MainWindow.listRoomController.room.schedulers[indScheduler].instance);
                }
                else if (indexInput == -3)//If it's the PMS
                    listInstance.Add(MainWindow.listRoomController.room.pms.instance);
                else if (indexInput == -4)//If it's the ExternalScenario
                    listInstance.Add(MainWindow.listRoomController.room.externalScenario.instance);
                else//If it's a peripheral
                    listInstance = MainWindow.listRoomController.room.peripherals[indexInput].listinput;

                //Initalize the lists updated value
                List<AProject.Instance> listUpdatedPoints = new List<AProject.Instance>();
                // listUpdatedPoints collects only peripheral instances that are already stored,
                // for one bulk update. listUpdatedPeripheral collects every processed instance,
                // new or existing, and becomes the peripheral's new input list.
                List<AProject.Instance> listUpdatedPeripheral = new List<AProject.Instance>();

                //Foreach instance of the corresponding list
                foreach (AProject.Instance instance in listInstance)
                {
                    //Seta ll the instance parameters in a new instance
                    newInstance.instanceId = instance.instanceId;
                    // These identity fields are copied into the newInstance field on each pass.
                    // Every branch below then assigns all six occupation flags, so no flag keeps a
                    // value from the previous pass of the loop.
                    newInstance.name = instance.name;
                    newInstance.numInstance = instance.numInstance;
                    newInstance.IsInScenario = instance.IsInScenario;
                    newInstance.peripheralId = instance.peripheralId;

                    //Check if the instance is occupied..
                    if (listLinkInstance.FindIndex(inputInstanceName => inputInstanceName.inputInstanceName == instance.name) != -1)
                    {
                        // An instance counts as linked when any selected entry has the same
                        // inputInstanceName. The branches are tested in order and the first
                        // matching name wins. Each branch raises only the flags its gesture uses
                        // and copies the rest, so occupation from earlier scenarios is kept.
                        // Example: a linked instance with all flags false and ergonomie equal to
                        // the short-push name ends with isOccupiedShort, isOccupied and both
                        // toggles true, while long and release stay false.
                        if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionShortPush.name || 
                            ergonomie == MainWindow.translatorManager.translatorManagerVariables.dnd.name || 
                            ergonomie == MainWindow.translatorManager.translatorManagerVariables.openDoorEvent.name)//Short push occupied
                        {
                            newInstance.isOccupiedShort = true;
                            newInstance.isOccupied = true;
                            newInstance.isOccupiedLong = instance.isOccupiedLong;
                            newInstance.isOccupiedRelease = instance.isOccupiedRelease;
                            newInstance.isOccupiedToggle1 = true;
                            newInstance.isOccupiedToggle2 = true;
                        }
                        else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndEvent.name)//DnD occupied
                        {
                            // Unlike the short-push group above, the DnD event marks only the
                            // short push and the general flag, and leaves both toggles as they
                            // were.
                            newInstance.isOccupiedShort = true;
                            newInstance.isOccupied = true;
                            newInstance.isOccupiedLong = instance.isOccupiedLong;
                            newInstance.isOccupiedRelease = instance.isOccupiedRelease;
                            newInstance.isOccupiedToggle1 = instance.isOccupiedToggle1;
                            newInstance.isOccupiedToggle2 = instance.isOccupiedToggle2;
                        }
                        else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.rgsEvent.name)//RGS occupied
                        {
                            // RGS claims toggle 1 and leaves isOccupied untouched, so an instance
                            // can have a toggle reserved while isOccupied stays false.
                            newInstance.isOccupiedShort = instance.isOccupiedShort;
                            newInstance.isOccupied = instance.isOccupied;
                            newInstance.isOccupiedLong = instance.isOccupiedLong;
                            newInstance.isOccupiedRelease = instance.isOccupiedRelease;
                            newInstance.isOccupiedToggle1 = true;
                            newInstance.isOccupiedToggle2 = instance.isOccupiedToggle2;
                        }
                        else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.norgsEvent.name)//NORGS occupied
                        {
                            // NORGS mirrors RGS on the second toggle.
                            newInstance.isOccupiedShort = instance.isOccupiedShort;
                            newInstance.isOccupied = instance.isOccupied;
                            newInstance.isOccupiedLong = instance.isOccupiedLong;
                            newInstance.isOccupiedRelease = instance.isOccupiedRelease;
                            newInstance.isOccupiedToggle1 = instance.isOccupiedToggle1;
                            newInstance.isOccupiedToggle2 = true;
                        }
                        else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionLongPush.name || 
                            ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionStartEvent.name ||
                            ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionInsertAfterTimeEvent.name || 
                            ergonomie == MainWindow.translatorManager.translatorManagerVariables.murEvent.name ||
                            ergonomie == MainWindow.translatorManager.translatorManagerVariables.mr.name ||
                            ergonomie == MainWindow.translatorManager.translatorManagerVariables.welcomeEvent.name)//Long push occupied
                        {
                            // Example: a linked instance with only isOccupiedShort true and
                            // ergonomie equal to the long-push name ends with isOccupiedLong and
                            // isOccupied true. isOccupiedShort stays true, and release and both
                            // toggles keep their values.
                            newInstance.isOccupiedLong = true;
                            newInstance.isOccupied = true;
                            newInstance.isOccupiedShort = instance.isOccupiedShort;
                            newInstance.isOccupiedRelease = instance.isOccupiedRelease;
                            newInstance.isOccupiedToggle1 = instance.isOccupiedToggle1;
                            newInstance.isOccupiedToggle2 = instance.isOccupiedToggle2;
                        }
                        else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionRelease.name ||
                            ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionEndEvent.name ||
                            ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionRemoveAfterTimeEvent.name ||
                            ergonomie == MainWindow.translatorManager.translatorManagerVariables.goodbyeEvent.name)//Release occupied
                        {
                            // The release-type events set only the release flag and the general
                            // flag.
                            newInstance.isOccupiedRelease = true;
                            newInstance.isOccupied = true;
                            newInstance.isOccupiedLong = instance.isOccupiedLong;
                            newInstance.isOccupiedShort = instance.isOccupiedShort;
                            newInstance.isOccupiedToggle1 = instance.isOccupiedToggle1;
                            newInstance.isOccupiedToggle2 = instance.isOccupiedToggle2;
                        }
                        else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionToggle1.name ||
                            ergonomie == MainWindow.translatorManager.translatorManagerVariables.minLuminosityLevel.name ||
                            ergonomie == MainWindow.translatorManager.translatorManagerVariables.minTemperatureLevel.name ||
                            ergonomie == MainWindow.translatorManager.translatorManagerVariables.checkIn.name)//Toggle 1 push occupied
                        {
                            // Toggle 1 actions also reserve the short push and the general flag.
                            // The Toggle 2 group below mirrors this with isOccupiedToggle2.
                            newInstance.isOccupiedShort = true;
                            newInstance.isOccupied = true;
                            newInstance.isOccupiedLong = instance.isOccupiedLong;
                            newInstance.isOccupiedRelease = instance.isOccupiedRelease;
                            newInstance.isOccupiedToggle1 = true;
                            newInstance.isOccupiedToggle2 = instance.isOccupiedToggle2;
                        }
                        else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionToggle2.name ||
                            ergonomie == MainWindow.translatorManager.translatorManagerVariables.maxLuminosityLevel.name ||
                            ergonomie == MainWindow.translatorManager.translatorManagerVariables.maxTemperatureLevel.name ||
                            ergonomie == MainWindow.translatorManager.translatorManagerVariables.checkOut.name)//Toggle 2 push occupied
                        {
                            newInstance.isOccupiedShort = true;
                            newInstance.isOccupied = true;
                            newInstance.isOccupiedLong = instance.isOccupiedLong;
                            newInstance.isOccupiedRelease = instance.isOccupiedRelease;
                            newInstance.isOccupiedToggle1 = instance.isOccupiedToggle1;
                            newInstance.isOccupiedToggle2 = true;
                        }
                        else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.minLuminosityLevelMaxLuminosityLevel.name ||
                            ergonomie == MainWindow.translatorManager.translatorManagerVariables.minTemperatureLevelMaxTemperatureLevel.name)//Toggle 1 and Toggle 2 push occupied
                        {
                            // The combined min/max levels take both toggles but, like RGS, leave
                            // isOccupied and the push flags unchanged.
                            newInstance.isOccupiedShort = instance.isOccupiedShort;
                            newInstance.isOccupied = instance.isOccupied;
                            newInstance.isOccupiedLong = instance.isOccupiedLong;
                            newInstance.isOccupiedRelease = instance.isOccupiedRelease;
                            newInstance.isOccupiedToggle1 = true;
                            newInstance.isOccupiedToggle2 = true;
                        }
                        else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.startEndEvent.name)//Long push and Release occupied
                        {
                            // startEnd claims the long push and the release together without
                            // setting isOccupied.
                            newInstance.isOccupiedShort = instance.isOccupiedShort;
                            newInstance.isOccupied = instance.isOccupied;
                            newInstance.isOccupiedLong = true;
                            newInstance.isOccupiedRelease = true;
                            newInstance.isOccupiedToggle1 = instance.isOccupiedToggle1;
                            newInstance.isOccupiedToggle2 = instance.isOccupiedToggle2;
                        }
                        else if (ergonomie == MainWindow.listRoomController.room.externalScenario.scenarioName1) //Short occupied
                        {
                            // The five externalScenario names are compared only after all
                            // translator names, so if one equals a translated name, the translator
                            // branch handles it. Each of these five sets one gesture flag and,
                            // unlike the translator branches, never sets isOccupied.
                            newInstance.isOccupiedShort = true;
                            newInstance.isOccupied = instance.isOccupied;
                            newInstance.isOccupiedLong = instance.isOccupiedLong;
                            newInstance.isOccupiedRelease = instance.isOccupiedRelease;
                            newInstance.isOccupiedToggle1 = instance.isOccupiedToggle1;
                            newInstance.isOccupiedToggle2 = instance.isOccupiedToggle2;
                        }
                        else if (ergonomie == MainWindow.listRoomController.room.externalScenario.scenarioName2) //Long occupied
                        {
                            newInstance.isOccupiedShort = instance.isOccupiedShort;
                            newInstance.isOccupied = instance.isOccupied;
                            newInstance.isOccupiedLong = true;
                            newInstance.isOccupiedRelease = instance.isOccupiedRelease;
                            newInstance.isOccupiedToggle1 = instance.isOccupiedToggle1;
                            newInstance.isOccupiedToggle2 = instance.isOccupiedToggle2;
                        }
                        else if (ergonomie == MainWindow.listRoomController.room.externalScenario.scenarioName3) //Release occupied
                        {
                            newInstance.isOccupiedShort = instance.isOccupiedShort;
                            newInstance.isOccupied = instance.isOccupied;
                            newInstance.isOccupiedLong = instance.isOccupiedLong;
                            newInstance.isOccupiedRelease = true;
                            newInstance.isOccupiedToggle1 = instance.isOccupiedToggle1;
                            newInstance.isOccupiedToggle2 = instance.isOccupiedToggle2;
                        }
                        else if (ergonomie == MainWindow.listRoomController.room.externalScenario.scenarioName4) //Toggle 1 occupied
                        {
                            newInstance.isOccupiedShort = instance.isOccupiedShort;
                            newInstance.isOccupied = instance.isOccupied;
                            newInstance.isOccupiedLong = instance.isOccupiedLong;
                            newInstance.isOccupiedRelease = instance.isOccupiedRelease;
                            newInstance.isOccupiedToggle1 = true;
                            newInstance.isOccupiedToggle2 = instance.isOccupiedToggle2;
                        }
                        else if (ergonomie == MainWindow.listRoomController.room.externalScenario.scenarioName5) //Toggle 2 occupied
                        {
                            newInstance.isOccupiedShort = instance.isOccupiedShort;
                            newInstance.isOccupied = instance.isOccupied;
                            newInstance.isOccupiedLong = instance.isOccupiedLong;
                            newInstance.isOccupiedRelease = instance.isOccupiedRelease;
                            newInstance.isOccupiedToggle1 = instance.isOccupiedToggle1;
                            newInstance.isOccupiedToggle2 = true;
                        }
                        else//Ergonomie not specifed, general occupation
                        {
                            // An ergonomics string that matches none of the names above occupies
                            // every gesture of the instance.
                            newInstance.isOccupied = true;
                            newInstance.isOccupiedShort = true;
                            newInstance.isOccupiedLong = true;
                            newInstance.isOccupiedRelease = true;
                            newInstance.isOccupiedToggle1 = true;
                            newInstance.isOccupiedToggle2 = true;
                        }
                    }
                    //Else not linked, assignee variables like before
                    else
                    {
                        // Instances not linked to this scenario keep all six flags, so this method
                        // never releases an occupation.
                        newInstance.isOccupiedRelease = instance.isOccupiedRelease;
                        newInstance.isOccupied = instance.isOccupied;
                        newInstance.isOccupiedLong = instance.isOccupiedLong;
                        newInstance.isOccupiedShort = instance.isOccupiedShort;
                        newInstance.isOccupiedToggle1 = instance.isOccupiedToggle1;
                        newInstance.isOccupiedToggle2 = instance.isOccupiedToggle2;
                    }

                    //Update new parameters in object
                    if (indexInput == -1)
                    {
                        // A room-level source holds one instance, so the loop runs once for these
                        // indexes. The assignment replaces that instance and the owning object is
                        // saved right away.
                        MainWindow.listRoomController.room.VirtualKeycard.instance = newInstance;
                        DataAccessTool.UpdateVirtualKeycard(MainWindow.listRoomController.room.VirtualKeycard);
                    }
                    else if (indexInput == -2)
                    {
                        // The scheduler is looked up again with the same sceneName rule. RemoveAt
                        // followed by Insert at the same index puts the updated scheduler back
                        // without changing the list order, and then it is saved.
                        int ind = MainWindow.listRoomController.room.schedulers.FindIndex(sched => sched.sceneName == ergonomie);
                        AProject.Scheduler scheduler = new AProject.Scheduler();
                        scheduler = MainWindow.listRoomController.room.schedulers[ind];
                        scheduler.instance = newInstance;
                        MainWindow.listRoomController.room.schedulers.RemoveAt(ind);
                        MainWindow.listRoomController.room.schedulers.Insert(ind, scheduler);
                        DataAccessTool.UpdateScheduler(scheduler);
                    }
                    else if (indexInput == -3)
                    {
                        MainWindow.listRoomController.room.pms.instance = newInstance;
                        DataAccessTool.UpdatePms(MainWindow.listRoomController.room.pms);
                    }
                    else if (indexInput == -4)
                    {
                        MainWindow.listRoomController.room.externalScenario.instance = newInstance;
                        DataAccessTool.UpdateExternalScenario(MainWindow.listRoomController.room.externalScenario);
                    }
                    else
                    {
                        // For peripherals, an instance with a positive id already exists in
                        // storage and is only queued for the bulk update after the loop. Any other
                        // instance is created at once.
                        AProject.Peripheral peripheral = MainWindow.listRoomController.room.peripherals[indexInput];
                        if (newInstance.instanceId > 0)
                        {
                            // The queued copy takes peripheralId from the peripheral at indexInput
                            // rather than from the instance, so the stored row is tied to the
                            // peripheral being edited.
                            AProject.Instance instanceObj = new AProject.Instance();
                            instanceObj.instanceId = newInstance.instanceId;
                            instanceObj.name = newInstance.name;
                            instanceObj.peripheralId = peripheral.peripheralId;
                            instanceObj.isOccupied = newInstance.isOccupied;
                            instanceObj.numInstance = newInstance.numInstance;
                            instanceObj.isOccupiedShort = newInstance.isOccupiedShort;
                            instanceObj.isOccupiedLong = newInstance.isOccupiedLong;
                            instanceObj.isOccupiedRelease = newInstance.isOccupiedRelease;
                            instanceObj.isOccupiedToggle1 = newInstance.isOccupiedToggle1;
                            instanceObj.isOccupiedToggle2 = newInstance.isOccupiedToggle2;
                            instanceObj.IsInScenario = newInstance.IsInScenario;

                            listUpdatedPoints.Add(instanceObj);
                        }
                        else
                        {
                            // Creation returns the new database id, which is put on newInstance.
                            // The entry added to the peripheral's input list below then carries
                            // the id, and later calls take the update path for it.
                            int instanceId = DataAccessTool.CreateInputInstance(newInstance.name, peripheral.peripheralId, newInstance.isOccupied, newInstance.numInstance,newInstance.isOccupiedShort ,
                                newInstance.isOccupiedLong , newInstance.isOccupiedRelease, newInstance.isOccupiedToggle1, newInstance.isOccupiedToggle2, newInstance.IsInScenario);
                            newInstance.instanceId = instanceId;
                        }
                    }

                    // Every processed instance is added here, whatever the source type, but the
                    // list is only used for peripherals.
                    listUpdatedPeripheral.Add(newInstance);
                }

                //Update the database
                if (indexInput != -1 && indexInput != -2 && indexInput != -3 && indexInput != -4)
                {
                    // Existing peripheral instances are written in one bulk call after the loop,
                    // whereas room-level sources were saved on their single pass.
                    DataAccessTool.UpdateBulkInputInstance(listUpdatedPoints);
                    // A new Peripheral is built from the current one's fields, with listinput
                    // replaced by the updated instances.
                    AProject.Peripheral periph = new AProject.Peripheral();
                    periph.peripheralId = MainWindow.listRoomController.room.peripherals[indexInput].peripheralId;
                    periph.id = MainWindow.listRoomController.room.peripherals[indexInput].id;
                    periph.indexPeripheral = MainWindow.listRoomController.room.peripherals[indexInput].indexPeripheral;
                    periph.parentIndex = MainWindow.listRoomController.room.peripherals[indexInput].parentIndex;
                    periph.info = MainWindow.listRoomController.room.peripherals[indexInput].info;
                    periph.InputOrOutput = MainWindow.listRoomController.room.peripherals[indexInput].InputOrOutput;
                    periph.listinput = listUpdatedPeripheral;
                    periph.listOutput = MainWindow.listRoomController.room.peripherals[indexInput].listOutput;
                    periph.listPositionInRc = MainWindow.listRoomController.room.peripherals[indexInput].listPositionInRc;
                    periph.media = MainWindow.listRoomController.room.peripherals[indexInput].media;
                    periph.periphUnits = MainWindow.listRoomController.room.peripherals[indexInput].periphUnits;
                    periph.reference = MainWindow.listRoomController.room.peripherals[indexInput].reference;
                    periph.listObjectObi = MainWindow.listRoomController.room.peripherals[indexInput].listObjectObi;
                    periph.type = MainWindow.listRoomController.room.peripherals[indexInput].type;

                    // Removing and inserting at the same index keeps the peripheral order, which
                    // matters because peripherals are addressed by position, as indexInput does
                    // here.
                    MainWindow.listRoomController.room.peripherals.RemoveAt(indexInput);
                    MainWindow.listRoomController.room.peripherals.Insert(indexInput, periph);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Save the scenarios in the database
        /// </summary>
        /// <param name="flowControllerId"></param>
        /// <param name="listScenario"></param>
        public void SaveScenarios(int flowControllerId, List<AProject.Scenario> listScenario)
        {
            // Saves the scenarios in two passes. The first pass creates new scenarios and
            // bulk-updates existing ones, so every scenario has an id. The second pass rewrites
            // each scenario's input instances, scenes and outputs using that id. The order matters
            // because these child rows are keyed on scenarioId, which is 0 for a scenario not yet
            // created. Exceptions are caught and logged, so a failure can leave only part of the
            // list saved.
            try
            {
                List<AProject.Scenario> listScenarioUpdate = new List<AProject.Scenario>();

                for(int i = 0; i < listScenario.Count; i++)
                {
                    AProject.Scenario scenario = listScenario[i];
                    AProject.Scenario newScenario = new AProject.Scenario();
                    // A scenarioId of 0 marks a scenario that is not yet stored.
                    int id = scenario.scenarioId;
                    // flowControllerId comes from the argument and overrides whatever the scenario
                    // carried, so all scenarios in the list are saved under one flow controller.
                    newScenario.flowControllerId = flowControllerId;
                    newScenario.scenarioId = scenario.scenarioId;
                    newScenario.name = scenario.name;
                    newScenario.indexPeripheral = scenario.indexPeripheral;
                    newScenario.ergonomics = scenario.ergonomics;
                    newScenario.selectedPosition = scenario.selectedPosition;

                    string nameIdsErgonomics = "";
                    string nameModuleErgonomics = "";
                    // The translator splits the ergonomics value into an identifier name and a
                    // module name, which are stored next to the displayed text.
                    MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(scenario.ergonomics, out nameIdsErgonomics, out nameModuleErgonomics);

                    newScenario.nameIdsErgonomics = nameIdsErgonomics;
                    newScenario.nameModuleErgonomics = nameModuleErgonomics;

                    if (id == 0)
                    {
                        // The new id is written to both the saved copy and the list entry. The
                        // entry is reassigned to listScenario[i] so that the second pass reads the
                        // new id from the list.
                        id = DataAccessTool.CreateScenario(newScenario);
                        scenario.scenarioId = id;
                        newScenario.scenarioId = id;
                        listScenario[i] = scenario;
                    }
                    else
                    {
                        // Existing scenarios are gathered here and written by one
                        // UpdateBulkScenario call after the loop; new scenarios are not in that
                        // list.
                        listScenarioUpdate.Add(newScenario);
                    }
                }

                //Update the database
                DataAccessTool.UpdateBulkScenario(listScenarioUpdate);

                //UPDATE THE SCENARIO INSTANCES
                List<AProject.InputInstanceSelected> listScenarioInstance = new List<InputInstanceSelected>();
                List<AProject.ScenarioScene> listScenarioScene = new List<ScenarioScene>();
                // listScenarioInstance and listScenarioOutputInstance gather rows that already
                // exist, so each kind is updated with one bulk call after all scenarios are
                // processed.
                List<AProject.ScenarioOutput> listScenarioOutputInstance = new List<AProject.ScenarioOutput>();

                for (int i = 0; i < listScenario.Count; i++)
                {
                    AProject.Scenario scenario = listScenario[i];
                    // id is the stored id ensured by the first pass. The scenario's scenes are
                    // deleted first and recreated below, so each save stores its scenes with fresh
                    // ids.
                    int id = scenario.scenarioId;

                    //Delete current instance
                    DataAccessTool.DeleteScenarioScenesFromScenario(id);

                    //Input instance
                    if (scenario.selectedInputInstance.Count != 0)
                    {
                        // Input instances with id 0 are created, and their new id and scenarioId
                        // are written back into the scenario's list. The others are queued for the
                        // bulk update with scenarioId set to this scenario.
                        for (int x = 0; x < scenario.selectedInputInstance.Count; x++)
                        {
                            AProject.InputInstanceSelected instance = scenario.selectedInputInstance[x];

                            //Set the parameters
                            AProject.InputInstanceSelected instanceObj = new AProject.InputInstanceSelected();
                            int instanceId = instance.inputInstanceSelectedId;
                            instanceObj.inputInstanceSelectedId = instance.inputInstanceSelectedId;
                            instanceObj.inputInstanceName = instance.inputInstanceName;
                            instanceObj.scenarioId = id;

                            //Instance creation or structure update
                            if (instanceId == 0)
                            {
                                instanceId = DataAccessTool.CreateScenarioInstance(instanceObj);
                                instance.inputInstanceSelectedId = instanceId;
                                instance.scenarioId = instanceObj.scenarioId;
                                //Update the item
                                scenario.selectedInputInstance[x] = instance;
                            }
                            else
                                listScenarioInstance.Add(instanceObj);
                        }
                    }

                    //Scenarios Scene
                    if (scenario.scenarioScenes.Count != 0)
                    {
                        // Every scene is created anew, since the old ones were deleted above. Its
                        // state and priority are first split into identifier and module names for
                        // storage.
                        for (int x = 0; x < scenario.scenarioScenes.Count; x++)
                        {
                            AProject.ScenarioScene currentInstance = scenario.scenarioScenes[x];
                            currentInstance.scenarioId = id;
                            string nameIdsState = "";
                            string nameModuleState = "";

                            MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(currentInstance.state, out nameIdsState, out nameModuleState);

                            currentInstance.nameIdsState = nameIdsState;
                            currentInstance.nameModuleState = nameModuleState;

                            int instanceId = currentInstance.sceneId;

                            string nameIdsPriority = "";
                            string nameModulePriority = "";

                            MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(currentInstance.setting.priority, out nameIdsPriority, out nameModulePriority);

                            currentInstance.setting.nameIdsPriority = nameIdsPriority;
                            currentInstance.setting.nameModulePriority = nameModulePriority;

                            instanceId = DataAccessTool.CreateScenarioScene(currentInstance);
                            // After creation, the list entry is read again and only its sceneId is
                            // changed before it is written back, so the in-memory scene carries
                            // its database id.
                            currentInstance = scenario.scenarioScenes[x];
                            currentInstance.sceneId = instanceId;
                            scenario.scenarioScenes[x] = currentInstance;
                        }
                    }

                    //Scenarios instances
                    if (scenario.scenarioOutputs.Count != 0)
                    {
                        //Get outputs instance in database
                        List<AProject.ScenarioOutput> listScenarioOutputUpdate = DataAccessTool.GetScenarioOutputInstances(scenario.scenarioId);

                        for (int x = 0; x < scenario.scenarioOutputs.Count; x++)
                        {
                            AProject.ScenarioOutput output = scenario.scenarioOutputs[x];

                            //Update the output id
                            AProject.ScenarioOutput outputscenario = DataAccessTool.GetScenarioOutputInstance(id, output.output.number, output.output.instance.numInstance);

                            output.output.outputId = outputscenario.output.outputId;
                            int instanceId = output.output.outputId;

                            AProject.ScenarioOutput instanceObj = output;
                            instanceObj.scenarioId = id;
                            //Instance creation or structure update
                            if (instanceId == 0)
                            {
                                // A new output gets its id and scenarioId written back into the
                                // scenario's list, so the window's copy matches storage.
                                instanceId = DataAccessTool.CreateScenarioOutputInstance(instanceObj);
                                output.scenarioId = id;
                                output.output.outputId = instanceId;
                                scenario.scenarioOutputs[x] = output;
                            }
                            else
                            {
                                listScenarioOutputInstance.Add(instanceObj);
                                // Removing the matched id from the stored list keeps it out of the
                                // delete call that follows.
                                listScenarioOutputUpdate.RemoveAll(obj => obj.output.outputId == output.output.outputId);
                            }
                        }
                        //Delete the not updated id
                        DataAccessTool.DeleteBulkScenarioOutputInstance(listScenarioOutputUpdate);
                    }

                }

                //Update in database
                DataAccessTool.UpdateBulkScenarioInstance(listScenarioInstance);
                DataAccessTool.UpdateBulkScenarioScene(listScenarioScene);
                DataAccessTool.UpdateBulkScenarioOutputInstance(listScenarioOutputInstance);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }

        }

        #endregion

        #region FUNCTIONS

        /// <summary>
        /// Save the current scenario
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BT_Save_Click(object sender, RoutedEventArgs e)
        {
            // Save decides whether the window may close. The location combo box is refreshed in
            // either case; only on success are validation and scenario selection refreshed in the
            // room steps, before CloseWindow.
            try
            {
                //Save in the database
                bool isFinished = Save();
                CB_Location.Items.Refresh();

                if (isFinished == true)
                {
                    MainWindow.listRoomController.menu.stepsForARoom.validationConfig();
                    MainWindow.listRoomController.menu.stepsForARoom.ScenarioSelected();

                    //Close the window 
                    CloseWindow();
                }
            }
            catch (Exception exept)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exept);
            }
        }

        /// <summary>
        /// Save the current scenario and let the user add an other scenario
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BT_AddContinue_Click(object sender, RoutedEventArgs e)
        {
            // Saves and, on success, resets the window for a new scenario while keeping the
            // command source that was checked. Nothing is reset when Save returns false, so the
            // entered data stays in the form.
            try
            {
                //Save in the database
                bool isFinished = Save();

                if (isFinished == true)
                {
                    //Resset the window
                    this.Name = "";

                    // Holds the label of the checked command radio button. The list is rebuilt
                    // below, and the button with the same label is checked again.
                    String saveCommandUsed = "";

                    //Command
                    foreach (UC.Tools.UC_RadioBoxCommand item in LB_ListCommand.Items)
                    {
                        // IsChecked is a nullable bool, so comparing it with true treats null as
                        // unchecked.
                        if (item.RB_Command.IsChecked == true)
                        {
                            saveCommandUsed = item.RB_Command.Content.ToString();
                        }
                    }

                    //Reset all the field in the page
                    LB_ListCommand.Items.Clear();

                    // Peripherals offered as command sources are inputs, or in/out devices other
                    // than relay control boxes, excluding user interfaces and reference folders.
                    // Their info text is both the button label and the key used to restore the
                    // selection.
                    foreach (AProject.Peripheral peripheral in MainWindow.listRoomController.room.peripherals)
                    {
                        if (peripheral.InputOrOutput == TypeInOut.In || (peripheral.InputOrOutput == TypeInOut.InOut && peripheral.type != PeripheralType.RelayControlBox))
                            if (peripheral.type != PeripheralType.UserInterface && peripheral.type != PeripheralType.ReferenceFolder)
                            {
                                UC.Tools.UC_RadioBoxCommand radioButtoncommand = new UC.Tools.UC_RadioBoxCommand();
                                // Sharing GROUPNAMERADIOBOXCOMMAND makes the buttons mutually
                                // exclusive even though each sits in its own list item.
                                radioButtoncommand.RB_Command.GroupName = GROUPNAMERADIOBOXCOMMAND;
                                radioButtoncommand.RB_Command.Content = peripheral.info;
                                radioButtoncommand.RB_Command.Checked += RB_Command_Checked;

                                LB_ListCommand.Items.Add(radioButtoncommand);

                                if (peripheral.info == saveCommandUsed)
                                {
                                    // The button is added and its Checked handler attached before
                                    // IsChecked is set, so restoring the selection runs
                                    // RB_Command_Checked for it.
                                    radioButtoncommand.RB_Command.IsChecked = true;
                                }
                            }
                    }                    
                    // Room-level sources get a button only when they are active. For these,
                    // IsChecked is set before the Checked handler is attached, so restoring them
                    // does not run RB_Command_Checked.
                    if (MainWindow.listRoomController.room.VirtualKeycard.isActive)
                    {
                        UC.Tools.UC_RadioBoxCommand virtualKeycard = new UC.Tools.UC_RadioBoxCommand();
                        virtualKeycard.RB_Command.GroupName = GROUPNAMERADIOBOXCOMMAND;
                        // The virtual keycard, PMS and external scenario are matched against the
                        // translated names their buttons show. The scheduler is never re-checked.
                        if (saveCommandUsed == MainWindow.translatorManager.translatorManagerVariables.virtualKeycard.name)
                            virtualKeycard.RB_Command.IsChecked = true;
                        virtualKeycard.RB_Command.Content = MainWindow.translatorManager.translatorManagerVariables.virtualKeycard.name;
                        virtualKeycard.RB_Command.Checked += RB_Command_Checked;
                        LB_ListCommand.Items.Add(virtualKeycard);
                    }
                    // A single scheduler button stands for all schedulers and appears when at
                    // least one of them is active.
                    if (MainWindow.listRoomController.room.schedulers.Exists(scheduler => scheduler.isActive))
                    {
                        UC.Tools.UC_RadioBoxCommand scheduler = new UC.Tools.UC_RadioBoxCommand();
                        scheduler.RB_Command.GroupName = GROUPNAMERADIOBOXCOMMAND;
                        scheduler.RB_Command.Content = MainWindow.translatorManager.translatorManagerVariables.scheduler.name;
                        scheduler.RB_Command.Checked += RB_Command_Checked;
                        LB_ListCommand.Items.Add(scheduler);
                    }
                    if (MainWindow.listRoomController.room.pms.isActive)
                    {
                        UC.Tools.UC_RadioBoxCommand pms = new UC.Tools.UC_RadioBoxCommand();
                        pms.RB_Command.GroupName = GROUPNAMERADIOBOXCOMMAND;
                        if (saveCommandUsed == MainWindow.translatorManager.translatorManagerVariables.pms.name)
                            pms.RB_Command.IsChecked = true;
                        pms.RB_Command.Content = MainWindow.translatorManager.translatorManagerVariables.pms.name;
                        pms.RB_Command.Checked += RB_Command_Checked;
                        LB_ListCommand.Items.Add(pms);
                    }
                    if (MainWindow.listRoomController.room.externalScenario.isActive)
                    {
                        UC.Tools.UC_RadioBoxCommand externalScenario= new UC.Tools.UC_RadioBoxCommand();
                        externalScenario.RB_Command.GroupName = GROUPNAMERADIOBOXCOMMAND;
                        if (saveCommandUsed == MainWindow.translatorManager.translatorManagerVariables.externalScenario.name)
                            externalScenario.RB_Command.IsChecked = true;
                        externalScenario.RB_Command.Content = MainWindow.translatorManager.translatorManagerVariables.externalScenario.name;
                        externalScenario.RB_Command.Checked += RB_Command_Checked;
                        LB_ListCommand.Items.Add(externalScenario);
                    }

                    //Reset the parameters...
                    Data dc = new Data();
                    // A fresh Data object with an empty name and typology becomes the DataContext
                    // further down, clearing the bound fields. The typology combo box is emptied
                    // directly.
                    dc.TheLocation = new UC.Tools.Configuration.UC_ListBoxLocationScenario();
                    dc.TheNameScenario = "";
                    dc.TheTypology = "";
                    CB_Typology.Items.Clear();

                    // Each scene list that exists is sent back to its first page with the "all"
                    // filter and no checked outputs or scenes, and its filter box is set to its
                    // first entry.
                    if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneBasic != null)
                    {
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneBasic.pagingPressed = 1;
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneBasic.LoadList(MainWindow.translatorManager.translatorManagerVariables.all, MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneBasic, MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario, new List<ScenarioOutput>(), new List<ScenarioScene>());
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneBasic.CB_Filter.SelectedIndex = 0;
                    }

                    if (MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced!= null)
                    {
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.pagingPressed = 1;
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.LoadList(MainWindow.translatorManager.translatorManagerVariables.all, MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced, MainWindow.listRoomController.menu.stepsForARoom.scenarios.windowAddScenario, new List<ScenarioOutput>(), new List<ScenarioScene>());
                        MainWindow.listRoomController.menu.stepsForARoom.scenarios.ucSceneAdvanced.CB_Filter.SelectedIndex = 0;
                    }

                    // The shared selection lists in the scenarios step are replaced with empty
                    // ones, so the next scenario starts with nothing checked.
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOuputCheck = new List<ScenarioOutput>();
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.listOutputHearderTabCheck = new List<string>();
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.listSceneCheck = new List<ScenarioScene>();
                    MainWindow.listRoomController.menu.stepsForARoom.scenarios.listErgoSelected = new List<string>();
                    // The DataContext is set after the scene lists are reset. Validation and
                    // scenario selection are then refreshed as in BT_Save_Click, but the window
                    // stays open.
                    this.DataContext = (object)dc;
                    //Reset validation
                    MainWindow.listRoomController.menu.stepsForARoom.validationConfig();
                    MainWindow.listRoomController.menu.stepsForARoom.ScenarioSelected();
                }
            }
            catch (Exception exept)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exept);
            }
        }

        /// <summary>
        /// Get the differents lacation available for the differents typology
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CB_Typology_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //Get the current value of typology
            try
            {
                // The selected typology becomes the window's ergonomie field, which other methods
                // read. buildingPosition fills the location choices for it and hands back the item
                // to select, and the location box is disabled when it is left with no items.
                ergonomie = (String)CB_Typology.SelectedItem;

                itemSelected = new UC.Tools.Configuration.UC_ListBoxLocationScenario();
                buildingPosition(reference, indexPeriphInput, ergonomie, out itemSelected);

                CB_Location.SelectedItem = itemSelected;

                if (CB_Location.Items.Count == 0)
                {
                    CB_Location.IsEnabled = false;
                }
                else
                    CB_Location.IsEnabled = true;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion
    }
}
