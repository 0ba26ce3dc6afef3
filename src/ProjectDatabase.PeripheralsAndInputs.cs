/*
 * Stores peripherals as rows of the Element table in a SQLite project database, together with the
 * PositionInRCInstance and InputInstance rows that point back to an element through Element_Id.
 * Most writes go through the class's CommandInsert and CommandParametrized helpers with named
 * parameters. The reads build their SQL by concatenating integer ids or enum names, then call
 * CommandDataTable. Each Element row is linked to MediaType by an id that CreatePeripheral looks
 * up from the media name inside the INSERT itself, and to a flow controller by FlowController_Id.
 * The two bulk inserts reuse one command under the connection's transaction policy; on failure
 * they pass the command to ReleaseFailedWriteAccordingToPolicy and rethrow. Each SQL DELETE here
 * removes rows from a single table, so the caller decides the order in which element and instance
 * rows go.
 */
using Product_Configuration_Tool.DataAccess;
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace Product_Configuration_Tool
{
    public partial class ProjectDatabase : GenericDatabase
    {
        #region PERIPHERAL TABLE

        /// <summary>
        /// add a new peripheral in the database
        /// </summary>
        public int CreatePeripheral(string name, string identifier, int flowControllerId, MediaType media, TypeInOut type, AProject.PeripheralUnit periphUnits, string reference, string version, int indexPeripheral,
           int parentIndex, string nameIds, string nameModule, PeripheralType peripheralType)
        {
            // The Element insert is written as INSERT ... SELECT so that MediaType_Id is resolved
            // from MediaType in the same statement. Every value is bound by name, so the order in
            // which parameters are added to the list does not matter.
            List<SQLiteParameter> values = new List<SQLiteParameter>();
            // The SELECT yields one row per MediaType row whose Name equals media.ToString(). If
            // no name matches, nothing is inserted; if two rows shared the name, two Element rows
            // would be written.
            string query = "INSERT INTO Element(Identifier, Name, FlowController_Id, Type, NbUnit, OffsetUnit, Reference, Version, IndexPeripheral, ParentIndex, NameIds, NameModule, ElementType, MediaType_Id) " +
                                            "SELECT @Identifier, @Name, @FlowController_Id, @Type, @NbUnit, @OffsetUnit, @Reference, @Version, @IndexPeripheral, @ParentIndex, @NameIds, @NameModule, @ElementType, mt.MediaType_Id FROM MediaType mt WHERE mt.Name = @MediaType";

            // A null name is stored as "peripheral", whereas UpdatePeripheral turns a null name
            // into an empty string.
            SQLiteParameter paramName = new SQLiteParameter("@Name") { Value = ((name != null) ? name : "peripheral") };
            SQLiteParameter paramIdentifier = new SQLiteParameter("@Identifier") { Value = ((identifier != null) ? identifier : "") };
            SQLiteParameter paramFlowController = new SQLiteParameter("@FlowController_Id") { Value = flowControllerId };
            // Type and ElementType hold enum names as text, which is what the read queries compare
            // against.
            SQLiteParameter paramType = new SQLiteParameter("@Type") { Value = type.ToString() };
            // NbUnit and OffsetUnit are copied from the nbOfUnits and unitOffset fields of the
            // PeripheralUnit value.
            SQLiteParameter paramNbUnit = new SQLiteParameter("@NbUnit") { Value = periphUnits.nbOfUnits };
            SQLiteParameter paramOffsetUnit = new SQLiteParameter("@OffsetUnit") { Value = periphUnits.unitOffset };
            // reference is bound as given, with no null replacement, unlike the other text fields.
            SQLiteParameter paramReference = new SQLiteParameter("@Reference") { Value = reference };
            // Null and empty versions are both stored as an empty string.
            SQLiteParameter paramVersion = new SQLiteParameter("@Version") { Value = ((version != null && version != "") ? version : "") };
            // Only the media's enum name is bound; the WHERE clause of the query turns it into an
            // id.
            SQLiteParameter paramMedia = new SQLiteParameter("@MediaType") { Value = media.ToString() };
            SQLiteParameter paramIndexPeripheral = new SQLiteParameter("@IndexPeripheral") { Value = indexPeripheral };
            SQLiteParameter paramParentIndex = new SQLiteParameter("@ParentIndex") { Value = parentIndex };
            SQLiteParameter paramNameIds = new SQLiteParameter("@NameIds") { Value = ((nameIds != null) ? nameIds : "") };
            SQLiteParameter paramNameModule = new SQLiteParameter("@NameModule") { Value = ((nameModule != null) ? nameModule : "") };
            // ElementType keeps the PeripheralType name, which GetPeripheralByFlowControllerId
            // matches against the text of PeripheralType.RoomController.
            SQLiteParameter paramType2 = new SQLiteParameter("@ElementType") { Value = peripheralType.ToString() };
            values.Add(paramName);
            values.Add(paramIdentifier);
            values.Add(paramFlowController);
            values.Add(paramType);
            values.Add(paramNbUnit);
            values.Add(paramOffsetUnit);
            values.Add(paramReference);
            values.Add(paramVersion);
            values.Add(paramMedia);
            values.Add(paramIndexPeripheral);
            values.Add(paramParentIndex);
            values.Add(paramNameIds);
            values.Add(paramNameModule);
            values.Add(paramType2);
            // The result comes from CommandInsert; keep in mind that the statement adds no row
            // when the media name is unknown.
            return CommandInsert(query, values);
        }

        /// <summary>
        /// Reads one Element row and exposes its media name as an extra column named Media. The
        /// inner join drops an element whose MediaType_Id has no MediaType row, so the table can
        /// come back empty even for an existing id.
        /// </summary>
        public System.Data.DataTable GetPeripheral(int peripheralId)
        {
            // The id is concatenated into the text inside quotes; since it is an int, the text
            // holds only digits and an optional minus sign, e.g. id 42 gives WHERE Element_Id =
            // '42'.
            string query = "SELECT elt.*, med.Name as Media FROM Element AS elt " +
                                "INNER JOIN MediaType AS med ON med.MediaType_Id = elt.MediaType_Id " +
                                "WHERE Element_Id = '" + peripheralId + "'";
            return CommandDataTable(query);
        }

        /// <summary>
        /// Returns the room controller elements of one flow controller, with the same Media column
        /// as GetPeripheral. Nothing limits the count, so the table may hold zero, one or several
        /// rows.
        /// </summary>
        public System.Data.DataTable GetPeripheralByFlowControllerId(int flowController_Id)
        {
            // ElementType is compared with the enum name RoomController, matching what
            // CreatePeripheral and UpdatePeripheral store through peripheralType.ToString().
            string query = "SELECT elt.*, med.Name as Media FROM Element AS elt " +
                                "INNER JOIN MediaType AS med ON med.MediaType_Id = elt.MediaType_Id " +
                                "WHERE FlowController_Id = " + flowController_Id + " AND ElementType='" + PeripheralType.RoomController.ToString() + "'";
            return CommandDataTable(query);
        }

        /// <summary>
        /// Get Peripheral List for a media
        /// </summary>
        public System.Data.DataTable GetPeripheralListFromMediaType(int flowControllerId, MediaType media)
        {
            // Only Element columns are selected, so unlike GetPeripheral there is no Media column.
            // The extra join on FlowController also drops elements whose flow controller row is
            // absent.
            string query = "SELECT elt.* FROM Element AS elt " +
                                "INNER JOIN MediaType AS mt ON mt.MediaType_Id = elt.MediaType_Id\n" +
                                "INNER JOIN FlowController AS fwcr ON fwcr.FlowController_Id = elt.FlowController_Id\n" +
                                "WHERE fwcr.FlowController_Id = " + flowControllerId + " AND mt.Name='" + media + "'";
            return CommandDataTable(query);
        }

        /// <summary>
        /// Overwrites every descriptive column of one Element row. MediaType_Id is not in the SET
        /// list, so a peripheral keeps the media that CreatePeripheral resolved.
        /// </summary>
        public void UpdatePeripheral(int peripheralId, string name, string identifier, int flowControllerId, TypeInOut type, AProject.PeripheralUnit pUnits, string reference, string version, int indexPeripheral,
           int parentIndex, string nameIds, string nameModule, PeripheralType peripheralType)
        {
            List<SQLiteParameter> values = new List<SQLiteParameter>();
            // If no row has that Element_Id, the UPDATE matches nothing and the method returns
            // normally, since it is void and passes nothing on from CommandParametrized.
            string query = "UPDATE Element SET Identifier=@Identifier, Name=@Name, FlowController_Id=@FlowController_Id, Type=@Type, NbUnit=@NbUnit, OffsetUnit=@OffsetUnit, Reference=@Reference, Version=@Version, IndexPeripheral=@IndexPeripheral, ParentIndex=@ParentIndex, NameIds=@NameIds, NameModule=@NameModule, ElementType=@ElementType WHERE Element_Id=@Element_Id";

            // A null name becomes an empty string here, not "peripheral" as on creation.
            SQLiteParameter paramName = new SQLiteParameter("@Name") { Value = ((name != null) ? name : "") };
            SQLiteParameter paramIdentifier = new SQLiteParameter("@Identifier") { Value = ((identifier != null) ? identifier : "") };
            SQLiteParameter paramFlowController = new SQLiteParameter("@FlowController_Id") { Value = flowControllerId };
            SQLiteParameter paramPeripheral = new SQLiteParameter("@Element_Id") { Value = peripheralId };
            SQLiteParameter paramType = new SQLiteParameter("@Type") { Value = type.ToString() };
            SQLiteParameter paramNbUnit = new SQLiteParameter("@NbUnit") { Value = pUnits.nbOfUnits };
            SQLiteParameter paramOffsetUnit = new SQLiteParameter("@OffsetUnit") { Value = pUnits.unitOffset };
            SQLiteParameter paramReference = new SQLiteParameter("@Reference") { Value = reference };
            // Only null is mapped to empty here; reference is again bound exactly as given.
            SQLiteParameter paramVersion = new SQLiteParameter("@Version") { Value = ((version != null) ? version : "") };
            SQLiteParameter paramIndexPeripheral = new SQLiteParameter("@IndexPeripheral") { Value = indexPeripheral };
            SQLiteParameter paramParentIndex = new SQLiteParameter("@ParentIndex") { Value = parentIndex };
            SQLiteParameter paramNameIds = new SQLiteParameter("@NameIds") { Value = ((nameIds != null) ? nameIds : "") };
            SQLiteParameter paramNameModule = new SQLiteParameter("@NameModule") { Value = ((nameModule != null) ? nameModule : "") };
            SQLiteParameter paramType2 = new SQLiteParameter("@ElementType") { Value = peripheralType.ToString() };
            values.Add(paramName);
            values.Add(paramIdentifier);
            values.Add(paramFlowController);
            values.Add(paramPeripheral);
            values.Add(paramType);
            values.Add(paramNbUnit);
            values.Add(paramOffsetUnit);
            values.Add(paramReference);
            values.Add(paramVersion);
            values.Add(paramIndexPeripheral);
            values.Add(paramParentIndex);
            values.Add(paramNameIds);
            values.Add(paramNameModule);
            values.Add(paramType2);
            CommandParametrized(query, values);
        }

        /// <summary>
        /// Changes only the Reference column of one element and leaves every other field untouched.
        /// The reference is bound without substitution.
        /// </summary>
        public void UpdatePeripheralReference(int peripheralId, string reference)
        {
            List<SQLiteParameter> values = new List<SQLiteParameter>();
            string query = "UPDATE Element SET Reference=@Reference WHERE Element_Id=@Element_Id";
            SQLiteParameter paramPeripheral = new SQLiteParameter("@Element_Id") { Value = peripheralId };
            SQLiteParameter paramReference = new SQLiteParameter("@Reference") { Value = reference };
            values.Add(paramPeripheral);
            values.Add(paramReference);

            CommandParametrized(query, values);
        }

        /// <summary>
        /// Same pattern as UpdatePeripheralReference, for the Version column. Unlike
        /// UpdatePeripheral, a null version is not turned into an empty string.
        /// </summary>
        public void UpdatePeripheralVersion(int peripheralId, string version)
        {
            List<SQLiteParameter> values = new List<SQLiteParameter>();
            string query = "UPDATE Element SET Version=@Version WHERE Element_Id=@Element_Id";
            SQLiteParameter paramPeripheral = new SQLiteParameter("@Element_Id") { Value = peripheralId };
            SQLiteParameter paramReference = new SQLiteParameter("@Version") { Value = version };
            values.Add(paramPeripheral);
            values.Add(paramReference);

            CommandParametrized(query, values);
        }

        /// <summary>
        /// Delete a peripheral.
        /// </summary>
        public void DeletePeripheral(int peripheralId)
        {
            // The parameter is named @Peripheral_Id but is compared with Element_Id. Only the
            // Element table is touched; position rows for the same id are removed by
            // DeletePositionInRCInstances, which takes the same id.
            List<SQLiteParameter> values = new List<SQLiteParameter>();
            string query = "DELETE FROM Element WHERE Element_Id=@Peripheral_Id";
            SQLiteParameter paramPeripheral = new SQLiteParameter("@Peripheral_Id") { Value = peripheralId };
            values.Add(paramPeripheral);

            CommandParametrized(query, values);
        }

        /// <summary>
        /// Delete all the peripheral linked to a flowController
        /// </summary>
        /// <param name="flowControllerId"></param>
        public void DeletePeripherals(int flowControllerId)
        {
            // Removes every Element of the flow controller, room controllers included;
            // DeleteAllPeripheralsNotRoomControllers is the variant that keeps them.
            List<SQLiteParameter> values = new List<SQLiteParameter>();
            string query = "DELETE FROM Element WHERE FlowController_Id=@FlowController_Id";
            SQLiteParameter paramPeripheral = new SQLiteParameter("@FlowController_Id") { Value = flowControllerId };
            values.Add(paramPeripheral);

            CommandParametrized(query, values);
        }

        /// <summary>
        /// Delete all the peripheral linked to a flowController except the roomcontroller one
        /// </summary>
        /// <param name="flowControllerId"></param>
        public void DeleteAllPeripheralsNotRoomControllers(int flowControllerId)
        {
            // GetPeripheralListExcludedRoomController supplies the ids to remove; an empty list
            // leaves everything as it is.
            var IdToDelete = GetPeripheralListExcludedRoomController(flowControllerId);
            foreach (var peripheralId in IdToDelete)
            { 
                // Each id goes through DataAccessTool.DeletePeripheral rather than this class's
                // DeletePeripheral, one call per id. If one call throws, the loop stops and the
                // ids before it have already been handled.
                DataAccessTool.DeletePeripheral(peripheralId);
            }
        }

        public System.Data.DataTable GetPositionInRCInstanceList(int peripheralId)
        {
            // The integer id is concatenated without quotes, e.g. 7 gives WHERE Element_Id = 7.
            // The query returns all position rows of that element.
            string query = "SELECT * FROM PositionInRCInstance WHERE Element_Id = " + peripheralId.ToString();
            return CommandDataTable(query);
        }

        /// <summary>
        /// Inserts one position row for an element. name and numInstance are bound as given, and
        /// the seven flags go in as booleans.
        /// </summary>
        public int CreatePositionInRCInstance(string name, int peripheralId, bool isOccupied, string numInstance, bool isOccupiedShort, bool isOccupiedLong, bool isOccupiedRelease, bool isToggle1, bool isToggle2)
        {
            List<SQLiteParameter> values = new List<SQLiteParameter>();

            string query = "INSERT INTO PositionInRCInstance(Name, Element_Id, IsOccupied, NumInstance, IsOccupiedShort, IsOccupiedLong, IsOccupiedRelease, IsToggle1, IsToggle2) " +
                                "VALUES(@Name, @Element_Id, @IsOccupied, @NumInstance, @IsOccupiedShort, @IsOccupiedLong, @IsOccupiedRelease, @IsToggle1, @IsToggle2)";

            SQLiteParameter paramName = new SQLiteParameter("@Name") { Value = name };
            SQLiteParameter paramPeripheral = new SQLiteParameter("@Element_Id") { Value = peripheralId };
            SQLiteParameter paramIsOccupied = new SQLiteParameter("@IsOccupied") { Value = isOccupied };
            SQLiteParameter paramNumInstance = new SQLiteParameter("@NumInstance") { Value = numInstance };
            SQLiteParameter paramIsOccupiedShort = new SQLiteParameter("@IsOccupiedShort") { Value = isOccupiedShort };
            SQLiteParameter paramIsOccupiedLong = new SQLiteParameter("@IsOccupiedLong") { Value = isOccupiedLong };
            SQLiteParameter paramIsOccupiedRelease = new SQLiteParameter("@IsOccupiedRelease") { Value = isOccupiedRelease };
            SQLiteParameter paramIsToggle1 = new SQLiteParameter("@IsToggle1") { Value = isToggle1 };
            SQLiteParameter paramIsToggle2 = new SQLiteParameter("@IsToggle2") { Value = isToggle2 };
            values.Add(paramName);
            values.Add(paramPeripheral);
            values.Add(paramIsOccupied);
            values.Add(paramNumInstance);
            values.Add(paramIsOccupiedShort);
            values.Add(paramIsOccupiedLong);
            values.Add(paramIsOccupiedRelease);
            values.Add(paramIsToggle1);
            values.Add(paramIsToggle2);
            return CommandInsert(query, values);
        }

        /// <summary>
        /// Inserts many position rows through a single command obtained under the transaction
        /// policy, instead of one CommandInsert call per row.
        /// </summary>
        public void CreateBulkPositionInRCInstance(List<AProject.Instance> positionInRCInstances)
        {
            string query = "INSERT INTO PositionInRCInstance(Name, Element_Id, IsOccupied, NumInstance, IsOccupiedShort, IsOccupiedLong, IsOccupiedRelease, IsToggle1, IsToggle2) " +
                            "VALUES(@Name, @Element_Id, @IsOccupied, @NumInstance, @IsOccupiedShort, @IsOccupiedLong, @IsOccupiedRelease, @IsToggle1, @IsToggle2)";

            // The command comes back with its connection set up according to the policy, and this
            // same command serves every row of the list.
            SQLiteCommand command = SetupConnectionAndGetCommandBasedOnTransactionPolicy(query);
            try
            {
            for (int i = 0; i < positionInRCInstances.Count; ++i)
            {
                // Fields of AProject.Instance map onto the columns; isOccupiedToggle1 and
                // isOccupiedToggle2 feed IsToggle1 and IsToggle2.
                command.Parameters.AddWithValue("@Name", positionInRCInstances[i].name);
                command.Parameters.AddWithValue("@Element_Id", positionInRCInstances[i].peripheralId);
                command.Parameters.AddWithValue("@IsOccupied", positionInRCInstances[i].isOccupied);
                command.Parameters.AddWithValue("@NumInstance", positionInRCInstances[i].numInstance);
                command.Parameters.AddWithValue("@IsOccupiedShort", positionInRCInstances[i].isOccupiedShort);
                command.Parameters.AddWithValue("@IsOccupiedLong", positionInRCInstances[i].isOccupiedLong);
                command.Parameters.AddWithValue("@IsOccupiedRelease", positionInRCInstances[i].isOccupiedRelease);
                command.Parameters.AddWithValue("@IsToggle1", positionInRCInstances[i].isOccupiedToggle1);
                command.Parameters.AddWithValue("@IsToggle2", positionInRCInstances[i].isOccupiedToggle2);
                // Runs one ExecuteNonQuery per instance, in list order. An empty list executes
                // nothing but still reaches the close call below.
                command.ExecuteNonQuery();
            }

            }
            catch
            {
                // On any exception, including one from a null list, the failure policy releases
                // the command and the exception is rethrown, so the close call below is skipped.
                // Which of the rows already inserted survive is decided by that policy.
                ReleaseFailedWriteAccordingToPolicy(command);
                throw;
            }

            // Reached only when every insert has succeeded.
            CloseTransactionAndConnectionAccordingToPolicy(command);
        }

        /// <summary>
        /// Removes a single position row by its own id, not by its element.
        /// </summary>
        public void DeletePositionInRCInstance(int positionInRCInstanceId)
        {
            List<SQLiteParameter> values = new List<SQLiteParameter>();

            string query = "DELETE FROM PositionInRCInstance WHERE PositionInRCInstance_Id=@PositionInRCInstance_Id";
            SQLiteParameter paramIdPositionInRCInstance = new SQLiteParameter("@PositionInRCInstance_Id") { Value = positionInRCInstanceId };
            values.Add(paramIdPositionInRCInstance);

            CommandParametrized(query, values);
        }

        /// <summary>
        /// Delete all the peripheral position in RC linked to a peripheral
        /// </summary>
        /// <param name="peripheralId"></param>
        public void DeletePositionInRCInstances(int peripheralId)
        {
            // Removes every position row whose Element_Id is the given peripheral id.
            List<SQLiteParameter> values = new List<SQLiteParameter>();
            string query = "DELETE FROM PositionInRCInstance WHERE Element_Id=@Peripheral_Id";
            SQLiteParameter paramPeripheral = new SQLiteParameter("@Peripheral_Id") { Value = peripheralId };
            values.Add(paramPeripheral);

            CommandParametrized(query, values);
        }

        /// <summary>
        /// Delete all the peripheral position in RC linked to a peripheral's flowcontroller
        /// </summary>
        /// <param name="flowControllerId"></param>
        public void DeletePositionInRCInstancesFromFlowController(int flowControllerId)
        {
            List<SQLiteParameter> values = new List<SQLiteParameter>();
            // The subquery joins positions to Element to collect the position ids of every element
            // on the flow controller; the outer DELETE removes those and leaves Element rows in
            // place. Call it before the elements are deleted, because once the Element rows are
            // gone the join finds nothing.
            string query = "DELETE FROM PositionInRCInstance WHERE PositionInRCInstance_Id IN " +
                "(SELECT piri.PositionInRCInstance_Id FROM PositionInRCInstance AS piri INNER JOIN Element AS elt ON piri.Element_Id = elt.Element_Id WHERE elt.FlowController_Id=@FlowController_Id)";
            SQLiteParameter paramExceptedPeripheral = new SQLiteParameter("@FlowController_Id") { Value = flowControllerId };
            values.Add(paramExceptedPeripheral);

            CommandParametrized(query, values);
        }
        #endregion PERIPHERAL TABLE

        #region INPUT INSTANCE TABLE

        /// <summary>
        /// Returns all input instance rows of the element, with the id concatenated as plain
        /// digits, as in GetPositionInRCInstanceList.
        /// </summary>
        public System.Data.DataTable GetInputInstanceList(int peripheralId)
        {
            string query = "SELECT * FROM InputInstance WHERE Element_Id = " + peripheralId.ToString();
            return CommandDataTable(query);
        }

        /// <summary>
        /// Uses the same columns as CreatePositionInRCInstance plus IsInScenario, which the two
        /// UpdateInputInstanceIsInScenario methods later change.
        /// </summary>
        public int CreateInputInstance(string name, int peripheralId, bool isOccupied, string numInstance, bool isOccupiedShort, bool isOccupiedLong, bool isOccupiedRelease, bool isToggle1, bool isToggle2, bool IsInScenario)
        {
            List<SQLiteParameter> values = new List<SQLiteParameter>();

            string query = "INSERT INTO InputInstance(Name, Element_Id, IsOccupied, NumInstance, IsOccupiedShort, IsOccupiedLong, IsOccupiedRelease, IsToggle1, IsToggle2, IsInScenario) " +
                                "VALUES(@Name, @Element_Id, @IsOccupied, @NumInstance, @IsOccupiedShort, @IsOccupiedLong, @IsOccupiedRelease, @IsToggle1, @IsToggle2, @IsInScenario)";

            SQLiteParameter paramName = new SQLiteParameter("@Name") { Value = name };
            SQLiteParameter paramPeripheral = new SQLiteParameter("@Element_Id") { Value = peripheralId };
            SQLiteParameter paramIsOccupied = new SQLiteParameter("@IsOccupied") { Value = isOccupied };
            SQLiteParameter paramNumInstance = new SQLiteParameter("@NumInstance") { Value = numInstance };
            SQLiteParameter paramIsOccupiedShort = new SQLiteParameter("@IsOccupiedShort") { Value = isOccupiedShort };
            SQLiteParameter paramIsOccupiedLong = new SQLiteParameter("@IsOccupiedLong") { Value = isOccupiedLong };
            SQLiteParameter paramIsOccupiedRelease = new SQLiteParameter("@IsOccupiedRelease") { Value = isOccupiedRelease };
            SQLiteParameter paramIsToggle1 = new SQLiteParameter("@IsToggle1") { Value = isToggle1 };
            SQLiteParameter paramIsToggle2 = new SQLiteParameter("@IsToggle2") { Value = isToggle2 };
            SQLiteParameter paramIsInScenario = new SQLiteParameter("@IsInScenario") { Value = IsInScenario };

            values.Add(paramName);
            values.Add(paramPeripheral);
            values.Add(paramIsOccupied);
            values.Add(paramNumInstance);
            values.Add(paramIsOccupiedShort);
            values.Add(paramIsOccupiedLong);
            values.Add(paramIsOccupiedRelease);
            values.Add(paramIsToggle1);
            values.Add(paramIsToggle2);
            values.Add(paramIsInScenario);
            return CommandInsert(query, values);
        }

        /// <summary>
        /// Bulk counterpart of CreateInputInstance, with the same command reuse, failure release
        /// and close order as CreateBulkPositionInRCInstance; each Instance also supplies
        /// IsInScenario.
        /// </summary>
        public void CreateBulkInputInstance(List<AProject.Instance> inputInstances)
        {
            string query = "INSERT INTO InputInstance(Name, Element_Id, IsOccupied, NumInstance, IsOccupiedShort, IsOccupiedLong, IsOccupiedRelease, IsToggle1, IsToggle2, IsInScenario) VALUES(@Name, @Element_Id, @IsOccupied, @NumInstance, @IsOccupiedShort, @IsOccupiedLong, @IsOccupiedRelease, @IsToggle1, @IsToggle2, @IsInScenario)";

            SQLiteCommand command = SetupConnectionAndGetCommandBasedOnTransactionPolicy(query);
            try
            {
            for (int i = 0; i < inputInstances.Count; ++i)
            {
                command.Parameters.AddWithValue("@Name", inputInstances[i].name);
                command.Parameters.AddWithValue("@Element_Id", inputInstances[i].peripheralId);
                command.Parameters.AddWithValue("@IsOccupied", inputInstances[i].isOccupied);
                command.Parameters.AddWithValue("@NumInstance", inputInstances[i].numInstance);
                command.Parameters.AddWithValue("@IsOccupiedShort", inputInstances[i].isOccupiedShort);
                command.Parameters.AddWithValue("@IsOccupiedLong", inputInstances[i].isOccupiedLong);
                command.Parameters.AddWithValue("@IsOccupiedRelease", inputInstances[i].isOccupiedRelease);
                command.Parameters.AddWithValue("@IsToggle1", inputInstances[i].isOccupiedToggle1);
                command.Parameters.AddWithValue("@IsToggle2", inputInstances[i].isOccupiedToggle2);
                command.Parameters.AddWithValue("@IsInScenario", inputInstances[i].IsInScenario);
                command.ExecuteNonQuery();
            }

            }
            catch
            {
                // As in the position bulk insert, the failure policy handles the command and the
                // exception still reaches the caller.
                ReleaseFailedWriteAccordingToPolicy(command);
                throw;
            }

            // Closing happens only after all rows have been inserted.
            CloseTransactionAndConnectionAccordingToPolicy(command);
        }

        /// <summary>
        /// Update the IsInScenario of the GI input when we received the answer of a GI scenario
        /// </summary>
        public void UpdateInputInstanceIsInScenarioGi(int Element_Id, int NumInstance, bool IsInScenario)
        {
            List<SQLiteParameter> values = new List<SQLiteParameter>();
            // Matches on element and instance number together, so every input of that element with
            // that NumInstance gets the flag, and none does if there is no such pair.
            string query = "UPDATE InputInstance SET IsInScenario=@IsInScenario WHERE Element_Id=@Element_Id AND NumInstance=@NumInstance";
            SQLiteParameter paramInputInstanceisInScenario = new SQLiteParameter("@IsInScenario") { Value = IsInScenario };
            SQLiteParameter paramInputInstanceElementId = new SQLiteParameter("@Element_Id") { Value = Element_Id };
            SQLiteParameter paramInputInstanceNumInstance = new SQLiteParameter("@NumInstance") { Value = NumInstance };
            values.Add(paramInputInstanceisInScenario);
            values.Add(paramInputInstanceElementId);
            values.Add(paramInputInstanceNumInstance);

            CommandParametrized(query, values);
        }

        /// <summary>
        /// Update the IsInScenario of the CCMIO Inputs when we received the answer of a GI scenario
        /// </summary>
        public void UpdateInputInstanceIsInScenarioName(int Element_Id, string Name, bool IsInScenario)
        {
            List<SQLiteParameter> values = new List<SQLiteParameter>();
            // Same update keyed by Name instead of NumInstance. All rows of the element with
            // exactly that name are changed, and none if the name is absent.
            string query = "UPDATE InputInstance SET IsInScenario=@IsInScenario WHERE Element_Id=@Element_Id AND Name=@Name";
            SQLiteParameter paramInputInstanceisInScenario = new SQLiteParameter("@IsInScenario") { Value = IsInScenario };
            SQLiteParameter paramInputInstanceElementId = new SQLiteParameter("@Element_Id") { Value = Element_Id };
            SQLiteParameter paramInputInstanceName = new SQLiteParameter("@Name") { Value = Name };
            values.Add(paramInputInstanceisInScenario);
            values.Add(paramInputInstanceElementId);
            values.Add(paramInputInstanceName);

            CommandParametrized(query, values);
        }

        /// <summary>
        /// Update the Output_Number of the OutputInstance table with AUXINPUT ModeOfUse
        /// </summary>
        public void UpdateOutputInstanceAUXINPUT(int Element_Id, string oldOutputNumber, string newOutputNumber)
        {
            List<SQLiteParameter> values = new List<SQLiteParameter>();
            // Renumbers outputs only where OutputModeOfUse is the literal AUXINPUT, so outputs of
            // the same element in other modes keep their number even if it equals oldOutputNumber.
            // Note that this writes the OutputInstance table, although it sits among the input
            // methods.
            string query = "UPDATE OutputInstance SET OutputNumber=@newOutputNumber WHERE Element_Id=@Element_Id AND OutputNumber=@oldOutputNumber AND OutputModeOfUse='AUXINPUT'";
            SQLiteParameter paramOldOutputNumber = new SQLiteParameter("@oldOutputNumber") { Value = oldOutputNumber };
            SQLiteParameter paramElementId = new SQLiteParameter("@Element_Id") { Value = Element_Id };
            SQLiteParameter paramNewOutputNumber = new SQLiteParameter("@newOutputNumber") { Value = newOutputNumber };
            // Parameters are matched by name, so adding them in a different order from the query
            // text has no effect.
            values.Add(paramNewOutputNumber);
            values.Add(paramOldOutputNumber);
            values.Add(paramElementId);

            CommandParametrized(query, values);
        }
        #endregion INPUT INSTANCE TABLE
    }
}
