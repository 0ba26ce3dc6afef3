using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Derives from GenericDatabase, whose connectionUrl and command helpers (CommandDataTable,
    /// CommandInsert, CommandParametrized) run every query here except the upgrade steps, which use
    /// a connection of their own.
    /// </summary>
    public class ProjectDatabaseStructure : GenericDatabase
    {
        #region attributes

        /// <summary>
        /// Static and created once for the type, so every instance shares the same ProjectDatabase;
        /// only its GetIndexFromProjectBase is used here, and an empty result table is taken to
        /// mean that the named index is absent.
        /// </summary>
        public static ProjectDatabase dbProject = new ProjectDatabase();

        #endregion

        #region Ctor

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public ProjectDatabaseStructure()
        {
            // UpgradeDatabaseStructure builds its connection string from this path by prefixing
            // "Data Source=".
            connectionUrl = ApplicationSettings.SystemDirPath + "\\Project.db";
        }

        #endregion

        #region private methods

        /// <summary>
        /// Récupère les informations d'étude des champs d'une table
        /// </summary>
        /// <param name="tableName">Nom de la table à étudier</param>
        private DataTable GetColumnsTable(string tableName)
        {

            // Starts empty so that a failure below still hands callers a table rather than null;
            // IsExistingTable reads that empty table as "no such table".
            DataTable dataTable = new DataTable();

            // The name is embedded as a quoted SQL string literal, so single quotes are doubled
            // and null becomes an empty name: a'b becomes 'a''b'. SQLite answers with one row per
            // column (cid, name, type, notnull, dflt_value, pk) and with no rows at all for a
            // table that does not exist.
            try
            {

                // The table information can be fetched using the following syntax
                // pragma table_info(your_table_name)
                string selectQuery = "pragma table_info('" + (tableName ?? string.Empty).Replace("'", "''") + "');";

                // Retrieve Column names from SQLite
                dataTable = CommandDataTable(selectQuery);

            }
            catch (Exception ex)
            {
                // Logged at low priority and swallowed; the caller still receives the table
                // created above.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);

            }

            return dataTable;
        }

        /// <summary>
        /// Récupère l'index du nom du champ dans une datatable issue 
        /// d'une étude des champs d'une table de base de données
        /// </summary>
        private int GetNameIndex(DataTable dataTable)
        {

            String dataFiledMatch = "name";
            try
            {
                for (int colIndex = 0; colIndex < dataTable.Columns.Count; colIndex++)
                {
                    if (dataTable.Columns[colIndex].ColumnName == dataFiledMatch)
                    {
                        return colIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);

            }

            // Returned when no column is called "name". IsExistingColumnInTable only uses the
            // index inside its row loop, where -1 would throw into its catch and give false.
            return -1;
        }

        /// <summary>
        /// Cette méthode permet de savoir si la colonne columnName existe bien dans la table tableName.
        /// </summary>
        /// <param name="tableName">table qui servira de base à la vérification</param>
        /// <param name="columnName">la colonne dont l'existence doit être vérifiée</param>
        private bool IsExistingColumnInTable(String tableName, string columnName)
        {
            bool isColumnsExisteInTable = false;
            try
            {

                DataTable dataTable = GetColumnsTable(tableName);
                int nameColIndex = GetNameIndex(dataTable);

                // Each row describes one column of the table; for Thermo one row holds name
                // PlantType with type VARCHAR.
                for (int rowIdx = 0; rowIdx < dataTable.Rows.Count; rowIdx++)
                {
                    // Ordinal C# equality, so the match is case-sensitive even though SQLite
                    // compares column names without regard to case: an existing column "type" does
                    // not count as "Type".
                    if (columnName == dataTable.Rows[rowIdx].ItemArray[nameColIndex].ToString())
                    {
                        isColumnsExisteInTable = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);

            }
            return isColumnsExisteInTable;
        }

        /// <summary>
        /// Cette méthode permet de savoir si la table tableName existe bien
        /// </summary>
        private bool IsExistingTable(String tableName)
        {
            var isTableExisteInDB = false;
            try
            {
                isTableExisteInDB = GetColumnsTable(tableName).Rows.Count > 0;

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);

            }

            return isTableExisteInDB;

        }

        #endregion

        #region public methods
        /// <summary>
        /// Mets à jour la structure de la base et les données en fonction de la version de base de données
        /// </summary>
        /// <param name="dataBaseVersionSupported">The current data base version supported</param>
        public void UpgradeProjectDatabaseIfNeeded(String dataBaseVersionSupported)
        {
            // The stored version is not written here. Only UpdateDatabaseVersion writes it, so
            // IsDatabaseUpgradeNeeded keeps returning true until that method is called with the
            // new version.
            try
            {
                // UpgradeDatabaseStructure rolls back its own transaction on a failed step and
                // rethrows, so this catch logs that failure as well as one to open the connection
                // or to begin the transaction.
                UpgradeDatabaseStructure();
            }
            catch (Exception ex)
            {
                // Because the failure is swallowed, a caller cannot tell from this method whether
                // the upgrade committed.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);

            }
        }


        /// <summary>
        /// Is the database upgrade needed
        /// </summary>
        /// <param name="dataBaseVersionSupported">The current data base version supported</param>
        public bool IsDatabaseUpgradeNeeded(String dataBaseVersionSupported)
        {
            // Stays false if anything below throws, so an error reads as "no upgrade needed".
            bool upgradeSQLStructureIsNeeded = false;
            try
            {
                // On a file without the version table, this check-only method also writes to the
                // database, creating the table and its single version row.
                if (!IsExistingTable("DatabaseInformation"))
                {
                    // Empty list; neither statement takes parameters.
                    List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
                    string requette = "CREATE TABLE DatabaseInformation (InformationName VARCHAR, InformationValue VARCHAR)";
                    CommandInsert(requette, parameterList);

                    // Only InformationName is set, so InformationValue starts as NULL.
                    // GetCurrentDatabaseVersion reads that back as an empty string.
                    requette = "INSERT INTO DatabaseInformation(InformationName) VALUES('DatabaseVersion')";
                    CommandInsert(requette, parameterList);

                    // A freshly created version table always means an upgrade, whatever version is
                    // supported. If the CREATE succeeded but the INSERT failed, the catch returns
                    // false now; on the next call the table exists with no version row, the stored
                    // version reads as "", and any non-empty supported version differs.
                    upgradeSQLStructureIsNeeded = true;

                }
                else
                {
                    // Si la version de base de données actuelle n'est pas la même que celle gérée par l'IHM
                    // On force la mise à jour des données
                    upgradeSQLStructureIsNeeded = (GetCurrentDatabaseVersion() != dataBaseVersionSupported);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);

            }
            // The comparison is exact, ordinal text: stored "4" against supported "4" gives false,
            // while "4" against "4.0" gives true.
            return upgradeSQLStructureIsNeeded;

        }

        /// <summary>
        /// Get the current database version
        /// </summary>
        public string GetCurrentDatabaseVersion()
        {
            // Returned when no row is named DatabaseVersion or the query fails.
            string currentDataBaseStructureVersion = "";

            try
            {
                // All rows are read and filtered here in C#; if several rows are named
                // DatabaseVersion, the break keeps the first one returned.
                string searchFlowQuery = "SELECT * FROM DatabaseInformation";
                DataTable dataTable = CommandDataTable(searchFlowQuery);
                foreach (DataRow row in dataTable.Rows)
                {
                    // If the table lacks an InformationName or InformationValue column, the
                    // DataRow indexer throws and the catch leaves the result as "".
                    if (row["InformationName"].ToString() == "DatabaseVersion")
                    {
                        // A NULL value arrives as DBNull, whose ToString is the empty string.
                        currentDataBaseStructureVersion = row["InformationValue"].ToString();
                        break;

                    }
                }

            }

            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);

            }

            return currentDataBaseStructureVersion;

        }

        /// <summary>
        /// Update the current database version
        /// </summary>
        /// <param name="dataBaseVersionSupported">The current database version supported</param>
        public void UpdateDatabaseVersion(String dataBaseVersionSupported)
        {
            try
            {

                List<SQLiteParameter> paramList = new List<SQLiteParameter>();

                // Changes every row named DatabaseVersion. If no such row exists, zero rows change
                // without an error and the version is not recorded, so this relies on the row
                // inserted by IsDatabaseUpgradeNeeded.
                string searchDatabaseVersionQuery = "UPDATE DatabaseInformation SET InformationValue=@DatabaseVersion WHERE InformationName='DatabaseVersion'";

                // Passed as a parameter, so quotes inside the version text need no escaping.
                SQLiteParameter paramDatabaseVersion = new SQLiteParameter("@DatabaseVersion");
                paramDatabaseVersion.Value = dataBaseVersionSupported;
                paramList.Add(paramDatabaseVersion);

                CommandParametrized(searchDatabaseVersionQuery, paramList);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

        }

        /// <summary>
        /// Upgrade the data base structure
        /// </summary>
        public void UpgradeDatabaseStructure()
        {
            // A dedicated connection lets every schema change below run on the one connection that
            // owns the transaction.
            SQLiteConnection sqliteConnection = new SQLiteConnection();
            sqliteConnection.ConnectionString = "Data Source=" + connectionUrl;
            sqliteConnection.Open();

            // Everything up to Commit is applied together or not at all; SQLite allows CREATE,
            // ALTER, DROP and RENAME inside a transaction and rolls them back with it.
            SQLiteTransaction transaction = sqliteConnection.BeginTransaction();
            // One command is reused for every step, with only CommandText changing. SQLite allows
            // one transaction per connection, so statements run through it take part in the
            // transaction opened above.
            SQLiteCommand sqliteCommand = new SQLiteCommand(sqliteConnection);

            try
            {

                // The existence checks go through the inherited helpers or dbProject, not through
                // sqliteCommand, so they are issued outside this transaction.
                if (!IsExistingTable("UserSettings"))
                {

                    sqliteCommand.CommandText = @"
                        CREATE TABLE 
                            UserSettings (
                                UserSettings_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, 
                                Element_Id INTEGER,
                                ParameterIndex INTEGER, 
                                ParameterValue VARCHAR
                              )";
                    sqliteCommand.ExecuteNonQuery();

                }
                // Created before the add-column steps on Thermo further down; a new Thermo has
                // none of those columns, so those steps add them and it ends up with the same
                // columns as an upgraded one.
                if (!IsExistingTable("Thermo"))
                {

                    sqliteCommand.CommandText = @"CREATE TABLE Thermo (Thermo_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, Element_Id INTEGER, PlantType VARCHAR, HeatingType VARCHAR, CoolingType VARCHAR, Zone INTEGER)";
                    sqliteCommand.ExecuteNonQuery();
                }

                if (!IsExistingTable("ActuatorPumpSetting"))
                {

                    // Must stay ahead of the NameIdsNameFunction and NameModuleNameFunction steps,
                    // which alter this table.
                    sqliteCommand.CommandText = @"CREATE TABLE ActuatorPumpSetting (ActuatorPumpSetting_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, Thermo_Id INTEGER, Actuator_Id VARCHAR DEFAULT (null), NameFunction VARCHAR DEFAULT (null), Number INTEGER, TypeActuatorPump VARCHAR DEFAULT (null))";
                    sqliteCommand.ExecuteNonQuery();

                }

                if (!IsExistingTable("ThermoSetting"))
                {

                    sqliteCommand.CommandText = @"CREATE TABLE ThermoSetting (ThermoSetting_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, Thermo_Id INTEGER, IndexParam INTEGER DEFAULT (null), Value VARCHAR)";
                    sqliteCommand.ExecuteNonQuery();

                }

                if (!IsExistingTable("ThermoSlaveSetting"))
                {

                    // Same shape as ThermoSetting, including the key column name ThermoSetting_Id.
                    sqliteCommand.CommandText = @"CREATE TABLE ThermoSlaveSetting (ThermoSetting_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, Thermo_Id INTEGER, IndexParam INTEGER DEFAULT (null), Value VARCHAR)";
                    sqliteCommand.ExecuteNonQuery();

                }

                if (!IsExistingTable("Scheduler"))
                {

                    // Hour is quoted with backticks, which SQLite accepts as identifier quoting.
                    sqliteCommand.CommandText = "CREATE TABLE Scheduler (Scheduler_Id INTEGER PRIMARY KEY  AUTOINCREMENT  NOT NULL  UNIQUE , FlowController_Id INTEGER NOT NULL , SceneName VARCHAR, `Hour` VARCHAR, Minutes VARCHAR, IsActive BOOL, NameInstance VARCHAR, NumInstance VARCHAR, IsOccupied BOOL, IsOccupiedShort BOOL, IsOccupiedLong BOOL, IsOccupiedRelease BOOL, IsToggle1 BOOL, IsToggle2 BOOL)";
                    sqliteCommand.ExecuteNonQuery();

                }

                if (!IsExistingTable("DayMonth"))
                {

                    // Rows point to Scheduler through Scheduler_Id; no foreign key is declared.
                    sqliteCommand.CommandText = "CREATE TABLE DayMonth (DayMonth_Id INTEGER PRIMARY KEY  AUTOINCREMENT  NOT NULL  UNIQUE , IsChecked BOOL NOT NULL, IsDay BOOL NOT NULL , Scheduler_Id INTEGER NOT NULL)";
                    sqliteCommand.ExecuteNonQuery();

                }

                // ScenarioScene is not created in this method, so it must already exist. If it is
                // absent, the check returns false, the ALTER fails and the whole upgrade rolls
                // back. The same holds for FlowController, InputInstance, SystemManagement,
                // Supervision, Element, Project and the tables indexed below.
                if (!IsExistingColumnInTable("ScenarioScene", "NameIdsPriority"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE ScenarioScene ADD COLUMN NameIdsPriority VARCHAR";
                    sqliteCommand.ExecuteNonQuery();

                }

                if (!IsExistingColumnInTable("ScenarioScene", "NameModulePriority"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE ScenarioScene ADD COLUMN NameModulePriority VARCHAR";
                    sqliteCommand.ExecuteNonQuery();

                }

                if (!IsExistingColumnInTable("ActuatorPumpSetting", "NameIdsNameFunction"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE ActuatorPumpSetting ADD COLUMN NameIdsNameFunction VARCHAR";
                    sqliteCommand.ExecuteNonQuery();

                }

                if (!IsExistingColumnInTable("ActuatorPumpSetting", "NameModuleNameFunction"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE ActuatorPumpSetting ADD COLUMN NameModuleNameFunction VARCHAR";
                    sqliteCommand.ExecuteNonQuery();

                }

                // The check spells VirtualKeycard and the CREATE spells VirtualKeyCard; SQLite
                // compares table names without regard to ASCII case, so both refer to the same
                // table.
                if (!IsExistingTable("VirtualKeycard"))
                {

                    sqliteCommand.CommandText = "CREATE TABLE VirtualKeyCard (VirtualKeycard_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, FlowController_Id INTEGER, IsActive BOOL, TempoWithoutPresence INTEGER, TempoWithPresence INTEGER, Sensor_Id1 INTEGER, Sensor_Id2 INTEGER, Sensor_Id3 INTEGER, DoorContact_Id1 INTEGER, DoorContact_Id2 INTEGER, DoorContact_Id3 INTEGER)";
                    sqliteCommand.ExecuteNonQuery();
                }
                // ADD COLUMN always appends at the end of the table, so Sensor_Id4 to Sensor_Id10
                // come after DoorContact_Id3, not next to Sensor_Id3.
                if (!IsExistingColumnInTable("VirtualKeyCard", "Sensor_Id4"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE VirtualKeyCard ADD COLUMN Sensor_Id4 INTEGER";
                    sqliteCommand.ExecuteNonQuery();
                }
                if (!IsExistingColumnInTable("VirtualKeyCard", "Sensor_Id5"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE VirtualKeyCard ADD COLUMN Sensor_Id5 INTEGER";
                    sqliteCommand.ExecuteNonQuery();
                }
                if (!IsExistingColumnInTable("VirtualKeyCard", "Sensor_Id6"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE VirtualKeyCard ADD COLUMN Sensor_Id6 INTEGER";
                    sqliteCommand.ExecuteNonQuery();
                }
                if (!IsExistingColumnInTable("VirtualKeyCard", "Sensor_Id7"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE VirtualKeyCard ADD COLUMN Sensor_Id7 INTEGER";
                    sqliteCommand.ExecuteNonQuery();
                }
                if (!IsExistingColumnInTable("VirtualKeyCard", "Sensor_Id8"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE VirtualKeyCard ADD COLUMN Sensor_Id8 INTEGER";
                    sqliteCommand.ExecuteNonQuery();
                }
                if (!IsExistingColumnInTable("VirtualKeyCard", "Sensor_Id9"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE VirtualKeyCard ADD COLUMN Sensor_Id9 INTEGER";
                    sqliteCommand.ExecuteNonQuery();
                }
                if (!IsExistingColumnInTable("VirtualKeyCard", "Sensor_Id10"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE VirtualKeyCard ADD COLUMN Sensor_Id10 INTEGER";
                    sqliteCommand.ExecuteNonQuery();
                }

                // Thermo gains a NameIds and NameModule column for each of its PlantType,
                // HeatingType and CoolingType values.
                if (!IsExistingColumnInTable("Thermo", "NameIdsPlantType"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE Thermo ADD COLUMN NameIdsPlantType VARCHAR";
                    sqliteCommand.ExecuteNonQuery();
                }
                if (!IsExistingColumnInTable("Thermo", "NameModulePlantType"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE Thermo ADD COLUMN NameModulePlantType VARCHAR";
                    sqliteCommand.ExecuteNonQuery();
                }
                if (!IsExistingColumnInTable("Thermo", "NameIdsHeatingType"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE Thermo ADD COLUMN NameIdsHeatingType VARCHAR";
                    sqliteCommand.ExecuteNonQuery();
                }
                if (!IsExistingColumnInTable("Thermo", "NameModuleHeatingType"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE Thermo ADD COLUMN NameModuleHeatingType VARCHAR";
                    sqliteCommand.ExecuteNonQuery();
                }
                if (!IsExistingColumnInTable("Thermo", "NameIdsCoolingType"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE Thermo ADD COLUMN NameIdsCoolingType VARCHAR";
                    sqliteCommand.ExecuteNonQuery();
                }
                if (!IsExistingColumnInTable("Thermo", "NameModuleCoolingType"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE Thermo ADD COLUMN NameModuleCoolingType VARCHAR";
                    sqliteCommand.ExecuteNonQuery();
                }

                // VirtualKeyCard gains the same instance and occupancy columns that Scheduler, Pms
                // and ExternalScenario declare in their CREATE statements.
                if (!IsExistingColumnInTable("VirtualKeyCard", "NameInstance"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE VirtualKeyCard ADD COLUMN NameInstance VARCHAR";
                    sqliteCommand.ExecuteNonQuery();
                }
                if (!IsExistingColumnInTable("VirtualKeyCard", "NumInstance"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE VirtualKeyCard ADD COLUMN NumInstance VARCHAR";
                    sqliteCommand.ExecuteNonQuery();
                }
                if (!IsExistingColumnInTable("VirtualKeyCard", "IsOccupied"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE VirtualKeyCard ADD COLUMN IsOccupied BOOL";
                    sqliteCommand.ExecuteNonQuery();
                }
                if (!IsExistingColumnInTable("VirtualKeyCard", "IsOccupiedShort"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE VirtualKeyCard ADD COLUMN IsOccupiedShort BOOL";
                    sqliteCommand.ExecuteNonQuery();
                }
                if (!IsExistingColumnInTable("VirtualKeyCard", "IsOccupiedLong"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE VirtualKeyCard ADD COLUMN IsOccupiedLong BOOL";
                    sqliteCommand.ExecuteNonQuery();
                }
                if (!IsExistingColumnInTable("VirtualKeyCard", "IsOccupiedRelease"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE VirtualKeyCard ADD COLUMN IsOccupiedRelease BOOL";
                    sqliteCommand.ExecuteNonQuery();
                }
                if (!IsExistingColumnInTable("VirtualKeyCard", "IsToggle1"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE VirtualKeyCard ADD COLUMN IsToggle1 BOOL";
                    sqliteCommand.ExecuteNonQuery();
                }
                if (!IsExistingColumnInTable("VirtualKeyCard", "IsToggle2"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE VirtualKeyCard ADD COLUMN IsToggle2 BOOL";
                    sqliteCommand.ExecuteNonQuery();
                }

                if (!IsExistingColumnInTable("FlowController", "TimeZone"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE FlowController ADD COLUMN TimeZone VARCHAR";
                    sqliteCommand.ExecuteNonQuery();
                }

                if (!IsExistingColumnInTable("InputInstance", "IsInScenario"))
                {

                    // With DEFAULT 0, existing rows read 0 for the new column; columns added
                    // without a DEFAULT read NULL in existing rows.
                    sqliteCommand.CommandText = "ALTER TABLE InputInstance ADD COLUMN IsInScenario BOOL DEFAULT 0";
                    sqliteCommand.ExecuteNonQuery();
                }

                if (!IsExistingColumnInTable("SystemManagement", "IsBacnetOpen"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE SystemManagement ADD COLUMN IsBacnetOpen BOOL DEFAULT 0";
                    sqliteCommand.ExecuteNonQuery();
                }

                if (!IsExistingTable("Pms"))
                {
                    sqliteCommand.CommandText = "CREATE TABLE Pms (Pms_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, FlowController_Id INTEGER NOT NULL, IsActive BOOL,  NameInstance VARCHAR, NumInstance VARCHAR, IsOccupied BOOL, IsOccupiedShort BOOL, IsOccupiedLong BOOL, IsOccupiedRelease BOOL, IsToggle1 BOOL, IsToggle2 BOOL)";
                    sqliteCommand.ExecuteNonQuery();
                }

                if (!IsExistingTable("ExternalScenario"))
                {
                    sqliteCommand.CommandText = "CREATE TABLE ExternalScenario (ExternalScenario_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, FlowController_Id INTEGER NOT NULL, IsActive BOOL,  ScenarioName1 VARCHAR,  ScenarioName2 VARCHAR,  ScenarioName3 VARCHAR,  ScenarioName4 VARCHAR,  ScenarioName5 VARCHAR, NameInstance VARCHAR, NumInstance VARCHAR, IsOccupied BOOL, IsOccupiedShort BOOL, IsOccupiedLong BOOL, IsOccupiedRelease BOOL, IsToggle1 BOOL, IsToggle2 BOOL)";
                    sqliteCommand.ExecuteNonQuery();
                }

                // The trigger and release events each get four columns: name, NameIds, NameModule
                // and selected position.
                if (!IsExistingColumnInTable("Supervision", "TriggerEventName"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE Supervision ADD COLUMN TriggerEventName VARCHAR";
                    sqliteCommand.ExecuteNonQuery();
                }

                if (!IsExistingColumnInTable("Supervision", "TriggerEventNameIds"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE Supervision ADD COLUMN TriggerEventNameIds VARCHAR";
                    sqliteCommand.ExecuteNonQuery();
                }

                if (!IsExistingColumnInTable("Supervision", "TriggerEventNameModule"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE Supervision ADD COLUMN TriggerEventNameModule VARCHAR";
                    sqliteCommand.ExecuteNonQuery();
                }

                if (!IsExistingColumnInTable("Supervision", "TriggerSelectedPosition"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE Supervision ADD COLUMN TriggerSelectedPosition VARCHAR";
                    sqliteCommand.ExecuteNonQuery();
                }

                if (!IsExistingColumnInTable("Supervision", "ReleaseEventName"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE Supervision ADD COLUMN ReleaseEventName VARCHAR";
                    sqliteCommand.ExecuteNonQuery();
                }

                if (!IsExistingColumnInTable("Supervision", "ReleaseEventNameIds"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE Supervision ADD COLUMN ReleaseEventNameIds VARCHAR";
                    sqliteCommand.ExecuteNonQuery();
                }

                if (!IsExistingColumnInTable("Supervision", "ReleaseEventNameModule"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE Supervision ADD COLUMN ReleaseEventNameModule VARCHAR";
                    sqliteCommand.ExecuteNonQuery();
                }

                if (!IsExistingColumnInTable("Supervision", "ReleaseSelectedPosition"))
                {

                    sqliteCommand.CommandText = "ALTER TABLE Supervision ADD COLUMN ReleaseSelectedPosition VARCHAR";
                    sqliteCommand.ExecuteNonQuery();
                }

                // Runs when Element has no column named exactly "Type". The table is rebuilt
                // rather than altered because SQLite's ADD COLUMN cannot add a NOT NULL column
                // that lacks a non-null default.
                if (!IsExistingColumnInTable("Element", "Type"))
                {
                    sqliteCommand.CommandText = "CREATE TABLE Element1 (Element_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL , Identifier VARCHAR , FlowController_Id INTEGER, Name VARCHAR, MediaType_Id INTEGER NOT NULL , Version VARCHAR, Reference VARCHAR, Type VARCHAR NOT NULL , NbUnit INTEGER, NameIds VARCHAR, NameModule VARCHAR, IndexPeripheral INTEGER, ElementType VARCHAR)";
                    sqliteCommand.ExecuteNonQuery();

                    // The copy is positional: the old table's eighth column lands in Type. The old
                    // Element must therefore have these 13 columns in this order, or the INSERT
                    // fails and the upgrade rolls back.
                    sqliteCommand.CommandText = "INSERT INTO Element1 SELECT * FROM Element";
                    sqliteCommand.ExecuteNonQuery();

                    // REPLACE works on substrings, so every '0' becomes 'Out' and the next
                    // statement turns every '1' into 'In'. '0' gives 'Out', '1' gives 'In', and
                    // '10' gives '1Out' and then 'InOut'. Neither replacement contains a digit, so
                    // the second update does not touch the output of the first.
                    sqliteCommand.CommandText = "UPDATE Element1 SET Type= REPLACE (Type,'0','Out')";
                    sqliteCommand.ExecuteNonQuery();


                    sqliteCommand.CommandText = "UPDATE Element1 SET Type= REPLACE (Type,'1','In')";
                    sqliteCommand.ExecuteNonQuery();

                    // Dropping the old table also drops any indexes and triggers defined on it.
                    sqliteCommand.CommandText = "DROP TABLE  Element";
                    sqliteCommand.ExecuteNonQuery();

                    // After the rename the guard above finds Type, so later runs skip this block.
                    sqliteCommand.CommandText = "ALTER TABLE  Element1 RENAME TO  Element";
                    sqliteCommand.ExecuteNonQuery();

                    // RoomController rows are set to InOut whatever the 0/1 mapping gave them.
                    sqliteCommand.CommandText = "UPDATE Element SET Type='InOut' WHERE ElementType ='RoomController'";
                    sqliteCommand.ExecuteNonQuery();
                }

                // SQLite accepts the single-quoted index, table and column names as identifiers
                // here. An existing index of that name would make CREATE INDEX fail, so this
                // lookup must report it.
                if (dbProject.GetIndexFromProjectBase("IndexOBIpptyOBIid").Rows.Count == 0)
                {
                    sqliteCommand.CommandText = "CREATE INDEX 'IndexOBIpptyOBIid' ON 'ObjectObiProperty' ('ObjectObi_Id')";
                    sqliteCommand.ExecuteNonQuery();

                }

                if (dbProject.GetIndexFromProjectBase("IndexOBIElement_Id").Rows.Count == 0)
                {
                    sqliteCommand.CommandText = "CREATE INDEX 'IndexOBIElement_Id' ON 'ObjectObi' ('Element_Id')";
                    sqliteCommand.ExecuteNonQuery();

                }

                if (dbProject.GetIndexFromProjectBase("IndexInputInstanceElement_Id").Rows.Count == 0)
                {
                    sqliteCommand.CommandText = "CREATE INDEX 'IndexInputInstanceElement_Id' ON 'InputInstance' ('Element_Id')";
                    sqliteCommand.ExecuteNonQuery();
                }

                if (dbProject.GetIndexFromProjectBase("IndexScenarioOutputInstance").Rows.Count == 0)
                {
                    sqliteCommand.CommandText = "CREATE INDEX 'IndexScenarioOutputInstance' ON 'ScenarioOutputInstance' ('Scenario_Id')";
                    sqliteCommand.ExecuteNonQuery();
                }

                if (dbProject.GetIndexFromProjectBase("IndexContainerTypeName").Rows.Count == 0)
                {
                    sqliteCommand.CommandText = "CREATE INDEX 'IndexContainerTypeName' ON 'ContainerType' ('Name')";
                    sqliteCommand.ExecuteNonQuery();
                }

                // Placed after the Element rebuild. Adding OffsetUnit and ParentIndex first would
                // give the old table 15 columns, and the positional SELECT * into the 13-column
                // Element1 would fail.
                if (!IsExistingColumnInTable("Element", "OffsetUnit"))
                {
                    sqliteCommand.CommandText = "ALTER TABLE Element ADD COLUMN OffsetUnit INTEGER DEFAULT 0";
                    sqliteCommand.ExecuteNonQuery();
                }

                if (!IsExistingColumnInTable("Element", "ParentIndex"))
                {
                    // Existing rows read -1 for ParentIndex, while OffsetUnit above defaults to 0.
                    sqliteCommand.CommandText = "ALTER TABLE Element ADD COLUMN ParentIndex INTEGER DEFAULT -1";
                    sqliteCommand.ExecuteNonQuery();
                }

                if (!IsExistingColumnInTable("Thermo", "SlaveNumber"))
                {
                    // DEFAULT (null) behaves like no default: existing rows read NULL.
                    sqliteCommand.CommandText = "ALTER TABLE Thermo ADD COLUMN SlaveNumber INTEGER DEFAULT (null)";
                    sqliteCommand.ExecuteNonQuery();
                }

                if (!IsExistingColumnInTable("Project", "Lang"))
                {
                    sqliteCommand.CommandText = "ALTER TABLE Project ADD COLUMN Lang VARCHAR";
                    sqliteCommand.ExecuteNonQuery();
                }

                if (!IsExistingColumnInTable("Project", "Version"))
                {
                    sqliteCommand.CommandText = "ALTER TABLE Project ADD COLUMN Version VARCHAR";
                    sqliteCommand.ExecuteNonQuery();
                }

                // Reached only when every step succeeded; any throw above skips it and goes to the
                // rollback.
                transaction.Commit();
            }
            catch (Exception)
            {
                // Rethrown after the rollback, so the caller reports the failed upgrade instead of
                // taking it for one that had nothing to do.
                transaction.Rollback();
                throw;
            }
            finally
            {
                // Runs after both the commit and the rethrow; the command is disposed before its
                // connection is closed.
                sqliteCommand.Dispose();
                sqliteConnection.Close();
                sqliteConnection.Dispose();
            }
        }

        #endregion

        #region other methods

        /// <summary>
        /// Cette methode vérifie si l'index IndexOBIpptyOBIid existe dans la base projet
        /// Si oui, on crée l'index IndexOBIpptyOBIid2
        /// Sinon on fait rien 
        /// </summary>
        private void VerifyIndexInBase()
        {
            try
            {


                // The statement runs through a separate GenericDatabase instance.
                GenericDatabase generiqueBase = new GenericDatabase();
                // When IndexOBIpptyOBIid exists, a second index IndexOBIpptyOBIid2 is created on
                // the same column. If IndexOBIpptyOBIid2 already exists, CREATE INDEX fails and
                // the catch below logs it.
                if (dbProject.GetIndexFromProjectBase("IndexOBIpptyOBIid").Rows.Count != 0)
                {
                    string requette = "CREATE INDEX 'IndexOBIpptyOBIid2' ON 'ObjectObiProperty' ('ObjectObi_Id')";
                    // The DDL is sent through the query helper CommandDataTable, and its result is
                    // ignored.
                    generiqueBase.CommandDataTable(requette);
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
