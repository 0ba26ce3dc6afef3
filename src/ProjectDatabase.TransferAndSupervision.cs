/*
 * Reads and writes the per-flow-controller rows of five SQLite tables: ScenarioOutputInstance,
 * Transfer, SystemManagement, AdvancedLink and Supervision. Single-row writes build a list of
 * named SQLiteParameter objects and hand it to CommandParametrized, or to CommandInsert for
 * inserts. Reads either splice the id into the SQL text for CommandDataTable, or load a reader
 * from Command into a DataTable. Bulk methods take one SQLiteCommand from
 * SetupConnectionAndGetCommandBasedOnTransactionPolicy and execute it once per list item. They
 * then end with CloseTransactionAndConnectionAccordingToPolicy on success, or
 * ReleaseFailedWriteAccordingToPolicy and a rethrow on failure. The shared connection and
 * TransactionPolicy come from GenericDatabase.
 */
using static Product_Configuration_Tool.AProject;
using static Product_Configuration_Tool.Device_Object;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
namespace Product_Configuration_Tool
{
    public partial class ProjectDatabase:GenericDatabase
    {

        /// <summary>
        /// Removes the ScenarioOutputInstance rows whose ScenarioOutputInstance_Id equals the given
        /// id. An id with no matching row deletes nothing and raises no error.
        /// </summary>
        public void DeleteScenarioOutputInstance(int scenarioOutputInstanceId)
        {
            List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();
            string command = "DELETE FROM ScenarioOutputInstance WHERE ScenarioOutputInstance_Id=@ScenarioOutputInstance_Id";

            System.Data.SQLite.SQLiteParameter sqlScenarioOutputInstanceId = new System.Data.SQLite.SQLiteParameter("@ScenarioOutputInstance_Id");
            sqlScenarioOutputInstanceId.Value = scenarioOutputInstanceId;

            parameters.Add(sqlScenarioOutputInstanceId);

            this.CommandParametrized(command, parameters);
        }

        /// <summary>
        /// Deletes one id per execution of the same prepared statement. For example, ids [4, 9] run
        /// the DELETE twice, once with 4 and once with 9. An empty list skips the loop but still
        /// opens and closes the connection through the policy helpers.
        /// </summary>
        public void DeleteBulkScenarioOutputInstance(List<int> scenarioOutputInstanceIds)
        {
            // Writes the active TransactionPolicy to the console so each bulk call shows which
            // connection and transaction mode it ran under.
            Console.WriteLine("DeleteBulkScenarioOutputInstance, policy = {0}", this.TransactionPolicy.ToString());
            string command = "DELETE FROM ScenarioOutputInstance WHERE ScenarioOutputInstance_Id=@ScenarioOutputInstance_Id";

            // The connection and any transaction are opened here and must be released by
            // CloseTransactionAndConnectionAccordingToPolicy below. An exception inside the loop
            // skips that call, so the catch releases them by ReleaseFailedWriteAccordingToPolicy.
            System.Data.SQLite.SQLiteCommand sqlCommand = this.SetupConnectionAndGetCommandBasedOnTransactionPolicy(command);

            try
            {
            for (int i = 0; i < scenarioOutputInstanceIds.Count(); i++)
            {
                // Binds the current list element as the id before this iteration's execution.
                sqlCommand.Parameters.AddWithValue("@ScenarioOutputInstance_Id", scenarioOutputInstanceIds[i]);

                // The affected-row count is discarded, so an id that matches no row passes
                // silently and the loop continues.
                sqlCommand.ExecuteNonQuery();
            }

            }
            catch
            {
                this.ReleaseFailedWriteAccordingToPolicy(sqlCommand);
                throw;
            }

            // Reached only when every id executed without an exception. Whether the deletes are
            // committed together here depends on the policy helper.
            this.CloseTransactionAndConnectionAccordingToPolicy(sqlCommand);
        }

        /// <summary>
        /// Same bulk delete as the id-list overload, but it reads each key from the ScenarioOutput
        /// object. Callers holding objects need not project them to ids first.
        /// </summary>
        public void DeleteBulkScenarioOutputInstance(List<ScenarioOutput> scenarioOutputInstances)
        {
            // Logs the policy under the same label as the id-list overload, so console output does
            // not tell the two overloads apart.
            Console.WriteLine("DeleteBulkScenarioOutputInstance, policy = {0}", this.TransactionPolicy.ToString());
            string command = "DELETE FROM ScenarioOutputInstance WHERE ScenarioOutputInstance_Id=@ScenarioOutputInstance_Id";

            System.Data.SQLite.SQLiteCommand sqlCommand = this.SetupConnectionAndGetCommandBasedOnTransactionPolicy(command);

            try
            {
            for (int i = 0; i < scenarioOutputInstances.Count(); i++)
            {
                // The key is output.outputId of each element. A null element or a null output
                // throws inside the try, which sends control to the release-and-rethrow path.
                sqlCommand.Parameters.AddWithValue("@ScenarioOutputInstance_Id", scenarioOutputInstances[i].output.outputId);

                sqlCommand.ExecuteNonQuery();
            }

            }
            catch
            {
                // Whatever rows were deleted before the failing element are left to the policy
                // helper to keep or discard. The original exception then reaches the caller
                // unchanged.
                this.ReleaseFailedWriteAccordingToPolicy(sqlCommand);
                throw;
            }

            this.CloseTransactionAndConnectionAccordingToPolicy(sqlCommand);
        }

        /// <summary>
        /// Clears every output instance attached to one scenario in a single statement, however
        /// many rows that is, including none.
        /// </summary>
        public void DeleteScenarioOutputInstancesFromScenario(int scenarioId)
        {
            List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();
            string command = "DELETE FROM ScenarioOutputInstance WHERE Scenario_Id=@Scenario_Id";

            System.Data.SQLite.SQLiteParameter sqlScenarioId = new System.Data.SQLite.SQLiteParameter("@Scenario_Id");
            sqlScenarioId.Value = scenarioId;

            parameters.Add(sqlScenarioId);

            this.CommandParametrized(command, parameters);
        }

        /// <summary>
        /// Runs the per-scenario delete once for each scenario id on a single command. For example,
        /// [1, 2] removes all output instances of scenario 1, then all of scenario 2.
        /// </summary>
        public void DeleteBulkScenarioOutputInstancesFromScenario(List<int> scenarioIds)
        {
            Console.WriteLine("DeleteBulkScenarioOutputInstancesFromScenario, policy = {0}", this.TransactionPolicy.ToString());
            string command = "DELETE FROM ScenarioOutputInstance WHERE Scenario_Id=@Scenario_Id";

            System.Data.SQLite.SQLiteCommand sqlCommand = this.SetupConnectionAndGetCommandBasedOnTransactionPolicy(command);

            try
            {
            for (int i = 0; i < scenarioIds.Count(); i++)
            {
                // Binds the scenario id for this iteration; duplicate ids in the list just run a
                // second delete that finds nothing.
                sqlCommand.Parameters.AddWithValue("@Scenario_Id", scenarioIds[i]);

                // Row counts are not checked, so a scenario without output instances is not an
                // error.
                sqlCommand.ExecuteNonQuery();
            }

            }
            catch
            {
                // A failure partway through, say on the second of three scenario ids, leaves the
                // first delete's fate to the policy helper before the exception is rethrown.
                this.ReleaseFailedWriteAccordingToPolicy(sqlCommand);
                throw;
            }

            // Success path: the helper ends the transaction, if any, and the connection according
            // to TransactionPolicy.
            this.CloseTransactionAndConnectionAccordingToPolicy(sqlCommand);
        }

        /// <summary>
        /// Removes the output instances of every scenario that belongs to the flow controller. The
        /// match goes through the Scenario table, so this must run before that controller's
        /// Scenario rows are deleted. Once they are gone, the join finds nothing and the output
        /// instances stay.
        /// </summary>
        public void DeleteScenarioOutputInstancesFromFlowController(int flowControllerId)
        {
            List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();
            // The subquery collects instance ids by joining each output instance to its Scenario
            // row on Scenario_Id and filtering on Scenario.FlowController_Id. An instance whose
            // Scenario_Id has no Scenario row is never selected.
            string command = @"DELETE FROM ScenarioOutputInstance WHERE ScenarioOutputInstance_Id IN 
                                (SELECT sceOutput.ScenarioOutputInstance_Id FROM ScenarioOutputInstance AS sceOutput 
                                INNER JOIN Scenario AS sce ON sceOutput.Scenario_Id = sce.Scenario_Id WHERE sce.FlowController_Id=@FlowController_Id)";

            System.Data.SQLite.SQLiteParameter sqlFlowControllerId = new System.Data.SQLite.SQLiteParameter("@FlowController_Id");
            sqlFlowControllerId.Value = flowControllerId;

            parameters.Add(sqlFlowControllerId);

            this.CommandParametrized(command, parameters);
        }

        /// <summary>
        /// Inserts one Transfer row for a flow controller, with five status flags taken as booleans
        /// from the caller. Transfer_Id is not supplied in the column list.
        /// </summary>
        public int CreateTransfer(int flowControllerId, bool isConnectionStatusOk, bool isFileTransferOk, bool isResetOk, bool isScsConfOk, bool isTestOk)
        {
            List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();
            string command = @"INSERT INTO Transfer(FlowController_Id, IsConnectionStatusOK, IsFileTransferOK, IsResetOK, IsScsConfOK, IsTestOK) 
                                VALUES(@FlowController_Id, @IsConnectionStatusOK, @IsFileTransferOK, @IsResetOK, @IsScsConfOK, @IsTestOK)";

            System.Data.SQLite.SQLiteParameter sqlFlowControllerId = new System.Data.SQLite.SQLiteParameter("@FlowController_Id");
            sqlFlowControllerId.Value = flowControllerId;

            System.Data.SQLite.SQLiteParameter sqlIsConnectionStatusOk = new System.Data.SQLite.SQLiteParameter("@IsConnectionStatusOK");
            // Each flag is bound as a .NET bool and left to the SQLite provider to convert for
            // storage.
            sqlIsConnectionStatusOk.Value = isConnectionStatusOk;

            System.Data.SQLite.SQLiteParameter sqlIsFileTransferOk = new System.Data.SQLite.SQLiteParameter("@IsFileTransferOK");
            sqlIsFileTransferOk.Value = isFileTransferOk;

            System.Data.SQLite.SQLiteParameter sqlIsResetOk = new System.Data.SQLite.SQLiteParameter("@IsResetOK");
            sqlIsResetOk.Value = isResetOk;

            System.Data.SQLite.SQLiteParameter sqlIsScsConfOk = new System.Data.SQLite.SQLiteParameter("@IsScsConfOK");
            sqlIsScsConfOk.Value = isScsConfOk;

            System.Data.SQLite.SQLiteParameter sqlIsTestOk = new System.Data.SQLite.SQLiteParameter("@IsTestOK");
            sqlIsTestOk.Value = isTestOk;

            parameters.Add(sqlFlowControllerId);
            parameters.Add(sqlIsConnectionStatusOk);
            parameters.Add(sqlIsFileTransferOk);
            parameters.Add(sqlIsResetOk);
            parameters.Add(sqlIsScsConfOk);
            parameters.Add(sqlIsTestOk);

            // Passes through the int that CommandInsert produces for this insert.
            return this.CommandInsert(command, parameters);
        }

        /// <summary>
        /// Returns the Transfer rows whose Transfer_Id matches. The id is written into the SQL text
        /// inside quotes instead of being bound as a parameter.
        /// </summary>
        public DataTable GetTransfer(int transferId)
        {
            // An int formats to digits with an optional leading minus, so id 12 yields the text
            // WHERE Transfer_Id = '12'.
            string command = "SELECT * FROM Transfer WHERE Transfer_Id = '" + transferId + "'";
            DataTable dt = this.CommandDataTable(command);

            return dt;
        }

        /// <summary>
        /// Returns the Transfer row or rows of the flow controller, or an empty table when it has
        /// none.
        /// </summary>
        public DataTable GetTransferByFlowControllerId(int flowControllerId)
        {
            List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();
            string command = "SELECT * FROM Transfer WHERE FlowController_Id=@FlowController_Id";

            System.Data.SQLite.SQLiteParameter sqlFlowControllerId = new System.Data.SQLite.SQLiteParameter("@FlowController_Id");
            sqlFlowControllerId.Value = flowControllerId;

            parameters.Add(sqlFlowControllerId);

            // The reader returned by Command is read to the end by DataTable.Load before the
            // connection is closed. Closing first would leave Load unable to read from the reader.
            DataTable dt = new DataTable();
            dt.Load(this.Command(command, parameters));
            // This method closes the shared connection itself after the load, instead of leaving
            // it to a helper.
            this.connection.Close();

            return dt;
        }

        /// <summary>
        /// Overwrites every column of one Transfer row, including FlowController_Id. Passing a
        /// different controller id therefore reassigns the row. A transferId with no row updates
        /// nothing.
        /// </summary>
        public void UpdateTransfer(int transferId, int flowControllerId, bool isConnectionStatusOk, bool isFileTransferOk, bool isResetOk, bool isScsConfOk, bool isTestOk)
        {
            List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();
            string command = @"UPDATE Transfer SET FlowController_Id=@FlowController_Id, IsConnectionStatusOK=@IsConnectionStatusOK, IsFileTransferOK=@IsFileTransferOK, IsResetOK=@IsResetOK, IsScsConfOK=@IsScsConfOK, IsTestOK=@IsTestOK WHERE Transfer_Id=@Transfer_Id";

            System.Data.SQLite.SQLiteParameter sqlTransferId = new System.Data.SQLite.SQLiteParameter("@Transfer_Id");
            sqlTransferId.Value = transferId;

            System.Data.SQLite.SQLiteParameter sqlFlowControllerId = new System.Data.SQLite.SQLiteParameter("@FlowController_Id");
            sqlFlowControllerId.Value = flowControllerId;

            System.Data.SQLite.SQLiteParameter sqlIsConnectionStatusOk = new System.Data.SQLite.SQLiteParameter("@IsConnectionStatusOK");
            sqlIsConnectionStatusOk.Value = isConnectionStatusOk;

            System.Data.SQLite.SQLiteParameter sqlIsFileTransferOk = new System.Data.SQLite.SQLiteParameter("@IsFileTransferOK");
            sqlIsFileTransferOk.Value = isFileTransferOk;

            System.Data.SQLite.SQLiteParameter sqlIsResetOk = new System.Data.SQLite.SQLiteParameter("@IsResetOK");
            sqlIsResetOk.Value = isResetOk;

            System.Data.SQLite.SQLiteParameter sqlIsScsConfOk = new System.Data.SQLite.SQLiteParameter("@IsScsConfOK");
            sqlIsScsConfOk.Value = isScsConfOk;

            System.Data.SQLite.SQLiteParameter sqlIsTestOk = new System.Data.SQLite.SQLiteParameter("@IsTestOK");
            sqlIsTestOk.Value = isTestOk;

            // The list is built in a different order from the placeholders in the SQL; each
            // parameter carries its own name.
            parameters.Add(sqlTransferId);
            parameters.Add(sqlFlowControllerId);
            parameters.Add(sqlIsConnectionStatusOk);
            parameters.Add(sqlIsFileTransferOk);
            parameters.Add(sqlIsResetOk);
            parameters.Add(sqlIsTestOk);
            parameters.Add(sqlIsScsConfOk);

            this.CommandParametrized(command, parameters);
        }

        /// <summary>
        /// Deletes all Transfer rows of the flow controller in one statement; a controller with
        /// none is not an error.
        /// </summary>
        public void DeleteTransfers(int flowControllerId)
        {
            List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();
            string command = "DELETE FROM Transfer WHERE FlowController_Id=@FlowController_Id";

            System.Data.SQLite.SQLiteParameter sqlFlowControllerId = new System.Data.SQLite.SQLiteParameter("@FlowController_Id");
            sqlFlowControllerId.Value = flowControllerId;

            parameters.Add(sqlFlowControllerId);

            this.CommandParametrized(command, parameters);
        }

        /// <summary>
        /// Lists the SystemManagement rows of a flow controller. The id is appended unquoted to the
        /// SQL text, e.g. 7 gives WHERE FlowController_Id = 7.
        /// </summary>
        public DataTable GetSystemManagementList(int flowControllerId)
        {
            string command = "SELECT * FROM SystemManagement WHERE FlowController_Id = " + flowControllerId;
            DataTable dt = this.CommandDataTable(command);

            return dt;
        }

        /// <summary>
        /// Inserts one SystemManagement row of network and BACnet settings for a flow controller.
        /// The string settings are normalized before binding and the booleans are bound directly.
        /// </summary>
        public int CreateSystemManagement(int flowControllerId, bool isStatic, string ipAddress, string ipMaskAddress, string gateway, string dnsServer,
            string bacnetInstance, string sntpServer, bool isUsingSntpServer, bool isBacnetOpen)
        {
            List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();
            string command = @"INSERT INTO SystemManagement(FlowController_Id, IsStatic, IpAddress, IpMaskAddress, Gateway, DnsServer, BacnetInstance, SntpServer, IsUsingSntpServer,IsBacnetOpen) 
                                VALUES(@FlowController_Id, @IsStatic, @IpAddress, @IpMaskAddress, @Gateway, @DnsServer, @BacnetInstance, @SntpServer, @IsUsingSntpServer,@IsBacnetOpen)";

            System.Data.SQLite.SQLiteParameter sqlFlowControllerId = new System.Data.SQLite.SQLiteParameter("@FlowController_Id");
            sqlFlowControllerId.Value = flowControllerId;

            System.Data.SQLite.SQLiteParameter sqlIsStatic = new System.Data.SQLite.SQLiteParameter("@IsStatic");
            sqlIsStatic.Value = isStatic;

            System.Data.SQLite.SQLiteParameter sqlIpAddress = new System.Data.SQLite.SQLiteParameter("@IpAddress");
            // A null or empty ipAddress is stored as an empty string. The same rule on the
            // following string fields means none of them reaches the row as NULL from this method.
            sqlIpAddress.Value = string.IsNullOrEmpty(ipAddress) ? "" : ipAddress;

            System.Data.SQLite.SQLiteParameter sqlIpMaskAddress = new System.Data.SQLite.SQLiteParameter("@IpMaskAddress");
            sqlIpMaskAddress.Value = string.IsNullOrEmpty(ipMaskAddress) ? "" : ipMaskAddress;

            System.Data.SQLite.SQLiteParameter sqlGateway = new System.Data.SQLite.SQLiteParameter("@Gateway");
            sqlGateway.Value = string.IsNullOrEmpty(gateway) ? "" : gateway;

            System.Data.SQLite.SQLiteParameter sqlDnsServer = new System.Data.SQLite.SQLiteParameter("@DnsServer");
            sqlDnsServer.Value = string.IsNullOrEmpty(dnsServer) ? "" : dnsServer;

            System.Data.SQLite.SQLiteParameter sqlBacnetInstance = new System.Data.SQLite.SQLiteParameter("@BacnetInstance");
            sqlBacnetInstance.Value = string.IsNullOrEmpty(bacnetInstance) ? "" : bacnetInstance;

            System.Data.SQLite.SQLiteParameter sqlSntpServer = new System.Data.SQLite.SQLiteParameter("@SntpServer");
            sqlSntpServer.Value = string.IsNullOrEmpty(sntpServer) ? "" : sntpServer;

            System.Data.SQLite.SQLiteParameter sqlIsUsingSntpServer = new System.Data.SQLite.SQLiteParameter("@IsUsingSntpServer");
            // The SNTP-usage flag is stored independently of sntpServer, so a server name can be
            // kept while the flag is false.
            sqlIsUsingSntpServer.Value = isUsingSntpServer;
            System.Data.SQLite.SQLiteParameter sqlIsBacnetOpen = new System.Data.SQLite.SQLiteParameter("@IsBacnetOpen");
            sqlIsBacnetOpen.Value = isBacnetOpen;

            parameters.Add(sqlFlowControllerId);
            parameters.Add(sqlIsStatic);
            parameters.Add(sqlIpAddress);
            parameters.Add(sqlIpMaskAddress);
            parameters.Add(sqlGateway);
            parameters.Add(sqlDnsServer);
            parameters.Add(sqlBacnetInstance);
            parameters.Add(sqlSntpServer);
            parameters.Add(sqlIsUsingSntpServer);
            parameters.Add(sqlIsBacnetOpen);


            // Passes through the int that CommandInsert returns for the new row.
            return this.CommandInsert(command, parameters);
        }

        /// <summary>
        /// Rewrites all ten setting columns of one SystemManagement row, chosen by
        /// systemManagementId. An id with no row changes nothing.
        /// </summary>
        public void UpdateSystemManagement(int systemManagementId, int flowControllerId, bool isStatic, string ipAddress, string ipMaskAddress, string gateway, string dnsServer,
        string bacnetInstance, string sntpServer, bool isUsingSntpServer, bool isBacnetOpen)
        {
            List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();
            string command = @"UPDATE SystemManagement SET FlowController_Id=@FlowController_Id, IsStatic=@IsStatic, IpAddress=@IpAddress, IpMaskAddress=@IpMaskAddress, Gateway=@Gateway, DnsServer=@DnsServer, BacnetInstance=@BacnetInstance, SntpServer=@SntpServer, IsUsingSntpServer=@IsUsingSntpServer , IsBacnetOpen=@IsBacnetOpen WHERE SystemManagement_Id=@SystemManagement_Id";

            System.Data.SQLite.SQLiteParameter sqlSystemManagementId = new System.Data.SQLite.SQLiteParameter("@SystemManagement_Id");
            sqlSystemManagementId.Value = systemManagementId;

            System.Data.SQLite.SQLiteParameter sqlFlowControllerId = new System.Data.SQLite.SQLiteParameter("@FlowController_Id");
            sqlFlowControllerId.Value = flowControllerId;

            System.Data.SQLite.SQLiteParameter sqlIsStatic = new System.Data.SQLite.SQLiteParameter("@IsStatic");
            sqlIsStatic.Value = isStatic;

            System.Data.SQLite.SQLiteParameter sqlIpAddress = new System.Data.SQLite.SQLiteParameter("@IpAddress");
            // Applies the same null-to-empty rule as CreateSystemManagement, so an update cannot
            // put NULL where a create would have stored an empty string.
            sqlIpAddress.Value = string.IsNullOrEmpty(ipAddress) ? "" : ipAddress;

            System.Data.SQLite.SQLiteParameter sqlIpMaskAddress = new System.Data.SQLite.SQLiteParameter("@IpMaskAddress");
            sqlIpMaskAddress.Value = string.IsNullOrEmpty(ipMaskAddress) ? "" : ipMaskAddress;

            System.Data.SQLite.SQLiteParameter sqlGateway = new System.Data.SQLite.SQLiteParameter("@Gateway");
            sqlGateway.Value = string.IsNullOrEmpty(gateway) ? "" : gateway;

            System.Data.SQLite.SQLiteParameter sqlDnsServer = new System.Data.SQLite.SQLiteParameter("@DnsServer");
            sqlDnsServer.Value = string.IsNullOrEmpty(dnsServer) ? "" : dnsServer;

            System.Data.SQLite.SQLiteParameter sqlBacnetInstance = new System.Data.SQLite.SQLiteParameter("@BacnetInstance");
            sqlBacnetInstance.Value = string.IsNullOrEmpty(bacnetInstance) ? "" : bacnetInstance;

            System.Data.SQLite.SQLiteParameter sqlSntpServer = new System.Data.SQLite.SQLiteParameter("@SntpServer");
            sqlSntpServer.Value = string.IsNullOrEmpty(sntpServer) ? "" : sntpServer;

            System.Data.SQLite.SQLiteParameter sqlIsUsingSntpServer = new System.Data.SQLite.SQLiteParameter("@IsUsingSntpServer");
            sqlIsUsingSntpServer.Value = isUsingSntpServer;

            System.Data.SQLite.SQLiteParameter sqlIsBacnetOpen = new System.Data.SQLite.SQLiteParameter("@IsBacnetOpen");
            sqlIsBacnetOpen.Value = isBacnetOpen;


            // The list order differs from the SQL placeholder order (DnsServer before Gateway);
            // each parameter carries its own name.
            parameters.Add(sqlSystemManagementId);
            parameters.Add(sqlFlowControllerId);
            parameters.Add(sqlIsStatic);
            parameters.Add(sqlIpAddress);
            parameters.Add(sqlIpMaskAddress);
            parameters.Add(sqlDnsServer);
            parameters.Add(sqlGateway);
            parameters.Add(sqlBacnetInstance);
            parameters.Add(sqlSntpServer);
            parameters.Add(sqlIsUsingSntpServer);
            parameters.Add(sqlIsBacnetOpen);


            this.CommandParametrized(command, parameters);
        }

        /// <summary>
        /// Deletes all SystemManagement rows of the flow controller in one statement.
        /// </summary>
        public void DeleteSystemManagements(int flowControllerId)
        {
            List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();
            string command = "DELETE FROM SystemManagement WHERE FlowController_Id=@FlowController_Id";

            System.Data.SQLite.SQLiteParameter sqlFlowControllerId = new System.Data.SQLite.SQLiteParameter("@FlowController_Id");
            sqlFlowControllerId.Value = flowControllerId;

            parameters.Add(sqlFlowControllerId);

            this.CommandParametrized(command, parameters);
        }

        #region AdvancedLink related

        /// <summary>
        /// Returns the controller's links sorted by IndexOrder, the value written by the create and
        /// update methods below. The id is concatenated into the SQL text.
        /// </summary>
        public DataTable GetAdvancedLinkList(int flowControllerId)
        {
            string command = "SELECT * FROM AdvancedLink WHERE FlowController_Id = " + flowControllerId + " ORDER BY IndexOrder";
            DataTable dt = this.CommandDataTable(command);

            return dt;
        }

        /// <summary>
        /// Inserts one AdvancedLink row per MAP_DATA_LINE on a single command. Each row's
        /// FlowController_Id is read from its own item, so one list may hold links of several
        /// controllers.
        /// </summary>
        public void CreateBulkAdvancedLink(List<MAP_DATA_LINE> advancedLinks)
        {
            string command = @"INSERT INTO AdvancedLink(FlowController_Id, InputName, InputObjectName, InputObjectValue, InputPropertyName, InputPropertyValue, OutputName, OutputDeviceIdentifier, OutputTrocValue, OutputObjectName, OutputObjectValue, OutputPropertyName, OutputPropertyValue, IndexOrder) 
                                VALUES(@FlowController_Id, @InputName, @InputObjectName, @InputObjectValue, @InputPropertyName, @InputPropertyValue, @OutputName, @OutputDeviceIdentifier, @OutputTrocValue, @OutputObjectName, @OutputObjectValue, @OutputPropertyName, @OutputPropertyValue, @IndexOrder)";

            System.Data.SQLite.SQLiteCommand sqlCommand = this.SetupConnectionAndGetCommandBasedOnTransactionPolicy(command);

            try
            {
            for (int i = 0; i < advancedLinks.Count(); i++)
            {
                // For each element, all fourteen columns are bound before the insert runs.
                sqlCommand.Parameters.AddWithValue("@FlowController_Id", advancedLinks[i].flowControllerId);
                // The input side is stored as its instance plus the name and value of the object
                // and property identifiers, four columns from two nested identifier objects.
                sqlCommand.Parameters.AddWithValue("@InputName", advancedLinks[i].mapInput.instance);
                sqlCommand.Parameters.AddWithValue("@InputObjectName", advancedLinks[i].mapInput.objectIdentifier.objectName);
                sqlCommand.Parameters.AddWithValue("@InputObjectValue", advancedLinks[i].mapInput.objectIdentifier.objectValue);
                sqlCommand.Parameters.AddWithValue("@InputPropertyName", advancedLinks[i].mapInput.propertyIdentifier.objectName);
                sqlCommand.Parameters.AddWithValue("@InputPropertyValue", advancedLinks[i].mapInput.propertyIdentifier.objectValue);
                // The output side mirrors the input columns and adds the device identifier and
                // troc value.
                sqlCommand.Parameters.AddWithValue("@OutputName", advancedLinks[i].mapOutput.instance);
                // The member name deviceIndentifier is spelled this way on MAP_DATA_LINE and maps
                // to the OutputDeviceIdentifier column.
                // Packed uints go in as long: bound as uint they come back negative and GetAdvancedLinks fails.
                sqlCommand.Parameters.AddWithValue("@OutputDeviceIdentifier", (long)advancedLinks[i].mapOutput.deviceIndentifier);
                // trocValue gets the same widening to long as the device identifier above.
                sqlCommand.Parameters.AddWithValue("@OutputTrocValue", (long)advancedLinks[i].mapOutput.trocValue);
                sqlCommand.Parameters.AddWithValue("@OutputObjectName", advancedLinks[i].mapOutput.objectIdentifier.objectName);
                sqlCommand.Parameters.AddWithValue("@OutputObjectValue", advancedLinks[i].mapOutput.objectIdentifier.objectValue);
                sqlCommand.Parameters.AddWithValue("@OutputPropertyName", advancedLinks[i].mapOutput.propertyIdentifier.objectName);
                sqlCommand.Parameters.AddWithValue("@OutputPropertyValue", advancedLinks[i].mapOutput.propertyIdentifier.objectValue);
                // indexOrder is stored verbatim; GetAdvancedLinkList sorts on it, so duplicate
                // values come back in an order the query does not fix.
                sqlCommand.Parameters.AddWithValue("@IndexOrder", advancedLinks[i].indexOrder);

                // A null mapInput, mapOutput or identifier throws before this call, inside the
                // try.
                sqlCommand.ExecuteNonQuery();
            }

            }
            catch
            {
                // The policy helper decides whether rows inserted before the failure remain, and
                // the exception is then rethrown to the caller.
                this.ReleaseFailedWriteAccordingToPolicy(sqlCommand);
                throw;
            }

            // Reached only after every link was inserted.
            this.CloseTransactionAndConnectionAccordingToPolicy(sqlCommand);
        }

        /// <summary>
        /// Rewrites every column of each AdvancedLink row whose AdvancedLink_Id equals the item's
        /// advancedLinkId. An item whose id matches no row updates nothing and raises no error.
        /// </summary>
        public void UpdateBulkAdvancedLink(List<MAP_DATA_LINE> advancedLinks)
        {
            Console.WriteLine("UpdateBulkAdvancedLink, policy = {0}", this.TransactionPolicy.ToString());

            string command = @"UPDATE AdvancedLink SET FlowController_Id=@FlowController_Id, InputName=@InputName, InputObjectName=@InputObjectName, InputObjectValue=@InputObjectValue, InputPropertyName=@InputPropertyName, InputPropertyValue=@InputPropertyValue, OutputName=@OutputName, OutputDeviceIdentifier=@OutputDeviceIdentifier, OutputTrocValue=@OutputTrocValue, OutputObjectName=@OutputObjectName, OutputObjectValue=@OutputObjectValue, OutputPropertyName=@OutputPropertyName, OutputPropertyValue=@OutputPropertyValue, IndexOrder=@IndexOrder WHERE AdvancedLink_Id=@AdvancedLink_Id";

            System.Data.SQLite.SQLiteCommand sqlCommand = this.SetupConnectionAndGetCommandBasedOnTransactionPolicy(command);

            try
            {
            for (int i = 0; i < advancedLinks.Count(); i++)
            {
                // The row is selected by advancedLinkId, so items must come from rows already read
                // or created.
                sqlCommand.Parameters.AddWithValue("@AdvancedLink_Id", advancedLinks[i].advancedLinkId);

                // Every other column is overwritten from the item, including FlowController_Id and
                // IndexOrder. A reorder is saved by updating indexOrder on the affected items.
                sqlCommand.Parameters.AddWithValue("@FlowController_Id", advancedLinks[i].flowControllerId);
                sqlCommand.Parameters.AddWithValue("@InputName", advancedLinks[i].mapInput.instance);
                sqlCommand.Parameters.AddWithValue("@InputObjectName", advancedLinks[i].mapInput.objectIdentifier.objectName);
                sqlCommand.Parameters.AddWithValue("@InputObjectValue", advancedLinks[i].mapInput.objectIdentifier.objectValue);
                sqlCommand.Parameters.AddWithValue("@InputPropertyName", advancedLinks[i].mapInput.propertyIdentifier.objectName);
                sqlCommand.Parameters.AddWithValue("@InputPropertyValue", advancedLinks[i].mapInput.propertyIdentifier.objectValue);
                sqlCommand.Parameters.AddWithValue("@OutputName", advancedLinks[i].mapOutput.instance);
                // Uses the same long casts as CreateBulkAdvancedLink, so created and updated rows
                // hold the packed values in the same form.
                sqlCommand.Parameters.AddWithValue("@OutputDeviceIdentifier", (long)advancedLinks[i].mapOutput.deviceIndentifier);
                sqlCommand.Parameters.AddWithValue("@OutputTrocValue", (long)advancedLinks[i].mapOutput.trocValue);
                sqlCommand.Parameters.AddWithValue("@OutputObjectName", advancedLinks[i].mapOutput.objectIdentifier.objectName);
                sqlCommand.Parameters.AddWithValue("@OutputObjectValue", advancedLinks[i].mapOutput.objectIdentifier.objectValue);
                sqlCommand.Parameters.AddWithValue("@OutputPropertyName", advancedLinks[i].mapOutput.propertyIdentifier.objectName);
                sqlCommand.Parameters.AddWithValue("@OutputPropertyValue", advancedLinks[i].mapOutput.propertyIdentifier.objectValue);
                sqlCommand.Parameters.AddWithValue("@IndexOrder", advancedLinks[i].indexOrder);

                // The affected-row count is ignored, so missing rows are not reported.
                sqlCommand.ExecuteNonQuery();
            }

            }
            catch
            {
                // The policy helper decides whether updates made before the failure persist, and
                // the exception is then rethrown.
                this.ReleaseFailedWriteAccordingToPolicy(sqlCommand);
                throw;
            }

            this.CloseTransactionAndConnectionAccordingToPolicy(sqlCommand);
        }

        /// <summary>
        /// Deletes AdvancedLink rows one id per execution; ids with no row and repeated ids pass
        /// silently.
        /// </summary>
        public void DeleteBulkAdvancedLink(List<int> advancedLinkIds)
        {
            Console.WriteLine("DeleteBulkAdvancedLink, policy = {0}", this.TransactionPolicy.ToString());
            string command = "DELETE FROM AdvancedLink WHERE AdvancedLink_Id=@AdvancedLink_Id";

            System.Data.SQLite.SQLiteCommand sqlCommand = this.SetupConnectionAndGetCommandBasedOnTransactionPolicy(command);

            try
            {
            for (int i = 0; i < advancedLinkIds.Count(); i++)
            {
                // Binds the id for the current iteration before the delete runs.
                sqlCommand.Parameters.AddWithValue("@AdvancedLink_Id", advancedLinkIds[i]);

                sqlCommand.ExecuteNonQuery();
            }

            }
            catch
            {
                // Rows deleted before the failure are kept or discarded by the policy helper, and
                // the exception propagates.
                this.ReleaseFailedWriteAccordingToPolicy(sqlCommand);
                throw;
            }

            this.CloseTransactionAndConnectionAccordingToPolicy(sqlCommand);
        }

        /// <summary>
        /// Removes every AdvancedLink row of one flow controller in a single statement, outside the
        /// bulk policy helpers.
        /// </summary>
        public void DeleteAdvancedLinksInFlowController(int flowControllerId)
        {
            List<System.Data.SQLite.SQLiteParameter> parameters = new List<System.Data.SQLite.SQLiteParameter>();
            string command = "DELETE FROM AdvancedLink WHERE FlowController_Id=@FlowController_Id";

            System.Data.SQLite.SQLiteParameter sqlFlowControllerId = new System.Data.SQLite.SQLiteParameter("@FlowController_Id");
            sqlFlowControllerId.Value = flowControllerId;

            parameters.Add(sqlFlowControllerId);

            this.CommandParametrized(command, parameters);
        }
        #endregion AdvancedLink related

        #region Supervision related

        /// <summary>
        /// Lists a controller's Supervision rows. There is no ORDER BY, so the query does not fix
        /// the row order.
        /// </summary>
        public DataTable GetSupervisionList(int flowControllerId)
        {
            string command = "SELECT * FROM Supervision WHERE FlowController_Id = " + flowControllerId;
            DataTable dt = this.CommandDataTable(command);

            return dt;
        }

        /// <summary>
        /// Inserts one Supervision row per ModuleValueSupervision on a single command. The trigger
        /// and release fields come from each item's eventTriggerRelease object.
        /// </summary>
        public void CreateBulkSupervision(List<ModuleValueSupervision> supervisions)
        {
            string command = @"INSERT INTO Supervision(FlowController_Id, ModuleName, ModuleValue, TriggerEventName, TriggerEventNameIds, TriggerEventNameModule, TriggerSelectedPosition, ReleaseEventName, ReleaseEventNameIds, ReleaseEventNameModule, ReleaseSelectedPosition) 
                                VALUES(@FlowController_Id, @ModuleName, @ModuleValue, @TriggerEventName, @TriggerEventNameIds, @TriggerEventNameModule, @TriggerSelectedPosition, @ReleaseEventName, @ReleaseEventNameIds, @ReleaseEventNameModule, @ReleaseSelectedPosition)";

            System.Data.SQLite.SQLiteCommand sqlCommand = this.SetupConnectionAndGetCommandBasedOnTransactionPolicy(command);

            try
            {
            for (int i = 0; i < supervisions.Count(); i++)
            {
                sqlCommand.Parameters.AddWithValue("@FlowController_Id", supervisions[i].flowControllerId);
                // modeName is bound as it is, without the null-to-empty substitution used for the
                // other text columns.
                sqlCommand.Parameters.AddWithValue("@ModuleName", supervisions[i].modeName);
                // A null value is stored as an empty string. For example, value null becomes
                // ModuleValue "".
                sqlCommand.Parameters.AddWithValue("@ModuleValue", supervisions[i].value == null ? "" : supervisions[i].value);
                // A null eventTriggerRelease throws here inside the try, which leads to the
                // release-and-rethrow path.
                sqlCommand.Parameters.AddWithValue("@TriggerEventName", supervisions[i].eventTriggerRelease.triggerEventName == null ? "" : supervisions[i].eventTriggerRelease.triggerEventName);
                sqlCommand.Parameters.AddWithValue("@TriggerEventNameIds", supervisions[i].eventTriggerRelease.triggerEventNameIds == null ? "" : supervisions[i].eventTriggerRelease.triggerEventNameIds);
                sqlCommand.Parameters.AddWithValue("@TriggerEventNameModule", supervisions[i].eventTriggerRelease.triggerEventNameModule == null ? "" : supervisions[i].eventTriggerRelease.triggerEventNameModule);
                // The selected positions of the trigger and the release get the same null-to-empty
                // rule as the names.
                sqlCommand.Parameters.AddWithValue("@TriggerSelectedPosition", supervisions[i].eventTriggerRelease.triggerSelectedPosition == null ? "" : supervisions[i].eventTriggerRelease.triggerSelectedPosition);
                // The release fields mirror the four trigger fields column for column.
                sqlCommand.Parameters.AddWithValue("@ReleaseEventName", supervisions[i].eventTriggerRelease.releaseEventName == null ? "" : supervisions[i].eventTriggerRelease.releaseEventName);
                sqlCommand.Parameters.AddWithValue("@ReleaseEventNameIds", supervisions[i].eventTriggerRelease.releaseEventNameIds == null ? "" : supervisions[i].eventTriggerRelease.releaseEventNameIds);
                sqlCommand.Parameters.AddWithValue("@ReleaseEventNameModule", supervisions[i].eventTriggerRelease.releaseEventNameModule == null ? "" : supervisions[i].eventTriggerRelease.releaseEventNameModule);
                sqlCommand.Parameters.AddWithValue("@ReleaseSelectedPosition", supervisions[i].eventTriggerRelease.releaseSelectedPosition == null ? "" : supervisions[i].eventTriggerRelease.releaseSelectedPosition);

                // Runs the insert for the current supervision; rows for earlier elements were
                // already executed under the same command.
                sqlCommand.ExecuteNonQuery();
            }

            }
            catch
            {
                // Whether supervisions inserted before the failing element stay in the table is
                // decided by the policy helper; the exception is rethrown after it.
                this.ReleaseFailedWriteAccordingToPolicy(sqlCommand);
                throw;
            }

            // Only a run in which every element was inserted reaches this close.
            this.CloseTransactionAndConnectionAccordingToPolicy(sqlCommand);
        }

        #endregion Supervision related
    }
}
