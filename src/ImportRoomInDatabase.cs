/*
 * Writes the room held by MainWindow.listRoomController into the database and keeps a running
 * import counter that raises PropertyChanged, so bound views can follow the import.
 * SaveImportedConfiguration is the only public method. It updates the room row, then saves the
 * peripherals with their child rows, then the optional virtual keycard, schedulers, PMS and
 * external scenario, then the scenarios, advanced links, system management, transfer settings and
 * supervisions. Most steps follow one pattern: create or update parent rows one at a time to get
 * their ids, stamp those ids on child rows gathered into flat lists, bulk-insert each list, then
 * read the rows back into the in-memory room so it carries database ids. Each private step catches
 * and reports its own exceptions, so a failure inside one step does not stop the steps after it.
 */
using System.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.ClassesRessouces.Tools;
using static Product_Configuration_Tool.AProject;

using Product_Configuration_Tool.DataModel;

using System.ComponentModel;
using System.Reflection;
using static Product_Configuration_Tool.Device_Object;


namespace Product_Configuration_Tool
{
    public class ImportRoomInDatabase : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing value for CurrentImportedCount; it starts at zero and this class only ever
        /// increases it.
        /// </summary>
        private int _currImportedCount;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given sender and arguments; the null check skips the
        /// call when nothing has subscribed.
        /// </summary>
        protected virtual void OnCounterChanged(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(sender, e);
            }
        }

        /// <summary>
        /// Running count of imported items, increased by each save step; changing it raises
        /// PropertyChanged with the name CurrentImportedCount.
        /// </summary>
        public int CurrentImportedCount
        {
            get
            {
                return _currImportedCount;
            }

            set
            {

                // An equal value raises no event, so adding zero (for example the count of an
                // empty bulk list) notifies nobody.
                if (_currImportedCount != value)
                {
                    _currImportedCount = value;
                    OnCounterChanged(this, new PropertyChangedEventArgs("CurrentImportedCount"));
                }
            }
        }


        public void SaveImportedConfiguration()
        {

            try
            {

                // A room without an ElementName is treated as nothing to save, and the method
                // returns without touching the database.
                if (MainWindow.listRoomController.room.ElementName != null)
                {
                    var dateCreate = MainWindow.listRoomController.room.CreateDate;
                    var creationDate = MainWindow.listRoomController.room.CreateDate;
                    // The room row is updated first, and every later step keys its rows on
                    // room.ElementId.
                    SaveRoomNode(MainWindow.listRoomController.room, creationDate);
                    SavePeripherals(MainWindow.listRoomController.room.ElementId, MainWindow.listRoomController.room.peripherals);
                    // The keycard, PMS and external scenario are each created only when active,
                    // and the returned object replaces the in-memory one. These DataAccessTool
                    // calls have no catch of their own here, so if one throws, the outer catch
                    // reports it and every save after it is skipped.
                    if (MainWindow.listRoomController.room.VirtualKeycard.isActive)
                    {
                        MainWindow.listRoomController.room.VirtualKeycard = DataAccessTool.CreateVirtualKeycard(MainWindow.listRoomController.room.VirtualKeycard, MainWindow.listRoomController.room.ElementId);
                    }
                    // Schedulers are saved only when the list holds exactly five entries; with any
                    // other count, none are written.
                    if (MainWindow.listRoomController.room.schedulers.Count == 5)
                    {
                        DataAccessTool.DuplicateBulkSckeduler(MainWindow.listRoomController.room.schedulers, MainWindow.listRoomController.room.ElementId);
                    }
                    if (MainWindow.listRoomController.room.pms.isActive)
                    {
                       MainWindow.listRoomController.room.pms = DataAccessTool.CreatePms(MainWindow.listRoomController.room.ElementId, MainWindow.listRoomController.room.pms);
                    }

                    if (MainWindow.listRoomController.room.externalScenario.isActive)
                    {
                        MainWindow.listRoomController.room.externalScenario = DataAccessTool.CreateExternalScenario(MainWindow.listRoomController.room.ElementId, MainWindow.listRoomController.room.externalScenario);
                    }

                    // Scenarios are passed through even when the list is empty, while advanced
                    // links and supervisions are skipped when their lists are empty.
                    SaveScenarios(MainWindow.listRoomController.room.ElementId, MainWindow.listRoomController.room.scenarios);

                    if (MainWindow.listRoomController.room.advancedLinks.Count > 0)
                    {
                        SaveAdvancedLink(MainWindow.listRoomController.room.ElementId, MainWindow.listRoomController.room.advancedLinks);
                    }

                    // System management and transfer come from the controller rather than the
                    // room, and both are saved on every run.
                    SaveSystemManagement(MainWindow.listRoomController.room.ElementId, MainWindow.listRoomController.systemManagement);
                    SaveTransfer(MainWindow.listRoomController.room.ElementId, MainWindow.listRoomController.transfert);
                    if (MainWindow.listRoomController.room.supervisions.Count > 0)
                    {
                        SaveSupervision(MainWindow.listRoomController.room.ElementId, MainWindow.listRoomController.room.supervisions);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are reported at low priority with the general code and not rethrown, so
                // the caller gets no signal that saving stopped.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Updates the room row identified by room.ElementId, stamping it with the current time as
        /// the modification date and the running assembly version.
        /// </summary>
        private void SaveRoomNode(FlowController room, DateTime creationDate)
        {
            try
            {
                // The note column takes the first peripheral's info, while the room's own Note
                // goes to the description. With an empty peripheral list, this index throws, the
                // catch logs it, and the room row is left unchanged.
                var note = room.peripherals[0].info;
                var description = room.Note;
                var modificationDate = DateTime.Now;
                // Version of the executing assembly in its four-part dotted text form, so the
                // saved room records which build wrote it.
                var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                var timeZone = room.TimeZone;
                DataAccessTool.UpdateFlowController(room.ElementId, description, creationDate, modificationDate, note, version,timeZone);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }


        /// <summary>
        /// Saves each peripheral in list order, then bulk-inserts their inputs, outputs, positions
        /// and objects, then the object properties, and finally reloads every child list from the
        /// database into the same peripherals list.
        /// </summary>
        private void SavePeripherals(int flowControllerId, List<AProject.Peripheral> peripherals)
        {
            try
            {
                List<Instance> listInputInstances = new List<Instance>();
                List<Output> listOutputInstances = new List<Output>();
                List<Instance> listPositionInRcInstance = new List<Instance>();
                List<ObjectSCS> listObjectObi = new List<ObjectSCS>();
                List<Property> listProperty = new List<Property>();

                for (int i = 0; i < peripherals.Count; i++)
                {
                    var peripheral = peripherals[i];
                    // One unit of progress is counted per peripheral before any database call, so
                    // a peripheral that later fails is still counted.
                    CurrentImportedCount += 1;
                    string peripheralInfo = peripheral.info;
                    var peripheralType = peripheral.type;
                    string address = i.ToString();
                    string subnetAddress = peripheral.id;
                    MediaType periphreralMedia = peripheral.media;
                    TypeInOut inputOrOutput = peripheral.InputOrOutput;
                    PeripheralUnit unit = peripheral.periphUnits;
                    // A null or empty version is saved as an empty string.
                    string version = String.IsNullOrEmpty(peripheral.version) ? "" : peripheral.version;
                    int peripheralId = peripheral.peripheralId;
                    // The list position serves as both the address text and the stored index, so
                    // the first peripheral is saved with index 0.
                    int index = i;
                    int parentIndex = peripheral.parentIndex;
                    string nameModuleSettingMechanical = "";
                    string nameIDSSettingMechanical = "";
                    // Only mechanical peripherals get translation names for their reference; all
                    // others are stored with empty strings.
                    if (peripheral.media == MediaType.MECHANICAL)
                    {
                        MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(peripheral.reference, out nameModuleSettingMechanical, out nameIDSSettingMechanical);
                    }

                    // The first matching check decides the reference. A reference that contains
                    // the single-push name but is not exactly that name has the name replaced by
                    // 1P, keeping the rest, and the double-push, single-switch and double-switch
                    // names map the same way to 2P, 1S and 2S. A reference equal to one of those
                    // names alone falls through unchanged.
                    string reference = "";
                    if (peripheral.reference.Contains(MainWindow.translatorManager.translatorManagerVariables.singlePush.name) && peripheral.reference != MainWindow.translatorManager.translatorManagerVariables.singlePush.name)
                    {
                        reference = peripheral.reference.Replace(MainWindow.translatorManager.translatorManagerVariables.singlePush.name, "1P");
                    }
                    else if (peripheral.reference.Contains(MainWindow.translatorManager.translatorManagerVariables.doublePush.name) && peripheral.reference != MainWindow.translatorManager.translatorManagerVariables.doublePush.name)
                    {
                        reference = peripheral.reference.Replace(MainWindow.translatorManager.translatorManagerVariables.doublePush.name, "2P");
                    }
                    else if (peripheral.reference.Contains(MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name) && peripheral.reference != MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name)
                    {
                        reference = peripheral.reference.Replace(MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name, "1S");
                    }
                    else if (peripheral.reference.Contains(MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name) && peripheral.reference != MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name)
                    {
                        reference = peripheral.reference.Replace(MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name, "2S");
                    }
                    else if (peripheral.reference.Contains(MainWindow.translatorManager.translatorManagerVariables.aSwitch))
                    {
                        reference = peripheral.reference.Replace(MainWindow.translatorManager.translatorManagerVariables.aSwitch, "6P");
                    }
                    else if (peripheral.reference.Contains(MainWindow.translatorManager.translatorManagerVariables.aPush))
                    {
                        reference = peripheral.reference.Replace(MainWindow.translatorManager.translatorManagerVariables.aPush, "3P");
                    }
                    else
                    {
                        reference = peripheral.reference;
                    }

                    // A positive id means the peripheral already has a row and is updated. Zero or
                    // a negative id creates a row, and the new id is written onto the peripheral
                    // so its child rows and the later passes use it.
                    if (peripheralId > 0)
                    {
                        DataAccessTool.UpdatePeripheral(peripheralId, peripheralInfo, subnetAddress, flowControllerId, inputOrOutput, unit, reference, version, index
                            , parentIndex, nameModuleSettingMechanical, nameIDSSettingMechanical, peripheralType);
                    }
                    else
                    {
                        MediaType media = MediaType.ROOMCONTROLLER;
                        if (!string.IsNullOrEmpty(periphreralMedia.ToString()))
                        {
                            media = periphreralMedia;
                        }
                        peripheralId = DataAccessTool.CreatePeripheral(peripheralInfo, subnetAddress, media, flowControllerId, inputOrOutput, unit, reference, version, index
                        , parentIndex, nameModuleSettingMechanical, nameIDSSettingMechanical,peripheralType);
                        peripheral.peripheralId = peripheralId;
                    }

                    // Child rows are only collected here, each stamped with the peripheral's id,
                    // and are inserted in bulk after the loop so one call covers all peripherals.
                    if (peripheral.listinput.Count> 0)
                    {
                        var listModifiedInputInstances = new List<Instance>();
                        foreach (var item in peripheral.listinput)
                        {
                            var tmp = item;
                            tmp.peripheralId = peripheral.peripheralId;
                            listModifiedInputInstances.Add(tmp);
                        }
                        listInputInstances.AddRange(listModifiedInputInstances);
                    }

                    // Outputs are kept only for peripherals typed Out or InOut; outputs on an In
                    // peripheral are neither saved nor reloaded.
                    if (peripheral.InputOrOutput == TypeInOut.Out || peripheral.InputOrOutput == TypeInOut.InOut)
                    {
                        if (peripheral.listOutput.Count > 0 && peripheral.listOutput != null)
                        {
                            var listModifiedOutputInstances = new List<Output>();
                            foreach (var item in peripheral.listOutput)
                            {
                                var tmp = item;
                                // Outputs carry the owning id in indexPeripheral rather than in
                                // peripheralId.
                                tmp.indexPeripheral = peripheral.peripheralId;
                                listModifiedOutputInstances.Add(tmp);
                            }
                            listOutputInstances.AddRange(listModifiedOutputInstances);
                        }
                    }

                    if (peripheral.listPositionInRc.Count > 0 && peripheral.listPositionInRc != null)
                    {
                        List<Instance> listModified = new List<Instance>();
                        for (int j = 0; j < peripheral.listPositionInRc.Count; j++)
                        {
                            var item = peripheral.listPositionInRc[j];
                            item.peripheralId = peripheral.peripheralId;
                            listModified.Add(item);
                        }

                        listPositionInRcInstance.AddRange(listModified);
                    }

                    if (peripheral.listObjectObi.Count > 0 && peripheral.listObjectObi != null)
                    {
                        List<ObjectSCS> listModified = new List<ObjectSCS>();
                        foreach (var item in peripheral.listObjectObi)
                        {
                            var tmp = item;
                            tmp.peripheralId = peripheral.peripheralId;
                            listModified.Add(tmp);
                        }
                        listObjectObi.AddRange(listModified);
                    }

                    // Thermostat masters and slaves get their thermo row created at once, and the
                    // returned record replaces infoThermo.
                    if (peripheral.type.IsThermostatSlaveOrMaster())
                    {
                        peripheral.infoThermo = DataAccessTool.CreateThermo(peripheral.infoThermo, peripheral.peripheralId);
                    }

                    // Writes the modified peripheral back into the caller's list so the new id and
                    // thermo record stay with the room.
                    peripherals[i] = peripheral;
                    // Parameter settings are stored only for SCS peripherals with a non-empty
                    // list.
                    if (peripheral.listParameters != null && peripheral.listParameters.Any() && peripheral.media == MediaType.SCS)
                    {
                        DataAccessTool.CreateBulkParameterSettings(peripheral.peripheralId, peripheral.listParameters);
                    }
                }
                // The bulk inserts run only after every peripheral has an id. Inputs, outputs and
                // objects add their counts to the progress total, while positions are inserted
                // without being counted.
                DataAccessTool.CreateBulkInputInstance(listInputInstances);
                CurrentImportedCount += listInputInstances.Count();
                DataAccessTool.CreateBulkOutputInstance(listOutputInstances);
                CurrentImportedCount += listOutputInstances.Count();
                DataAccessTool.CreateBulkPositionInRCInstance(listPositionInRcInstance);
                DataAccessTool.CreateBulkObjectObi(listObjectObi);
                CurrentImportedCount += listObjectObi.Count();
                // Properties need the database id of their object, and the result of the object
                // bulk insert is not used, so objects are read back per peripheral and paired with
                // the local list by position: the k-th row read is taken as the k-th local object.
                // This relies on GetObjectObis returning rows in insertion order, and if it
                // returns fewer rows than the local list, the indexing throws and no properties
                // are saved.
                for (int i = 0; i < peripherals.Count; i++)
                {
                    var peripheral = peripherals[i];
                    var recupObjectObi = DataAccessTool.GetObjectObis(peripheral.peripheralId);
                    for (int k = 0; k < peripheral.listObjectObi.Count; k++)
                    {
                        var elem = peripheral.listObjectObi[k];
                        var recup = recupObjectObi[k];
                        elem.objectSCSId = recup.objectSCSId;
                        List<Property> listModified = new List<Property>();
                        foreach (var item in elem.listeProperties)
                        {
                            var tmp = item;
                            // Each property points to its object through objectObiId, set from the
                            // read-back objectSCSId.
                            tmp.objectObiId = recup.objectSCSId;
                            listModified.Add(tmp);
                        }
                        listProperty.AddRange(listModified);
                        peripheral.listObjectObi[k] = elem;
                    }
                }
                // All properties for all peripherals go in one bulk call, and their count is added
                // to the progress total.
                DataAccessTool.CreateBulkObjectObiProperty(listProperty);
                CurrentImportedCount += listProperty.Count();
                // The final pass replaces each peripheral's child lists with what the database now
                // holds, so the in-memory room carries the stored ids for inputs, outputs,
                // positions and objects.
                for (int i = 0; i < peripherals.Count; i++)
                {
                    var peripheral = peripherals[i];
                    peripheral.listinput = DataAccessTool.GetInputInstances(peripheral.peripheralId);

                    if (peripheral.InputOrOutput == TypeInOut.Out || peripheral.InputOrOutput == TypeInOut.InOut)
                    {
                        peripheral.listOutput = DataAccessTool.GetOutputInstances(peripheral.peripheralId);
                        List<Output> newList = new List<Output>();
                        for (int j = 0; j < peripheral.listOutput.Count; j++)
                        {
                            var output = peripheral.listOutput[j];
                            // Read-back outputs are stamped again with the owning peripheral id
                            // before being kept.
                            output.indexPeripheral = peripheral.peripheralId;
                            newList.Add(output);
                        }
                        peripheral.listOutput = newList;
                    }

                    peripheral.listPositionInRc = DataAccessTool.GetPositionInRCInstances(peripheral.peripheralId);
                    var objectObi = DataAccessTool.GetObjectObis(peripheral.peripheralId);
                    var listObjObi = new List<ObjectSCS>();
                    foreach (var item in objectObi)
                    {
                        // Each object is rebuilt with its id, active flag, name and property list
                        // before being stored on the peripheral.
                        ObjectSCS objectCopy = new ObjectSCS();
                        objectCopy.objectSCSId = item.objectSCSId;
                        objectCopy.isActif = item.isActif;
                        objectCopy.objectName = item.objectName;
                        objectCopy.listeProperties = item.listeProperties;
                        listObjObi.Add(objectCopy);
                    }
                    peripheral.listObjectObi = listObjObi;
                    peripherals[i] = peripheral;
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }


        /// <summary>
        /// Creates every scenario as a new row, whatever scenarioId it held before, then
        /// bulk-inserts their selected inputs, outputs and scenes, and reloads all three lists for
        /// each scenario from the database.
        /// </summary>
        private void SaveScenarios(int flowControllerId, List<Scenario> listScenario)
        {
            try
            {
                List<InputInstanceSelected> listScenarioInstance = new List<InputInstanceSelected>();
                List<ScenarioScene> listStateScene = new List<ScenarioScene>();
                List<ScenarioOutput> listScenarioOutputInstance = new List<ScenarioOutput>();
                for (int i = 0; i < listScenario.Count; i++)
                {
                    Scenario scenario = listScenario[i];
                    var scenarioId = scenario.scenarioId;
                    string name = scenario.name;
                    int peripheralId = scenario.indexPeripheral;
                    string ergo = scenario.ergonomics;
                    string selectedPosition = scenario.selectedPosition;
                    string nameIDsErgo = "";
                    string nameModuleErgo = "";
                    // Translates the ergonomics reference into the ids name and the module name
                    // that are stored beside it.
                    MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(scenario.ergonomics, out nameIDsErgo, out nameModuleErgo);
                    // The returned id replaces the scenario's old id and is stamped on every child
                    // row gathered below.
                    scenarioId = DataAccessTool.CreateScenario(name, flowControllerId, peripheralId, ergo, selectedPosition , nameIDsErgo,nameModuleErgo);
                    scenario.scenarioId = scenarioId;
                    listScenario[i] = scenario;
                    CurrentImportedCount += 1;
                    // On sauvegarder ScenarioInstance
                    if (scenario.selectedInputInstance.Count != 0)
                    {
                        for (int j = 0; j < scenario.selectedInputInstance.Count; j++)
                        {
                            InputInstanceSelected inputInstanceselecdted = scenario.selectedInputInstance[j];
                            inputInstanceselecdted.scenarioId = scenarioId;
                            listScenarioInstance.Add(inputInstanceselecdted);
                        }
                    }
                    // Scenes are copied into new ScenarioScene values under the new id. Null or
                    // empty trade values become empty strings, and both the state and the priority
                    // get their translation names looked up.
                    if (scenario.scenarioScenes.Count != 0)
                    {
                        for (int j = 0; j < scenario.scenarioScenes.Count; j++)
                        {
                            ScenarioScene scenarioScene = scenario.scenarioScenes[j];
                            ScenarioScene stateScene;
                            stateScene = new ScenarioScene();
                            stateScene.scenarioId = scenarioId;
                            stateScene.state = scenarioScene.state;
                            stateScene.indexPeripheral = scenarioScene.indexPeripheral;
                            stateScene.numInstance = scenarioScene.numInstance;
                            stateScene.indexOutputChoise = scenarioScene.indexOutputChoise;
                            stateScene.setting.priority = scenarioScene.setting.priority;
                            stateScene.setting.trocValue = String.IsNullOrEmpty(scenarioScene.setting.trocValue) ? "" : scenarioScene.setting.trocValue;
                            stateScene.setting.trocValueDim = String.IsNullOrEmpty(scenarioScene.setting.trocValueDim) ? "" : scenarioScene.setting.trocValueDim;
                            string nameIDsState = "";
                            string nameModuleState = "";
                            MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(scenarioScene.state, out nameIDsState, out nameModuleState);
                            stateScene.nameIdsState = nameIDsState;
                            stateScene.nameModuleState = nameModuleState;
                            
                            string nameIDsPriority = "";
                            string nameModulePriority = "";

                            MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(scenarioScene.setting.priority, out nameIDsPriority, out nameModulePriority);
                            stateScene.setting.nameIdsPriority = nameIDsPriority;
                            stateScene.setting.nameModulePriority = nameModulePriority;

                            listStateScene.Add(stateScene);
                        }
                    }

                    // Outputs are rebuilt field by field under the new scenario id, including a
                    // new Instance carrying the name, instance number and every occupied flag.
                    if (scenario.scenarioOutputs.Count != 0)
                    {
                        for (int j = 0; j < scenario.scenarioOutputs.Count; j++)
                        {
                            var elem = scenario.scenarioOutputs[j].output;
                            ScenarioOutput stateScene;
                            stateScene = new ScenarioOutput();
                            stateScene.scenarioId = scenarioId;
                            stateScene.output.name = elem.name;
                            stateScene.output.number = elem.number;
                            stateScene.output.choiceOfModeOfUse = elem.choiceOfModeOfUse;
                            stateScene.output.indexPeripheral = elem.indexPeripheral;
                            stateScene.output.instance = new Instance();
                            stateScene.output.instance.name = elem.instance.name;
                            stateScene.output.instance.isOccupied = elem.instance.isOccupied;
                            stateScene.output.instance.numInstance = elem.instance.numInstance;
                            stateScene.output.instance.isOccupiedShort = elem.instance.isOccupiedShort;
                            stateScene.output.instance.isOccupiedLong = elem.instance.isOccupiedLong;
                            stateScene.output.instance.isOccupiedRelease = elem.instance.isOccupiedRelease;
                            stateScene.output.instance.isOccupiedToggle1 = elem.instance.isOccupiedToggle1;
                            stateScene.output.instance.isOccupiedToggle2 = elem.instance.isOccupiedToggle2;

                            listScenarioOutputInstance.Add(stateScene);
                        }

                    }
                }

                // The three bulk inserts run once for all scenarios, and each adds its row count
                // to the progress total.
                DataAccessTool.CreateBulkScenarioInstance(listScenarioInstance);
                CurrentImportedCount += listScenarioInstance.Count();
                DataAccessTool.CreateBulkScenarioOutputInstance(listScenarioOutputInstance);
                CurrentImportedCount += listScenarioOutputInstance.Count();
                DataAccessTool.CreateBulkScenarioScene(listStateScene);
                CurrentImportedCount += listStateScene.Count();



                // Reload pass: selected inputs keep only their id and name, scenes are taken as
                // read, and outputs are stamped with the scenario id before the scenario is
                // written back to the list.
                for (int i = 0; i < listScenario.Count; i++)
                {
                    Scenario scenario = listScenario[i];
                    var recupInstance =Product_Configuration_Tool.DataAccess.DataAccessTool.GetScenarioInstances(scenario.scenarioId);
                    List<InputInstanceSelected> selectedInputs = new List<InputInstanceSelected>();
                    for (int j = 0; j < recupInstance.Count(); j++)
                    {
                        var elem = recupInstance[j];
                        InputInstanceSelected inputSelected = new InputInstanceSelected();
                        inputSelected.inputInstanceSelectedId = elem.inputInstanceSelectedId;
                        inputSelected.inputInstanceName = elem.inputInstanceName;
                        selectedInputs.Add(inputSelected);
                    }
                    scenario.selectedInputInstance = selectedInputs;
                    scenario.scenarioScenes = Product_Configuration_Tool.DataAccess.DataAccessTool.GetScenarioScenes(scenario.scenarioId);

                    var recupcenarioOutput = Product_Configuration_Tool.DataAccess.DataAccessTool.GetScenarioOutputInstances(scenario.scenarioId);
                    var listOutputTmp = new List<ScenarioOutput>();
                    for (int y = 0; y < recupcenarioOutput.Count(); y++)
                    {
                        var tmp = recupcenarioOutput[y];
                        tmp.scenarioId = scenario.scenarioId;
                        listOutputTmp.Add(tmp);
                    }
                    scenario.scenarioOutputs = listOutputTmp;
                    listScenario[i] = scenario;
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Stamps each link with the room id and its list position as indexOrder, inserts all links
        /// in one call, then copies the database ids back onto the local links by position.
        /// </summary>
        private void SaveAdvancedLink(int flowControllerId, List<MAP_DATA_LINE> listMapDataAvanced)
        {
            try
            {
                List<MAP_DATA_LINE> listMapDAta = new List<MAP_DATA_LINE>();
                List<MAP_DATA_LINE> listRecupMapData = new List<MAP_DATA_LINE>();
                for (int i = 0; i < listMapDataAvanced.Count; i++)
                {
                    MAP_DATA_LINE mapDataLine;
                    mapDataLine = listMapDataAvanced[i];
                    mapDataLine.flowControllerId = flowControllerId;
                    mapDataLine.indexOrder = i;
                    // Each link adds two plus the current list size to the counter, so three links
                    // add 3, 4 and 5, giving 12 in all.
                    CurrentImportedCount += 1;
                    CurrentImportedCount += 1;
                    listMapDAta.Add(mapDataLine);
                    CurrentImportedCount += listMapDAta.Count();
                }
                DataAccessTool.CreateBulkAdvancedLink(listMapDAta);
                // The read-back holds every advanced link stored for the room, and its i-th row is
                // assigned to the i-th local link, so each id lands on the matching link only when
                // the rows come back in indexOrder.
                var recup = DataAccessTool.GetAdvancedLinks(flowControllerId);
                for (int i = 0; i < recup.Count(); i++)
                {
                    var mapData = listMapDataAvanced[i];
                    mapData.advancedLinkId = recup[i].advancedLinkId;
                    listMapDataAvanced[i] = mapData;
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }
        /// <summary>
        /// Updates the system management row when it already has a positive id, and otherwise
        /// creates one and records the new id and room id on the controller's systemManagement.
        /// </summary>
        private void SaveSystemManagement(int flowControllerId, SystemManagement systemManagement)
        {
            try
            {
                var systemManagementId = systemManagement.systemManagementId;
                bool isStatic = systemManagement.isStatic;
                // Null or empty network strings are saved as empty strings, and the BACnet
                // instance is saved in its text form.
                string ipAddress = String.IsNullOrEmpty(systemManagement.ipAddress) ? "" : systemManagement.ipAddress;
                string ipMaskAddress =  String.IsNullOrEmpty(systemManagement.ipMaskAddress) ? "" : systemManagement.ipMaskAddress;
                string gateawy = String.IsNullOrEmpty(systemManagement.gateway) ? "" : systemManagement.gateway;
                string dnsServer = String.IsNullOrEmpty(systemManagement.dnsServer) ? "" : systemManagement.dnsServer;
                string bacnetInstance = systemManagement.bacnetInstance.ToString();
                string sntpServer = String.IsNullOrEmpty(systemManagement.sntpServer) ? "" : systemManagement.sntpServer;
                bool isSntp = systemManagement.isSntp;
                bool isBacnetOpen = systemManagement.isBacnetOpen;
                if (systemManagementId > 0)
                {
                    DataAccessTool.UpdateSystemManagement(systemManagementId, flowControllerId, isStatic, ipAddress, ipMaskAddress, gateawy, dnsServer, bacnetInstance, sntpServer, isSntp,isBacnetOpen);
                }
                else
                {
                    systemManagementId = DataAccessTool.CreateSystemManagement(flowControllerId, isStatic, ipAddress, ipMaskAddress, gateawy, dnsServer, bacnetInstance, sntpServer, isSntp, isBacnetOpen);
                    // The new id is written on MainWindow.listRoomController.systemManagement
                    // rather than on the parameter, so a later save of that object takes the
                    // update branch.
                    MainWindow.listRoomController.systemManagement.systemManagementId = systemManagementId;
                    MainWindow.listRoomController.systemManagement.flowControllerId = flowControllerId;
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }

        }

        /// <summary>
        /// Uses the same create-or-update rule as system management, applied to the transfer flags;
        /// on create, the new id is stored on the controller's transfert.
        /// </summary>
        private void SaveTransfer(int flowControllerId, Transfert transfert)
        {
            try
            {
                var idTransfer = transfert.transferId;
                bool connectionStatus = transfert.connectionStatus;
                bool fileTransfert = transfert.fileTransfert;
                bool reset = transfert.reset;
                bool scsConf = transfert.scsConf;
                bool test = transfert.test;
                if (idTransfer > 0)
                {
                    DataAccessTool.UpdateTransfer(idTransfer, flowControllerId, connectionStatus, fileTransfert, reset, scsConf, test);
                }
                else
                {
                    idTransfer = DataAccessTool.CreateTransfer(flowControllerId, connectionStatus, fileTransfert, reset, scsConf, test);
                    MainWindow.listRoomController.transfert.transferId = idTransfer;
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Rebuilds every supervision entry with the room id, copying the value and all trigger and
        /// release event fields, inserts them in one call, then replaces room.supervisions with the
        /// rows read back.
        /// </summary>
        private void SaveSupervision(int flowControllerId, List<ModuleValueSupervision> listSupervision)
        {
            try
            {
                List<ModuleValueSupervision> listModuleSupervison = new List<ModuleValueSupervision>();
                for (int i = 0; i < listSupervision.Count; i++)
                {
                    ModuleValueSupervision supervision = listSupervision[i];
                    ModuleValueSupervision value;
                    value = new ModuleValueSupervision();
                    value.flowControllerId = flowControllerId;
                    // The mode name is turned into text and parsed back into
                    // SupervisionStruct.ModuleSupervision. A name that is not a member of that
                    // enum makes Enum.Parse throw, and then nothing is inserted, because the bulk
                    // call comes after the loop.
                    value.modeName = (SupervisionStruct.ModuleSupervision)Enum.Parse(typeof(SupervisionStruct.ModuleSupervision), supervision.modeName.ToString());
                    value.value = supervision.value;
                    value.eventTriggerRelease = new EventTriggerRelease();
                    value.eventTriggerRelease.triggerEventName = supervision.eventTriggerRelease.triggerEventName;
                    value.eventTriggerRelease.triggerEventNameIds = supervision.eventTriggerRelease.triggerEventNameIds;
                    value.eventTriggerRelease.triggerEventNameModule = supervision.eventTriggerRelease.triggerEventNameModule;
                    value.eventTriggerRelease.triggerSelectedPosition = supervision.eventTriggerRelease.triggerSelectedPosition;
                    value.eventTriggerRelease.releaseEventName = supervision.eventTriggerRelease.releaseEventName;
                    value.eventTriggerRelease.releaseEventNameIds = supervision.eventTriggerRelease.releaseEventNameIds;
                    value.eventTriggerRelease.releaseEventNameModule = supervision.eventTriggerRelease.releaseEventNameModule;
                    value.eventTriggerRelease.releaseSelectedPosition = supervision.eventTriggerRelease.releaseSelectedPosition;

                    listModuleSupervison.Add(value);

                }
                DataAccessTool.CreateBulkSupervision(listModuleSupervison);
                
                // The old list object is emptied and then replaced by the database rows;
                // supervisions do not add to the progress counter.
                MainWindow.listRoomController.room.supervisions.Clear();

                MainWindow.listRoomController.room.supervisions = DataAccessTool.GetSupervisions(flowControllerId);


            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }
    }
}
