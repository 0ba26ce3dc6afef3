/*
 * Brings a loaded room up to the current data layout by patching its peripherals, supervisions,
 * thermostat settings and the coordinator's object list. The room is held in
 * MainWindow.listRoomController.room. ResolveCompatibilityVersion runs the checks in a fixed
 * order. Each check reads the shared room, writes its changes through DataAccessTool, and then
 * mirrors them into the in-memory lists. The coordinator is always taken as peripherals[0], and
 * several checks rebuild its listObjectObi by copying, editing, clearing and re-adding the entries
 * in order. Each method catches its own exceptions and reports them at low priority, so a failure
 * ends only the rest of that method.
 */
using System;
using static Product_Configuration_Tool.AProject;
using static Product_Configuration_Tool.ManagedError;
using Product_Configuration_Tool;
using Product_Configuration_Tool.DataAccess;
using System.Collections.Generic;
using System.Linq;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Holds no state of its own. Every method reads and changes the room held by
    /// MainWindow.listRoomController, so that room and its peripherals must be loaded before
    /// ResolveCompatibilityVersion runs.
    /// </summary>
    internal class VersionCompatibility
    {

        /// <summary>
        /// Runs the upgrade checks one after another. Order matters: PROP_UNITS must be added to
        /// the analog inputs before VerifyArthmeticObi looks it up, and missing thermostat settings
        /// are copied before VerifySettingThermo counts them. A failing check reports its error and
        /// the next check still runs.
        /// </summary>
        public void ResolveCompatibilityVersion()
        {
            CopyMissingSettingThermo();
            // Must run before VerifyArthmeticObi, which finds PROP_UNITS on the tenth analog input
            // and would get index -1 if the property were still absent.
            VerifyPropertyUnitsAnalogueInput();
            VerifyArthmeticObi();
            VerifyAnalogValueObi();
            VerifyScenarioSensor();
            VerifyPropAuxProlarity();
            // Runs after CopyMissingSettingThermo, so its check for exactly 21 settings sees each
            // thermostat's list after those additions.
            VerifySettingThermo();
            VerifySupervisionGreenSencitiveOrRoomServiceOrAlarmSos();
            VeryfyNamePeripheral();
            VeryfyListPopObi8Modules();
        }
        /// <summary>
        /// Renames each peripheral whose info equals one of the four translated names read from
        /// translatorManagerVariables by appending "1". It also sets the peripheral's
        /// flowControllerId to the room's ElementId, points matching supervisions at the new name,
        /// and saves both the peripheral and those supervisions.
        /// </summary>
        private void VeryfyNamePeripheral()
        {
            try
            {
                // Positions are collected first and changed afterwards, because changing
                // room.peripherals while the foreach enumerates it would throw
                // InvalidOperationException.
                List<int> indexWichAreDelete = new List<int>();
                foreach (var periph in MainWindow.listRoomController.room.peripherals)
                {
                    if (periph.info == MainWindow.translatorManager.translatorManagerVariables.virtualKeycard.name ||
                        periph.info == MainWindow.translatorManager.translatorManagerVariables.pms.name ||
                        periph.info == MainWindow.translatorManager.translatorManagerVariables.externalScenario.name ||
                        periph.info == MainWindow.translatorManager.translatorManagerVariables.scheduler.name)
                    {
                        // FindIndex returns the first peripheral with this info. Two peripherals
                        // with the same name therefore both record that first position.
                        int index = MainWindow.listRoomController.room.peripherals.FindIndex(item => item.info == periph.info);
                        indexWichAreDelete.Add(index);
                    }
                }
                if (indexWichAreDelete.Count != 0)
                {
                    foreach (int i in indexWichAreDelete)
                    {
                        Peripheral periphTemp = MainWindow.listRoomController.room.peripherals[i];
                        var peripheral = periphTemp;
                        // Concatenating a string with the int 1 appends the digit, so "Scheduler"
                        // becomes "Scheduler1".
                        peripheral.info = periphTemp.info.ToString() + 1;
                        peripheral.flowControllerId = MainWindow.listRoomController.room.ElementId;
                        // Removing and then inserting at i keeps the renamed peripheral at its old
                        // position, which is also the index passed to UpdatePeripheral below.
                        MainWindow.listRoomController.room.peripherals.RemoveAt(i);
                        MainWindow.listRoomController.room.peripherals.Insert(i, peripheral);
                        // The supervisions are copied one by one into a new list in their original
                        // order, and that list replaces room.supervisions once the loop ends.
                        List<ModuleValueSupervision> tempSupervision = new List<ModuleValueSupervision>();
                        foreach (ModuleValueSupervision supervision in MainWindow.listRoomController.room.supervisions)
                        {
                            var temp3 = supervision;
                            if (periphTemp.info == supervision.value)
                            {
                                temp3.value = peripheral.info;

                                // Only supervisions whose value matched are written to the
                                // database. Their mode and all trigger and release fields are
                                // passed through unchanged.
                                DataAccessTool.UpdateSupervision(temp3.supervisionId, MainWindow.listRoomController.room.ElementId, temp3.modeName.ToString(), temp3.value,
                                temp3.eventTriggerRelease.triggerEventName, temp3.eventTriggerRelease.triggerEventNameIds, temp3.eventTriggerRelease.triggerEventNameModule, temp3.eventTriggerRelease.triggerSelectedPosition,
                                   temp3.eventTriggerRelease.releaseEventName, temp3.eventTriggerRelease.releaseEventNameIds, temp3.eventTriggerRelease.releaseEventNameModule, temp3.eventTriggerRelease.releaseSelectedPosition);
                            }
                            else
                            {
                                temp3.value = supervision.value;
                            }
                            tempSupervision.Add(temp3);
                        }
                        MainWindow.listRoomController.room.supervisions = tempSupervision;
                        // Saves the peripheral with the room's ElementId as its flow controller
                        // and i as its position.
                        DataAccessTool.UpdatePeripheral(peripheral.peripheralId, peripheral.info, peripheral.id, MainWindow.listRoomController.room.ElementId, peripheral.InputOrOutput, peripheral.periphUnits, peripheral.reference, peripheral.version, i, peripheral.parentIndex, peripheral.nameIds, peripheral.nameModule, peripheral.type);

                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Clears the value and events of greenSensitiveRc, roomServiceScs and any mode whose name
        /// contains "alarm" when they carry a value but no trigger or release event. It deletes
        /// greenSensitiveReset and roomServiceRc supervisions entirely. Both changes are gathered
        /// first, then applied to the database and to room.supervisions.
        /// </summary>
        private void VerifySupervisionGreenSencitiveOrRoomServiceOrAlarmSos()
        {
            try
            {
                List<int> indexWichAreDelete = new List<int>();
                List<ModuleValueSupervision> supervisionToEdit = new List<ModuleValueSupervision>();
                foreach (var supervision in MainWindow.listRoomController.room.supervisions)
                {
                    var temp3 = supervision;
                    if (temp3.modeName == SupervisionStruct.ModuleSupervision.greenSensitiveRc ||
                        temp3.modeName == SupervisionStruct.ModuleSupervision.roomServiceScs ||
                        temp3.modeName.ToString().Contains("alarm"))
                    {
                        // Only entries with a non-empty value and empty trigger and release event
                        // names are reset. Entries that already have an event keep everything.
                        if (temp3.value != "" && temp3.eventTriggerRelease.releaseEventName == "" && temp3.eventTriggerRelease.triggerEventName == "")
                        {
                            // The replacement keeps the supervision's id, flow controller and
                            // mode, but sets value to null and starts from a fresh
                            // EventTriggerRelease.
                            ModuleValueSupervision newTemp = new ModuleValueSupervision()
                            {
                                flowControllerId = temp3.flowControllerId,
                                modeName = temp3.modeName,
                                supervisionId = temp3.supervisionId,
                                value = null,
                                eventTriggerRelease = new EventTriggerRelease()
                            };
                            supervisionToEdit.Add(newTemp);
                        }
                    }
                    else if ((temp3.modeName == SupervisionStruct.ModuleSupervision.greenSensitiveReset || temp3.modeName == SupervisionStruct.ModuleSupervision.roomServiceRc))
                    {
                        // Deletions are keyed by supervisionId, not by list position, so the later
                        // removals in DeleteSupervision are not affected by earlier ones shifting
                        // the list.
                        indexWichAreDelete.Add(temp3.supervisionId);
                    }
                }
                // Edits are applied before deletions. Both calls run even when their lists are
                // empty.
                UpdateSupervision(supervisionToEdit);
                DeleteSupervision(indexWichAreDelete);

            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Saves the given supervisions in one bulk call, then replaces their in-memory copies. If
        /// the bulk call throws, the loop is skipped and room.supervisions keeps the old entries.
        /// Entries are matched by modeName, so when several supervisions share a mode, only the
        /// first of them is replaced. A mode not found in the room is skipped.
        /// </summary>
        private void UpdateSupervision(List<ModuleValueSupervision> listSupervisionToUpdate)
        {
            try
            {
                DataAccessTool.UpdateBulkSupervision(listSupervisionToUpdate);
                foreach (ModuleValueSupervision module in listSupervisionToUpdate)
                {
                    int indexModule = MainWindow.listRoomController.room.supervisions.FindIndex(m => m.modeName == module.modeName);
                    if (indexModule != -1)
                    {
                        MainWindow.listRoomController.room.supervisions.RemoveAt(indexModule);
                        MainWindow.listRoomController.room.supervisions.Insert(indexModule, module);
                    }
                }

            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Deletes the given supervision ids in one bulk call, then removes each matching entry
        /// from room.supervisions. Ids not present in memory are skipped. If the bulk call throws,
        /// nothing is removed in memory.
        /// </summary>
        private void DeleteSupervision(List<int> listSupervisionToDelete)
        {
            try
            {
                DataAccessTool.DeleteBulkSupervision(listSupervisionToDelete);
                foreach (int idSupervision in listSupervisionToDelete)
                {
                    int indexModule = MainWindow.listRoomController.room.supervisions.FindIndex(m => m.supervisionId == idSupervision);
                    if (indexModule != -1)
                    {
                        MainWindow.listRoomController.room.supervisions.RemoveAt(indexModule);
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Adds to each thermostat every parameter flagged IsModified in the product database that
        /// its settings lack. Each missing setting takes the parameter's default value, halved for
        /// the setpoints at indexes 1–5 and 21–25 as for a new thermostat (the export doubles them).
        /// </summary>
        void CopyMissingSettingThermo()
        {
            try
            {
                for (int i = 0; i < MainWindow.listRoomController.room.peripherals.Count; i++)
                {
                    Peripheral periph = MainWindow.listRoomController.room.peripherals[i];
                    if (periph.type == PeripheralType.Thermostat)
                    {
                        var thermoSettingListCreated = new List<ThermoSetting>();

                        // The query runs once per thermostat and returns every parameter linked to
                        // the thermostat object id that is flagged IsModified=1.
                        var reader = MainWindow.bddProducts.Command("SELECT p.* FROM objetOrKo_has_parametre as ohp LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id WHERE ohp.objet_Id =38 AND p.IsModified=1");
                        if (reader.HasRows)
                        {
                            while (reader.Read())
                            {
                                int temp;
                                // An index that fails to parse leaves temp at 0, so such a row is
                                // checked against setting index 0.
                                int.TryParse(reader["parametre_Index"].ToString(), out temp);
                                if (periph.infoThermo.settingThermo.FindIndex(thermoSetting => thermoSetting.index == temp) == -1)
                                {

                                    string item1 = reader["parametre_DefaultValue"].ToString();
                                    // For example, a default of "45" at index 3 gives 45 / 2 = 22
                                    // by integer division, stored as "22"; the same default at
                                    // index 10 stays "45". A non-numeric default at a halved index
                                    // makes Convert.ToInt32 throw, which ends the method for the
                                    // remaining thermostats.
                                    var thermoSetting = new ThermoSetting()
                                    {
                                        index = temp,
                                        value = (temp >= 1 && temp <= 5) || (temp >= 21 && temp <= 25) ? (Convert.ToInt32(item1) / 2).ToString() : item1.ToString()
                                    };
                                    // Each new setting goes into the thermostat's list, so a
                                    // duplicate index later in the same reader is seen as present,
                                    // and into the list sent for creation.
                                    periph.infoThermo.settingThermo.Add(thermoSetting);
                                    thermoSettingListCreated.Add(thermoSetting);
                                }
                            }
                        }
                        // The thermostat's settings are replaced by the list
                        // CreateBulkThermoSetting returns for its idThermo. This call is made even
                        // when no setting was created.
                        periph.infoThermo.settingThermo = DataAccessTool.CreateBulkThermoSetting(periph.infoThermo.idThermo, thermoSettingListCreated);
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }
        /// <summary>
        /// Slave counterpart of CopyMissingSettingThermo. It queries parameters by ko_Id and, for
        /// each ThermostatSlave, adds every missing index with its default value copied as-is
        /// without halving, then replaces settingThermoSlave with the list
        /// CreateBulkThermoSlaveSetting returns.
        /// </summary>
        void CopyMissingSettingThermoSlave()
        {
            try
            {
                for (int i = 0; i < MainWindow.listRoomController.room.peripherals.Count; i++)
                {
                    Peripheral periph = MainWindow.listRoomController.room.peripherals[i];
                    if (periph.type == PeripheralType.ThermostatSlave)
                    {
                        var thermoSettingListCreated = new List<ThermoSlaveSetting>();

                        var reader = MainWindow.bddProducts.Command("SELECT p.* FROM objetOrKo_has_parametre as ohp LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id WHERE ohp.ko_Id=29 AND p.IsModified=1");
                        if (reader.HasRows)
                        {
                            while (reader.Read())
                            {
                                int temp;
                                int.TryParse(reader["parametre_Index"].ToString(), out temp);
                                if (periph.infoThermo.settingThermoSlave.FindIndex(thermoSetting => thermoSetting.index == temp) == -1)
                                {

                                    string item1 = reader["parametre_DefaultValue"].ToString();
                                    var thermoSetting = new ThermoSlaveSetting()
                                    {
                                        index = temp,
                                        value = item1.ToString()
                                    };
                                    periph.infoThermo.settingThermoSlave.Add(thermoSetting);
                                    thermoSettingListCreated.Add(thermoSetting);
                                }
                            }
                        }
                        periph.infoThermo.settingThermoSlave = DataAccessTool.CreateBulkThermoSlaveSetting(periph.infoThermo.idThermo, thermoSettingListCreated);

                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Has two steps for each thermostat. A list of exactly 21 settings is filled with every
        /// missing IsModified parameter. Afterwards every thermostat is given a setting at index 97
        /// with value "0" if it lacks one.
        /// </summary>
        void VerifySettingThermo()
        {
            try
            {
                for (int i = 0; i < MainWindow.listRoomController.room.peripherals.Count; i++)
                {
                    Peripheral periph = MainWindow.listRoomController.room.peripherals[i];
                    if (periph.type == PeripheralType.Thermostat)
                    {
                        // Any count other than 21 skips the fill step but still goes through the
                        // index 97 check below.
                        if (periph.infoThermo.settingThermo.Count == 21)
                        {
                            var thermoSettingListCreated = new List<ThermoSetting>();

                            var reader = MainWindow.bddProducts.Command("SELECT p.* FROM objetOrKo_has_parametre as ohp LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id WHERE ohp.objet_Id =38 AND p.IsModified=1");
                            if (reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    int temp;
                                    int.TryParse(reader["parametre_Index"].ToString(), out temp);
                                    if (periph.infoThermo.settingThermo.FindIndex(thermoSetting => thermoSetting.index == temp) == -1)
                                    {
                                        var value = Convert.ToInt32(reader["parametre_DefaultValue"].ToString());
                                        // Unlike CopyMissingSettingThermo, every missing default
                                        // is halved regardless of its index. For example, "41"
                                        // becomes 20.
                                        int newValue = value / 2;
                                        var thermoSetting = new ThermoSetting()
                                        {
                                            index = temp,
                                            value = newValue.ToString()
                                        };
                                        periph.infoThermo.settingThermo.Add(thermoSetting);
                                        thermoSettingListCreated.Add(thermoSetting);
                                    }
                                }
                            }
                            // Replaces the settings with the list CreateBulkThermoSetting returns.
                            // This happens even if the reader had no rows or nothing was missing.
                            periph.infoThermo.settingThermo = DataAccessTool.CreateBulkThermoSetting(periph.infoThermo.idThermo, thermoSettingListCreated);
                        }

                        bool exist = false;
                        // Scans for an existing setting at index 97 and stops at the first one
                        // found.
                        for (int y = 0; y < periph.infoThermo.settingThermo.Count; y++)
                        {
                            if (periph.infoThermo.settingThermo[y].index == 97)
                            {
                                exist = true;
                                break;
                            }
                        }
                        if (!exist)
                        {
                            // The row is created in the database first, and the id it returns is
                            // kept on the in-memory setting. The thermostat id is read from the
                            // first setting, so an empty settings list throws here and ends the
                            // method.
                            int id = DataAccessTool.CreateThermoSetting(periph.infoThermo.settingThermo[0].idThermo, 97, "0");
                            var thermoSetting = new ThermoSetting()
                            {
                                idThermoSetting = id,
                                idThermo = periph.infoThermo.settingThermo[0].idThermo,
                                index = 97,
                                value = "0"
                            };
                            periph.infoThermo.settingThermo.Add(thermoSetting);
                        }

                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Slave counterpart of the fill step. It acts only on ThermostatSlave peripherals with
        /// exactly 8 settings, and adds each missing IsModified parameter with its default halved
        /// by integer division before the bulk creation replaces settingThermoSlave.
        /// </summary>
        void VerifySettingThermoSlave()
        {
            try
            {
                for (int i = 0; i < MainWindow.listRoomController.room.peripherals.Count; i++)
                {
                    Peripheral periph = MainWindow.listRoomController.room.peripherals[i];
                    if (periph.type == PeripheralType.ThermostatSlave && periph.infoThermo.settingThermoSlave.Count == 8)
                    {
                        var thermoSettingListCreated = new List<ThermoSlaveSetting>();
                        var reader = MainWindow.bddProducts.Command("SELECT p.* FROM objetOrKo_has_parametre as ohp LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id WHERE ohp.ko_Id=29 AND p.IsModified=1");
                        if (reader.HasRows)
                        {
                            while (reader.Read())
                            {
                                int temp;
                                int.TryParse(reader["parametre_Index"].ToString(), out temp);
                                if (periph.infoThermo.settingThermoSlave.FindIndex(thermoSetting => thermoSetting.index == temp) == -1)
                                {
                                    var value = Convert.ToInt32(reader["parametre_DefaultValue"].ToString());
                                    int newValue = value / 2;
                                    var thermoSetting = new ThermoSlaveSetting()
                                    {
                                        index = temp,
                                        value = newValue.ToString()
                                    };
                                    periph.infoThermo.settingThermoSlave.Add(thermoSetting);
                                    thermoSettingListCreated.Add(thermoSetting);
                                }
                            }
                        }
                        periph.infoThermo.settingThermoSlave = DataAccessTool.CreateBulkThermoSlaveSetting(periph.infoThermo.idThermo, thermoSettingListCreated);
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Acts only when the coordinator has no OBJECT_ARITHMETIC entry. In that case it calls
        /// BuildingObjectObiArthmetic on a new FilesObiRc. Then, on the tenth analog input, it sets
        /// PROP_OBJECT_NAME to "SUM_ENERGY" and PROP_UNITS to "18", saving each property.
        /// </summary>
        void VerifyArthmeticObi()
        {
            try
            {
                if (MainWindow.listRoomController.room.peripherals[0].listObjectObi.FindAll(o => o.objectName == "OBJECT_ARITHMETIC").Count == 0)
                {
                    var obi = new FilesObiRc();
                    obi.BuildingObjectObiArthmetic();

                    // analogInputs keeps the coordinator's list order, and position 9 is the tenth
                    // analog input. Fewer than ten analog inputs, or a missing property giving
                    // index -1, throws and is reported by the catch below.
                    List<ObjectSCS> analogInputs = MainWindow.listRoomController.room.peripherals[0].listObjectObi.FindAll(o => o.objectName == "OBJECT_ANALOG_INPUT");
                    int index = analogInputs[9].listeProperties.FindIndex(p => p.name == "PROP_OBJECT_NAME");
                    int index2 = analogInputs[9].listeProperties.FindIndex(p => p.name == "PROP_UNITS");

                    Property temp1 = analogInputs[9].listeProperties[index];
                    temp1.value = "SUM_ENERGY";
                    // The edited property is written back into the object's property list before
                    // the database update, so memory and database carry the same value.
                    analogInputs[9].listeProperties[index] = temp1;

                    DataAccessTool.UpdateObjectObiProperty(temp1.propertyId, temp1.name, temp1.value, temp1.objectObiId, temp1.isUpdate);

                    Property temp2 = analogInputs[9].listeProperties[index2];
                    temp2.value = "18";
                    analogInputs[9].listeProperties[index2] = temp2;

                    DataAccessTool.UpdateObjectObiProperty(temp2.propertyId, temp2.name, temp2.value, temp2.objectObiId, temp2.isUpdate);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }
        void VerifyAnalogValueObi()
        {
            try
            {
                List<ObjectSCS> analoguValues = new List<ObjectSCS>();
                analoguValues = MainWindow.listRoomController.room.peripherals[0].listObjectObi.FindAll(o => o.objectName == "OBJECT_ANALOG_VALUE");
                // More than five analog values are required, and only positions 1 to 4 are
                // renamed. Position 0 and any from 5 on keep their values, and exactly five analog
                // values skip the update.
                if (analoguValues.Count > 5)
                {
                    for (int i = 1; i < 5; i++)
                    {
                        var obi = analoguValues[i];
                        // The property at position 1 is renamed whatever its name is. The object
                        // therefore has to have at least two properties, or indexing throws.
                        var prop = obi.listeProperties[1];
                        
                        if (i == 1)
                        {
                            prop.value = "THERMOSTAT_INT_HEATING_MINIMUM_SETPOINT_1";
                        }
                        else if (i == 2)
                        {
                            prop.value = "THERMOSTAT_INT_HEATING_MAXIMUM_SETPOINT_1";
                        }
                        else if (i == 3)
                        {
                            prop.value = "THERMOSTAT_INT_COOLING_MINIMUM_SETPOINT_1";
                        }
                        else if (i == 4)
                        {
                            prop.value = "THERMOSTAT_INT_COOLING_MAXIMUM_SETPOINT_1";
                        }
                        // The property is written back into the object and the object into
                        // analogInputs before the database update.
                        obi.listeProperties[1] = prop;
                        analoguValues[i] = obi;

                        DataAccessTool.UpdateObjectObiProperty(prop.propertyId, prop.name, prop.value, prop.objectObiId, prop.isUpdate);
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Adds PROP_UNITS to every analog input of the coordinator when the first analog input
        /// lacks it. Each new property has an empty value and isUpdate false. Nothing happens when
        /// there is no analog input.
        /// </summary>
        public void VerifyPropertyUnitsAnalogueInput()
        {
            try
            {
                Peripheral coord = MainWindow.listRoomController.room.peripherals[0];
                List<ObjectSCS> analogInputs = new List<ObjectSCS>();

                analogInputs = coord.listObjectObi.FindAll(o => o.objectName == "OBJECT_ANALOG_INPUT");
                if (analogInputs.Count > 0)
                {
                    // Only the first analog input is tested. If it already has PROP_UNITS, the
                    // others are assumed to have it too and none are changed.
                    if (analogInputs[0].listeProperties.FindIndex(p => p.name == "PROP_UNITS") == -1)
                    {
                        List<ObjectSCS> tempListOBi = new List<ObjectSCS>();

                        foreach (var obj in coord.listObjectObi)
                        {
                            var objtemp = obj;
                            if (obj.objectName == "OBJECT_ANALOG_INPUT")
                            {
                                // The database row is created while the property is being built,
                                // and its returned id becomes propertyId, so each in-memory
                                // property has a stored counterpart.
                                Property prop = new Property()
                                {
                                    isUpdate = false,
                                    name = "PROP_UNITS",
                                    value = "",
                                    objectObiId = obj.objectSCSId,
                                    propertyId = DataAccessTool.CreateObjectObiProperty("PROP_UNITS", "", obj.objectSCSId, false)
                                };
                                objtemp.listeProperties.Add(prop);
                            }
                            // Every object, analog input or not, is copied into tempListOBi so the
                            // rebuilt list keeps the original order.
                            tempListOBi.Add(objtemp);
                        }

                        // The coordinator's list is cleared and refilled from tempListOBi, leaving
                        // the same objects in the same order.
                        if (MainWindow.listRoomController.room.peripherals[0].listObjectObi.Count != 0)
                        {
                            MainWindow.listRoomController.room.peripherals[0].listObjectObi.Clear();
                        }

                        foreach (var obi in tempListOBi)
                        {
                            MainWindow.listRoomController.room.peripherals[0].listObjectObi.Add(obi);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// For each scenario whose ergonomics is the translated start-end event, sets the occupancy
        /// flags on the first input instance of its peripheral. Action start and action end
        /// scenarios only clear isOccupied. Each change saves the peripheral's whole input list and
        /// writes the peripheral back to the room.
        /// </summary>
        public void VerifyScenarioSensor()
        {
            try
            {
                foreach (Scenario scenario in MainWindow.listRoomController.room.scenarios)
                {
                    if (scenario.ergonomics == MainWindow.translatorManager.translatorManagerVariables.startEndEvent.name)
                    {
                        // scenario.indexPeripheral is used as a position in room.peripherals. An
                        // out-of-range value, or a peripheral with no inputs, throws and stops the
                        // loop for later scenarios.
                        Peripheral periph = MainWindow.listRoomController.room.peripherals[scenario.indexPeripheral];
                        Instance instanceToUpdate = new Instance();
                        // The fresh Instance is replaced at once, so the flags are set on the
                        // peripheral's first input. Only long and release occupancy are left true.
                        instanceToUpdate = periph.listinput[0];
                        instanceToUpdate.isOccupiedShort = false;
                        instanceToUpdate.isOccupied = false;
                        instanceToUpdate.isOccupiedLong =true;
                        instanceToUpdate.isOccupiedRelease = true;
                        instanceToUpdate.isOccupiedToggle1 = false;
                        instanceToUpdate.isOccupiedToggle2 = false;
                        periph.listinput[0] = instanceToUpdate;
                        // All of the peripheral's input instances are sent in one bulk update, not
                        // just the changed first one.
                        DataAccessTool.UpdateBulkInputInstance(periph.listinput);
                        // Writes the edited peripheral back into its slot so the room's list holds
                        // the updated inputs.
                        MainWindow.listRoomController.room.peripherals[scenario.indexPeripheral] = periph;
                    }
                    else if (scenario.ergonomics == MainWindow.translatorManager.translatorManagerVariables.actionEndEvent.name||
                        scenario.ergonomics == MainWindow.translatorManager.translatorManagerVariables.actionStartEvent.name)
                    {
                        Peripheral periph = MainWindow.listRoomController.room.peripherals[scenario.indexPeripheral];
                        Instance instanceToUpdate = new Instance();
                        // Only isOccupied is cleared here. The other occupancy flags keep their
                        // values.
                        instanceToUpdate = periph.listinput[0];
                        instanceToUpdate.isOccupied = false;
                        periph.listinput[0] = instanceToUpdate;
                        DataAccessTool.UpdateBulkInputInstance(periph.listinput);
                        MainWindow.listRoomController.room.peripherals[scenario.indexPeripheral] = periph;

                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Gives aux inputs a PROP_AUX_POLARITY of "0" with isUpdate true. If the first aux input
        /// lacks it, every aux input gets one and the coordinator's list is rebuilt in order.
        /// Otherwise, missing ones are added in place, using the first input's property position as
        /// a guide.
        /// </summary>
        public void VerifyPropAuxProlarity()
        {
            try
            {
                Peripheral coord = MainWindow.listRoomController.room.peripherals[0];
                List<ObjectSCS> auxInputs = new List<ObjectSCS>();

                auxInputs = coord.listObjectObi.FindAll(o => o.objectName == "OBJECT_AUX_INPUT");
                int temp1 = -1;
                if (auxInputs.Count > 0)
                {
                    // temp1 is the position of the polarity property in the first aux input. The
                    // else branch below compares property counts with it.
                    temp1 = auxInputs[0].listeProperties.FindIndex(p => p.name == "PROP_AUX_POLARITY");
                    if (temp1 == -1)
                    {
                        List<ObjectSCS> tempListOBi = new List<ObjectSCS>();

                        // Every object is copied into tempListOBi, and only aux inputs gain the
                        // new property, so the rebuilt list keeps its order.
                        foreach (var obj in coord.listObjectObi)
                        {
                            var objtemp = obj;
                            if (obj.objectName == "OBJECT_AUX_INPUT")
                            {
                                Property prop = new Property()
                                {
                                    name = "PROP_AUX_POLARITY",
                                    value = "0",
                                    isUpdate = true,
                                    objectObiId = obj.objectSCSId,
                                    propertyId = DataAccessTool.CreateObjectObiProperty("PROP_AUX_POLARITY", "0", obj.objectSCSId, true)
                                };
                                objtemp.listeProperties.Add(prop);
                            }
                            tempListOBi.Add(objtemp);
                        }

                        if (MainWindow.listRoomController.room.peripherals[0].listObjectObi.Count != 0)
                        {
                            MainWindow.listRoomController.room.peripherals[0].listObjectObi.Clear();
                        }

                        foreach (var obi in tempListOBi)
                        {
                            MainWindow.listRoomController.room.peripherals[0].listObjectObi.Add(obi);
                        }
                    }
                    else
                    {
                        // If the first aux input has polarity at position 3, then temp1 + 1 is 4.
                        // A later aux input with three properties and no polarity is given one,
                        // while one with exactly four properties and no polarity is left as it is.
                        for (int i= 0; i< MainWindow.listRoomController.room.peripherals[0].listObjectObi.Count; i++)
                        {
                            
                            // An aux input whose property count differs from that position plus
                            // one, and that has no PROP_AUX_POLARITY yet, is given one of "0".
                            if ((MainWindow.listRoomController.room.peripherals[0].listObjectObi[i].objectName =="OBJECT_AUX_INPUT") &&
                                (MainWindow.listRoomController.room.peripherals[0].listObjectObi[i].listeProperties.Count() != (temp1 + 1)) &&
                                (MainWindow.listRoomController.room.peripherals[0].listObjectObi[i].listeProperties.FindIndex(p => p.name == "PROP_AUX_POLARITY") == -1))
                            {
                                int objectSCSId = MainWindow.listRoomController.room.peripherals[0].listObjectObi[i].objectSCSId;
                                Property prop = new Property()
                                {
                                    name = "PROP_AUX_POLARITY",
                                    value = "0",
                                    isUpdate = true,
                                    objectObiId = objectSCSId,
                                    propertyId = DataAccessTool.CreateObjectObiProperty("PROP_AUX_POLARITY", "0", objectSCSId, true)
                                };
                                // The property is added straight into the object's property list,
                                // so no rebuild of the coordinator's list is needed in this
                                // branch.
                                MainWindow.listRoomController.room.peripherals[0].listObjectObi[i].listeProperties.Add(prop);

                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// For a coordinator whose reference equals the description of
        /// RoomControllerReference.RCIP_8, renames one property value per analog input and binary
        /// value using BuildName. It saves each renamed property and rebuilds the coordinator's
        /// list in its original order. Coordinators with any other reference are left unchanged.
        /// </summary>
        public void VeryfyListPopObi8Modules()
        {
            try
            {
                Peripheral coord = MainWindow.listRoomController.room.peripherals[0];
                if (coord.reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_8))
                {
                    List<ObjectSCS> tempListOBi = new List<ObjectSCS>();
                    foreach (ObjectSCS obj in coord.listObjectObi)
                    {
                        var objtemp = obj;
                        if (obj.objectName == "OBJECT_ANALOG_INPUT" || obj.objectName == "OBJECT_BINARY_VALUE")
                        {
                            // Only the first property whose value is listed in BuildName is renamed
                            // in each analog input or binary value. Other values are kept.
                            int index = obj.listeProperties.FindIndex(prop => BuildName(prop.value) != "");
                            if (index != -1)
                            {
                                Property temp = obj.listeProperties[index];

                                // BuildName is called again on the same value. For example,
                                // "POWER_D" becomes "AI_6" and "LIGHTING_CIRCUIT_D1" becomes
                                // "BV_7".
                                temp.value = BuildName(obj.listeProperties[index].value);
                                // objectObiId is set to the owning object's objectSCSId before
                                // saving, so the update is tied to this object whatever id the
                                // property held.
                                temp.objectObiId = obj.objectSCSId;

                                DataAccessTool.UpdateObjectObiProperty(temp.propertyId, temp.name, temp.value, temp.objectObiId, temp.isUpdate);
                                // Removing and then inserting at the same index keeps the renamed
                                // property in its original position.
                                objtemp.listeProperties.RemoveAt(index);
                                objtemp.listeProperties.Insert(index, temp);
                            }
                        }
                        tempListOBi.Add(objtemp);
                    }
                    // The coordinator's list is cleared and refilled from tempListOBi with the
                    // same objects in the same order.
                    if (MainWindow.listRoomController.room.peripherals[0].listObjectObi.Count != 0)
                    {
                        MainWindow.listRoomController.room.peripherals[0].listObjectObi.Clear();
                    }

                    foreach (var obi in tempListOBi)
                    {
                        MainWindow.listRoomController.room.peripherals[0].listObjectObi.Add(obi);
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Maps the listed analog and binary names to their short codes and returns an empty string
        /// for any other value. A null oldName falls to the default case and also gives an empty
        /// string. Callers use the empty result both to test whether a value is listed and as the
        /// signal to leave it unchanged.
        /// </summary>
        string BuildName(string oldName)
        {
            string ref1 = "";
            try
            {
                switch (oldName)
                {
                    case "ENERGY_F":
                        ref1 = "AI_0";
                        break;
                    case "ENERGY_D":
                        ref1 = "AI_2";
                        break;
                    case "POWER_F":
                        ref1 = "AI_4";
                        break;
                    case "POWER_D":
                        ref1 = "AI_6";
                        break;
                    case "POWER_CIRCUIT_F0":
                        ref1 = "BV_0";
                        break;
                    case "POWER_CIRCUIT_F1":
                        ref1 = "BV_1";
                        break;
                    case "LIGHTING_CIRCUIT_D4":
                        ref1 = "BV_4";
                        break;
                    case "LIGHTING_CIRCUIT_D3":
                        ref1 = "BV_5";
                        break;
                    case "LIGHTING_CIRCUIT_D2":
                        ref1 = "BV_6";
                        break;
                    case "LIGHTING_CIRCUIT_D1":
                        ref1 = "BV_7";
                        break;
                    default: break;
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return ref1;
        }
    }
}
