-- Empty project database shipped as Database/Project.db (copied to the user's folder on first start).
-- Current schema: the base tables plus every table, column and index ProjectDatabaseStructure adds.
-- Build: sqlite3 Project.db < Project.sql
PRAGMA foreign_keys = OFF;
BEGIN TRANSACTION;

CREATE TABLE Project (Project_ID INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, Name VARCHAR, CreationDate DATETIME, UpdateDate DATETIME, Lang VARCHAR, Version VARCHAR);
CREATE TABLE ContainerType (ContainerType_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, Name VARCHAR);
CREATE TABLE ElementContainer (ElementContainer_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, Name VARCHAR, Project_ID INTEGER, Parent_ID INTEGER, ContainerType_Id INTEGER);
CREATE TABLE FlowController (FlowController_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, Name VARCHAR, ElementContainer_Id INTEGER, Note VARCHAR, CreationDate DATETIME, UpdateDate DATETIME, PlatformType VARCHAR, SoftwareVersion VARCHAR, TimeZone VARCHAR);
CREATE TABLE MediaType (MediaType_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, Name VARCHAR);
CREATE TABLE Element (Element_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, Identifier VARCHAR, FlowController_Id INTEGER, Name VARCHAR, MediaType_Id INTEGER NOT NULL, Version VARCHAR, Reference VARCHAR, Type VARCHAR NOT NULL, NbUnit INTEGER, NameIds VARCHAR, NameModule VARCHAR, IndexPeripheral INTEGER, ElementType VARCHAR, OffsetUnit INTEGER DEFAULT 0, ParentIndex INTEGER DEFAULT -1);
CREATE TABLE PositionInRCInstance (PositionInRCInstance_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, Name VARCHAR, Element_Id INTEGER, NumInstance VARCHAR, IsOccupied BOOL, IsOccupiedShort BOOL, IsOccupiedLong BOOL, IsOccupiedRelease BOOL, IsToggle1 BOOL, IsToggle2 BOOL);
CREATE TABLE InputInstance (InputInstance_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, Name VARCHAR, Element_Id INTEGER, NumInstance VARCHAR, IsOccupied BOOL, IsOccupiedShort BOOL, IsOccupiedLong BOOL, IsOccupiedRelease BOOL, IsToggle1 BOOL, IsToggle2 BOOL, IsInScenario BOOL DEFAULT 0);
CREATE TABLE OutputInstance (OutputInstance_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, OutputName VARCHAR, OutputNumber VARCHAR, OutputModeOfUse VARCHAR, Element_Id INTEGER, Name VARCHAR, NumInstance VARCHAR, IsOccupied BOOL, IsOccupiedShort BOOL, IsOccupiedLong BOOL, IsOccupiedRelease BOOL, IsToggle1 BOOL, IsToggle2 BOOL);
CREATE TABLE ObjectObi (ObjectObi_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, ObjectName VARCHAR, Element_Id INTEGER, IsActive BOOL);
CREATE TABLE ObjectObiProperty (ObjectObiProperty_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, PropertyName VARCHAR, PropertyValue VARCHAR, ObjectObi_Id INTEGER, IsUpdate BOOL);
CREATE TABLE Scenario (Scenario_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, Name VARCHAR, FlowController_Id INTEGER, IndexPeripheral INTEGER, Ergonomics VARCHAR, SelectedPosition VARCHAR, NameIdsErgonomics VARCHAR, NameModuleErgonomics VARCHAR);
CREATE TABLE ScenarioInstance (ScenarioInstance_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, Name VARCHAR, Scenario_Id INTEGER);
CREATE TABLE ScenarioScene (ScenarioScene_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, State VARCHAR, Scenario_Id INTEGER, IndexPeripheral INTEGER, NumInstance VARCHAR, IndexOutput INTEGER, Priority VARCHAR, TrocValue VARCHAR, TrocValueDim VARCHAR, NameIdsState VARCHAR, NameModuleState VARCHAR, NameIdsPriority VARCHAR, NameModulePriority VARCHAR);
CREATE TABLE ScenarioOutputInstance (ScenarioOutputInstance_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, OutputName VARCHAR, OutputNumber VARCHAR, OutputModeOfUse VARCHAR, IndexPeripheral INTEGER, Scenario_Id INTEGER, Name VARCHAR, NumInstance VARCHAR, IsOccupied BOOL, IsOccupiedShort BOOL, IsOccupiedLong BOOL, IsOccupiedRelease BOOL, IsToggle1 BOOL, IsToggle2 BOOL);
CREATE TABLE Transfer (Transfer_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, FlowController_Id INTEGER, IsConnectionStatusOK BOOL, IsFileTransferOK BOOL, IsResetOK BOOL, IsScsConfOK BOOL, IsTestOK BOOL);
CREATE TABLE SystemManagement (SystemManagement_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, FlowController_Id INTEGER, IsStatic BOOL, IpAddress VARCHAR, IpMaskAddress VARCHAR, Gateway VARCHAR, DnsServer VARCHAR, BacnetInstance VARCHAR, SntpServer VARCHAR, IsUsingSntpServer BOOL, IsBacnetOpen BOOL DEFAULT 0);
CREATE TABLE AdvancedLink (AdvancedLink_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, FlowController_Id INTEGER, InputName VARCHAR, InputObjectName VARCHAR, InputObjectValue VARCHAR, InputPropertyName VARCHAR, InputPropertyValue VARCHAR, OutputName VARCHAR, OutputDeviceIdentifier VARCHAR, OutputTrocValue VARCHAR, OutputObjectName VARCHAR, OutputObjectValue VARCHAR, OutputPropertyName VARCHAR, OutputPropertyValue VARCHAR, IndexOrder INTEGER);
CREATE TABLE Supervision (Supervision_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, FlowController_Id INTEGER, ModuleName VARCHAR, ModuleValue VARCHAR, TriggerEventName VARCHAR, TriggerEventNameIds VARCHAR, TriggerEventNameModule VARCHAR, TriggerSelectedPosition VARCHAR, ReleaseEventName VARCHAR, ReleaseEventNameIds VARCHAR, ReleaseEventNameModule VARCHAR, ReleaseSelectedPosition VARCHAR);

-- Tables and columns of ProjectDatabaseStructure.UpgradeDatabaseStructure, as it leaves them
CREATE TABLE UserSettings (UserSettings_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, Element_Id INTEGER, ParameterIndex INTEGER, ParameterValue VARCHAR);
CREATE TABLE Thermo (Thermo_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, Element_Id INTEGER, PlantType VARCHAR, HeatingType VARCHAR, CoolingType VARCHAR, Zone INTEGER, NameIdsPlantType VARCHAR, NameModulePlantType VARCHAR, NameIdsHeatingType VARCHAR, NameModuleHeatingType VARCHAR, NameIdsCoolingType VARCHAR, NameModuleCoolingType VARCHAR, SlaveNumber INTEGER DEFAULT (null));
CREATE TABLE ActuatorPumpSetting (ActuatorPumpSetting_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, Thermo_Id INTEGER, Actuator_Id VARCHAR DEFAULT (null), NameFunction VARCHAR DEFAULT (null), Number INTEGER, TypeActuatorPump VARCHAR DEFAULT (null), NameIdsNameFunction VARCHAR, NameModuleNameFunction VARCHAR);
CREATE TABLE ThermoSetting (ThermoSetting_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, Thermo_Id INTEGER, IndexParam INTEGER DEFAULT (null), Value VARCHAR);
CREATE TABLE ThermoSlaveSetting (ThermoSetting_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, Thermo_Id INTEGER, IndexParam INTEGER DEFAULT (null), Value VARCHAR);
CREATE TABLE Scheduler (Scheduler_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, FlowController_Id INTEGER NOT NULL, SceneName VARCHAR, `Hour` VARCHAR, Minutes VARCHAR, IsActive BOOL, NameInstance VARCHAR, NumInstance VARCHAR, IsOccupied BOOL, IsOccupiedShort BOOL, IsOccupiedLong BOOL, IsOccupiedRelease BOOL, IsToggle1 BOOL, IsToggle2 BOOL);
CREATE TABLE DayMonth (DayMonth_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, IsChecked BOOL NOT NULL, IsDay BOOL NOT NULL, Scheduler_Id INTEGER NOT NULL);
CREATE TABLE VirtualKeyCard (VirtualKeycard_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL, FlowController_Id INTEGER, IsActive BOOL, TempoWithoutPresence INTEGER, TempoWithPresence INTEGER, Sensor_Id1 INTEGER, Sensor_Id2 INTEGER, Sensor_Id3 INTEGER, DoorContact_Id1 INTEGER, DoorContact_Id2 INTEGER, DoorContact_Id3 INTEGER, Sensor_Id4 INTEGER, Sensor_Id5 INTEGER, Sensor_Id6 INTEGER, Sensor_Id7 INTEGER, Sensor_Id8 INTEGER, Sensor_Id9 INTEGER, Sensor_Id10 INTEGER, NameInstance VARCHAR, NumInstance VARCHAR, IsOccupied BOOL, IsOccupiedShort BOOL, IsOccupiedLong BOOL, IsOccupiedRelease BOOL, IsToggle1 BOOL, IsToggle2 BOOL);
CREATE TABLE Pms (Pms_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, FlowController_Id INTEGER NOT NULL, IsActive BOOL, NameInstance VARCHAR, NumInstance VARCHAR, IsOccupied BOOL, IsOccupiedShort BOOL, IsOccupiedLong BOOL, IsOccupiedRelease BOOL, IsToggle1 BOOL, IsToggle2 BOOL);
CREATE TABLE ExternalScenario (ExternalScenario_Id INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL UNIQUE, FlowController_Id INTEGER NOT NULL, IsActive BOOL, ScenarioName1 VARCHAR, ScenarioName2 VARCHAR, ScenarioName3 VARCHAR, ScenarioName4 VARCHAR, ScenarioName5 VARCHAR, NameInstance VARCHAR, NumInstance VARCHAR, IsOccupied BOOL, IsOccupiedShort BOOL, IsOccupiedLong BOOL, IsOccupiedRelease BOOL, IsToggle1 BOOL, IsToggle2 BOOL);

CREATE INDEX 'IndexOBIpptyOBIid' ON 'ObjectObiProperty' ('ObjectObi_Id');
CREATE INDEX 'IndexOBIElement_Id' ON 'ObjectObi' ('Element_Id');
CREATE INDEX 'IndexInputInstanceElement_Id' ON 'InputInstance' ('Element_Id');
CREATE INDEX 'IndexScenarioOutputInstance' ON 'ScenarioOutputInstance' ('Scenario_Id');
CREATE INDEX 'IndexContainerTypeName' ON 'ContainerType' ('Name');

-- Seeds: ContainerType and MediaType enum names, selected by name when rows are inserted
INSERT INTO ContainerType (Name) VALUES ('Building'), ('BuildingStorey'), ('Space');
INSERT INTO MediaType (Name) VALUES ('MECHANICAL'), ('ROOMCONTROLLER'), ('SCS'), ('BUS'), ('PERIPHERIQUE'), ('BOUTON'), ('MMI');

COMMIT;
