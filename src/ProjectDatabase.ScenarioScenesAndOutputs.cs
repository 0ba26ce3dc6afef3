/*
 * Stores, changes and removes rows of the ScenarioScene and ScenarioOutputInstance SQLite tables,
 * and reads output instances back as DataTables. Each single-row write collects named
 * SQLiteParameter objects and hands them to CommandInsert (inserts, whose int result is returned)
 * or CommandParametrized (updates and deletes). Each bulk write asks
 * SetupConnectionAndGetCommandBasedOnTransactionPolicy for one command and executes it once per
 * list element. It then ends with CloseTransactionAndConnectionAccordingToPolicy on success, or
 * with ReleaseFailedWriteAccordingToPolicy followed by a rethrow on failure. Every scene write
 * turns a null TrocValueDim into an empty string, and the two getters build their SQL text
 * directly for CommandDataTable.
 */
using static Product_Configuration_Tool.AProject;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace Product_Configuration_Tool
{
    public partial class ProjectDatabase : GenericDatabase
    {
        #region ScenarioScene

        #region CreateScenarioScene
        /// <summary>
        /// Inserts one scene row for the given scenario and returns the int produced by
        /// CommandInsert. The twelve arguments map one to one onto the twelve columns in the
        /// INSERT; priority and trocValue arrive as strings, indexPeripheral and indexOutput as
        /// ints.
        /// </summary>
        public int CreateScenarioScene (string state,  int scenarioId, int indexPeripheral, string numInstance, int indexOutput, string priority, 
                                                              string trocValue, string trocValueDim, string nameIdsState, string nameModuleState, string nameIdsPriority, string nameModulePriority)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            // The column list and the VALUES list must stay in the same order and use the same
            // names as the SQLiteParameter objects below. Adding a column means adding it to both
            // lists and creating and adding a matching parameter.
            string stringCommand = @"INSERT INTO ScenarioScene(State, Scenario_Id, IndexPeripheral, NumInstance, IndexOutput, Priority, TrocValue, TrocValueDim, NameIdsState, NameModuleState, NameIdsPriority, NameModulePriority ) 
                                VALUES(@State, @Scenario_Id, @IndexPeripheral, @NumInstance, @IndexOutput, @Priority, @TrocValue, @TrocValueDim, @NameIdsState, @NameModuleState, @NameIdsPriority, @NameModulePriority)";
            var stateParam = new SQLiteParameter("@State") { Value = state };
            var scenarioIdParam = new SQLiteParameter("@Scenario_Id") { Value = scenarioId };
            var indexPeripheralParam = new SQLiteParameter("@IndexPeripheral") { Value = indexPeripheral };
            var numInstanceParam = new SQLiteParameter("@NumInstance") { Value = numInstance };
            var indexOutputParam = new SQLiteParameter("@IndexOutput") { Value = indexOutput };
            var priorityOutputParam = new SQLiteParameter("@Priority") { Value = priority };
            var trocValueParam = new SQLiteParameter("@TrocValue") { Value = trocValue };
            // TrocValueDim is the only argument normalised here: a null becomes "", so the column
            // receives an empty string rather than null, as in the bulk insert and both scene
            // updates. Every other string argument is passed on as given, null included.
            var trocValueDimParam = new SQLiteParameter("@TrocValueDim");
            if(trocValueDim == null)
            {
                trocValueDim = "";
            }
            trocValueDimParam.Value = trocValueDim;

            var nameIdsStateParam = new SQLiteParameter("@NameIdsState") { Value = nameIdsState };
            var nameModuleStateParam = new SQLiteParameter("@NameModuleState") { Value = nameModuleState };
            var nameIdsPriorityParam = new SQLiteParameter("@NameIdsPriority") { Value = nameIdsPriority };
            var nameModulePriorityParam = new SQLiteParameter("@NameModulePriority") { Value = nameModulePriority };
            // Parameters are bound by their names, so the order in which they are added need not
            // follow the column order; each name used in the SQL still needs a parameter in this
            // list.
            parameters.Add(stateParam);
            parameters.Add(scenarioIdParam);
            parameters.Add(indexPeripheralParam);
            parameters.Add(numInstanceParam);
            parameters.Add(indexOutputParam);
            parameters.Add(priorityOutputParam);
            parameters.Add(trocValueParam);
            parameters.Add(trocValueDimParam);
            parameters.Add(nameIdsStateParam);
            parameters.Add(nameModuleStateParam);
            parameters.Add(nameIdsPriorityParam);
            parameters.Add(nameModulePriorityParam);
            return CommandInsert(stringCommand, parameters);
        }
        /// <summary>
        /// Inserts one ScenarioScene row per list element with a single command, in list order.
        /// Values come from each element's own fields and from its setting (priority, trocValue,
        /// trocValueDim and the two priority name fields), and indexOutputChoise feeds the
        /// IndexOutput column. No id column is written, so the elements' sceneId values play no
        /// part here.
        /// </summary>
        public void CreateBulkScenarioScene(List<ScenarioScene> scenarioScenes)
        {

            string stringCommand = @"INSERT INTO ScenarioScene(State, Scenario_Id, IndexPeripheral, NumInstance, IndexOutput, Priority, TrocValue, TrocValueDim, NameIdsState, NameModuleState, NameIdsPriority, NameModulePriority ) 
                                VALUES(@State, @Scenario_Id, @IndexPeripheral, @NumInstance, @IndexOutput, @Priority, @TrocValue, @TrocValueDim, @NameIdsState, @NameModuleState , @NameIdsPriority, @NameModulePriority)";
            // The command, with whatever connection or transaction it belongs to, is prepared once
            // before the loop according to TransactionPolicy; the loop only assigns parameter
            // values and executes it again.
            SQLiteCommand command = SetupConnectionAndGetCommandBasedOnTransactionPolicy(stringCommand);

            // All writing sits inside this try so that any exception first passes through
            // ReleaseFailedWriteAccordingToPolicy and is then rethrown. With an empty list no
            // statement runs, but the command is still set up and closed.
            try
            {
            // Elements are written in list order; a null element throws inside the try and
            // therefore takes the release-and-rethrow path.
            for (int scenarioSceneIndex = 0; scenarioSceneIndex < scenarioScenes.Count(); scenarioSceneIndex++)
            {

                command.Parameters.AddWithValue("@State", scenarioScenes[scenarioSceneIndex].state);
                command.Parameters.AddWithValue("@Scenario_Id", scenarioScenes[scenarioSceneIndex].scenarioId);
                command.Parameters.AddWithValue("@IndexPeripheral", scenarioScenes[scenarioSceneIndex].indexPeripheral);
                command.Parameters.AddWithValue("@NumInstance", scenarioScenes[scenarioSceneIndex].numInstance);
                command.Parameters.AddWithValue("@IndexOutput", scenarioScenes[scenarioSceneIndex].indexOutputChoise);
                command.Parameters.AddWithValue("@Priority", scenarioScenes[scenarioSceneIndex].setting.priority);
                command.Parameters.AddWithValue("@TrocValue", scenarioScenes[scenarioSceneIndex].setting.trocValue);
                // Same null-to-empty rule as CreateScenarioScene: trocValueDim starts as "" and
                // takes the setting's value only when that value is not null, so a null
                // trocValueDim is stored as ''.
                string trocValueDim = "";
                if (scenarioScenes[scenarioSceneIndex].setting.trocValueDim != null)
                {
                    trocValueDim = scenarioScenes[scenarioSceneIndex].setting.trocValueDim;
                }
                command.Parameters.AddWithValue("@TrocValueDim", trocValueDim);
                command.Parameters.AddWithValue("@NameIdsState", scenarioScenes[scenarioSceneIndex].nameIdsState);
                command.Parameters.AddWithValue("@NameModuleState", scenarioScenes[scenarioSceneIndex].nameModuleState);
                command.Parameters.AddWithValue("@NameIdsPriority", scenarioScenes[scenarioSceneIndex].setting.nameIdsPriority);
                command.Parameters.AddWithValue("@NameModulePriority", scenarioScenes[scenarioSceneIndex].setting.nameModulePriority);
                // Runs the INSERT for the current element with the values just assigned.
                command.ExecuteNonQuery();

            }
            }
            catch
            {
                // On any exception the policy helper releases the failed write, and the bare throw
                // then passes the original exception, with its stack trace, to the caller.
                ReleaseFailedWriteAccordingToPolicy(command);
                throw;
            }
            // Reached only when every element was written. The closing call is outside the try, so
            // on failure it is not made and the release call above is made instead.
            CloseTransactionAndConnectionAccordingToPolicy(command);
        }
        #endregion CreateScenarioScene

        #region UpdateScenarioScene

        /// <summary>
        /// Overwrites every column of the scene whose ScenarioScene_Id equals scenarioSceneId,
        /// Scenario_Id included, so a scene can be moved to another scenario. If no row has that id
        /// the statement changes no row.
        /// </summary>
        public void UpdateScenarioScene(int scenarioSceneId, string state, int scenarioId, int indexPeripheral, string numInstance, int indexOutput, 
                                                            string priority, string trocValue, string trocValueDim, string nameIdsState, string nameModuleState, string nameIdsPriority, string nameModulePriority )
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string stringCommand = "UPDATE ScenarioScene SET State=@State, Scenario_Id=@Scenario_Id, IndexPeripheral=@IndexPeripheral, " +
                "NumInstance=@NumInstance, IndexOutput=@IndexOutput, Priority=@Priority, " +
                "TrocValue=@TrocValue, TrocValueDim=@TrocValueDim, NameIdsState=@NameIdsState, NameModuleState=@NameModuleState, " +
                "NameIdsPriority=@NameIdsPriority, NameModulePriority=@NameModulePriority WHERE ScenarioScene_Id=@ScenarioScene_Id";
            // The id is used only in the WHERE clause; every other parameter feeds the SET list.
            var scenarioSceneIdParam = new SQLiteParameter("@ScenarioScene_Id") { Value = scenarioSceneId };
            var stateParam = new SQLiteParameter("@State") { Value = state };
             
            var scenarioIdParam = new SQLiteParameter("@Scenario_Id") { Value = scenarioId };
            var indexPeripheralParam = new SQLiteParameter("@IndexPeripheral") { Value = indexPeripheral };
            var numInstanceParam = new SQLiteParameter("@NumInstance") { Value = numInstance };
              
            var indexOutputParam = new SQLiteParameter("@IndexOutput") { Value = indexOutput };
            var priorityOutputParam = new SQLiteParameter("@Priority") { Value = priority };

            var trocValueParam = new SQLiteParameter("@TrocValue") { Value = trocValue };
            var trocValueDimParam = new SQLiteParameter("@TrocValueDim");
            // As on insert, a null trocValueDim is stored as "" rather than null.
            if (trocValueDim == null)
            {
                trocValueDim = "";
            }
            trocValueDimParam.Value = trocValueDim;


            var nameIdsStateParam = new SQLiteParameter("@NameIdsState") { Value = nameIdsState };
            var nameModuleStateParam = new SQLiteParameter("@NameModuleState") { Value = nameModuleState };
            var nameIdsPriorityParam = new SQLiteParameter("@NameIdsPriority") { Value = nameIdsPriority };
            var nameModulePriorityParam = new SQLiteParameter("@NameModulePriority") { Value = nameModulePriority };
            parameters.Add(scenarioSceneIdParam);
            parameters.Add(stateParam);
            parameters.Add(scenarioIdParam);
            parameters.Add(indexPeripheralParam);
            parameters.Add(numInstanceParam);
            parameters.Add(indexOutputParam);
            parameters.Add(priorityOutputParam);
            parameters.Add(trocValueParam);
            parameters.Add(trocValueDimParam);
            parameters.Add(nameIdsStateParam);
            parameters.Add(nameModuleStateParam);
            parameters.Add(nameIdsPriorityParam);
            parameters.Add(nameModulePriorityParam);
            // CommandParametrized runs the statement with the collected parameters; nothing is
            // returned to the caller.
            CommandParametrized(stringCommand, parameters);
        }
        /// <summary>
        /// Bulk form of UpdateScenarioScene. Each element's sceneId selects the row, and its fields
        /// and setting values overwrite all twelve other columns, with one UPDATE per element on a
        /// single command.
        /// </summary>
        public void UpdateBulkScenarioScene(List<ScenarioScene> scenarioScenes)
        {
            // Writes the current TransactionPolicy to the console before any database work, so
            // each bulk call leaves a trace of the policy it ran under.
            Console.WriteLine("UpdateBulkScenarioScene, policy = {0}", TransactionPolicy.ToString());
            string stringCommand = @"UPDATE ScenarioScene SET State=@State, Scenario_Id=@Scenario_Id, IndexPeripheral=@IndexPeripheral, NumInstance=@NumInstance, IndexOutput=@IndexOutput, Priority=@Priority, TrocValue=@TrocValue, TrocValueDim=@TrocValueDim, NameIdsState=@NameIdsState, NameModuleState=@NameModuleState, NameIdsPriority=@NameIdsPriority, NameModulePriority=@NameModulePriority  WHERE ScenarioScene_Id=@ScenarioScene_Id";
            SQLiteCommand command = SetupConnectionAndGetCommandBasedOnTransactionPolicy(stringCommand);
            try
            {
            for (int scenarioSceneIndex = 0; scenarioSceneIndex < scenarioScenes.Count(); scenarioSceneIndex++)
            {
                // sceneId is what selects the row. An element whose sceneId matches no row is
                // passed over by the UPDATE, and the statement itself raises no error.
                command.Parameters.AddWithValue("@ScenarioScene_Id", scenarioScenes[scenarioSceneIndex].sceneId);
                command.Parameters.AddWithValue("@State", scenarioScenes[scenarioSceneIndex].state);
                command.Parameters.AddWithValue("@Scenario_Id", scenarioScenes[scenarioSceneIndex].scenarioId);
                command.Parameters.AddWithValue("@IndexPeripheral", scenarioScenes[scenarioSceneIndex].indexPeripheral);
                command.Parameters.AddWithValue("@NumInstance", scenarioScenes[scenarioSceneIndex].numInstance);
                command.Parameters.AddWithValue("@IndexOutput", scenarioScenes[scenarioSceneIndex].indexOutputChoise);
                command.Parameters.AddWithValue("@Priority", scenarioScenes[scenarioSceneIndex].setting.priority);
                command.Parameters.AddWithValue("@TrocValue", scenarioScenes[scenarioSceneIndex].setting.trocValue);

                // trocValueDim defaults to "" and takes the setting's value only when that value
                // is not null, so this method never writes null into the column.
                string trocValueDim = "";
                if(scenarioScenes[scenarioSceneIndex].setting.trocValueDim != null)
                {
                    trocValueDim = scenarioScenes[scenarioSceneIndex].setting.trocValueDim;
                }

                command.Parameters.AddWithValue("@TrocValueDim", trocValueDim);
                command.Parameters.AddWithValue("@NameIdsState", scenarioScenes[scenarioSceneIndex].nameIdsState);
                command.Parameters.AddWithValue("@NameModuleState", scenarioScenes[scenarioSceneIndex].nameModuleState);
                command.Parameters.AddWithValue("@NameIdsPriority", scenarioScenes[scenarioSceneIndex].setting.nameIdsPriority);
                command.Parameters.AddWithValue("@NameModulePriority", scenarioScenes[scenarioSceneIndex].setting.nameModulePriority);
                command.ExecuteNonQuery();
            }
            }
            catch
            {
                // Same failure path as the bulk insert: release according to policy, then rethrow.
                ReleaseFailedWriteAccordingToPolicy(command);
                throw;
            }
            // Only reached after all updates ran without an exception.
            CloseTransactionAndConnectionAccordingToPolicy(command);
        }

        #endregion UpdateScenarioScene

        #region DeleteScenarioScene

        /// <summary>
        /// Deletes the scene rows whose ScenarioScene_Id equals the argument, through
        /// CommandParametrized.
        /// </summary>
        public void DeleteScenarioScene(int scenarioSceneId)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string stringCommand = "DELETE FROM ScenarioScene WHERE ScenarioScene_Id=@ScenarioScene_Id";
            var scenarioSceneIdParam = new SQLiteParameter("@ScenarioScene_Id") { Value = scenarioSceneId };
            parameters.Add(scenarioSceneIdParam);
            CommandParametrized(stringCommand, parameters);
        }
        /// <summary>
        /// Deletes scenes by id, one DELETE per id on one command under the transaction policy. A
        /// repeated id is harmless, because the second DELETE finds nothing left to remove.
        /// </summary>
        public void DeleteBulkScenarioScene(List<int> scenarioSceneIds)
        {
            Console.WriteLine("DeleteBulkScenarioScene, policy = {0}", TransactionPolicy.ToString());
            string stringCommand = "DELETE FROM ScenarioScene WHERE ScenarioScene_Id=@ScenarioScene_Id";
            SQLiteCommand command = SetupConnectionAndGetCommandBasedOnTransactionPolicy(stringCommand);
            try
            {
            for (int scenarioSceneIndex = 0; scenarioSceneIndex < scenarioSceneIds.Count(); scenarioSceneIndex++)
            {
                // Each pass assigns the next id to @ScenarioScene_Id before executing.
                command.Parameters.AddWithValue("@ScenarioScene_Id", scenarioSceneIds[scenarioSceneIndex]);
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
        /// Removes every scene belonging to one scenario by matching Scenario_Id rather than the
        /// scene's own id; a scenario with no scenes leaves the table unchanged.
        /// </summary>
        public void DeleteScenarioScenesFromScenario(int scenarioId)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string stringCommand = "DELETE FROM ScenarioScene WHERE Scenario_Id=@Scenario_Id";
            var scenarioIdParam = new SQLiteParameter("@Scenario_Id") { Value = scenarioId };
            parameters.Add(scenarioIdParam);
            CommandParametrized(stringCommand, parameters);
        }
        /// <summary>
        /// Bulk form of DeleteScenarioScenesFromScenario. The scenes of each listed scenario are
        /// deleted in list order, under one command and the same success and failure handling as
        /// the other bulk writes.
        /// </summary>
        public void DeleteBulkScenarioScenesFromScenario(List<int> scenarioIds)
        {
            Console.WriteLine("DeleteBulkScenarioScenesFromScenario, policy = {0}", TransactionPolicy.ToString());
            string stringCommand = "DELETE FROM ScenarioScene WHERE Scenario_Id=@Scenario_Id";
            SQLiteCommand command = SetupConnectionAndGetCommandBasedOnTransactionPolicy(stringCommand);
            try
            {
            for (int scenarioIndex = 0; scenarioIndex < scenarioIds.Count(); scenarioIndex++)
            {
                // Each pass assigns the next scenario id to @Scenario_Id and deletes all scenes
                // carrying it.
                command.Parameters.AddWithValue("@Scenario_Id", scenarioIds[scenarioIndex]);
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
        /// Removes every scene whose scenario belongs to the given flow controller, in a single
        /// statement.
        /// </summary>
        public void DeleteScenarioScenesFromFlowController(int flowControllerId)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            // These statements reach a flow controller from ScenarioScene only through Scenario.
            // The subquery therefore joins the two tables on Scenario_Id, keeps the scenarios with
            // the given FlowController_Id and returns their scene ids for the outer DELETE. For
            // example, if scenarios 3 and 4 have FlowController_Id 7, a call with 7 deletes all
            // scenes of scenarios 3 and 4. Scenario rows themselves are not touched.
            string stringCommand = @"DELETE FROM ScenarioScene WHERE ScenarioScene_Id IN 
                                (SELECT sceScene.ScenarioScene_Id FROM ScenarioScene AS sceScene 
                                INNER JOIN Scenario AS sce ON sceScene.Scenario_Id = sce.Scenario_Id WHERE sce.FlowController_Id=@FlowController_Id)";
            var flowControllerIdParam = new SQLiteParameter("@FlowController_Id") { Value = flowControllerId };
            parameters.Add(flowControllerIdParam);
            CommandParametrized(stringCommand, parameters);
        }
        
           
        #endregion DeleteScenarioScene
        #endregion ScenarioScene

        #region ScenarioOutputInstance

        #region Getters
        /// <summary>
        /// Returns all ScenarioOutputInstance rows of one scenario as a DataTable, which can have
        /// zero rows.
        /// </summary>
        public System.Data.DataTable GetScenarioOutputInstanceList(int scenarioId)
        {

            // The id is written into the SQL text itself, between single quotes. It comes from
            // int.ToString(), so it holds only digits and possibly a sign.
            string stringCommand = "SELECT * FROM ScenarioOutputInstance WHERE Scenario_Id = '" + scenarioId.ToString() + "'";
            return CommandDataTable(stringCommand);
        }
        /// <summary>
        /// Returns the output instance rows that match a scenario, an output number and an instance
        /// number, each compared against a quoted literal.
        /// </summary>
        public System.Data.DataTable GetScenarioOutputInstance(int scenarioId, string outputNumber, string numInstance)
        {
            // Both string arguments are placed into the SQL text. A null becomes an empty string,
            // and every single quote is doubled so the value stays inside its literal:
            // outputNumber A'1 becomes 'A''1'. A null argument therefore matches rows whose column
            // holds an empty string, not rows holding NULL.
            string stringCommand = "SELECT * FROM ScenarioOutputInstance WHERE Scenario_Id = '" + scenarioId.ToString() + "' AND OutputNumber='" + (outputNumber ?? "").Replace("'", "''") + "'  AND NumInstance='" + (numInstance ?? "").Replace("'", "''") + "'";

            return CommandDataTable(stringCommand);
        }
        #endregion Getters

        #region CreateScenarioOutput
        /// <summary>
        /// Inserts one output instance row tied to scenarioId and returns CommandInsert's int
        /// result. The six bool arguments are bound as bool values, and strings are passed on as
        /// given, null included.
        /// </summary>
        public int CreateScenarioOutputInstance(string outputName, string outputNumber, string outputModeOfUse, int indexPeripheral, int scenarioId, string name, 
            bool isOccupied, string numInstance, bool isOccupiedShort, bool isOccupiedLong, bool isOccupiedRelease, bool isToggle1, bool isToggle2)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();

            // Thirteen columns need thirteen named parameters. Keep the column list, the VALUES
            // list and the parameters below in step when the table changes.
            string stringCommand = @"INSERT INTO ScenarioOutputInstance(OutputName, OutputNumber, OutputModeOfUse, IndexPeripheral, Scenario_Id, Name, IsOccupied, NumInstance, IsOccupiedShort, IsOccupiedLong, IsOccupiedRelease, IsToggle1, IsToggle2) 
                                VALUES(@OutputName, @OutputNumber, @OutputModeOfUse, @IndexPeripheral, @Scenario_Id, @Name, @IsOccupied, @NumInstance, @IsOccupiedShort, @IsOccupiedLong, @IsOccupiedRelease, @IsToggle1, @IsToggle2)";
            var outputNameParam = new SQLiteParameter("@OutputName") { Value = outputName };
            var outputNumberParam = new SQLiteParameter("@OutputNumber") { Value = outputNumber };
            var outputModeOfUseParam = new SQLiteParameter("@OutputModeOfUse") { Value = outputModeOfUse };
            var indexPeripheralParam = new SQLiteParameter("@IndexPeripheral") { Value = indexPeripheral };
            var scenarioIdParam = new SQLiteParameter("@Scenario_Id") { Value = scenarioId };

            var nameParam = new SQLiteParameter("@Name") { Value = name };
            var isOccupiedParam = new SQLiteParameter("@IsOccupied") { Value = isOccupied };
            var numInstanceParam = new SQLiteParameter("@NumInstance") { Value = numInstance };
            var isOccupiedShortParam = new SQLiteParameter("@IsOccupiedShort") { Value = isOccupiedShort };
            var isOccupiedLongParam = new SQLiteParameter("@IsOccupiedLong") { Value = isOccupiedLong };
            var isOccupiedReleaseParam = new SQLiteParameter("@IsOccupiedRelease") { Value = isOccupiedRelease };
            var isToggle1Param = new SQLiteParameter("@IsToggle1") { Value = isToggle1 };
            var isToggle2Param = new SQLiteParameter("@IsToggle2") { Value = isToggle2 };

            // The parameters are added in column order here, although binding goes by name.
            parameters.Add(outputNameParam);
            parameters.Add(outputNumberParam);
            parameters.Add(outputModeOfUseParam);
            parameters.Add(indexPeripheralParam);
            parameters.Add(scenarioIdParam);
            parameters.Add(nameParam);
            parameters.Add(isOccupiedParam);
            parameters.Add(numInstanceParam);
            parameters.Add(isOccupiedShortParam);
            parameters.Add(isOccupiedLongParam);
            parameters.Add(isOccupiedReleaseParam);
            parameters.Add(isToggle1Param);
            parameters.Add(isToggle2Param);
            


            // CommandInsert runs the INSERT with the collected parameters and its int result is
            // handed back to the caller.
            return CommandInsert(stringCommand, parameters);
        }
        /// <summary>
        /// Inserts one output instance row per ScenarioOutput element with one command. Most values
        /// come from the element's output and output.instance, while Scenario_Id comes from the
        /// element itself. The IsToggle1 and IsToggle2 columns take instance.isOccupiedToggle1 and
        /// instance.isOccupiedToggle2.
        /// </summary>
        public void CreateBulkScenarioOutputInstance(List<ScenarioOutput> scenarioOutputInstances)
        {

            string stringCommand = @"INSERT INTO ScenarioOutputInstance(OutputName, OutputNumber, OutputModeOfUse, IndexPeripheral, Scenario_Id, Name, IsOccupied, NumInstance, IsOccupiedShort, IsOccupiedLong, IsOccupiedRelease, IsToggle1, IsToggle2) 
                                VALUES(@OutputName, @OutputNumber, @OutputModeOfUse, @IndexPeripheral, @Scenario_Id, @Name, @IsOccupied, @NumInstance, @IsOccupiedShort, @IsOccupiedLong, @IsOccupiedRelease, @IsToggle1, @IsToggle2)";
            // Prepared once under TransactionPolicy and reused for every element of the list.
            SQLiteCommand command = SetupConnectionAndGetCommandBasedOnTransactionPolicy(stringCommand);

            try
            {
            // Elements are inserted in list order; a null element throws inside the try and sends
            // the call down the release-and-rethrow path.
            for (int scenarioOutputIndex = 0; scenarioOutputIndex < scenarioOutputInstances.Count(); scenarioOutputIndex++) {

                command.Parameters.AddWithValue("@OutputName", scenarioOutputInstances[scenarioOutputIndex].output.name);
                command.Parameters.AddWithValue("@OutputNumber", scenarioOutputInstances[scenarioOutputIndex].output.number);

                command.Parameters.AddWithValue("@OutputModeOfUse", scenarioOutputInstances[scenarioOutputIndex].output.choiceOfModeOfUse);
                command.Parameters.AddWithValue("@IndexPeripheral", scenarioOutputInstances[scenarioOutputIndex].output.indexPeripheral);
                command.Parameters.AddWithValue("@Scenario_Id", scenarioOutputInstances[scenarioOutputIndex].scenarioId);
                command.Parameters.AddWithValue("@Name", scenarioOutputInstances[scenarioOutputIndex].output.instance.name);
                command.Parameters.AddWithValue("@IsOccupied", scenarioOutputInstances[scenarioOutputIndex].output.instance.isOccupied);
                command.Parameters.AddWithValue("@NumInstance", scenarioOutputInstances[scenarioOutputIndex].output.instance.numInstance);
                command.Parameters.AddWithValue("@IsOccupiedShort", scenarioOutputInstances[scenarioOutputIndex].output.instance.isOccupiedShort);
                command.Parameters.AddWithValue("@IsOccupiedLong", scenarioOutputInstances[scenarioOutputIndex].output.instance.isOccupiedLong);
                command.Parameters.AddWithValue("@IsOccupiedRelease", scenarioOutputInstances[scenarioOutputIndex].output.instance.isOccupiedRelease);
                command.Parameters.AddWithValue("@IsToggle1", scenarioOutputInstances[scenarioOutputIndex].output.instance.isOccupiedToggle1);
                command.Parameters.AddWithValue("@IsToggle2", scenarioOutputInstances[scenarioOutputIndex].output.instance.isOccupiedToggle2);

                // One INSERT per element, using the parameter values assigned just above.
                command.ExecuteNonQuery();
            } 
            }
            catch
            {
                // Release the failed write according to policy and rethrow the original exception.
                ReleaseFailedWriteAccordingToPolicy(command);
                throw;
            }
            // Normal completion only: close the transaction and connection according to policy.
            CloseTransactionAndConnectionAccordingToPolicy(command);
        }
        #endregion CreateScenarioOutput

        #region UpdateScenarioOutputInstance

        /// <summary>
        /// Overwrites all columns of the output instance whose ScenarioOutputInstance_Id matches,
        /// including Scenario_Id and the six flags. Unlike the scene updates, no value is
        /// normalised, so string arguments are written as given.
        /// </summary>
        public void UpdateScenarioOutputInstance(int scenarioOutputInstanceId, string outputName, string outputNumber, string outputModeOfUse, int indexPeripheral,int scenarioId, string name, 
                                                  bool isOccupied, string numInstance, bool isOccupiedShort, bool isOccupiedLong, bool isOccupiedRelease, bool isToggle1, bool isToggle2)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string stringCommand = "UPDATE ScenarioOutputInstance SET OutputName=@OutputName, OutputNumber=@OutputNumber, OutputModeOfUse=@OutputModeOfUse, IndexPeripheral=@IndexPeripheral, " +
                "Name=@Name, Scenario_Id=@Scenario_Id, " +
                "IsOccupied=@IsOccupied, NumInstance=@NumInstance, IsOccupiedShort=@IsOccupiedShort, IsOccupiedLong=@IsOccupiedLong, IsOccupiedRelease=@IsOccupiedRelease, IsToggle1=@IsToggle1, IsToggle2=@IsToggle2 " +
                "WHERE ScenarioOutputInstance_Id=@ScenarioOutputInstance_Id";
            var scenarioOutputInstanceIdParam = new SQLiteParameter("@ScenarioOutputInstance_Id") { Value = scenarioOutputInstanceId };
            var outputNameParam = new SQLiteParameter("@OutputName") { Value = outputName };
            var outputNumberParam = new SQLiteParameter("@OutputNumber") { Value = outputNumber };
            var outputModeOfUseParam = new SQLiteParameter("@OutputModeOfUse") { Value = outputModeOfUse };
            var indexPeripheralParam = new SQLiteParameter("@IndexPeripheral") { Value = indexPeripheral };
            var scenarioIdParam = new SQLiteParameter("@Scenario_Id") { Value = scenarioId };

            var nameParam = new SQLiteParameter("@Name") { Value = name };
            var isOccupiedParam = new SQLiteParameter("@IsOccupied") { Value = isOccupied };
            var numInstanceParam = new SQLiteParameter("@NumInstance") { Value = numInstance };
            var isOccupiedShortParam = new SQLiteParameter("@IsOccupiedShort") { Value = isOccupiedShort };
            var isOccupiedLongParam = new SQLiteParameter("@IsOccupiedLong") { Value = isOccupiedLong };
            var isOccupiedReleaseParam = new SQLiteParameter("@IsOccupiedRelease") { Value = isOccupiedRelease };
            var isToggle1Param = new SQLiteParameter("@IsToggle1") { Value = isToggle1 };
            var isToggle2Param = new SQLiteParameter("@IsToggle2") { Value = isToggle2 };

            // This list puts Name before Scenario_Id, unlike the column order in the INSERT; the
            // order has no effect because parameters are matched by name.
            parameters.Add(scenarioOutputInstanceIdParam);
            parameters.Add(outputNameParam);
            parameters.Add(outputNumberParam);
            parameters.Add(outputModeOfUseParam);
            parameters.Add(indexPeripheralParam);
            parameters.Add(nameParam);
            parameters.Add(scenarioIdParam);
            parameters.Add(isOccupiedParam);
            parameters.Add(numInstanceParam);
            parameters.Add(isOccupiedShortParam);
            parameters.Add(isOccupiedLongParam);
            parameters.Add(isOccupiedReleaseParam);
            parameters.Add(isToggle1Param);
            parameters.Add(isToggle2Param);

            // Runs the UPDATE through CommandParametrized; nothing is returned.
            CommandParametrized(stringCommand, parameters);
        }
        /// <summary>
        /// Bulk form of UpdateScenarioOutputInstance: one UPDATE per element on a single
        /// policy-managed command, with release and rethrow on failure.
        /// </summary>
        public void UpdateBulkScenarioOutputInstance(List<ScenarioOutput> scenarioOutputInstances)
        {
            // Console trace of the active TransactionPolicy, as in the other bulk updates and
            // deletes; the bulk inserts print nothing.
            Console.WriteLine("UpdateBulkScenarioOutputInstance, policy = {0}", TransactionPolicy.ToString());
            string stringCommand = "UPDATE ScenarioOutputInstance SET OutputName=@OutputName, OutputNumber=@OutputNumber, OutputModeOfUse=@OutputModeOfUse, IndexPeripheral=@IndexPeripheral, " +
                "Name=@Name, Scenario_Id=@Scenario_Id, IsOccupied=@IsOccupied, NumInstance=@NumInstance, IsOccupiedShort=@IsOccupiedShort, IsOccupiedLong=@IsOccupiedLong, " +
                "IsOccupiedRelease=@IsOccupiedRelease, IsToggle1=@IsToggle1, IsToggle2=@IsToggle2 WHERE ScenarioOutputInstance_Id=@ScenarioOutputInstance_Id";
            SQLiteCommand command = SetupConnectionAndGetCommandBasedOnTransactionPolicy(stringCommand);
            try
            {
            for (int scenarioOutputIndex = 0; scenarioOutputIndex < scenarioOutputInstances.Count(); scenarioOutputIndex++)
            {
                // The row is selected by output.outputId, which goes into the
                // ScenarioOutputInstance_Id parameter. Each element must therefore carry, in that
                // field, the database id of the row it updates.
                command.Parameters.AddWithValue("@ScenarioOutputInstance_Id", scenarioOutputInstances[scenarioOutputIndex].output.outputId);
                command.Parameters.AddWithValue("@OutputName", scenarioOutputInstances[scenarioOutputIndex].output.name);
                command.Parameters.AddWithValue("@OutputNumber", scenarioOutputInstances[scenarioOutputIndex].output.number);
                command.Parameters.AddWithValue("@OutputModeOfUse", scenarioOutputInstances[scenarioOutputIndex].output.choiceOfModeOfUse);
                command.Parameters.AddWithValue("@IndexPeripheral", scenarioOutputInstances[scenarioOutputIndex].output.indexPeripheral);
                command.Parameters.AddWithValue("@Name", scenarioOutputInstances[scenarioOutputIndex].output.instance.name);
                // Scenario_Id is taken from the element, not from its output, and an update can
                // move the row to another scenario.
                command.Parameters.AddWithValue("@Scenario_Id", scenarioOutputInstances[scenarioOutputIndex].scenarioId);
                command.Parameters.AddWithValue("@IsOccupied", scenarioOutputInstances[scenarioOutputIndex].output.instance.isOccupied);
                command.Parameters.AddWithValue("@NumInstance", scenarioOutputInstances[scenarioOutputIndex].output.instance.numInstance);
                command.Parameters.AddWithValue("@IsOccupiedShort", scenarioOutputInstances[scenarioOutputIndex].output.instance.isOccupiedShort);
                command.Parameters.AddWithValue("@IsOccupiedLong", scenarioOutputInstances[scenarioOutputIndex].output.instance.isOccupiedLong);
                command.Parameters.AddWithValue("@IsOccupiedRelease", scenarioOutputInstances[scenarioOutputIndex].output.instance.isOccupiedRelease);
                command.Parameters.AddWithValue("@IsToggle1", scenarioOutputInstances[scenarioOutputIndex].output.instance.isOccupiedToggle1);
                command.Parameters.AddWithValue("@IsToggle2", scenarioOutputInstances[scenarioOutputIndex].output.instance.isOccupiedToggle2);
                command.ExecuteNonQuery();
            }
            }
            catch
            {
                // Same failure handling as the other bulk writes: release according to policy,
                // then rethrow.
                ReleaseFailedWriteAccordingToPolicy(command);
                throw;
            }
            // Reached only when every element was updated without an exception.
            CloseTransactionAndConnectionAccordingToPolicy(command);
        }

        #endregion UpdateScenarioOutputInstance

        #endregion ScenarioOutputInstance
    }
}
