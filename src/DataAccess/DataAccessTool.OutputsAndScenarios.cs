/*
 * Moves output instances, scenarios and the three kinds of scenario children (selected input
 * instances, scenes and scenario outputs) between the AProject model objects and the database
 * layer held in dbProject. Read methods turn each DataRow into a model object. Some of them
 * replace stored text through MainWindow.translatorManager when both of that field's reference
 * names are present. Write methods either flatten an object into dbProject arguments or hand a
 * whole list over in one bulk call, and most bulk methods skip the call when the list is empty.
 * Every method catches any exception and reports it at low priority through App.managedError, then
 * returns -1, the list built so far, or nothing, so no exception reaches the caller. Deleting a
 * scenario removes its child rows before the scenario row, and duplication inserts scenario rows
 * first, then reads them back to learn their new ids before inserting the children.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace Product_Configuration_Tool.DataAccess
{
    /* Outil utilise pour acceder a la couche d'acces aux donnees par la couche metier */
    public partial class DataAccessTool
    {
        //METHODES--------------------------------------------------------------------------------------------
        //Methodes en liaison avec les OutputInstance

        //Methode concernant la création d'un outputInstance en bdd
        public static int CreateOutputInstance(AProject.Output outputInstance)
        {
            // The Output and its nested instance are flattened into the separate arguments that
            // dbProject.CreateOutputInstance takes, and the int it returns is passed back
            // unchanged. A null outputInstance or a null instance throws NullReferenceException,
            // which the catch below handles.
            try
            {
                return dbProject.CreateOutputInstance(outputInstance.name, outputInstance.number, outputInstance.choiceOfModeOfUse, outputInstance.indexPeripheral,
                                                      outputInstance.instance.name, outputInstance.instance.isOccupied, outputInstance.instance.numInstance,
                                                      outputInstance.instance.isOccupiedShort, outputInstance.instance.isOccupiedLong, outputInstance.instance.isOccupiedRelease,
                                                      outputInstance.instance.isOccupiedToggle1, outputInstance.instance.isOccupiedToggle2);
            }
            catch (Exception e)
            {
                // Every failure lands here, whether from a null argument or from the database, and
                // the method then falls through to the -1 return, so callers test the value
                // instead of catching.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            // Only this path produces -1, so a caller that stores the result as a row id must
            // check for it before using it as a key.
            return -1;
        }

        //Methode permettant de sauvegarder les OutputInstance en bdd
        public static void CreateBulkOutputInstance(List<AProject.Output> outputInstances)
        {
            try
            {
                // The Count check avoids a database round trip for an empty list. A null list
                // throws NullReferenceException at this line, and the catch reports it, so nothing
                // is written.
                if (outputInstances.Count > 0)
                {
                    dbProject.CreateBulkOutputInstance(outputInstances);
                }
            }
            catch (Exception e)
            {
                // The same low-priority report is used for every kind of failure in this class, so
                // the logged exception is the only way to tell failures apart.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode recuperation de la liste des OutputInstances d'un peripherique donne
        public static List<AProject.Output> GetOutputInstances(int peripheralId)
        {
            // The list is created before the try, so the method never returns null, even when the
            // first read fails.
            List<AProject.Output> returnedOutputList = new List<AProject.Output>();

            try
            {
                // One query returns all output instance rows for the peripheral. Each row becomes
                // one Output with a nested Instance, so when nothing fails the list length equals
                // the row count.
                foreach (DataRow dr in dbProject.GetOutputInstanceList(peripheralId).Rows)
                {
                    // Convert.ToInt32 on a DBNull value throws InvalidCastException, which ends
                    // the loop; the rows already converted stay in the returned list.
                    int id = Convert.ToInt32(dr["OutputInstance_Id"]);
                    // ToString on a DBNull column gives an empty string, so a missing text column
                    // becomes "" rather than null.
                    string name = dr["OutputName"].ToString();
                    string number = dr["OutputNumber"].ToString();
                    string modeOfUse = dr["OutputModeOfUse"].ToString();

                    string nameInstance = dr["Name"].ToString();
                    // Convert.ToBoolean on a string accepts only "True" or "False", in any case
                    // and with surrounding spaces allowed. A stored value such as "1" or an empty
                    // string throws FormatException and stops the loop at that row; the same rule
                    // holds for the five flags below.
                    bool isOccupied = Convert.ToBoolean(dr["IsOccupied"].ToString());
                    string numInstance = dr["NumInstance"].ToString();
                    bool isOccupiedShort = Convert.ToBoolean(dr["IsOccupiedShort"].ToString());
                    bool isOccupiedLong = Convert.ToBoolean(dr["IsOccupiedLong"].ToString());
                    bool isOccupiedRelease = Convert.ToBoolean(dr["IsOccupiedRelease"].ToString());
                    bool isOccupiedToggle1 = Convert.ToBoolean(dr["IsToggle1"].ToString());
                    bool isOccupiedToggle2 = Convert.ToBoolean(dr["IsToggle2"].ToString());

                    // indexPeripheral comes from the argument, not from the row, so every Output
                    // in the list carries the peripheral id that was queried.
                    AProject.Output outputInstance = new AProject.Output
                    {
                        outputId = id,
                        name = name,
                        indexPeripheral = peripheralId,
                        number = number,
                        choiceOfModeOfUse = modeOfUse,
                        instance = new AProject.Instance
                        {
                            name = nameInstance,
                            isOccupied = isOccupied,
                            numInstance = numInstance,
                            isOccupiedShort = isOccupiedShort,
                            isOccupiedLong = isOccupiedLong,
                            isOccupiedRelease = isOccupiedRelease,
                            isOccupiedToggle1 = isOccupiedToggle1,
                            isOccupiedToggle2 = isOccupiedToggle2,
                        }
                    };
                    returnedOutputList.Add(outputInstance);
                }
            }
            catch (Exception e)
            {
                // The catch sits outside the loop, so one bad row ends the read. With rows A, B
                // and C where B fails, the caller gets a list holding only A, and the logged error
                // is the only sign of the missing rows.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            // An empty list means either that the peripheral has no rows or that the very first
            // row failed.
            return returnedOutputList;
        }

        //Methode permettant de sauvegarder les OutputInstances en bdd
        public static void UpdateBulkOutputInstance(List<AProject.Output> outputInstances)
        {
            try
            {
                if (outputInstances.Count > 0)
                {
                    // The whole list goes to dbProject in a single call instead of one
                    // UpdateOutputInstance call per item.
                    dbProject.UpdateBulkOutputInstance(outputInstances);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode permettant de sauvegarder un OutputInstance en bdd
        public static void UpdateOutputInstance(AProject.Output outputInstance)
        {
            try
            {
                // A single-object update: the Output goes to dbProject unchanged, with no field
                // conversion here.
                dbProject.UpdateOutputInstance(outputInstance);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode pour supprimer les lignes de la base de données d'un OutputInstance d'un certain peripherique
        public static void DeleteOutputInstances(int peripheralId)
        {
            try
            {
                // Rows are selected by peripheral id here; the overload further down that takes a
                // List<int> removes rows by their own ids instead.
                dbProject.DeleteOutputInstances(peripheralId);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode pour supprimer une instance mécanique si elle est utilisée dans un scénario
        public static void DeleteOutputInstancesMecaIsInScenario(int RCElementId, string OutputNumber)
        {
            try
            {
                // Both arguments are passed to dbProject unchanged, with no lookup or conversion
                // in this layer.
                dbProject.DeleteOutputInstancesMecaIsInScenario(RCElementId, OutputNumber);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode pour supprimer les lignes de la base de données d'un OutputInstance d'un certain peripherique
        public static void DeleteOutputInstancesAuxInPut(int projectId, string outputNumber)
        {
            // The test below is an exact, case-sensitive string comparison on the stored
            // OutputNumber, so "2" and "02" count as different outputs. Every matching row is
            // deleted, with one database call per row.
            try
            {
                //On recupere la liste des output instance d'un peripherique
                foreach (System.Data.DataRow dr in dbProject.GetOutputInstanceList(projectId).Rows)
                {
                    //On teste un par un les numero de chaque outputInstance avec celui en argument
                    //Dans le but d'effectuer la suppression uniquement sur l'entite bien precise
                    if (dr["OutputNumber"].ToString() == outputNumber)
                    {
                        //On recupere l'id de l'output instance pour effectuer la suppression
                        int outputInstanceId = int.Parse(dr["OutputInstance_Id"].ToString());
                        // Each matching row is deleted as soon as it is found. If a later delete
                        // throws, the earlier rows are already gone and the remaining matches stay
                        // in place.
                        dbProject.DeleteOutputInstancesAuxInPut(outputInstanceId);
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// An overload of DeleteOutputInstances that takes row ids instead of a peripheral id. A
        /// List&lt;int&gt; argument selects this one, an int selects the one above.
        /// </summary>
        public static void DeleteOutputInstances(List<int> listOutputId)
        {
            try
            {
                // The list goes straight to dbProject; unlike the bulk methods around it, there is
                // no Count check here, so an empty or null list still reaches the call.
                dbProject.DeleteListOutputsInstances(listOutputId);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode pour supprimer les lignes de la base de données d'un OutputInstance d'un certain flow controller
        public static void DeleteOutputInstancesFromFlowController(int flowControllerId)
        {
            try
            {
                // Rows are selected by flow controller id instead of peripheral id; which rows
                // match is decided inside dbProject.
                dbProject.DeleteOutputInstancesFromFlowController(flowControllerId);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /* Methode pour dupliquer en bdd plusieurs output instance avec le meme indexPeripheral */
        public static void DuplicateBulkOutputInstance(List<AProject.Output> outputInstanceToDuplicate, int peripheralId)
        {
            try
            {
                //On va modifier leur indexPeripheral qui est le meme pour chaque output cloné
                List<AProject.Output> outputInstanceCloned = new List<AProject.Output>();

                for (int i = 0; i < outputInstanceToDuplicate.Count; i++)
                {
                    AProject.Output outputTmp = new AProject.Output();
                    // This assignment discards the Output made on the line above. The item used is
                    // the one taken from the input list, with all its own field values.
                    outputTmp = outputInstanceToDuplicate[i];
                    // Every item gets the same target peripheral. For example, duplicating three
                    // outputs to peripheral 7 sends three items that all have indexPeripheral 7.
                    outputTmp.indexPeripheral = peripheralId;
                    outputInstanceCloned.Add(outputTmp);
                }
                //On effectue la requete de création des output en bdd
                CreateBulkOutputInstance(outputInstanceCloned);
            }
            catch (Exception e)
            {
                // CreateBulkOutputInstance reports its own errors, so this catch only sees
                // failures while the list is built, such as a null input list.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methodes en liaison avec les Scenario

        //Methode concernant la création d'un scenario en bdd
        public static int CreateScenario(string name, int flowControllerId, int indexPeripheral, string ergonomics, string selectedPosition, string nameIdsErgonomics, string nameModuleErgonomics)
        {
            try
            {
                // All seven values are passed through unchanged; the int returned by dbProject is
                // the result.
                return dbProject.CreateScenario(name, flowControllerId, indexPeripheral, ergonomics, selectedPosition, nameIdsErgonomics, nameModuleErgonomics);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            // Reached only after the catch, so -1 marks a failed insert here just as in
            // CreateOutputInstance.
            return -1;
        }

        //Methode concernant la création d'un scenario en bdd
        public static int CreateScenario(AProject.Scenario scenario)
        {
            try
            {
                // Reads the same seven values from a Scenario object. Only these fields are
                // written, so the scenario's child lists (input instances, scenes and outputs) are
                // not saved by this call.
                return dbProject.CreateScenario(scenario.name, scenario.flowControllerId, scenario.indexPeripheral, scenario.ergonomics, scenario.selectedPosition,
                                                scenario.nameIdsErgonomics, scenario.nameModuleErgonomics);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            // As in the other create methods, -1 is the failure value the caller must check.
            return -1;
        }

        //Methode permettant de sauvegarder les Scenarios en bdd
        public static void CreateBulkScenario(List<AProject.Scenario> scenarios)
        {
            try
            {
                if (scenarios.Count > 0)
                {
                    // Skipped for an empty list; DuplicateBulkScenario relies on this call to
                    // insert every copied scenario at once.
                    dbProject.CreateBulkScenario(scenarios);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode recuperation de la liste des Scenarios d'un flow controller donnée
        public static List<AProject.Scenario> GetScenarios(int flowControllerId)
        {
            // Created before the try, so a failure returns whatever scenarios were already built,
            // never null.
            List<AProject.Scenario> returnedScenarioList = new List<AProject.Scenario>();

            try
            {
                // Builds complete scenarios. Besides the columns of its own row, each scenario
                // loads its input instances, scenes and outputs through three more reads, so n
                // rows cost 3n further queries.
                foreach (DataRow dr in dbProject.GetScenarioList(flowControllerId).Rows)
                {
                    int id = Convert.ToInt32(dr["Scenario_Id"]);
                    string name = dr["Name"].ToString();
                    // IndexPeripheral is converted from the raw value, so DBNull there throws
                    // InvalidCastException and ends the loop.
                    int indexPeripheral = Convert.ToInt32(dr["IndexPeripheral"]);
                    string ergonomics = dr["Ergonomics"].ToString();
                    string selectedPosition = dr["SelectedPosition"].ToString();
                    string nameIdsErgonomics = dr["NameIdsErgonomics"].ToString();
                    string nameModuleErgonomics = dr["NameModuleErgonomics"].ToString();
                    // Translation runs only when both reference names are non-empty. In that case,
                    // whatever the translator writes to its out parameter replaces the Ergonomics
                    // text read from the row. When either name is empty, the stored text is kept
                    // as it is.
                    if (nameIdsErgonomics != "" && nameModuleErgonomics != "")
                    {
                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(nameIdsErgonomics, nameModuleErgonomics, out ergonomics);
                    }
                    // flowControllerId comes from the argument. The three child lists are filled
                    // here by separate reads keyed on this row's id.
                    AProject.Scenario scenario = new AProject.Scenario
                    {
                        scenarioId = id,
                        flowControllerId = flowControllerId,
                        name = name,
                        indexPeripheral = indexPeripheral,
                        ergonomics = ergonomics,
                        selectedPosition = selectedPosition,
                        nameIdsErgonomics = nameIdsErgonomics,
                        nameModuleErgonomics = nameModuleErgonomics,
                        selectedInputInstance = GetScenarioInstances(id),
                        scenarioScenes = GetScenarioScenes(id),
                        scenarioOutputs = GetScenarioOutputInstances(id)
                    };
                    // GetScenarioInstances and GetScenarioScenes catch and report their own
                    // errors. A failure in either leaves that scenario with a shorter child list
                    // instead of ending this loop.
                    returnedScenarioList.Add(scenario);
                }
            }
            catch (Exception e)
            {
                // Reached only for failures in this method's own conversions or in the scenario
                // query; the rows before the failing one remain in the returned list.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            return returnedScenarioList;
        }

        /// <summary>
        /// A lighter form of GetScenarios that fills only the id, name, peripheral index and
        /// untranslated Ergonomics text, with no child reads. selectedPosition, the reference names
        /// and the child lists keep their default values. DuplicateBulkScenario uses it only to
        /// collect the ids already present.
        /// </summary>
        public static List<AProject.Scenario> GetSimpleScenarios(int flowControllerId)
        {
            List<AProject.Scenario> returnedScenarioList = new List<AProject.Scenario>();

            try
            {
                // The same query as GetScenarios, so both methods return rows in the same order
                // for a given flow controller.
                foreach (DataRow dr in dbProject.GetScenarioList(flowControllerId).Rows)
                {
                    int id = Convert.ToInt32(dr["Scenario_Id"]);
                    string name = dr["Name"].ToString();
                    int indexPeripheral = Convert.ToInt32(dr["IndexPeripheral"]);
                    string ergonomics = dr["Ergonomics"].ToString();
                    AProject.Scenario scenario = new AProject.Scenario
                    {
                        scenarioId = id,
                        flowControllerId = flowControllerId,
                        name = name,
                        indexPeripheral = indexPeripheral,
                        ergonomics = ergonomics
                    };
                    returnedScenarioList.Add(scenario);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            // Never null; on failure it holds only the scenarios read before the bad row.
            return returnedScenarioList;
        }

        //Methode recuperation de la liste des Scenarios d'un peripherique donné
        public static List<AProject.Scenario> GetScenariosFromIndexPeripheral(int indexPeripheral)
        {
            List<AProject.Scenario> returnedScenarioList = new List<AProject.Scenario>();

            try
            {
                // Same shape as GetScenarios but filtered by peripheral. Here the flow controller
                // id comes from each row and indexPeripheral from the argument.
                foreach (DataRow dr in dbProject.GetScenariosFromIndexPeripheral(indexPeripheral).Rows)
                {
                    int id = Convert.ToInt32(dr["Scenario_Id"]);
                    string name = dr["Name"].ToString();
                    // FlowController_Id is converted from the raw value, so DBNull there throws
                    // and ends the loop at that row.
                    int flowControllerId = Convert.ToInt32(dr["FlowController_Id"]);
                    string ergonomics = dr["Ergonomics"].ToString();
                    string selectedPosition = dr["SelectedPosition"].ToString();
                    string nameIdsErgonomics = dr["NameIdsErgonomics"].ToString();
                    string nameModuleErgonomics = dr["NameModuleErgonomics"].ToString();
                    if (nameIdsErgonomics != "" && nameModuleErgonomics != "")
                    {
                        // The same rule as in GetScenarios: the Ergonomics text is replaced only
                        // when both NameIdsErgonomics and NameModuleErgonomics are non-empty.
                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(nameIdsErgonomics, nameModuleErgonomics, out ergonomics);
                    }
                    AProject.Scenario scenario = new AProject.Scenario
                    {
                        scenarioId = id,
                        flowControllerId = flowControllerId,
                        name = name,
                        indexPeripheral = indexPeripheral,
                        ergonomics = ergonomics,
                        selectedPosition = selectedPosition,
                        nameIdsErgonomics = nameIdsErgonomics,
                        nameModuleErgonomics = nameModuleErgonomics,
                        selectedInputInstance = GetScenarioInstances(id),
                        scenarioScenes = GetScenarioScenes(id),
                        scenarioOutputs = GetScenarioOutputInstances(id)
                    };
                    // Each scenario added here already carries its three child lists, read by this
                    // row's id.
                    returnedScenarioList.Add(scenario);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            return returnedScenarioList;
        }

        //Methode pour la modification d'un scenario en bdd
        public static void UpdateScenario(int scenarioId, string name, int flowControllerId, int indexPeripheral, string ergonomics, string selectedPosition, string nameIdsErgonomics, string nameModuleErgonomics)
        {
            try
            {
                // Every column is rewritten from the arguments, so the caller must pass the
                // current values even for fields it does not change.
                dbProject.UpdateScenario(scenarioId, name, flowControllerId, indexPeripheral, ergonomics, selectedPosition, nameIdsErgonomics, nameModuleErgonomics);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode pour la modification de plusieurs scenarios en bdd
        public static void UpdateBulkScenario(List<AProject.Scenario> scenarios)
        {
            try
            {
                if (scenarios.Count > 0)
                {
                    // One call for the whole list; an empty list sends nothing.
                    dbProject.UpdateBulkScenario(scenarios);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode pour supprimer les lignes de la base de données d'un scenario donne
        public static void DeleteScenario(int scenarioId)
        {
            try
            {
                // Child rows are removed before the scenario row. DeleteScenarioSubTreeData
                // catches its own errors, so the scenario row is still deleted even when a child
                // delete fails.
                DeleteScenarioSubTreeData(scenarioId);
                dbProject.DeleteScenario(scenarioId);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode pour supprimer les lignes de la base de données d'une liste de scenarios
        public static void DeleteBulkScenario(List<int> scenarioIds)
        {
            try
            {
                // For an empty list neither the child rows nor the scenario rows are touched. A
                // null list throws here and is reported.
                if (scenarioIds.Count > 0)
                {
                    // The same order as DeleteScenario: children first, then all the scenario rows
                    // in a single call.
                    DeleteBulkScenarioSubTreeData(scenarioIds);
                    dbProject.DeleteBulkScenario(scenarioIds);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode pour supprimer les lignes de la base de données des scenarios d'un flow controller donne
        public static void DeleteScenarios(int flowControllerId)
        {
            try
            {
                // Child rows are removed by flow controller id, in this order, before the
                // scenarios themselves. All four calls share one try, so if one throws, the calls
                // after it are skipped; for example, a failed scene delete leaves the outputs and
                // the scenario rows in place.
                dbProject.DeleteScenarioInstancesFromFlowController(flowControllerId);
                dbProject.DeleteScenarioScenesFromFlowController(flowControllerId);
                dbProject.DeleteScenarioOutputInstancesFromFlowController(flowControllerId);
                dbProject.DeleteScenarios(flowControllerId);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Removes the three kinds of child rows for one scenario and leaves the scenario row
        /// itself. DeleteScenario calls it just before removing that row.
        /// </summary>
        public static void DeleteScenarioSubTreeData(int scenarioId)
        {
            try
            {
                // DeleteScenarioInstances and DeleteScenarioScenesFromScenario each catch and
                // report their own errors, so a failure in either does not stop the calls after
                // it.
                DeleteScenarioInstances(scenarioId);
                DeleteScenarioScenesFromScenario(scenarioId);
                DeleteScenarioOutputInstancesFromScenario(scenarioId);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// The list form of DeleteScenarioSubTreeData, called by DeleteBulkScenario before the
        /// scenario rows are removed; the scenario rows themselves stay.
        /// </summary>
        public static void DeleteBulkScenarioSubTreeData(List<int> scenarioIds)
        {
            try
            {
                // DeleteBulkScenarioInstancesFromScenario and DeleteBulkScenarioScenesFromScenario
                // each skip an empty list and report their own failures, so the third call still
                // runs if one of them fails.
                DeleteBulkScenarioInstancesFromScenario(scenarioIds);
                DeleteBulkScenarioScenesFromScenario(scenarioIds);
                DeleteBulkScenarioOutputInstancesFromScenario(scenarioIds);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /* Methode pour dupliquer en bdd plusieurs scenarios avec le meme flow controller */
        public static void DuplicateBulkScenario(List<AProject.Scenario> scenariosToDuplicate, int flowControllerId)
        {
            // Copies scenarios to another flow controller in two phases. The scenario rows are
            // inserted first; the children are inserted afterwards because they need the new
            // scenario ids, and those ids are only known after the insert.
            try
            {
                //On va modifier leur flowControllerId qui est le meme pour chaque scenario cloné
                List<AProject.InputInstanceSelected> scenariosInstancesClones = new List<AProject.InputInstanceSelected>();
                List<AProject.ScenarioScene> scenariosScenesClones = new List<AProject.ScenarioScene>();
                List<AProject.ScenarioOutput> scenariosOutputsClones = new List<AProject.ScenarioOutput>();
                List<AProject.Scenario> scenariosClones = new List<AProject.Scenario>();

                //Mettre a jour le Flow controleur du scenario.
                for (int i = 0; i < scenariosToDuplicate.Count; i++)
                {
                    AProject.Scenario scenarioTmp = new AProject.Scenario();
                    // The Scenario made on the line above is replaced at once by the source item,
                    // which then receives the target flowControllerId.
                    scenarioTmp = scenariosToDuplicate[i];
                    scenarioTmp.flowControllerId = flowControllerId;
                    scenariosClones.Add(scenarioTmp);
                }

                //On effectue la requete de création des scenarios en bdd.
                List<int> usedScenarioIds = GetSimpleScenarios(flowControllerId).ConvertAll(o => o.scenarioId);
                // usedScenarioIds is read just before this insert and holds every scenario id the
                // flow controller already had, so the matching below cannot pick an older row that
                // shares a copy's name. CreateBulkScenario reports its own errors; if it fails,
                // there are no new rows to match.
                CreateBulkScenario(scenariosClones);
                //On récupère les scenarios ains créés en bdd.
                List<AProject.Scenario> scenariosFromBdd = new List<AProject.Scenario>(GetScenarios(flowControllerId));
                //On modifie l'Id du scenario dans chaque structure suivant ceux récupérés en bdd.
                for (int i = 0; i < scenariosToDuplicate.Count; i++)
                {
                    //On recupere les scenarios a cloner.
                    AProject.Scenario scenarioToDuplicate = scenariosToDuplicate[i];
                    //On vérifie à quoi correspond chaque Scenario en bdd. Via recherche par comparaison de nom.
                    AProject.Scenario scenarioClone = scenariosFromBdd.Find(o => o.name == scenarioToDuplicate.name && !usedScenarioIds.Contains(o.scenarioId));
                    //On peut modifier les valeurs voulues du scenario cloné.
                    scenarioToDuplicate.scenarioId = scenarioClone.scenarioId;
                    // Adding the matched id makes the next copy with the same name skip it. For
                    // example, the controller already holds "Door" with id 5 and two scenarios
                    // named "Door" are copied. The re-read gives ids 5, 9 and 10 and
                    // usedScenarioIds starts as [5], so the first copy takes 9, 9 joins the list,
                    // and the second copy takes 10. If no unused row has the name, Find returns
                    // the type's default value.
                    usedScenarioIds.Add(scenarioClone.scenarioId);
                    //ON recupere la liste des inputs selectionnes du scenario cloné
                    List<AProject.InputInstanceSelected> inputInstanceClone = new List<AProject.InputInstanceSelected>();
                    // Each selected input instance of the source is pointed at the new scenario
                    // id. The object made inside the loop is replaced at once by the source item,
                    // so the copy keeps the source's instance name.
                    for (int j = 0; j < scenarioToDuplicate.selectedInputInstance.Count; j++)
                    {
                        AProject.InputInstanceSelected instanceTmp = new AProject.InputInstanceSelected();
                        instanceTmp = scenarioToDuplicate.selectedInputInstance[j];
                        instanceTmp.scenarioId = scenarioClone.scenarioId;
                        inputInstanceClone.Add(instanceTmp);
                    }
                    scenariosInstancesClones.AddRange(inputInstanceClone);

                    //On récupère la liste des scènes du scenario cloné
                    List<AProject.ScenarioScene> listSceneClone = new List<AProject.ScenarioScene>();
                    // Scenes get the same treatment: only scenarioId changes, and fields such as
                    // state, numInstance and the Setting keep the source values.
                    for (int j = 0; j < scenarioToDuplicate.scenarioScenes.Count; j++)
                    {
                        AProject.ScenarioScene scenarioScenetmp = new AProject.ScenarioScene();
                        scenarioScenetmp = scenarioToDuplicate.scenarioScenes[j];
                        scenarioScenetmp.scenarioId = scenarioClone.scenarioId;
                        listSceneClone.Add(scenarioScenetmp);
                    }
                    scenariosScenesClones.AddRange(listSceneClone);

                    //On récupère la liste des outputs du scenario cloné
                    List<AProject.ScenarioOutput> listOutputClone = new List<AProject.ScenarioOutput>();
                    // Scenario outputs are re-pointed the same way, with their nested output left
                    // as it was in the source.
                    for (int j = 0; j < scenarioToDuplicate.scenarioOutputs.Count; j++)
                    {
                        AProject.ScenarioOutput scenariOutputtmp = new AProject.ScenarioOutput();
                        scenariOutputtmp = scenarioToDuplicate.scenarioOutputs[j];
                        scenariOutputtmp.scenarioId = scenarioClone.scenarioId;
                        listOutputClone.Add(scenariOutputtmp);
                    }
                    scenariosOutputsClones.AddRange(listOutputClone);
                }
                //On effectue la requete de création des sous éléments en bdd
                CreateBulkScenarioInstance(scenariosInstancesClones);
                // The three child kinds are written only after every scenario has been matched,
                // each in one bulk call that skips an empty list. Each of these create methods
                // reports its own errors, so one failing does not stop the others.
                CreateBulkScenarioScene(scenariosScenesClones);
                CreateBulkScenarioOutputInstance(scenariosOutputsClones);
            }
            catch (Exception e)
            {
                // An exception during matching lands here before any child insert runs, so
                // scenario rows that were already inserted remain without their children.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methodes en liaison avec les ScenarioInstance

        //Methode concernant la création d'un scenarioInstance en bdd
        public static int CreateScenarioInstance(AProject.InputInstanceSelected scenarioInstance)
        {
            try
            {
                // Only the instance name and scenarioId are written; inputInstanceSelectedId is
                // not sent, and the id dbProject returns is the result.
                return dbProject.CreateScenarioInstance(scenarioInstance.inputInstanceName, scenarioInstance.scenarioId);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }

            // -1 on failure, the same value used by the other create methods.
            return -1;
        }

        //Methode permettant de sauvegarder les ScenarioInstances en bdd
        public static void CreateBulkScenarioInstance(List<AProject.InputInstanceSelected> scenarioInstances)
        {
            try
            {
                if (scenarioInstances.Count > 0)
                {
                    // Used by DuplicateBulkScenario with every copied selection at once; an empty
                    // list sends nothing.
                    dbProject.CreateBulkScenarioInstance(scenarioInstances);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode recuperation de la liste des ScenarioInstances d'un scenario donné
        public static List<AProject.InputInstanceSelected> GetScenarioInstances(int scenarioId)
        {
            // Never null, so GetScenarios can assign the result directly to selectedInputInstance.
            List<AProject.InputInstanceSelected> returnedScenarioInstanceList = new List<AProject.InputInstanceSelected>();

            try
            {
                // Each row becomes a selection that holds only its row id and Name; scenarioId
                // comes from the argument.
                foreach (DataRow dr in dbProject.GetScenarioInstanceList(scenarioId).Rows)
                {
                    int id = Convert.ToInt32(dr["ScenarioInstance_Id"]);
                    string nameInstance = dr["Name"].ToString();

                    AProject.InputInstanceSelected inputInstance = new AProject.InputInstanceSelected
                    {
                        scenarioId = scenarioId,
                        inputInstanceSelectedId = id,
                        inputInstanceName = nameInstance
                    };
                    returnedScenarioInstanceList.Add(inputInstance);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            return returnedScenarioInstanceList;
        }

        //Methode permettant de sauvegarder les ScenarioInstances en bdd suite à des modifications
        public static void UpdateBulkScenarioInstance(List<AProject.InputInstanceSelected> scenarioInstances)
        {
            try
            {
                if (scenarioInstances.Count > 0)
                {
                    // One call for the whole list; the rows affected are chosen by dbProject from
                    // the objects it receives.
                    dbProject.UpdateBulkScenarioInstance(scenarioInstances);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode pour supprimer les lignes de la base de données d'un ScenarioInstance d'un scenario donne
        public static void DeleteScenarioInstances(int scenarioId)
        {
            try
            {
                // Removes all selections of one scenario in a single call.
                dbProject.DeleteScenarioInstances(scenarioId);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode pour supprimer les lignes de la base de données des ScenarioInstances d'une liste d'Id
        public static void DeleteBulkScenarioInstance(List<int> listInstance)
        {
            try
            {
                if (listInstance.Count > 0)
                {
                    // One database call per id, in list order. If one throws, the ids after it are
                    // not deleted while those before it already are; DeleteBulkScenarioScene, by
                    // contrast, hands its whole list to dbProject in one call.
                    foreach (int instanceId in listInstance)
                    {
                        dbProject.DeleteScenarioInstance(instanceId);
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode pour supprimer les lignes de la base de données des ScenarioInstances d'une liste de scenarios
        public static void DeleteBulkScenarioInstancesFromScenario(List<int> scenarioIds)
        {
            try
            {
                if (scenarioIds.Count > 0)
                {
                    // All scenarios' selections are removed in one call;
                    // DeleteBulkScenarioSubTreeData runs this first.
                    dbProject.DeleteBulkScenarioInstancesFromScenario(scenarioIds);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methodes en liaison avec les ScenarioScene

        //Methode concernant la création d'un scenarioScene en bdd
        public static int CreateScenarioScene(AProject.ScenarioScene scenarioScene)
        {
            try
            {
                // Flattens the scene together with its Setting, sending the raw state and priority
                // text along with their reference names. A null setting throws
                // NullReferenceException, which is reported below, and -1 is returned.
                return dbProject.CreateScenarioScene(scenarioScene.state, scenarioScene.scenarioId, scenarioScene.indexPeripheral, scenarioScene.numInstance,
                                                      scenarioScene.indexOutputChoise, scenarioScene.setting.priority, scenarioScene.setting.trocValue,
                                                      scenarioScene.setting.trocValueDim, scenarioScene.nameIdsState, scenarioScene.nameModuleState,
                                                      scenarioScene.setting.nameIdsPriority, scenarioScene.setting.nameModulePriority);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            return -1;
        }

        //Methode permettant de sauvegarder les ScenarioScenes en bdd
        public static void CreateBulkScenarioScene(List<AProject.ScenarioScene> scenarioScenes)
        {
            try
            {
                if (scenarioScenes.Count > 0)
                {
                    // Skipped for an empty list; DuplicateBulkScenario sends all copied scenes
                    // through here.
                    dbProject.CreateBulkScenarioScene(scenarioScenes);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode recuperation de la liste des ScenarioScenes d'un scenario donné
        public static List<AProject.ScenarioScene> GetScenarioScenes(int scenarioId)
        {
            // Created before the try, so GetScenarios always gets a list to assign to
            // scenarioScenes.
            List<AProject.ScenarioScene> returnedScenarioSceneList = new List<AProject.ScenarioScene>();

            try
            {
                // Each scene row resolves two translatable fields, state and priority, and each
                // one is translated only when both of its reference names are non-empty.
                foreach (DataRow dr in dbProject.GetScenarioSceneList(scenarioId).Rows)
                {
                    int id = Convert.ToInt32(dr["ScenarioScene_Id"]);
                    string state = dr["State"].ToString();
                    int indexPeripheral = Convert.ToInt32(dr["IndexPeripheral"]);
                    string numInstance = dr["NumInstance"].ToString();
                    // IndexOutput is converted from its string form. An empty or DBNull value
                    // gives "", which makes Convert.ToInt32 throw FormatException and ends the
                    // loop at that row.
                    int indexOutput = Convert.ToInt32(dr["IndexOutput"].ToString());
                    string priority = dr["Priority"].ToString();
                    string trocValue = dr["TrocValue"].ToString();
                    string trocValueDim = dr["TrocValueDim"].ToString();
                    string nameIdsState = dr["NameIdsState"].ToString();
                    string nameModuleState = dr["NameModuleState"].ToString();
                    if (nameIdsState != "" && nameModuleState != "")
                    {
                        // When translated, the state text written by the translator replaces the
                        // State column value.
                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(nameIdsState, nameModuleState, out state);
                    }
                    string nameIdsPriority = dr["NameIdsPriority"].ToString();
                    string nameModulePriority = dr["NameModulePriority"].ToString();
                    if (nameIdsPriority != "" && nameModulePriority != "")
                    {
                        // The priority text is replaced the same way, independently of whether
                        // state was translated.
                        MainWindow.translatorManager.ConvertionTraductionStructureVariableToReference(nameIdsPriority, nameModulePriority, out priority);
                    }
                    // Setting is created up front so the priority, trocValue and trocValueDim
                    // assignments below have an object to write into.
                    AProject.ScenarioScene scenarioScene = new AProject.ScenarioScene
                    {
                        setting = new AProject.Setting()
                    };
                    scenarioScene.scenarioId = scenarioId;
                    scenarioScene.sceneId = id;
                    scenarioScene.state = state;
                    scenarioScene.indexPeripheral = indexPeripheral;
                    scenarioScene.numInstance = numInstance;
                    scenarioScene.indexOutputChoise = indexOutput;
                    scenarioScene.setting.priority = priority;
                    scenarioScene.setting.trocValue = trocValue;
                    scenarioScene.setting.trocValueDim = trocValueDim;
                    // Empty state reference names are kept as they were read; only the priority
                    // names fall back to a default below.
                    scenarioScene.nameIdsState = nameIdsState;
                    scenarioScene.nameModuleState = nameModuleState;
                    // Defaults are chosen per field from the raw column values, after the
                    // translation step. For example, NameIdsPriority "" with NameModulePriority
                    // "M" skips translation, so the stored Priority text is kept; nameIdsPriority
                    // then becomes lowPriority.theIds while nameModulePriority stays "M".
                    if (nameIdsPriority == "")
                    {
                        scenarioScene.setting.nameIdsPriority = MainWindow.translatorManager.translatorManagerVariables.lowPriority.theIds;
                    }
                    else
                    {
                        scenarioScene.setting.nameIdsPriority = nameIdsPriority;
                    }
                    if (nameModulePriority == "")
                    {
                        scenarioScene.setting.nameModulePriority = MainWindow.translatorManager.translatorManagerVariables.lowPriority.theModule;
                    }
                    else
                    {
                        scenarioScene.setting.nameModulePriority = nameModulePriority;
                    }
                    returnedScenarioSceneList.Add(scenarioScene);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            return returnedScenarioSceneList;
        }

        //Methode recuperation de la liste des ScenarioScenes d'un scenario donné
        public static List<AProject.ScenarioScene> GetSimpleScenarioScenes(int scenarioId)
        {
            List<AProject.ScenarioScene> returnedScenarioSceneList = new List<AProject.ScenarioScene>();

            try
            {
                // Only the id, the untranslated state text and scenarioId are filled. The Setting
                // is a new empty object, so priority and the troc values keep their defaults.
                foreach (DataRow dr in dbProject.GetScenarioSceneList(scenarioId).Rows)
                {
                    int id = Convert.ToInt32(dr["ScenarioScene_Id"]);
                    string state = dr["State"].ToString();
                    AProject.ScenarioScene scenarioScene = new AProject.ScenarioScene
                    {
                        setting = new AProject.Setting()
                    };
                    scenarioScene.scenarioId = scenarioId;
                    scenarioScene.sceneId = id;
                    scenarioScene.state = state;
                    returnedScenarioSceneList.Add(scenarioScene);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            return returnedScenarioSceneList;
        }

        //Methode permettant de sauvegarder des ScenarioScenes en bdd suite à des modifications
        public static void UpdateScenarioScene(int scenarioSceneId, string state, int scenarioId, int indexPeripheral, string numInstance, int indexOutput, string priority,
                                               string trocValue, string trocValueDim, string nameIdsState, string nameModuleState, string nameIdsPriority, string nameModulePriority)
        {
            try
            {
                // Every column is rewritten from the arguments, including both pairs of reference
                // names.
                dbProject.UpdateScenarioScene(scenarioSceneId, state, scenarioId, indexPeripheral, numInstance, indexOutput, priority, trocValue, trocValueDim,
                                              nameIdsState, nameModuleState, nameIdsPriority, nameModulePriority);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode permettant de sauvegarder des ScenarioScenes en bdd suite à des modifications
        public static void UpdateBulkScenarioScene(List<AProject.ScenarioScene> scenarioScenes)
        {
            try
            {
                if (scenarioScenes.Count > 0)
                {
                    // One call for the whole list; an empty list sends nothing.
                    dbProject.UpdateBulkScenarioScene(scenarioScenes);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode pour supprimer la ligne de la base de données d'un ScenarioScene donne
        public static void DeleteScenarioScene(int scenarioSceneId)
        {
            try
            {
                // Removes one scene by its own row id, not by scenario.
                dbProject.DeleteScenarioScene(scenarioSceneId);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode pour supprimer les lignes de la base de données des ScenarioScenes d'une liste d'Id
        public static void DeleteBulkScenarioScene(List<int> scenarioSceneIds)
        {
            try
            {
                if (scenarioSceneIds.Count > 0)
                {
                    // The whole id list goes to dbProject in one call, unlike
                    // DeleteBulkScenarioInstance, which makes one call per id.
                    dbProject.DeleteBulkScenarioScene(scenarioSceneIds);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode pour supprimer les lignes de la base de données des ScenarioScenes d'un scenario donne
        public static void DeleteScenarioScenesFromScenario(int scenarioId)
        {
            try
            {
                // Removes every scene of one scenario; DeleteScenarioSubTreeData calls it as its
                // second step.
                dbProject.DeleteScenarioScenesFromScenario(scenarioId);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methode pour supprimer les lignes de la base de données des ScenarioScenes d'une liste de scenarios
        public static void DeleteBulkScenarioScenesFromScenario(List<int> scenarioIds)
        {
            try
            {
                if (scenarioIds.Count > 0)
                {
                    // The list form used by DeleteBulkScenarioSubTreeData; an empty list sends
                    // nothing.
                    dbProject.DeleteBulkScenarioScenesFromScenario(scenarioIds);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        //Methodes en liaison avec les ScenarioOutputInstance

        //Methode concernant la création d'un scenarioOutputInstance en bdd
        public static int CreateScenarioOutputInstance(AProject.ScenarioOutput scenarioOutputInstance)
        {
            try
            {
                // Flattens a ScenarioOutput. The nested output and its instance supply every value
                // except scenarioId, which comes from the ScenarioOutput itself. A null output or
                // instance throws, and -1 is returned.
                return dbProject.CreateScenarioOutputInstance(scenarioOutputInstance.output.name, scenarioOutputInstance.output.number,
                                                              scenarioOutputInstance.output.choiceOfModeOfUse, scenarioOutputInstance.output.indexPeripheral,
                                                              scenarioOutputInstance.scenarioId, scenarioOutputInstance.output.instance.name,
                                                              scenarioOutputInstance.output.instance.isOccupied, scenarioOutputInstance.output.instance.numInstance,
                                                              scenarioOutputInstance.output.instance.isOccupiedShort, scenarioOutputInstance.output.instance.isOccupiedLong,
                                                              scenarioOutputInstance.output.instance.isOccupiedRelease, scenarioOutputInstance.output.instance.isOccupiedToggle1,
                                                              scenarioOutputInstance.output.instance.isOccupiedToggle2);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
            return -1;
        }

        //Methode permettant de sauvegarder les ScenarioOutputInstances en bdd
        public static void CreateBulkScenarioOutputInstance(List<AProject.ScenarioOutput> scenarioOutputInstances)
        {
            try
            {
                if (scenarioOutputInstances.Count > 0)
                {
                    // DuplicateBulkScenario sends all copied outputs through this call; an empty
                    // list sends nothing.
                    dbProject.CreateBulkScenarioOutputInstance(scenarioOutputInstances);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }
    }
}
