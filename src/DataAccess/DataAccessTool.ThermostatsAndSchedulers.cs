/*
 * Static data-access wrappers that move thermostat, actuator and pump, virtual keycard and
 * scheduler records between the in-memory AProject model and the project database held in
 * dbProject. Reads turn DataTable rows into model objects and rebuild translatable fields from
 * stored translation identifier pairs through MainWindow.translatorManager. Writes do the reverse
 * conversion before handing values to dbProject. Creation methods that return data insert first
 * and then read the rows back, so the caller gets database-assigned ids. Most methods catch any
 * exception, report it to App.managedError at low priority and return an empty or default result,
 * so callers see failure only as empty data or -1. The duplicate methods reuse the create paths
 * with a new owner id, and scheduler duplication inserts schedulers before their days and months
 * because the latter need the new scheduler ids.
 */
using System;
using System.Collections.Generic;
using System.Data;


namespace Product_Configuration_Tool.DataAccess
{

    public partial class DataAccessTool
    {

        /// <summary>
        /// Inserts every setting in listSettingThermo for thermoId, then reloads the thermo's slave
        /// settings so the returned objects carry their database ids. The reload returns all slave
        /// settings of that thermo, not only the ones just inserted. If the insert throws, the
        /// reload is skipped and the empty list from the start is returned; the reload catches and
        /// reports its own errors.
        /// </summary>
        public static List<AProject.ThermoSlaveSetting> CreateBulkThermoSlaveSetting(int thermoId, List<AProject.ThermoSlaveSetting> listSettingThermo)
        {

            List<AProject.ThermoSlaveSetting> result = new List<AProject.ThermoSlaveSetting>();
            try
            {
                dbProject.CreateBulkThermoSlaveSetting(thermoId, listSettingThermo);
                result = GetListSettingThermoSlave(thermoId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

            return result;

        }



        /// <summary>
        /// Returns whatever dbProject.CreateThermoSetting yields for the new row, or -1 when it
        /// throws. Callers must treat -1 as a caught failure rather than as a row id.
        /// </summary>
        public static int CreateThermoSetting(int thermoId, int IndexParam, string Value)
        {

            int retour = -1;
            try
            {
                retour = dbProject.CreateThermoSetting(thermoId, IndexParam, Value);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

            return retour;

        }


        /// <summary>
        /// Same contract as CreateThermoSetting but for the slave setting rows: the database result
        /// is passed through, and -1 signals a failure that was already reported.
        /// </summary>
        public static int CreateThermoSlaveSetting(int thermoId, int IndexParam, string Value)
        {

            int retour = -1;
            try
            {
                retour = dbProject.CreateThermoSlaveSetting(thermoId, IndexParam, Value);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

            return retour;

        }


        /// <summary>
        /// Bulk-inserts actuator or pump settings for one thermo and returns nothing. A caller that
        /// needs the new ids must reload them with GetListActuatorSetting or GetListPumpSetting.
        /// </summary>
        public static void CreateBulkActuatorOrPumpsSetting(int thermoId, List<AProject.ActuatorPumpSetting> listActuatorSetting)
        {
            try
            {
                dbProject.CreateBulkActuatorOrPumpsSetting(thermoId, listActuatorSetting);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Writes a thermo and all four of its child setting lists. Each of the three type
        /// references is sent both as the raw reference and as the translation pair (ids name,
        /// module name) produced by the translator. GetThermo later reads that pair back to rebuild
        /// the reference.
        /// </summary>
        public static void UpdateThermo(AProject.Thermo thermo)
        {
            try
            {

                string nameIdsPlantType = "";
                string nameModulePlantType = "";
                // The pair stored here decides what GetThermo restores: if either name comes back
                // empty, GetThermo leaves that type field unrebuilt.
                MainWindow.translatorManager.ConvertionReferenceToTraductionStructureVariable(thermo.plantType, out nameIdsPlantType, out nameModulePlantType);
                string nameIdsHeatingType = "";
                string nameModuleHeatingType = "";
                MainWindow.translatorManager.ConvertionReferenceToTraductionStructureVariable(thermo.heatingType, out nameIdsHeatingType, out nameModuleHeatingType);
                string nameIdsCoolingType = "";
                string nameModuleCoolingType = "";
                MainWindow.translatorManager.ConvertionReferenceToTraductionStructureVariable(thermo.coolingType, out nameIdsCoolingType, out nameModuleCoolingType);
                // The thermo row is written first, and the four bulk updates follow in this order.
                // Each runs only if the calls before it did not throw. This method itself does
                // nothing to undo earlier writes when a later one fails, so an exception partway
                // through can leave the thermo row written while some child lists were never sent.
                dbProject.UpdateThermo(thermo.idThermo, thermo.idPeripheral, thermo.plantType, thermo.heatingType, thermo.coolingType, thermo.z, nameIdsPlantType, nameModulePlantType, nameIdsHeatingType, nameModuleHeatingType, nameIdsCoolingType, nameModuleCoolingType, thermo.slaveNumber);
                // Actuator and pump lists both go through the same dbProject call, one list after
                // the other.
                dbProject.UpdateBulkActuatorOrPumpsSetting(thermo.listActuatorSetting);
                dbProject.UpdateBulkActuatorOrPumpsSetting(thermo.listPumpSetting);
                dbProject.UpdateBulkThermoSetting(thermo.settingThermo);
                dbProject.UpdateBulkThermoSlaveSetting(thermo.settingThermoSlave);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public static void UpdateBulkActuatorOrPumpsSetting(List<AProject.ActuatorPumpSetting> listActuatorOrPumpsSetting)
        {
            try
            {
                dbProject.UpdateBulkActuatorOrPumpsSetting(listActuatorOrPumpsSetting);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Unlike its neighbours, this wrapper has no try/catch, so any exception from dbProject
        /// reaches the caller instead of being reported here.
        /// </summary>
        public static void UpdateBulkThermoSetting(List<AProject.ThermoSetting> listThermoSetting)
        {
            dbProject.UpdateBulkThermoSetting(listThermoSetting);
        }

        /// <summary>
        /// Builds the thermo attached to a peripheral, together with its actuator, pump, thermo and
        /// slave settings. Each row overwrites the same result object, so with several rows the
        /// last one wins. With no rows, a freshly constructed Thermo is returned with its default
        /// field values and no child lists loaded.
        /// </summary>
        public static AProject.Thermo GetThermo(int peripheralId)
        {
            AProject.Thermo res = new AProject.Thermo();
            try
            {
                foreach (DataRow dr in dbProject.GetTermoByPeripheralId(peripheralId).Rows)
                {

                    // Convert.ToInt32 on the text of a column throws on empty or non-numeric text,
                    // and a DBNull becomes empty text. The catch below then returns res with only
                    // the fields that were set before the failure.
                    int thermoId = Convert.ToInt32(dr["Thermo_Id"].ToString());
                    int idPeripheral = Convert.ToInt32(dr["Element_Id"].ToString());
                    string reference_plantType = dr["PlantType"].ToString();
                    string reference_heatingType = dr["HeatingType"].ToString();
                    string reference_coolingType = dr["CoolingType"].ToString();

                    int zone = Convert.ToInt32(dr["Zone"].ToString());
                    res.idThermo = thermoId;
                    res.idPeripheral = idPeripheral;

                    string NameIdsPlantType = dr["NameIdsPlantType"].ToString();
                    string NameModulePlantType = dr["NameModulePlantType"].ToString();
                    // The type reference is rebuilt only from a complete translation pair. If
                    // either name is empty, the field keeps whatever it already held. The same
                    // rule applies to the heating and cooling pairs below.
                    if (NameIdsPlantType != "" && NameModulePlantType != "")
                    {
                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(NameIdsPlantType, NameModulePlantType, out res.plantType);
                    }
                    string NameIdsHeatingType = dr["NameIdsHeatingType"].ToString();
                    string NameModuleHeatingType = dr["NameModuleHeatingType"].ToString();
                    if (NameIdsHeatingType != "" && NameModuleHeatingType != "")
                    {
                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(NameIdsHeatingType, NameModuleHeatingType, out res.heatingType);
                    }
                    string NameIdsCoolingType = dr["NameIdsCoolingType"].ToString();
                    string NameModuleCoolingType = dr["NameModuleCoolingType"].ToString();
                    if (NameIdsCoolingType != "" && NameModuleCoolingType != "")
                    {
                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(NameIdsCoolingType, NameModuleCoolingType, out res.coolingType);
                    }
                    res.z = zone;
                    // SlaveNumber is the only column here checked for DBNull, which maps to 0
                    // instead of throwing.
                    res.slaveNumber = dr["SlaveNumber"] != DBNull.Value ? Convert.ToInt32(dr["SlaveNumber"].ToString()) : 0;


                    // Each child list is loaded with its own query keyed by the thermo id read
                    // from this row. Those loaders catch their own errors, so a failure there
                    // yields a shorter or empty list rather than aborting GetThermo.
                    res.listActuatorSetting = GetListActuatorSetting(thermoId);
                    res.listPumpSetting = GetListPumpSetting(thermoId);
                    res.settingThermo = GetListSettingThermo(thermoId);
                    res.settingThermoSlave = GetListSettingThermoSlave(thermoId);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);

            }
            return res;
        }

        /// <summary>
        /// Loads the actuator entries of a thermo by passing "1" as the second argument to
        /// GetListActuatorPumpSetting. GetListPumpSetting is the same mapping, passing "4" instead.
        /// </summary>
        public static List<AProject.ActuatorPumpSetting> GetListActuatorSetting(int thermoId)
        {

            List<AProject.ActuatorPumpSetting> res = new List<AProject.ActuatorPumpSetting>();
            try
            {
                foreach (DataRow dr in dbProject.GetListActuatorPumpSetting(thermoId, "1").Rows)
                {
                    int actuatorPumpSettingId = Convert.ToInt32(dr["ActuatorPumpSetting_Id"]);
                    int peripheralId = Convert.ToInt32(dr["Thermo_Id"].ToString());
                    int actuatorId = Convert.ToInt32(dr["Actuator_Id"].ToString());
                    string reference_NameFunction = dr["NameFunction"].ToString();
                    int n = Convert.ToInt32(dr["Number"].ToString());
                    string typeActuatorPumpStr = dr["TypeActuatorPump"].ToString();
                    // Enum.Parse accepts a ModeOfUse member name or its numeric text; any other
                    // value throws. That ends the loop, the error is reported, and the entries
                    // added before the bad row are returned.
                    ModeOfUse typeActuatorPump = (ModeOfUse)Enum.Parse(typeof(ModeOfUse), typeActuatorPumpStr);
                    AProject.ActuatorPumpSetting actuator = new AProject.ActuatorPumpSetting();
                    actuator.idActuatorPumpSetting = actuatorPumpSettingId;
                    actuator.idThermo = peripheralId;
                    actuator.actuatorId = actuatorId;
                    string NameIdsNameFunction = dr["NameIdsNameFunction"].ToString();
                    string NameModuleNameFunction = dr["NameModuleNameFunction"].ToString();
                    // nameFunction comes from the translation pair when both parts are present.
                    // Otherwise it is set to an empty string rather than left at its default, so
                    // callers can compare it with "" safely.
                    if (NameIdsNameFunction != "" && NameModuleNameFunction != "")
                    {
                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(NameIdsNameFunction, NameModuleNameFunction, out actuator.nameFunction);
                    }
                    else actuator.nameFunction = "";
                    actuator.n = n;
                    actuator.typeActuatorPump = typeActuatorPump;
                    res.Add(actuator);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

            return res;
        }

        /// <summary>
        /// Same row mapping as GetListActuatorSetting, with "4" as the second argument. Both kinds
        /// use the ActuatorPumpSetting type, and the same error handling applies: a bad row ends
        /// the loop and earlier rows are kept.
        /// </summary>
        public static List<AProject.ActuatorPumpSetting> GetListPumpSetting(int thermoId)
        {

            List<AProject.ActuatorPumpSetting> res = new List<AProject.ActuatorPumpSetting>();
            try
            {
                foreach (DataRow dr in dbProject.GetListActuatorPumpSetting(thermoId, "4").Rows)
                {
                    int actuatorPumpSettingId = Convert.ToInt32(dr["ActuatorPumpSetting_Id"]);
                    int peripheralId = Convert.ToInt32(dr["Thermo_Id"].ToString());
                    int actuatorId = Convert.ToInt32(dr["Actuator_Id"].ToString());
                    string reference_NameFunction = dr["NameFunction"].ToString();
                    int n = Convert.ToInt32(dr["Number"].ToString());
                    string typeActuatorPumpStr = dr["TypeActuatorPump"].ToString();
                    ModeOfUse typeActuatorPump = (ModeOfUse)Enum.Parse(typeof(ModeOfUse), typeActuatorPumpStr);

                    AProject.ActuatorPumpSetting pump = new AProject.ActuatorPumpSetting();
                    pump.idActuatorPumpSetting = actuatorPumpSettingId;
                    pump.idThermo = peripheralId;
                    pump.actuatorId = actuatorId;

                    string NameIdsNameFunction = dr["NameIdsNameFunction"].ToString();
                    string NameModuleNameFunction = dr["NameModuleNameFunction"].ToString();
                    // Same empty-pair fallback as for actuators: an incomplete pair gives an empty
                    // nameFunction.
                    if (NameIdsNameFunction != "" && NameModuleNameFunction != "")
                    {
                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(NameIdsNameFunction, NameModuleNameFunction, out pump.nameFunction);
                    }
                    else pump.nameFunction = "";

                    pump.n = n;
                    pump.typeActuatorPump = typeActuatorPump;
                    res.Add(pump);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return res;
        }

        /// <summary>
        /// Maps each thermo setting row into an index and value pair for the thermo. Value stays as
        /// text, so parsing it into a number or flag is left to the caller.
        /// </summary>
        public static List<AProject.ThermoSetting> GetListSettingThermo(int thermoId)
        {
            List<AProject.ThermoSetting> res = new List<AProject.ThermoSetting>();
            try
            {
                foreach (DataRow dr in dbProject.GetListSettingThermo(thermoId).Rows)
                {
                    // The id column is converted from the raw object, not its text. A DBNull there
                    // throws InvalidCastException, ends the loop, and the settings read so far are
                    // returned.
                    int thermoSettingId = Convert.ToInt32(dr["ThermoSetting_Id"]);
                    int thermoIdTmp = Convert.ToInt32(dr["Thermo_Id"].ToString());
                    int index = Convert.ToInt32(dr["IndexParam"].ToString());
                    string value = dr["Value"].ToString();
                    AProject.ThermoSetting setting = new AProject.ThermoSetting();
                    setting.idThermoSetting = thermoSettingId;
                    setting.idThermo = thermoIdTmp;
                    setting.index = index;
                    setting.value = value;
                    res.Add(setting);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return res;
        }

        /// <summary>
        /// Mirror of GetListSettingThermo for slave settings. The rows use the same column names,
        /// including ThermoSetting_Id for the id, and the same conversion rules.
        /// </summary>
        public static List<AProject.ThermoSlaveSetting> GetListSettingThermoSlave(int thermoId)
        {
            List<AProject.ThermoSlaveSetting> res = new List<AProject.ThermoSlaveSetting>();
            try
            {
                foreach (DataRow dr in dbProject.GetListSettingThermoSlave(thermoId).Rows)
                {
                    int thermoSettingId = Convert.ToInt32(dr["ThermoSetting_Id"]);
                    int thermoIdTmp = Convert.ToInt32(dr["Thermo_Id"].ToString());
                    int index = Convert.ToInt32(dr["IndexParam"].ToString());
                    string value = dr["Value"].ToString();
                    AProject.ThermoSlaveSetting setting = new AProject.ThermoSlaveSetting();
                    setting.idThermoSetting = thermoSettingId;
                    setting.idThermo = thermoIdTmp;
                    setting.index = index;
                    setting.value = value;
                    res.Add(setting);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return res;
        }


        /// <summary>
        /// Duplication is a plain CreateThermo of the source object under the destination
        /// peripheral id. CreateThermo returns nothing here, so the caller must reload with
        /// GetThermo to see the copy.
        /// </summary>
        public static void DuplicateThermo(AProject.Thermo peripheralToDuplicateThermo, int peripheralId)
        {

            try
            {
                CreateThermo(peripheralToDuplicateThermo, peripheralId);

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Copies parameter settings to another peripheral through a UserSettingsOnDb bound to the
        /// same dbProject. A null source does nothing. Unlike the public wrappers, exceptions are
        /// not caught here and reach the caller.
        /// </summary>
        private static void DuplicateUserParameters(List<AProject.ParameterSetting> parametersSource, int destinationPeripheralId)
        {
            if (parametersSource != null)
            {
                Database.Class.UserSettingsOnDb userSettingsOnDbSource = new Database.Class.UserSettingsOnDb(dbProject);
                userSettingsOnDbSource.CreateBulkParameterSettings(destinationPeripheralId, parametersSource);
            }
        }

        /// <summary>
        /// Inserts the keycard for the flow controller, then reads the stored row back by the
        /// returned id, so the result reflects database values and carries the new id. If the
        /// insert throws, the read is skipped and an empty VitualKeycard is returned after the
        /// error is reported.
        /// </summary>
        public static AProject.VitualKeycard CreateVirtualKeycard(AProject.VitualKeycard vitualKeycard, int flowControllerId)
        {
            AProject.VitualKeycard result = new AProject.VitualKeycard();
            try
            {
                int virtualKeycardId = dbProject.CreateVirtualKeycard(vitualKeycard, flowControllerId);

                foreach (DataRow dr in dbProject.GetVirtualKeycard(virtualKeycardId).Rows)
                {
                    int virtualKeycardIdTmp = Convert.ToInt32(dr["VirtualKeycard_Id"].ToString());
                    int flowControllerTmpId = Convert.ToInt32(dr["FlowController_Id"].ToString());

                    result.idVitualKeycard = virtualKeycardIdTmp;
                    result.isActive = Convert.ToBoolean(dr["IsActive"].ToString());
                    result.tempoWithoutPresence = Convert.ToInt32(dr["TempoWithoutPresence"].ToString());
                    result.tempoWithPresence = Convert.ToInt32(dr["TempoWithPresence"].ToString());

                    result.listSensor = new List<int>();
                    // Slot 1 is always added. Slots 2 to 10 are added only when their text is not
                    // "0", so "0" marks an empty slot and later slots move up. Example: slot texts
                    // 5, 0, 7, 0, ... give listSensor [5, 7]. A DBNull slot becomes empty text,
                    // passes the check, and then makes Convert.ToInt32 throw.
                    result.listSensor.Add(Convert.ToInt32(dr["Sensor_Id1"].ToString()));
                    if (dr["Sensor_Id2"].ToString() != "0")
                    {
                        result.listSensor.Add(Convert.ToInt32(dr["Sensor_Id2"].ToString()));
                    }
                    if (dr["Sensor_Id3"].ToString() != "0")
                    {
                        result.listSensor.Add(Convert.ToInt32(dr["Sensor_Id3"].ToString()));
                    }
                    if (dr["Sensor_Id4"].ToString() != "0")
                    {
                        result.listSensor.Add(Convert.ToInt32(dr["Sensor_Id4"].ToString()));
                    }
                    if (dr["Sensor_Id5"].ToString() != "0")
                    {
                        result.listSensor.Add(Convert.ToInt32(dr["Sensor_Id5"].ToString()));
                    }
                    if (dr["Sensor_Id6"].ToString() != "0")
                    {
                        result.listSensor.Add(Convert.ToInt32(dr["Sensor_Id6"].ToString()));
                    }
                    if (dr["Sensor_Id7"].ToString() != "0")
                    {
                        result.listSensor.Add(Convert.ToInt32(dr["Sensor_Id7"].ToString()));
                    }
                    if (dr["Sensor_Id8"].ToString() != "0")
                    {
                        result.listSensor.Add(Convert.ToInt32(dr["Sensor_Id8"].ToString()));
                    }
                    if (dr["Sensor_Id9"].ToString() != "0")
                    {
                        result.listSensor.Add(Convert.ToInt32(dr["Sensor_Id9"].ToString()));
                    }
                    if (dr["Sensor_Id10"].ToString() != "0")
                    {
                        result.listSensor.Add(Convert.ToInt32(dr["Sensor_Id10"].ToString()));
                    }


                    result.listDoorContact = new List<int>();
                    // Door contacts follow the same rule with three slots: the first is always
                    // added, and the others are added only when their text is not "0".
                    result.listDoorContact.Add(Convert.ToInt32(dr["DoorContact_Id1"].ToString()));
                    if (dr["DoorContact_Id2"].ToString() != "0")
                    {
                        result.listDoorContact.Add(Convert.ToInt32(dr["DoorContact_Id2"].ToString()));
                    }
                    if (dr["DoorContact_Id3"].ToString() != "0")
                    {
                        result.listDoorContact.Add(Convert.ToInt32(dr["DoorContact_Id3"].ToString()));
                    }

                    // Assigns into result.instance without creating one here, so this relies on
                    // the instance already existing in the new VitualKeycard. GetSchedulers, by
                    // contrast, creates its Instance explicitly.
                    result.instance.name = dr["NameInstance"].ToString();
                    result.instance.numInstance = dr["NumInstance"].ToString();
                    // Convert.ToBoolean on text accepts only "True" or "False", in any letter case
                    // and with surrounding white space. Text such as "1" or "0" would throw and
                    // end the mapping.
                    result.instance.isOccupied = Convert.ToBoolean(dr["IsOccupied"].ToString());
                    result.instance.isOccupiedLong = Convert.ToBoolean(dr["IsOccupiedLong"].ToString());
                    result.instance.isOccupiedRelease = Convert.ToBoolean(dr["IsOccupiedRelease"].ToString());
                    result.instance.isOccupiedShort = Convert.ToBoolean(dr["IsOccupiedShort"].ToString());
                    result.instance.isOccupiedToggle1 = Convert.ToBoolean(dr["IsToggle1"].ToString());
                    result.instance.isOccupiedToggle2 = Convert.ToBoolean(dr["IsToggle2"].ToString());

                }

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);

            }
            return result;
        }



        /// <summary>
        /// Flattens the keycard's lists into the fixed slots the database call takes: up to ten
        /// sensors and three door contacts. Slot 1 of each list is passed as an int and must exist.
        /// An empty list throws ArgumentOutOfRangeException, which is caught and reported, and no
        /// update is sent.
        /// </summary>
        public static void UpdateVirtualKeycard(AProject.VitualKeycard vitualKeycard)
        {
            try
            {
                // Slots beyond the list length are sent as empty strings. Example: listSensor [5,
                // 7] gives sensorId2 "7" and sensorId3 to sensorId10 "". Entries past the tenth
                // sensor or the third door contact are not sent.
                string sensorId2 = "";
                string sensorId3 = "";
                string sensorId4 = "";
                string sensorId5 = "";
                string sensorId6 = "";
                string sensorId7 = "";
                string sensorId8 = "";
                string sensorId9 = "";
                string sensorId10 = "";
                if (vitualKeycard.listSensor.Count > 1)
                {
                    sensorId2 = vitualKeycard.listSensor[1].ToString();
                }
                if (vitualKeycard.listSensor.Count > 2)
                {
                    sensorId3 = vitualKeycard.listSensor[2].ToString();
                }
                if (vitualKeycard.listSensor.Count > 3)
                {
                    sensorId4 = vitualKeycard.listSensor[3].ToString();
                }
                if (vitualKeycard.listSensor.Count > 4)
                {
                    sensorId5 = vitualKeycard.listSensor[4].ToString();
                }
                if (vitualKeycard.listSensor.Count > 5)
                {
                    sensorId6 = vitualKeycard.listSensor[5].ToString();
                }
                if (vitualKeycard.listSensor.Count > 6)
                {
                    sensorId7 = vitualKeycard.listSensor[6].ToString();
                }
                if (vitualKeycard.listSensor.Count > 7)
                {
                    sensorId8 = vitualKeycard.listSensor[7].ToString();
                }
                if (vitualKeycard.listSensor.Count > 8)
                {
                    sensorId9 = vitualKeycard.listSensor[8].ToString();
                }
                if (vitualKeycard.listSensor.Count > 9)
                {
                    sensorId10 = vitualKeycard.listSensor[9].ToString();
                }

                string doorContact2 = "";
                string doorContact3 = "";
                if (vitualKeycard.listDoorContact.Count > 1)
                {
                    doorContact2 = vitualKeycard.listDoorContact[1].ToString();
                }
                if (vitualKeycard.listDoorContact.Count > 2)
                {
                    doorContact3 = vitualKeycard.listDoorContact[2].ToString();
                }

                // The room element id comes from the room currently held by
                // MainWindow.listRoomController, not from the keycard, so that room must be the
                // one being edited. The readers treat slots whose text is "0" as empty, so the
                // lists reload unchanged only if the "" sent here reads back as "0".
                dbProject.UpdateVirtualKeycard(vitualKeycard.idVitualKeycard, MainWindow.listRoomController.room.ElementId
                   , vitualKeycard.isActive, vitualKeycard.tempoWithoutPresence, vitualKeycard.tempoWithPresence, vitualKeycard.listSensor[0]
                   , sensorId2, sensorId3, sensorId4, sensorId5
                   , sensorId6, sensorId7, sensorId8, sensorId9
                   , sensorId10, vitualKeycard.listDoorContact[0], doorContact2, doorContact3, vitualKeycard.instance.name
                   , vitualKeycard.instance.numInstance, vitualKeycard.instance.isOccupied, vitualKeycard.instance.isOccupiedShort, vitualKeycard.instance.isOccupiedLong, vitualKeycard.instance.isOccupiedRelease
                   , vitualKeycard.instance.isOccupiedToggle1, vitualKeycard.instance.isOccupiedToggle2);


            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Same row mapping as CreateVirtualKeycard, but looked up by flow controller. With several
        /// rows the last one wins. With none, the default VitualKeycard is returned, whose lists
        /// and instance are whatever its constructor sets.
        /// </summary>
        public static AProject.VitualKeycard GetVirtualKeycardByFlowControllerId(int flowControllerId)
        {
            AProject.VitualKeycard result = new AProject.VitualKeycard();
            try
            {

                foreach (DataRow dr in dbProject.GetVirtualKeycardByFlowControllerId(flowControllerId).Rows)
                {
                    int virtualKeycardIdTmp = Convert.ToInt32(dr["VirtualKeycard_Id"].ToString());
                    int flowControllerTmpId = Convert.ToInt32(dr["FlowController_Id"].ToString());

                    result.idVitualKeycard = virtualKeycardIdTmp;
                    result.isActive = Convert.ToBoolean(dr["IsActive"].ToString());
                    result.tempoWithoutPresence = Convert.ToInt32(dr["TempoWithoutPresence"].ToString());
                    result.tempoWithPresence = Convert.ToInt32(dr["TempoWithPresence"].ToString());

                    result.listSensor = new List<int>();
                    result.listSensor.Add(Convert.ToInt32(dr["Sensor_Id1"].ToString()));
                    if (dr["Sensor_Id2"].ToString() != "0")
                    {
                        result.listSensor.Add(Convert.ToInt32(dr["Sensor_Id2"].ToString()));
                    }
                    if (dr["Sensor_Id3"].ToString() != "0")
                    {
                        result.listSensor.Add(Convert.ToInt32(dr["Sensor_Id3"].ToString()));
                    }
                    if (dr["Sensor_Id4"].ToString() != "0")
                    {
                        result.listSensor.Add(Convert.ToInt32(dr["Sensor_Id4"].ToString()));
                    }
                    if (dr["Sensor_Id5"].ToString() != "0")
                    {
                        result.listSensor.Add(Convert.ToInt32(dr["Sensor_Id5"].ToString()));
                    }
                    if (dr["Sensor_Id6"].ToString() != "0")
                    {
                        result.listSensor.Add(Convert.ToInt32(dr["Sensor_Id6"].ToString()));
                    }
                    if (dr["Sensor_Id7"].ToString() != "0")
                    {
                        result.listSensor.Add(Convert.ToInt32(dr["Sensor_Id7"].ToString()));
                    }
                    if (dr["Sensor_Id8"].ToString() != "0")
                    {
                        result.listSensor.Add(Convert.ToInt32(dr["Sensor_Id8"].ToString()));
                    }
                    if (dr["Sensor_Id9"].ToString() != "0")
                    {
                        result.listSensor.Add(Convert.ToInt32(dr["Sensor_Id9"].ToString()));
                    }
                    if (dr["Sensor_Id10"].ToString() != "0")
                    {
                        result.listSensor.Add(Convert.ToInt32(dr["Sensor_Id10"].ToString()));
                    }

                    result.listDoorContact = new List<int>();
                    result.listDoorContact.Add(Convert.ToInt32(dr["DoorContact_Id1"].ToString()));
                    if (dr["DoorContact_Id2"].ToString() != "0")
                    {
                        result.listDoorContact.Add(Convert.ToInt32(dr["DoorContact_Id2"].ToString()));
                    }
                    if (dr["DoorContact_Id3"].ToString() != "0")
                    {
                        result.listDoorContact.Add(Convert.ToInt32(dr["DoorContact_Id3"].ToString()));
                    }

                    result.instance.name = dr["NameInstance"].ToString();
                    result.instance.numInstance = dr["NumInstance"].ToString();
                    result.instance.isOccupied = Convert.ToBoolean(dr["IsOccupied"].ToString());
                    result.instance.isOccupiedLong = Convert.ToBoolean(dr["IsOccupiedLong"].ToString());
                    result.instance.isOccupiedRelease = Convert.ToBoolean(dr["IsOccupiedRelease"].ToString());
                    result.instance.isOccupiedShort = Convert.ToBoolean(dr["IsOccupiedShort"].ToString());
                    result.instance.isOccupiedToggle1 = Convert.ToBoolean(dr["IsToggle1"].ToString());
                    result.instance.isOccupiedToggle2 = Convert.ToBoolean(dr["IsToggle2"].ToString());
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);

            }

            return result;

        }

        /// <summary>
        /// Copies a keycard to another flow controller by creating it there. The keycard returned
        /// by CreateVirtualKeycard is discarded, and CreateVirtualKeycard already catches and
        /// reports its own errors.
        /// </summary>
        public static void DuplicateVirtualKeycard(AProject.VitualKeycard virtualKeycardToDuplicate, int flowControllerId)
        {
            try
            {
                CreateVirtualKeycard(virtualKeycardToDuplicate, flowControllerId);

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

        }

        /// <summary>
        /// Deletes one keycard by its own id; failures are reported and not rethrown.
        /// </summary>
        public static void DeleteVirtualKeycard(int vitualKeycardId)
        {
            try
            {
                dbProject.DeleteVirtualKeycard(vitualKeycardId);

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Deletes by owning flow controller rather than by keycard id, so the caller does not need
        /// the keycard id.
        /// </summary>
        public static void DeleteVirtualKeycardByflowControllerId(int flowControllerId)
        {
            try
            {
                dbProject.DeleteVirtualKeycardByflowControllerId(flowControllerId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// An empty list is skipped without touching the database. A null list throws
        /// NullReferenceException on Count, which is caught and reported like any other failure.
        /// DuplicateBulkSckeduler adds day and month entries with a separate CreateBulkDaysMonths
        /// call after this one.
        /// </summary>
        public static void CreateBulkScheduler(List<AProject.Scheduler> schedulers)
        {
            try
            {
                if (schedulers.Count > 0)
                {
                    dbProject.CreateBulkScheduler(schedulers);

                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

        }

        /// <summary>
        /// Loads every scheduler row of a flow controller together with its day and month lists.
        /// Each row costs two extra queries through GetDaysMonths, with true giving the days and
        /// false the months. GetSchedulersWithoutDayMonth skips those two queries.
        /// </summary>
        public static List<AProject.Scheduler> GetSchedulers(int flowControllerId)
        {
            List<AProject.Scheduler> result = new List<AProject.Scheduler>();
            try
            {

                foreach (DataRow dr in dbProject.GetSchedulerList(flowControllerId).Rows)
                {
                    int schedulerId = Convert.ToInt32(dr["Scheduler_Id"]);
                    string sceneName = dr["SceneName"].ToString();
                    bool isActive = Convert.ToBoolean(dr["IsActive"].ToString());
                    AProject.Scheduler theScheduler = new AProject.Scheduler();
                    theScheduler.schedulerId = schedulerId;
                    // flowControllerId is taken from the parameter, not read from the row.
                    theScheduler.flowControllerId = flowControllerId;
                    theScheduler.sceneName = sceneName;
                    // Hour and Minutes are kept as text exactly as stored; no range check or
                    // number parsing happens here.
                    theScheduler.hour = dr["Hour"].ToString();
                    theScheduler.minutes = dr["Minutes"].ToString();
                    theScheduler.isActive = isActive;
                    theScheduler.listDay = GetDaysMonths(schedulerId, true);
                    theScheduler.listMonth = GetDaysMonths(schedulerId, false);
                    // A new Instance is created for each scheduler before its fields are set, so
                    // the schedulers built here never share one.
                    theScheduler.instance = new AProject.Instance();
                    theScheduler.instance.name = dr["NameInstance"].ToString();
                    theScheduler.instance.numInstance = dr["NumInstance"].ToString();
                    theScheduler.instance.isOccupied = Convert.ToBoolean(dr["IsOccupied"].ToString());
                    theScheduler.instance.isOccupiedLong = Convert.ToBoolean(dr["IsOccupiedLong"].ToString());
                    theScheduler.instance.isOccupiedRelease = Convert.ToBoolean(dr["IsOccupiedRelease"].ToString());
                    theScheduler.instance.isOccupiedShort = Convert.ToBoolean(dr["IsOccupiedShort"].ToString());
                    theScheduler.instance.isOccupiedToggle1 = Convert.ToBoolean(dr["IsToggle1"].ToString());
                    theScheduler.instance.isOccupiedToggle2 = Convert.ToBoolean(dr["IsToggle2"].ToString());
                    result.Add(theScheduler);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return result;
        }

        /// <summary>
        /// Same mapping as GetSchedulers, but with empty day and month lists, which avoids two
        /// queries per scheduler. DuplicateBulkSckeduler uses it only to learn the ids of freshly
        /// inserted schedulers.
        /// </summary>
        public static List<AProject.Scheduler> GetSchedulersWithoutDayMonth(int flowControllerId)
        {
            List<AProject.Scheduler> result = new List<AProject.Scheduler>();
            try
            {

                foreach (DataRow dr in dbProject.GetSchedulerList(flowControllerId).Rows)
                {
                    int schedulerId = Convert.ToInt32(dr["Scheduler_Id"]);
                    string sceneName = dr["SceneName"].ToString();
                    bool isActive = Convert.ToBoolean(dr["IsActive"].ToString());
                    AProject.Scheduler theScheduler = new AProject.Scheduler();
                    theScheduler.schedulerId = schedulerId;
                    theScheduler.flowControllerId = flowControllerId;
                    theScheduler.sceneName = sceneName;
                    theScheduler.hour = dr["Hour"].ToString();
                    theScheduler.minutes = dr["Minutes"].ToString();
                    theScheduler.isActive = isActive;
                    theScheduler.listDay = new List<AProject.DayMonth>();
                    theScheduler.listMonth = new List<AProject.DayMonth>();
                    theScheduler.instance = new AProject.Instance();
                    theScheduler.instance.name = dr["NameInstance"].ToString();
                    theScheduler.instance.numInstance = dr["NumInstance"].ToString();
                    theScheduler.instance.isOccupied = Convert.ToBoolean(dr["IsOccupied"].ToString());
                    theScheduler.instance.isOccupiedLong = Convert.ToBoolean(dr["IsOccupiedLong"].ToString());
                    theScheduler.instance.isOccupiedRelease = Convert.ToBoolean(dr["IsOccupiedRelease"].ToString());
                    theScheduler.instance.isOccupiedShort = Convert.ToBoolean(dr["IsOccupiedShort"].ToString());
                    theScheduler.instance.isOccupiedToggle1 = Convert.ToBoolean(dr["IsToggle1"].ToString());
                    theScheduler.instance.isOccupiedToggle2 = Convert.ToBoolean(dr["IsToggle2"].ToString());
                    result.Add(theScheduler);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return result;
        }

        /// <summary>
        /// Like CreateBulkScheduler, an empty list makes no database call, and a null list is
        /// caught and reported through the Count check.
        /// </summary>
        public static void UpdateBulkSchedulers(List<AProject.Scheduler> shedulers)
        {
            try
            {
                if (shedulers.Count > 0)
                {
                    dbProject.UpdateBulkShedulers(shedulers);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Updates a single scheduler; any failure is reported, not rethrown, so the caller cannot
        /// tell whether it succeeded.
        /// </summary>
        public static void UpdateScheduler(AProject.Scheduler theScheduler)
        {
            try
            {
                dbProject.UpdateScheduler(theScheduler);

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Copies schedulers to another flow controller in two phases. First the schedulers are
        /// inserted; they are then read back to learn their new ids. Finally all their days and
        /// months, tagged with those ids, are inserted in one bulk call.
        /// </summary>
        public static void DuplicateBulkSckeduler(List<AProject.Scheduler> schedulerToDuplicate, int flowControllerId)
        {
            try
            {
                List<AProject.DayMonth> daysMonths = new List<AProject.DayMonth>();
                List<AProject.Scheduler> schedulers = new List<AProject.Scheduler>();
                for (int i = 0; i < schedulerToDuplicate.Count; i++)
                {
                    AProject.Scheduler scheduler = schedulerToDuplicate[i];
                    // Each scheduler taken from the source list is pointed at the destination flow
                    // controller before being queued for insertion.
                    scheduler.flowControllerId = flowControllerId;
                    schedulers.Add(scheduler);
                }
                CreateBulkScheduler(schedulers);

                // New ids are paired with the source schedulers by position: the i-th row read
                // back is taken as the i-th scheduler inserted. That holds only if the destination
                // had no schedulers before and the rows come back in insertion order. If fewer
                // rows come back, schedulerWithId[i] throws, the error is reported, and no days or
                // months are created.
                List<AProject.Scheduler> schedulerWithId = GetSchedulersWithoutDayMonth(flowControllerId);
                for (int i = 0; i < schedulers.Count; i++)
                {

                    AProject.Scheduler scheduler = schedulers[i];
                    AProject.Scheduler schedulerTmp = schedulerWithId[i];
                    scheduler.schedulerId = schedulerTmp.schedulerId;
                    // The days and months of one scheduler are gathered into one list, each
                    // stamped with the new scheduler id. Example: two schedulers with three days
                    // and one month each give eight DayMonth entries in daysMonths, four per new
                    // id.
                    List<AProject.DayMonth> dayMonths = new List<AProject.DayMonth>();
                    foreach (AProject.DayMonth dayMonth in scheduler.listDay)
                    {
                        AProject.DayMonth dayMonthTmp = new AProject.DayMonth();
                        dayMonthTmp = dayMonth;
                        dayMonthTmp.schedulerId = scheduler.schedulerId;
                        dayMonths.Add(dayMonthTmp);
                    }
                    foreach (AProject.DayMonth dayMonth in scheduler.listMonth)
                    {
                        AProject.DayMonth dayMonthTmp = new AProject.DayMonth();
                        dayMonthTmp = dayMonth;
                        dayMonthTmp.schedulerId = scheduler.schedulerId;
                        dayMonths.Add(dayMonthTmp);
                    }
                    daysMonths.AddRange(dayMonths);
                }
                // Runs once, after all schedulers are processed. It is still called when the
                // source list was empty, in which case it receives an empty list.
                CreateBulkDaysMonths(daysMonths);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }


    }
}
