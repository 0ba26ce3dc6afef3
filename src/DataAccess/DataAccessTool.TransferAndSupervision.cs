/*
 * Data-access helpers that pass calls to dbProject and turn the DataTable rows it returns into
 * AProject and Device_Object objects. The helpers cover scenario output instances, advanced links,
 * transfers, system management, supervision and thermo equipment. Every public method catches any
 * exception and reports it through App.managedError.Erreur at low priority instead of rethrowing.
 * After a failure, a method returns whatever it had built so far: a default or partly filled
 * object, the list up to the failing row, or -1 for single inserts. Most bulk methods skip
 * dbProject when given an empty list. The Duplicate methods point the given items at another flow
 * controller and then call the matching Create method.
 */
namespace Product_Configuration_Tool.DataAccess
{
    /// <summary>
    /// Contains method used to access, insert, delete and update from DB
    /// </summary>
    public partial class DataAccessTool
    {      
        #region OUTPUT - INSTANCE

        #region SELECTS

        /// <summary>
        /// Builds a single ScenarioOutput for one output number and instance number of a scenario.
        /// Each row read overwrites the same object, so the last row returned wins. With no rows,
        /// the caller still gets a ScenarioOutput with a fresh Output, but the output's instance is
        /// only assigned inside the loop.
        /// </summary>
        public static AProject.ScenarioOutput GetScenarioOutputInstance(int scenarioId, string outputNumber, string numInstance)
        {
            // The object and its Output are created before the query, so a missing row or a caught
            // exception still returns a non-null result with an Output the caller can read.
            AProject.ScenarioOutput scenarioOutput = new AProject.ScenarioOutput();
            scenarioOutput.output = new AProject.Output();
            try
            {
                foreach (System.Data.DataRow row in dbProject.GetScenarioOutputInstance(scenarioId, outputNumber, numInstance).Rows)
                {
                    // Convert.ToInt32(object) converts the numeric column directly. A DBNull here
                    // throws, and the catch below then returns the object as filled by earlier
                    // rows.
                    int scenarioOutputInstanceId = System.Convert.ToInt32(row["ScenarioOutputInstance_Id"]);
                    string existingOutputName = row["OutputName"].ToString();
                    string choiceOfModeOfUse = row["OutputModeOfUse"].ToString();
                    // Here the column is first turned into a string. A DBNull becomes "" and
                    // Convert.ToInt32("") throws a FormatException, which ends the loop in the
                    // catch below.
                    int indexPeripheral = System.Convert.ToInt32(row["IndexPeripheral"].ToString());

                    string name = row["Name"].ToString();
                    // Convert.ToBoolean(string) accepts only "True" or "False", in any case, which
                    // is what a boolean column gives from ToString. A value such as "1" or ""
                    // throws a FormatException.
                    bool isOccupied = System.Convert.ToBoolean(row["IsOccupied"].ToString());
                    
                    // The per-press flags are read here next to the overall isOccupied flag so
                    // that a single row fills the whole Instance.
                    bool isOccupiedShort = System.Convert.ToBoolean(row["IsOccupiedShort"].ToString());
                    bool isOccupiedLong = System.Convert.ToBoolean(row["IsOccupiedLong"].ToString());
                    bool isOccupiedRelease = System.Convert.ToBoolean(row["IsOccupiedRelease"].ToString());
                    bool isOccupiedToggle1 = System.Convert.ToBoolean(row["IsToggle1"].ToString());
                    bool isOccupiedToggle2 = System.Convert.ToBoolean(row["IsToggle2"].ToString());

                    // All row values are read into locals before any field is set. A conversion
                    // failure in row k therefore leaves the object exactly as row k-1 set it, not
                    // half overwritten.
                    scenarioOutput.output.outputId = scenarioOutputInstanceId;
                    scenarioOutput.scenarioId = scenarioId;
                    scenarioOutput.output.name = existingOutputName;
                    // The number comes from the argument, not from the row, so it always matches
                    // what the caller asked for.
                    scenarioOutput.output.number = outputNumber;
                    scenarioOutput.output.choiceOfModeOfUse = choiceOfModeOfUse;
                    scenarioOutput.output.indexPeripheral = indexPeripheral;

                    // A new Instance is made for each row, so no flag from an earlier row survives
                    // into the final instance.
                    scenarioOutput.output.instance = new AProject.Instance();
                    scenarioOutput.output.instance.name = name;
                    scenarioOutput.output.instance.isOccupied = isOccupied;
                    // numInstance is likewise taken from the argument rather than the row.
                    scenarioOutput.output.instance.numInstance = numInstance;

                    scenarioOutput.output.instance.isOccupiedShort = isOccupiedShort;
                    scenarioOutput.output.instance.isOccupiedLong = isOccupiedLong;
                    scenarioOutput.output.instance.isOccupiedRelease = isOccupiedRelease;
                    scenarioOutput.output.instance.isOccupiedToggle1 = isOccupiedToggle1;
                    scenarioOutput.output.instance.isOccupiedToggle2 = isOccupiedToggle2;
                }
            }
            catch (System.Exception e)
            {
                // After logging, control falls through to the return, and the caller receives the
                // object in whatever state the loop reached.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            
            return scenarioOutput;
        }
        
        /// <summary>
        /// Lists every output instance of a scenario as separate ScenarioOutput objects, one per
        /// row and in the row order returned by dbProject. Unlike the single-item read, the output
        /// number and instance number come from each row.
        /// </summary>
        public static System.Collections.Generic.List<AProject.ScenarioOutput> GetScenarioOutputInstances(int scenarioId)
        {
            System.Collections.Generic.List<AProject.ScenarioOutput> scenarioOutputs = new System.Collections.Generic.List<AProject.ScenarioOutput>();
            try
            {
                foreach (System.Data.DataRow row in dbProject.GetScenarioOutputInstanceList(scenarioId).Rows)
                {
                    int scenarioOutputInstanceId = System.Convert.ToInt32(row["ScenarioOutputInstance_Id"]);
                    string existingOutputName = row["OutputName"].ToString();
                    string existingOutputNumber = row["OutputNumber"].ToString();
                    string choiceOfModeOfUse = row["OutputModeOfUse"].ToString();
                    // A DBNull IndexPeripheral becomes "" and throws a FormatException. Rows
                    // before it are kept and the rest are dropped.
                    int indexPeripheral = System.Convert.ToInt32(row["IndexPeripheral"].ToString());

                    string name = row["Name"].ToString();
                    bool isOccupied = System.Convert.ToBoolean(row["IsOccupied"].ToString());
                    string numInstance = row["NumInstance"].ToString();

                    bool isOccupiedShort = System.Convert.ToBoolean(row["IsOccupiedShort"].ToString());
                    bool isOccupiedLong = System.Convert.ToBoolean(row["IsOccupiedLong"].ToString());
                    bool isOccupiedRelease = System.Convert.ToBoolean(row["IsOccupiedRelease"].ToString());
                    bool isOccupiedToggle1 = System.Convert.ToBoolean(row["IsToggle1"].ToString());
                    bool isOccupiedToggle2 = System.Convert.ToBoolean(row["IsToggle2"].ToString());

                    // Fresh ScenarioOutput, Output and Instance objects are made for each row, so
                    // list entries never share nested objects.
                    AProject.ScenarioOutput scenarioOutput = new AProject.ScenarioOutput();
                    scenarioOutput.output = new AProject.Output();
                    scenarioOutput.output.instance = new AProject.Instance();

                    scenarioOutput.output.outputId = scenarioOutputInstanceId;
                    scenarioOutput.scenarioId = scenarioId;
                    scenarioOutput.output.name = existingOutputName;
                    scenarioOutput.output.number = existingOutputNumber;
                    scenarioOutput.output.choiceOfModeOfUse = choiceOfModeOfUse;
                    scenarioOutput.output.indexPeripheral = indexPeripheral;
                    scenarioOutput.output.instance.name = name;
                    scenarioOutput.output.instance.isOccupied = isOccupied;
                    scenarioOutput.output.instance.numInstance = numInstance;

                    scenarioOutput.output.instance.isOccupiedShort = isOccupiedShort;
                    scenarioOutput.output.instance.isOccupiedLong = isOccupiedLong;
                    scenarioOutput.output.instance.isOccupiedRelease = isOccupiedRelease;
                    scenarioOutput.output.instance.isOccupiedToggle1 = isOccupiedToggle1;
                    scenarioOutput.output.instance.isOccupiedToggle2 = isOccupiedToggle2;

                    // A row is added only after every conversion has succeeded, so a failing row
                    // never appears half filled in the list.
                    scenarioOutputs.Add(scenarioOutput);
                }
            }
            catch (System.Exception e)
            {
                // On an exception the list still holds every row converted before the failing one.
                // Callers cannot tell a partial list from a complete one.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }

            return scenarioOutputs;
        }
                
        #endregion



        #region UPDATES

        /// <summary>
        /// Writes every column of one scenario output instance in a single call. The caller must
        /// supply all values, including those that are unchanged, since each is passed on as given.
        /// </summary>
        public static void UpdateScenarioOutputInstance(int scenarioOutputInstanceId, string outputName, string outputNumber, string outputModeOfUse, int indexPeripheral, int scenarioId, string name, bool isOccupied, string numInstance, bool isOccupiedShort, bool isOccupiedLong, bool isOccupiedRelease, bool isToggle1, bool isToggle2)
        {
            try
            {
                dbProject.UpdateScenarioOutputInstance(scenarioOutputInstanceId, outputName, outputNumber, outputModeOfUse, indexPeripheral, scenarioId, name, isOccupied, numInstance, isOccupiedShort, isOccupiedLong, isOccupiedRelease, isToggle1, isToggle2);
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Passes the whole list to dbProject in a single call.
        /// </summary>
        public static void UpdateBulkScenarioOutputInstance(System.Collections.Generic.List<AProject.ScenarioOutput> scenarioOutputInstances)
        {
            try
            {
                // An empty list does nothing. A null list throws a NullReferenceException on
                // Count, which is logged by the catch.
                if (scenarioOutputInstances.Count > 0)
                {
                    dbProject.UpdateBulkScenarioOutputInstance(scenarioOutputInstances);
                }
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }
        
        #endregion



        #region DELETES

        /// <summary>
        /// Removes one output instance by its ScenarioOutputInstance id.
        /// </summary>
        public static void DeleteScenarioOutputInstance(int scenarioOutputInstanceId)
        {
            try
            {
                dbProject.DeleteScenarioOutputInstance(scenarioOutputInstanceId);
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Id-based bulk delete. The overload below takes the ScenarioOutput objects themselves and
        /// leaves it to dbProject to pick what it needs from them.
        /// </summary>
        public static void DeleteBulkScenarioOutputInstance(System.Collections.Generic.List<int> scenarioOutputInstanceIds)
        {
            try
            {
                // The empty-list guard keeps dbProject from being called with nothing to delete.
                if (scenarioOutputInstanceIds.Count > 0)
                {
                    dbProject.DeleteBulkScenarioOutputInstance(scenarioOutputInstanceIds);
                }
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Object-based overload of the bulk delete. It has the same empty-list guard, and a null
        /// list is logged.
        /// </summary>
        public static void DeleteBulkScenarioOutputInstance(System.Collections.Generic.List<AProject.ScenarioOutput> scenarioOutputInstances)
        {
            try
            {
                if (scenarioOutputInstances.Count > 0)
                {
                    dbProject.DeleteBulkScenarioOutputInstance(scenarioOutputInstances);
                }
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// The single id is passed unchanged to
        /// dbProject.DeleteScenarioOutputInstancesFromScenario. The bulk version below takes a list
        /// of scenario ids.
        /// </summary>
        public static void DeleteScenarioOutputInstancesFromScenario(int scenarioOutputInstanceId)
        {
            try
            {
                dbProject.DeleteScenarioOutputInstancesFromScenario(scenarioOutputInstanceId);
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Deletes output instances for several scenarios in a single dbProject call. It is skipped
        /// when the id list is empty.
        /// </summary>
        public static void DeleteBulkScenarioOutputInstancesFromScenario(System.Collections.Generic.List<int> scenarioIds)
        {
            try
            {
                if (scenarioIds.Count > 0)
                {
                    dbProject.DeleteBulkScenarioOutputInstancesFromScenario(scenarioIds);
                }
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }
        #endregion

        #endregion

        #region ADVANCED LINK

        #region INSERTS

        /// <summary>
        /// Inserts the advanced links in a single dbProject call. The flowControllerId on each
        /// MAP_DATA_LINE decides which flow controller a link lands on.
        /// </summary>
        public static void CreateBulkAdvancedLink(System.Collections.Generic.List<Device_Object.MAP_DATA_LINE> advancedLinks)
        {
            try
            {
                // An empty list makes no call, which also makes DuplicateBulkAdvancedLink with
                // nothing to copy a no-op.
                if (advancedLinks.Count > 0)
                {
                    dbProject.CreateBulkAdvancedLink(advancedLinks);
                }
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        #endregion



        #region SELECTS

        /// <summary>
        /// Reads a flow controller's advanced links, one MAP_DATA_LINE per row. The columns are
        /// stored as text and converted to unsigned integers here, and flowControllerId is set from
        /// the argument.
        /// </summary>
        public static System.Collections.Generic.List<Device_Object.MAP_DATA_LINE> GetAdvancedLinks(int flowControllerId)
        {
            System.Collections.Generic.List<Device_Object.MAP_DATA_LINE> advancedLinks = new System.Collections.Generic.List<Device_Object.MAP_DATA_LINE>();
            try
            {
                // Each row describes one link, from an input object/property reference to an
                // output object/property reference on a device.
                foreach (System.Data.DataRow row in dbProject.GetAdvancedLinkList(flowControllerId).Rows)
                {
                    int advancedLinkId = System.Convert.ToInt32(row["AdvancedLink_Id"]);
                    string inputName = row["InputName"].ToString();
                    string inputObjectName = row["InputObjectName"].ToString();
                    string inputObjectValue = row["InputObjectValue"].ToString();
                    string inputPropertyName = row["InputPropertyName"].ToString();
                    string inputPropertyValue = row["InputPropertyValue"].ToString();

                    string outputName = row["OutputName"].ToString();
                    string outputDeviceIdentifier = row["OutputDeviceIdentifier"].ToString();
                    string outputTrocValue = row["OutputTrocValue"].ToString();
                    string outputObjectName = row["OutputObjectName"].ToString();
                    string outputObjectValue = row["OutputObjectValue"].ToString();
                    string outputPropertyName = row["OutputPropertyName"].ToString();
                    string outputPropertyValue = row["OutputPropertyValue"].ToString();
                    
                    // The advancedLinkId from the row is kept so that later UpdateBulkAdvancedLink
                    // and DeleteBulkAdvancedLink calls can address the same row.
                    Device_Object.MAP_DATA_LINE mapDataline = new Device_Object.MAP_DATA_LINE();
                    mapDataline.advancedLinkId = advancedLinkId;
                    mapDataline.flowControllerId = flowControllerId;
                    
                    mapDataline.mapInput = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();
                    // Convert.ToUInt32 parses the stored text: "12" becomes 12, while "-1" throws
                    // an OverflowException and "" throws a FormatException. Either exception ends
                    // the loop, and the links read so far are returned.
                    mapDataline.mapInput.instance = System.Convert.ToUInt32(inputName);
                    mapDataline.mapInput.objectIdentifier = new Device_Object.MyObject();
                    mapDataline.mapInput.objectIdentifier.objectName = inputObjectName;
                    // Names and numeric values are kept side by side in MyObject: objectName holds
                    // the text from the row, objectValue its parsed number.
                    mapDataline.mapInput.objectIdentifier.objectValue = System.Convert.ToUInt32(inputObjectValue);
                    mapDataline.mapInput.propertyIdentifier = new Device_Object.MyObject();
                    mapDataline.mapInput.propertyIdentifier.objectName = inputPropertyName;
                    mapDataline.mapInput.propertyIdentifier.objectValue = System.Convert.ToUInt32(inputPropertyValue);

                    mapDataline.mapOutput = new Device_Object.OUTPUT_OBJECT_PROPERTY_REFERENCE();
                    // The output side has two fields more than the input side, deviceIndentifier
                    // and trocValue. Both are parsed the same way and fail the same way on
                    // non-numeric text.
                    mapDataline.mapOutput.instance = System.Convert.ToUInt32(outputName);
                    mapDataline.mapOutput.deviceIndentifier = System.Convert.ToUInt32(outputDeviceIdentifier);
                    mapDataline.mapOutput.trocValue = System.Convert.ToUInt32(outputTrocValue);
                    mapDataline.mapOutput.objectIdentifier = new Device_Object.MyObject();
                    mapDataline.mapOutput.objectIdentifier.objectName = outputObjectName;
                    mapDataline.mapOutput.objectIdentifier.objectValue = System.Convert.ToUInt32(outputObjectValue);
                    mapDataline.mapOutput.propertyIdentifier = new Device_Object.MyObject();
                    mapDataline.mapOutput.propertyIdentifier.objectName = outputPropertyName;
                    mapDataline.mapOutput.propertyIdentifier.objectValue = System.Convert.ToUInt32(outputPropertyValue);
                    
                    // A link is added only once all of its parts parsed, so no half-built link
                    // enters the list.
                    advancedLinks.Add(mapDataline);
                }
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            // On failure this is the list up to the failing row, which may be empty.
            return advancedLinks;
        }
        
        #endregion



        #region UPDATES

        /// <summary>
        /// Updates all given links in a single dbProject call, skipping an empty list. Each link's
        /// advancedLinkId identifies the row to change.
        /// </summary>
        public static void UpdateBulkAdvancedLink(System.Collections.Generic.List<Device_Object.MAP_DATA_LINE> advancedLinks)
        {
            try
            {
                if (advancedLinks.Count > 0)
                {
                    dbProject.UpdateBulkAdvancedLink(advancedLinks);
                }
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }
        
        #endregion



        #region DELETES

        /// <summary>
        /// Deletes links by their AdvancedLink ids, in a single call, only when the list is
        /// non-empty.
        /// </summary>
        public static void DeleteBulkAdvancedLink(System.Collections.Generic.List<int> advancedLinkIds)
        {
            try
            {
                if (advancedLinkIds.Count > 0)
                {
                    dbProject.DeleteBulkAdvancedLink(advancedLinkIds);
                }
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }
        
        /// <summary>
        /// Removes a flow controller's links by its id in a single call, with no list to build
        /// first.
        /// </summary>
        public static void DeleteAdvancedLinksInFlowController(int flowControllerId)
        {
            try
            {
                dbProject.DeleteAdvancedLinksInFlowController(flowControllerId);
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        #endregion



        #region CRUD

        /// <summary>
        /// Copies links onto another flow controller. Each item gets the target flowControllerId
        /// and is then inserted through CreateBulkAdvancedLink.
        /// </summary>
        public static void DuplicateBulkAdvancedLink(System.Collections.Generic.List<Device_Object.MAP_DATA_LINE> advancedLinksToDuplicate, int flowControllerId)
        {
            try
            {
                System.Collections.Generic.List<Device_Object.MAP_DATA_LINE> advancedLinksToCreate = new System.Collections.Generic.List<Device_Object.MAP_DATA_LINE>();
                for (int i = 0; i < advancedLinksToDuplicate.Count; i++)
                {
                    Device_Object.MAP_DATA_LINE mapDataline = new Device_Object.MAP_DATA_LINE();
                    // The MAP_DATA_LINE created on the line above is replaced at once by the item
                    // from the source list. It is the source item that receives the new
                    // flowControllerId.
                    mapDataline = advancedLinksToDuplicate[i];
                    mapDataline.flowControllerId = flowControllerId;

                    advancedLinksToCreate.Add(mapDataline);
                }

                // An empty source list reaches CreateBulkAdvancedLink as an empty list and inserts
                // nothing.
                CreateBulkAdvancedLink(advancedLinksToCreate);
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }
        
        #endregion

        #endregion

        #region TRANSFER

        #region INSERTS

        /// <summary>
        /// Inserts one Transfer row holding the five step flags and returns the id given by
        /// dbProject.
        /// </summary>
        public static int CreateTransfer(int flowControllerId , bool isConnectionStatusOk, bool isFileTransferOk, bool isResetOk, bool isScsConfOk, bool isTestOk)
        {
            try
            {
                // The id from dbProject is returned straight away, so the return of -1 below is
                // reached only after an exception.
                return dbProject.CreateTransfer(flowControllerId, isConnectionStatusOk, isFileTransferOk, isResetOk, isScsConfOk, isTestOk);
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            // -1 marks a failed insert. Callers must check for it before using the result as a
            // Transfer id.
            return -1;
        }

        /// <summary>
        /// Object overload. It maps connectionStatus, fileTransfert, reset, scsConf and test onto
        /// the IsConnectionStatusOk, IsFileTransferOk, IsResetOk, IsScsConfOk and IsTestOk
        /// arguments in that order.
        /// </summary>
        public static int CreateTransfer(AProject.Transfert transfert)
        {
            try
            {
                return dbProject.CreateTransfer(transfert.flowControllerId, transfert.connectionStatus, transfert.fileTransfert, transfert.reset, transfert.scsConf, transfert.test);
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            // Same failure value as the overload above: -1 after a logged exception, including
            // when transfert is null.
            return -1;
        }

        #endregion



        #region SELECTS

        /// <summary>
        /// Reads a Transfer by its id. With several rows the last one wins. With no row the caller
        /// gets a default Transfert.
        /// </summary>
        public static AProject.Transfert GetTransfer(int transferId)
        {
            AProject.Transfert transfert = new AProject.Transfert();
            try
            {
                foreach (System.Data.DataRow row in dbProject.GetTransfer(transferId).Rows)
                {
                    // TransferFromRow builds a new object, so the default Transfert created above
                    // is replaced, not merged.
                    transfert = TransferFromRow(row);
                }
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            // A failed TransferFromRow call on a later row leaves the value from the previous row
            // in place.
            return transfert;
        }

        /// <summary>
        /// Reads the flow controller's own Transfer row, found by its FlowController_Id. As in
        /// GetTransfer, only the last row is kept, and a flow controller without a row gets a
        /// default Transfert with transferId left unset.
        /// </summary>
        public static AProject.Transfert GetTransferByFlowControllerId(int flowControllerId)
        {
            // Starts as a default Transfert so the caller never receives null.
            AProject.Transfert transfert = new AProject.Transfert();
            try
            {
                foreach (System.Data.DataRow row in dbProject.GetTransferByFlowControllerId(flowControllerId).Rows)
                {
                    transfert = TransferFromRow(row);
                }
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            return transfert;
        }

        /// <summary>
        /// One Transfer row as a Transfert, with the row's own Transfer_Id.
        /// </summary>
        private static AProject.Transfert TransferFromRow(System.Data.DataRow row)
        {
            // Shared by GetTransfer and GetTransferByFlowControllerId so that both map the columns
            // the same way.
            AProject.Transfert transfert = new AProject.Transfert();
            int flowControllerId = System.Convert.ToInt32(row["FlowController_Id"]);
            // Unlike the scenario readers, the flags are converted straight from the column value.
            // A bit column converts as is, while DBNull throws an InvalidCastException that
            // reaches the caller's catch.
            bool isConnectionStatusOk = System.Convert.ToBoolean(row["IsConnectionStatusOK"]);
            bool isFileTransferOk = System.Convert.ToBoolean(row["IsFileTransferOK"]);
            bool isResetOk = System.Convert.ToBoolean(row["IsResetOK"]);
            bool isScsConfOk = System.Convert.ToBoolean(row["IsScsConfOK"]);
            bool isTestOk = System.Convert.ToBoolean(row["IsTestOK"]);
                    
            transfert.transferId = System.Convert.ToInt32(row["Transfer_Id"]);
            transfert.flowControllerId = flowControllerId;
            transfert.connectionStatus = isConnectionStatusOk;
            transfert.fileTransfert = isFileTransferOk;
            transfert.reset = isResetOk;
            transfert.scsConf = isScsConfOk;
            transfert.test = isTestOk;
            return transfert;
        }
        
        #endregion



        #region UPDATES

        /// <summary>
        /// Overwrites a Transfer row by its id, including its flowControllerId, with all five flags
        /// as given.
        /// </summary>
        public static void UpdateTransfer(int transferId, int flowControllerId, bool isConnectionStatusOk, bool isFileTransferOk, bool isResetOk, bool isScsConfOk, bool isTestOk)
        {
            try
            {
                dbProject.UpdateTransfer(transferId, flowControllerId, isConnectionStatusOk, isFileTransferOk, isResetOk, isScsConfOk, isTestOk);
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }
        
        #endregion



        #region DELETES

        /// <summary>
        /// Removes a flow controller's Transfer rows in a single dbProject call.
        /// </summary>
        public static void DeleteTransfers(int flowControllerId)
        {
            try
            {
                dbProject.DeleteTransfers(flowControllerId);
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }
        
        #endregion



        #region CRUD
        
        /// <summary>
        /// Copies a transfer's flags onto another flow controller by setting flowControllerId and
        /// inserting through CreateTransfer.
        /// </summary>
        public static void DuplicateTransfer(AProject.Transfert transferToDuplicate, int flowControllerId)
        {
            try
            {
                transferToDuplicate.flowControllerId = flowControllerId;
                // The new id from CreateTransfer, or -1, is not passed back. Callers needing the
                // id must call CreateTransfer themselves.
                CreateTransfer(transferToDuplicate);
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }
        
        #endregion

        #endregion



        #region SYSTEM MANAGEMENT

        #region INSERTS

        /// <summary>
        /// Inserts the network and BACnet settings for a flow controller and returns the new id, or
        /// -1 if an exception was logged.
        /// </summary>
        public static int CreateSystemManagement(int flowControllerId, bool isStatic, string ipAddress, string ipMaskAddress, string gateway, string dnsServer, string bacnetInstance, string sntpServer, bool isUsingSntpServer, bool isBacnetOpen)
        {
            try
            {
                // Zero is taken to mean no flow controller was given. For example, with
                // flowControllerId 0 and a room ElementId of 42, the row is saved under 42. If
                // listRoomController or room is null, the NullReferenceException is logged and -1
                // is returned.
                if (flowControllerId == 0)
                {
                    flowControllerId = MainWindow.listRoomController.room.ElementId;
                }
                return dbProject.CreateSystemManagement(flowControllerId, isStatic, ipAddress, ipMaskAddress, gateway, dnsServer, bacnetInstance, sntpServer, isUsingSntpServer, isBacnetOpen);
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            return -1;
        }

        /// <summary>
        /// Object overload with the same zero-id rule. The replacement id is written into
        /// systemManagement.flowControllerId before the insert.
        /// </summary>
        public static int CreateSystemManagement(AProject.SystemManagement systemManagement)
        {
            try
            {
                if (systemManagement.flowControllerId == 0)
                {
                    systemManagement.flowControllerId = MainWindow.listRoomController.room.ElementId;
                }
                // bacnetInstance is an int on the object but is passed as text, so 47 is stored as
                // "47". GetSystemManagementFromFlowController parses it back with Convert.ToInt32.
                return dbProject.CreateSystemManagement(systemManagement.flowControllerId, systemManagement.isStatic, systemManagement.ipAddress, systemManagement.ipMaskAddress, systemManagement.gateway, systemManagement.dnsServer,
                                                                 systemManagement.bacnetInstance.ToString(), systemManagement.sntpServer, systemManagement.isSntp, systemManagement.isBacnetOpen);
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            return -1;
        }
        #endregion



        #region SELECTS

        /// <summary>
        /// Reads a flow controller's system management settings into a single object. With several
        /// rows the last one wins. With none, the caller gets a default SystemManagement whose
        /// flowControllerId is also unset.
        /// </summary>
        public static AProject.SystemManagement GetSystemManagementFromFlowController(int flowControllerId)
        {
            AProject.SystemManagement managementSystem = new AProject.SystemManagement();
            try
            {
                foreach (System.Data.DataRow row in dbProject.GetSystemManagementList(flowControllerId).Rows)
                {
                    int systemManagementId = System.Convert.ToInt32(row["SystemManagement_Id"]);
                    bool isStatic = System.Convert.ToBoolean(row["IsStatic"]);
                    // The address fields are kept as text, exactly as stored.
                    string ipAddress = row["IpAddress"].ToString();

                    string ipMaskAddress = row["IpMaskAddress"].ToString();
                    string gateway = row["Gateway"].ToString();

                    string dnsServer = row["DnsServer"].ToString();
                    string bacnetInstance = row["BacnetInstance"].ToString();
                    string sntpServer = row["SntpServer"].ToString();
                    bool isSntp = System.Convert.ToBoolean(row["IsUsingSntpServer"]);
                    bool isBacnetOpen = System.Convert.ToBoolean(row["IsBacnetOpen"]); 
        
                    // All columns are read first, but bacnetInstance is parsed only during
                    // assignment. If it is "", the FormatException comes after systemManagementId
                    // to dnsServer are already set, and sntpServer, isSntp and isBacnetOpen stay
                    // at their defaults.
                    managementSystem.systemManagementId = systemManagementId;
                    managementSystem.flowControllerId = flowControllerId;
                    managementSystem.isStatic = isStatic;
                    managementSystem.ipAddress = ipAddress;
                    managementSystem.ipMaskAddress = ipMaskAddress;
                    managementSystem.gateway = gateway;
                    managementSystem.dnsServer = dnsServer;
                    // The round trip with the create and update methods depends on this column
                    // holding an integer written as text.
                    managementSystem.bacnetInstance = System.Convert.ToInt32(bacnetInstance);
                    managementSystem.sntpServer = sntpServer;
                    managementSystem.isSntp = isSntp;
                    managementSystem.isBacnetOpen = isBacnetOpen;
                }
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            return managementSystem;
        }
        
        #endregion



        #region UPDATES

        /// <summary>
        /// Writes every field back by systemManagementId. A flowControllerId of 0 is replaced by
        /// the current room's ElementId and stored on the object first.
        /// </summary>
        public static void UpdateSystemManagement(AProject.SystemManagement systemManagement)
        {
            try
            {
                if (systemManagement.flowControllerId == 0)
                {
                    systemManagement.flowControllerId = MainWindow.listRoomController.room.ElementId;
                }
                // bacnetInstance is sent as text, as in CreateSystemManagement, so reads and
                // writes use the same form.
                dbProject.UpdateSystemManagement(systemManagement.systemManagementId, systemManagement.flowControllerId, systemManagement.isStatic, systemManagement.ipAddress, systemManagement.ipMaskAddress, systemManagement.gateway, systemManagement.dnsServer,
                                                    systemManagement.bacnetInstance.ToString(), systemManagement.sntpServer, systemManagement.isSntp, systemManagement.isBacnetOpen);
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Field-by-field overload. bacnetInstance arrives here as text already, so the caller must
        /// pass a string Convert.ToInt32 can parse, or the next read will fail.
        /// </summary>
        public static void UpdateSystemManagement(int systemManagementId, int flowControllerId, bool isStatic, string ipAddress, string ipMaskAddress, string gateway, string dnsServer, string bacnetInstance, string sntpServer, bool isUsingSntpServer, bool isBacnetOpen)
        {
            try
            {
                if (flowControllerId == 0)
                {
                    flowControllerId = MainWindow.listRoomController.room.ElementId;
                }
                dbProject.UpdateSystemManagement(systemManagementId, flowControllerId, isStatic, ipAddress, ipMaskAddress, gateway, dnsServer, bacnetInstance, sntpServer, isUsingSntpServer, isBacnetOpen);
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }


        #endregion



        #region DELETES

        /// <summary>
        /// Removes a flow controller's system management rows in a single call.
        /// </summary>
        public static void DeleteSystemManagements(int flowControllerId)
        {
            try
            {
                dbProject.DeleteSystemManagements(flowControllerId);
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }
        
        #endregion



        #region CRUD

        /// <summary>
        /// Points the settings at the target flow controller, then inserts them. A target id of 0
        /// is replaced inside CreateSystemManagement by the current room's ElementId.
        /// </summary>
        public static void DuplicateSystemManagement(AProject.SystemManagement systemManagementToDuplicate, int flowControllerId)
        {
            try
            {
                systemManagementToDuplicate.flowControllerId = flowControllerId;
                // The new id, or -1, is not returned to the caller.
                CreateSystemManagement(systemManagementToDuplicate);
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }
        #endregion

        #endregion

        #region SUPERVISION

        #region INSERTS

        /// <summary>
        /// Inserts the given supervision entries in a single call. It is skipped when the list is
        /// empty.
        /// </summary>
        public static void CreateBulkSupervision(System.Collections.Generic.List<AProject.ModuleValueSupervision> supervisions)
        {
            try
            {
                if (supervisions.Count > 0)
                {
                    dbProject.CreateBulkSupervision(supervisions);
                }
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        #endregion



        #region SELECTS

        /// <summary>
        /// Reads a flow controller's supervision entries, one per row, turning the stored module
        /// name back into its enum value and the stored event ids and module names back into
        /// references.
        /// </summary>
        public static System.Collections.Generic.List<AProject.ModuleValueSupervision> GetSupervisions(int flowControllerId)
        {
            System.Collections.Generic.List<AProject.ModuleValueSupervision> supervisions = new System.Collections.Generic.List<AProject.ModuleValueSupervision>();
            try
            {
                foreach (System.Data.DataRow row in dbProject.GetSupervisionList(flowControllerId).Rows)
                {
                    int supervisionId = System.Convert.ToInt32(row["Supervision_Id"]);
                    string moduleName = row["ModuleName"].ToString();

                    string moduleValue = row["ModuleValue"].ToString();

                    AProject.ModuleValueSupervision supervision = new AProject.ModuleValueSupervision();
                    supervision.supervisionId = supervisionId;
                    supervision.flowControllerId = flowControllerId;
                    // Enum.Parse is case-sensitive here. A ModuleName that matches no
                    // ModuleSupervision member throws an ArgumentException, which stops the loop
                    // with the earlier entries kept.
                    supervision.modeName = (SupervisionStruct.ModuleSupervision)System.Enum.Parse(typeof(SupervisionStruct.ModuleSupervision), moduleName);

                    // An empty stored value is returned as null, so callers see null rather than
                    // "" for an entry with no value.
                    if (moduleValue != "")
                    {
                        supervision.value = moduleValue;
                    }
                    else
                    {
                        supervision.value = null;
                    }

                    supervision.eventTriggerRelease = new AProject.EventTriggerRelease();

                    // When both the ids and the module name are stored, the reference is rebuilt
                    // through translatorManager and the stored TriggerEventName is discarded. When
                    // either is empty, the stored name is used as is.
                    string triggerNameIds = row["TriggerEventNameIds"].ToString();
                    string triggerNameModule = row["TriggerEventNameModule"].ToString();
                    string triggerReference = row["TriggerEventName"].ToString();
                    if (triggerNameIds != "" && triggerNameModule != "")
                    {
                        // As an out argument, triggerReference takes whatever the translator
                        // assigns, even if that differs from the stored text.
                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(triggerNameIds, triggerNameModule, out triggerReference);
                    }
                    supervision.eventTriggerRelease.triggerEventName = triggerReference;
                    // The ids and module name are kept alongside the reference so that a later
                    // update can write all three back.
                    supervision.eventTriggerRelease.triggerEventNameIds = triggerNameIds;
                    supervision.eventTriggerRelease.triggerEventNameModule = triggerNameModule;
                    // The selected position is carried through as text without parsing.
                    supervision.eventTriggerRelease.triggerSelectedPosition = row["TriggerSelectedPosition"].ToString();

                    string releaseNameIds = row["ReleaseEventNameIds"].ToString();
                    string releaseNameModule = row["ReleaseEventNameModule"].ToString();
                    string releaseReference = row["ReleaseEventName"].ToString();
                    // The release event follows the same rule as the trigger event: it is
                    // translated only when both parts are non-empty.
                    if (releaseNameIds != "" && releaseNameModule != "")
                    {
                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(releaseNameIds, releaseNameModule, out releaseReference);
                    }
                    supervision.eventTriggerRelease.releaseEventName = releaseReference;
                    supervision.eventTriggerRelease.releaseEventNameIds = releaseNameIds;
                    supervision.eventTriggerRelease.releaseEventNameModule = releaseNameModule;
                    // The release position is also kept as text.
                    supervision.eventTriggerRelease.releaseSelectedPosition = row["ReleaseSelectedPosition"].ToString();

                    supervisions.Add(supervision);
                }
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            return supervisions;
        }
        
        #endregion



        #region UPDATES

        /// <summary>
        /// Writes one supervision row by its id, with a flowControllerId of 0 replaced by the
        /// current room's ElementId. moduleName must match a ModuleSupervision member name exactly,
        /// or GetSupervisions will fail on this row.
        /// </summary>
        public static void UpdateSupervision(int supervisionId, int flowControllerId, string moduleName, string moduleValue, string triggerEventName, string triggerEventNameIds, string triggerEventNameModule, string triggerSelectedPosition, string releaseEventName, string releaseEventNameIds, string releaseEventNameModule, string releaseSelectedPosition)
        {
            try
            {
                if (flowControllerId == 0)
                {
                    flowControllerId = MainWindow.listRoomController.room.ElementId;
                }
                dbProject.UpdateSupervision(supervisionId, flowControllerId, moduleName, moduleValue, triggerEventName, triggerEventNameIds, triggerEventNameModule, triggerSelectedPosition, releaseEventName, releaseEventNameIds,  releaseEventNameModule, releaseSelectedPosition);
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Updates all given entries in a single call, skipping an empty list.
        /// </summary>
        public static void UpdateBulkSupervision(System.Collections.Generic.List<AProject.ModuleValueSupervision> supervisions)
        {
            try
            {
                if (supervisions.Count > 0)
                {
                    dbProject.UpdateBulkSupervision(supervisions);
                }
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        #endregion



        #region DELETES

        /// <summary>
        /// Deletes supervision entries by their Supervision ids, only when the list is non-empty.
        /// </summary>
        public static void DeleteBulkSupervision(System.Collections.Generic.List<int> supervisionIds)
        {
            try
            {
                if (supervisionIds.Count > 0)
                {
                    dbProject.DeleteBulkSupervision(supervisionIds);
                }
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Removes all supervision rows tied to one flow controller id.
        /// </summary>
        public static void DeleteSupervisionsInFlowController(int flowControllerId)
        {
            try
            {
                dbProject.DeleteSupervisionsInFlowController(flowControllerId);
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }
        #endregion
        
        #region CRUD
        /// <summary>
        /// Copies supervision entries onto another flow controller. Each item gets the target
        /// flowControllerId, then all are inserted through CreateBulkSupervision.
        /// </summary>
        public static void DuplicateBulkSupervision(System.Collections.Generic.List<AProject.ModuleValueSupervision> supervisionsToDuplicate, int flowControllerId)
        {
            try
            {
                System.Collections.Generic.List<AProject.ModuleValueSupervision> supervisionsToCreate = new System.Collections.Generic.List<AProject.ModuleValueSupervision>();
                for (int i = 0; i < supervisionsToDuplicate.Count; i++)
                {
                    AProject.ModuleValueSupervision supervision = new AProject.ModuleValueSupervision();
                    // The freshly created ModuleValueSupervision is replaced by the source item,
                    // so it is the source item that receives the new flowControllerId.
                    supervision = supervisionsToDuplicate[i];
                    supervision.flowControllerId = flowControllerId;
                    
                    supervisionsToCreate.Add(supervision);
                   
                }
                
                // An empty source list results in no insert, because CreateBulkSupervision checks
                // the count.
                CreateBulkSupervision(supervisionsToCreate);
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            
        }
        #endregion

        #endregion



        #region THERMO EQUIPMENT


        #region INSERTS

        /// <summary>
        /// Inserts a thermo under peripheralId with its child settings, then reads it back so the
        /// caller gets the stored state with the database-assigned idThermo and refreshed setting
        /// lists. On failure the result is a new, unfilled Thermo.
        /// </summary>
        public static AProject.Thermo CreateThermo(AProject.Thermo thermo, int peripheralId)
        {
            AProject.Thermo thermoR = new AProject.Thermo();
            try
            {
                // Each type reference is split by translatorManager into an ids/module pair. The
                // pair is stored next to the reference so the reference can be rebuilt on reading.
                string nameIdsPlant = "";
                string nameModulePLant = "";
                MainWindow.translatorManager.ConvertionReferenceToTraductionStructureVariable(thermo.plantType, out nameIdsPlant, out nameModulePLant);

                string nameIdsHeating = "";
                string nameModuleHeating = "";
                MainWindow.translatorManager.ConvertionReferenceToTraductionStructureVariable(thermo.heatingType, out nameIdsHeating, out nameModuleHeating);

                string nameIdsCooling = "";
                string nameModuleCooling = "";
                MainWindow.translatorManager.ConvertionReferenceToTraductionStructureVariable(thermo.coolingType, out nameIdsCooling, out nameModuleCooling);

                // The insert returns the new Thermo_Id, which keys every child insert and the
                // read-back below.
                int thermoId = dbProject.CreateThermo(peripheralId, thermo.plantType, thermo.heatingType, thermo.coolingType, thermo.z, nameIdsPlant, nameModulePLant, nameIdsHeating, nameModuleHeating, nameIdsCooling, nameModuleCooling, thermo.slaveNumber);
                // Each child list is inserted only when present. Actuator and pump settings go
                // through the same dbProject method, one call per list.
                if (thermo.listActuatorSetting != null)
                {
                    dbProject.CreateBulkActuatorOrPumpsSetting(thermoId, thermo.listActuatorSetting);
                }
                if (thermo.listPumpSetting != null)
                {
                    dbProject.CreateBulkActuatorOrPumpsSetting(thermoId, thermo.listPumpSetting);
                }
                // The steps are separate calls. An exception after the thermo insert leaves the
                // rows already written in place, while the method returns the empty thermoR.
                if (thermo.settingThermo != null)
                {
                    dbProject.CreateBulkThermoSetting(thermoId, thermo.settingThermo);
                }
                if(thermo.settingThermoSlave!= null)
                {
                    dbProject.CreateBulkThermoSlaveSetting(thermoId, thermo.settingThermoSlave);
                }
               
                // The read-back is keyed by thermoId. If it returns no row, thermoR stays a new
                // Thermo even though the inserts succeeded.
                foreach (System.Data.DataRow row in dbProject.GetTermo(thermoId).Rows)
                {
                    int idThermo = System.Convert.ToInt32(row["Thermo_Id"].ToString());
                    int idPeripheral = System.Convert.ToInt32(row["Element_Id"].ToString());
                    string plantType = row["PlantType"].ToString();
                    string heatingType = row["HeatingType"].ToString();
                    string coolingType = row["CoolingType"].ToString();
                    int zone = System.Convert.ToInt32(row["Zone"].ToString());


                    thermoR.idThermo = idThermo;
                    thermoR.idPeripheral = idPeripheral;
                    nameIdsPlant = row["NameIdsPlantType"].ToString();
                    nameModulePLant = row["NameModulePlantType"].ToString();

                    // The returned types come only from the ids/module pairs. When either part is
                    // empty, the field keeps its value from new Thermo(), not the PlantType text
                    // read above.
                    if (nameIdsPlant != "" && nameModulePLant != "")
                    {
                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(nameIdsPlant, nameModulePLant, out thermoR.plantType);
                    }

                    nameIdsHeating = row["NameIdsHeatingType"].ToString();
                    nameModuleHeating = row["NameModuleHeatingType"].ToString();
                    if (nameIdsHeating != "" && nameModuleHeating != "")
                    {
                        // Heating is rebuilt under the same both-parts-present rule as plant.
                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(nameIdsHeating, nameModuleHeating, out thermoR.heatingType);
                    }

                    nameIdsCooling = row["NameIdsCoolingType"].ToString();
                    nameModuleCooling = row["NameModuleCoolingType"].ToString();
                    if (nameIdsCooling != "" && nameModuleCooling != "")
                    {
                        // Cooling follows the same rule.
                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(nameIdsCooling, nameModuleCooling, out thermoR.coolingType);
                    }
                    thermoR.z = zone;

                    // The lists are fetched again by thermoId, so they reflect what the database
                    // holds after the inserts rather than the lists passed in.
                    thermoR.listActuatorSetting = GetListActuatorSetting(thermoId);
                    thermoR.listPumpSetting = GetListPumpSetting(thermoId);
                    thermoR.settingThermo = GetListSettingThermo(thermoId);
                    thermoR.settingThermoSlave = GetListSettingThermoSlave(thermoId);
                }
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            // Returns the rebuilt thermo, or a new Thermo if anything above threw.
            return thermoR;
        }

        /// <summary>
        /// Inserts settings for an existing thermo and returns the settings GetListSettingThermo
        /// then reads for that thermoId, not the list passed in. Unlike the other bulk methods, it
        /// calls dbProject even for an empty list.
        /// </summary>
        public static System.Collections.Generic.List<AProject.ThermoSetting> CreateBulkThermoSetting(int thermoId, System.Collections.Generic.List<AProject.ThermoSetting> listSettingThermo)
        {
            System.Collections.Generic.List<AProject.ThermoSetting> listSettingThermoR = new System.Collections.Generic.List<AProject.ThermoSetting>();
            try
            {
                dbProject.CreateBulkThermoSetting(thermoId, listSettingThermo);
                listSettingThermoR = GetListSettingThermo(thermoId);
            }
            catch (System.Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }

            // Empty after a logged exception, whether the insert or the read-back failed.
            return listSettingThermoR;
        }

        #endregion

        #endregion

    }
}
