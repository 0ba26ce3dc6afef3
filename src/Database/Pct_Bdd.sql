-- Product catalogue shipped as Database/Pct_Bdd.db (read only, through BddProducts).
-- Plainest working form: the tables and columns the code reads, the rows the code names (objects read
-- at start-up, ids written in the code, room controller, mechanical, virtual and thermostat actuator
-- references, the types and media of the enums) and one working reference of each kind the program
-- offers. Instance and unit counts are assumed.
-- Build: sqlite3 Pct_Bdd.db < Pct_Bdd.sql
BEGIN TRANSACTION;

CREATE TABLE objet (objet_Id INTEGER PRIMARY KEY, objet_Nom VARCHAR, objet_TypeId INTEGER, objet_NbInstance INTEGER NOT NULL);
CREATE TABLE propriete (propriete_Id INTEGER PRIMARY KEY, objet_Id INTEGER, propriete_Nom VARCHAR, propriete_Num INTEGER, propriete_Obi INTEGER, propriete_Libelle VARCHAR, propriete_DefaultValue VARCHAR);
CREATE TABLE reference (reference_Id INTEGER PRIMARY KEY, reference_Ref VARCHAR, reference_description VARCHAR, reference_Nb INTEGER, reference_Visible INTEGER, product_scs_Id INTEGER, ko_no_config_Id INTEGER);
CREATE TABLE objet_has_reference (object_Id INTEGER, reference_Id INTEGER, ko_Id INTEGER, objet_NbInstance INTEGER);
CREATE TABLE type (type_Id INTEGER PRIMARY KEY, type_Descriptor VARCHAR, type_In VARCHAR, media_Id INTEGER);
CREATE TABLE type_has_reference (type_Id INTEGER, reference_Id INTEGER);
CREATE TABLE media (media_Id INTEGER PRIMARY KEY, media_Descriptor VARCHAR);
CREATE TABLE instance (instance_Id INTEGER PRIMARY KEY, instance_Nom VARCHAR);
CREATE TABLE reference_has_instance (reference_Id INTEGER, instance_Id INTEGER);
CREATE TABLE ergonomie_fonctionnelle (ergonomie_Id INTEGER PRIMARY KEY, ergonomie_Nom VARCHAR, ergonomie_TypeOf VARCHAR);
CREATE TABLE reference_has_ergonomie (reference_has_ergonomie_id INTEGER PRIMARY KEY, reference_Id INTEGER, ergonomie_Id INTEGER);
CREATE TABLE ergonomie_has_propriete (ergonomie_Id INTEGER, reference_Id INTEGER, propriete_Id INTEGER, troc_Id INTEGER, ergonomie_has_propriete_DefaultValue INTEGER);
CREATE TABLE troc (troc_Id INTEGER PRIMARY KEY, troc_Nom VARCHAR, troc_Value INTEGER);
CREATE TABLE ko (ko_Id INTEGER PRIMARY KEY, ko_Value VARCHAR, description VARCHAR, NbUnite INTEGER);
CREATE TABLE ko_no_config (ko_no_config_Id INTEGER PRIMARY KEY, ko_no_config_Value VARCHAR);
CREATE TABLE ko_has_ko_no_config (ko_Id INTEGER, ko_no_config_Id INTEGER);
CREATE TABLE product_scs (product_scs_Id INTEGER PRIMARY KEY, product_scs_DeviceModel VARCHAR, product_scs_NbUnit INTEGER);
CREATE TABLE objetOrKo_has_parametre (objet_has_parametre_Id INTEGER PRIMARY KEY, objet_Id INTEGER, ko_Id INTEGER, parametre_Id INTEGER);
CREATE TABLE parametre (parametre_Id INTEGER PRIMARY KEY, parametre_Index INTEGER, parametre_Descriptor VARCHAR, parametre_DefaultValue VARCHAR, parametre_SetValue TEXT NOT NULL DEFAULT '', parametre_MinValue VARCHAR, parametre_MaxValue VARCHAR, IsModified BOOL NOT NULL DEFAULT 0);
CREATE TABLE supervision (nameFonction VARCHAR, objetInput_Id INTEGER, objetOutput_Id INTEGER, proprieteInput_Id INTEGER, proprieteOutput_Id INTEGER, troc_Id INTEGER, trocValue INTEGER);

-- objet_TypeId: the object number of the MAP lines and OBI files. FileMap.cs writes 501 (as OBJET_AUX_INPUT),
-- 505, 506, 507, 508, 515, 521, 524, 540 with their names; FilesObiRc.PeripheralObjects.cs gives 511 to the keycard;
-- standard BACnet types take their numbers (analog input 0 ... multistate value 19, the type 19 of FilesObiRc.PeripheralObjects.cs).
-- The code states no number for the others: placeholder 1000 + objet_Id. ids 8, 10, 26, 35, 38, 39, 40 are written in the code,
-- and 7 and 36: references with either object get no settings button (Peripherals.LoadList) unless they have an
-- enable/disable ergonomic. 7 is the SCS input; the code says nothing more of 36, left unused. The thermostat
-- interface takes 34, as its settings window opens only from that button.
INSERT INTO objet VALUES
 (1,'OBJECT_ROOT',1001,1),(2,'OBJECT_DEVICE',8,1),(3,'OBJECT_AUX_INPUT',501,16),(4,'OBJECT_RELAY',1004,12),
 (5,'OBJECT_ENERGY',1005,1),(6,'OBJECT_LOGIC_GATE',1006,10),(7,'OBJECT_INPUT_CENTRALIZATION_SCS',506,10),
 (8,'OBJECT_OUTPUT_ACTUATOR_SCS',507,10),(9,'OBJECT_OUTPUT_DIMMER_SCS',508,10),(10,'OBJECT_OUTPUT_SHUTTER_SCS',1010,10),
 (11,'OBJECT_COMPARATOR',505,10),(12,'OBJECT_BINARY_INPUT',3,10),(13,'OBJECT_ANALOG_INPUT',0,10),
 (14,'OBJECT_BINARY_OUTPUT',4,10),(15,'OBJECT_KEYCARD_SCS',511,1),(16,'OBJECT_INPUT_DETECTION_SCS',1016,10),
 (17,'OBJECT_FSM',515,10),(18,'OBJECT_SPECIAL_SHUTTER',1018,10),(19,'OBJECT_OUTPUT_DIMMER_DALI',521,10),
 (20,'OBJECT_FAN',1020,2),(21,'OBJECT_INPUT_TEMP_PROBE_SCS',1021,10),(22,'OBJECT_ANALOG_OUTPUT',1,10),
 (23,'OBJECT_ANALOG_VALUE',2,10),(24,'OBJECT_BINARY_VALUE',5,10),(25,'OBJECT_MULTISTATE_INPUT',13,10),
 (26,'OBJECT_SCHEDULER',1026,5),(27,'OBJECT_MULTISTATE_OUTPUT',14,10),(28,'OBJECT_MULTISTATE_VALUE',19,10),
 (29,'OBJECT_CALIBRATION_ENERGY',1029,1),(30,'OBJECT_CALIBRATION_RELAY',1030,12),(31,'OBJECT_DND_MUR_CDE_SCS',1031,10),
 (32,'OBJECT_DND_MUR_IND_SCS',1032,10),(33,'OBJECT_THERMOSTAT_SLAVE_INTERFACE_SCS',1033,10),(34,'OBJECT_THERMOSTAT_INTERFACE_SCS',524,10),
 (35,'OBJECT_INPUT_LUMINOSITY_SCS',1035,10),(38,'OBJECT_THERMOSTAT',1038,2),
 (39,'OBJECT_ARITHMETIC',540,24),(40,'OBJECT_CLOCK',1040,1);

-- propriete_Id 9: aux input property (OBI). 10-: the (name, number) pairs of the MAP lines FileMap.cs builds,
-- on the object each is used with (PROP_FSM_INPUT1/2: "PROP_FSM_INPUT" + i); not OBI properties. One row per
-- object and name: the pairs of the relay, SCS actuator, SCS and DALI dimmers and special shutter are their OBI rows below
INSERT INTO propriete VALUES (9,3,'PROP_PRESENT_VALUE',85,1,'Present value','0'),
 (10,3,'PROP_AUX_INPUT_TOGGLE',1007,0,NULL,NULL),
 (11,7,'PROP_SCS_INPUT_TOGGLE_A',6007,0,NULL,NULL),(12,7,'PROP_SCS_INPUT_TOGGLE_B',6014,0,NULL,NULL),
 (17,9,'PROP_SCS_OUTPUT_DIMMER_STATE',6214,0,NULL,NULL),(18,9,'PROP_SCS_OUTPUT_DIMMER_ON_OFF_STATE',6228,0,NULL,NULL),
 (19,11,'PROP_COMPARATOR_INPUT1',5004,0,NULL,NULL),(20,11,'PROP_COMPARATOR_OUTPUT_SUP',5006,0,NULL,NULL),
 (21,11,'PROP_COMPARATOR_OUTPUT_EQUAL',5008,0,NULL,NULL),(22,14,'PROP_PRESENT_VALUE',85,0,NULL,NULL),
 (23,17,'PROP_FSM_INPUT1',7005,0,NULL,NULL),(24,17,'PROP_FSM_INPUT2',7006,0,NULL,NULL),
 (27,19,'PROP_DALI_OUTPUT_DIMMER_STATE',7117,0,NULL,NULL),(28,19,'PROP_DALI_OUTPUT_DIMMER_ON_OFF_STATE',7118,0,NULL,NULL),
 (29,23,'PROP_PRESENT_VALUE',85,0,NULL,NULL),(30,23,'PROP_ANY_TYPE_PV',521,0,NULL,NULL),
 (31,24,'PROP_PRESENT_VALUE',85,0,NULL,NULL),(32,24,'PROP_ANY_TYPE_PV',521,0,NULL,NULL),
 (33,34,'PROP_SCS_THERMOSTAT_INT_COOLING_MINIMUM_SETPOINT',6723,0,NULL,NULL),(34,34,'PROP_SCS_THERMOSTAT_INT_COOLING_MAXIMUM_SETPOINT',6724,0,NULL,NULL),
 (35,34,'PROP_SCS_THERMOSTAT_INT_HEATING_MINIMUM_SETPOINT',6725,0,NULL,NULL),(36,34,'PROP_SCS_THERMOSTAT_INT_HEATING_MAXIMUM_SETPOINT',6726,0,NULL,NULL),
 (37,39,'PROP_ARITHMETIC_INPUT1',5054,0,NULL,NULL),(38,39,'PROP_ARITHMETIC_INPUT3',5056,0,NULL,NULL),
 (39,39,'PROP_ARITHMETIC_OUTPUT1',5062,0,NULL,NULL),(40,39,'PROP_ARITHMETIC_OUTPUT2',5063,0,NULL,NULL);

INSERT INTO media VALUES (1,'MECHANICAL'),(2,'ROOMCONTROLLER'),(3,'SCS'),(4,'BUS'),(5,'PERIPHERIQUE'),(6,'BOUTON'),(7,'MMI');

-- type_Descriptor: PeripheralType names; type_In: TypeInOut names. 7 and 8: the mechanical types, the only ones
-- WD_SettingPeripheral builds an input's normally open/closed tabs for (index type_Id - 7); 7 Interrupteur, 8 Poussoir
-- as the PeripheralType members number them, the code says no more. 15: the second sensor type (no tabs of its own
-- there). The shutter takes 16 and 17: no code names their ids.
-- media_Id: SCS (3) for every bus peripheral, the media the code compares for the SCS_CONF.RC product (thermostat
-- actuators have a branch of their own), the ID label, a bus input's scenarios (FileMap reads its own instances),
-- the wiring report, the address counters and default parameters on open. PERIPHERIQUE (5): the folder, no device,
-- and the two types no reference has.
INSERT INTO type VALUES
 (1,'Command','In',3),(2,'Sensor','In',3),(3,'Keycard','In',3),(4,'Actuator','Out',3),(5,'Dimmer','Out',3),
 (6,'IndicatorMrDnd','Out',3),(7,'Interrupteur','In',1),(8,'Poussoir','In',1),(9,'Thermostat','Out',3),
 (10,'ActuatorThermostat','Out',3),(11,'ThermostatSlave','Out',3),(12,'UserInterface','InOut',3),
 (13,'IndicatorMrDndRfid','Out',3),(14,'RoomController','InOut',2),(15,'Sensor','In',3),(16,'Shutter','Out',3),
 (17,'Shutter','Out',3),(18,'ReferenceFolder','In',5),(19,'InputAlimented','In',5),(20,'RelayControlBox','Out',5);

-- 048412/048408: RoomControllerReference RCIP_12/RCIP_8; Push/Switch: TranslatorManager mechanical constants;
-- Scheduler, Virtual keycard, ExternalScenario, PMS: virtual references; 168: output side of the information ergonomics;
-- 003579 ... F430V10: thermostat actuators, ko_no_config 4 as the other bus references (SCS_CONF.RC KO_NO_CONF),
-- except F430R3V10: 504, the KO_NO_CONF FilesObiRc.BuildingFiles adds its number of outputs used for (with KO_TO_CONF 140, ko 11)
INSERT INTO reference VALUES
 (1,'048412','RC IP 12 modules',12,1,NULL,NULL),(2,'048408','RC IP 8 modules',8,1,NULL,NULL),
 (3,'Push1','Push button 1',1,1,NULL,NULL),(4,'Push2','Push button 2',2,1,NULL,NULL),
 (5,'Switch1','Switch 1',1,1,NULL,NULL),(6,'Switch2','Switch 2',2,1,NULL,NULL),
 (7,'Scheduler','Scheduler',1,0,NULL,NULL),(8,'Virtual keycard','Virtual keycard',1,0,NULL,NULL),
 (9,'ExternalScenario','External scenario',1,0,NULL,NULL),(10,'PMS','PMS',1,0,NULL,NULL),
 (11,'003579','Thermostat actuator 2 relays',2,1,1,4),(12,'F430/2','Thermostat actuator 2 relays',2,1,1,4),
 (13,'003580','Thermostat actuator 4 relays',4,1,2,4),(14,'F430/4','Thermostat actuator 4 relays',4,1,2,4),
 (15,'F430R8','Thermostat actuator 8 relays',8,1,3,4),(16,'F430R3V10','Thermostat actuator 3 relays 0-10V',5,1,4,5),
 (17,'F430V10','Thermostat actuator 0-10V',2,1,5,4),(168,'RC information','Room controller information',1,0,NULL,NULL);

INSERT INTO product_scs VALUES (1,'F430/2',2),(2,'F430/4',4),(3,'F430R8',8),(4,'F430R3V10',5),(5,'F430V10',2);
-- SCS_CONF.RC device models of the bus references below: placeholders, the reference and its units
INSERT INTO product_scs VALUES (6,'H4652',8),(7,'F411/2',2),(8,'002612',1),(9,'F411/2',1),(10,'KM4691',1),(11,'048771',1),(12,'DND/MUR RFID',1),
 (13,'Sensor',1),(14,'Luminosity',1),(15,'Probe',1);

INSERT INTO type_has_reference VALUES (14,1),(14,2),(8,3),(8,4),(7,5),(7,6),
 (10,11),(10,12),(10,13),(10,14),(10,15),(10,16),(10,17);

-- Mechanical references: aux inputs of the controller, one per unit. The add path counts and takes
-- OBJECT_AUX_INPUT instances by this name, FileMap reads a scenario's input object here.
INSERT INTO objet_has_reference VALUES (3,3,NULL,1),(3,4,NULL,2),(3,5,NULL,1),(3,6,NULL,2);

-- Room controller objects and their instance counts (OBJECT_AUX_INPUT: aux inputs of the controller)
INSERT INTO objet_has_reference VALUES (3,1,NULL,16),(4,1,NULL,12),(3,2,NULL,8),(4,2,NULL,8),
 (8,11,1,2),(8,12,1,2),(8,13,2,4),(8,14,2,4),(8,15,2,8),(8,16,2,3),(8,17,12,2);

-- Thermostat actuator functions (WD_SettingThermostat); 14 is the pump, left out of heating and cooling lists.
-- ko_Value: the unit's KO_TO_CONF; 11, used by F430R3V10 alone, the 140 its outputs-used parameter is written for;
-- 29, the thermostat slave, 144: SCS_CONF.RC gives the slave SYSTEM=3 and its master's values (FilesObiRc.FileWriting)
INSERT INTO ko VALUES
 (1,'1','Thermo On/Off actuator',1),(2,'2','Thermo Open Close actuator',2),
 (3,'3','2 pipes fan coil actuator with ON-OFF valve',4),(14,'14','Thermo pump actuator',1),
 (4,'4','Thermo 3 points valve actuator',2),(5,'5','Temperature Control 2 pipes fan coil actuator with 3 points valve',5),
 (6,'6','Temperature Control 4 pipes fan coil actuator with ON/OFF valves',5),
 (7,'7','Temperature Control 4 pipes fan coil actuator with 3 points valve',7),
 (8,'8','Temperature Control 2 pipes fan coil actuator with 0-10V valve',4),
 (9,'9','Temperature Control 2 pipes fan coil actuator with 0-10V speed',2),
 (10,'10','Temperature Control 4 pipes fan coil actuator with 0-10V valves',5),
 (11,'140','Temperature Control 4 pipes fan coil actuator with 0-10V speed',3),
 (12,'12','Thermo 0-10V Valve Actuator',1),
 (29,'144','Thermostat slave',1),(30,'30','User interface',1);
-- Their other functions: ko only, no object (BuildingFile makes reference_Nb objects per row with an object)
INSERT INTO objet_has_reference VALUES (NULL,11,14,2),(NULL,12,14,2),(NULL,11,2,2),(NULL,12,2,2),(NULL,11,4,2),(NULL,12,4,2),
 (NULL,13,14,4),(NULL,14,14,4),(NULL,13,3,4),(NULL,14,3,4),(NULL,13,6,4),(NULL,14,6,4),(NULL,15,14,8),(NULL,15,5,8),(NULL,15,7,8),
 (NULL,16,8,3),(NULL,16,9,3),(NULL,16,10,3),(NULL,16,11,3);

-- 51/52: enable/disable (BddProducts), 71/72: information ergonomics of reference 168
INSERT INTO ergonomie_fonctionnelle VALUES (51,'Enable','Command'),(52,'Disable','Command'),(71,'Information input','Information'),(72,'Information output','Information');
INSERT INTO reference_has_ergonomie VALUES (1,168,71),(2,168,72);

-- == Peripheral references: one visible reference of each kind, their instances, objects, units and parameters ==
-- References named in the code for their kind: H4652 command (8 buttons '1'..'8', WD_AddScenario, WD_Report), F411/2 actuator, F411/2 Shutter, 002612 dimmer,
-- KM4691 thermostat, the 048771 folder with its keycard, DND/MUR and GUI devices (FlexReference2ListOfDevices),
-- 048773 THERMOSTAT SLAVE. Sensor, DND/MUR RFID, Luminosity and Probe: no reference in the code, placeholder names.
-- reference_Nb (units) and the ko_no_config values are placeholders (not the slave's 144), except 2 relays for F411/2 (F411/2 Shutter: 1 shutter)
-- and H4652's 8: BuildingFile makes one input object per unit, its identifier the input at the same place.
-- Every bus reference with an object names its product_scs model (the keycard holder the 048771 of its folder) and
-- ko_no_config 4 (the DND/MUR one keeps 3, its parameters) for SCS_CONF.RC.
INSERT INTO reference VALUES
 (20,'H4652','SCS command 8 buttons',8,1,6,4),(21,'Sensor','SCS presence sensor',1,1,13,4),
 (22,'048771 KEYCARD HOLDER','Keycard holder',1,1,11,4),(23,'F411/2','Actuator 2 relays',2,1,7,4),
 (24,'002612','Dimmer',1,1,8,4),(25,'F411/2 Shutter','Shutter actuator',1,1,9,4),
 (26,'048771 DND/MUR','DND/MUR indicator',1,1,11,3),(27,'KM4691','Thermostat',1,1,10,4),
 (28,'DND/MUR RFID','DND/MUR RFID indicator',1,1,12,4),(29,'Luminosity','Luminosity sensor',1,1,14,4),
 (30,'Probe','Temperature probe',1,1,15,4),(31,'048771 GUI','User interface',1,1,NULL,1),
 (32,'048773 THERMOSTAT SLAVE','Thermostat slave',1,1,NULL,2),(33,'048771','Reference folder',NULL,1,NULL,NULL);

-- Luminosity, Probe: asked for by the WD_AddPeripheral listing, their own PeripheralType members.
-- Types 9 and 11 (thermostat, slave) are 'Out': the add path builds thermostat settings for 'Out' only.
INSERT INTO type VALUES (21,'Luminosity','In',3),(22,'Probe','In',3);
INSERT INTO type_has_reference VALUES (1,20),(2,21),(3,22),(4,23),(5,24),(16,25),(6,26),(9,27),(13,28),(21,29),(22,30),
 (12,31),(11,32),(18,33);

-- One object per reference. Sensor takes the detection object, then the luminosity
-- one: BuildingFile leaves it out of a sensor and the settings window adds it from this row, with the detection
-- address. User interface and folder have none. The thermostat slave takes its slave interface (33, ko 29): its
-- output is built through this row (GetListOutput), the OBI, wiring and report read it; getInstance has no case
-- for 33, so it is instance 0 and takes no pool slot.
-- ko_Id: the SCS_CONF.RC unit's ko (FilesObiRc.BuildingFiles reads it and builds '... AND ko_Id = <ko_Id>', invalid SQL for
-- NULL, which ends the whole product list): ko 40-44 of the command, actuator, dimmer, shutter and thermostat
-- (44's value 95: the unit a slave takes its master's values from),
-- the indicator's ko 31 for both indicators, 45-48 of the detection, keycard, luminosity and probe objects.
INSERT INTO objet_has_reference VALUES (7,20,40,NULL),(16,21,45,NULL),(35,21,47,NULL),(15,22,46,NULL),(8,23,41,NULL),
 (9,24,42,NULL),(10,25,43,NULL),(32,26,31,NULL),(34,27,44,NULL),(32,28,31,NULL),(35,29,47,NULL),(21,30,48,NULL),
 (33,32,29,NULL);

-- Inputs (GetInstanceInput), one per unit: a mechanical reference takes one controller position per unit
-- (GetListPositionInRc) and FileMap picks position 1 or 2 by the digit of the input; H4652 '1'..'8'. Push buttons
-- take 1A, 2A, switches 1B, 2B: every open (LoadRoom, and the room import) deletes a switch's 1A and 2A, and
-- reopening then pairs its positions with inputs it no longer has.
INSERT INTO instance VALUES (1,'1A'),(2,'2A'),(3,'1'),(4,'2'),(5,'3'),(6,'4'),(7,'5'),(8,'6'),(9,'7'),(10,'8'),(11,'1B'),(12,'2B');
INSERT INTO reference_has_instance VALUES (3,1),(4,1),(4,2),(5,11),(6,11),(6,12),
 (20,3),(20,4),(20,5),(20,6),(20,7),(20,8),(20,9),(20,10),(21,1),(22,1),(29,1),(30,1);

-- Parameters through ko_no_config (KOParameters): 29 thermostat slave, 30 user interface (DataAccessTool), 31 indicator
INSERT INTO ko VALUES (31,'31','DND/MUR indicator',1);
-- ko_no_config 2, the slave's alone, is its KO_NO_CONF 144 (SYSTEM=3 for its model 6 product).
INSERT INTO ko_no_config VALUES (1,'1'),(2,'144'),(3,'3');
INSERT INTO ko_has_ko_no_config VALUES (30,1),(29,2),(31,3);
-- SCS_CONF.RC units (FilesObiRc.BuildingFiles): the ko written as the unit's KO, ko_no_config 4 its KO when not configured.
-- Values are placeholders but 44's 95 and 504 (FilesObiRc.FileWriting, .BuildingFiles compare them). ko_no_config 4 and 5 have no ko_has_ko_no_config row: these products bring no user settings.
INSERT INTO ko VALUES (40,'40','SCS command',1),(41,'41','SCS actuator',1),(42,'42','SCS dimmer',1),(43,'43','SCS shutter',1),(44,'95','SCS thermostat',1),
 (45,'45','SCS detection',1),(46,'46','SCS keycard',1),(47,'47','SCS luminosity',1),(48,'48','SCS temperature probe',1);
INSERT INTO ko_no_config VALUES (4,'0'),(5,'504');

-- Thermostat: the indexes WD_SettingThermostat reads and saves, in the order the add path lists them (link order):
-- it reads the temperature unit (index 92) at position 30. Linked to the objet of its reference (WD_AddPeripheral)
-- with its ko 44 (SCS_CONF.RC reads them by objet and ko) and to OBJECT_THERMOSTAT (38, VersionCompatibility).
-- Setpoints 1-5 and 21-25 in half degrees (halved when added). Values are placeholders, 255: no timeout.
INSERT INTO parametre VALUES
 (1,1,'Max heating setpoint','60','60',NULL,NULL,1),(2,2,'Min heating setpoint','22','22',NULL,NULL,1),(3,3,'Comfort heating setpoint','42','42',NULL,NULL,1),
 (4,4,'Eco heating setpoint','34','34',NULL,NULL,1),(5,5,'Antifreeze setpoint','14','14',NULL,NULL,1),(6,6,'Heating fan delay','0','0',NULL,NULL,1),
 (7,18,'Heating fan coil ventilation','0','0',NULL,NULL,1),(8,19,'Heating ventilation timeout','255','255',NULL,NULL,1),(9,21,'ThermoMaxCoolingSetpoint','68','68',NULL,NULL,1),
 (10,22,'ThermoMinCoolingSetpoint','36','36',NULL,NULL,1),(11,23,'ThermoComfortCoolingSetpoint','48','48',NULL,NULL,1),(12,24,'ThermoEcoCoolingSetpoint','56','56',NULL,NULL,1),
 (13,25,'ThermoOverheatValue','70','70',NULL,NULL,1),(14,26,'Cooling fan delay','0','0',NULL,NULL,1),(15,38,'Cooling fan coil ventilation','0','0',NULL,NULL,1),
 (16,39,'Cooling ventilation timeout','255','255',NULL,NULL,1),(17,40,'Actuator 1 function','0','0',NULL,NULL,1),(18,41,'Actuator 2 function','0','0',NULL,NULL,1),
 (19,42,'Actuator 3 function','0','0',NULL,NULL,1),(20,43,'Actuator 4 function','0','0',NULL,NULL,1),(21,44,'Actuator 5 function','0','0',NULL,NULL,1),
 (22,45,'Actuator 6 function','0','0',NULL,NULL,1),(23,46,'Actuator 7 function','0','0',NULL,NULL,1),(24,47,'Actuator 8 function','0','0',NULL,NULL,1),
 (25,48,'Actuator 9 function','0','0',NULL,NULL,1),(26,67,'Heating actuator type','0','0',NULL,NULL,1),(27,68,'Cooling actuator type','0','0',NULL,NULL,1),
 (28,70,'Pump 1 function','0','0',NULL,NULL,1),(29,71,'Pump 2 function','0','0',NULL,NULL,1),(30,72,'Pump 3 function','0','0',NULL,NULL,1),
 (31,92,'Temperature unit','0','0',NULL,NULL,1),(32,73,'Pump 4 function','0','0',NULL,NULL,1),(33,74,'Pump 5 function','0','0',NULL,NULL,1),
 (34,75,'Pump 6 function','0','0',NULL,NULL,1),(35,76,'Pump 7 function','0','0',NULL,NULL,1),(36,77,'Pump 8 function','0','0',NULL,NULL,1),
 (37,78,'Pump 9 function','0','0',NULL,NULL,1),(38,94,'Change over','0','0',NULL,NULL,1),(39,96,'Backlight stand-by','0','0',NULL,NULL,1),
 (40,97,'Display','0','0',NULL,NULL,1),(41,100,'Backlight stand-by level','0','0',NULL,NULL,1),(42,103,'Calibration','0','0',NULL,NULL,1),
 (43,150,'Heating fan auto speed button','0','0',NULL,NULL,1),(44,180,'Cooling fan auto speed button','0','0',NULL,NULL,1);
-- Thermostat slave, in the order WD_SettingsThermostatSlaveViewModel reads them (index 1, 2, 5, 7, 8);
-- indicator: 10 backlight intensity (WD_SettingPeripheral); user interface: the ids ReferenceProductMappingToParameters
-- gives 048771 GUI, 0x96 at index 9 (its 0-2 values), the other indexes placeholders
INSERT INTO parametre VALUES
 (51,1,'Temperature unit','0','0','0','1',1),(52,2,'Display','0','0','0','1',1),(53,5,'Calibration','0','0','0','1',1),
 (54,7,'Heating button','0','0','0','1',1),(55,8,'Cooling button','0','0','0','1',1),
 (60,10,'Backlight intensity','50','50','0','100',1),
 (144,1,'Language','0','0','0','3',1),(146,2,'Backlight luminosity','50','50','0','100',1),(148,3,'Constant lighting','0','0','0','1',1),
 (149,4,'Keycard','0','0','0','1',1),(150,9,'Signboard activation','0','0','0','2',1);
INSERT INTO objetOrKo_has_parametre VALUES
 (1,34,44,1),(2,34,44,2),(3,34,44,3),(4,34,44,4),(5,34,44,5),(6,34,44,6),(7,34,44,7),(8,34,44,8),(9,34,44,9),(10,34,44,10),(11,34,44,11),
 (12,34,44,12),(13,34,44,13),(14,34,44,14),(15,34,44,15),(16,34,44,16),(17,34,44,17),(18,34,44,18),(19,34,44,19),(20,34,44,20),(21,34,44,21),(22,34,44,22),
 (23,34,44,23),(24,34,44,24),(25,34,44,25),(26,34,44,26),(27,34,44,27),(28,34,44,28),(29,34,44,29),(30,34,44,30),(31,34,44,31),(32,34,44,32),(33,34,44,33),
 (34,34,44,34),(35,34,44,35),(36,34,44,36),(37,34,44,37),(38,34,44,38),(39,34,44,39),(40,34,44,40),(41,34,44,41),(42,34,44,42),(43,34,44,43),(44,34,44,44),
 (201,38,NULL,1),(202,38,NULL,2),(203,38,NULL,3),(204,38,NULL,4),(205,38,NULL,5),(206,38,NULL,6),(207,38,NULL,7),(208,38,NULL,8),(209,38,NULL,9),(210,38,NULL,10),
 (211,38,NULL,11),(212,38,NULL,12),(213,38,NULL,13),(214,38,NULL,14),(215,38,NULL,15),(216,38,NULL,16),(217,38,NULL,17),(218,38,NULL,18),(219,38,NULL,19),(220,38,NULL,20),
 (221,38,NULL,21),(222,38,NULL,22),(223,38,NULL,23),(224,38,NULL,24),(225,38,NULL,25),(226,38,NULL,26),(227,38,NULL,27),(228,38,NULL,28),(229,38,NULL,29),(230,38,NULL,30),
 (231,38,NULL,31),(232,38,NULL,32),(233,38,NULL,33),(234,38,NULL,34),(235,38,NULL,35),(236,38,NULL,36),(237,38,NULL,37),(238,38,NULL,38),(239,38,NULL,39),(240,38,NULL,40),
 (241,38,NULL,41),(242,38,NULL,42),(243,38,NULL,43),(244,38,NULL,44),
 (51,NULL,29,51),(52,NULL,29,52),(53,NULL,29,53),(54,NULL,29,54),(55,NULL,29,55),(60,NULL,31,60),
 (144,NULL,30,144),(146,NULL,30,146),(148,NULL,30,148),(149,NULL,30,149),(150,NULL,30,150);
-- SCS_CONF.RC unit parameters, by objet and ko (FilesObiRc.BuildingFiles fills no unit without one): the
-- command's (506) indexes 0 and 1 take the local address and the address of its input, the dimmer's (508) index 0
-- is the one written; actuator, shutter, detection, keycard, luminosity and probe: one parameter, index 0 (the
-- keycard's 6 and 7 would take its address); the indicator its backlight (index 10), as 60
-- but not user-set (IsModified 0), so the ko 31 user settings keep one row per index; the thermostat's index 90,
-- not user-set either, which FilesObiRc.BuildingFiles fills with the room's slave count. Names, values: placeholders.
INSERT INTO parametre VALUES (70,0,'Local address','0','0',NULL,NULL,0),(71,1,'Address','0','0',NULL,NULL,0),
 (72,0,'Actuator mode','0','0',NULL,NULL,0),(73,0,'Dimmer mode','0','0',NULL,NULL,0),(74,0,'Shutter mode','0','0',NULL,NULL,0),
 (75,10,'Backlight intensity','50','50','0','100',0),(76,0,'Detection mode','0','0',NULL,NULL,0),(77,0,'Keycard mode','0','0',NULL,NULL,0),
 (78,0,'Luminosity mode','0','0',NULL,NULL,0),(79,0,'Probe mode','0','0',NULL,NULL,0),(80,90,'Number of slaves','0','0',NULL,NULL,0);
INSERT INTO objetOrKo_has_parametre VALUES (70,7,40,70),(71,7,40,71),(72,8,41,72),(73,9,42,73),(74,10,43,74),(75,32,31,75),
 (76,16,45,76),(77,15,46,77),(78,35,47,78),(79,21,48,79),(80,34,44,80);

-- == Room controller objects, instance counts and OBI properties ==
-- Objects of both controllers, one row each, with the count of instances the code indexes: device 1,
-- binary inputs 2 (PRESENCE, GREEN_SENSITIVE), analog inputs 12 (ambient temperatures 8-11), binary outputs 16
-- (scenarios, VKC_DOOR 11, units 12-15), analog values 69 (setpoints 0-19, DALI 53-68), binary values 80
-- (PMS 14, DALI 64-79), multistate values 18 (names 0-17), FSM 1 and comparator 2 (FileMap door path),
-- special shutters 2 (SPECIAL_S1/0), arithmetic 24 (6 per thermostat for 4 thermostats, as objet 39).
-- No OBJECT_KEYCARD_SCS: BuildingFile would make reference_Nb keycards of it on keycard addresses.
INSERT INTO objet_has_reference VALUES (2,1,NULL,1),(12,1,NULL,2),(13,1,NULL,12),(14,1,NULL,16),(23,1,NULL,69),
 (24,1,NULL,80),(28,1,NULL,18),(17,1,NULL,1),(11,1,NULL,2),(18,1,NULL,2),(39,1,NULL,24),
 (2,2,NULL,1),(12,2,NULL,2),(13,2,NULL,12),(14,2,NULL,16),(23,2,NULL,69),
 (24,2,NULL,80),(28,2,NULL,18),(17,2,NULL,1),(11,2,NULL,2),(18,2,NULL,2),(39,2,NULL,24);

-- OBI properties (propriete_Obi=1), read in propriete_Id order: identifier first and name second (the aux input's
-- present value before them), as the EDE export, the open and the settings windows index them; object type third.
-- Names: the ones the code looks up, and for the identity rows the code's PROP_<object>_OBJECT_IDENTIFIER/_NAME pattern. Numbers: standard BACnet ones
-- for the BACnet properties (stubs/BACnet gives 70 and 77), FileMap's for its command and state pairs; placeholder
-- 1000 + propriete_Id for the others. A label marks a property the settings windows update. Default values are placeholders.
-- Aux input: polarity last (VersionCompatibility compares the count to its position)
INSERT INTO propriete VALUES (100,3,'PROP_AUX_INPUT_OBJECT_IDENTIFIER',1100,1,NULL,''),
 (101,3,'PROP_AUX_INPUT_OBJECT_NAME',1101,1,NULL,''),(102,3,'PROP_AUX_POLARITY',1102,1,'Polarity','0');
-- Relay and SCS actuator: 3-4 the command and state pair FileMap writes,
-- 5 state recall enable, 6 the SCS address (WD_SettingPeripheral); the relay's state also answers FileMap's status query
INSERT INTO propriete VALUES (103,4,'PROP_OUTPUT_ACTUATOR_OBJECT_IDENTIFIER',1103,1,NULL,''),
 (104,4,'PROP_OUTPUT_ACTUATOR_OBJECT_NAME',1104,1,NULL,''),(105,4,'PROP_OUTPUT_ACTUATOR_OBJECT_TYPE',1105,1,NULL,''),
 (106,4,'PROP_OUTPUT_ACTUATOR_CDE_TO_VAL',6104,1,NULL,'0'),(107,4,'PROP_OUTPUT_ACTUATOR_STATE',6108,1,NULL,'0'),
 (108,4,'PROP_OUTPUT_ACTUATOR_STATE_RECALL_ENABLE',1108,1,'State recall','0'),
 (110,8,'PROP_SCS_OUTPUT_ACTUATOR_OBJECT_IDENTIFIER',1110,1,NULL,''),
 (111,8,'PROP_SCS_OUTPUT_ACTUATOR_OBJECT_NAME',1111,1,NULL,''),(112,8,'PROP_SCS_OUTPUT_ACTUATOR_OBJECT_TYPE',1112,1,NULL,''),
 (113,8,'PROP_OUTPUT_ACTUATOR_CDE_TO_VAL',6104,1,NULL,'0'),(114,8,'PROP_OUTPUT_ACTUATOR_STATE',6108,1,NULL,'0'),
 (115,8,'PROP_SCS_OUTPUT_ACTUATOR_STATE_RECALL_ENABLE',1115,1,'State recall','0'),
 (116,8,'PROP_SCS_OUTPUT_ACTUATOR_ADDRESS',1116,1,NULL,'');
-- SCS dimmer: 3-4 the command pair FileMap writes, 5 recall, 6-11 levels, fade rates and load
-- type (WD_SettingPeripheral), then the SCS address
INSERT INTO propriete VALUES (185,9,'PROP_SCS_OUTPUT_DIMMER_OBJECT_IDENTIFIER',1185,1,NULL,''),
 (186,9,'PROP_SCS_OUTPUT_DIMMER_OBJECT_NAME',1186,1,NULL,''),(187,9,'PROP_SCS_OUTPUT_DIMMER_OBJECT_TYPE',1187,1,NULL,''),
 (188,9,'PROP_SCS_OUTPUT_DIMMER_CDE_TO_VAL',6204,1,NULL,'0'),(189,9,'PROP_SCS_OUTPUT_DIMMER_ON_OFF_CDE',6205,1,NULL,'0'),
 (190,9,'PROP_SCS_OUTPUT_DIMMER_STATE_RECALL_ENABLE',1190,1,'State recall','0'),
 (191,9,'PROP_SCS_OUTPUT_DIMMER_MIN_LEVEL',1191,1,'Minimum level','0'),(192,9,'PROP_SCS_OUTPUT_DIMMER_MAX_LEVEL',1192,1,'Maximum level','100'),
 (193,9,'PROP_SCS_OUTPUT_DIMMER_FADE_RATE_ON_OFF',1193,1,'Fade rate on/off','0'),
 (194,9,'PROP_SCS_OUTPUT_DIMMER_FADE_RATE_DIM',1194,1,'Fade rate dim','0'),
 (195,9,'PROP_SCS_OUTPUT_DIMMER_FADE_RATE_LEVEL',1195,1,'Fade rate level','0'),
 (196,9,'PROP_SCS_OUTPUT_DIMMER_LOAD_TYPE',1196,1,'Load type','0'),(197,9,'PROP_SCS_OUTPUT_DIMMER_ADDRESS',1197,1,NULL,'');
-- Special shutter: 3-4 up and down commands, 5 recall, 6 time delay, 7 step slat, 8 period slat (WD_SettingPeripheral)
INSERT INTO propriete VALUES (117,18,'PROP_OUTPUT_SHUTTER_OBJECT_IDENTIFIER',1117,1,NULL,''),
 (118,18,'PROP_OUTPUT_SHUTTER_OBJECT_NAME',1118,1,NULL,''),(119,18,'PROP_OUTPUT_SHUTTER_OBJECT_TYPE',1119,1,NULL,''),
 (120,18,'PROP_OUTPUT_SHUTTER_UP_STOP_CDE',1120,1,NULL,'0'),(121,18,'PROP_OUTPUT_SHUTTER_DOWN_STOP_CDE',1121,1,NULL,'0'),
 (122,18,'PROP_OUTPUT_SHUTTER_STATE_RECALL_ENABLE',1122,1,'State recall','0'),
 (123,18,'PROP_OUTPUT_SHUTTER_TIME_DELAY',1123,1,'Time delay','60'),(124,18,'PROP_OUTPUT_SHUTTER_STEP_SLAT',1124,1,'Step slat','0'),
 (125,18,'PROP_OUTPUT_SHUTTER_PERIOD_SLAT',1125,1,'Period slat','0');
-- FSM (tempos of the virtual keycard, WriteObiFile), comparator, arithmetic (the names UpdateObiArthmetique sets)
INSERT INTO propriete VALUES (126,17,'PROP_FSM_OBJECT_IDENTIFIER',1126,1,NULL,''),(127,17,'PROP_FSM_OBJECT_NAME',1127,1,NULL,''),
 (128,17,'PROP_FSM_TEMPO_1',1128,1,NULL,'0'),(129,17,'PROP_FSM_TEMPO_2',1129,1,NULL,'30'),(130,17,'PROP_FSM_TEMPO_3',1130,1,NULL,'0'),
 (131,11,'PROP_COMPARATOR_OBJECT_IDENTIFIER',1131,1,NULL,''),(132,11,'PROP_COMPARATOR_OBJECT_NAME',1132,1,NULL,''),
 (133,39,'PROP_ARITHMETIC_OBJECT_IDENTIFIER',1133,1,NULL,''),(134,39,'PROP_ARITHMETIC_OBJECT_NAME',1134,1,NULL,''),
 (135,39,'PROP_ARITHMETIC_INPUT2',1135,1,NULL,'0'),(136,39,'PROP_ARITHMETIC_INPUT4',1136,1,NULL,'0'),
 (137,39,'PROP_ARITHMETIC_K1',1137,1,NULL,'0'),(138,39,'PROP_ARITHMETIC_K2',1138,1,NULL,'0'),
 (139,39,'PROP_ARITHMETIC_K3',1139,1,NULL,'0'),(140,39,'PROP_ARITHMETIC_K4',1140,1,NULL,'0'),
 (141,39,'PROP_ARITHMETIC_OPERATOR2',1141,1,NULL,'0'),(142,39,'PROP_ARITHMETIC_ENABLE_OUT1',1142,1,NULL,'0'),
 (143,39,'PROP_ARITHMETIC_ENABLE_OUT2',1143,1,NULL,'0'),(144,39,'PROP_ARITHMETIC_ENABLE_OUT3',1144,1,NULL,'0');
-- BACnet objects: device (model name and location: UC_SystemManagement), units of analog inputs and values,
-- states of multistate values (FilesObiRc fills them)
INSERT INTO propriete VALUES (145,2,'PROP_OBJECT_IDENTIFIER',75,1,NULL,''),(146,2,'PROP_OBJECT_NAME',77,1,NULL,''),
 (147,2,'PROP_OBJECT_TYPE',79,1,NULL,''),(148,2,'PROP_MODEL_NAME',70,1,NULL,''),(149,2,'PROP_LOCATION',58,1,NULL,''),
 (150,12,'PROP_OBJECT_IDENTIFIER',75,1,NULL,''),(151,12,'PROP_OBJECT_NAME',77,1,NULL,''),(152,12,'PROP_OBJECT_TYPE',79,1,NULL,''),
 (153,13,'PROP_OBJECT_IDENTIFIER',75,1,NULL,''),(154,13,'PROP_OBJECT_NAME',77,1,NULL,''),(155,13,'PROP_OBJECT_TYPE',79,1,NULL,''),
 (156,13,'PROP_UNITS',117,1,NULL,''),
 (157,14,'PROP_OBJECT_IDENTIFIER',75,1,NULL,''),(158,14,'PROP_OBJECT_NAME',77,1,NULL,''),(159,14,'PROP_OBJECT_TYPE',79,1,NULL,''),
 (160,23,'PROP_OBJECT_IDENTIFIER',75,1,NULL,''),(161,23,'PROP_OBJECT_NAME',77,1,NULL,''),(162,23,'PROP_OBJECT_TYPE',79,1,NULL,''),
 (163,23,'PROP_UNITS',117,1,NULL,''),
 (164,24,'PROP_OBJECT_IDENTIFIER',75,1,NULL,''),(165,24,'PROP_OBJECT_NAME',77,1,NULL,''),(166,24,'PROP_OBJECT_TYPE',79,1,NULL,''),
 (167,28,'PROP_OBJECT_IDENTIFIER',75,1,NULL,''),(168,28,'PROP_OBJECT_NAME',77,1,NULL,''),(169,28,'PROP_OBJECT_TYPE',79,1,NULL,''),
 (170,28,'PROP_NUMBER_OF_STATES',74,1,NULL,''),(171,28,'PROP_STATE_TEXT',110,1,NULL,'');
-- Clock (RCI_CLK.OBI: CreateObiClock fills time zone and daylight saving by these name parts) and scheduler (RCI_SCH.OBI)
INSERT INTO propriete VALUES (172,40,'PROP_CLOCK_OBJECT_IDENTIFIER',1172,1,NULL,''),(173,40,'PROP_CLOCK_OBJECT_NAME',1173,1,NULL,''),
 (174,40,'PROP_CLOCK_FUSEAU',1174,1,NULL,''),(175,40,'PROP_CLOCK_SAVING_START',1175,1,NULL,''),
 (176,40,'PROP_CLOCK_SAVING_STOP',1176,1,NULL,''),(177,40,'PROP_CLOCK_CHANGEMENT_HEURE',1177,1,NULL,''),
 (178,26,'PROP_SCHEDULER_OBJECT_IDENTIFIER',1178,1,NULL,''),(179,26,'PROP_SCHEDULER_OBJECT_NAME',1179,1,NULL,''),
 (180,26,'PROP_SCHEDULER_START_DATE',1180,1,NULL,''),(181,26,'PROP_SCHEDULER_START_TIME',1181,1,NULL,''),
 (182,26,'PROP_SCHEDULER_DEAD_LINE_DATE',1182,1,NULL,''),(183,26,'PROP_SCHEDULER_DAILY_DEFINITION',1183,1,NULL,''),
 (184,26,'PROP_SCHEDULER_MONTHLY_DEFINITION',1184,1,NULL,'');


-- Objects the peripheral references bring (BuildingFile, BuildingFileShutter, BuildingObjectObiLuminosity): identifier,
-- name and type first, then what the settings windows read by position (WD_SettingPeripheral.ProbeLuminositySettings, .DaliShutterSettings, .DimmerRelaySettings) or by name, and the
-- ADDRESS FilesObiRc fills. Numbers are placeholders 1000 + propriete_Id except the DALI pair FileMap writes.
-- SCS shutter: 3-4 the commands FileMap writes, 5 recall, 6 the address (BuildingObiActShutter)
INSERT INTO propriete VALUES (400,10,'PROP_SCS_OUTPUT_SHUTTER_OBJECT_IDENTIFIER',1400,1,NULL,''),
 (401,10,'PROP_SCS_OUTPUT_SHUTTER_OBJECT_NAME',1401,1,NULL,''),(402,10,'PROP_SCS_OUTPUT_SHUTTER_OBJECT_TYPE',1402,1,NULL,''),
 (403,10,'PROP_SCS_OUTPUT_SHUTTER_UP_STOP_CDE',1403,1,NULL,'0'),(404,10,'PROP_SCS_OUTPUT_SHUTTER_DOWN_STOP_CDE',1404,1,NULL,'0'),
 (405,10,'PROP_SCS_OUTPUT_SHUTTER_STATE_RECALL_ENABLE',1405,1,'State recall','0'),(406,10,'PROP_SCS_OUTPUT_SHUTTER_ADDRESS',1406,1,NULL,'');
-- Keycard: 3-4 the events FileMap writes, 6-7 insert and remove times in seconds
INSERT INTO propriete VALUES (410,15,'PROP_SCS_KEYCARD_OBJECT_IDENTIFIER',1410,1,NULL,''),
 (411,15,'PROP_SCS_KEYCARD_OBJECT_NAME',1411,1,NULL,''),(412,15,'PROP_SCS_KEYCARD_OBJECT_TYPE',1412,1,NULL,''),
 (413,15,'PROP_SCS_KEYCARD_INSERT_EVENT',1413,1,NULL,'0'),(414,15,'PROP_SCS_KEYCARD_REMOVE_EVENT',1414,1,NULL,'0'),
 (415,15,'PROP_SCS_KEYCARD_ADDRESS',1415,1,NULL,''),
 (416,15,'PROP_SCS_KEYCARD_INSERT_TIME',1416,1,'Insert time','0'),(417,15,'PROP_SCS_KEYCARD_REMOVE_TIME',1417,1,'Remove time','0');
-- Detection: 4 time delay, 5 time between (seconds), 6-7 head sensitivities, 8 scheme (combo indexes)
INSERT INTO propriete VALUES (420,16,'PROP_SCS_DETECTION_OBJECT_IDENTIFIER',1420,1,NULL,''),
 (421,16,'PROP_SCS_DETECTION_OBJECT_NAME',1421,1,NULL,''),(422,16,'PROP_SCS_DETECTION_OBJECT_TYPE',1422,1,NULL,''),
 (423,16,'PROP_SCS_DETECTION_ADDRESS',1423,1,NULL,''),
 (424,16,'PROP_SCS_DETECTION_TIME_DELAY',1424,1,'Time delay','0'),(425,16,'PROP_SCS_DETECTION_TIME_BETWEEN',1425,1,'Time between','0'),
 (426,16,'PROP_SCS_DETECTION_HEAD1_SENSITIVITY',1426,1,'Head 1 sensitivity','0'),
 (427,16,'PROP_SCS_DETECTION_HEAD2_SENSITIVITY',1427,1,'Head 2 sensitivity','0'),(428,16,'PROP_SCS_DETECTION_SCHEME',1428,1,'Scheme','0');
-- Luminosity: 3 minimum, 4 maximum level; a sensor's luminosity takes the sensor's detection address
INSERT INTO propriete VALUES (430,35,'PROP_SCS_LUMINOSITY_OBJECT_IDENTIFIER',1430,1,NULL,''),
 (431,35,'PROP_SCS_LUMINOSITY_OBJECT_NAME',1431,1,NULL,''),(432,35,'PROP_SCS_LUMINOSITY_OBJECT_TYPE',1432,1,NULL,''),
 (433,35,'PROP_SCS_LUMINOSITY_MIN_LEVEL',1433,1,'Minimum level','0'),(434,35,'PROP_SCS_LUMINOSITY_MAX_LEVEL',1434,1,'Maximum level','1000'),
 (435,35,'PROP_SCS_LUMINOSITY_ADDRESS',1435,1,NULL,'');
-- Temperature probe: 7 minimum, 8 maximum level in tenths of a degree; 4-6 the code names nothing there: placeholders
INSERT INTO propriete VALUES (440,21,'PROP_SCS_INPUT_TEMP_PROBE_OBJECT_IDENTIFIER',1440,1,NULL,''),
 (441,21,'PROP_SCS_INPUT_TEMP_PROBE_OBJECT_NAME',1441,1,NULL,''),(442,21,'PROP_SCS_INPUT_TEMP_PROBE_OBJECT_TYPE',1442,1,NULL,''),
 (443,21,'PROP_SCS_INPUT_TEMP_PROBE_ADDRESS',1443,1,NULL,''),(444,21,'PROP_SCS_INPUT_TEMP_PROBE_SPARE_1',1444,1,NULL,'0'),
 (445,21,'PROP_SCS_INPUT_TEMP_PROBE_SPARE_2',1445,1,NULL,'0'),(446,21,'PROP_SCS_INPUT_TEMP_PROBE_SPARE_3',1446,1,NULL,'0'),
 (447,21,'PROP_SCS_INPUT_TEMP_PROBE_MIN_LEVEL',1447,1,'Minimum level','0'),(448,21,'PROP_SCS_INPUT_TEMP_PROBE_MAX_LEVEL',1448,1,'Maximum level','500');
-- Thermostat interface (WD_SettingThermostat finds identifier and recall by name; the address comes from the zone)
-- and the slave interface (its window finds the address by name)
INSERT INTO propriete VALUES (450,34,'PROP_SCS_THERMOSTAT_INT_OBJECT_IDENTIFIER',1450,1,NULL,''),
 (451,34,'PROP_SCS_THERMOSTAT_INT_OBJECT_NAME',1451,1,NULL,''),(452,34,'PROP_SCS_THERMOSTAT_INT_OBJECT_TYPE',1452,1,NULL,''),
 (453,34,'PROP_SCS_THERMOSTAT_INT_MODE_CDE',1453,1,NULL,'0'),(454,34,'PROP_SCS_THERMOSTAT_INT_FAN_CDE',1454,1,NULL,'0'),
 (455,34,'PROP_SCS_THERMOSTAT_INT_STATE_RECALL_ENABLE',1455,1,NULL,'0'),(456,34,'PROP_SCS_THERMOSTAT_INT_ADDRESS',1456,1,NULL,''),
 (460,33,'PROP_SCS_THERMOSTAT_INT_OBJECT_IDENTIFIER',1460,1,NULL,''),(461,33,'PROP_SCS_THERMOSTAT_INT_OBJECT_NAME',1461,1,NULL,''),
 (462,33,'PROP_SCS_THERMOSTAT_INT_OBJECT_TYPE',1462,1,NULL,''),(463,33,'PROP_SCS_THERMOSTAT_INT_ADDRESS',1463,1,NULL,'0');
-- DND/MUR command and indicator: the state commands and state FileMap reads back, the addresses SCS_CONF reads by name
INSERT INTO propriete VALUES (470,31,'PROP_SCS_DNDMUR_CDE_OBJECT_IDENTIFIER',1470,1,NULL,''),
 (471,31,'PROP_SCS_DNDMUR_CDE_OBJECT_NAME',1471,1,NULL,''),(472,31,'PROP_SCS_DNDMUR_CDE_OBJECT_TYPE',1472,1,NULL,''),
 (473,31,'PROP_SCS_DNDMUR_CDE_STATE_CDE',1473,1,NULL,'0'),(474,31,'PROP_SCS_DNDMUR_CDE_ADDRESS',1474,1,NULL,''),
 (480,32,'PROP_SCS_DNDMUR_IND_OBJECT_IDENTIFIER',1480,1,NULL,''),
 (481,32,'PROP_SCS_DNDMUR_IND_OBJECT_NAME',1481,1,NULL,''),(482,32,'PROP_SCS_DNDMUR_IND_OBJECT_TYPE',1482,1,NULL,''),
 (483,32,'PROP_SCS_DNDMUR_IND_STATE_CDE',1483,1,NULL,'0'),(484,32,'PROP_SCS_DNDMUR_IND_STATE',1484,1,NULL,'0'),
 (485,32,'PROP_SCS_DNDMUR_IND_ADDRESS',1485,1,NULL,''),(486,32,'PROP_SCS_DNDMUR_IND_DOOR_ADDRESS',1486,1,NULL,'0');
-- SCS input (H4652): the SCS_CONF address
INSERT INTO propriete VALUES (510,7,'PROP_SCS_INPUT_OBJECT_IDENTIFIER',1510,1,NULL,''),(511,7,'PROP_SCS_INPUT_OBJECT_NAME',1511,1,NULL,''),
 (512,7,'PROP_SCS_INPUT_OBJECT_TYPE',1512,1,NULL,''),(513,7,'PROP_SCS_INPUT_ADDRESS',1513,1,NULL,'');
-- DALI dimmer: 3-4 the command pair FileMap writes, 5 recall, 6-12 levels, fade rates, physical minimum and
-- addressing (WD_SettingPeripheral.DaliShutterSettings, 254: broadcast), then the address FilesObiRc numbers by name
INSERT INTO propriete VALUES (490,19,'PROP_DALI_OUTPUT_DIMMER_OBJECT_IDENTIFIER',1490,1,NULL,''),
 (491,19,'PROP_DALI_OUTPUT_DIMMER_OBJECT_NAME',1491,1,NULL,''),(492,19,'PROP_DALI_OUTPUT_DIMMER_OBJECT_TYPE',1492,1,NULL,''),
 (493,19,'PROP_DALI_OUTPUT_DIMMER_CDE_TO_VAL',7104,1,NULL,'0'),(494,19,'PROP_DALI_OUTPUT_DIMMER_ON_OFF_CDE',7105,1,NULL,'0'),
 (495,19,'PROP_DALI_OUTPUT_DIMMER_STATE_RECALL_ENABLE',1495,1,'State recall','0'),
 (496,19,'PROP_DALI_OUTPUT_DIMMER_MIN_LEVEL',1496,1,'Minimum level','0'),(497,19,'PROP_DALI_OUTPUT_DIMMER_MAX_LEVEL',1497,1,'Maximum level','100'),
 (498,19,'PROP_DALI_OUTPUT_DIMMER_FADE_RATE_ON_OFF',1498,1,'Fade rate on/off','0'),
 (499,19,'PROP_DALI_OUTPUT_DIMMER_FADE_RATE_DIM',1499,1,'Fade rate dim','0'),
 (500,19,'PROP_DALI_OUTPUT_DIMMER_FADE_RATE_LEVEL',1500,1,'Fade rate level','0'),
 (501,19,'PROP_DALI_OUTPUT_DIMMER_PHYSICAL_MIN_LEVEL',1501,1,'Physical minimum level','0'),
 (502,19,'PROP_DALI_OUTPUT_DIMMER_TYPE_ADDRESSING',1502,1,'Addressing','254'),(503,19,'PROP_DALI_OUTPUT_DIMMER_ADDRESS',1503,1,NULL,'0');

-- == Scenario ergonomics, their properties and troc values ==
-- Properties a scenario line carries: names from the code. The room controller relay takes the actuator
-- names (FileMap looks RC outputs up by '%Actuator%' and reads PROP_OUTPUT_ACTUATOR_STATE back): its OBI rows
-- 106/107, as the special shutter's 120/121; numbers the code states nowhere are placeholders 1000 + propriete_Id.
-- The SCS shutter's commands and the keycard's events are their OBI rows 403/404 and 413/414.
-- 214: the scheduler's trigger, a placeholder (the code names the object only).
INSERT INTO propriete VALUES (208,16,'PROP_SCS_DETECTION_EVENT',1208,0,NULL,NULL),(209,16,'PROP_SCS_DETECTION_END_EVENT',1209,0,NULL,NULL),
 (210,7,'PROP_SCS_INPUT_SHORT_PUSH_A_EVENT',1210,0,NULL,NULL),(211,7,'PROP_SCS_INPUT_SHORT_PUSH_B_EVENT',1211,0,NULL,NULL),
 (212,3,'PROP_AUX_INPUT_TOGGLE_ON_EVENT',1212,0,NULL,NULL),(213,3,'PROP_AUX_INPUT_TOGGLE_OFF_EVENT',1213,0,NULL,NULL),
 (214,26,'PROP_PRESENT_VALUE',85,0,NULL,NULL);

-- troc_Value: the kinds FileMap computes with, 3 between same-direction toggles and 2 between opposite ones;
-- 3 here carries the input to the output (on), 2 its opposite (off). troc_Nom is a placeholder.
INSERT INTO troc VALUES (1,'TROC_3',3),(2,'TROC_2',2);

-- ergonomie_Nom: the names FileMap and WD_AddScenario compare with. ergonomie_TypeOf: matched with LIKE
-- against the ModeOfUse of the checked outputs (basic mode), 'Scenario' for the advanced mode triggers;
-- 'State' (ON, OFF: advanced mode output states, found by name only) and 'Scheduler' are placeholders.
INSERT INTO ergonomie_fonctionnelle VALUES (1,'ON/OFF 1 Bouton','Actuator Dimmer'),(2,'UP/DOWN/STOP','Shutter'),
 (3,'Insert/Remove Event','Actuator Dimmer'),(4,'Start/End Event','Actuator Dimmer'),(5,'ACTION Short push','Scenario'),
 (6,'ON','State'),(7,'OFF','State'),(8,'ACTION Toggle 1','Scenario'),(9,'ACTION Toggle 2','Scenario'),(10,'ErgoScheduler','Scheduler');

-- Which input (mechanical 3-6, Command 20, Sensor 21, Keycard 22) and output (room controllers 1 and 2,
-- Actuator 23, Dimmer 24, Shutter 25) references offer each ergonomic
INSERT INTO reference_has_ergonomie VALUES (10,3,1),(11,5,1),(12,20,1),(13,1,1),(14,2,1),(15,23,1),(16,24,1),
 (17,20,2),(18,1,2),(19,2,2),(20,25,2),
 (21,22,3),(22,1,3),(23,2,3),(24,23,3),(25,24,3),
 (26,21,4),(27,1,4),(28,2,4),(29,23,4),(30,24,4),
 (31,20,5),(32,3,8),(33,3,9),(34,5,8),(35,5,9),
 (36,4,1),(37,6,1),(38,4,8),(39,4,9),(40,6,8),(41,6,9);

-- Input rows (no troc) give the trigger properties, output rows the command property and its troc; the
-- n-th output row of an ergonomic pairs with its n-th input row
INSERT INTO ergonomie_has_propriete VALUES
 (1,3,10,NULL,0),(1,4,10,NULL,0),(1,5,10,NULL,0),(1,6,10,NULL,0),(1,20,11,NULL,0),(1,20,12,NULL,0),
 (1,1,106,1,0),(1,2,106,1,0),(1,23,113,1,0),(1,24,189,1,0),
 (2,20,11,NULL,0),(2,20,12,NULL,0),(2,1,120,1,0),(2,1,121,1,0),(2,2,120,1,0),(2,2,121,1,0),(2,25,403,1,0),(2,25,404,1,0),
 (3,22,413,NULL,0),(3,22,414,NULL,0),(3,1,106,1,0),(3,1,106,2,0),(3,2,106,1,0),(3,2,106,2,0),
 (3,23,113,1,0),(3,23,113,2,0),(3,24,189,1,0),(3,24,189,2,0),
 (4,21,208,NULL,0),(4,21,209,NULL,0),(4,1,106,1,0),(4,1,106,2,0),(4,2,106,1,0),(4,2,106,2,0),
 (4,23,113,1,0),(4,23,113,2,0),(4,24,189,1,0),(4,24,189,2,0),
 (5,20,210,NULL,0),(5,20,211,NULL,0),
 (6,1,106,1,0),(6,2,106,1,0),(6,23,113,1,0),(6,24,189,1,0),
 (7,1,106,2,0),(7,2,106,2,0),(7,23,113,2,0),(7,24,189,2,0),
 (8,3,212,NULL,0),(8,4,212,NULL,0),(8,5,212,NULL,0),(8,6,212,NULL,0),
 (9,3,213,NULL,0),(9,4,213,NULL,0),(9,5,213,NULL,0),(9,6,213,NULL,0),(10,7,214,NULL,0);


-- == Supervision, virtual keycard, PMS and external scenario ==
-- BACnet layout the rows follow (the instances Supervision.cs and FileMap.cs compute): binary inputs 0 presence,
-- 1 green sensitive; binary outputs 1-5 supervised scenarios, 6-10 external scenarios, 12-15 temperature units;
-- binary values 0-3 power and 4-11 lighting circuits, 12 room service, 13 SOS, 14 PMS, 15 DND/MR; multistate
-- values 0-1 shutters, 4 DND/MR, 2/3/5 + 4 x thermostat heating mode, summer/winter, fan; analog values 6 x
-- thermostat ambient, 1 + 6 x thermostat setpoint, 5 x thermostat; analog inputs 8 + thermostat ambient; FSM 0
-- the virtual keycard, comparator 0 the PMS (as BuildingLineBacnet drives comparator 1 from binary output 11).
-- Device to BACnet writes PROP_ANY_TYPE_PV, BACnet to device reads PROP_PRESENT_VALUE, as FileMap's fixed mirrors.

-- troc_Value 1: the kind BuildingLineBacnet gives the state machine inputs. troc_Nom is a placeholder.
INSERT INTO troc VALUES (10,'TROC_1',1);

-- Properties the supervision and keycard lines carry, not OBI (propriete_Obi 0). Names the code states:
-- PROP_FSM_INPUTn, PROP_ANY_TYPE_PV/PROP_PRESENT_VALUE (521/85), PROP_OUTPUT_SHUTTER_SHORT_STATE and
-- PROP_OUTPUT_SHUTTER_DIM_CDE; the others and every number 1000 + propriete_Id are placeholders.
INSERT INTO propriete VALUES (600,17,'PROP_FSM_INPUT3',1600,0,NULL,NULL),(601,17,'PROP_FSM_STATE',1601,0,NULL,NULL),
 (602,17,'PROP_FSM_WELCOME_EVENT',1602,0,NULL,NULL),(603,17,'PROP_FSM_GOODBYE_EVENT',1603,0,NULL,NULL),
 (604,17,'PROP_FSM_OPEN_DOOR_EVENT',1604,0,NULL,NULL),(605,15,'PROP_SCS_KEYCARD_STATE',1605,0,NULL,NULL),
 (606,12,'PROP_ANY_TYPE_PV',521,0,NULL,NULL),(607,13,'PROP_ANY_TYPE_PV',521,0,NULL,NULL),
 (608,28,'PROP_PRESENT_VALUE',85,0,NULL,NULL),(609,28,'PROP_ANY_TYPE_PV',521,0,NULL,NULL),
 (610,18,'PROP_OUTPUT_SHUTTER_SHORT_STATE',1610,0,NULL,NULL),(611,18,'PROP_OUTPUT_SHUTTER_DIM_CDE',1611,0,NULL,NULL),
 (612,34,'PROP_SCS_THERMOSTAT_INT_MODE_STATE',1612,0,NULL,NULL),(613,34,'PROP_SCS_THERMOSTAT_INT_SEASON_STATE',1613,0,NULL,NULL),
 (614,34,'PROP_SCS_THERMOSTAT_INT_SEASON_CDE',1614,0,NULL,NULL),(615,34,'PROP_SCS_THERMOSTAT_INT_FAN_STATE',1615,0,NULL,NULL),
 (616,34,'PROP_SCS_THERMOSTAT_INT_TEMPERATURE',1616,0,NULL,NULL),(617,34,'PROP_SCS_THERMOSTAT_INT_SETPOINT',1617,0,NULL,NULL),
 (618,34,'PROP_SCS_THERMOSTAT_INT_SETPOINT_CDE',1618,0,NULL,NULL),(619,34,'PROP_SCS_THERMOSTAT_INT_UNIT_CDE',1619,0,NULL,NULL);

-- supervision: one row per MAP line a module builds, in the order its builder gives rows their instances
-- (first row device to BACnet, next ones back). troc 1 (kind 3) with trocValue 0 for states and 2 for commands
-- into a device (the reverse logic BuildingActuator2Bacnet gives them); room service and SOS set 1 and reset 0.
-- Room service, reset and SOS read only the output side (the input is the chosen button); 'scenario' (the
-- nameFonction BuildScenario asks for all five slots) only the input side and no troc.
-- The DND/MR status rows serve indicators; the 067593/H4693/LN4653 commands have no reference here.
INSERT INTO supervision VALUES
 ('presence',15,12,605,606,1,0),('presenceVirtualKeycard',17,12,601,606,1,0),('pms',24,11,31,19,1,0),
 ('powerCircuit',4,24,107,32,1,0),('powerCircuit',24,4,31,106,1,2),
 ('lightingCircuit',4,24,107,32,1,0),('lightingCircuit',24,4,31,106,1,2),
 ('shutter',18,28,610,609,1,0),('shutter',28,18,608,611,1,2),
 ('heatingMode',34,28,612,609,1,0),('heatingMode',28,34,608,453,1,2),
 ('summerWinter',34,28,613,609,1,0),('summerWinter',28,34,608,614,1,2),
 ('thermostatFan',34,28,615,609,1,0),('thermostatFan',28,34,608,454,1,2),
 ('ambientTemperature',34,23,616,30,1,0),('ambientTemperature',23,13,29,607,1,0),
 ('temperatureSetpoint',34,23,617,30,1,0),('temperatureSetpoint',23,23,29,30,1,0),
 ('temperatureSetpoint',23,23,29,30,1,0),('temperatureSetpoint',23,34,29,618,1,2),
 ('celsiusFahrenheitUnit',14,34,22,619,1,2),
 ('mrDndScs',32,28,484,609,1,0),('mrDndScs',28,32,608,483,1,2),('mrDndScs',32,24,484,32,1,0),('mrDndScs',24,32,31,483,1,2),
 ('mrDndRc',4,28,107,609,1,0),('mrDndRc',28,4,608,106,1,2),('mrDndRc',4,24,107,32,1,0),('mrDndRc',24,4,31,106,1,2),
 ('cmdDndMrScs',32,32,484,483,1,0),('rcDndMrScs',32,4,484,106,1,0),('cmdDndMrRc',4,32,107,483,1,0),('rcDndMrRc',4,4,107,106,1,0),
 ('roomServiceScs',NULL,24,NULL,32,1,1),('roomServiceRc',NULL,24,NULL,32,1,0),('alarmeSosScs',NULL,24,NULL,32,1,1),
 ('scenario',14,NULL,22,NULL,NULL,NULL);

-- Trigger ergonomics of the virtual references (FileMap GetListInputVitualKeycard, GetListInputPms by the
-- GetErgonomie names, GetListInputExternalScenario by 'ExternalScenario'). 'Scenario' as the other triggers;
-- 'ExternalScenario' a placeholder (the window lists the scenario names, not these rows).
INSERT INTO ergonomie_fonctionnelle VALUES (20,'Welcome Event','Scenario'),(21,'Goodbye Event','Scenario'),
 (22,'Open door Event','Scenario'),(23,'Check in','Scenario'),(24,'Check out','Scenario'),(25,'ExternalScenario','ExternalScenario');

-- 72: a keycard sensor's event (Sensor: detection; Push1, Switch1: the aux input) into FSM input 3;
-- 71: the door contact's (Switch1) two events into FSM inputs 1 and 2, the n-th 168 row with the n-th input row.
-- Keycard events on FSM 0 (its instance), PMS check in/out the comparator 0 outputs, external scenario the
-- binary output present value (instances 6-10).
INSERT INTO ergonomie_has_propriete VALUES
 (72,168,600,10,0),(72,21,208,NULL,0),(72,3,212,NULL,0),(72,5,212,NULL,0),
 (71,168,23,10,0),(71,168,24,10,0),(71,5,212,NULL,0),(71,5,213,NULL,0),
 (20,8,602,NULL,0),(21,8,603,NULL,0),(22,8,604,NULL,0),(23,10,20,NULL,0),(24,10,21,NULL,0),(25,9,22,NULL,0);
-- The virtual keycard and PMS triggers offer these events (WD_AddScenario.CommandSelection GetErgonomie, by reference_Ref).
INSERT INTO reference_has_ergonomie VALUES (42,8,20),(43,8,21),(44,8,22),(45,10,23),(46,10,24);


COMMIT;
