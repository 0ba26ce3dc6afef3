/*
 * Stores and removes the ObiProperty, Scenario and ScenarioInstance rows of the project database,
 * and reads them back as DataTables. Single-row methods build a parameter list and hand it to
 * CommandParametrized or CommandInsert. Reads build SQL text with the integer id concatenated in
 * and run it through CommandDataTable. Bulk methods get one SQLiteCommand from
 * SetupConnectionAndGetCommandBasedOnTransactionPolicy and execute it once per list item. On any
 * exception they hand the command to ReleaseFailedWriteAccordingToPolicy and rethrow; otherwise
 * they finish with CloseTransactionAndConnectionAccordingToPolicy.
 */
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
        /// Removes every ObjectObi row whose Element_Id equals the given peripheral id. The
        /// ObjectObiProperty rows that point at those ObjectObi ids are not touched here;
        /// DeleteObjectObiProperties or DeleteBulkObjectObiPropertiesFromObjectObis handle them.
        /// </summary>
        public void DeleteObjectObis(int peripheralId)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string commandString = "DELETE FROM ObjectObi WHERE Element_Id=@Peripheral_Id";

            SQLiteParameter sqlPeripheralId = new SQLiteParameter("@Peripheral_Id");
            sqlPeripheralId.Value = peripheralId;

            parameters.Add(sqlPeripheralId);

            CommandParametrized(commandString, parameters);
        }

        /// <summary>
        /// Finds ObjectObi rows through their Element and deletes those whose element belongs to
        /// the flow controller. DeleteObjectObiPropertiesFromFlowController joins through
        /// ObjectObi, so it should run before this method. Once these rows are gone, that join
        /// matches nothing and the property rows would be left behind.
        /// </summary>
        public void DeleteObjectObisFromFlowController(int flowControllerId)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            // The subquery selects ObjectObi ids by joining ObjectObi to Element on Element_Id and
            // filtering on Element.FlowController_Id. The outer DELETE then removes exactly those
            // ids.
            string commandString = "DELETE FROM ObjectObi WHERE ObjectObi_Id IN (SELECT obj.ObjectObi_Id FROM ObjectObi AS obj INNER JOIN Element AS elt ON obj.Element_Id = elt.Element_Id WHERE elt.FlowController_Id=@FlowController_Id)";

            SQLiteParameter sqlFlowControllerId = new SQLiteParameter("@FlowController_Id");
            sqlFlowControllerId.Value = flowControllerId;

            parameters.Add(sqlFlowControllerId);

            CommandParametrized(commandString, parameters);
        }

        /// <summary>
        /// Returns every ObjectObiProperty row of one ObjectObi. The integer is concatenated
        /// straight into the SQL text, not bound as a parameter.
        /// </summary>
        public DataTable GetObjectObiPropertyList(int objectObiId)
        {
            string commandString = "SELECT * FROM ObjectObiProperty WHERE ObjectObi_Id = " + objectObiId.ToString();
            return this.CommandDataTable(commandString);
        }

        /// <summary>
        /// Returns ObjectObiProperty rows whose ObjectObi_Id lies between the smallest and largest
        /// ObjectObi id of the element. Both bounds are inclusive. Any property whose ObjectObi id
        /// falls in that range is included, whichever element that ObjectObi belongs to. If the
        /// element has no ObjectObi rows, MIN and MAX are NULL and no row matches.
        /// </summary>
        public DataTable GetAllObjectObiProperties(int elementId, int chunkSize = 0)
        {
            string commandString = @"SELECT *
                              FROM ObjectObiProperty
                              WHERE ObjectObi_Id >= (SELECT MIN(ObjectObi_Id) 
                                                     FROM ObjectObi
                                                     WHERE Element_Id = " + elementId.ToString() + @")
                              AND   ObjectObi_Id <= (SELECT MAX(ObjectObi_Id) 
                                                     FROM ObjectObi
                                                     WHERE Element_Id = " + elementId.ToString() + @")";

            // A chunkSize of 0 (the default) runs the query in one call. Any other value switches
            // to the LIMIT/OFFSET paging loop below.
            if (chunkSize == 0)
            {
                return this.CommandDataTable(commandString);
            }

            int offset = 0;
            DataTable dataTable = new DataTable();
            // The loop stops only when a chunk comes back empty, so a short final chunk still
            // costs one extra query. Example with chunkSize 100 and 250 matching rows: offsets 0,
            // 100 and 200 return 100, 100 and 50 rows. Offset 300 returns 0, so three chunks are
            // merged.
            while (true)
            {
                // LIMIT and OFFSET are appended to the unchanged base query on each pass. Only the
                // offset changes between passes.
                string buildedCommandString = $@"
                    {commandString}
                    LIMIT {chunkSize} 
                    OFFSET {offset}
                ";

                DataTable chunkedDataTable = this.CommandDataTable(buildedCommandString);

                if (chunkedDataTable.Rows.Count == 0)
                {
                    break;
                }

                // The offset advances by the chunk size, not by the number of rows actually
                // returned. This is the same thing on every pass except the last non-empty one.
                offset += chunkSize;

                // Each non-empty chunk's rows are merged into the single table that is returned.
                // The first merge also brings over the chunk's columns, because dataTable starts
                // with no schema.
                dataTable.Merge(chunkedDataTable);
            }

            return dataTable;
        }

        /// <summary>
        /// Inserts one ObjectObiProperty row and returns the int that CommandInsert yields for that
        /// insert.
        /// </summary>
        public int CreateObjectObiProperty(string propertyName, string propertyValue, int objectObiId, bool isUpdate)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string commandString = @"INSERT INTO ObjectObiProperty(PropertyName, PropertyValue, ObjectObi_Id, IsUpdate) 
                                VALUES(@PropertyName, @PropertyValue, @ObjectObi_Id, @IsUpdate)";

            SQLiteParameter sqlPropertyName = new SQLiteParameter("@PropertyName");
            sqlPropertyName.Value = propertyName;

            SQLiteParameter sqlPropertyValue = new SQLiteParameter("@PropertyValue");

            // A null value is stored as an empty string, so this path never writes NULL into
            // PropertyValue. The bulk insert has no such step and passes values through as they
            // are.
            if (propertyValue == null)
                propertyValue = "";

            sqlPropertyValue.Value = propertyValue;

            SQLiteParameter sqlObjectObiId = new SQLiteParameter("@ObjectObi_Id");
            sqlObjectObiId.Value = objectObiId;

            SQLiteParameter sqlIsUpdate = new SQLiteParameter("@IsUpdate");
            // The bool is passed as the parameter value as it is. How it is stored is left to the
            // SQLite provider.
            sqlIsUpdate.Value = isUpdate;

            parameters.Add(sqlPropertyName);
            parameters.Add(sqlPropertyValue);
            parameters.Add(sqlObjectObiId);
            parameters.Add(sqlIsUpdate);

            return this.CommandInsert(commandString, parameters);
        }

        /// <summary>
        /// Inserts each property in list order, reusing one command built from the policy-dependent
        /// setup. An empty list executes nothing but still closes according to the policy.
        /// </summary>
        public void CreateBulkObjectObiProperty(List<AProject.Property> objectObiProperties)
        {
            string commandString = "INSERT INTO ObjectObiProperty(PropertyName, PropertyValue, ObjectObi_Id, IsUpdate) VALUES(@PropertyName, @PropertyValue, @ObjectObi_Id, @IsUpdate)";
            SQLiteCommand com = SetupConnectionAndGetCommandBasedOnTransactionPolicy(commandString);

            // If any row fails, the command goes to ReleaseFailedWriteAccordingToPolicy and the
            // exception is rethrown. The closing call below is then skipped.
            try
            {
            for (int i = 0; i < objectObiProperties.Count(); ++i)
            {
                // Parameter values are read from the Property item at index i: name, value,
                // objectObiId and isUpdate. Unlike the single insert, a null value is not turned
                // into an empty string.
                com.Parameters.AddWithValue("@PropertyName", objectObiProperties[i].name);
                com.Parameters.AddWithValue("@PropertyValue", objectObiProperties[i].value);
                com.Parameters.AddWithValue("@ObjectObi_Id", objectObiProperties[i].objectObiId);
                com.Parameters.AddWithValue("@IsUpdate", objectObiProperties[i].isUpdate);

                com.ExecuteNonQuery();
            }

            }
            catch
            {
                this.ReleaseFailedWriteAccordingToPolicy(com);
                throw;
            }

            this.CloseTransactionAndConnectionAccordingToPolicy(com);
        }

        /// <summary>
        /// Overwrites every column of the ObjectObiProperty row with the given id, including which
        /// ObjectObi it belongs to. A null value becomes an empty string, the same as in the single
        /// insert.
        /// </summary>
        public void UpdateObjectObiProperty(int objectObiPropertyId, string propertyName, string propertyValue, int objectObiId, bool isUpdate)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string commandString = "UPDATE ObjectObiProperty SET PropertyName=@PropertyName, ObjectObi_Id=@ObjectObi_Id, PropertyValue=@PropertyValue, IsUpdate=@IsUpdate WHERE ObjectObiProperty_Id=@ObjectObiProperty_Id";

            SQLiteParameter sqlObjectObiPropertyId = new SQLiteParameter("@ObjectObiProperty_Id");
            sqlObjectObiPropertyId.Value = objectObiPropertyId;

            SQLiteParameter sqlPropertyName = new SQLiteParameter("@PropertyName");
            sqlPropertyName.Value = propertyName;

            SQLiteParameter sqlPropertyValue = new SQLiteParameter("@PropertyValue");
            if (propertyValue == null)
                propertyValue = "";

            sqlPropertyValue.Value = propertyValue;

            SQLiteParameter sqlObjectObiId = new SQLiteParameter("@ObjectObi_Id");
            sqlObjectObiId.Value = objectObiId;

            SQLiteParameter sqlIsUpdate = new SQLiteParameter("@IsUpdate");
            sqlIsUpdate.Value = isUpdate;

            parameters.Add(sqlObjectObiPropertyId);
            parameters.Add(sqlPropertyName);
            parameters.Add(sqlPropertyValue);
            parameters.Add(sqlIsUpdate);
            parameters.Add(sqlObjectObiId);

            this.CommandParametrized(commandString, parameters);
        }

        /// <summary>
        /// Changes only PropertyName of one ObjectObiProperty row. Its value, owning ObjectObi and
        /// IsUpdate flag are left as they are.
        /// </summary>
        public void UpdateObjectObiPropertyName(int objectObiPropertyId, string propertyName)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string commandString = "UPDATE ObjectObiProperty SET PropertyName=@PropertyName WHERE ObjectObiProperty_Id=@ObjectObiProperty_Id";

            SQLiteParameter sqlObjectObiPropertyId = new SQLiteParameter("@ObjectObiProperty_Id");
            sqlObjectObiPropertyId.Value = objectObiPropertyId;

            SQLiteParameter sqlPropertyName = new SQLiteParameter("@PropertyName");
            sqlPropertyName.Value = propertyName;

            parameters.Add(sqlObjectObiPropertyId);
            parameters.Add(sqlPropertyName);

            this.CommandParametrized(commandString, parameters);
        }

        /// <summary>
        /// Updates each property in list order with one command. Each item's propertyId picks the
        /// row, and the other four fields overwrite its columns. The transaction policy in force is
        /// written to the console first.
        /// </summary>
        public void UpdateBulkObjectObiProperty(List<AProject.Property> objectObiProperties)
        {
            Console.WriteLine("UpdateBulkObjectObiProperty, policy = {0}", this.TransactionPolicy.ToString());

            string commandString = "UPDATE ObjectObiProperty SET PropertyName=@PropertyName, ObjectObi_Id=@ObjectObi_Id, PropertyValue=@PropertyValue, IsUpdate=@IsUpdate WHERE ObjectObiProperty_Id=@ObjectObiProperty_Id";
            SQLiteCommand com = SetupConnectionAndGetCommandBasedOnTransactionPolicy(commandString);

            try
            {
            for (int i = 0; i < objectObiProperties.Count(); ++i)
            {
                // The row being updated is chosen by propertyId. An id that matches no row updates
                // nothing and raises no error here.
                com.Parameters.AddWithValue("@ObjectObiProperty_Id", objectObiProperties[i].propertyId);
                com.Parameters.AddWithValue("@PropertyName", objectObiProperties[i].name);
                com.Parameters.AddWithValue("@PropertyValue", objectObiProperties[i].value);
                com.Parameters.AddWithValue("@ObjectObi_Id", objectObiProperties[i].objectObiId);
                com.Parameters.AddWithValue("@IsUpdate", objectObiProperties[i].isUpdate);

                com.ExecuteNonQuery();
            }

            }
            catch
            {
                this.ReleaseFailedWriteAccordingToPolicy(com);
                throw;
            }

            this.CloseTransactionAndConnectionAccordingToPolicy(com);
        }

        /// <summary>
        /// Deletes ObjectObiProperty rows one id at a time on one command, following the same
        /// failure and close handling as the other bulk methods. An id with no row is simply
        /// skipped by the DELETE.
        /// </summary>
        public void DeleteBulkObjectObiProperties(List<int> objectObiPropertyIds)
        {
            Console.WriteLine("DeleteBulkObjectObiProperties, policy = {0}", this.TransactionPolicy.ToString());

            string commandString = "DELETE FROM ObjectObiProperty WHERE ObjectObiProperty_Id=@ObjectObiProperty_Id";
            SQLiteCommand com = SetupConnectionAndGetCommandBasedOnTransactionPolicy(commandString);

            try
            {
            for (int i = 0; i < objectObiPropertyIds.Count(); ++i)
            {
                com.Parameters.AddWithValue("@ObjectObiProperty_Id", objectObiPropertyIds[i]);
                com.ExecuteNonQuery();
            }

            }
            catch
            {
                this.ReleaseFailedWriteAccordingToPolicy(com);
                throw;
            }

            this.CloseTransactionAndConnectionAccordingToPolicy(com);
        }

        /// <summary>
        /// Removes all properties that belong to one ObjectObi. The ObjectObi row itself stays.
        /// </summary>
        public void DeleteObjectObiProperties(int objectObiId)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string commandString = "DELETE FROM ObjectObiProperty WHERE ObjectObi_Id=@ObjectObi_Id";

            SQLiteParameter sqlObjectObiId = new SQLiteParameter("@ObjectObi_Id");
            sqlObjectObiId.Value = objectObiId;

            parameters.Add(sqlObjectObiId);

            this.CommandParametrized(commandString, parameters);
        }

        /// <summary>
        /// For each ObjectObi id in the list, removes all properties that belong to it. This runs
        /// on one policy-managed command, and a failure releases it and rethrows.
        /// </summary>
        public void DeleteBulkObjectObiPropertiesFromObjectObis(List<int> objectObiIds)
        {
            Console.WriteLine("DeleteBulkObjectObiPropertiesFromObjectObis, policy = {0}", this.TransactionPolicy.ToString());

            string commandString = "DELETE FROM ObjectObiProperty WHERE ObjectObi_Id=@ObjectObi_Id";
            SQLiteCommand com = SetupConnectionAndGetCommandBasedOnTransactionPolicy(commandString);

            try
            {
            for(int i = 0; i < objectObiIds.Count(); ++i)
            {
                com.Parameters.AddWithValue("@ObjectObi_Id", objectObiIds[i]);
                com.ExecuteNonQuery();
            }

            }
            catch
            {
                this.ReleaseFailedWriteAccordingToPolicy(com);
                throw;
            }

            this.CloseTransactionAndConnectionAccordingToPolicy(com);
        }

        /// <summary>
        /// Deletes properties whose ObjectObi belongs to an element of the flow controller. The two
        /// joins need the ObjectObi and Element rows to still exist, so this must run before
        /// DeleteObjectObisFromFlowController.
        /// </summary>
        public void DeleteObjectObiPropertiesFromFlowController(int flowControllerId)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            // The subquery chains ObjectObiProperty to ObjectObi on ObjectObi_Id, then to Element
            // on Element_Id, and keeps rows whose Element.FlowController_Id matches.
            string commandString = @"DELETE FROM ObjectObiProperty WHERE ObjectObiProperty_Id IN (
                    SELECT objProp.ObjectObiProperty_Id FROM ObjectObiProperty AS objProp 
                    INNER JOIN ObjectObi AS obj ON obj.ObjectObi_Id = objProp.ObjectObi_Id 
                    INNER JOIN Element AS elt ON obj.Element_Id = elt.Element_Id WHERE elt.FlowController_Id=@FlowController_Id)";

            SQLiteParameter sqlFlowControllerId = new SQLiteParameter("@FlowController_Id");
            sqlFlowControllerId.Value = flowControllerId;

            parameters.Add(sqlFlowControllerId);

            this.CommandParametrized(commandString, parameters);
        }

        /// <summary>
        /// Returns all Scenario rows of one flow controller, with the id concatenated into the SQL
        /// text.
        /// </summary>
        public DataTable GetScenarioList(int flowControllerId)
        {
            string command = "SELECT * FROM Scenario WHERE FlowController_Id = " + flowControllerId.ToString();
            return this.CommandDataTable(command);
        }

        /// <summary>
        /// Inserts one Scenario row from the seven given values and returns the int that
        /// CommandInsert yields. Unlike the property insert, null strings are passed through
        /// unchanged.
        /// </summary>
        public int CreateScenario(string name, int flowControllerId, int indexPeripheral, string ergonomics, string selectedPosition, string nameIdsErgonomics, string nameModuleErgonomics)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string commandString = @"INSERT INTO Scenario(Name, FlowController_Id, IndexPeripheral, Ergonomics, SelectedPosition, NameIdsErgonomics,NameModuleErgonomics) 
                                VALUES(@Name, @FlowController_Id, @IndexPeripheral, @Ergonomics, @SelectedPosition, @NameIdsErgonomics,@NameModuleErgonomics)";

            SQLiteParameter sqlName = new SQLiteParameter("@Name");
            sqlName.Value = name;

            SQLiteParameter sqlFlowControllerId = new SQLiteParameter("@FlowController_Id");
            sqlFlowControllerId.Value = flowControllerId;

            SQLiteParameter sqlIndexPeripheral = new SQLiteParameter("@IndexPeripheral");
            sqlIndexPeripheral.Value = indexPeripheral;

            SQLiteParameter sqlErgonomics = new SQLiteParameter("@Ergonomics");
            sqlErgonomics.Value = ergonomics;

            SQLiteParameter sqlSelectedPosition = new SQLiteParameter("@SelectedPosition");
            sqlSelectedPosition.Value = selectedPosition;

            SQLiteParameter sqlNameIdsErgonomics = new SQLiteParameter("@NameIdsErgonomics");
            sqlNameIdsErgonomics.Value = nameIdsErgonomics;

            SQLiteParameter sqlNameModuleErgonomics = new SQLiteParameter("@NameModuleErgonomics");
            sqlNameModuleErgonomics.Value = nameModuleErgonomics;

            parameters.Add(sqlName);
            parameters.Add(sqlFlowControllerId);
            parameters.Add(sqlIndexPeripheral);
            parameters.Add(sqlErgonomics);
            parameters.Add(sqlSelectedPosition);
            parameters.Add(sqlNameIdsErgonomics);
            parameters.Add(sqlNameModuleErgonomics);

            return this.CommandInsert(commandString, parameters);
        }

        /// <summary>
        /// Inserts each scenario in list order using one policy-managed command. Values come from
        /// the fields of each AProject.Scenario item.
        /// </summary>
        public void CreateBulkScenario(List<AProject.Scenario> scenarios)
        {
            string commandString = @"INSERT INTO Scenario(Name, FlowController_Id, IndexPeripheral, Ergonomics, SelectedPosition, NameIdsErgonomics,NameModuleErgonomics) 
                            VALUES(@Name, @FlowController_Id, @IndexPeripheral, @Ergonomics, @SelectedPosition, @NameIdsErgonomics,@NameModuleErgonomics)";
            SQLiteCommand com = SetupConnectionAndGetCommandBasedOnTransactionPolicy(commandString);

            try
            {
            for(int i = 0; i < scenarios.Count(); ++i)
            {
                com.Parameters.AddWithValue("@Name", scenarios[i].name);
                com.Parameters.AddWithValue("@FlowController_Id", scenarios[i].flowControllerId);
                com.Parameters.AddWithValue("@IndexPeripheral", scenarios[i].indexPeripheral);
                com.Parameters.AddWithValue("@Ergonomics", scenarios[i].ergonomics);
                com.Parameters.AddWithValue("@SelectedPosition", scenarios[i].selectedPosition);
                com.Parameters.AddWithValue("@NameIdsErgonomics", scenarios[i].nameIdsErgonomics);
                com.Parameters.AddWithValue("@NameModuleErgonomics", scenarios[i].nameModuleErgonomics);

                com.ExecuteNonQuery();
            }

            }
            catch
            {
                this.ReleaseFailedWriteAccordingToPolicy(com);
                throw;
            }

            this.CloseTransactionAndConnectionAccordingToPolicy(com);
        }

        /// <summary>
        /// Looks up scenarios by IndexPeripheral across all flow controllers. The number is placed
        /// inside quotes, so it is compared against a text literal.
        /// </summary>
        public DataTable GetScenariosFromIndexPeripheral(int indexPeripheral)
        {
            string command = "SELECT * FROM Scenario WHERE IndexPeripheral = '" + indexPeripheral.ToString() + "'";
            return this.CommandDataTable(command);
        }

        /// <summary>
        /// Overwrites all seven columns of the Scenario row with the given id, including its
        /// FlowController_Id.
        /// </summary>
        public void UpdateScenario(int scenarioId, string name, int flowControllerId, int indexPeripheral, string ergonomics, string selectedPosition, string nameIdsErgonomics, string nameModuleErgonomics)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string commandString = "UPDATE Scenario SET Name=@Name, FlowController_Id=@FlowController_Id, IndexPeripheral=@IndexPeripheral, Ergonomics=@Ergonomics, SelectedPosition=@SelectedPosition, NameIdsErgonomics=@NameIdsErgonomics, NameModuleErgonomics=@NameModuleErgonomics WHERE Scenario_Id=@Scenario_Id";

            SQLiteParameter sqlScenarioId = new SQLiteParameter("@Scenario_Id");
            sqlScenarioId.Value = scenarioId;

            SQLiteParameter sqlName = new SQLiteParameter("@Name");
            sqlName.Value = name;

            SQLiteParameter sqlFlowControllerId = new SQLiteParameter("@FlowController_Id");
            sqlFlowControllerId.Value = flowControllerId;

            SQLiteParameter sqlIndexPeripheral = new SQLiteParameter("@IndexPeripheral");
            sqlIndexPeripheral.Value = indexPeripheral;

            SQLiteParameter sqlErgonomics = new SQLiteParameter("@Ergonomics");
            sqlErgonomics.Value = ergonomics;

            SQLiteParameter sqlSelectedPosition = new SQLiteParameter("@SelectedPosition");
            sqlSelectedPosition.Value = selectedPosition;

            SQLiteParameter sqlNameIdsErgonomics = new SQLiteParameter("@NameIdsErgonomics");
            sqlNameIdsErgonomics.Value = nameIdsErgonomics;

            SQLiteParameter sqlNameModuleErgonomics = new SQLiteParameter("@NameModuleErgonomics");
            sqlNameModuleErgonomics.Value = nameModuleErgonomics;

            parameters.Add(sqlScenarioId);
            parameters.Add(sqlName);
            parameters.Add(sqlFlowControllerId);
            parameters.Add(sqlIndexPeripheral);
            parameters.Add(sqlErgonomics);
            parameters.Add(sqlSelectedPosition);
            parameters.Add(sqlSelectedPosition);
            parameters.Add(sqlNameIdsErgonomics);
            parameters.Add(sqlNameModuleErgonomics);

            this.CommandParametrized(commandString, parameters);
        }

        /// <summary>
        /// Updates each scenario in list order on one command. Each item's scenarioId picks the
        /// row, and the other fields overwrite all its columns. The active transaction policy is
        /// logged first.
        /// </summary>
        public void UpdateBulkScenario(List<AProject.Scenario> scenarios)
        {
            Console.WriteLine("UpdateBulkScenario, policy = {0}", this.TransactionPolicy.ToString());

            string commandString = "UPDATE Scenario SET Name=@Name, FlowController_Id=@FlowController_Id, IndexPeripheral=@IndexPeripheral, Ergonomics=@Ergonomics, SelectedPosition=@SelectedPosition, NameIdsErgonomics=@NameIdsErgonomics, NameModuleErgonomics=@NameModuleErgonomics WHERE Scenario_Id=@Scenario_Id";
            SQLiteCommand com = SetupConnectionAndGetCommandBasedOnTransactionPolicy(commandString);

            try
            {
            for (int i = 0; i < scenarios.Count(); ++i)
            {
                com.Parameters.AddWithValue("@Scenario_Id", scenarios[i].scenarioId);
                com.Parameters.AddWithValue("@Name", scenarios[i].name);
                com.Parameters.AddWithValue("@FlowController_Id", scenarios[i].flowControllerId);
                com.Parameters.AddWithValue("@IndexPeripheral", scenarios[i].indexPeripheral);
                com.Parameters.AddWithValue("@Ergonomics", scenarios[i].ergonomics);
                com.Parameters.AddWithValue("@SelectedPosition", scenarios[i].selectedPosition);
                com.Parameters.AddWithValue("@NameIdsErgonomics", scenarios[i].nameIdsErgonomics);
                com.Parameters.AddWithValue("@NameModuleErgonomics", scenarios[i].nameModuleErgonomics);

                com.ExecuteNonQuery();
            }

            }
            catch
            {
                this.ReleaseFailedWriteAccordingToPolicy(com);
                throw;
            }

            this.CloseTransactionAndConnectionAccordingToPolicy(com);
        }

        /// <summary>
        /// Removes one Scenario row by id. Its ScenarioInstance rows are not removed here.
        /// </summary>
        public void DeleteScenario(int scenarioId)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string commandString = "DELETE FROM Scenario WHERE Scenario_Id=@Scenario_Id";

            SQLiteParameter sqlScenarioId = new SQLiteParameter("@Scenario_Id");
            sqlScenarioId.Value = scenarioId;

            parameters.Add(sqlScenarioId);

            this.CommandParametrized(commandString, parameters);
        }

        /// <summary>
        /// Deletes the listed scenario ids one after another on one policy-managed command, logging
        /// the policy first.
        /// </summary>
        public void DeleteBulkScenario(List<int> scenarioIds)
        {
            Console.WriteLine("DeleteBulkScenario, policy = {0}", this.TransactionPolicy.ToString());

            string commandString = "DELETE FROM Scenario WHERE Scenario_Id=@Scenario_Id";
            SQLiteCommand com = SetupConnectionAndGetCommandBasedOnTransactionPolicy(commandString);

            try
            {
            for (int i = 0; i < scenarioIds.Count(); ++i)
            {
                com.Parameters.AddWithValue("@Scenario_Id", scenarioIds[i]);
                com.ExecuteNonQuery();
            }

            }
            catch
            {
                this.ReleaseFailedWriteAccordingToPolicy(com);
                throw;
            }

            this.CloseTransactionAndConnectionAccordingToPolicy(com);
        }

        /// <summary>
        /// Removes every Scenario of the flow controller. DeleteScenarioInstancesFromFlowController
        /// finds instances by joining to Scenario, so it should run first; otherwise those
        /// instances are no longer reachable through that join.
        /// </summary>
        public void DeleteScenarios(int flowControllerId)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string commandString = "DELETE FROM Scenario WHERE FlowController_Id=@FlowController_Id";

            SQLiteParameter sqlFlowControllerId = new SQLiteParameter("@FlowController_Id");
            sqlFlowControllerId.Value = flowControllerId;

            parameters.Add(sqlFlowControllerId);

            this.CommandParametrized(commandString, parameters);
        }

        /// <summary>
        /// Returns all ScenarioInstance rows of one scenario, with the id concatenated into the SQL
        /// text.
        /// </summary>
        public DataTable GetScenarioInstanceList(int scenarioId)
        {
            string command = "SELECT * FROM ScenarioInstance WHERE Scenario_Id = " + scenarioId.ToString();
            return this.CommandDataTable(command);
        }

        /// <summary>
        /// Inserts one ScenarioInstance with a name and owning scenario, and returns the int that
        /// CommandInsert yields.
        /// </summary>
        public int CreateScenarioInstance(string name, int scenarioId)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string commandString = @"INSERT INTO ScenarioInstance(Name, Scenario_Id) 
                                VALUES(@Name, @Scenario_Id)";

            SQLiteParameter sqlName = new SQLiteParameter("@Name");
            sqlName.Value = name;

            SQLiteParameter sqlScenarioId = new SQLiteParameter("@Scenario_Id");
            sqlScenarioId.Value = scenarioId;

            parameters.Add(sqlName);
            parameters.Add(sqlScenarioId);

            return this.CommandInsert(commandString, parameters);
        }

        /// <summary>
        /// Inserts one ScenarioInstance per InputInstanceSelected item. The name comes from
        /// inputInstanceName and the owner from scenarioId.
        /// </summary>
        public void CreateBulkScenarioInstance(List<AProject.InputInstanceSelected> scenarioInstances)
        {
            string commandString = @"INSERT INTO ScenarioInstance(Name, Scenario_Id) 
                                VALUES(@Name, @Scenario_Id)";
            SQLiteCommand com = this.SetupConnectionAndGetCommandBasedOnTransactionPolicy(commandString);

            try
            {
            for (int i = 0; i < scenarioInstances.Count(); ++i)
            {
                com.Parameters.AddWithValue("@Name", scenarioInstances[i].inputInstanceName);
                com.Parameters.AddWithValue("@Scenario_Id", scenarioInstances[i].scenarioId);

                com.ExecuteNonQuery();
            }

            }
            catch
            {
                this.ReleaseFailedWriteAccordingToPolicy(com);
                throw;
            }

            this.CloseTransactionAndConnectionAccordingToPolicy(com);
        }

        /// <summary>
        /// Updates each ScenarioInstance row chosen by inputInstanceSelectedId, setting its name
        /// and owning scenario from the item.
        /// </summary>
        public void UpdateBulkScenarioInstance(List<AProject.InputInstanceSelected> scenarioInstances)
        {
            Console.WriteLine("UpdateBulkScenarioInstance, policy = {0}", this.TransactionPolicy.ToString());

            string commandString = "UPDATE ScenarioInstance SET Name=@Name, Scenario_Id=@Scenario_Id WHERE ScenarioInstance_Id=@ScenarioInstance_Id";
            SQLiteCommand com = this.SetupConnectionAndGetCommandBasedOnTransactionPolicy(commandString);

            try
            {
            for (int i = 0; i < scenarioInstances.Count(); ++i)
            {
                com.Parameters.AddWithValue("@ScenarioInstance_Id", scenarioInstances[i].inputInstanceSelectedId);
                com.Parameters.AddWithValue("@Name", scenarioInstances[i].inputInstanceName);
                com.Parameters.AddWithValue("@Scenario_Id", scenarioInstances[i].scenarioId);

                com.ExecuteNonQuery();
            }

            }
            catch
            {
                this.ReleaseFailedWriteAccordingToPolicy(com);
                throw;
            }

            this.CloseTransactionAndConnectionAccordingToPolicy(com);
        }

        /// <summary>
        /// Removes all instances of one scenario; the Scenario row itself stays.
        /// </summary>
        public void DeleteScenarioInstances(int scenarioId)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string commandString = "DELETE FROM ScenarioInstance WHERE Scenario_Id=@Scenario_Id";

            SQLiteParameter sqlScenarioId = new SQLiteParameter("@Scenario_Id");
            sqlScenarioId.Value = scenarioId;

            parameters.Add(sqlScenarioId);

            this.CommandParametrized(commandString, parameters);
        }

        /// <summary>
        /// Removes a single ScenarioInstance by its own id, unlike DeleteScenarioInstances, which
        /// removes them by owning scenario.
        /// </summary>
        public void DeleteScenarioInstance(int instanceId)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string commandString = "DELETE FROM ScenarioInstance WHERE ScenarioInstance_Id=@ScenarioInstance_Id";

            SQLiteParameter sqlInstanceId = new SQLiteParameter("@ScenarioInstance_Id");
            sqlInstanceId.Value = instanceId;

            parameters.Add(sqlInstanceId);

            this.CommandParametrized(commandString, parameters);
        }

        /// <summary>
        /// For each scenario id in the list, removes all of its instances on one policy-managed
        /// command. The scenarios themselves stay.
        /// </summary>
        public void DeleteBulkScenarioInstancesFromScenario(List<int> scenarioIds)
        {
            Console.WriteLine("DeleteBulkScenarioInstancesFromScenario, policy = {0}", this.TransactionPolicy.ToString());

            string commandString = "DELETE FROM ScenarioInstance WHERE Scenario_Id=@Scenario_Id";
            SQLiteCommand com = SetupConnectionAndGetCommandBasedOnTransactionPolicy(commandString);

            try
            {
            for (int i = 0; i < scenarioIds.Count(); ++i)
            {
                com.Parameters.AddWithValue("@Scenario_Id", scenarioIds[i]);
                com.ExecuteNonQuery();
            }

            }
            catch
            {
                this.ReleaseFailedWriteAccordingToPolicy(com);
                throw;
            }

            this.CloseTransactionAndConnectionAccordingToPolicy(com);
        }

        /// <summary>
        /// Deletes instances whose scenario belongs to the flow controller. The join to Scenario is
        /// why this must run before DeleteScenarios.
        /// </summary>
        public void DeleteScenarioInstancesFromFlowController(int flowControllerId)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string commandString = "DELETE FROM ScenarioInstance WHERE ScenarioInstance_Id IN (SELECT sceIns.ScenarioInstance_Id FROM ScenarioInstance AS sceIns INNER JOIN Scenario AS sce ON sceIns.Scenario_Id = sce.Scenario_Id WHERE sce.FlowController_Id=@FlowController_Id)";

            SQLiteParameter sqlFlowControllerId = new SQLiteParameter("@FlowController_Id");
            sqlFlowControllerId.Value = flowControllerId;

            parameters.Add(sqlFlowControllerId);

            this.CommandParametrized(commandString, parameters);
        }

        /// <summary>
        /// Returns all ScenarioScene rows of one scenario, with the id concatenated into the SQL
        /// text.
        /// </summary>
        public DataTable GetScenarioSceneList(int scenarioId)
        {
            string command = "SELECT * FROM ScenarioScene WHERE Scenario_Id = " + scenarioId.ToString();
            return this.CommandDataTable(command);
        }
    }
}
