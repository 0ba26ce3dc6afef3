/*
 * Static data-access wrappers over the shared dbProject for flow controllers, room controllers and
 * peripherals: create, read, update, delete, and a full duplication of a flow controller. Each
 * method catches its own exceptions, reports them through App.managedError at low priority, and
 * then returns a fallback: -1 for ids and counts, false, an empty collection, or a
 * default-constructed object. Read methods turn each DataRow into a model object and swap short
 * codes in the reference for translated names. DuplicateFlowController links peripherals through
 * list positions: source ids become positions before copying, and positions become the new ids
 * afterwards. Deletion removes a peripheral's dependent configuration rows before the peripheral
 * row itself.
 */
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.ClassesRessouces.Tools;
using Product_Configuration_Tool.Database.Class;
using Product_Configuration_Tool.DataModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;

namespace Product_Configuration_Tool.DataAccess
{
    public partial class DataAccessTool
    {
        /// <summary>
        /// Copies a flow controller and its content under spaceId. A new flow controller is created
        /// first. Thermostat and virtual-keycard links to peripherals are then recorded as
        /// positions in the source peripherals list, each peripheral is duplicated, and the new
        /// peripherals are read back. Each stored position is resolved to the id of the peripheral
        /// at the same position in that new list. The schedulers, PMS, external scenario, advanced
        /// links, scenarios, transfer, system management and supervision data follow. The catch
        /// only logs, so items created before a failing step are not removed by this method.
        /// </summary>
        public static void DuplicateFlowController(FlowController flowControllerToDuplicate, int spaceId)
        {
            try
            {
                // Every later step hangs off this new id. If creation fails, the wrapper returns
                // -1 and nothing else is copied.
                int newFlowControllerId = CreateFlowController(flowControllerToDuplicate.ElementName, spaceId, flowControllerToDuplicate.Note, flowControllerToDuplicate.TimeZone);
                if (newFlowControllerId == -1)
                {
                    return;
                }

                // Holds copies of the thermostat peripherals whose actuator and pump links have
                // been turned into positions. The real linked ids are filled in only after the new
                // peripherals exist.
                List<Peripheral> listThermostatReformed = new List<Peripheral>();

                for (int index = 0; index < flowControllerToDuplicate.peripherals.Count(); index++)
                {
                    // Only thermostat masters and slaves carry actuator and pump settings to
                    // relink. Every other peripheral is copied later without this step.
                    if (flowControllerToDuplicate.peripherals[index].type.IsThermostatSlaveOrMaster())
                    {
                        Peripheral peripheral = new Peripheral();
                        // Peripheral is a struct, so this is a copy of the source peripheral. The
                        // lists assigned below replace the copy's actuator and pump lists.
                        peripheral = flowControllerToDuplicate.peripherals[index];
                        //Actuators
                        List<ActuatorPumpSetting> tempListActuator = new List<ActuatorPumpSetting>();

                        foreach (ActuatorPumpSetting theActuator in flowControllerToDuplicate.peripherals[index].infoThermo.listActuatorSetting)
                        {
                            ActuatorPumpSetting newActuator = new ActuatorPumpSetting();
                            newActuator = theActuator;
                            // FindIndex gives the position of the linked peripheral in the source
                            // list, or -1 if no peripheral there has that id. Example: source ids
                            // [101, 102, 103] and an actuator 103 give position 2.
                            newActuator.actuatorId = flowControllerToDuplicate.peripherals.FindIndex(p => p.peripheralId == theActuator.actuatorId);
                            tempListActuator.Add(newActuator);
                        }

                        peripheral.infoThermo.listActuatorSetting = tempListActuator;

                        List<ActuatorPumpSetting> tempListPump = new List<ActuatorPumpSetting>();
                        foreach (ActuatorPumpSetting thePump in flowControllerToDuplicate.peripherals[index].infoThermo.listPumpSetting)
                        {
                            ActuatorPumpSetting newActuator = new ActuatorPumpSetting();
                            newActuator = thePump;
                            // Pumps are translated the same way as actuators, so a pump id missing
                            // from the list also ends up as -1.
                            newActuator.actuatorId = flowControllerToDuplicate.peripherals.FindIndex(p => p.peripheralId == thePump.actuatorId);
                            tempListPump.Add(newActuator);
                        }

                        peripheral.infoThermo.listPumpSetting = tempListPump;

                        listThermostatReformed.Add(peripheral);
                    }
                }

                // First keycard pass: while the source ids still exist, door contact and sensor
                // ids are turned into positions in the source peripherals list.
                if (flowControllerToDuplicate.VirtualKeycard.isActive)
                {
                    List<int> doorContactList = new List<int>();
                    foreach (int periphId in flowControllerToDuplicate.VirtualKeycard.listDoorContact)
                    {
                        // The BacNet activation marker is not a peripheral id, so it passes
                        // through unchanged instead of being looked up.
                        if (periphId == (int)VKActivationMode.BacNet)
                            doorContactList.Add((int)VKActivationMode.BacNet);
                        else
                        {
                            int periphFlowControllerIndex = flowControllerToDuplicate.peripherals.FindIndex(p => p.peripheralId == periphId);
                            // A door contact id that matches no peripheral is stored as -1 and
                            // skipped in the second pass.
                            doorContactList.Add(periphFlowControllerIndex);
                        }
                    }
                    // The position lists are written back onto the VirtualKeycard of the flow
                    // controller that was passed in. The second pass reads them from there.
                    flowControllerToDuplicate.VirtualKeycard.listDoorContact = doorContactList;

                    List<int> sensorList = new List<int>();
                    foreach (int periphId in flowControllerToDuplicate.VirtualKeycard.listSensor)
                    {
                        // Unlike door contacts, sensors have no -5 case. An unknown id becomes -1
                        // here, and it is dropped in the pass below.
                        int periphFlowControllerIndex = flowControllerToDuplicate.peripherals.ToList().FindIndex(p => p.peripheralId == periphId);
                        sensorList.Add(periphFlowControllerIndex);
                    }
                    flowControllerToDuplicate.VirtualKeycard.listSensor = sensorList;
                }

                // Each source peripheral is duplicated under the new flow controller, in list
                // order. The position lookups below depend on that order.
                foreach (Peripheral peripheral in flowControllerToDuplicate.peripherals)
                {
                    Peripheral newPeripheral = peripheral;
                    if (peripheral.media == MediaType.ROOMCONTROLLER)
                    {
                        // A room controller with no parameters loaded in memory gets them from the
                        // database first, so the copy does not lose them.
                        if (peripheral.listParameters is null || !peripheral.listParameters.Any())
                        {
                            //Do when list is empty
                            newPeripheral.listParameters = GetParameterList4ItemId(peripheral.peripheralId);
                        }
                    }
                    DuplicatePeripheral(newPeripheral, newFlowControllerId, import: false);
                }

                // Reads back the new peripherals. Position N in this list is treated as the copy
                // of source position N, so GetPeripherals must return them in the same order in
                // which they were duplicated.
                List<Peripheral> listNewPeripheral = GetPeripherals(newFlowControllerId);

                // Second keycard pass: each stored position becomes the id of the new peripheral
                // at that position. The -1 entries are dropped and the BacNet marker is kept.
                // Example: position 2 with new ids [201, 202, 203] gives 203.
                if (flowControllerToDuplicate.VirtualKeycard.isActive)
                {
                    List<int> doorContactList = new List<int>();
                    foreach (int periphId in flowControllerToDuplicate.VirtualKeycard.listDoorContact)
                    {
                        if (periphId == (int)VKActivationMode.BacNet)
                            doorContactList.Add((int)VKActivationMode.BacNet);
                        else if (periphId != -1)
                            doorContactList.Add(listNewPeripheral[periphId].peripheralId);
                    }
                    flowControllerToDuplicate.VirtualKeycard.listDoorContact = doorContactList;

                    List<int> sensorList = new List<int>();
                    // A sensor stored as -1 in the first pass is left out of the new list.
                    foreach (int periphId in flowControllerToDuplicate.VirtualKeycard.listSensor)
                        if (periphId != -1)
                            sensorList.Add(listNewPeripheral[periphId].peripheralId);
                    flowControllerToDuplicate.VirtualKeycard.listSensor = sensorList;

                    // Written only after both lists hold ids of the new peripherals.
                    DuplicateVirtualKeycard(flowControllerToDuplicate.VirtualKeycard, newFlowControllerId);
                }

                // Builds the final thermostat settings for the copies, using the new peripheral
                // ids now that they exist.
                List<Peripheral> newListThemostatReformeds = new List<Peripheral>();
                for (int index = 0; index < listThermostatReformed.Count(); index++)
                {
                    Peripheral theNewThermostat = new Peripheral();
                    theNewThermostat = listThermostatReformed[index];

                    // The copied thermostat sits at the same position as its source, which is
                    // found by the source id still held here.
                    int peripheralId = flowControllerToDuplicate.peripherals.FindIndex(p => p.peripheralId == theNewThermostat.peripheralId);
                    // Example: source ids [101, 102, 103] and thermostat 102 give position 1. With
                    // new ids [201, 202, 203], the copy is keyed as 202.
                    theNewThermostat.peripheralId = listNewPeripheral[peripheralId].peripheralId;

                    //Actuator
                    List<ActuatorPumpSetting> tempListActuatorSetting = new List<ActuatorPumpSetting>();
                    foreach (ActuatorPumpSetting actuatorSetting in listThermostatReformed[index].infoThermo.listActuatorSetting)
                    {
                        ActuatorPumpSetting newActuator = new ActuatorPumpSetting();
                        newActuator = actuatorSetting;
                        // A -1 stands for a link that matched no source peripheral in the first
                        // loop. It stays -1 because it has no counterpart in the new list.
                        if (actuatorSetting.actuatorId != -1)
                            newActuator.actuatorId = listNewPeripheral[actuatorSetting.actuatorId].peripheralId;
                        else
                            newActuator.actuatorId = -1;
                        tempListActuatorSetting.Add(newActuator);
                    }

                    theNewThermostat.infoThermo.listActuatorSetting = tempListActuatorSetting;

                    //Pump
                    List<ActuatorPumpSetting> tempListPumpSetting = new List<ActuatorPumpSetting>();
                    foreach (ActuatorPumpSetting pumpSetting in listThermostatReformed[index].infoThermo.listPumpSetting)
                    {
                        ActuatorPumpSetting newActuator = new ActuatorPumpSetting();
                        newActuator = pumpSetting;
                        if (pumpSetting.actuatorId != -1)
                            newActuator.actuatorId = listNewPeripheral[pumpSetting.actuatorId].peripheralId;
                        else
                            newActuator.actuatorId = -1;
                        tempListPumpSetting.Add(newActuator);
                    }

                    theNewThermostat.infoThermo.listPumpSetting = tempListPumpSetting;

                    newListThemostatReformeds.Add(theNewThermostat);
                }

                // Thermostat settings are stored under the new peripheral ids, so this must run
                // after the peripherals have been duplicated and read back.
                foreach (Peripheral peripheral in newListThemostatReformeds)
                {
                    DuplicateThermo(peripheral.infoThermo, peripheral.peripheralId);
                }

                // The remaining parts of the flow controller are copied under the new flow
                // controller id. They do not depend on the peripheral id translation above.
                DuplicateBulkSckeduler(flowControllerToDuplicate.schedulers, newFlowControllerId);

                // PMS and the external scenario are copied only when their isActive flag is set.
                // The other parts below are passed on whatever they contain.
                if (flowControllerToDuplicate.pms.isActive)
                {
                    DuplicatePms(flowControllerToDuplicate.pms, newFlowControllerId);
                }

                if (flowControllerToDuplicate.externalScenario.isActive)
                {
                    DuplicateExternalScenario(flowControllerToDuplicate.externalScenario, newFlowControllerId);
                }

                DuplicateBulkAdvancedLink(flowControllerToDuplicate.advancedLinks, newFlowControllerId);
                DuplicateBulkScenario(flowControllerToDuplicate.scenarios, newFlowControllerId);
                DuplicateTransfer(flowControllerToDuplicate.TransferSynthesis, newFlowControllerId);
                DuplicateSystemManagement(flowControllerToDuplicate.SystemManagementSynthesis, newFlowControllerId);
                DuplicateBulkSupervision(flowControllerToDuplicate.supervisions, newFlowControllerId);
            }
            catch (Exception ex)
            {
                // Any exception in the steps above stops the duplication at that point and is only
                // logged. The caller gets no signal that the copy is incomplete.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Returns true when dbProject lists at least one element container under parentId. It also
        /// returns false when the query throws, so a false result can mean "none" or "error".
        /// </summary>
        public static bool HasSubElementContainer(int parentId)
        {
            bool result = false;

            try
            {
                result = dbProject.GetElementContainerList(parentId).Rows.Count > 0;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

            return result;
        }

        #region RoomController

        /// <summary>
        /// Creates a room controller row with zero units and a zero offset, returns the new id, or
        /// returns -1 if the database call throws. The MAC address is stored in the identifier slot
        /// of the generic CreatePeripheral call.
        /// </summary>
        public static int CreateRoomController(string name, string macAddress, int flowControllerId, string reference, string version)
        {
            try
            {
                PeripheralUnit pUnits = new PeripheralUnit
                {
                    nbOfUnits = 0,
                    unitOffset = 0
                };
                // Fixed values for a room controller: in/out type, peripheral index 0, parent
                // index -1, empty nameIds and nameModule, and the RoomController peripheral type.
                return dbProject.CreatePeripheral(name, macAddress, flowControllerId, MediaType.ROOMCONTROLLER, TypeInOut.InOut, pUnits, reference, version, 0, -1, "", "", PeripheralType.RoomController);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return -1;
        }

        /// <summary>
        /// Lists the room controllers of a flow controller, filtered to the ROOMCONTROLLER media
        /// type by the query. If reading a row throws, the controllers built before that row are
        /// still returned.
        /// </summary>
        public static ObservableCollection<DataModel.RoomController> GetRoomControllers(int flowControllerId)
        {
            ObservableCollection<DataModel.RoomController> roomControllers = new ObservableCollection<DataModel.RoomController>();

            try
            {
                foreach (DataRow dataRow in dbProject.GetPeripheralListFromMediaType(flowControllerId, MediaType.ROOMCONTROLLER).Rows)
                {
                    string identifier = dataRow["Identifier"].ToString();
                    string name = dataRow["Name"].ToString();
                    // Element_Id is the database id of the peripheral row and becomes
                    // RoomControllerId.
                    int roomControllerId = Convert.ToInt32(dataRow["Element_Id"]);

                    DataModel.RoomController roomController = new DataModel.RoomController();
                    roomController.RoomControllerId = roomControllerId;
                    roomController.Identifier = identifier;
                    roomController.Name = name;
                    roomController.FlowControllerId = flowControllerId;
                    roomControllers.Add(roomController);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return roomControllers;
        }

        /// <summary>
        /// Reads one room controller by its peripheral id. With no matching row, a default
        /// RoomController is returned. If several rows come back, the last one sets the fields.
        /// </summary>
        public static DataModel.RoomController GetRoomController(int roomControllerId)
        {
            DataModel.RoomController roomController = new DataModel.RoomController();

            try
            {
                foreach (DataRow dataRow in dbProject.GetPeripheral(roomControllerId).Rows)
                {
                    string identifier = dataRow["Identifier"].ToString();
                    string name = dataRow["Name"].ToString();
                    // FlowController_Id is converted through its string form, so a null column
                    // makes Convert.ToInt32 throw, and only the catch handles it.
                    int flowControllerId = Convert.ToInt32(dataRow["FlowController_Id"].ToString());

                    roomController.Identifier = identifier;
                    roomController.Name = name;
                    roomController.RoomControllerId = roomControllerId;
                    roomController.FlowControllerId = flowControllerId;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return roomController;
        }

        #endregion RoomController

        #region Peripheral

        /// <summary>
        /// Creates a peripheral row and returns the new id, or -1 if the database call throws.
        /// </summary>
        public static int CreatePeripheral(string name, string identifier, MediaType media, int flowControllerId, TypeInOut type, PeripheralUnit periphUnit, string reference, string version, int indexPeripheral, int parentIndex, string nameIds, string nameModule, PeripheralType peripheralType)
        {
            try
            {
                // This wrapper takes media before flowControllerId, but dbProject.CreatePeripheral
                // expects flowControllerId before media. Keep this order when changing either
                // signature.
                return dbProject.CreatePeripheral(name, identifier, flowControllerId, media, type, periphUnit, reference, version, indexPeripheral, parentIndex, nameIds, nameModule, peripheralType);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return -1;
        }

        /// <summary>
        /// Same insert, with the values taken from a Peripheral: info is the name, id is the
        /// identifier, and InputOrOutput is the in/out type. The peripheralId of the argument is
        /// not used, because the database gives the new id.
        /// </summary>
        public static int CreatePeripheral(Peripheral peripheral)
        {
            try
            {
                return dbProject.CreatePeripheral(peripheral.info, peripheral.id, peripheral.flowControllerId, peripheral.media, peripheral.InputOrOutput, peripheral.periphUnits, peripheral.reference, peripheral.version, peripheral.indexPeripheral, peripheral.parentIndex, peripheral.nameIds, peripheral.nameModule, peripheral.type);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return -1;
        }

        /// <summary>
        /// Tri-state result: 1 if any output instance of the project has this output number, 0 if
        /// none has it, and -1 if the query throws. Callers must tell -1 apart from 0.
        /// </summary>
        public static int ExistOutputInstance(int projectId, string outputNumber)
        {
            try
            {
                int exist = 0;
                foreach (DataRow dataRow in dbProject.GetOutputInstanceList(projectId).Rows)
                {

                    // The match is an exact, case-sensitive string comparison. The loop keeps
                    // scanning after a match, and the result stays 1.
                    if (dataRow["OutputNumber"].ToString().Equals(outputNumber))
                        exist = 1;
                }
                return exist;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return -1;
        }

        /// <summary>
        /// Builds the full Peripheral for every row of the flow controller, including its
        /// thermostat, inputs, positions in the room controller, OBI objects and outputs. Each row
        /// costs several extra queries. If any row fails to parse, the peripherals built so far are
        /// returned.
        /// </summary>
        public static List<Peripheral> GetPeripherals(int flowControllerId)
        {
            List<Peripheral> peripherals = new List<Peripheral>();

            try
            {
                foreach (DataRow dataRow in dbProject.GetPeripheralList(flowControllerId).Rows)
                {
                    string identifier = dataRow["Identifier"].ToString();
                    string name = dataRow["Name"].ToString();
                    int peripheralId = Convert.ToInt32(dataRow["Element_Id"]);
                    string reference = dataRow["Reference"].ToString();

                    // Short push codes in the reference are replaced with translated names. Only
                    // the first of 1P and 2P that matches is replaced.
                    if (reference.Contains("1P")) reference = reference.Replace("1P", MainWindow.translatorManager.translatorManagerVariables.singlePush.name);
                    else if (reference.Contains("2P")) reference = reference.Replace("2P", MainWindow.translatorManager.translatorManagerVariables.doublePush.name);

                    // This group is checked on its own, so a reference can get both a push and a
                    // switch replacement. Within the group, only the first match among 1S, 2S, 3P
                    // and 6P is replaced; for example, a reference with 1S and 3P only has 1S
                    // replaced.
                    if (reference.Contains("1S")) reference = reference.Replace("1S", MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name);
                    else if (reference.Contains("2S")) reference = reference.Replace("2S", MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name);
                    else if (reference.Contains("3P")) reference = reference.Replace("3P", MainWindow.translatorManager.translatorManagerVariables.aPush);
                    else if (reference.Contains("6P")) reference = reference.Replace("6P", MainWindow.translatorManager.translatorManagerVariables.aSwitch);

                    string version = dataRow["Version"].ToString();
                    TypeInOut type = (TypeInOut)Enum.Parse(typeof(TypeInOut), dataRow["Type"].ToString());
                    PeripheralUnit periphUnit = new PeripheralUnit
                    {
                        nbOfUnits = Convert.ToInt32(dataRow["NbUnit"]),
                        unitOffset = dataRow["OffsetUnit"] != DBNull.Value ? Convert.ToInt32(dataRow["OffsetUnit"]) : 0
                    };
                    string nameIds = dataRow["NameIds"].ToString();
                    string nameModule = dataRow["NameModule"].ToString();

                    // When both nameIds and nameModule are set, the translator rebuilds the
                    // reference from them and overwrites the text replacements above.
                    if (nameIds != "" && nameModule != "")
                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(nameIds, nameModule, out reference);

                    string media = dataRow["Media"].ToString();
                    int indexPeripheral = Convert.ToInt32(dataRow["IndexPeripheral"].ToString());
                    int parentIndex = 0;
                    // ParentIndex is read only when the column exists and is not null. Otherwise
                    // it stays 0.
                    if (dataRow.Table.Columns.Contains("ParentIndex") && dataRow["ParentIndex"] != DBNull.Value)
                    {
                        parentIndex = Convert.ToInt32(dataRow["ParentIndex"].ToString());
                    }

                    // Enum.Parse throws on a stored name that the enum does not define. The catch
                    // then ends the whole read.
                    MediaType mediaType = (MediaType)Enum.Parse(typeof(MediaType), media);
                    string type_ = dataRow["ElementType"].ToString();
                    PeripheralType peripheralType = (PeripheralType)Enum.Parse(typeof(PeripheralType), type_);

                    Peripheral peripheral = new Peripheral();
                    peripheral.peripheralId = peripheralId;
                    peripheral.id = identifier;
                    peripheral.info = name;
                    peripheral.flowControllerId = flowControllerId;
                    peripheral.reference = reference;
                    peripheral.version = version;
                    peripheral.InputOrOutput = type;
                    peripheral.periphUnits = periphUnit;
                    peripheral.media = mediaType;
                    peripheral.indexPeripheral = indexPeripheral;
                    peripheral.parentIndex = parentIndex;
                    peripheral.nameIds = nameIds;
                    peripheral.nameModule = nameModule;
                    peripheral.type = peripheralType;
                    // The thermostat information is loaded here. GetPeripheral and
                    // GetRoomControllerByFlowController do not load it.
                    peripheral.infoThermo = GetThermo(peripheralId);
                    peripheral.listinput = GetInputInstances(peripheralId);
                    peripheral.listPositionInRc = GetPositionInRCInstances(peripheralId);
                    // Copies IsInScenario from the input at the same index into each
                    // position-in-room-controller entry. This requires listinput to have at least
                    // as many entries as listPositionInRc.
                    for (int cpt = 0; cpt < peripheral.listPositionInRc.Count; cpt++)
                    {
                        AProject.Instance newPositionInRc = new AProject.Instance();
                        newPositionInRc = peripheral.listPositionInRc[cpt];
                        newPositionInRc.IsInScenario = peripheral.listinput[cpt].IsInScenario;
                        // The updated entry is put back at the same index, so the order of the
                        // list does not change.
                        peripheral.listPositionInRc.RemoveAt(cpt);
                        peripheral.listPositionInRc.Insert(cpt, newPositionInRc);
                    }

                    peripheral.listObjectObi = GetObjectObis(peripheralId);
                    peripheral.listOutput = GetOutputInstances(peripheralId);

                    peripherals.Add(peripheral);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return peripherals;
        }

        /// <summary>
        /// Light version of GetPeripherals: only the id, name, flow controller and raw reference,
        /// with no translated reference and no extra queries per row.
        /// </summary>
        public static List<Peripheral> GetSimplePeripherals(int flowControllerId)
        {
            List<Peripheral> peripherals = new List<Peripheral>();

            try
            {
                foreach (DataRow dataRow in dbProject.GetPeripheralList(flowControllerId).Rows)
                {
                    string identifier = dataRow["Identifier"].ToString();
                    string name = dataRow["Name"].ToString();
                    int peripheralId = Convert.ToInt32(dataRow["Element_Id"]);
                    string reference = dataRow["Reference"].ToString();

                    Peripheral peripheral = new Peripheral();
                    peripheral.peripheralId = peripheralId;
                    peripheral.info = name;
                    peripheral.flowControllerId = flowControllerId;
                    // The reference is stored as read, without the push and switch replacements
                    // used in GetPeripherals.
                    peripheral.reference = reference;
                    peripherals.Add(peripheral);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return peripherals;
        }

        /// <summary>
        /// Reads one peripheral by id, with the same reference translation and sub-lists as
        /// GetPeripherals. With no row, a default Peripheral is returned; with several rows, the
        /// last one wins.
        /// </summary>
        public static Peripheral GetPeripheral(int peripheralId)
        {
            Peripheral peripheral = new Peripheral();

            try
            {
                foreach (DataRow dataRow in dbProject.GetPeripheral(peripheralId).Rows)
                {
                    string identifier = dataRow["Identifier"].ToString();
                    string name = dataRow["Name"].ToString();
                    string reference = dataRow["Reference"].ToString();

                    // Same reference replacement rules as in GetPeripherals: one match from the
                    // push group and one from the switch group at most.
                    if (reference.Contains("1P")) reference = reference.Replace("1P", MainWindow.translatorManager.translatorManagerVariables.singlePush.name);
                    else if (reference.Contains("2P")) reference = reference.Replace("2P", MainWindow.translatorManager.translatorManagerVariables.doublePush.name);

                    if (reference.Contains("1S")) reference = reference.Replace("1S", MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name);
                    else if (reference.Contains("2S")) reference = reference.Replace("2S", MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name);
                    else if (reference.Contains("3P")) reference = reference.Replace("3P", MainWindow.translatorManager.translatorManagerVariables.aPush);
                    else if (reference.Contains("6P")) reference = reference.Replace("6P", MainWindow.translatorManager.translatorManagerVariables.aSwitch);

                    string version = dataRow["Version"].ToString();
                    TypeInOut type = (TypeInOut)Enum.Parse(typeof(TypeInOut), dataRow["Type"].ToString());
                    PeripheralUnit periphUnit = new PeripheralUnit
                    {
                        nbOfUnits = Convert.ToInt32(dataRow["NbUnit"]),
                        unitOffset = dataRow["OffsetUnit"] != DBNull.Value ? Convert.ToInt32(dataRow["OffsetUnit"]) : 0
                    };
                    string media = dataRow["Media"].ToString();
                    int indexPeripheral = Convert.ToInt32(dataRow["IndexPeripheral"].ToString());
                    string nameIds = dataRow["NameIds"].ToString();
                    string nameModule = dataRow["NameModule"].ToString();
                    if (nameIds != "" && nameModule != "")
                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(nameIds, nameModule, out reference);

                    int flowControllerId = Convert.ToInt32(dataRow["FlowController_Id"]);
                    MediaType mediaType = (MediaType)Enum.Parse(typeof(MediaType), media);
                    string type_ = dataRow["ElementType"].ToString();
                    PeripheralType peripheralType = (PeripheralType)Enum.Parse(typeof(PeripheralType), type_);

                    // Unlike GetPeripherals, parentIndex and infoThermo are not set here, so they
                    // keep the values of a new Peripheral.
                    peripheral.id = identifier;
                    peripheral.info = name;
                    peripheral.peripheralId = peripheralId;
                    peripheral.flowControllerId = flowControllerId;
                    peripheral.reference = reference;
                    peripheral.version = version;
                    peripheral.InputOrOutput = type;
                    peripheral.periphUnits = periphUnit;
                    peripheral.media = mediaType;
                    peripheral.indexPeripheral = indexPeripheral;
                    peripheral.nameIds = nameIds;
                    peripheral.nameModule = nameModule;
                    peripheral.type = peripheralType;
                    peripheral.listinput = GetInputInstances(peripheralId);
                    peripheral.listPositionInRc = GetPositionInRCInstances(peripheralId);
                    for (int cpt = 0; cpt < peripheral.listPositionInRc.Count; cpt++)
                    {
                        AProject.Instance newPositionInRc = new AProject.Instance();
                        newPositionInRc = peripheral.listPositionInRc[cpt];
                        newPositionInRc.IsInScenario = peripheral.listinput[cpt].IsInScenario;
                        peripheral.listPositionInRc.RemoveAt(cpt);
                        peripheral.listPositionInRc.Insert(cpt, newPositionInRc);
                    }

                    peripheral.listObjectObi = GetObjectObis(peripheralId);
                    peripheral.listOutput = GetOutputInstances(peripheralId);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return peripheral;
        }

        /// <summary>
        /// Reads the peripheral rows that dbProject returns for a flow controller and keeps the
        /// last one. No media filter is applied in this method. With no row, a default Peripheral
        /// is returned.
        /// </summary>
        public static Peripheral GetRoomControllerByFlowController(int flowControllerId)
        {
            Peripheral peripheral = new Peripheral();

            try
            {
                // Each row overwrites the fields of the same Peripheral, so when several rows
                // match, only the last row's values remain.
                foreach (DataRow dataRow in dbProject.GetPeripheralByFlowControllerId(flowControllerId).Rows)
                {
                    string identifier = dataRow["Identifier"].ToString();
                    string name = dataRow["Name"].ToString();
                    string reference = dataRow["Reference"].ToString();

                    if (reference.Contains("1P")) reference = reference.Replace("1P", MainWindow.translatorManager.translatorManagerVariables.singlePush.name);
                    else if (reference.Contains("2P")) reference = reference.Replace("2P", MainWindow.translatorManager.translatorManagerVariables.doublePush.name);

                    if (reference.Contains("1S")) reference = reference.Replace("1S", MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name);
                    else if (reference.Contains("2S")) reference = reference.Replace("2S", MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name);
                    else if (reference.Contains("3P")) reference = reference.Replace("3P", MainWindow.translatorManager.translatorManagerVariables.aPush);
                    else if (reference.Contains("6P")) reference = reference.Replace("6P", MainWindow.translatorManager.translatorManagerVariables.aSwitch);

                    string version = dataRow["Version"].ToString();
                    TypeInOut type = (TypeInOut)Enum.Parse(typeof(TypeInOut), dataRow["Type"].ToString());
                    PeripheralUnit periphUnit = new PeripheralUnit
                    {
                        nbOfUnits = Convert.ToInt32(dataRow["NbUnit"]),
                        unitOffset = dataRow["OffsetUnit"] != DBNull.Value ? Convert.ToInt32(dataRow["OffsetUnit"]) : 0
                    };
                    string media = dataRow["Media"].ToString();
                    int indexPeripheral = Convert.ToInt32(dataRow["IndexPeripheral"].ToString());
                    string nameIds = dataRow["NameIds"].ToString();
                    string nameModule = dataRow["NameModule"].ToString();
                    if (nameIds != "" && nameModule != "")
                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(nameIds, nameModule, out reference);

                    int peripheralId = Convert.ToInt32(dataRow["Element_Id"]);
                    MediaType mediaType = (MediaType)Enum.Parse(typeof(MediaType), media);
                    string type_ = dataRow["ElementType"].ToString();
                    PeripheralType peripheralType = (PeripheralType)Enum.Parse(typeof(PeripheralType), type_);

                    peripheral.id = identifier;
                    peripheral.info = name;
                    peripheral.peripheralId = peripheralId;
                    peripheral.flowControllerId = flowControllerId;
                    peripheral.reference = reference;
                    peripheral.version = version;
                    peripheral.InputOrOutput = type;
                    peripheral.periphUnits = periphUnit;
                    peripheral.media = mediaType;
                    peripheral.indexPeripheral = indexPeripheral;
                    peripheral.nameIds = nameIds;
                    peripheral.nameModule = nameModule;
                    peripheral.type = peripheralType;
                    peripheral.listinput = GetInputInstances(peripheralId);
                    peripheral.listPositionInRc = GetPositionInRCInstances(peripheralId);
                    for (int cpt = 0; cpt < peripheral.listPositionInRc.Count; cpt++)
                    {
                        AProject.Instance newPositionInRc = new AProject.Instance();
                        newPositionInRc = peripheral.listPositionInRc[cpt];
                        newPositionInRc.IsInScenario = peripheral.listinput[cpt].IsInScenario;
                        peripheral.listPositionInRc.RemoveAt(cpt);
                        peripheral.listPositionInRc.Insert(cpt, newPositionInRc);
                    }

                    peripheral.listObjectObi = GetObjectObis(peripheralId);
                    peripheral.listOutput = GetOutputInstances(peripheralId);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return peripheral;
        }

        /// <summary>
        /// Writes the editable fields of a Peripheral back to its row, found by peripheralId. Media
        /// is not passed, so it cannot be changed through this call.
        /// </summary>
        public static void UpdatePeripheral(Peripheral peripheral)
        {
            try
            {
                dbProject.UpdatePeripheral(peripheral.peripheralId, peripheral.info, peripheral.id, peripheral.flowControllerId, peripheral.InputOrOutput, peripheral.periphUnits, peripheral.reference, peripheral.version, peripheral.indexPeripheral, peripheral.parentIndex, peripheral.nameIds, peripheral.nameModule, peripheral.type);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Same update as the overload above, with each value passed on its own.
        /// </summary>
        public static void UpdatePeripheral(int peripheralId, string name, string identifier, int flowControllerId, TypeInOut type, PeripheralUnit pUnits, string reference, string version, int indexPeripheral, int parentIndex, string nameIds, string nameModule, PeripheralType peripheralType)
        {
            try
            {
                dbProject.UpdatePeripheral(peripheralId, name, identifier, flowControllerId, type, pUnits, reference, version, indexPeripheral, parentIndex, nameIds, nameModule, peripheralType);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Changes only the stored reference. Errors are logged and not reported to the caller.
        /// </summary>
        public static void UpdatePeripheralReference(int peripheralId, string reference)
        {
            try
            {
                dbProject.UpdatePeripheralReference(peripheralId, reference);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Changes only the stored version. Errors are logged and not reported to the caller.
        /// </summary>
        public static void UpdatePeripheralVersion(int peripheralId, string version)
        {
            try
            {
                dbProject.UpdatePeripheralVersion(peripheralId, version);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Deletes a peripheral together with its configuration. The dependent rows are removed
        /// first and the peripheral row last.
        /// </summary>
        public static void DeletePeripheral(int peripheralId)
        {
            try
            {
                // DeletePeripheralConfiguration logs its own errors and does not rethrow, so the
                // peripheral row is still deleted after a failed cleanup step.
                DeletePeripheralConfiguration(peripheralId);
                dbProject.DeletePeripheral(peripheralId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Removes everything stored under a peripheral id: positions in the room controller,
        /// inputs, OBI objects and their properties, thermostat data, user settings and outputs.
        /// </summary>
        public static void DeletePeripheralConfiguration(int peripheralId)
        {
            try
            {
                DeletePositionInRCInstances(peripheralId);
                DeleteInputInstances(peripheralId);
                // The OBI object ids must be collected before DeleteObjectObis runs, because their
                // properties are found through those ids.
                DeleteBulkObjectObiPropertiesFromObjectObis(GetObjectObisIds(peripheralId));
                DeleteObjectObis(peripheralId);
                // Thermostat actuator/pump links and master/slave settings are removed before the
                // thermostat record itself. Each of these wrappers catches its own errors, so the
                // later deletes still run if one fails.
                DeleteThermoListActuatorPump(peripheralId);
                DeleteThermoListThermoSetting(peripheralId);
                DeleteThermoListThermoSlaveSetting(peripheralId);
                DeleteThermo(peripheralId);
                DeleteUserSettingsForPeripherical(peripheralId);
                DeleteOutputInstances(peripheralId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Removes the user-setting parameters of the peripheral through a UserSettingsOnDb bound
        /// to the same dbProject.
        /// </summary>
        private static void DeleteUserSettingsForPeripherical(int peripheralId)
        {
            try
            {
                UserSettingsOnDb userSettingsOnDb = new UserSettingsOnDb(dbProject);
                userSettingsOnDb.DeleteParameters(peripheralId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public static void DeleteThermoListActuatorPump(int peripheralId)
        {
            try
            {
                dbProject.DeleteThermoListActuatorPump(peripheralId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public static void DeleteThermoListThermoSetting(int peripheralId)
        {
            try
            {
                dbProject.DeleteThermoListThermoSetting(peripheralId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public static void DeleteThermoListThermoSlaveSetting(int peripheralId)
        {
            try
            {
                dbProject.DeleteThermoListThermoSlaveSetting(peripheralId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public static void DeleteThermo(int peripheralId)
        {
            try
            {
                dbProject.DeleteThermo(peripheralId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Deletes every peripheral of a flow controller one by one through DeletePeripheral, so
        /// each peripheral's configuration is removed too.
        /// </summary>
        public static void DeletePeripherals(int flowControllerId)
        {
            try
            {
                foreach (DataRow dataRow in dbProject.GetPeripheralList(flowControllerId).Rows)
                {
                    DeletePeripheral(Convert.ToInt32(dataRow["Element_Id"]));
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// A single dbProject call that keeps room controllers. DeletePeripheralConfiguration is
        /// not run by this method.
        /// </summary>
        public static void DeleteAllPeripheralsNotRoomControllers(int flowControllerId)
        {
            try
            {
                dbProject.DeleteAllPeripheralsNotRoomControllers(flowControllerId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        #endregion Peripheral
    }
}
