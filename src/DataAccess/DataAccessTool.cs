/*
 * Static helpers read, name, update, delete, copy and import spaces and flow controllers through
 * the project database object `dbProject`, and turn its `DataTable` rows into `Space` and
 * `FlowController` model objects. Every method wraps its work in try/catch, reports failures to
 * `App.managedError` at low priority and returns whatever it held at that point (null, a partly
 * filled collection, -1 or a first default name) rather than rethrowing. `GetFlowControllers`
 * builds light controllers with room controllers only, while `GetFlowController` loads the full
 * configuration and backs `GetFlowControllersFullConfiguration`. Deletions run from the leaves
 * upward: `DeleteSpaceTreeData` clears each controller through `DeleteFlowControllerTreeData`
 * before removing the space's container row. `DuplicateSpace` and
 * `GetFlowControllersFullConfiguration` also touch shared state: the counters `NumberFlowAdv` and
 * `ConfigurationCount` and the `UC_ListProject.stopDuplicate` flag.
 */
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.DataModel;
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Product_Configuration_Tool.DataAccess
{
    public partial class DataAccessTool
    {
        /// <summary>
        /// Renvoi le nom par défaut de l'espace (même chaîne que le préfixe si aucun suffixe numérique n'est disponible)
        /// </summary>
        /// <param name="prefix"></param>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public static string GetSpaceDefaultName(string prefix, int projectId)
        {
            //Renvoi le nom par défaut de l'espace (même chaîne que le préfixe si aucun suffixe numérique n'est disponible)
            string defaultName = string.Empty;
            // If any database call or conversion below throws, the scan ends and the caller gets
            // the last name set, which is at least prefix plus "1".
            try
            {
                int defaultIndex = 1;
                // Starting candidate: with prefix "Room" and no numbered match, the result stays
                // "Room1".
                defaultName = prefix + defaultIndex.ToString();

                List<int> suffixValues = new List<int>();

                // Each row's name is treated as prefix plus suffix, and the name is not checked to
                // start with the prefix before the cut.
                DataTable dtSpacesInProjectByPrefix = dbProject.GetSpaceListUnderProjectByPrefix(prefix, projectId);

                foreach (DataRow spaceInProject in dtSpacesInProjectByPrefix.Rows)
                {
                    string completeName = spaceInProject["Name"].ToString();
                    // The suffix is everything after the first prefix.Length characters, for
                    // example "Room12" with prefix "Room" gives "12".
                    string spaceSuffix = completeName.Substring(prefix.Length, completeName.Length - prefix.Length);
                    try
                    {
                        int convertedSpaceSuffix;
                        // A non-numeric or empty suffix throws FormatException and that space is
                        // ignored; a suffix beyond Int32 range throws OverflowException, which
                        // this inner catch does not handle, so it ends the whole scan in the outer
                        // catch.
                        convertedSpaceSuffix = Convert.ToInt32(spaceSuffix);
                        suffixValues.Add(convertedSpaceSuffix);
                    }
                    catch (FormatException e)
                    {
                        //Le suffixe n'est pas une valeur convertible
                    }
                }

                // Second source: for each element container under the project, the database
                // reports the highest space suffix found at any depth inside it.
                DataTable dtBuildingsList = dbProject.GetElementContainerListUnderProject(projectId);

                foreach (DataRow building in dtBuildingsList.Rows)
                {
                    int buildingId = Convert.ToInt32(building["ElementContainer_Id"].ToString());
                    int highestSuffixValueInBuilding = dbProject.GetMaxIndexSuffixInDeep(ContainerType.Space, prefix, buildingId);
                    // This value is added for every container, whether or not it holds a matching
                    // space, so the list is non-empty as soon as the project has any container.
                    suffixValues.Add(highestSuffixValueInBuilding);
                }

                if (suffixValues.Count > 0)
                {
                    //On a un suffixe valide, on choisit le plus élevé
                    suffixValues.Sort();
                    // Sort then Reverse puts the largest value first; suffixes {3, 7, 1} give
                    // index 8 and the name "Room8", and gaps such as {1, 3} are not reused, giving
                    // 4.
                    suffixValues.Reverse();
                    defaultIndex = suffixValues[0] + 1;
                    defaultName = prefix + defaultIndex.ToString();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

            return defaultName;
        }

        /// <summary>
        /// Renvoi un espace avec toutes les informations signalé par le spaceId (FlowControllers inclus mais pas les enfants)
        /// </summary>
        /// <param name="spaceId"></param>
        /// <returns></returns>
        public static Space GetSpace(int spaceId)
        {
            //Renvoi un espace avec toutes les informations signalé par le spaceId (FlowControllers inclus mais pas les enfants)
            Space space = null;
            try
            {
                // The loop expects one row; with several rows the last one wins, and with none the
                // method returns null.
                DataTable dtSpace = dbProject.GetSpace(spaceId);
                foreach (DataRow row in dtSpace.Rows)
                {
                    space = new Space(row["Name"].ToString(), spaceId);
                    // Controllers come from `GetFlowControllers`, so they carry room controllers
                    // but not peripherals, scenarios or other configuration.
                    space.FlowControllers = GetFlowControllers(spaceId);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            // Null when the space row is missing or the query fails.
            return space;
        }

        /// <summary>
        /// Utilisée par DeleteFlowController, DeleteSpace, UpdateSpace
        /// </summary>
        /// <param name="space"></param>
        /// <param name="parentId"></param>
        public static void UpdateSpace(Space space, int parentId)
        {
            try
            {
                // Writes the name and parent container in one call, so passing a different
                // parentId moves the space.
                dbProject.UpdateElementContainer(space.ElementId, space.ElementName, parentId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public static void DeleteSpaceTreeData(Space space)
        {
            try
            {
                // Controllers are cleared before the space row; ids of zero or below are skipped.
                // `DeleteFlowControllerTreeData` catches its own errors, so one failing controller
                // does not stop the loop.
                foreach (FlowController flowController in space.FlowControllers)
                {
                    if (flowController.ElementId > 0)
                    {
                        DeleteFlowControllerTreeData(flowController.ElementId);
                    }
                }

                if (space.ElementId > 0)
                {
                    // The container row goes last. There is no transaction here, so deletes that
                    // ran before an exception stay done.
                    dbProject.DeleteElementContainer(space.ElementId);
                }
            }
            catch
                (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public static ObservableCollection<Space> GetSpacesInProject(int projectId)
        {
            ObservableCollection<Space> spaces = new ObservableCollection<Space>();
            try
            {
                // Result order: spaces directly under the project, then for each building its own
                // spaces followed by the spaces of each of its storeys; deeper levels are not
                // visited.
                spaces = GetProjectSpaceList(projectId);

                DataTable dtBuildingList = dbProject.GetBuildingList(projectId);
                foreach (DataRow building in dtBuildingList.Rows)
                {
                    int buildingId = Convert.ToInt32(building["ElementContainer_Id"].ToString());

                    ObservableCollection<Space> spacesInBuilding = GetSpaces(buildingId);
                    // Each merge builds a new collection from the old one plus the new spaces.
                    // After a failure the spaces gathered so far are returned.
                    spaces = new ObservableCollection<Space>(spaces.Concat(spacesInBuilding).ToList());

                    DataTable dtBuildingStoreys = dbProject.GetBuildingStoreyList(buildingId);

                    foreach (DataRow storey in dtBuildingStoreys.Rows)
                    {
                        ObservableCollection<Space> spacesInBuildingStorey = GetSpaces(Convert.ToInt32(storey["ElementContainer_Id"].ToString()));
                        spaces = new ObservableCollection<Space>(spaces.Concat(spacesInBuildingStorey).ToList());
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return spaces;
        }

        public static void DuplicateSpace(Space spaceToDuplicate, int parentId)
        {
            try
            {
                // The copy keeps the source name and is created under parentId; its new id becomes
                // the target for every copied controller.
                int spaceId = CreateSpace(spaceToDuplicate.ElementName, parentId);

                foreach (FlowController flowController in spaceToDuplicate.FlowControllers)
                {
                    // The flag is checked before each controller, so a stop request set elsewhere
                    // skips the remaining ones. The new space is kept even when every controller
                    // is skipped.
                    if (!UC.List.UC_ListProject.stopDuplicate)
                    {
                        // Incremented before the copy call, so the counter counts attempts,
                        // including copies that fail inside `DuplicateFlowController`.
                        NumberFlowAdv++;
                        DuplicateFlowController(flowController, spaceId);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        /// <summary>
        /// Create a Flow Controller and return its ID or -1 if not possible
        /// </summary>
        /// <param name="name"></param>
        /// <param name="spaceId"></param>
        /// <param name="note"></param>
        /// <param name="timeZone"></param>
        /// <returns></returns>
        public static int CreateFlowController(string name, int spaceId, string note, string timeZone)
        {
            // Create a flow controller and return its ID or -1 if it's not possible
            try
            {
                // The new id comes straight from the database layer.
                return dbProject.CreateFlowController(name, spaceId, note, timeZone);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            // Reached only after the database call has thrown.
            return -1;
        }

        /// <summary>
        /// Renvoi la liste des Flow Controllers présent dans l'espace (races incluses mais pas les composants internes)
        /// </summary>
        /// <param name="spaceId"></param>
        /// <returns></returns>
        public static ObservableCollection<FlowController> GetFlowControllers(int spaceId)
        {
            ObservableCollection<FlowController> flowControllers = new ObservableCollection<FlowController>();
            try
            {
                // Each row becomes a light controller with name, id, note, time zone and room
                // controllers; platform type, software version and other configuration are left
                // unset.
                foreach (DataRow flowControllerDR in dbProject.GetFlowControllerList(spaceId).Rows)
                {
                    string flowControllerUser = flowControllerDR["Name"].ToString();
                    int flowControllerId = Convert.ToInt32(flowControllerDR["FlowController_Id"].ToString());
                    string note = flowControllerDR["Note"].ToString();
                    FlowController flowController = new FlowController(flowControllerUser, flowControllerId);
                    // The parent is taken from the argument, not from the row.
                    flowController.parent_id = spaceId;
                    flowController.Note = note;
                    flowController.TimeZone = flowControllerDR["TimeZone"].ToString();
                    // One extra query per controller to load its room controllers.
                    flowController.RoomControllers = DataAccessTool.GetRoomControllers(flowControllerId);

                    flowControllers.Add(flowController);
                }
            }
            catch (Exception ex)
            {
                // On failure, the controllers read before the error are still returned.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return flowControllers;
        }

        /// <summary>
        /// Renvoi la liste des Flow Controllers présent dans l'espace (complets, avec objets internes)
        /// </summary>
        /// <param name="spaceId"></param>
        /// <returns></returns>
        public static ObservableCollection<FlowController> GetFlowControllersFullConfiguration(int spaceId)
        {
            // Renvoi la liste des Flow Controllers présent dans l'espace (complets, avec objets internes)
            ObservableCollection<FlowController> flowControllers = new ObservableCollection<FlowController>();
            try
            {
                foreach (DataRow flowControllerDR in dbProject.GetFlowControllerList(spaceId).Rows)
                {
                    // Rows only supply ids; each controller is read again in full through
                    // `GetFlowController`, which means one list query plus one full load per
                    // controller.
                    FlowController flowController = GetFlowController(Convert.ToInt32(flowControllerDR["FlowController_Id"].ToString()));

                    // When `GetFlowController` finds no row it returns null, and that null is
                    // added to the collection as is.
                    flowControllers.Add(flowController);
                    // Shared running total, raised once per controller added and never reset in
                    // this method.
                    ConfigurationCount++;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return flowControllers;
        }

        public static FlowController GetSingleFlowController(int flowControllerId)
        {
            FlowController _flowController = null;
            try
            {
                // Same light shape as `GetFlowControllers`, but for one id, and the parent is read
                // from the row's ElementContainer_Id.
                foreach (DataRow flowControllerDR in dbProject.GetFlowController(flowControllerId).Rows)
                {
                    string flowControllerUser = flowControllerDR["Name"].ToString();
                    int flowControllerGlobalKey = Convert.ToInt32(flowControllerDR["FlowController_Id"].ToString());
                    int elementContainerId = Convert.ToInt32(flowControllerDR["ElementContainer_Id"].ToString());
                    string note = flowControllerDR["Note"].ToString();
                    // The constructor takes the id argument, while room controllers below are
                    // queried with the row's FlowController_Id column.
                    _flowController = new FlowController(flowControllerUser, flowControllerId);
                    _flowController.parent_id = elementContainerId;
                    _flowController.Note = note;
                    _flowController.TimeZone = flowControllerDR["TimeZone"].ToString();
                    _flowController.RoomControllers = DataAccessTool.GetRoomControllers(flowControllerGlobalKey);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return _flowController;
        }

        public static FlowController GetFlowController(int flowControllerId)
        {
            FlowController result = null;
            try
            {
                // Null when no row matches; otherwise base fields plus platform type and software
                // version, and then every attached part through its own getter.
                foreach (DataRow flowControllerDR in dbProject.GetFlowController(flowControllerId).Rows)
                {
                    string flowControllerUser = flowControllerDR["Name"].ToString();
                    int flowControllerParent = Convert.ToInt32(flowControllerDR["ElementContainer_Id"].ToString());
                    string note = flowControllerDR["Note"].ToString();
                    string platformType = flowControllerDR["PlatformType"].ToString();
                    string softwareVersion = flowControllerDR["SoftwareVersion"].ToString();
                    result = new FlowController(flowControllerUser, flowControllerId);
                    result.parent_id = flowControllerParent;
                    result.Note = note;
                    result.PlatformType = platformType;
                    result.SoftwareVersion = softwareVersion;
                    result.TimeZone = flowControllerDR["TimeZone"].ToString();
                    // Each getter runs its own lookup by the same id. If one throws, the later
                    // ones are skipped, but `result` is already assigned, so a partly filled
                    // controller is returned.
                    result.pms = GetPmsByflowControllerId(flowControllerId);
                    result.externalScenario = GetExternalScenarioByflowControllerId(flowControllerId);
                    result.peripherals = GetPeripherals(flowControllerId);
                    result.VirtualKeycard = GetVirtualKeycardByFlowControllerId(flowControllerId);
                    result.advancedLinks = GetAdvancedLinks(flowControllerId);
                    result.TransferSynthesis = GetTransferByFlowControllerId(flowControllerId);
                    result.SystemManagementSynthesis = GetSystemManagementFromFlowController(flowControllerId);
                    result.scenarios = GetScenarios(flowControllerId);
                    result.supervisions = GetSupervisions(flowControllerId);
                    result.schedulers = GetSchedulers(flowControllerId);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return result;
        }

        public static string GetFlowControllerDefaultName(string prefix, int projectId)
        {
            //Retourne le nom par défaut du flow controller à créer (en tenant compte du préfixe de la source de default
            string defaultName = string.Empty;
            try
            {
                // Same max-plus-one rule as `GetSpaceDefaultName`, but here the suffixes come from
                // controller names across the whole project: spaces under the project, under each
                // building and under each storey.
                List<int> flowControllerSuffixesList = new List<int>();
                int defaultIndex = 1;
                defaultName = prefix + defaultIndex.ToString();
                List<int> listInSpace = new List<int>();
                List<int> listInBuildingInBuilding = new List<int>();

                DataTable dtSpaceList = dbProject.GetProjectSpaceList(projectId);
                foreach (DataRow space in dtSpaceList.Rows)
                {
                    int spaceId = Convert.ToInt32(space["ElementContainer_Id"]);
                    // `GetFlowControllersSuffixListInSpace` catches its own errors, so one bad
                    // space adds an empty list instead of stopping the scan.
                    listInSpace = GetFlowControllersSuffixListInSpace(prefix, spaceId);

                    flowControllerSuffixesList = flowControllerSuffixesList.Concat(listInSpace).ToList();
                }

                DataTable dtbuildingList = dbProject.GetBuildingList(projectId);
                foreach (DataRow building in dtbuildingList.Rows)
                {
                    int buildingId = Convert.ToInt32(building["ElementContainer_Id"]);
                    DataTable dtspaceList = dbProject.GetElementContainerListFromType(buildingId,
                        ContainerType.Space);
                    foreach (DataRow space in dtspaceList.Rows)
                    {
                        int spaceId = Convert.ToInt32(space["ElementContainer_Id"]);
                        listInSpace = GetFlowControllersSuffixListInSpace(prefix, spaceId);

                        flowControllerSuffixesList = flowControllerSuffixesList.Concat(listInSpace).ToList();
                    }

                    DataTable buildingStoreyList = dbProject.GetBuildingStoreyList(buildingId);
                    foreach (DataRow buildingStorey in buildingStoreyList.Rows)
                    {
                        int buildingStoreyId = Convert.ToInt32(buildingStorey["ElementContainer_Id"]);
                        dtspaceList = dbProject.GetElementContainerListFromType(buildingStoreyId, ContainerType.Space);
                        foreach (DataRow space in dtspaceList.Rows)
                        {
                            int spaceId = Convert.ToInt32(space["ElementContainer_Id"]);
                            listInBuildingInBuilding = GetFlowControllersSuffixListInSpace(prefix, spaceId);

                            flowControllerSuffixesList = flowControllerSuffixesList.Concat(listInBuildingInBuilding).ToList();
                        }
                    }
                }

                // Only names that match the prefix add entries, so an empty list means no numbered
                // match and the name stays prefix plus "1".
                if (flowControllerSuffixesList.Count > 0)
                {
                    //On a un suffixe valide, on choisit le plus élevé
                    flowControllerSuffixesList.Sort();
                    flowControllerSuffixesList.Reverse();
                    // Example: controllers "FC2", "FC5" and "FCx" give {2, 5}, so the index is 6
                    // and the name is "FC6".
                    defaultIndex = flowControllerSuffixesList[0] + 1;
                    defaultName = prefix + defaultIndex.ToString();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return defaultName;
        }

        public static List<int> GetFlowControllersSuffixListInSpace(string prefix, int spaceId)
        {
            //Retourne une liste des suffixes numériques utilisés dans la liste des races présentes dans l'espace
            List<int> flowControllersSuffixesList = new List<int>();
            try
            {
                DataTable dtFlowControllerList = dbProject.GetFlowControllerList(spaceId);

                foreach (DataRow raceSpace in dtFlowControllerList.Rows)
                {
                    string completeName = raceSpace["Name"].ToString();
                    // The check is case-sensitive and culture-sensitive. Skipping names without
                    // the prefix also keeps the Substring below in range.
                    if (!completeName.StartsWith(prefix))
                    {
                        continue;
                    }
                    // "FC12" gives "12"; a name equal to the prefix gives an empty string, which
                    // fails to convert and is skipped.
                    string raceSuffix = completeName.Substring(prefix.Length, completeName.Length - prefix.Length);

                    try
                    {
                        // Convert accepts surrounding spaces and a sign, so "FC-3" adds -3. An
                        // out-of-range suffix throws OverflowException, which the outer catch
                        // handles by returning the suffixes collected so far.
                        int convertedRaceSuffix = Convert.ToInt32(raceSuffix);
                        flowControllersSuffixesList.Add(convertedRaceSuffix);
                    }
                    catch (FormatException e)
                    {
                        //Le suffixe n'est pas une valeur convertible
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return flowControllersSuffixesList;
        }

        public static void UpdateFlowController(FlowController flowController)
        {
            try
            {
                // Writes name, note and parent, so changing parent_id moves the controller to
                // another space.
                dbProject.UpdateFlowController(flowController.ElementId, flowController.ElementName, flowController.Note, flowController.parent_id);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public static void UpdateFlowController(int flowControllerId, string note, DateTime creationDate, DateTime updateDate, string platformType, string softwareVersion, string timeZone)
        {
            try
            {
                // This overload does not change the name but sets the creation and update dates,
                // platform type, software version and time zone.
                dbProject.UpdateFlowController(flowControllerId, note, creationDate, updateDate, platformType, softwareVersion, timeZone);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public static void UpdateFlowController(int flowControllerId, string flowControllerName, string note, DateTime updateDate, string platformType, string softwareVersion, string timeZone)
        {
            try
            {
                // This overload renames and sets the update date, but leaves the creation date
                // unchanged.
                dbProject.UpdateFlowController(flowControllerId, flowControllerName, note, updateDate, platformType, softwareVersion, timeZone);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public static void DeleteFlowControllerTreeData(int flowControllerId)
        {
            try
            {
                // Dependent groups are removed first and the controller row last. If any step
                // throws past its own handler, every later step, including the final row delete,
                // is skipped.
                DeletePositionInRCInstancesFromFlowController(flowControllerId);
                DeleteInputInstancesFromFlowController(flowControllerId);
                // Object properties are removed before the objects they belong to.
                DeleteObjectObiPropertiesFromFlowController(flowControllerId);
                DeleteObjectObisFromFlowController(flowControllerId);
                DeleteOutputInstancesFromFlowController(flowControllerId);
                DeleteThermoListActuatorPumpByFlowControllerId(flowControllerId);
                DeleteThermoListThermoSettingByflowControllerId(flowControllerId);
                DeleteThermoListThermoSlaveSettingByflowControllerId(flowControllerId);
                DeleteThermoByflowControllerId(flowControllerId);
                // Removes all peripherals; this is where full deletion differs from
                // `DeleteFlowControllerConfiguration`.
                DeletePeripherals(flowControllerId);
                DeleteScenarios(flowControllerId);
                DeleteAdvancedLinksInFlowController(flowControllerId);
                DeleteTransfers(flowControllerId);
                DeleteSystemManagements(flowControllerId);
                DeleteSupervisionsInFlowController(flowControllerId);
                DeleteVirtualKeycardByflowControllerId(flowControllerId);
                DeleteSchedulerByflowControllerId(flowControllerId);
                DeletePmsByflowControllerId(flowControllerId);
                DeleteExternalScenarioByflowControllerId(flowControllerId);
                dbProject.DeleteFlowController(flowControllerId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public static void DeleteThermoListActuatorPumpByFlowControllerId(int flowControllerId)
        {
            try
            {
                // Each thermo wrapper reports its own failure, so the delete sequence continues
                // past it.
                dbProject.DeleteThermoListActuatorPumpByFlowControllerId(flowControllerId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public static void DeleteThermoListThermoSettingByflowControllerId(int flowControllerId)
        {
            try
            {
                // Same single-call wrapper pattern as the actuator-pump delete.
                dbProject.DeleteThermoListThermoSettingByflowControllerId(flowControllerId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public static void DeleteThermoListThermoSlaveSettingByflowControllerId(int flowControllerId)
        {
            try
            {
                // Same single-call wrapper pattern as the actuator-pump delete.
                dbProject.DeleteThermoListThermoSlaveSettingByflowControllerId(flowControllerId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public static void DeleteThermoByflowControllerId(int flowControllerId)
        {
            try
            {
                // Same single-call wrapper pattern as the actuator-pump delete.
                dbProject.DeleteThermoByflowControllerId(flowControllerId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Removes configuration and not room controllers from a flow controller
        /// </summary>
        /// <param name="flowControllerId"></param>
        public static void DeleteFlowControllerConfiguration(int flowControllerId)
        {
            try
            {
                // Same order as `DeleteFlowControllerTreeData`, except the peripheral step and the
                // absence of the final controller-row delete.
                DeletePositionInRCInstancesFromFlowController(flowControllerId);
                DeleteInputInstancesFromFlowController(flowControllerId);
                DeleteObjectObiPropertiesFromFlowController(flowControllerId);
                DeleteObjectObisFromFlowController(flowControllerId);
                DeleteOutputInstancesFromFlowController(flowControllerId);
                DeleteThermoListActuatorPumpByFlowControllerId(flowControllerId);
                DeleteThermoListThermoSettingByflowControllerId(flowControllerId);
                DeleteThermoListThermoSlaveSettingByflowControllerId(flowControllerId);
                DeleteThermoByflowControllerId(flowControllerId);
                // Peripherals other than room controllers are removed, and the controller row
                // stays.
                DeleteAllPeripheralsNotRoomControllers(flowControllerId);
                DeleteScenarios(flowControllerId);
                DeleteAdvancedLinksInFlowController(flowControllerId);
                DeleteTransfers(flowControllerId);
                DeleteSystemManagements(flowControllerId);
                DeleteSupervisionsInFlowController(flowControllerId);
                DeleteVirtualKeycardByflowControllerId(flowControllerId);
                DeleteSchedulerByflowControllerId(flowControllerId);
                DeletePmsByflowControllerId(flowControllerId);
                DeleteExternalScenarioByflowControllerId(flowControllerId);

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public static Collection<FlowController> GetFlowControllerListInProject(int projectId)
        {
            Collection<FlowController> flowControllers = new Collection<FlowController>();
            try
            {
                // Walks the same three levels as `GetFlowControllerDefaultName`; every controller
                // is the light form built by `GetFlowControllers`.
                foreach (DataRow space in dbProject.GetProjectSpaceList(projectId).Rows)
                {
                    int spaceId = Convert.ToInt32(space["ElementContainer_Id"]);
                    foreach (FlowController flowController in GetFlowControllers(spaceId))
                    {
                        flowControllers.Add(flowController);
                    }
                }
                DataTable dtbuildingList = dbProject.GetBuildingList(projectId);
                foreach (DataRow building in dtbuildingList.Rows)
                {
                    int buildingId = Convert.ToInt32(building["ElementContainer_Id"]);
                    // Building spaces are found by container type here, while `GetSpacesInProject`
                    // uses `GetSpaces`.
                    foreach (DataRow space in dbProject.GetElementContainerListFromType(buildingId, ContainerType.Space).Rows)
                    {
                        int spaceId = Convert.ToInt32(space["ElementContainer_Id"]);
                        foreach (FlowController flowController in GetFlowControllers(spaceId))
                        {
                            flowControllers.Add(flowController);
                        }
                    }
                    DataTable buildingStoreyList = dbProject.GetBuildingStoreyList(buildingId);
                    foreach (DataRow buildingStorey in buildingStoreyList.Rows)
                    {
                        int buildingStoreyId = Convert.ToInt32(buildingStorey["ElementContainer_Id"]);
                        foreach (DataRow space in dbProject.GetElementContainerListFromType(buildingStoreyId, ContainerType.Space).Rows)
                        {
                            int spaceId = Convert.ToInt32(space["ElementContainer_Id"]);
                            foreach (FlowController flowController in GetFlowControllers(spaceId))
                            {
                                flowControllers.Add(flowController);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            // After a failure, the controllers gathered before it are returned.
            return flowControllers;
        }

        public static bool HasFlowController(int spaceId)
        {
            bool hasFlowController = false;
            try
            {
                // Loads the full list just to count it; a failed query gives false, the same
                // answer as an empty space.
                hasFlowController = dbProject.GetFlowControllerList(spaceId).Rows.Count > 0;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return hasFlowController;
        }

        /// <summary>
        /// Importer use this method to add a flow controller and all its objects
        /// </summary>
        /// <param name="flowControllerToDuplicate"></param>
        public static void ImportFlowController(FlowController flowControllerToDuplicate, int spaceId)
        {
            try
            {
                // If creation fails, this returns -1 and none of the attached objects are copied.
                int flowControllerId = CreateFlowController(flowControllerToDuplicate.ElementName, spaceId, flowControllerToDuplicate.Note, flowControllerToDuplicate.TimeZone);
                if (flowControllerId == -1)
                {
                    // Nothing further is copied for a failed creation.
                    return;
                }
                // Peripherals are copied first, in source order, so their new ids exist before the
                // virtual keycard lists are translated.
                foreach (Peripheral peripheralToDuplicate in flowControllerToDuplicate.peripherals)
                {
                    DuplicatePeripheral(peripheralToDuplicate, flowControllerId, true);
                }
                if (flowControllerToDuplicate.VirtualKeycard.isActive)
                {
                    // The keycard lists hold positions, and position i of the source peripherals
                    // is taken to match position i of lP. For example, door contacts {0, 2} become
                    // {lP[0].peripheralId, lP[2].peripheralId}. A position past the end throws
                    // and, through the outer catch, leaves the controller and its peripherals
                    // created but every later part uncopied.
                    List<Peripheral> lP = GetPeripherals(flowControllerId);
                    List<int> cardRP = new List<int>();
                    foreach (int index in flowControllerToDuplicate.VirtualKeycard.listDoorContact)
                    {
                        // The BacNet mode value passes through unchanged instead of being looked
                        // up as a position.
                        if (index == (int)VKActivationMode.BacNet)
                        {
                            cardRP.Add((int)VKActivationMode.BacNet);
                        }
                        else
                        {
                            cardRP.Add(lP[index].peripheralId);
                        }
                    }
                    // The source object's lists are replaced in place, so after the call they hold
                    // the new peripheral ids.
                    flowControllerToDuplicate.VirtualKeycard.listDoorContact = cardRP;
                    List<int> cardSensor = new List<int>();
                    // Sensor entries have no BacNet case; every entry is treated as a position.
                    foreach (int index in flowControllerToDuplicate.VirtualKeycard.listSensor)
                    {
                        cardSensor.Add(lP[index].peripheralId);
                    }
                    flowControllerToDuplicate.VirtualKeycard.listSensor = cardSensor;
                    DuplicateVirtualKeycard(flowControllerToDuplicate.VirtualKeycard, flowControllerId);
                }
                if (flowControllerToDuplicate.pms.isActive)
                {
                    DuplicatePms(flowControllerToDuplicate.pms, flowControllerId);
                }
                if (flowControllerToDuplicate.externalScenario.isActive)
                {
                    DuplicateExternalScenario(flowControllerToDuplicate.externalScenario, flowControllerId);
                }
                // Schedulers are copied only when exactly five exist; any other count copies none.
                if (flowControllerToDuplicate.schedulers.Count == 5)
                {
                    DuplicateBulkSckeduler(flowControllerToDuplicate.schedulers, flowControllerId);
                }
                // These parts are copied whether or not they are active; each bulk method receives
                // the collection as it is.
                DuplicateBulkAdvancedLink(flowControllerToDuplicate.advancedLinks, flowControllerId);
                DuplicateBulkScenario(flowControllerToDuplicate.scenarios, flowControllerId);
                DuplicateTransfer(flowControllerToDuplicate.TransferSynthesis, flowControllerId);
                DuplicateSystemManagement(flowControllerToDuplicate.SystemManagementSynthesis, flowControllerId);
                DuplicateBulkSupervision(flowControllerToDuplicate.supervisions, flowControllerId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
    }
}
