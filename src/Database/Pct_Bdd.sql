-- Product catalogue shipped as Database/Pct_Bdd.db (read only, through BddProducts).
-- Plainest working form: the tables and columns the code reads, and only the rows the code names
-- (objects read at start-up, ids written in the code, room controller, mechanical, virtual and
-- thermostat actuator references, the types and media of the enums). Instance and unit counts are assumed.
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
-- 505, 506, 507, 508, 515, 521, 524, 540 with their names; FilesObiRc.3.cs gives 511 to the keycard;
-- standard BACnet types take their numbers (analog input 0 ... multistate value 19, the type 19 of FilesObiRc.3.cs).
-- The code states no number for the others: placeholder 1000 + objet_Id. ids 8, 10, 26, 35, 38, 39, 40 are written in the code.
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
 (32,'OBJECT_DND_MUR_IND_SCS',1032,10),(33,'OBJECT_THERMOSTAT_SLAVE_INTERFACE_SCS',1033,10),
 (35,'OBJECT_INPUT_LUMINOSITY_SCS',1035,10),(36,'OBJECT_THERMOSTAT_INTERFACE_SCS',524,10),(38,'OBJECT_THERMOSTAT',1038,2),
 (39,'OBJECT_ARITHMETIC',540,10),(40,'OBJECT_CLOCK',1040,1);

-- propriete_Id 9: aux input property (OBI). 10-: the (name, number) pairs of the MAP lines FileMap.cs builds,
-- on the object each is used with (PROP_FSM_INPUT1/2: "PROP_FSM_INPUT" + i); not OBI properties
INSERT INTO propriete VALUES (9,3,'PROP_PRESENT_VALUE',85,1,'Present value','0'),
 (10,3,'PROP_AUX_INPUT_TOGGLE',1007,0,NULL,NULL),
 (11,7,'PROP_SCS_INPUT_TOGGLE_A',6007,0,NULL,NULL),(12,7,'PROP_SCS_INPUT_TOGGLE_B',6014,0,NULL,NULL),
 (13,8,'PROP_OUTPUT_ACTUATOR_CDE_TO_VAL',6104,0,NULL,NULL),(14,8,'PROP_OUTPUT_ACTUATOR_STATE',6108,0,NULL,NULL),
 (15,9,'PROP_SCS_OUTPUT_DIMMER_CDE_TO_VAL',6204,0,NULL,NULL),(16,9,'PROP_SCS_OUTPUT_DIMMER_ON_OFF_CDE',6205,0,NULL,NULL),
 (17,9,'PROP_SCS_OUTPUT_DIMMER_STATE',6214,0,NULL,NULL),(18,9,'PROP_SCS_OUTPUT_DIMMER_ON_OFF_STATE',6228,0,NULL,NULL),
 (19,11,'PROP_COMPARATOR_INPUT1',5004,0,NULL,NULL),(20,11,'PROP_COMPARATOR_OUTPUT_SUP',5006,0,NULL,NULL),
 (21,11,'PROP_COMPARATOR_OUTPUT_EQUAL',5008,0,NULL,NULL),(22,14,'PROP_PRESENT_VALUE',85,0,NULL,NULL),
 (23,17,'PROP_FSM_INPUT1',7005,0,NULL,NULL),(24,17,'PROP_FSM_INPUT2',7006,0,NULL,NULL),
 (25,19,'PROP_DALI_OUTPUT_DIMMER_CDE_TO_VAL',7104,0,NULL,NULL),(26,19,'PROP_DALI_OUTPUT_DIMMER_ON_OFF_CDE',7105,0,NULL,NULL),
 (27,19,'PROP_DALI_OUTPUT_DIMMER_STATE',7117,0,NULL,NULL),(28,19,'PROP_DALI_OUTPUT_DIMMER_ON_OFF_STATE',7118,0,NULL,NULL),
 (29,23,'PROP_PRESENT_VALUE',85,0,NULL,NULL),(30,23,'PROP_ANY_TYPE_PV',521,0,NULL,NULL),
 (31,24,'PROP_PRESENT_VALUE',85,0,NULL,NULL),(32,24,'PROP_ANY_TYPE_PV',521,0,NULL,NULL),
 (33,36,'PROP_SCS_THERMOSTAT_INT_COOLING_MINIMUM_SETPOINT',6723,0,NULL,NULL),(34,36,'PROP_SCS_THERMOSTAT_INT_COOLING_MAXIMUM_SETPOINT',6724,0,NULL,NULL),
 (35,36,'PROP_SCS_THERMOSTAT_INT_HEATING_MINIMUM_SETPOINT',6725,0,NULL,NULL),(36,36,'PROP_SCS_THERMOSTAT_INT_HEATING_MAXIMUM_SETPOINT',6726,0,NULL,NULL),
 (37,39,'PROP_ARITHMETIC_INPUT1',5054,0,NULL,NULL),(38,39,'PROP_ARITHMETIC_INPUT3',5056,0,NULL,NULL),
 (39,39,'PROP_ARITHMETIC_OUTPUT1',5062,0,NULL,NULL),(40,39,'PROP_ARITHMETIC_OUTPUT2',5063,0,NULL,NULL);
-- supervision: the code names none of its rows, so it stays empty

INSERT INTO media VALUES (1,'MECHANICAL'),(2,'ROOMCONTROLLER'),(3,'SCS'),(4,'BUS'),(5,'PERIPHERIQUE'),(6,'BOUTON'),(7,'MMI');

-- type_Descriptor: PeripheralType names; type_In: TypeInOut names; 7 and 8 shutters, 15 the second sensor type
INSERT INTO type VALUES
 (1,'Command','In',3),(2,'Sensor','In',3),(3,'Keycard','In',3),(4,'Actuator','Out',3),(5,'Dimmer','Out',3),
 (6,'IndicatorMrDnd','Out',3),(7,'Shutter','Out',3),(8,'Shutter','Out',3),(9,'Thermostat','InOut',3),
 (10,'ActuatorThermostat','Out',3),(11,'ThermostatSlave','InOut',3),(12,'UserInterface','InOut',3),
 (13,'IndicatorMrDndRfid','Out',3),(14,'RoomController','InOut',2),(15,'Sensor','In',3),(16,'Poussoir','In',1),
 (17,'Interrupteur','In',1),(18,'ReferenceFolder','In',5),(19,'InputAlimented','In',5),(20,'RelayControlBox','Out',5);

-- 048412/048408: RoomControllerReference RCIP_12/RCIP_8; Push/Switch: TranslatorManager mechanical constants;
-- Scheduler, Virtual keycard, ExternalScenario, PMS: virtual references; 168: output side of the information ergonomics;
-- 003579 ... F430V10: thermostat actuators
INSERT INTO reference VALUES
 (1,'048412','RC IP 12 modules',12,1,NULL,NULL),(2,'048408','RC IP 8 modules',8,1,NULL,NULL),
 (3,'Push1','Push button 1',1,1,NULL,NULL),(4,'Push2','Push button 2',2,1,NULL,NULL),
 (5,'Switch1','Switch 1',1,1,NULL,NULL),(6,'Switch2','Switch 2',2,1,NULL,NULL),
 (7,'Scheduler','Scheduler',1,0,NULL,NULL),(8,'Virtual keycard','Virtual keycard',1,0,NULL,NULL),
 (9,'ExternalScenario','External scenario',1,0,NULL,NULL),(10,'PMS','PMS',1,0,NULL,NULL),
 (11,'003579','Thermostat actuator 2 relays',2,1,1,NULL),(12,'F430/2','Thermostat actuator 2 relays',2,1,1,NULL),
 (13,'003580','Thermostat actuator 4 relays',4,1,2,NULL),(14,'F430/4','Thermostat actuator 4 relays',4,1,2,NULL),
 (15,'F430R8','Thermostat actuator 8 relays',8,1,3,NULL),(16,'F430R3V10','Thermostat actuator 3 relays 0-10V',5,1,4,NULL),
 (17,'F430V10','Thermostat actuator 0-10V',2,1,5,NULL),(168,'RC information','Room controller information',1,0,NULL,NULL);

INSERT INTO product_scs VALUES (1,'F430/2',2),(2,'F430/4',4),(3,'F430R8',8),(4,'F430R3V10',5),(5,'F430V10',2);

INSERT INTO type_has_reference VALUES (14,1),(14,2),(16,3),(16,4),(17,5),(17,6),
 (10,11),(10,12),(10,13),(10,14),(10,15),(10,16),(10,17);

-- Room controller objects and their instance counts (OBJECT_AUX_INPUT: aux inputs of the controller)
INSERT INTO objet_has_reference VALUES (3,1,NULL,16),(4,1,NULL,12),(3,2,NULL,8),(4,2,NULL,8),
 (8,11,1,2),(8,12,1,2),(8,13,2,4),(8,14,2,4),(8,15,2,8),(8,16,2,3),(8,17,12,2);

-- Thermostat actuator functions (WD_SettingThermostat); 14 is the pump, left out of heating and cooling lists
INSERT INTO ko VALUES
 (1,'1','Thermo On/Off actuator',1),(2,'2','Thermo Open Close actuator',2),
 (3,'3','2 pipes fan coil actuator with ON-OFF valve',4),(14,'14','Thermo pump actuator',1),
 (4,'4','Thermo 3 points valve actuator',2),(5,'5','Temperature Control 2 pipes fan coil actuator with 3 points valve',5),
 (6,'6','Temperature Control 4 pipes fan coil actuator with ON/OFF valves',5),
 (7,'7','Temperature Control 4 pipes fan coil actuator with 3 points valve',7),
 (8,'8','Temperature Control 2 pipes fan coil actuator with 0-10V valve',4),
 (9,'9','Temperature Control 2 pipes fan coil actuator with 0-10V speed',2),
 (10,'10','Temperature Control 4 pipes fan coil actuator with 0-10V valves',5),
 (11,'11','Temperature Control 4 pipes fan coil actuator with 0-10V speed',3),
 (12,'12','Thermo 0-10V Valve Actuator',1),
 (29,'29','Thermostat slave',1),(30,'30','User interface',1);
INSERT INTO objet_has_reference VALUES (8,11,14,2),(8,12,14,2),(8,11,2,2),(8,12,2,2),(8,11,4,2),(8,12,4,2),
 (8,13,14,4),(8,14,14,4),(8,13,3,4),(8,14,3,4),(8,13,6,4),(8,14,6,4),(8,15,14,8),(8,15,5,8),(8,15,7,8),
 (8,16,8,3),(8,16,9,3),(8,16,10,3),(8,16,11,3);

-- 51/52: enable/disable (BddProducts), 71/72: information ergonomics of reference 168
INSERT INTO ergonomie_fonctionnelle VALUES (51,'Enable','Command'),(52,'Disable','Command'),(71,'Information input','Information'),(72,'Information output','Information');
INSERT INTO reference_has_ergonomie VALUES (1,168,71),(2,168,72);

-- == Peripheral references: one visible reference of each kind, their instances, objects, units and parameters ==


-- == Room controller objects, instance counts and OBI properties ==


-- == Scenario ergonomics, their properties and troc values ==
-- Properties a scenario line carries: names from the code. The room controller relay takes the actuator
-- names (FileMap looks RC outputs up by '%Actuator%' and reads PROP_OUTPUT_ACTUATOR_STATE back) with the
-- numbers FileMap writes for them; numbers the code states nowhere are placeholders 1000 + propriete_Id.
-- 214: the scheduler's trigger, a placeholder (the code names the object only).
INSERT INTO propriete VALUES (200,4,'PROP_OUTPUT_ACTUATOR_CDE_TO_VAL',6104,0,NULL,NULL),(201,4,'PROP_OUTPUT_ACTUATOR_STATE',6108,0,NULL,NULL),
 (202,18,'PROP_OUTPUT_SHUTTER_UP_STOP_CDE',1202,0,NULL,NULL),(203,18,'PROP_OUTPUT_SHUTTER_DOWN_STOP_CDE',1203,0,NULL,NULL),
 (204,10,'PROP_SCS_OUTPUT_SHUTTER_UP_STOP_CDE',1204,0,NULL,NULL),(205,10,'PROP_SCS_OUTPUT_SHUTTER_DOWN_STOP_CDE',1205,0,NULL,NULL),
 (206,15,'PROP_SCS_KEYCARD_INSERT_EVENT',1206,0,NULL,NULL),(207,15,'PROP_SCS_KEYCARD_REMOVE_EVENT',1207,0,NULL,NULL),
 (208,16,'PROP_SCS_DETECTION_EVENT',1208,0,NULL,NULL),(209,16,'PROP_SCS_DETECTION_END_EVENT',1209,0,NULL,NULL),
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

-- Which input (Push1, Switch1, Command 20, Sensor 21, Keycard 22) and output (room controllers 1 and 2,
-- Actuator 23, Dimmer 24, Shutter 25) references offer each ergonomic
INSERT INTO reference_has_ergonomie VALUES (10,3,1),(11,5,1),(12,20,1),(13,1,1),(14,2,1),(15,23,1),(16,24,1),
 (17,20,2),(18,1,2),(19,2,2),(20,25,2),
 (21,22,3),(22,1,3),(23,2,3),(24,23,3),(25,24,3),
 (26,21,4),(27,1,4),(28,2,4),(29,23,4),(30,24,4),
 (31,20,5),(32,3,8),(33,3,9),(34,5,8),(35,5,9);

-- Input rows (no troc) give the trigger properties, output rows the command property and its troc; the
-- n-th output row of an ergonomic pairs with its n-th input row
INSERT INTO ergonomie_has_propriete VALUES
 (1,3,10,NULL,0),(1,5,10,NULL,0),(1,20,11,NULL,0),(1,20,12,NULL,0),
 (1,1,200,1,0),(1,2,200,1,0),(1,23,13,1,0),(1,24,16,1,0),
 (2,20,11,NULL,0),(2,20,12,NULL,0),(2,1,202,1,0),(2,1,203,1,0),(2,2,202,1,0),(2,2,203,1,0),(2,25,204,1,0),(2,25,205,1,0),
 (3,22,206,NULL,0),(3,22,207,NULL,0),(3,1,200,1,0),(3,1,200,2,0),(3,2,200,1,0),(3,2,200,2,0),
 (3,23,13,1,0),(3,23,13,2,0),(3,24,16,1,0),(3,24,16,2,0),
 (4,21,208,NULL,0),(4,21,209,NULL,0),(4,1,200,1,0),(4,1,200,2,0),(4,2,200,1,0),(4,2,200,2,0),
 (4,23,13,1,0),(4,23,13,2,0),(4,24,16,1,0),(4,24,16,2,0),
 (5,20,210,NULL,0),(5,20,211,NULL,0),
 (6,1,200,1,0),(6,2,200,1,0),(6,23,13,1,0),(6,24,16,1,0),
 (7,1,200,2,0),(7,2,200,2,0),(7,23,13,2,0),(7,24,16,2,0),
 (8,3,212,NULL,0),(8,5,212,NULL,0),(9,3,213,NULL,0),(9,5,213,NULL,0),(10,7,214,NULL,0);

-- Push1, Switch1: aux inputs of the room controller (FileMap reads the input object of a scenario here)
INSERT INTO objet_has_reference VALUES (3,3,NULL,1),(3,5,NULL,1);


COMMIT;
