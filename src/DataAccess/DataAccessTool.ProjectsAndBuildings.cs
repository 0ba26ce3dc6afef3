/*
 * Wraps the project database calls for projects, buildings, storeys and spaces, turning returned
 * rows into Projet, Building, BuildingStorey and Space objects and writing such object trees back.
 * Most public methods catch their own exception, log it through App.managedError at low priority
 * and return a fallback: -1, false, null, "Fail", an empty or partial collection, or the prefix
 * followed by 1. Tree writes walk buildings, then each building's storeys with their spaces, then
 * the spaces placed directly under the building, and reads and deletes follow the same shape. Two
 * static counters notify through one static PropertyChanged event.
 */
using Product_Configuration_Tool.DataModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace Product_Configuration_Tool.DataAccess
{
    /// <summary>
    /// Projets, bâtiments et étages : enveloppes des requêtes de ProjectDatabase.
    /// </summary>
    public partial class DataAccessTool
    {
        /// <summary>
        /// Backing fields of the two counters below; write through the properties, since assigning
        /// a field directly raises no change notice.
        /// </summary>
        private static int _NumberFlowAdv;
        private static int _ConfigurationCount;

        // Progression de la duplication (NumberFlowAdv) et de l'export (ConfigurationCount)
        public static event PropertyChangedEventHandler PropertyChanged;

        public static int NumberFlowAdv
        {
            get { return _NumberFlowAdv; }
            // The event is static, so the sender is null and handlers tell the two counters apart
            // only by the property name in the event arguments.
            set { _NumberFlowAdv = value; PropertyChanged?.Invoke(null, new PropertyChangedEventArgs("NumberFlowAdv")); }
        }

        public static int ConfigurationCount
        {
            get { return _ConfigurationCount; }
            set { _ConfigurationCount = value; PropertyChanged?.Invoke(null, new PropertyChangedEventArgs("ConfigurationCount")); }
        }

        public static DatabaseTransactionPolicy TransactionPolicy
        {
            get { return _TransactionPolicy; }
            // Stores the policy here and hands the same value to dbProject, so this getter reports
            // what dbProject was last given through this setter.
            set { _TransactionPolicy = value; dbProject.TransactionPolicy = value; }
        }

        // Ko des paramètres de l'interface utilisateur et du thermostat esclave (Pct_Bdd) : celui du ko_no_config
        // des références de ce type, -1 sans référence
        public static int GetKoIdForKoObjectUserInterface()
        {
            return GetKoIdForType(PeripheralType.UserInterface);
        }

        public static int GetKoIdForKoObjectThermostatSlave()
        {
            return GetKoIdForType(PeripheralType.ThermostatSlave);
        }

        private static int GetKoIdForType(PeripheralType type)
        {
            // The type is matched by the enum member's name, for example "UserInterface", so
            // type_Descriptor in the products database has to hold exactly that text.
            System.Data.SQLite.SQLiteDataReader reader = MainWindow.bddProducts.Command("SELECT khknc.ko_Id FROM type as t INNER JOIN type_has_reference as thr ON thr.type_Id = t.type_Id INNER JOIN reference as r ON r.reference_Id = thr.reference_Id INNER JOIN ko_has_ko_no_config as khknc ON khknc.ko_no_config_Id = r.ko_no_config_Id WHERE t.type_Descriptor = @type",
                new List<System.Data.SQLite.SQLiteParameter> { new System.Data.SQLite.SQLiteParameter("@type", type.ToString()) });
            // Only the first row is read; if the joins reach several ko for the type, whichever
            // the query yields first is returned, and no row gives -1.
            return reader.Read() ? Convert.ToInt32(reader["ko_Id"]) : -1;
        }

        #region Projets

        private static Projet ProjectFromRow(DataRow row)
        {
            // Every table passed here must have Name, Project_ID, CreationDate, UpdateDate, Lang
            // and Version; a missing column or a date that cannot be converted throws, which the
            // callers catch and log.
            return new Projet(row["Name"].ToString(), Convert.ToInt32(row["Project_ID"]), Convert.ToDateTime(row["CreationDate"]),
                Convert.ToDateTime(row["UpdateDate"]), row["Lang"].ToString(), row["Version"].ToString());
        }

        public static ObservableCollection<Projet> GetProjectsList(string name = null)
        {
            ObservableCollection<Projet> projects = new ObservableCollection<Projet>();
            try
            {
                foreach (DataRow row in dbProject.GetProjectList(name).Rows)
                {
                    projects.Add(ProjectFromRow(row));
                }
            }
            catch (Exception ex)
            {
                // The error is logged and the projects added before it are still returned, so
                // after a failure mid-table the list is partial rather than empty.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return projects;
        }

        /// <summary>
        /// Renvoi le préfixe suivi du plus grand suffixe numérique déjà pris + 1 (préfixe + "1" sinon)
        /// </summary>
        private static string GetDefaultName(string prefix, IEnumerable<string> names, IEnumerable<int> otherSuffixes)
        {
            // Starts from the largest of the extra suffixes, or 0 when none are given, so names
            // and otherSuffixes together set the next number.
            int maxSuffix = otherSuffixes.DefaultIfEmpty(0).Max();
            foreach (string name in names)
            {
                int suffix;
                // A name counts only when the prefix is followed by a whole integer: with prefix
                // "Building", the names Building2, Building10 and BuildingA give 10 and the result
                // is Building11; gaps such as a missing Building3 are not reused.
                if (name.StartsWith(prefix) && int.TryParse(name.Substring(prefix.Length), out suffix) && suffix > maxSuffix)
                {
                    maxSuffix = suffix;
                }
            }
            return prefix + (maxSuffix + 1).ToString();
        }

        private static IEnumerable<string> Names(DataTable table)
        {
            // ToList reads the rows once, so the caller gets a fixed list of names rather than a
            // query over the table.
            return table.Rows.Cast<DataRow>().Select(row => row["Name"].ToString()).ToList();
        }

        public static string GetProjectDefaultName(string prefix)
        {
            // Fallback kept if the query throws, so a name is always returned.
            string defaultName = prefix + "1";
            try
            {
                defaultName = GetDefaultName(prefix, Names(dbProject.GetProjectListDefaultName(prefix)), new int[0]);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return defaultName;
        }

        public static int CreateProject(string name)
        {
            try
            {
                return dbProject.CreateProject(name);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            // -1 marks a failed insert and is what callers get in place of an id.
            return -1;
        }

        public static bool IsProjectAlreadyExisting(string projectName)
        {
            try
            {
                return dbProject.IsProjectAlreadyExisting(projectName);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            // A failed check reports false, the same as a free name.
            return false;
        }

        public static void UpdateProject(Projet project)
        {
            try
            {
                // Only the name is written, matched by ProjectId; the other Projet fields are not
                // saved here.
                dbProject.UpdateProject(project.ProjectId, project.Name);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public static void UpdateDateInProjet(int projectId)
        {
            try
            {
                dbProject.UpdateDateInProjet(projectId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public static void DeleteProject(int projectId)
        {
            try
            {
                dbProject.DeleteProject(projectId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Projet complet : bâtiments, étages, espaces et Flow Controllers avec leur configuration
        /// </summary>
        public static Projet GetProjectFullConfiguration(int projectId)
        {
            Projet project = null;
            try
            {
                foreach (DataRow row in dbProject.GetProject(projectId).Rows)
                {
                    project = ProjectFromRow(row);
                    // The tree is loaded with full Flow Controller configuration; if the query
                    // returned several rows, each replaces project and the last one is kept, and
                    // with no row the result stays null.
                    project.Buildings = GetBuildings(projectId, true);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return project;
        }

        /// <summary>
        /// Remonte les parents de l'élément jusqu'au conteneur rattaché au projet
        /// </summary>
        public static Projet GetProjectFromElementId(int elementId)
        {
            Projet project = null;
            try
            {
                // A non-empty table means elementId is a container attached straight to a project.
                DataTable dtProject = dbProject.GetProjectFromElementContainer(elementId);
                if (dtProject.Rows.Count > 0)
                {
                    project = ProjectFromRow(dtProject.Rows[0]);
                }
                else
                {
                    foreach (DataRow parent in dbProject.GetParentFromElementContainer(elementId).Rows)
                    {
                        // Climbs one level per call: a space 42 in storey 7 in building 3 of
                        // project 1 goes 42, 7, 3 and stops at 3, whose row names project 1. With
                        // several parent rows the last call's result wins, and an element with no
                        // parent and no project gives null.
                        project = GetProjectFromElementId(Convert.ToInt32(parent["ElementContainer_Id"]));
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return project;
        }

        /// <summary>
        /// Copie le projet (nouveau nom "(n)") et son arbre ; "Fail" si arrêtée ou en erreur
        /// </summary>
        public static string DuplicateProject(Projet project)
        {
            try
            {
                int projectId = dbProject.DuplicateProject(project);
                // The new id is published on UC_ListProject before the tree is copied, so it is
                // set even when the copy then fails or is stopped.
                UC.List.UC_ListProject._projectIdDuplicated = projectId;
                // The tree copied is the one held in project.Buildings, not one re-read from the
                // database, and DuplicateSpace decides how each space is written under the new
                // ids.
                CreateBuildingsTreeData(project.Buildings, projectId, DuplicateSpace);
                // stopDuplicate is read only after the whole walk returns, so a stop request
                // changes the reported result to Fail; any exception also ends in Fail below.
                return UC.List.UC_ListProject.stopDuplicate ? "Fail" : "Ok";
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return "Fail";
        }

        /// <summary>
        /// Enregistre un projet jamais sauvegardé et tout son arbre
        /// </summary>
        public static void CreateProjectTreeData(Projet project)
        {
            try
            {
                // CreateProject runs first and its id becomes the parent of every building; each
                // space is created and its Flow Controllers are inserted under the space's new id,
                // keeping their name, note and time zone.
                CreateBuildingsTreeData(project.Buildings, CreateProject(project.Name), (space, parentId) =>
                {
                    int spaceId = CreateSpace(space.ElementName, parentId);
                    foreach (FlowController flowController in space.FlowControllers)
                    {
                        CreateFlowController(flowController.ElementName, spaceId, flowController.Note, flowController.TimeZone);
                    }
                });
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private static void CreateBuildingsTreeData(IEnumerable<Building> buildings, int projectId, Action<Space, int> createSpace)
        {
            // Shared walk for creating and duplicating: per building, its storeys with their
            // spaces, then the spaces placed directly under the building; createSpace gets either
            // the storey id or the building id as parent.
            foreach (Building building in buildings)
            {
                int buildingId = CreateBuilding(building.ElementName, projectId);
                foreach (BuildingStorey buildingStorey in building.BuildingStoreys)
                {
                    int buildingStoreyId = CreateBuildingStorey(buildingStorey.ElementName, buildingId);
                    foreach (Space space in buildingStorey.Spaces)
                    {
                        createSpace(space, buildingStoreyId);
                    }
                }
                foreach (Space space in building.Spaces)
                {
                    createSpace(space, buildingId);
                }
            }
        }

        /// <summary>
        /// Enregistre les noms et les parents de l'arbre du projet
        /// </summary>
        public static void UpdateProjectTreeData(Projet project)
        {
            try
            {
                UpdateProject(project);
                foreach (Building building in project.Buildings)
                {
                    // This call goes to dbProject directly, so an error here leaves the whole loop
                    // and the remaining buildings are not saved; UpdateBuildingStorey logs its own
                    // errors instead, so one bad storey does not stop the walk.
                    dbProject.UpdateBuilding(building.ElementId, building.ElementName, project.ProjectId);
                    foreach (BuildingStorey buildingStorey in building.BuildingStoreys)
                    {
                        UpdateBuildingStorey(buildingStorey, building.ElementId);
                        // Each element is written with its current parent id from the in-memory
                        // tree, so an element moved to another storey or building is re-parented
                        // in the database.
                        UpdateSpacesTreeData(buildingStorey.Spaces, buildingStorey.ElementId);
                    }
                    UpdateSpacesTreeData(building.Spaces, building.ElementId);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private static void UpdateSpacesTreeData(ObservableCollection<Space> spaces, int parentId)
        {
            foreach (Space space in spaces)
            {
                UpdateSpace(space, parentId);
            }
        }

        #endregion

        #region Bâtiments, étages et espaces

        public static string GetBuildingDefaultName(string prefix, int projectId)
        {
            string defaultName = prefix + "1";
            try
            {
                // Only building names under this project that start with the prefix are looked at.
                defaultName = GetDefaultName(prefix, Names(dbProject.GetElementContainerListUnderProjectByPrefix(ContainerType.Building, prefix, projectId)), new int[0]);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return defaultName;
        }

        public static string GetBuildingStoreyDefaultName(string prefix, int projectId)
        {
            string defaultName = prefix + "1";
            try
            {
                List<int> suffixes = new List<int>();
                foreach (DataRow building in dbProject.GetBuildingList(projectId).Rows)
                {
                    // Storey numbers are counted across the whole project: one max suffix per
                    // building, taken from GetMaxIndexSuffixInDeep.
                    suffixes.Add(dbProject.GetMaxIndexSuffixInDeep(ContainerType.BuildingStorey, prefix, Convert.ToInt32(building["ElementContainer_Id"])));
                }
                // No names are passed, so the result is the largest suffix plus 1: buildings
                // giving 3 and 5 yield prefix + "6", and a project with no building gives prefix +
                // "1".
                defaultName = GetDefaultName(prefix, new string[0], suffixes);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return defaultName;
        }

        public static int CreateBuilding(string name, int projectId)
        {
            try
            {
                return dbProject.CreateBuilding(name, projectId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return -1;
        }

        public static int CreateBuildingStorey(string name, int buildingId)
        {
            try
            {
                // Storeys and spaces share CreateElementContainer and differ only in the
                // ContainerType stored.
                return dbProject.CreateElementContainer(name, buildingId, ContainerType.BuildingStorey);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return -1;
        }

        public static int CreateSpace(string name, int parentId)
        {
            try
            {
                // parentId may be a storey or a building, since spaces can hang under either.
                return dbProject.CreateElementContainer(name, parentId, ContainerType.Space);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return -1;
        }

        // Import : les éléments créés, avec leurs nouveaux Id
        public static ObservableCollection<Building> CreateListBuilding(ObservableCollection<Building> buildings, int projectId)
        {
            // Only names are copied: each building is inserted now, while the collection is
            // filled, and the returned objects carry the new ids (or -1) but no storeys or spaces.
            return new ObservableCollection<Building>(buildings.Select(b => new Building(b.ElementName, CreateBuilding(b.ElementName, projectId))));
        }

        public static ObservableCollection<BuildingStorey> CreateListBuildingStorey(ObservableCollection<BuildingStorey> buildingStoreys, int buildingId)
        {
            return new ObservableCollection<BuildingStorey>(buildingStoreys.Select(bs => new BuildingStorey(bs.ElementName, CreateBuildingStorey(bs.ElementName, buildingId))));
        }

        public static ObservableCollection<Space> CreateListSpace(ObservableCollection<Space> spaces, int parentId)
        {
            return new ObservableCollection<Space>(spaces.Select(s => new Space(s.ElementName, CreateSpace(s.ElementName, parentId))));
        }

        public static void UpdateBuildingStorey(BuildingStorey buildingStorey, int buildingId)
        {
            try
            {
                // Writes both the name and the parent, so this also moves a storey to another
                // building.
                dbProject.UpdateElementContainer(buildingStorey.ElementId, buildingStorey.ElementName, buildingId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Bâtiments du projet avec étages et espaces ; Flow Controllers complets si fullConfiguration
        /// </summary>
        public static ObservableCollection<Building> GetBuildings(int projectId, bool fullConfiguration = false)
        {
            ObservableCollection<Building> buildings = new ObservableCollection<Building>();
            try
            {
                // fullConfiguration is handed down to every space list; an exception part-way is
                // logged and the buildings finished so far are returned.
                foreach (DataRow row in dbProject.GetBuildingList(projectId).Rows)
                {
                    Building building = new Building(row["Name"].ToString(), Convert.ToInt32(row["ElementContainer_Id"]));
                    foreach (DataRow storeyRow in dbProject.GetBuildingStoreyList(building.ElementId).Rows)
                    {
                        BuildingStorey buildingStorey = new BuildingStorey(storeyRow["Name"].ToString(), Convert.ToInt32(storeyRow["ElementContainer_Id"]));
                        buildingStorey.Spaces = GetSpaces(buildingStorey.ElementId, fullConfiguration);
                        building.BuildingStoreys.Add(buildingStorey);
                    }
                    building.Spaces = GetSpaces(building.ElementId, fullConfiguration);
                    buildings.Add(building);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return buildings;
        }

        public static ObservableCollection<BuildingStorey> GetBuildingStoreysInProject(int projectId)
        {
            // Loads every building with its spaces and Flow Controllers only to keep the storeys,
            // in building order.
            return new ObservableCollection<BuildingStorey>(GetBuildings(projectId).SelectMany(b => b.BuildingStoreys));
        }

        private static ObservableCollection<Space> SpacesFromTable(DataTable table, bool fullConfiguration)
        {
            ObservableCollection<Space> spaces = new ObservableCollection<Space>();
            foreach (DataRow row in table.Rows)
            {
                Space space = new Space(row["Name"].ToString(), Convert.ToInt32(row["ElementContainer_Id"]));
                // No catch here, in GetSpaces or in GetProjectSpaceList, so a failing query
                // reaches their caller; called from GetBuildings, it is logged there.
                space.FlowControllers = fullConfiguration ? GetFlowControllersFullConfiguration(space.ElementId) : GetFlowControllers(space.ElementId);
                spaces.Add(space);
            }
            return spaces;
        }

        public static ObservableCollection<Space> GetSpaces(int parentId, bool fullConfiguration = false)
        {
            return SpacesFromTable(dbProject.GetSpaceList(parentId), fullConfiguration);
        }

        public static ObservableCollection<Space> GetProjectSpaceList(int projectId)
        {
            return SpacesFromTable(dbProject.GetProjectSpaceList(projectId), false);
        }

        public static ObservableCollection<FlowController> GetBuildingStoreyFlowControllerList(int buildingStoreyId)
        {
            // Takes the Flow Controllers of the spaces directly under the given container, which
            // may be a storey or a building.
            return new ObservableCollection<FlowController>(GetSpaces(buildingStoreyId).SelectMany(s => s.FlowControllers));
        }

        public static ObservableCollection<FlowController> GetBuildingFlowControllerList(int buildingId)
        {
            // The building's own spaces come first, then each storey's in the order the storey
            // list is returned.
            List<FlowController> flowControllers = GetBuildingStoreyFlowControllerList(buildingId).ToList();
            foreach (DataRow storey in dbProject.GetBuildingStoreyList(buildingId).Rows)
            {
                flowControllers.AddRange(GetBuildingStoreyFlowControllerList(Convert.ToInt32(storey["ElementContainer_Id"])));
            }
            return new ObservableCollection<FlowController>(flowControllers);
        }

        public static void DeleteBuildingStoreyTreeData(BuildingStorey buildingStorey)
        {
            try
            {
                foreach (Space space in buildingStorey.Spaces)
                {
                    DeleteSpaceTreeData(space);
                }
                // Runs after the spaces are gone; an Id of 0 or less means the storey never got a
                // database row, so only its spaces are removed.
                if (buildingStorey.ElementId > 0)
                {
                    dbProject.DeleteElementContainer(buildingStorey.ElementId);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public static void DeleteBuildingTreeData(Building building)
        {
            try
            {
                foreach (BuildingStorey buildingStorey in building.BuildingStoreys)
                {
                    // DeleteBuildingStoreyTreeData logs its own errors, so a failing storey does
                    // not stop the rest of the building from being deleted.
                    DeleteBuildingStoreyTreeData(buildingStorey);
                }
                foreach (Space space in building.Spaces)
                {
                    DeleteSpaceTreeData(space);
                }
                if (building.ElementId > 0)
                {
                    dbProject.DeleteElementContainer(building.ElementId);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        #endregion
    }
}
