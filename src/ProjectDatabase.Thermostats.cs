/*
 * Reads and writes the SQLite rows behind supervision entries and thermostat configuration: the
 * Supervision, Thermo, ThermoSetting, ThermoSlaveSetting and ActuatorPumpSetting tables.
 * Single-row writes build a list of named parameters and pass it to CommandParametrized or
 * CommandInsert. Every bulk write except CreateBulkActuatorOrPumpsSetting takes one command from
 * SetupConnectionAndGetCommandBasedOnTransactionPolicy and runs it once per list item. It then
 * either closes through CloseTransactionAndConnectionAccordingToPolicy or, on any exception, calls
 * ReleaseFailedWriteAccordingToPolicy and rethrows. The shared TransactionPolicy value decides how
 * those helpers and CreateBulkActuatorOrPumpsSetting handle connections and transactions. Reads
 * build SELECT text and return whatever DataTable CommandDataTable produces.
 */
using static Product_Configuration_Tool.AProject;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace Product_Configuration_Tool
{
    public partial class ProjectDatabase : GenericDatabase
    {
        /// <summary>
        /// Overwrites every stored column of the one Supervision row whose Supervision_Id equals
        /// supervisionId. The strings go into the parameters exactly as passed, whereas
        /// UpdateBulkSupervision replaces nulls with empty strings. If no row has that id, the
        /// UPDATE statement itself matches zero rows.
        /// </summary>
        public void UpdateSupervision(int supervisionId, int flowControllerId, string moduleName, string moduleValue, string triggerEventName, string triggerEventNameIds, string triggerEventNameModule, string triggerSelectedPosition, string releaseEventName, string releaseEventNameIds, string releaseEventNameModule, string releaseSelectedPosition)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            // Supervision_Id is used only in the WHERE clause and is never written.
            // FlowController_Id is written like any other column, so this update can move a
            // supervision under a different flow controller.
            string query = "UPDATE Supervision SET FlowController_Id=@FlowController_Id, ModuleName=@ModuleName, ModuleValue=@ModuleValue, TriggerEventName=@TriggerEventName, TriggerEventNameIds=@TriggerEventNameIds, TriggerEventNameModule=@TriggerEventNameModule, TriggerSelectedPosition=@TriggerSelectedPosition, ReleaseEventName=@ReleaseEventName, ReleaseEventNameIds=@ReleaseEventNameIds,  ReleaseEventNameModule=@ReleaseEventNameModule, ReleaseSelectedPosition=@ReleaseSelectedPosition WHERE Supervision_Id=@Supervision_Id";
            SQLiteParameter paramId = new SQLiteParameter("@Supervision_Id") { Value = supervisionId };
            SQLiteParameter paramFlowControllerId = new SQLiteParameter("@FlowController_Id") { Value = flowControllerId };
            SQLiteParameter paramModuleName = new SQLiteParameter("@ModuleName") { Value = moduleName };
            SQLiteParameter paramModuleValue = new SQLiteParameter("@ModuleValue") { Value = moduleValue };
            SQLiteParameter paramTriggerEventName = new SQLiteParameter("@TriggerEventName") { Value = triggerEventName };
            SQLiteParameter paramTriggerEventNameIds = new SQLiteParameter("@TriggerEventNameIds") { Value = triggerEventNameIds };
            SQLiteParameter paramTriggerEventNameModule = new SQLiteParameter("@TriggerEventNameModule") { Value = triggerEventNameModule };
            SQLiteParameter paramTriggerSelectedPosition = new SQLiteParameter("@TriggerSelectedPosition") { Value = triggerSelectedPosition };
            SQLiteParameter paramReleaseEventName = new SQLiteParameter("@ReleaseEventName") { Value = releaseEventName };
            SQLiteParameter paramReleaseEventNameIds = new SQLiteParameter("@ReleaseEventNameIds") { Value = releaseEventNameIds };
            SQLiteParameter paramReleaseEventNameModule = new SQLiteParameter("@ReleaseEventNameModule") { Value = releaseEventNameModule };
            SQLiteParameter paramReleaseSelectedPosition = new SQLiteParameter("@ReleaseSelectedPosition") { Value = releaseSelectedPosition };

            // The parameters are bound by name, so the order they are added here does not have to
            // follow the order of the placeholders in the query.
            parameters.Add(paramId);
            parameters.Add(paramFlowControllerId);
            parameters.Add(paramModuleName);
            parameters.Add(paramModuleValue);
            parameters.Add(paramTriggerEventName);
            parameters.Add(paramTriggerEventNameIds);
            parameters.Add(paramTriggerEventNameModule);
            parameters.Add(paramTriggerSelectedPosition);
            parameters.Add(paramReleaseEventName);
            parameters.Add(paramReleaseEventNameIds);
            parameters.Add(paramReleaseEventNameModule);
            parameters.Add(paramReleaseSelectedPosition);


            CommandParametrized(query, parameters);
        }


        /// <summary>
        /// Runs the same UPDATE as UpdateSupervision once for each item in the list, reusing a
        /// single command. Each item's supervisionId selects the row it overwrites.
        /// </summary>
        public void UpdateBulkSupervision(List<ModuleValueSupervision> supervisions)
        {
            // Writes the active TransactionPolicy to the console, so the log shows which mode each
            // bulk write ran under.
            Console.WriteLine("UpdateBulkSupervision, policy = {0}", TransactionPolicy.ToString());

            string query = "UPDATE Supervision SET FlowController_Id=@FlowController_Id, ModuleName=@ModuleName, ModuleValue=@ModuleValue, TriggerEventName=@TriggerEventName, TriggerEventNameIds=@TriggerEventNameIds, TriggerEventNameModule=@TriggerEventNameModule, TriggerSelectedPosition=@TriggerSelectedPosition, ReleaseEventName=@ReleaseEventName, ReleaseEventNameIds=@ReleaseEventNameIds,  ReleaseEventNameModule=@ReleaseEventNameModule, ReleaseSelectedPosition=@ReleaseSelectedPosition WHERE Supervision_Id=@Supervision_Id";
            // The helper returns a command already prepared for TransactionPolicy. It must end in
            // exactly one of the two helpers below: the release helper in the catch, or the close
            // helper after the loop.
            SQLiteCommand command = SetupConnectionAndGetCommandBasedOnTransactionPolicy(query);

            try
            {
            // Each pass fills the parameters from one item and executes the statement, so rows are
            // updated in list order. An empty list executes nothing but still reaches the close
            // helper.
            for (int u = 0; u < supervisions.Count(); u++)
            {
                command.Parameters.AddWithValue("@Supervision_Id", supervisions[u].supervisionId);
                command.Parameters.AddWithValue("@FlowController_Id", supervisions[u].flowControllerId);
                // ModuleName is taken from the item's modeName field and, unlike the fields below
                // it, is not replaced when null.
                command.Parameters.AddWithValue("@ModuleName", supervisions[u].modeName);
                // A null value or null event field is stored as an empty string. For example, an
                // item whose releaseEventName is null writes '' into ReleaseEventName.
                // eventTriggerRelease itself is dereferenced directly, so it must be non-null;
                // otherwise a NullReferenceException goes to the catch.
                command.Parameters.AddWithValue("@ModuleValue", (supervisions[u].value == null) ? "" : supervisions[u].value);
                command.Parameters.AddWithValue("@TriggerEventName", (supervisions[u].eventTriggerRelease.triggerEventName == null) ? "" : supervisions[u].eventTriggerRelease.triggerEventName);
                command.Parameters.AddWithValue("@TriggerEventNameIds", (supervisions[u].eventTriggerRelease.triggerEventNameIds == null) ? "" : supervisions[u].eventTriggerRelease.triggerEventNameIds);
                command.Parameters.AddWithValue("@TriggerEventNameModule", (supervisions[u].eventTriggerRelease.triggerEventNameModule == null) ? "" : supervisions[u].eventTriggerRelease.triggerEventNameModule);
                command.Parameters.AddWithValue("@TriggerSelectedPosition", (supervisions[u].eventTriggerRelease.triggerSelectedPosition == null) ? "" : supervisions[u].eventTriggerRelease.triggerSelectedPosition);
                command.Parameters.AddWithValue("@ReleaseEventName", (supervisions[u].eventTriggerRelease.releaseEventName == null) ? "" : supervisions[u].eventTriggerRelease.releaseEventName);
                command.Parameters.AddWithValue("@ReleaseEventNameIds", (supervisions[u].eventTriggerRelease.releaseEventNameIds == null) ? "" : supervisions[u].eventTriggerRelease.releaseEventNameIds);
                command.Parameters.AddWithValue("@ReleaseEventNameModule", (supervisions[u].eventTriggerRelease.releaseEventNameModule == null) ? "" : supervisions[u].eventTriggerRelease.releaseEventNameModule);
                command.Parameters.AddWithValue("@ReleaseSelectedPosition", (supervisions[u].eventTriggerRelease.releaseSelectedPosition == null) ? "" : supervisions[u].eventTriggerRelease.releaseSelectedPosition);
                command.ExecuteNonQuery();
            }
            }
            catch
            {
                // Any exception raised in the loop hands the command to the release helper and is
                // then rethrown by the bare throw, which keeps the original stack trace. On that
                // path the close call below is skipped, so release and close are alternatives and
                // never both run.
                ReleaseFailedWriteAccordingToPolicy(command);
                throw;
            }
            // Reached only when every item has executed without an exception.
            CloseTransactionAndConnectionAccordingToPolicy(command);
        }
        /// <summary>
        /// Deletes one Supervision row for each id in the list, using the same setup, loop and
        /// release-or-close pattern as UpdateBulkSupervision. An id with no row, or one repeated in
        /// the list, makes its DELETE match zero rows.
        /// </summary>
        public void DeleteBulkSupervision(List<int> supervisionIds)
        {
            Console.WriteLine("DeleteBulkSupervision, policy = {0}", TransactionPolicy.ToString());

            string query = "DELETE FROM Supervision WHERE Supervision_Id=@Supervision_Id";
            SQLiteCommand command = SetupConnectionAndGetCommandBasedOnTransactionPolicy(query);

            try
            {
            for (int u = 0; u < supervisionIds.Count(); u++)
            {
                command.Parameters.AddWithValue("@Supervision_Id", supervisionIds[u]);
                command.ExecuteNonQuery();
            }
            }
            catch
            {
                ReleaseFailedWriteAccordingToPolicy(command);
                throw;
            }
            CloseTransactionAndConnectionAccordingToPolicy(command);
        }
        /// <summary>
        /// Removes in one statement every Supervision row attached to the given flow controller,
        /// whatever its Supervision_Id.
        /// </summary>
        public void DeleteSupervisionsInFlowController(int flowControllerId)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string query = "DELETE FROM Supervision WHERE FlowController_Id=@FlowController_Id";
            SQLiteParameter paramFlowControllerId = new SQLiteParameter("@FlowController_Id") { Value = flowControllerId };
            parameters.Add(paramFlowControllerId);
            CommandParametrized(query, parameters);
        }


        /// <summary>
        /// Inserts one Thermo row for the element passed as peripheralId and returns
        /// CommandInsert's result unchanged.
        /// </summary>
        public int CreateThermo(int peripheralId, string plantType, string heatingType, string coolingType, int zone, string nameIdsPlantType, string nameModulePlantType, string nameIdsHeatingType, string nameModuleHeatingType, string nameIdsCoolingType, string nameModuleCoolingType, int slaveNumber)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            // The INSERT ... SELECT has no FROM clause and only parameters, so it produces exactly
            // one row, the same as a VALUES clause would.
            string query = @"INSERT INTO Thermo(Element_Id, PlantType, HeatingType, CoolingType, Zone, NameIdsPlantType, NameModulePlantType, NameIdsHeatingType, NameModuleHeatingType, NameIdsCoolingType, NameModuleCoolingType, SlaveNumber) 
                                            SELECT @Element_Id, @PlantType, @HeatingType, @CoolingType, @Zone, @NameIdsPlantType, @NameModulePlantType, @NameIdsHeatingType, @NameModuleHeatingType, @NameIdsCoolingType, @NameModuleCoolingType,@SlaveNumber";
            // peripheralId is stored in the Element_Id column. UpdateThermo,
            // GetTermoByPeripheralId and the delete methods below use the same mapping.
            SQLiteParameter paramPeripheralId = new SQLiteParameter("@Element_Id") { Value = peripheralId };
            SQLiteParameter paramPlantType = new SQLiteParameter("@PlantType") { Value = plantType };
            SQLiteParameter paramHeatingType = new SQLiteParameter("@HeatingType") { Value = heatingType };
            SQLiteParameter paramCoolingType = new SQLiteParameter("@CoolingType") { Value = coolingType };
            SQLiteParameter paramZone = new SQLiteParameter("@Zone") { Value = zone };
            SQLiteParameter paramNameIdsPlantType = new SQLiteParameter("@NameIdsPlantType") { Value = nameIdsPlantType };
            SQLiteParameter paramNameModulePlantType = new SQLiteParameter("@NameModulePlantType") { Value = nameModulePlantType };
            SQLiteParameter paramNameIdsHeatingType = new SQLiteParameter("@NameIdsHeatingType") { Value = nameIdsHeatingType };
            SQLiteParameter paramNameModuleHeatingType = new SQLiteParameter("@NameModuleHeatingType") { Value = nameModuleHeatingType };
            SQLiteParameter paramNameIdsCoolingType = new SQLiteParameter("@NameIdsCoolingType") { Value = nameIdsCoolingType };
            SQLiteParameter paramNameModuleCoolingType = new SQLiteParameter("@NameModuleCoolingType") { Value = nameModuleCoolingType };
            SQLiteParameter paramSlaveNumber = new SQLiteParameter("@SlaveNumber") { Value = slaveNumber };

            
            parameters.Add(paramPeripheralId);
            parameters.Add(paramPlantType);
            parameters.Add(paramHeatingType);
            parameters.Add(paramCoolingType);
            parameters.Add(paramZone);
            parameters.Add(paramNameIdsPlantType);
            parameters.Add(paramNameModulePlantType);
            parameters.Add(paramNameIdsHeatingType);
            parameters.Add(paramNameModuleHeatingType);
            parameters.Add(paramNameIdsCoolingType);
            parameters.Add(paramNameModuleCoolingType);
            parameters.Add(paramSlaveNumber);


            return CommandInsert(query, parameters);
        }
        
        /// <summary>
        /// Inserts one ActuatorPumpSetting row per list item. Every row gets the thermoId argument
        /// as its Thermo_Id, whatever the items hold in idThermo. Unlike the other bulk writes,
        /// this method manages its own connection and transaction instead of calling the shared
        /// helpers.
        /// </summary>
        public void CreateBulkActuatorOrPumpsSetting(int thermoId, List<ActuatorPumpSetting> listActuatorPumpSetting)
        {
            string query = @"INSERT INTO ActuatorPumpSetting(Thermo_Id, Actuator_Id, NameFunction, Number, TypeActuatorPump, NameIdsNameFunction, NameModuleNameFunction) 
                                VALUES(@Thermo_Id, @Actuator_Id, @NameFunction, @Number, @TypeActuatorPump, @NameIdsNameFunction, @NameModuleNameFunction)";

            // The connection string comes from GetConnectionStringBuilder. The using block
            // disposes the connection when the method leaves, including when an exception is
            // thrown.
            using (SQLiteConnection myConnection = new SQLiteConnection(GetConnectionStringBuilder().ToString()))
            {
                SQLiteCommand mycommand;
                // Under OneTransactionForEachWrite this method opens its own connection and wraps every
                // insert in one explicit begin/end pair, so the whole list is written as a single
                // transaction. It does not call the shared setup and close helpers.
                if (TransactionPolicy == DatabaseTransactionPolicy.OneTransactionForEachWrite)
                {
                    myConnection.Open();
                    // "begin" is sent as plain SQL on the newly opened connection. The transaction
                    // it starts stays open until "end" runs on this same command below.
                    mycommand = new SQLiteCommand("begin", myConnection);
                    mycommand.ExecuteNonQuery();
                }
                else
                {
                    // Under any other policy the shared cmdOnce command is used on whatever
                    // connection it already has, and this method sends no begin or end.
                    mycommand = cmdOnce;
                }
                // Assigning CommandText replaces the previous text ("begin", or whatever cmdOnce
                // last held) with the insert statement, which is then reused for every item.
                mycommand.CommandText = query;

                
                for (int u = 0; u < listActuatorPumpSetting.Count(); u++)
                {
                    // The method's thermoId is bound for every row, so all inserted settings
                    // belong to the same thermostat.
                    mycommand.Parameters.AddWithValue("@Thermo_Id", thermoId);
                    mycommand.Parameters.AddWithValue("@Actuator_Id", listActuatorPumpSetting[u].actuatorId);
                    mycommand.Parameters.AddWithValue("@NameFunction", listActuatorPumpSetting[u].nameFunction);
                    mycommand.Parameters.AddWithValue("@Number", listActuatorPumpSetting[u].n);
                    mycommand.Parameters.AddWithValue("@TypeActuatorPump", listActuatorPumpSetting[u].typeActuatorPump);
                    // Out arguments must be assigned by the called method, so these empty initial
                    // values never reach the command. The two name columns always come from
                    // translating the item's nameFunction.
                    string nameIdsNameFunction = "";
                    string nameModuleNameFunction = "";
                    MainWindow.translatorManager.ConvertionReferenceToTraductionStructureVariable(listActuatorPumpSetting[u].nameFunction, out nameIdsNameFunction, out nameModuleNameFunction);
                    mycommand.Parameters.AddWithValue("@NameIdsNameFunction", nameIdsNameFunction);
                    mycommand.Parameters.AddWithValue("@NameModuleNameFunction", nameModuleNameFunction);

                    // Rows are inserted in list order. An empty list runs no insert, but under
                    // OneTransactionForEachWrite it still sends begin and end.
                    mycommand.ExecuteNonQuery();
                }

                // Same condition as at the start, so "end" closes exactly the transaction this
                // method began. This line is reached only when every insert succeeded.
                if (TransactionPolicy == DatabaseTransactionPolicy.OneTransactionForEachWrite)
                {
                    mycommand.CommandText = "end";
                    mycommand.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Inserts one ThermoSetting row per item, all under the thermoId argument, with each
        /// item's index and value. It follows the shared setup, loop and release-or-close pattern.
        /// </summary>
        public void CreateBulkThermoSetting(int thermoId, List<ThermoSetting> listThermoSetting)
        {
            string query = @"INSERT INTO ThermoSetting(Thermo_Id, IndexParam, Value) 
                                VALUES(@Thermo_Id, @IndexParam, @Value)";
            SQLiteCommand command = SetupConnectionAndGetCommandBasedOnTransactionPolicy(query);

            try
            {
            for (int u = 0; u < listThermoSetting.Count(); u++)
            {
                command.Parameters.AddWithValue("@Thermo_Id", thermoId);
                command.Parameters.AddWithValue("@IndexParam", listThermoSetting[u].index);
                command.Parameters.AddWithValue("@Value", listThermoSetting[u].value);
                command.ExecuteNonQuery();
            }
            }
            catch
            {
                ReleaseFailedWriteAccordingToPolicy(command);
                throw;
            }
            CloseTransactionAndConnectionAccordingToPolicy(command);
        }
        /// <summary>
        /// Same as CreateBulkThermoSetting, but each item's index and value are written into
        /// ThermoSlaveSetting.
        /// </summary>
        public void CreateBulkThermoSlaveSetting(int thermoId, List<ThermoSlaveSetting> listThermoSetting)
        {
            string query = @"INSERT INTO ThermoSlaveSetting(Thermo_Id, IndexParam, Value) 
                                VALUES(@Thermo_Id, @IndexParam, @Value)";
            SQLiteCommand command = SetupConnectionAndGetCommandBasedOnTransactionPolicy(query);

            try
            {
            for (int u = 0; u < listThermoSetting.Count(); u++)
            {
                command.Parameters.AddWithValue("@Thermo_Id", thermoId);
                command.Parameters.AddWithValue("@IndexParam", listThermoSetting[u].index);
                command.Parameters.AddWithValue("@Value", listThermoSetting[u].value);
                command.ExecuteNonQuery();
            }
            }
            catch
            {
                ReleaseFailedWriteAccordingToPolicy(command);
                throw;
            }
            CloseTransactionAndConnectionAccordingToPolicy(command);
        }

        /// <summary>
        /// Inserts a single ThermoSetting row and returns CommandInsert's result. IndexParam and
        /// Value are ordinary arguments despite their capitalised names.
        /// </summary>
        public int CreateThermoSetting(int thermoId, int IndexParam, string Value)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string query = @"INSERT INTO ThermoSetting(Thermo_Id, IndexParam, Value) VALUES(@Thermo_Id, @IndexParam, @Value)";
            SQLiteParameter paramThermoId = new SQLiteParameter("@Thermo_Id") { Value = thermoId };
            SQLiteParameter paramIndex = new SQLiteParameter("@IndexParam") { Value = IndexParam };
            SQLiteParameter paramValue = new SQLiteParameter("@Value") { Value = Value };

            parameters.Add(paramThermoId);
            parameters.Add(paramIndex);
            parameters.Add(paramValue);

            return CommandInsert(query, parameters);
        }
        /// <summary>
        /// Inserts a single ThermoSlaveSetting row with the same three columns as
        /// CreateThermoSetting and returns CommandInsert's result.
        /// </summary>
        public int CreateThermoSlaveSetting(int thermoId, int IndexParam, string Value)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string query = @"INSERT INTO ThermoSlaveSetting(Thermo_Id, IndexParam, Value) VALUES(@Thermo_Id, @IndexParam, @Value)";
            SQLiteParameter paramThermoId = new SQLiteParameter("@Thermo_Id") { Value = thermoId };
            SQLiteParameter paramIndex = new SQLiteParameter("@IndexParam") { Value = IndexParam };
            SQLiteParameter paramValue = new SQLiteParameter("@Value") { Value = Value };

            parameters.Add(paramThermoId);
            parameters.Add(paramIndex);
            parameters.Add(paramValue);

            return CommandInsert(query, parameters);
        }

        /// <summary>
        /// Overwrites every column of the Thermo row identified by idThermo. This includes
        /// Element_Id, so passing another peripheralId reattaches the thermostat to a different
        /// element.
        /// </summary>
        public void UpdateThermo(int idThermo, int peripheralId, string plantType, string heatingType, string coolingType, int zone,
            string nameIdsPlantType, string nameModulePlantType, string nameIdsHeatingType, string nameModuleHeatingType, string nameIdsCoolingType, string nameModuleCoolingType, int slaveNumber)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string query = @"UPDATE Thermo SET Element_Id=@Element_Id, PlantType=@PlantType, HeatingType=@HeatingType, CoolingType=@CoolingType, Zone=@Zone, NameIdsPlantType=@NameIdsPlantType, NameModulePlantType=@NameModulePlantType, NameIdsHeatingType=@NameIdsHeatingType, NameModuleHeatingType=@NameModuleHeatingType, NameIdsCoolingType=@NameIdsCoolingType, NameModuleCoolingType=@NameModuleCoolingType, SlaveNumber=@SlaveNumber WHERE Thermo_Id=@Thermo_Id";
            SQLiteParameter paramId = new SQLiteParameter("@Thermo_Id") { Value = idThermo };
            SQLiteParameter paramElementId = new SQLiteParameter("@Element_Id") { Value = peripheralId };
            SQLiteParameter paramPlantType = new SQLiteParameter("@PlantType") { Value = plantType };
            SQLiteParameter paramHeatingType = new SQLiteParameter("@HeatingType") { Value = heatingType };
            SQLiteParameter paramCoolingType = new SQLiteParameter("@CoolingType") { Value = coolingType };
            SQLiteParameter paramZone = new SQLiteParameter("@Zone") { Value = zone };
            SQLiteParameter paramNameIdsPlantType = new SQLiteParameter("@NameIdsPlantType") { Value = nameIdsPlantType };
            SQLiteParameter paramNameModulePlantType = new SQLiteParameter("@NameModulePlantType") { Value = nameModulePlantType };
            SQLiteParameter paramNameIdsHeatingType = new SQLiteParameter("@NameIdsHeatingType") { Value = nameIdsHeatingType };
            SQLiteParameter paramNameModuleHeatingType = new SQLiteParameter("@NameModuleHeatingType") { Value = nameModuleHeatingType };
            SQLiteParameter paramNameIdsCoolingType = new SQLiteParameter("@NameIdsCoolingType") { Value = nameIdsCoolingType };
            SQLiteParameter paramNameModuleCoolingType = new SQLiteParameter("@NameModuleCoolingType") { Value = nameModuleCoolingType };
            SQLiteParameter paramSlaveNumber = new SQLiteParameter("@SlaveNumber") { Value = slaveNumber };

            parameters.Add(paramId);
            parameters.Add(paramElementId);
            parameters.Add(paramPlantType);
            parameters.Add(paramHeatingType);
            parameters.Add(paramCoolingType);
            parameters.Add(paramZone);
            parameters.Add(paramNameIdsPlantType);
            parameters.Add(paramNameModulePlantType);
            parameters.Add(paramNameIdsHeatingType);
            parameters.Add(paramNameModuleHeatingType);
            parameters.Add(paramNameIdsCoolingType);
            parameters.Add(paramNameModuleCoolingType);
            parameters.Add(paramSlaveNumber);

            CommandParametrized(query, parameters);
        }

        /// <summary>
        /// Rewrites each ActuatorPumpSetting row identified by the item's idActuatorPumpSetting.
        /// Unlike the create method, Thermo_Id comes from each item's idThermo.
        /// </summary>
        public void UpdateBulkActuatorOrPumpsSetting(List<ActuatorPumpSetting> listActuatorPumpSetting)
        {
            Console.WriteLine("UpdateBulkActuatorOrPumpsSetting, policy = {0}", TransactionPolicy.ToString());

            string query = @"UPDATE ActuatorPumpSetting SET Thermo_Id=@Thermo_Id, Actuator_Id=@Actuator_Id, NameFunction=@NameFunction, Number=@Number, TypeActuatorPump=@TypeActuatorPump, NameIdsNameFunction=@NameIdsNameFunction, NameModuleNameFunction=@NameModuleNameFunction WHERE ActuatorPumpSetting_Id=@ActuatorPumpSetting_Id";
            SQLiteCommand command = SetupConnectionAndGetCommandBasedOnTransactionPolicy(query);

            try
            {
            for (int u = 0; u < listActuatorPumpSetting.Count(); u++)
            {
                command.Parameters.AddWithValue("@ActuatorPumpSetting_Id", listActuatorPumpSetting[u].idActuatorPumpSetting);
                command.Parameters.AddWithValue("@Thermo_Id", listActuatorPumpSetting[u].idThermo);
                command.Parameters.AddWithValue("@Actuator_Id", listActuatorPumpSetting[u].actuatorId);
                command.Parameters.AddWithValue("@NameFunction", listActuatorPumpSetting[u].nameFunction);
                command.Parameters.AddWithValue("@Number", listActuatorPumpSetting[u].n);
                command.Parameters.AddWithValue("@TypeActuatorPump", listActuatorPumpSetting[u].typeActuatorPump);
                string nameIdsNameFunction = "";
                string nameModuleNameFunction = "";
                // The translated name columns are recomputed from nameFunction on every update, so
                // they stay in step when the function name changes.
                MainWindow.translatorManager.ConvertionReferenceToTraductionStructureVariable(listActuatorPumpSetting[u].nameFunction, out nameIdsNameFunction, out nameModuleNameFunction);
                command.Parameters.AddWithValue("@NameIdsNameFunction", nameIdsNameFunction);
                command.Parameters.AddWithValue("@NameModuleNameFunction", nameModuleNameFunction);
                command.ExecuteNonQuery();
            }
            }
            catch
            {
                ReleaseFailedWriteAccordingToPolicy(command);
                throw;
            }
            CloseTransactionAndConnectionAccordingToPolicy(command);
        }
        /// <summary>
        /// Rewrites each ThermoSetting row identified by the item's idThermoSetting. Thermo_Id and
        /// IndexParam are rewritten as well, so an item can move a setting to another thermostat or
        /// index.
        /// </summary>
        public void UpdateBulkThermoSetting(List<ThermoSetting> listThermoSetting)
        {
            Console.WriteLine("UpdateBulkThermoSetting, policy = {0}", TransactionPolicy.ToString());

            string query = @"UPDATE ThermoSetting SET Thermo_Id=@Thermo_Id, IndexParam=@IndexParam, Value=@Value WHERE ThermoSetting_Id=@ThermoSetting_Id";
            SQLiteCommand command = SetupConnectionAndGetCommandBasedOnTransactionPolicy(query);
            
            try
            {
            for (int u = 0; u < listThermoSetting.Count(); u++)
            {
                command.Parameters.AddWithValue("@ThermoSetting_Id", listThermoSetting[u].idThermoSetting);
                command.Parameters.AddWithValue("@Thermo_Id", listThermoSetting[u].idThermo);
                command.Parameters.AddWithValue("@IndexParam", listThermoSetting[u].index);
                command.Parameters.AddWithValue("@Value", listThermoSetting[u].value);
                command.ExecuteNonQuery();
            }
            }
            catch
            {
                ReleaseFailedWriteAccordingToPolicy(command);
                throw;
            }
            CloseTransactionAndConnectionAccordingToPolicy(command);
        }
        public void UpdateBulkThermoSlaveSetting(List<ThermoSlaveSetting> listThermoSetting)
        {
            Console.WriteLine("UpdateBulkThermoSlaveSetting, policy = {0}", TransactionPolicy.ToString());

            // ThermoSlaveSetting rows are matched on a column named ThermoSetting_Id, filled from
            // each item's idThermoSetting. Thermo_Id, IndexParam and Value are rewritten from the
            // item.
            string query = @"UPDATE ThermoSlaveSetting SET Thermo_Id=@Thermo_Id, IndexParam=@IndexParam, Value=@Value WHERE ThermoSetting_Id=@ThermoSetting_Id";
            SQLiteCommand command = SetupConnectionAndGetCommandBasedOnTransactionPolicy(query);

            try
            {
            for (int u = 0; u < listThermoSetting.Count(); u++)
            {
                command.Parameters.AddWithValue("@ThermoSetting_Id", listThermoSetting[u].idThermoSetting);
                command.Parameters.AddWithValue("@Thermo_Id", listThermoSetting[u].idThermo);
                command.Parameters.AddWithValue("@IndexParam", listThermoSetting[u].index);
                command.Parameters.AddWithValue("@Value", listThermoSetting[u].value);
                command.ExecuteNonQuery();
            }
            }
            catch
            {
                ReleaseFailedWriteAccordingToPolicy(command);
                throw;
            }
            CloseTransactionAndConnectionAccordingToPolicy(command);
        }
        public DataTable GetTermo(int thermoId)
        {
            // thermoId is an int concatenated into the text, so the clause can only contain digits
            // and an optional minus sign.
            string query = "SELECT * FROM Thermo WHERE Thermo_Id = " + thermoId;
            return CommandDataTable(query);
        }
        public DataTable GetTermoByPeripheralId(int peripheralId)
        {
            // The join returns the columns of both Thermo and Element, so Element_Id appears once
            // from each table. A Thermo row appears only if an Element row with its Element_Id
            // exists.
            string query = "SELECT * FROM Thermo as th INNER JOIN Element AS e ON e.Element_Id = th.Element_Id WHERE th.Element_Id = " + peripheralId;
            return CommandDataTable(query);
        }

        public DataTable GetListActuatorPumpSetting(int thermoId, string type)
        {
            // type is embedded as an SQL string literal: null becomes an empty string and each
            // single quote is doubled. For example, a'b is sent as 'a''b' and compared exactly.
            string query = "SELECT * FROM ActuatorPumpSetting WHERE Thermo_Id = " + thermoId + " AND TypeActuatorPump='"+ (type ?? "").Replace("'", "''") +"'";
            return CommandDataTable(query);
        }

        public DataTable GetListSettingThermo(int thermoId)
        {
            // Returns every ThermoSetting row of the thermostat, with no ORDER BY, so row order is
            // whatever SQLite returns.
            string query = "SELECT * FROM ThermoSetting WHERE Thermo_Id = " + thermoId;
            return CommandDataTable(query);
        }
        public DataTable GetListSettingThermoSlave(int thermoId)
        {
            // Same read as GetListSettingThermo, against ThermoSlaveSetting.
            string query = "SELECT * FROM ThermoSlaveSetting WHERE Thermo_Id = " + thermoId;
            return CommandDataTable(query);
        }

        /// <summary>
        /// Deletes the actuator and pump settings of every Thermo row attached to element
        /// peripheralId. Because of the join, a Thermo row whose Element_Id has no Element row is
        /// not matched. The Thermo rows themselves are left in place.
        /// </summary>
        public void DeleteThermoListActuatorPump(int peripheralId)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string query = "DELETE FROM ActuatorPumpSetting WHERE Thermo_Id IN (SELECT thermo.Thermo_Id FROM Thermo AS thermo INNER JOIN Element AS elt ON thermo.Element_Id = elt.Element_Id WHERE thermo.Element_Id=@Element_Id)";
            SQLiteParameter paramPeripheralId = new SQLiteParameter("@Element_Id") { Value = peripheralId };
            parameters.Add(paramPeripheralId);
            CommandParametrized(query, parameters);
        }
        public void DeleteThermoListThermoSetting(int peripheralId)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            // Same subquery as DeleteThermoListActuatorPump, applied to ThermoSetting: it removes
            // the settings of every Thermo row on that element that has a matching Element row.
            string query = "DELETE FROM ThermoSetting WHERE Thermo_Id IN (SELECT thermo.Thermo_Id FROM Thermo AS thermo INNER JOIN Element AS elt ON thermo.Element_Id = elt.Element_Id WHERE thermo.Element_Id=@Element_Id)";
            SQLiteParameter paramPeripheralId = new SQLiteParameter("@Element_Id") { Value = peripheralId };
            parameters.Add(paramPeripheralId);
            CommandParametrized(query, parameters);
        }
    }
}
