/*
 * Builds the room controller's list of map data lines, each linking an input object property to an
 * output object property and carrying a generated troc value and device identifier.
 * buildingLineMapFile clears MainWindow.listRoomController.listMapDataBasique and then fills it in
 * a fixed order. First come virtual keycard lines, then one pass per scenario that resolves inputs
 * and then basic or advanced outputs from the product SQLite database. After that come status
 * lines and shutter cross-links derived by scanning the lines already present, then thermostat,
 * actuator and dimmer bridges, and finally the supervision map. Every insertion goes through
 * AddLine2ListMapDataBasique, which drops lines whose endpoints are already present.
 */
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.ClassesRessouces.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using static Product_Configuration_Tool.Device_Object;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Keeps working state in fields that its builder methods share: the current line, input and
    /// output, their lists, the generator object and the current ergonomy name. The builders read
    /// and overwrite these fields between calls, so their values depend on call order. Almost every
    /// method catches all exceptions, logs them at low priority through App.managedError and keeps
    /// whatever it had built before the failure.
    /// </summary>
    class FileMap
    {
        /// <summary>
        /// Fixed ergonomy names that are matched against ergonomie_Nom in the product database;
        /// GetErgonomie translates the user-facing labels from translatorManagerVariables into
        /// these. AUX and ACTION are also used as substrings: GetListInput keeps an input property
        /// whose name contains AUX, and it treats any ergonomy whose name contains ACTION like a
        /// one-button ergonomy.
        /// </summary>
        private const string AUX = "AUX";
        private const string ACTION = "ACTION";
        private const string DETECTION= "DETECTION";
        private const string CONSTACTIONLONGPUSH = "ACTION Long push";
        private const string CONSTACTIONSHORTPUSH = "ACTION Short push";
        private const string CONSTACTIONRELEASE = "ACTION Release";
        private const string CONSTACTIONTOGGLE1 = "ACTION Toggle 1";
        private const string CONSTACTIONTOGGLE2 = "ACTION Toggle 2";
        private const string CONSTACTIONINSERTAFTERTIMEEVENT = "InsertAfterTime Event";
        private const string CONSTACTIONREMOVEAFTERTIMEEVENT = "RemoveAfterTime Event";
        private const string CONSTACTIONSTARTEVENT = "Start Event";
        private const string CONSTACTIONENDEVENT = "End Event";
        /// <summary>
        /// The one-button names among these are tested by GetListInput to decide whether property
        /// rows must be filtered by the selected button side. CONSTUPDOWNSTOP is compared with
        /// nameErgo in GetListOutputIfBasic.
        /// </summary>
        private const string CONSTONOFF1BTN = "ON/OFF 1 Bouton";
        private const string CONSTONOFF2BTN = "ON/OFF 2 Boutons";
        private const string CONSTUPDOWNSTOP = "UP/DOWN/STOP";
        private const string CONSTONOFFDIM = "ON/OFF/DIM 2 Boutons";
        private const string CONSTONOFFDIM1BTN = "ON/OFF/DIM 1 Bouton";
        private const string CONSTINSERTREMOVEEVENT = "Insert/Remove Event";
        private const string CONSTSTARTENDEVENT = "Start/End Event";
        private const string CONSTDNDSTOP1BTN = "DND/STOP 1 Bouton";
        private const string CONSTMRSTOP1BTN = "MR/STOP 1 Bouton";
        private const string CONSTDNDSTOP2BTN = "DND/STOP 2 Boutons";
        private const string CONSTMRSTOP2BTN = "MR/STOP 2 Boutons";
        private const string CONSTUPSTOP1BTN = "UP/STOP 1 Bouton";
        private const string CONSTUPSTOP2BTN = "UP/STOP 2 Boutons";
        private const string CONSTDOWNSTOP1BTN = "DOWN/STOP 1 Bouton";
        private const string CONSTDOWNSTOP2BTN = "DOWN/STOP 2 Boutons";
        private const string CONSTDIMSTOP = "DIM+/DIM-/STOP";
        private const string CONSTUPDOWNSTOPSLAT = "UP/DOWN/STOP/SLAT";
        private const string CONSTSLATSTOP = "SLAT+/SLAT-/STOP";
        private const string CONSTON = "ON";
        private const string CONSTOFF = "OFF";
        private const string CONSTUP = "UP";
        private const string CONSTDOWN = "DOWN";
        private const string CONSTSTOP = "STOP";
        private const string CONSTDND = "DND";
        private const string CONSTMR = "MR";
        /// <summary>
        /// Used as a substring test in BuildingLineReturnStatus: a property name containing RGS
        /// selects the RGS variant of the state and command properties.
        /// </summary>
        private const string CONSTRGS = "RGS";
        private const string CONSTNORGS = "RGS Release Event";
        private const string CONSTDIMPLUS = "DIM+";
        private const string CONSTDIMMOINS = "DIM-";
        private const string CONSTSLATPLUS = "SLAT+";
        private const string CONSTSLATMOINS = "SLAT-";
        private const string CONSTSTOPSLAT = "STOP SLAT";
        private const string CONSTDELAYEDON = "Allumage retardé";
        private const string CONSTDELAYEDOFF = "Extension retardé";
        private const string CONSTTIMEON = "Allumage temporisé";
        private const string CONSTRELINQUISH = "Relinquish";
        private const string CONSTENABLE = "Enable";
        private const string CONSTDISABLE = "Disable";
        private const string CONSTENABLEOFF = "Enable + OFF";
        private const string CONSTENABLEON = "Enable + ON";
        private const string CONSTOFFDISABLE = "OFF + Disable";
        private const string CONSTONDISABLE = "ON +Disable";
        /// <summary>
        /// Substring that marks toggle input properties. BuildingLineReturnStatus builds status
        /// lines only for inputs whose property contains it, apart from DND/MUR command objects,
        /// and it treats toggle outputs specially when replacing status lines.
        /// </summary>
        private const string TOGGLE = "TOGGLE";
        private const string CONSTDNDMUREVENT = "DND/MR Event";
        private const string CONSTDNDEVENT = "DND Event";
        private const string CONSTMUREVENT = "MR Event";
        private const string CONSTRGSEVENT = "RGS Event";
        private const string CONSTNORGSRGSEVENT = "RGS Release Event";
        private const string CONSTCONFORTEVENT = "Confort Event";
        private const string CONSTCONFORT2EVENT = "Confort-2 Event";
        private const string CONSTECOEVENT = "Eco Event";
        private const string CONSTCONFORTCONFORT2 = "Confort/Confort-2";
        private const string CONSTCONFORTECO = "Confort/Eco";
        private const string CONSTCONFORT2ECO = "Confort-2/Eco";
        private const string CONSTCONFORT = "Confort";
        private const string CONSTCONFORTFANAUTO = "Confort Fan Auto";
        private const string CONSTCONFORTFANSPEED1 = "Confort Fan Speed 1";
        private const string CONSTCONFORT2 = "Confort-2";
        private const string CONSTECO = "Eco";
        private const string CONSTECOFANAUTO = "Eco Fan Auto";
        private const string CONSTECOFANSPEED1 = "Eco Fan Speed 1";
        private const string CONSTPROTECTION = "Protection";
        private const string CONSTPROTECTIONFANAUTO = "Protection Fan Auto";
        private const string CONSTFANAUTO = "Fan Auto";
        private const string CONSTFANSPEED1 = "Fan Speed 1";
        private const string CONSTFANSPEED2 = "Fan Speed 2";
        private const string CONSTFANSPEED3 = "Fan Speed 3";
        private const string CONSTWELCOMEEVENT = "Welcome Event";
        private const string CONSTOPENDOOREVENT = "Open door Event";
        private const string CONSTGOODBYEEVENT = "Goodbye Event";
        private const string CONSTMAXLEVEL = "Max level";
        private const string CONSTPRESENCE = "Presence";
        private const string CONSTABSENCE = "Absence";
        private const string CONSTPRESENCEABSENCE = "Presence/Absence";
        private const string CONSTDOOREVENT = "Door Event";
        private const string CONSTENABLE10 = "Enable + 10%";
        private const string CONSTENABLE20 = "Enable + 20%";
        private const string CONSTENABLE30 = "Enable + 30%";
        private const string CONSTENABLE40 = "Enable + 40%";
        private const string CONSTENABLE50 = "Enable + 50%";
        private const string CONSTENABLE60 = "Enable + 60%";
        private const string CONSTENABLE70 = "Enable + 70%";
        private const string CONSTENABLE80 = "Enable + 80%";
        private const string CONSTENABLE90 = "Enable + 90%";
        private const string CONSTENABLE100 = "Enable + 100%";
        private const string CONSTMINMAXLUMINOSITYLEVEL = "Min Luminosity Level/Max Luminosity Level";
        private const string CONSTMINLUMINOSITYLEVEL = "Min Luminosity Level";
        private const string CONSTMAXLUMINOSITYLEVEL = "Max Luminosity Level";
        private const string CONSTDELAYEDLEVEL = "Delayed Level";
        private const string CONSTGOTOTIMELEVEL = "Go to Level Time";
        /// <summary>
        /// Ergonomy name used by GetListInputScheduler together with the fixed reference Scheduler.
        /// </summary>
        private const string CONSTERGOSCHEDULER = "ErgoScheduler";
        private const string CONSTMINMAXTEMPERATURELEVEL = "Min Temperature Level/Max Temperature Level";
        private const string CONSTMINTEMPERATURELEVEL = "Min Temperature Level";
        private const string CONSTMAXTEMPERATURELEVEL = "Max Temperature Level";
        private const string CONSTCHECKIN = "Check in";
        private const string CONSTCHECKOUT = "Check out";
        private const string ENABLEDISABLE = "Enable / Disable 1 Button";
        private const string ENABLEDISABLE2B = "Enable / Disable 2 Buttons";

        /// <summary>
        /// Working line reused by the CreateMAPLine* methods and by the two output builders. Each
        /// of them assigns a fresh MAP_DATA_LINE here before filling it, so the value left between
        /// calls is not read.
        /// </summary>
        Device_Object.MAP_DATA_LINE line;
        /// <summary>
        /// Working output reference. GetListOutputIfAvanced and GetListOutputIfBasic create it once
        /// per scene or per scenario output, then set its object, instance, property, troc and
        /// device identifier from each database row before adding a line.
        /// </summary>
        Device_Object.OUTPUT_OBJECT_PROPERTY_REFERENCE output;
        /// <summary>
        /// Working input reference. GetListInput creates it afresh for each property row, and the
        /// CreateMAPLine* methods create one for each link.
        /// </summary>
        Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE input;
        /// <summary>
        /// Inputs of the scenario being processed. buildingLineMapFile passes this field as the out
        /// argument of the GetListInput* methods. The CreateMAPLine* methods later append to
        /// whatever list it holds, which is the last scenario's list once the scenario loop has
        /// ended.
        /// </summary>
        List<Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE> listInput;
        /// <summary>
        /// Outputs collected by the output builders; each GetListOutputIf* call replaces it with a
        /// new list. The CreateMAPLine* methods append to it, so it must already have been set by
        /// one of those calls before they run.
        /// </summary>
        List<Device_Object.OUTPUT_OBJECT_PROPERTY_REFERENCE> listOutput;
        /// <summary>
        /// Generator of troc values and external device identifiers. buildingLineMapFile replaces
        /// it at the start of each build. Every builder uses this shared instance except
        /// BuildingOneLine4ThermoBacnet, which creates its own.
        /// </summary>
        Device_Object deviceObject;
        /// <summary>
        /// Created lazily, either on the first PMS scenario or at the end of the build, and kept
        /// across builds of the same FileMap.
        /// </summary>
        Supervision supervision;
        /// <summary>
        /// Database ergonomy name of the current scenario. GetListInput writes it and
        /// GetListOutputIfBasic reads it. GetErgonomie also returns it for labels it does not
        /// recognise, so a scenario that never calls GetListInput inherits the previous scenario's
        /// value.
        /// </summary>
        private string nameErgo = "";

        /// <summary>
        /// Reports whether listTemp holds a line with the same instance, object name and property
        /// name on both the input and the output side. Numeric ids, troc values and device
        /// identifiers are not compared, so two lines that differ only in troc count as the same
        /// line. Example: a line from toggle input 3 to relay 0 with troc 2 matches an existing
        /// line between the same endpoints with troc 3.
        /// </summary>
        private static bool LineMapExists(Device_Object.MAP_DATA_LINE newLineStatus, List<MAP_DATA_LINE> listTemp)
        {
            return listTemp.Exists((line2find) => line2find.mapInput.instance == newLineStatus.mapInput.instance &&
                                               line2find.mapInput.objectIdentifier.objectName == newLineStatus.mapInput.objectIdentifier.objectName &&
                                               line2find.mapInput.propertyIdentifier.objectName == newLineStatus.mapInput.propertyIdentifier.objectName &&
                                               line2find.mapOutput.instance == newLineStatus.mapOutput.instance &&
                                               line2find.mapOutput.objectIdentifier.objectName == newLineStatus.mapOutput.objectIdentifier.objectName &&
                                               line2find.mapOutput.propertyIdentifier.objectName == newLineStatus.mapOutput.propertyIdentifier.objectName);
        }

        /// <summary>
        /// Single entry point for adding to the shared list. The first line for a given pair of
        /// endpoints is kept, and later lines with the same names and instances are dropped without
        /// notice.
        /// </summary>
        private static void AddLine2ListMapDataBasique(MAP_DATA_LINE line)
        {
            if (!LineMapExists(line, MainWindow.listRoomController.listMapDataBasique))
                MainWindow.listRoomController.listMapDataBasique.Add(line);
        }

        /// <summary>
        /// Adds each line in order through the same duplicate check, so duplicates inside listTemp
        /// are also reduced to their first occurrence.
        /// </summary>
        private static void AddLines2ListMapDataBasique(List<MAP_DATA_LINE> listTemp)
        {
            foreach (MAP_DATA_LINE line in listTemp)
                AddLine2ListMapDataBasique(line);
        }

        /// <summary>
        /// Doubles every single quote so a value can be placed inside a quoted SQL string literal,
        /// and returns null unchanged. Example: a reference written d'angle becomes d''angle. The
        /// fixed literals and the integer reference ids in the queries of this class are
        /// concatenated without passing through it.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Rebuilds the whole map for the current room. The list is cleared first, so each call
        /// starts empty. The order of the later steps matters because BuildingLineReturnStatus,
        /// BuildingLineDNDMUR and the shutter scan all read lines produced by the scenario loop.
        /// Any exception that reaches this method's catch aborts the remaining steps and is logged,
        /// leaving the list only partly filled.
        /// </summary>
        public void buildingLineMapFile()
        {
            try
            {
                MainWindow.listRoomController.listMapDataBasique.Clear();
                // A fresh generator per build; all troc and device identifier values produced
                // later in this build come from it.
                deviceObject = new Device_Object();

                // Keycard sensor and door contact lines are added first. When a later scenario
                // produces a line with the same endpoints, the duplicate check keeps the keycard
                // version.
                if (MainWindow.listRoomController.room.VirtualKeycard.isActive)
                    BuildingLineVirtualKeycardSensorDoorContact(MainWindow.listRoomController.room.VirtualKeycard);

                // For each scenario, the input references are resolved into the listInput field
                // first, and then its basic outputs or advanced scenes are turned into lines
                // paired with those inputs.
                foreach (AProject.Scenario link in MainWindow.listRoomController.room.scenarios)
                {
                    // This list is replaced by each GetListInput* call, which always assigns a new
                    // list to its out parameter before doing anything that can fail.
                    listInput = new List<Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE>();

                    // Negative indexPeripheral values select a source other than a peripheral: -1
                    // virtual keycard, -2 scheduler, -3 PMS and -4 external scenario. Any other
                    // value indexes room.peripherals directly; an out-of-range index throws and
                    // aborts the build through the outer catch.
                    if (link.indexPeripheral == -1)
                        GetListInputVitualKeycard(link, out listInput);
                    else if (link.indexPeripheral == -2)
                        GetListInputScheduler(link, out listInput);
                    else if (link.indexPeripheral == -3)
                    {
                        // The Supervision object is created on first need. BuildPms then runs for
                        // every PMS scenario, before that scenario's inputs are read.
                        if(supervision == null)
                            supervision = new Supervision();

                        supervision.BuildPms();
                        GetListInputPms(link, out listInput);
                    }                        
                    else if (link.indexPeripheral == -4)
                        GetListInputExternalScenario(link, out listInput);
                    else
                    {
                        // Ordinary scenarios read inputs from their peripheral's reference;
                        // GetListInput also stores the ergonomy in nameErgo for
                        // GetListOutputIfBasic.
                        AProject.Peripheral peripheral = MainWindow.listRoomController.room.peripherals[link.indexPeripheral];
                        GetListInput(peripheral, link, out listInput);
                    }

                    // A scenario that has both basic outputs and advanced scenes produces both
                    // kinds of line, each paired with the same listInput.
                    if (link.scenarioOutputs.Count != 0)
                        GetListOutputIfBasic(link, listInput);

                    if (link.scenarioScenes.Count != 0)
                        GetListOutputIfAvanced(link, listInput);
                }

                // Runs after the scenario loop because it derives its status lines from the lines
                // already in the list.
                BuildingLineReturnStatus();

                // Also scans the finished scenario lines, looking for aux toggles that drive the
                // special shutter in Service mode.
                BuildingLineDNDMUR();


                // Output instances that are reached by at least two shutter command lines; each of
                // them gets its buttons cross-linked below.
                List<int> listInstanceOutputShutter = ReturnInstanceOutputShutterSCS_MECA();

                for (int i = 0; i < listInstanceOutputShutter.Count; i++)
                    BuildingLineSHUTTERF_411_SCS_MECA(listInstanceOutputShutter[i]);

                // Each master thermostat gets its four setpoint bridges. The instance comes from
                // the first output of the peripheral and must parse as an unsigned integer.
                for (int i = 0; i < MainWindow.listRoomController.room.peripherals.Count; i++)
                    if (MainWindow.listRoomController.room.peripherals[i].type.IsThermostatMaster())
                        BuildingLinesThermoBacnet(Convert.ToUInt32(MainWindow.listRoomController.room.peripherals[i].listOutput[0].instance.numInstance));


                // Fixed bridges for actuators and dimmers. They read
                // peripherals[0].flowControllerId, so the room needs at least one peripheral for
                // them to succeed.
                BuildingActuator2Bacnet();
                BuildingSCSDimmers2Bacnet();
                BuildingDaliDimmers2Bacnet();

                if (supervision == null)
                    supervision = new Supervision();

                // The supervision map is built only when supervision data exists and the room has
                // at least one scenario.
                if(MainWindow.listRoomController.supervision.supervisionData != null && MainWindow.listRoomController.room.scenarios.Count > 0 )
                    supervision.BulidingMapSupervision(MainWindow.listRoomController.supervision.supervisionData);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// For each SCS dimmer counted in MainWindow.nbinstance, adds four lines: level state to
        /// analog value i+21, analog value i+21 back to the level command, on/off state to binary
        /// value i+16, and binary value i+16 back to the on/off command. Example: dimmer 2 uses
        /// analog value 23 and binary value 18. All four lines use troc id 3, conversion 8 and
        /// reverse logic 0.
        /// </summary>
        private void BuildingSCSDimmers2Bacnet()
        {
            for (int i = 0; i < MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_DIMMER_SCS.Count; i++)
            {
                // Line output dimmer %
                Device_Object.MAP_DATA_LINE temporaryLine1 = new Device_Object.MAP_DATA_LINE();
                // advancedLinkId and indexOrder are zero, and the flow controller is taken from
                // the first peripheral. The actuator and DALI bridge methods set these fields the
                // same way.
                temporaryLine1.advancedLinkId = 0;
                temporaryLine1.flowControllerId = MainWindow.listRoomController.room.peripherals[0].flowControllerId;
                temporaryLine1.indexOrder = 0;

                temporaryLine1.mapInput.instance = (uint)i;
                temporaryLine1.mapInput.objectIdentifier.objectName = "OBJECT_OUTPUT_DIMMER_SCS";
                temporaryLine1.mapInput.objectIdentifier.objectValue = (uint)508;
                temporaryLine1.mapInput.propertyIdentifier.objectName = "PROP_SCS_OUTPUT_DIMMER_STATE";
                temporaryLine1.mapInput.propertyIdentifier.objectValue = (uint)6214;

                // Offset 21: dimmer i is mirrored into analog value i+21, and the second line
                // reads that same instance back, so the two offsets must change together.
                temporaryLine1.mapOutput.instance = (uint)i + 21;
                temporaryLine1.mapOutput.objectIdentifier.objectName = "OBJECT_ANALOG_VALUE";
                temporaryLine1.mapOutput.objectIdentifier.objectValue = (uint)2;
                temporaryLine1.mapOutput.propertyIdentifier.objectName = "PROP_ANY_TYPE_PV";
                temporaryLine1.mapOutput.propertyIdentifier.objectValue = (uint)521;

                // The generator packs troc id, conversion type and reverse logic into one value,
                // which is stored on the output side of the line.
                UInt32 newTrocProperty = 0x00;
                uint idTroc = 3;
                uint idConversionType = 8;
                uint reverseLogic = 0;
                this.deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);
                temporaryLine1.mapOutput.trocValue = newTrocProperty;

                // Each direction is a separate line, so the state line and the command line
                // together form a loop between the dimmer and its analog value.
                AddLine2ListMapDataBasique(temporaryLine1);

                // Line input dimmer % DIM: used for 1 Btn
                Device_Object.MAP_DATA_LINE temporaryLine2 = new Device_Object.MAP_DATA_LINE();
                temporaryLine2.advancedLinkId = 0;
                temporaryLine2.flowControllerId = MainWindow.listRoomController.room.peripherals[0].flowControllerId;
                temporaryLine2.indexOrder = 0;

                // Reads the analog value written by the first line and sends it to the dimmer's
                // value command.
                temporaryLine2.mapInput.instance = (uint)i + 21;
                temporaryLine2.mapInput.objectIdentifier.objectName = "OBJECT_ANALOG_VALUE";
                temporaryLine2.mapInput.objectIdentifier.objectValue = (uint)2;
                temporaryLine2.mapInput.propertyIdentifier.objectName = "PROP_PRESENT_VALUE";
                temporaryLine2.mapInput.propertyIdentifier.objectValue = (uint)85;

                temporaryLine2.mapOutput.instance = (uint)i;
                temporaryLine2.mapOutput.objectIdentifier.objectName = "OBJECT_OUTPUT_DIMMER_SCS";
                temporaryLine2.mapOutput.objectIdentifier.objectValue = (uint)508;
                temporaryLine2.mapOutput.propertyIdentifier.objectName = "PROP_SCS_OUTPUT_DIMMER_CDE_TO_VAL";
                temporaryLine2.mapOutput.propertyIdentifier.objectValue = (uint)6204;

                newTrocProperty = 0x00;
                idTroc = 3;
                idConversionType = 8;
                reverseLogic = 0;
                this.deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);
                temporaryLine2.mapOutput.trocValue = newTrocProperty;

                AddLine2ListMapDataBasique(temporaryLine2);

                // Line output dimmer ON OFF for Binary Value
                Device_Object.MAP_DATA_LINE temporaryLine3 = new Device_Object.MAP_DATA_LINE();
                temporaryLine3.advancedLinkId = 0;
                temporaryLine3.flowControllerId = MainWindow.listRoomController.room.peripherals[0].flowControllerId;
                temporaryLine3.indexOrder = 0;

                // Second pair of lines: the on/off state and the on/off command, bridged through a
                // binary value instead of an analog value.
                temporaryLine3.mapInput.instance = (uint)i;
                temporaryLine3.mapInput.objectIdentifier.objectName = "OBJECT_OUTPUT_DIMMER_SCS";
                temporaryLine3.mapInput.objectIdentifier.objectValue = (uint)508;
                temporaryLine3.mapInput.propertyIdentifier.objectName = "PROP_SCS_OUTPUT_DIMMER_ON_OFF_STATE";
                temporaryLine3.mapInput.propertyIdentifier.objectValue = (uint)6228;

                // Offset 16: the on/off state of dimmer i appears as binary value i+16, and the
                // fourth line reads the same instance back.
                temporaryLine3.mapOutput.instance = (uint)i + 16;
                temporaryLine3.mapOutput.objectIdentifier.objectName = "OBJECT_BINARY_VALUE";
                temporaryLine3.mapOutput.objectIdentifier.objectValue = (uint)5;
                temporaryLine3.mapOutput.propertyIdentifier.objectName = "PROP_ANY_TYPE_PV";
                temporaryLine3.mapOutput.propertyIdentifier.objectValue = (uint)521;

                newTrocProperty = 0x00;
                idTroc = 3;
                idConversionType = 8;
                reverseLogic = 0;
                this.deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);
                temporaryLine3.mapOutput.trocValue = newTrocProperty;

                AddLine2ListMapDataBasique(temporaryLine3);

                // Line input dimmer ON OFF for Binary Value
                Device_Object.MAP_DATA_LINE temporaryLine4 = new Device_Object.MAP_DATA_LINE();
                temporaryLine4.advancedLinkId = 0;
                temporaryLine4.flowControllerId = MainWindow.listRoomController.room.peripherals[0].flowControllerId;
                temporaryLine4.indexOrder = 0;

                // Must use the same i+16 instance as the third line for the on/off loop to close.
                temporaryLine4.mapInput.instance = (uint)i + 16;
                temporaryLine4.mapInput.objectIdentifier.objectName = "OBJECT_BINARY_VALUE";
                temporaryLine4.mapInput.objectIdentifier.objectValue = (uint)5;
                temporaryLine4.mapInput.propertyIdentifier.objectName = "PROP_PRESENT_VALUE";
                temporaryLine4.mapInput.propertyIdentifier.objectValue = (uint)85;

                temporaryLine4.mapOutput.instance = (uint)i;
                temporaryLine4.mapOutput.objectIdentifier.objectName = "OBJECT_OUTPUT_DIMMER_SCS";
                temporaryLine4.mapOutput.objectIdentifier.objectValue = (uint)508;
                temporaryLine4.mapOutput.propertyIdentifier.objectName = "PROP_SCS_OUTPUT_DIMMER_ON_OFF_CDE";
                temporaryLine4.mapOutput.propertyIdentifier.objectValue = (uint)6205;

                newTrocProperty = 0x00;
                idTroc = 3;
                idConversionType = 8;
                reverseLogic = 0;
                this.deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);
                temporaryLine4.mapOutput.trocValue = newTrocProperty;

                AddLine2ListMapDataBasique(temporaryLine4);
            }
        }

        /// <summary>
        /// Same four-line pattern as the SCS dimmers, for a fixed count of 16 DALI dimmers, using
        /// analog values i+53 and binary values i+64. Example: dimmer 15 uses analog value 68 and
        /// binary value 79. Unlike the SCS version, the line from analog value to command uses
        /// reverse logic 2.
        /// </summary>
        private void BuildingDaliDimmers2Bacnet()
        {

            // The count is fixed at 16 here, not read from an instance count as in the SCS dimmer
            // bridge.
            for (int i = 0; i < 16; i++)
            {
                // Line output dimmer % Dali
                Device_Object.MAP_DATA_LINE temporaryLine1 = new Device_Object.MAP_DATA_LINE();
                temporaryLine1.advancedLinkId = 0;
                temporaryLine1.flowControllerId = MainWindow.listRoomController.room.peripherals[0].flowControllerId;
                temporaryLine1.indexOrder = 0;

                // The DALI dimmer object and property numbers differ from the SCS ones, but the
                // line layout is identical.
                temporaryLine1.mapInput.instance = (uint)i;
                temporaryLine1.mapInput.objectIdentifier.objectName = "OBJECT_OUTPUT_DIMMER_DALI";
                temporaryLine1.mapInput.objectIdentifier.objectValue = (uint)521;
                temporaryLine1.mapInput.propertyIdentifier.objectName = "PROP_DALI_OUTPUT_DIMMER_STATE";
                temporaryLine1.mapInput.propertyIdentifier.objectValue = (uint)7117;

                // Offset 53 for the analog values; the second line reads analog value i+53 back.
                temporaryLine1.mapOutput.instance = (uint)i + 53;
                temporaryLine1.mapOutput.objectIdentifier.objectName = "OBJECT_ANALOG_VALUE";
                temporaryLine1.mapOutput.objectIdentifier.objectValue = (uint)2;
                temporaryLine1.mapOutput.propertyIdentifier.objectName = "PROP_ANY_TYPE_PV";
                temporaryLine1.mapOutput.propertyIdentifier.objectValue = (uint)521;

                UInt32 newTrocProperty = 0x00;
                uint idTroc = 3;
                uint idConversionType = 8;
                uint reverseLogic = 0;
                this.deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);
                temporaryLine1.mapOutput.trocValue = newTrocProperty;

                AddLine2ListMapDataBasique(temporaryLine1);

                // Line input dimmer % DIM: used for 1 Btn
                Device_Object.MAP_DATA_LINE temporaryLine2 = new Device_Object.MAP_DATA_LINE();
                temporaryLine2.advancedLinkId = 0;
                temporaryLine2.flowControllerId = MainWindow.listRoomController.room.peripherals[0].flowControllerId;
                temporaryLine2.indexOrder = 0;

                temporaryLine2.mapInput.instance = (uint)i + 53;
                temporaryLine2.mapInput.objectIdentifier.objectName = "OBJECT_ANALOG_VALUE";
                temporaryLine2.mapInput.objectIdentifier.objectValue = (uint)2;
                temporaryLine2.mapInput.propertyIdentifier.objectName = "PROP_PRESENT_VALUE";
                temporaryLine2.mapInput.propertyIdentifier.objectValue = (uint)85;

                temporaryLine2.mapOutput.instance = (uint)i;
                temporaryLine2.mapOutput.objectIdentifier.objectName = "OBJECT_OUTPUT_DIMMER_DALI";
                temporaryLine2.mapOutput.objectIdentifier.objectValue = (uint)521;
                temporaryLine2.mapOutput.propertyIdentifier.objectName = "PROP_DALI_OUTPUT_DIMMER_CDE_TO_VAL";
                temporaryLine2.mapOutput.propertyIdentifier.objectValue = (uint)7104;

                newTrocProperty = 0x00;
                idTroc = 3;
                idConversionType = 8;
                // Reverse logic 2 is applied only to the direction from analog value to dimmer
                // command; both state directions and the on/off command keep 0.
                reverseLogic = 2;
                this.deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);
                temporaryLine2.mapOutput.trocValue = newTrocProperty;

                AddLine2ListMapDataBasique(temporaryLine2);

                // Line output dimmer ON OFF for Binary Value
                Device_Object.MAP_DATA_LINE temporaryLine3 = new Device_Object.MAP_DATA_LINE();
                temporaryLine3.advancedLinkId = 0;
                temporaryLine3.flowControllerId = MainWindow.listRoomController.room.peripherals[0].flowControllerId;
                temporaryLine3.indexOrder = 0;

                temporaryLine3.mapInput.instance = (uint)i;
                temporaryLine3.mapInput.objectIdentifier.objectName = "OBJECT_OUTPUT_DIMMER_DALI";
                temporaryLine3.mapInput.objectIdentifier.objectValue = (uint)521;
                temporaryLine3.mapInput.propertyIdentifier.objectName = "PROP_DALI_OUTPUT_DIMMER_ON_OFF_STATE";
                temporaryLine3.mapInput.propertyIdentifier.objectValue = (uint)7118;

                // Offset 64 for the binary values; the fourth line reads binary value i+64 back.
                temporaryLine3.mapOutput.instance = (uint)i + 64;
                temporaryLine3.mapOutput.objectIdentifier.objectName = "OBJECT_BINARY_VALUE";
                temporaryLine3.mapOutput.objectIdentifier.objectValue = (uint)5;
                temporaryLine3.mapOutput.propertyIdentifier.objectName = "PROP_ANY_TYPE_PV";
                temporaryLine3.mapOutput.propertyIdentifier.objectValue = (uint)521;

                newTrocProperty = 0x00;
                idTroc = 3;
                idConversionType = 8;
                reverseLogic = 0;
                this.deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);
                temporaryLine3.mapOutput.trocValue = newTrocProperty;

                AddLine2ListMapDataBasique(temporaryLine3);

                // Line input dimmer ON OFF for Binary Value
                Device_Object.MAP_DATA_LINE temporaryLine4 = new Device_Object.MAP_DATA_LINE();
                temporaryLine4.advancedLinkId = 0;
                temporaryLine4.flowControllerId = MainWindow.listRoomController.room.peripherals[0].flowControllerId;
                temporaryLine4.indexOrder = 0;

                temporaryLine4.mapInput.instance = (uint)i + 64;
                temporaryLine4.mapInput.objectIdentifier.objectName = "OBJECT_BINARY_VALUE";
                temporaryLine4.mapInput.objectIdentifier.objectValue = (uint)5;
                temporaryLine4.mapInput.propertyIdentifier.objectName = "PROP_PRESENT_VALUE";
                temporaryLine4.mapInput.propertyIdentifier.objectValue = (uint)85;

                temporaryLine4.mapOutput.instance = (uint)i;
                temporaryLine4.mapOutput.objectIdentifier.objectName = "OBJECT_OUTPUT_DIMMER_DALI";
                temporaryLine4.mapOutput.objectIdentifier.objectValue = (uint)521;
                temporaryLine4.mapOutput.propertyIdentifier.objectName = "PROP_DALI_OUTPUT_DIMMER_ON_OFF_CDE";
                temporaryLine4.mapOutput.propertyIdentifier.objectValue = (uint)7105;

                newTrocProperty = 0x00;
                idTroc = 3;
                idConversionType = 8;
                reverseLogic = 0;
                this.deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);
                temporaryLine4.mapOutput.trocValue = newTrocProperty;

                AddLine2ListMapDataBasique(temporaryLine4);
            }
        }

        /// <summary>
        /// For 16 actuators, mirrors the actuator state into binary value i+48 and writes binary
        /// value i+48 back to the actuator command, with reverse logic 2 on the command direction.
        /// Example: actuator 4 uses binary value 52. Indices 0 to 15 give binary values 48 to 63,
        /// and the DALI bridge starts at 64, so the two ranges do not overlap.
        /// </summary>
        private void BuildingActuator2Bacnet()
        {
            for (int i = 0; i < 16; i++)
            {
                // Line output Actuator ON OFF
                Device_Object.MAP_DATA_LINE temporaryLine1 = new Device_Object.MAP_DATA_LINE();
                temporaryLine1.advancedLinkId = 0;
                temporaryLine1.flowControllerId = MainWindow.listRoomController.room.peripherals[0].flowControllerId;
                temporaryLine1.indexOrder = 0;

                temporaryLine1.mapInput.instance = (uint)i;
                temporaryLine1.mapInput.objectIdentifier.objectName = "OBJECT_OUTPUT_ACTUATOR_SCS";
                temporaryLine1.mapInput.objectIdentifier.objectValue = (uint)507;
                temporaryLine1.mapInput.propertyIdentifier.objectName = "PROP_OUTPUT_ACTUATOR_STATE";
                temporaryLine1.mapInput.propertyIdentifier.objectValue = (uint)6108;

                // The binary value instance here must match the one the second line reads, i+48.
                temporaryLine1.mapOutput.instance = (uint)i + 48;
                temporaryLine1.mapOutput.objectIdentifier.objectName = "OBJECT_BINARY_VALUE";
                temporaryLine1.mapOutput.objectIdentifier.objectValue = (uint)5;
                temporaryLine1.mapOutput.propertyIdentifier.objectName = "PROP_ANY_TYPE_PV";
                temporaryLine1.mapOutput.propertyIdentifier.objectValue = (uint)521;

                UInt32 newTrocProperty = 0x00;
                uint idTroc = 3;
                uint idConversionType = 8;
                uint reverseLogic = 0;
                this.deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);
                temporaryLine1.mapOutput.trocValue = newTrocProperty;

                AddLine2ListMapDataBasique(temporaryLine1);

                // Line input Actuator ON OFF
                Device_Object.MAP_DATA_LINE temporaryLine2 = new Device_Object.MAP_DATA_LINE();
                temporaryLine2.advancedLinkId = 0;
                temporaryLine2.flowControllerId = MainWindow.listRoomController.room.peripherals[0].flowControllerId;
                temporaryLine2.indexOrder = 0;

                temporaryLine2.mapInput.instance = (uint)i + 48;
                temporaryLine2.mapInput.objectIdentifier.objectName = "OBJECT_BINARY_VALUE";
                temporaryLine2.mapInput.objectIdentifier.objectValue = (uint)5;
                temporaryLine2.mapInput.propertyIdentifier.objectName = "PROP_PRESENT_VALUE";
                temporaryLine2.mapInput.propertyIdentifier.objectValue = (uint)85;

                temporaryLine2.mapOutput.instance = (uint)i;
                temporaryLine2.mapOutput.objectIdentifier.objectName = "OBJECT_OUTPUT_ACTUATOR_SCS";
                temporaryLine2.mapOutput.objectIdentifier.objectValue = (uint)507;
                temporaryLine2.mapOutput.propertyIdentifier.objectName = "PROP_OUTPUT_ACTUATOR_CDE_TO_VAL";
                temporaryLine2.mapOutput.propertyIdentifier.objectValue = (uint)6104;

                newTrocProperty = 0x00;
                idTroc = 3;
                idConversionType = 8;
                // Reverse logic 2 on the command direction, as in the DALI dimmer bridge; the
                // state direction keeps 0.
                reverseLogic = 2;
                this.deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);
                temporaryLine2.mapOutput.trocValue = newTrocProperty;

                AddLine2ListMapDataBasique(temporaryLine2);
            }
        }

        /// <summary>
        /// Adds one line per keycard sensor and, for each door contact, one line per database row
        /// of ergonomy 71. All of them feed instance 0 of the object returned for reference id 168.
        /// The id -5 in listDoorContact adds the fixed comparator and state machine lines of
        /// BuildingLineBacnet instead of a door contact line. A sensor or contact id with no
        /// matching peripheral throws on the null result, and the catch ends the whole method,
        /// skipping the remaining ids.
        /// </summary>
        private void BuildingLineVirtualKeycardSensorDoorContact(AProject.VitualKeycard virtualKeycard)
        {
            try
            {
                List<MAP_DATA_LINE> listLineKeycard_Sensor_DoorContact = new List<MAP_DATA_LINE>();
                foreach (int identifiant in virtualKeycard.listSensor)
                {
                    // Sensors are stored as peripheral ids, not as indices, so each one is looked
                    // up by peripheralId.
                    AProject.Peripheral periph = MainWindow.listRoomController.room.peripherals.Find((p) => (p.peripheralId == identifiant));

                    Device_Object.MAP_DATA_LINE line = new Device_Object.MAP_DATA_LINE();
                    line.mapInput = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();
                    // By default the input instance is the peripheral's first input; references
                    // that translate to Switch1 or Push1 use their first room controller position
                    // instead.
                    line.mapInput.instance = Convert.ToUInt32(periph.listinput[0].numInstance);
                    line.mapInput.propertyIdentifier = new MyObject();
                    line.mapInput.objectIdentifier = new MyObject();

                    string reference = "";
                    // The sensor query is fixed to ergonomy id 72 and the translated mechanical
                    // reference; the door contact query below uses 71.
                    string ergonomie = "72";
                    // TranslateMechanical maps the peripheral reference to the name stored in
                    // reference_Ref; the result is escaped before it is placed in the query.
                    MainWindow.translatorManager.TranslateMechanical(out reference, periph.reference);

                    System.Data.SQLite.SQLiteDataReader sqlProperties = null;
                    sqlProperties = MainWindow.bddProducts.Command("Select propriete_Nom,propriete_Num, objet_Nom, objet_TypeId, ehp.* FROM ergonomie_has_propriete as ehp " +
                        "LEFT JOIN reference as r ON r.reference_Id = ehp.reference_Id LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON p.objet_Id = o.objet_Id " +
                        "WHERE ergonomie_Id='" + ergonomie + "' AND reference_Ref='" + EscapeSql(reference) + "'");

                    // When several rows come back, each one overwrites the same fields, so the
                    // last row decides the input object and property. With no rows the input keeps
                    // empty object and property names.
                    if (sqlProperties.HasRows)
                    {
                        while (sqlProperties.Read())
                        {
                            if (reference == "Switch1" || reference == "Push1")
                            {
                                line.mapInput.instance = Convert.ToUInt32(periph.listPositionInRc[0].numInstance);
                                line.mapInput.propertyIdentifier = new MyObject();
                                line.mapInput.objectIdentifier = new MyObject();
                            }
                            line.mapInput.objectIdentifier.objectName = sqlProperties["objet_Nom"].ToString();
                            line.mapInput.objectIdentifier.objectValue = Convert.ToUInt32(sqlProperties["objet_TypeId"]);
                            line.mapInput.propertyIdentifier.objectValue = Convert.ToUInt32(sqlProperties["propriete_Num"]);
                            line.mapInput.propertyIdentifier.objectName = sqlProperties["propriete_Nom"].ToString();

                        }
                    }

                    // The output is always instance 0. Its object, property and troc come from the
                    // fixed query below, and its last row wins.
                    line.mapOutput = new OUTPUT_OBJECT_PROPERTY_REFERENCE();
                    line.mapOutput.instance = 0;
                    line.mapOutput.propertyIdentifier = new MyObject();
                    line.mapOutput.objectIdentifier = new MyObject();

                    System.Data.SQLite.SQLiteDataReader sqlTrocs = MainWindow.bddProducts.Command("Select propriete_Nom,propriete_Num, objet_Nom, objet_TypeId, ehp.*, t.* FROM ergonomie_has_propriete as ehp " +
                        "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON p.objet_Id = o.objet_Id " +
                        "LEFT JOIN troc as t ON t.troc_Id = ehp.troc_Id WHERE ergonomie_Id='72' AND reference_Id='168'"); // INFORMATION ERGO

                    if (sqlTrocs.HasRows)
                    {
                        while (sqlTrocs.Read())
                        {
                            line.mapOutput.objectIdentifier.objectName = sqlTrocs["objet_Nom"].ToString();
                            line.mapOutput.objectIdentifier.objectValue = Convert.ToUInt32(sqlTrocs["objet_TypeId"]);
                            line.mapOutput.propertyIdentifier.objectValue = Convert.ToUInt32(sqlTrocs["propriete_Num"]);
                            line.mapOutput.propertyIdentifier.objectName = sqlTrocs["propriete_Nom"].ToString();
                            Device_Object.MyExternalDeviceObject theExternalDevice = new MyExternalDeviceObject();
                            theExternalDevice.externalDeviceObjectName = "NO_EXTERNAL_DEVICE";
                            theExternalDevice.externalDeviceObjectID = 0;
                            UInt32 deviceIndentifier = 0x00;
                            // The external device is always NO_EXTERNAL_DEVICE with id 0, which
                            // the generator turns into the identifier stored on the output.
                            deviceObject.ExternalDeviceGenerator(out deviceIndentifier, theExternalDevice.externalDeviceObjectName, theExternalDevice.externalDeviceObjectID);
                            line.mapOutput.deviceIndentifier = deviceIndentifier;
                            uint newTrocProperty = 0x00;
                            // troc_Value is read as text and parsed, so a null or non-numeric
                            // value throws and ends the method through the catch.
                            UInt32 idTroc = Convert.ToUInt32(sqlTrocs["troc_Value"].ToString());
                            uint idConversionType = 8;
                            uint reverseLogic = 0;
                            deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);
                            line.mapOutput.trocValue = newTrocProperty;
                        }
                    }

                    // The line is added even when either query returned no rows, in which case it
                    // carries empty names on that side.
                    AddLine2ListMapDataBasique(line);

                }

                // Door contacts can produce several lines each, one per output row, instead of the
                // single line per sensor.
                foreach (int identifiant in virtualKeycard.listDoorContact)
                {
                    //line Door contact
                    if (identifiant != -5)
                    {
                        AProject.Peripheral periph = MainWindow.listRoomController.room.peripherals.Find((p) => (p.peripheralId == identifiant));


                        Device_Object.MAP_DATA_LINE line;
                        // A local list that shadows the listInput field, so door contact inputs
                        // never reach the scenario inputs.
                        List<Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE> listInput = new List<INPUT_OBJECT_PROPERTY_REFERENCE>();

                        string reference = "";
                        MainWindow.translatorManager.TranslateMechanical(out reference, periph.reference);

                        // Each row of this query becomes one candidate input at the contact's
                        // first room controller position, in the order the reader returns them.
                        System.Data.SQLite.SQLiteDataReader sqlProperties = MainWindow.bddProducts.Command("Select propriete_Nom,propriete_Num, objet_Nom, objet_TypeId, ehp.* FROM ergonomie_has_propriete as ehp " +
                            "LEFT JOIN reference as r ON r.reference_Id = ehp.reference_Id LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON p.objet_Id = o.objet_Id " +
                            "WHERE ergonomie_Id='71' AND reference_Ref='" + EscapeSql(reference) + "'");

                        if (sqlProperties.HasRows)
                        {
                            while (sqlProperties.Read())
                            {
                                Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE tempLine = new INPUT_OBJECT_PROPERTY_REFERENCE();
                                tempLine.instance = Convert.ToUInt32(periph.listPositionInRc[0].numInstance);
                                tempLine.propertyIdentifier = new MyObject();
                                tempLine.objectIdentifier = new MyObject();
                                tempLine.objectIdentifier.objectName = sqlProperties["objet_Nom"].ToString();
                                tempLine.objectIdentifier.objectValue = Convert.ToUInt32(sqlProperties["objet_TypeId"]);
                                tempLine.propertyIdentifier.objectValue = Convert.ToUInt32(sqlProperties["propriete_Num"]);
                                tempLine.propertyIdentifier.objectName = sqlProperties["propriete_Nom"].ToString();

                                listInput.Add(tempLine);
                            }
                        }

                        // i pairs the k-th output row with the k-th input row. If the output query
                        // returns more rows than the input query, listInput[i] throws and the
                        // catch stops the method, so the two queries must return matching counts.
                        int i = 0;
                        System.Data.SQLite.SQLiteDataReader sqlTrocs = MainWindow.bddProducts.Command("Select propriete_Nom,propriete_Num, objet_Nom, objet_TypeId, ehp.*, t.* FROM ergonomie_has_propriete as ehp " +
                        "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON p.objet_Id = o.objet_Id " +
                        "LEFT JOIN troc as t ON t.troc_Id = ehp.troc_Id WHERE ergonomie_Id='71' AND reference_Id='168'"); // INFORMATION ERGO

                        if (sqlTrocs.HasRows)
                        {
                            while (sqlTrocs.Read())
                            {
                                // A new line per output row, so rows do not share state; only the
                                // input is taken from the earlier list.
                                line = new Device_Object.MAP_DATA_LINE();
                                line.mapOutput = new OUTPUT_OBJECT_PROPERTY_REFERENCE();
                                line.mapOutput.instance = 0;
                                line.mapOutput.propertyIdentifier = new MyObject();
                                line.mapOutput.objectIdentifier = new MyObject();
                                line.mapOutput.objectIdentifier.objectName = sqlTrocs["objet_Nom"].ToString();
                                line.mapOutput.objectIdentifier.objectValue = Convert.ToUInt32(sqlTrocs["objet_TypeId"]);
                                line.mapOutput.propertyIdentifier.objectValue = Convert.ToUInt32(sqlTrocs["propriete_Num"]);
                                line.mapOutput.propertyIdentifier.objectName = sqlTrocs["propriete_Nom"].ToString();
                                Device_Object.MyExternalDeviceObject theExternalDevice = new MyExternalDeviceObject();
                                theExternalDevice.externalDeviceObjectName = "NO_EXTERNAL_DEVICE";
                                theExternalDevice.externalDeviceObjectID = 0;
                                UInt32 deviceIndentifier = 0x00;
                                deviceObject.ExternalDeviceGenerator(out deviceIndentifier, theExternalDevice.externalDeviceObjectName, theExternalDevice.externalDeviceObjectID);
                                line.mapOutput.deviceIndentifier = deviceIndentifier;
                                uint newTrocProperty = 0x00;
                                UInt32 idTroc = Convert.ToUInt32(sqlTrocs["troc_Value"].ToString());
                                uint idConversionType = 8;
                                uint reverseLogic = 0;
                                deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);
                                line.mapOutput.trocValue = newTrocProperty;

                                // The input and output counts are paired by position, so the row
                                // order of both queries determines which input feeds which output
                                // property.
                                line.mapInput = listInput[i];
                                i++;

                                AddLine2ListMapDataBasique(line);
                            }
                        }
                    }
                    else
                    {
                        //line 1 bacnet
                        BuildingLineBacnet();
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }
        /// <summary>
        /// Adds three fixed lines: binary output 11 present value into input 1 of comparator 1,
        /// then comparator 1's EQUAL output into state machine 0 input 1, and its SUP output into
        /// state machine 0 input 2. The comparator line uses troc id 3 and both state machine lines
        /// use troc id 1. It is called once per -5 entry in the keycard's door contacts, and
        /// repeated calls add nothing because the lines are identical.
        /// </summary>
        private void BuildingLineBacnet()
        {
            try
            {
                Device_Object.MAP_DATA_LINE line;
                line = new Device_Object.MAP_DATA_LINE();

                Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE input;
                input = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();
                // Binary output instance 11 is the fixed source; no peripheral data is read in
                // this method.
                input.instance = 11;
                input.propertyIdentifier = new MyObject();
                input.objectIdentifier = new MyObject();
                input.objectIdentifier.objectName = "OBJECT_BINARY_OUTPUT";
                input.objectIdentifier.objectValue = 4;
                input.propertyIdentifier.objectName = "PROP_PRESENT_VALUE";
                input.propertyIdentifier.objectValue = 85;

                line.mapOutput = new OUTPUT_OBJECT_PROPERTY_REFERENCE();
                // Comparator instance 1 receives the binary output and is read back by both state
                // machine lines below.
                line.mapOutput.instance = 1;
                line.mapOutput.propertyIdentifier = new MyObject();
                line.mapOutput.objectIdentifier = new MyObject();
                line.mapOutput.objectIdentifier.objectName = "OBJECT_COMPARATOR";
                line.mapOutput.objectIdentifier.objectValue = 505;
                line.mapOutput.propertyIdentifier.objectName = "PROP_COMPARATOR_INPUT1";
                line.mapOutput.propertyIdentifier.objectValue = 5004;
                Device_Object.MyExternalDeviceObject theExternalDevice = new MyExternalDeviceObject();
                theExternalDevice.externalDeviceObjectName = "NO_EXTERNAL_DEVICE";
                theExternalDevice.externalDeviceObjectID = 0;
                UInt32 deviceIndentifier = 0x00;
                deviceObject.ExternalDeviceGenerator(out deviceIndentifier, theExternalDevice.externalDeviceObjectName, theExternalDevice.externalDeviceObjectID);
                line.mapOutput.deviceIndentifier = deviceIndentifier;
                uint newTrocProperty = 0x00;
                // Troc id 3 for the comparator feed, unlike the id 1 used for the state machine
                // lines.
                UInt32 idTroc = 0x03;
                uint idConversionType = 8;
                uint reverseLogic = 0;
                deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);
                line.mapOutput.trocValue = newTrocProperty;

                line.mapInput = input;

                AddLine2ListMapDataBasique(line);

                // idProperty steps together with i: the first pass wires EQUAL to PROP_FSM_INPUT1
                // with property number 7005, and the second wires SUP to PROP_FSM_INPUT2 with
                // 7006.
                int idProperty = 1;
                for (int i = 1; i < 3; i++)
                {
                    line = new Device_Object.MAP_DATA_LINE();

                    Device_Object.MAP_DATA_LINE line2;
                    line2 = new Device_Object.MAP_DATA_LINE();

                    Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE input2;
                    input2 = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();
                    input2.instance = 1;
                    input2.propertyIdentifier = new MyObject();
                    input2.objectIdentifier = new MyObject();
                    input2.objectIdentifier.objectName = "OBJECT_COMPARATOR";
                    input2.objectIdentifier.objectValue = 505;
                    if (idProperty == 1)
                    {
                        input2.propertyIdentifier.objectName = "PROP_COMPARATOR_OUTPUT_EQUAL";
                        input2.propertyIdentifier.objectValue = 5008;
                    }
                    else
                    {
                        input2.propertyIdentifier.objectName = "PROP_COMPARATOR_OUTPUT_SUP";
                        input2.propertyIdentifier.objectValue = 5006;
                    }
                    

                    // The state machine is instance 0; only the input property name and number
                    // change between the two passes.
                    line2.mapOutput = new OUTPUT_OBJECT_PROPERTY_REFERENCE();
                    line2.mapOutput.instance = 0;
                    line2.mapOutput.propertyIdentifier = new MyObject();
                    line2.mapOutput.objectIdentifier = new MyObject();
                    line2.mapOutput.objectIdentifier.objectName = "OBJECT_FSM";
                    line2.mapOutput.objectIdentifier.objectValue = 515;
                    if (idProperty == 1)
                    {
                        line2.mapOutput.propertyIdentifier.objectName = "PROP_FSM_INPUT" + i;
                        line2.mapOutput.propertyIdentifier.objectValue = 7005;
                    }
                    else
                    {
                        line2.mapOutput.propertyIdentifier.objectName = "PROP_FSM_INPUT" + i;
                        line2.mapOutput.propertyIdentifier.objectValue = 7006;
                    }
                    Device_Object.MyExternalDeviceObject theExternalDevice2 = new MyExternalDeviceObject();
                    theExternalDevice2.externalDeviceObjectName = "NO_EXTERNAL_DEVICE";
                    theExternalDevice2.externalDeviceObjectID = 0;
                    UInt32 deviceIndentifier2 = 0x00;
                    deviceObject.ExternalDeviceGenerator(out deviceIndentifier2, theExternalDevice2.externalDeviceObjectName, theExternalDevice2.externalDeviceObjectID);
                    line2.mapOutput.deviceIndentifier = deviceIndentifier2;
                    UInt32 newTrocProperty2 = 0x00;
                    // Troc id 1 on both state machine lines.
                    UInt32 idTroc2 = 0x01;
                    uint idConversionType2 = 8;
                    uint reverseLogic2 = 0;
                    deviceObject.TrocGeneratorBdd(out newTrocProperty2, idTroc2, idConversionType2, reverseLogic2);
                    line2.mapOutput.trocValue = newTrocProperty2;

                    line2.mapInput = input2;

                    AddLine2ListMapDataBasique(line2);
                    idProperty++;
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Adds the four setpoint bridges of one thermostat interface. For i from 1 to 4, the
        /// analog value index is i + 5 × instance and the arithmetic object instance is 1 + i + 6 ×
        /// instance. Example: instance 1 gives analog values 6 to 9 and arithmetic objects 8 to 11,
        /// and instance 0 gives analog values 1 to 4 and arithmetic objects 2 to 5. The modulus 5
        /// passed along lets the callee recover i from the analog value index.
        /// </summary>
        public void BuildingLinesThermoBacnet(UInt32 ObjetInput_instance)
        {
            try
            {
                for (uint i = 1; i < 5; i++)
                {
                    // The stride of 5 leaves one analog value index per thermostat unused, and the
                    // stride of 6 reserves arithmetic instances in blocks of six. Both strides
                    // must stay consistent with the modulus argument.
                    BuildingOneLine4ThermoBacnet(ObjetInput_instance, i + ObjetInput_instance * 5,1 + i + ObjetInput_instance*6, 5);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Builds a four-line loop for one setpoint. The thermostat setpoint goes into arithmetic
        /// input 1, arithmetic output 1 goes into the analog value, the analog value's present
        /// value goes into arithmetic input 3, and arithmetic output 2 goes back into the same
        /// thermostat setpoint. All four lines use troc id 3, conversion 8 and reverse logic 0.
        /// </summary>
        private void BuildingOneLine4ThermoBacnet(UInt32 ObjetInput_instance, UInt32 Index_AnalogValue,UInt32 OBJECT_ARITHMETIC_Instance, UInt32 nbLinesAnalogValue4Thermostat)
        {
            try
            {
                // A local generator that shadows the shared field, so this method does not depend
                // on buildingLineMapFile having set the field.
                Device_Object deviceObject = new Device_Object();
                // Define the output of the line
                Device_Object.MAP_DATA_LINE OBJECT_ARITHMETIC_PROPERTY_INPUT1;
                OBJECT_ARITHMETIC_PROPERTY_INPUT1 = new Device_Object.MAP_DATA_LINE();

                // Define the input of the line
                Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE THERMOSTAT_INT_PROPERTY;
                THERMOSTAT_INT_PROPERTY = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();
                THERMOSTAT_INT_PROPERTY.instance = ObjetInput_instance;
                THERMOSTAT_INT_PROPERTY.propertyIdentifier = new MyObject();
                THERMOSTAT_INT_PROPERTY.objectIdentifier = new MyObject();
                THERMOSTAT_INT_PROPERTY.objectIdentifier.objectName = "OBJECT_THERMOSTAT_INTERFACE_SCS";
                THERMOSTAT_INT_PROPERTY.objectIdentifier.objectValue = 524;
                // The remainder of the analog value index picks the setpoint: 1 heating minimum, 2
                // heating maximum, 3 cooling minimum, 4 cooling maximum. Example: index 7 with
                // modulus 5 gives 2, heating maximum. From BuildingLinesThermoBacnet the remainder
                // always equals i, so only these four cases occur from that caller.
                if (Index_AnalogValue % nbLinesAnalogValue4Thermostat == 1)
                {
                    THERMOSTAT_INT_PROPERTY.propertyIdentifier.objectName = "PROP_SCS_THERMOSTAT_INT_HEATING_MINIMUM_SETPOINT";
                    THERMOSTAT_INT_PROPERTY.propertyIdentifier.objectValue = 6725;
                }
                else if (Index_AnalogValue % nbLinesAnalogValue4Thermostat == 2)
                {
                    THERMOSTAT_INT_PROPERTY.propertyIdentifier.objectName = "PROP_SCS_THERMOSTAT_INT_HEATING_MAXIMUM_SETPOINT";
                    THERMOSTAT_INT_PROPERTY.propertyIdentifier.objectValue = 6726;
                }
                else if (Index_AnalogValue % nbLinesAnalogValue4Thermostat == 3)
                {
                    THERMOSTAT_INT_PROPERTY.propertyIdentifier.objectName = "PROP_SCS_THERMOSTAT_INT_COOLING_MINIMUM_SETPOINT";
                    THERMOSTAT_INT_PROPERTY.propertyIdentifier.objectValue = 6723;
                }
                else if (Index_AnalogValue % nbLinesAnalogValue4Thermostat == 4)
                {
                    THERMOSTAT_INT_PROPERTY.propertyIdentifier.objectName = "PROP_SCS_THERMOSTAT_INT_COOLING_MAXIMUM_SETPOINT";
                    THERMOSTAT_INT_PROPERTY.propertyIdentifier.objectValue = 6724;
                }
                else {
                    THERMOSTAT_INT_PROPERTY.propertyIdentifier.objectName = "ERROR_PROP_SETPOINT";
                    THERMOSTAT_INT_PROPERTY.propertyIdentifier.objectValue = 6724;
                }

                OBJECT_ARITHMETIC_PROPERTY_INPUT1.mapOutput = new OUTPUT_OBJECT_PROPERTY_REFERENCE();
                // The same arithmetic instance is used by all four lines: it receives the setpoint
                // on input 1 and the analog value on input 3, and it produces outputs 1 and 2.
                OBJECT_ARITHMETIC_PROPERTY_INPUT1.mapOutput.instance = OBJECT_ARITHMETIC_Instance;
                OBJECT_ARITHMETIC_PROPERTY_INPUT1.mapOutput.propertyIdentifier = new MyObject();
                OBJECT_ARITHMETIC_PROPERTY_INPUT1.mapOutput.objectIdentifier = new MyObject();
                OBJECT_ARITHMETIC_PROPERTY_INPUT1.mapOutput.objectIdentifier.objectName = "OBJECT_ARITHMETIC";
                OBJECT_ARITHMETIC_PROPERTY_INPUT1.mapOutput.objectIdentifier.objectValue = 540;
                OBJECT_ARITHMETIC_PROPERTY_INPUT1.mapOutput.propertyIdentifier.objectName = "PROP_ARITHMETIC_INPUT1";
                OBJECT_ARITHMETIC_PROPERTY_INPUT1.mapOutput.propertyIdentifier.objectValue = 5054;
                Device_Object.MyExternalDeviceObject theExternalDevice = new MyExternalDeviceObject();
                theExternalDevice.externalDeviceObjectName = "NO_EXTERNAL_DEVICE";
                theExternalDevice.externalDeviceObjectID = 0;
                UInt32 deviceIndentifier = 0x00;
                deviceObject.ExternalDeviceGenerator(out deviceIndentifier, theExternalDevice.externalDeviceObjectName, theExternalDevice.externalDeviceObjectID);
                OBJECT_ARITHMETIC_PROPERTY_INPUT1.mapOutput.deviceIndentifier = deviceIndentifier;
                uint newTrocProperty = 0x00;
                UInt32 idTroc = 0x03;
                uint idConversionType = 8;
                uint reverseLogic = 0;
                deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);
                OBJECT_ARITHMETIC_PROPERTY_INPUT1.mapOutput.trocValue = newTrocProperty;

                OBJECT_ARITHMETIC_PROPERTY_INPUT1.mapInput = THERMOSTAT_INT_PROPERTY;

                // The first line is added before the others; each goes through the duplicate check
                // separately.
                AddLine2ListMapDataBasique(OBJECT_ARITHMETIC_PROPERTY_INPUT1);


                // LINE2
                // Define the output of the line
                Device_Object.MAP_DATA_LINE OBJECT_ARITHMETIC_PROPERTY_INPUT1_line2;
                OBJECT_ARITHMETIC_PROPERTY_INPUT1_line2 = new Device_Object.MAP_DATA_LINE();

                // Define the input of the line
                Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE OBJECT_ARITHMETIC_PROPERTY_OUTPUT1;
                OBJECT_ARITHMETIC_PROPERTY_OUTPUT1 = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();
                OBJECT_ARITHMETIC_PROPERTY_OUTPUT1.instance = OBJECT_ARITHMETIC_Instance;
                OBJECT_ARITHMETIC_PROPERTY_OUTPUT1.propertyIdentifier = new MyObject();
                OBJECT_ARITHMETIC_PROPERTY_OUTPUT1.objectIdentifier = new MyObject();
                OBJECT_ARITHMETIC_PROPERTY_OUTPUT1.objectIdentifier.objectName = "OBJECT_ARITHMETIC";
                OBJECT_ARITHMETIC_PROPERTY_OUTPUT1.objectIdentifier.objectValue = 540;
                OBJECT_ARITHMETIC_PROPERTY_OUTPUT1.propertyIdentifier.objectName = "PROP_ARITHMETIC_OUTPUT1";
                OBJECT_ARITHMETIC_PROPERTY_OUTPUT1.propertyIdentifier.objectValue = 5062;

                OBJECT_ARITHMETIC_PROPERTY_INPUT1_line2.mapOutput = new OUTPUT_OBJECT_PROPERTY_REFERENCE();
                OBJECT_ARITHMETIC_PROPERTY_INPUT1_line2.mapOutput.instance = Index_AnalogValue;
                OBJECT_ARITHMETIC_PROPERTY_INPUT1_line2.mapOutput.propertyIdentifier = new MyObject();
                OBJECT_ARITHMETIC_PROPERTY_INPUT1_line2.mapOutput.objectIdentifier = new MyObject();
                OBJECT_ARITHMETIC_PROPERTY_INPUT1_line2.mapOutput.objectIdentifier.objectName = "OBJECT_ANALOG_VALUE";
                OBJECT_ARITHMETIC_PROPERTY_INPUT1_line2.mapOutput.objectIdentifier.objectValue = 2;
                OBJECT_ARITHMETIC_PROPERTY_INPUT1_line2.mapOutput.propertyIdentifier.objectName = "PROP_ANY_TYPE_PV";
                OBJECT_ARITHMETIC_PROPERTY_INPUT1_line2.mapOutput.propertyIdentifier.objectValue = 521;
                deviceObject.ExternalDeviceGenerator(out deviceIndentifier, theExternalDevice.externalDeviceObjectName, theExternalDevice.externalDeviceObjectID);
                OBJECT_ARITHMETIC_PROPERTY_INPUT1_line2.mapOutput.deviceIndentifier = deviceIndentifier;
                deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);
                OBJECT_ARITHMETIC_PROPERTY_INPUT1_line2.mapOutput.trocValue = newTrocProperty;

                OBJECT_ARITHMETIC_PROPERTY_INPUT1_line2.mapInput = OBJECT_ARITHMETIC_PROPERTY_OUTPUT1;

                AddLine2ListMapDataBasique(OBJECT_ARITHMETIC_PROPERTY_INPUT1_line2);


                // LINE3
                // Define the output of the line
                Device_Object.MAP_DATA_LINE OBJECT_ARITHMETIC_PROPERTY_INPUT3_line3;
                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line3 = new Device_Object.MAP_DATA_LINE();

                // Define the input of the line
                Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE OBJECT_ANALOG_VALUE_PROPERTY;
                OBJECT_ANALOG_VALUE_PROPERTY = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();
                OBJECT_ANALOG_VALUE_PROPERTY.instance = Index_AnalogValue;
                OBJECT_ANALOG_VALUE_PROPERTY.propertyIdentifier = new MyObject();
                OBJECT_ANALOG_VALUE_PROPERTY.objectIdentifier = new MyObject();
                OBJECT_ANALOG_VALUE_PROPERTY.objectIdentifier.objectName = "OBJECT_ANALOG_VALUE";
                OBJECT_ANALOG_VALUE_PROPERTY.objectIdentifier.objectValue = 2;
                OBJECT_ANALOG_VALUE_PROPERTY.propertyIdentifier.objectName = "PROP_PRESENT_VALUE";
                OBJECT_ANALOG_VALUE_PROPERTY.propertyIdentifier.objectValue = 85;

                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line3.mapOutput = new OUTPUT_OBJECT_PROPERTY_REFERENCE();
                // Feeds arithmetic input 3, the second input of the arithmetic object used by this
                // loop.
                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line3.mapOutput.instance = OBJECT_ARITHMETIC_Instance;
                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line3.mapOutput.propertyIdentifier = new MyObject();
                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line3.mapOutput.objectIdentifier = new MyObject();
                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line3.mapOutput.objectIdentifier.objectName = "OBJECT_ARITHMETIC";
                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line3.mapOutput.objectIdentifier.objectValue = 540;
                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line3.mapOutput.propertyIdentifier.objectName = "PROP_ARITHMETIC_INPUT3";
                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line3.mapOutput.propertyIdentifier.objectValue = 5056;
                deviceObject.ExternalDeviceGenerator(out deviceIndentifier, theExternalDevice.externalDeviceObjectName, theExternalDevice.externalDeviceObjectID);
                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line3.mapOutput.deviceIndentifier = deviceIndentifier;
                deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);
                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line3.mapOutput.trocValue = newTrocProperty;

                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line3.mapInput = OBJECT_ANALOG_VALUE_PROPERTY;

                AddLine2ListMapDataBasique(OBJECT_ARITHMETIC_PROPERTY_INPUT3_line3);


                // LINE4
                // Define the output of the line
                Device_Object.MAP_DATA_LINE OBJECT_ARITHMETIC_PROPERTY_INPUT3_line4;
                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line4 = new Device_Object.MAP_DATA_LINE();

                // Define the input of the line
                Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE OBJECT_ARITHMETIC_PROPERTY_OUTPUT2_line4;
                OBJECT_ARITHMETIC_PROPERTY_OUTPUT2_line4 = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();
                // Arithmetic output 2 is the value written back to the thermostat.
                OBJECT_ARITHMETIC_PROPERTY_OUTPUT2_line4.instance = OBJECT_ARITHMETIC_Instance;
                OBJECT_ARITHMETIC_PROPERTY_OUTPUT2_line4.propertyIdentifier = new MyObject();
                OBJECT_ARITHMETIC_PROPERTY_OUTPUT2_line4.objectIdentifier = new MyObject();
                OBJECT_ARITHMETIC_PROPERTY_OUTPUT2_line4.objectIdentifier.objectName = "OBJECT_ARITHMETIC";
                OBJECT_ARITHMETIC_PROPERTY_OUTPUT2_line4.objectIdentifier.objectValue = 540;
                OBJECT_ARITHMETIC_PROPERTY_OUTPUT2_line4.propertyIdentifier.objectName = "PROP_ARITHMETIC_OUTPUT2";
                OBJECT_ARITHMETIC_PROPERTY_OUTPUT2_line4.propertyIdentifier.objectValue = 5063;

                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line4.mapOutput = new OUTPUT_OBJECT_PROPERTY_REFERENCE();
                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line4.mapOutput.instance = ObjetInput_instance;
                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line4.mapOutput.propertyIdentifier = new MyObject();
                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line4.mapOutput.objectIdentifier = new MyObject();

                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line4.mapOutput.objectIdentifier.objectName = "OBJECT_THERMOSTAT_INTERFACE_SCS";

                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line4.mapOutput.objectIdentifier.objectValue = 524;
                if (Index_AnalogValue % nbLinesAnalogValue4Thermostat == 1)
                {
                    OBJECT_ARITHMETIC_PROPERTY_INPUT3_line4.mapOutput.propertyIdentifier.objectName = "PROP_SCS_THERMOSTAT_INT_HEATING_MINIMUM_SETPOINT";
                    OBJECT_ARITHMETIC_PROPERTY_INPUT3_line4.mapOutput.propertyIdentifier.objectValue = 6725;
                }
                else if (Index_AnalogValue % nbLinesAnalogValue4Thermostat == 2)
                {
                    OBJECT_ARITHMETIC_PROPERTY_INPUT3_line4.mapOutput.propertyIdentifier.objectName = "PROP_SCS_THERMOSTAT_INT_HEATING_MAXIMUM_SETPOINT";
                    OBJECT_ARITHMETIC_PROPERTY_INPUT3_line4.mapOutput.propertyIdentifier.objectValue = 6726;
                }
                else if (Index_AnalogValue % nbLinesAnalogValue4Thermostat == 3)
                {
                    OBJECT_ARITHMETIC_PROPERTY_INPUT3_line4.mapOutput.propertyIdentifier.objectName = "PROP_SCS_THERMOSTAT_INT_COOLING_MINIMUM_SETPOINT";
                    OBJECT_ARITHMETIC_PROPERTY_INPUT3_line4.mapOutput.propertyIdentifier.objectValue = 6723;
                }
                else if (Index_AnalogValue % nbLinesAnalogValue4Thermostat == 4)
                {
                    OBJECT_ARITHMETIC_PROPERTY_INPUT3_line4.mapOutput.propertyIdentifier.objectName = "PROP_SCS_THERMOSTAT_INT_COOLING_MAXIMUM_SETPOINT";
                    OBJECT_ARITHMETIC_PROPERTY_INPUT3_line4.mapOutput.propertyIdentifier.objectValue = 6724;
                }
                else { 
                    THERMOSTAT_INT_PROPERTY.propertyIdentifier.objectName = "ERROR_PROP_SETPOINT";
                    THERMOSTAT_INT_PROPERTY.propertyIdentifier.objectValue = 6724;
                }
                deviceObject.ExternalDeviceGenerator(out deviceIndentifier, theExternalDevice.externalDeviceObjectName, theExternalDevice.externalDeviceObjectID);
                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line4.mapOutput.deviceIndentifier = deviceIndentifier;
                deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);
                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line4.mapOutput.trocValue = newTrocProperty;

                OBJECT_ARITHMETIC_PROPERTY_INPUT3_line4.mapInput = OBJECT_ARITHMETIC_PROPERTY_OUTPUT2_line4;

                AddLine2ListMapDataBasique(OBJECT_ARITHMETIC_PROPERTY_INPUT3_line4);


            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Derives feedback lines from the lines already built. For a toggle input driving a relay,
        /// an SCS or DALI dimmer or an SCS actuator, and for any DND/MUR command input, it adds a
        /// reverse line from the output's state property back to the input. New lines are collected
        /// in listLineStatus and added only after the scan, because adding to listMapDataBasique
        /// inside its foreach would invalidate the enumerator. A database or parse failure stops
        /// the method before anything is added.
        /// </summary>
        private void BuildingLineReturnStatus()
        {
            string reference = "";
            try
            {
                MAP_DATA_LINE newLineStatus;

                List<MAP_DATA_LINE> listLineStatus = new List<MAP_DATA_LINE>();

                foreach (Device_Object.MAP_DATA_LINE line in MainWindow.listRoomController.listMapDataBasique)
                {


                    // Skips a line whose input endpoint is already the output of a status line, so
                    // an input driving several outputs gets its status from the first qualifying
                    // line. Inputs using the ON/OFF event properties are not caught by this check,
                    // because their status lines target the base toggle property; the replacement
                    // step below handles those.
                    if (listLineStatus.FindIndex(l => l.mapOutput.instance == line.mapInput.instance && l.mapOutput.objectIdentifier.objectName == line.mapInput.objectIdentifier.objectName && l.mapOutput.propertyIdentifier.objectName == line.mapInput.propertyIdentifier.objectName) == -1)
                    {

                        // Qualifying lines are toggle inputs driving one of the four listed output
                        // objects, or any line whose input object name contains the DND/MUR
                        // command object name, whatever it drives.
                        if (((line.mapInput.propertyIdentifier.objectName.Contains(TOGGLE)) &&
                            (line.mapOutput.objectIdentifier.objectName == "OBJECT_RELAY" ||
                             line.mapOutput.objectIdentifier.objectName == "OBJECT_OUTPUT_DIMMER_SCS" ||
                             line.mapOutput.objectIdentifier.objectName == "OBJECT_OUTPUT_DIMMER_DALI" ||
                             line.mapOutput.objectIdentifier.objectName == "OBJECT_OUTPUT_ACTUATOR_SCS")) ||
                             line.mapInput.objectIdentifier.objectName.Contains("OBJECT_DND_MUR_CDE_SCS"))
                        {
                            newLineStatus = new Device_Object.MAP_DATA_LINE();
                            newLineStatus.advancedLinkId = line.advancedLinkId;
                            newLineStatus.mapInput = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();
                            // Inputs and outputs are swapped: the new line reads from the original
                            // output instance and object and writes to the original input.
                            newLineStatus.mapInput.instance = line.mapOutput.instance;
                            newLineStatus.mapInput.objectIdentifier = line.mapOutput.objectIdentifier;
                            newLineStatus.mapInput.propertyIdentifier = new MyObject();
                            // The list of state properties depends on whether the original output
                            // property name contains RGS. The query filters by the output object
                            // and the last row returned wins; with no rows the input property
                            // keeps empty values.
                            if (!line.mapOutput.propertyIdentifier.objectName.Contains(CONSTRGS))
                                reference = "Select propriete_Nom,propriete_Num FROM propriete as  p LEFT JOIN objet as o ON p.objet_Id = o.objet_Id WHERE objet_Nom='"
                                            + EscapeSql(line.mapOutput.objectIdentifier.objectName) + "' AND propriete_Nom IN "
                                            + "('PROP_OUTPUT_ACTUATOR_STATE','PROP_DALI_OUTPUT_DIMMER_ON_OFF_STATE', 'PROP_SCS_OUTPUT_DIMMER_ON_OFF_STATE','PROP_SCS_OUTPUT_ACTUATOR_STATE','PROP_SCS_DNDMUR_IND_STATE', 'PROP_OUTPUT_SHUTTER_SHORT_STATE')";
                            else
                                reference = "Select propriete_Nom,propriete_Num FROM propriete as  p LEFT JOIN objet as o ON p.objet_Id = o.objet_Id WHERE objet_Nom='"
                                            + EscapeSql(line.mapOutput.objectIdentifier.objectName) + "' AND propriete_Nom IN "
                                            + "('PROP_OUTPUT_ACTUATOR_STATE','PROP_SCS_OUTPUT_DIMMER_ON_OFF_STATE','PROP_SCS_OUTPUT_ACTUATOR_STATE','PROP_SCS_DNDMUR_IND_RGS_STATE', 'PROP_OUTPUT_SHUTTER_SHORT_STATE')";

                            // The query result only sets the property; the object and instance
                            // were already copied from the original output.
                            System.Data.SQLite.SQLiteDataReader sql = MainWindow.bddProducts.Command(reference);
                            if (sql.HasRows)
                            {
                                while (sql.Read())
                                {
                                    newLineStatus.mapInput.propertyIdentifier.objectValue = Convert.ToUInt32(sql["propriete_Num"]);
                                    newLineStatus.mapInput.propertyIdentifier.objectName = sql["propriete_Nom"].ToString();
                                }
                            }

                            newLineStatus.mapOutput = new OUTPUT_OBJECT_PROPERTY_REFERENCE();
                            newLineStatus.mapOutput.instance = line.mapInput.instance;
                            newLineStatus.mapOutput.objectIdentifier = line.mapInput.objectIdentifier;

                            // For DND/MUR command objects, the written property is the RGS or the
                            // plain state command of the same object, chosen by whether the
                            // original input property name contains RGS.
                            if (line.mapInput.objectIdentifier.objectName == "OBJECT_DND_MUR_CDE_SCS")
                            {
                                if (line.mapInput.propertyIdentifier.objectName.Contains(CONSTRGS))
                                {
                                    reference = @"Select propriete_Nom,propriete_Num 
                                      FROM propriete as  p 
                                      LEFT JOIN objet as o ON p.objet_Id = o.objet_Id 
                                      WHERE objet_Nom='" + EscapeSql(line.mapInput.objectIdentifier.objectName) + @"' AND 
                                      propriete_Nom ='PROP_SCS_DNDMUR_CDE_RGS_STATE_CDE'";
                                }
                                else
                                {
                                    reference = @"Select propriete_Nom,propriete_Num 
                                      FROM propriete as  p 
                                      LEFT JOIN objet as o ON p.objet_Id = o.objet_Id 
                                      WHERE objet_Nom='" + EscapeSql(line.mapInput.objectIdentifier.objectName) + @"' AND 
                                      propriete_Nom ='PROP_SCS_DNDMUR_CDE_STATE_CDE'";
                                }

                                sql = MainWindow.bddProducts.Command(reference);
                                if (sql.HasRows)
                                {
                                    while (sql.Read())
                                    {
                                        newLineStatus.mapOutput.propertyIdentifier.objectValue = Convert.ToUInt32(sql["propriete_Num"]);
                                        newLineStatus.mapOutput.propertyIdentifier.objectName = sql["propriete_Nom"].ToString();
                                    }
                                }
                            }
                            else if (line.mapInput.propertyIdentifier.objectName.Contains(TOGGLE))
                            {
                                // ON and OFF event variants of a toggle both map back to the base
                                // toggle property, so both event lines of one button produce
                                // status lines with the same output. Example:
                                // PROP_SCS_INPUT_TOGGLE_B_OFF_EVENT becomes
                                // PROP_SCS_INPUT_TOGGLE_B with number 6014.
                                if(line.mapInput.propertyIdentifier.objectName == "PROP_AUX_INPUT_TOGGLE_ON_EVENT" || line.mapInput.propertyIdentifier.objectName == "PROP_AUX_INPUT_TOGGLE_OFF_EVENT")
                                {
                                    newLineStatus.mapOutput.propertyIdentifier.objectName = "PROP_AUX_INPUT_TOGGLE";
                                    newLineStatus.mapOutput.propertyIdentifier.objectValue = 1007;
                                }
                                else if (line.mapInput.propertyIdentifier.objectName == "PROP_SCS_INPUT_TOGGLE_A_ON_EVENT" || line.mapInput.propertyIdentifier.objectName == "PROP_SCS_INPUT_TOGGLE_A_OFF_EVENT")
                                {
                                    newLineStatus.mapOutput.propertyIdentifier.objectName = "PROP_SCS_INPUT_TOGGLE_A";
                                    newLineStatus.mapOutput.propertyIdentifier.objectValue = 6007;
                                }
                                else if (line.mapInput.propertyIdentifier.objectName == "PROP_SCS_INPUT_TOGGLE_B_ON_EVENT" || line.mapInput.propertyIdentifier.objectName == "PROP_SCS_INPUT_TOGGLE_B_OFF_EVENT")
                                {
                                    newLineStatus.mapOutput.propertyIdentifier.objectName = "PROP_SCS_INPUT_TOGGLE_B";
                                    newLineStatus.mapOutput.propertyIdentifier.objectValue = 6014;
                                }
                                else
                                    newLineStatus.mapOutput.propertyIdentifier = line.mapInput.propertyIdentifier;
                            }

                            Device_Object.MyExternalDeviceObject theExternalDevice = new MyExternalDeviceObject();
                            theExternalDevice.externalDeviceObjectName = "NO_EXTERNAL_DEVICE";
                            theExternalDevice.externalDeviceObjectID = 0;
                            UInt32 deviceIndentifier = 0x00;
                            deviceObject.ExternalDeviceGenerator(out deviceIndentifier, theExternalDevice.externalDeviceObjectName, theExternalDevice.externalDeviceObjectID);
                            newLineStatus.mapOutput.deviceIndentifier = deviceIndentifier;
                            uint newTrocProperty = 0x00;
                            // Troc id 3, conversion 8 and reverse logic 0 for every status line,
                            // regardless of the original line's troc.
                            UInt32 idTroc = 0x03;
                            UInt32 idConversionType = 8;
                            UInt32 ReverseLogic = 0;
                            this.deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, ReverseLogic);
                            newLineStatus.mapOutput.trocValue = newTrocProperty;

                            // For toggle targets, an earlier status line that writes the same
                            // instance, object and property is removed, so the last qualifying
                            // source line decides which output state feeds that toggle.
                            int pos = listLineStatus.FindIndex(line2find => newLineStatus.mapOutput.propertyIdentifier.objectName.Contains(TOGGLE) && line2find.mapOutput.instance == newLineStatus.mapOutput.instance &&
                                                                    line2find.mapOutput.objectIdentifier.objectName == newLineStatus.mapOutput.objectIdentifier.objectName &&
                                                                    line2find.mapOutput.propertyIdentifier.objectName == newLineStatus.mapOutput.propertyIdentifier.objectName);
                            if (pos != -1)
                                listLineStatus.RemoveAt(pos);

                            // The line is then added unless an identical endpoint pair has already
                            // been collected.
                            if (!listLineStatus.Exists((line2find) => line2find.mapInput.instance == newLineStatus.mapInput.instance &&
                                               line2find.mapInput.objectIdentifier.objectName == newLineStatus.mapInput.objectIdentifier.objectName &&
                                               line2find.mapInput.propertyIdentifier.objectName == newLineStatus.mapInput.propertyIdentifier.objectName &&
                                               line2find.mapOutput.instance == newLineStatus.mapOutput.instance &&
                                               line2find.mapOutput.objectIdentifier.objectName == newLineStatus.mapOutput.objectIdentifier.objectName &&
                                               line2find.mapOutput.propertyIdentifier.objectName == newLineStatus.mapOutput.propertyIdentifier.objectName))
                                listLineStatus.Add(newLineStatus);
                        }
                    }
                }

                // The status lines are added through the shared duplicate check, so any that equal
                // existing lines are dropped.
                foreach (Device_Object.MAP_DATA_LINE line in listLineStatus)
                    AddLine2ListMapDataBasique(line);

            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }


        /// <summary>
        /// Gestion liens vers sorties en mode Service
        /// </summary>
        private void BuildingLineDNDMUR()
        {
            try 
            { 

                // Collects aux-toggle lines that drive OBJECT_SPECIAL_SHUTTER instance 0 or 1 in
                // Service mode, split into up-stop and down-stop commands. It then adds aux-toggle
                // lines between every pair of collected input instances through
                // CreateMAPLineDND_MUR.
                List<Device_Object.MAP_DATA_LINE> listLineShutterUp = new List<Device_Object.MAP_DATA_LINE>();
                List<Device_Object.MAP_DATA_LINE> listLineShutterDown = new List<Device_Object.MAP_DATA_LINE>();
                // tabIndex maps a shutter output instance to an index in the first peripheral's
                // outputs: instance 0 reads listOutput[1] and instance 1 reads listOutput[0].
                int[] tabIndex = { 1, 0 };

                foreach (Device_Object.MAP_DATA_LINE line in MainWindow.listRoomController.listMapDataBasique)
                {
                    // Only output instances 0 and 1 are considered, which are the only two values
                    // tabIndex can map.
                    if (line.mapInput.propertyIdentifier.objectName == "PROP_AUX_INPUT_TOGGLE" && line.mapOutput.objectIdentifier.objectName == "OBJECT_SPECIAL_SHUTTER")
                    {
                        if (line.mapOutput.instance == 0 || line.mapOutput.instance == 1)
                        {
                            // Service mode is read from the first peripheral's output chosen
                            // through tabIndex; a first peripheral with fewer than two outputs
                            // throws, and the catch ends the method.
                            if (MainWindow.listRoomController.room.peripherals[0].listOutput[tabIndex[line.mapOutput.instance]].choiceOfModeOfUse == "Service")
                            {
                                if (line.mapOutput.propertyIdentifier.objectName == "PROP_OUTPUT_SHUTTER_UP_STOP_CDE")
                                {
                                    // Find yields a line whose input object name is null when no
                                    // collected line has this input instance; only then is the
                                    // line added, so each input instance appears at most once per
                                    // list.
                                    Device_Object.MAP_DATA_LINE tempLine = listLineShutterUp.Find((i) => i.mapInput.instance == line.mapInput.instance);
                                    if (tempLine.mapInput.objectIdentifier.objectName == null)
                                        listLineShutterUp.Add(line);
                                }
                                else if (line.mapOutput.propertyIdentifier.objectName == "PROP_OUTPUT_SHUTTER_DOWN_STOP_CDE")
                                {
                                    Device_Object.MAP_DATA_LINE tempLine = listLineShutterDown.Find((i) => i.mapInput.instance == line.mapInput.instance);
                                    if (tempLine.mapInput.objectIdentifier.objectName == null)
                                        listLineShutterDown.Add(line);
                                }
                            }
                        }
                    }
                }

                // y counts up buttons and a counts down buttons; both bound the pairing loops
                // below.
                int y = listLineShutterUp.Count;
                int a = listLineShutterDown.Count;

                // iterate the Shutter list up
                if (y != 0)
                {

                    // Each unordered pair within the up list is linked both ways with link type 1.
                    // Because q starts at n and n is linked with q+1, y = 3 gives pairs (0,1),
                    // (0,2) and (1,2), which is six lines, and y = 1 runs no iteration. The y != 0
                    // guard matters because with y = 0 the test n != -1 would start indexing an
                    // empty list.
                    for (int n = 0; n != y - 1; n++)
                    {
                        for (int q = n; q < y - 1; q++)
                        {
                            CreateMAPLineDND_MUR(listLineShutterUp[n].mapInput.instance, listLineShutterUp[q + 1].mapInput.instance, 1);
                            CreateMAPLineDND_MUR(listLineShutterUp[q + 1].mapInput.instance, listLineShutterUp[n].mapInput.instance, 1);
                        }
                    }

                }
                // iterate the Shutter list down
                if (a != 0)
                {

                    // The down list uses the same pairing and link type 1, and its a != 0 guard
                    // serves the same purpose.
                    for (int n = 0; n != a - 1; n++)
                    {
                        for (int q = n; q < a - 1; q++)
                        {
                            CreateMAPLineDND_MUR(listLineShutterDown[n].mapInput.instance, listLineShutterDown[q + 1].mapInput.instance, 1);
                            CreateMAPLineDND_MUR(listLineShutterDown[q + 1].mapInput.instance, listLineShutterDown[n].mapInput.instance, 1);
                        }
                    }


                }
                // iterate the Shutter list up or down
                if (y != 0 && a != 0)
                {

                    // Every up button is linked both ways to every down button with link type 2.
                    // Example: two up and three down buttons give six pairs and twelve lines.
                    for (int n = 0; n != y; n++)
                    {
                        for (int q = 0; q < a; q++)
                        {
                            CreateMAPLineDND_MUR(listLineShutterUp[n].mapInput.instance, listLineShutterDown[q].mapInput.instance, 2);
                            CreateMAPLineDND_MUR(listLineShutterDown[q].mapInput.instance, listLineShutterUp[n].mapInput.instance, 2);
                        }
                    }

                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Adds one line from the aux-input toggle of inputInst to the aux-input toggle of
        /// outputInst. Link type 1 uses troc id 3 and any other type uses 2, always with conversion
        /// 8 and reverse logic 0. The input and output are also appended to the listInput and
        /// listOutput fields; if either field is null the append throws, the catch logs it, and the
        /// line is not added.
        /// </summary>
        private void CreateMAPLineDND_MUR(UInt32 inputInst, UInt32 outputInst, int typeLien)
        {
            try
            { 

                // Overwrites the shared line, input and output fields; the later builders assign
                // fresh values before they read them.
                line = new Device_Object.MAP_DATA_LINE();

                List<Device_Object.MyObject> listPropInput = new List<Device_Object.MyObject>();

                Device_Object.MyObject objAuxInput;
                objAuxInput = new Device_Object.MyObject();
                objAuxInput.objectName = "OBJET_AUX_INPUT";
                objAuxInput.objectValue = 501;
                Device_Object.MyObject propAuxInputToggleInput;
                propAuxInputToggleInput = new Device_Object.MyObject();
                propAuxInputToggleInput.objectName = "PROP_AUX_INPUT_TOGGLE";
                propAuxInputToggleInput.objectValue = 1007;
                input = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();
                input.objectIdentifier = objAuxInput;
                input.instance = inputInst;
                listPropInput.Add(propAuxInputToggleInput);
                input.propertyIdentifier = propAuxInputToggleInput;

                // Appended before the output is built, so a null listInput field stops the method
                // before any troc is generated.
                listInput.Add(input);

                Device_Object.MyObject objAuxOutput;
                objAuxOutput = new Device_Object.MyObject();
                output = new Device_Object.OUTPUT_OBJECT_PROPERTY_REFERENCE();
                objAuxOutput.objectName = "OBJET_AUX_INPUT";
                objAuxOutput.objectValue = 501;
                Device_Object.MyObject propAuxOutputToggle;
                propAuxOutputToggle = new Device_Object.MyObject();
                propAuxOutputToggle.objectName = "PROP_AUX_INPUT_TOGGLE";
                propAuxOutputToggle.objectValue = 1007;
                uint newTrocProperty = 0x00;
                uint idTroc = 0;
                // Both ends use the same object and property, so only the instances and the troc
                // distinguish one link from another.
                if (typeLien == 1)
                {
                    idTroc = 3;
                }
                else
                {
                    idTroc = 2;
                }

                uint idConversionType = 8;
                uint reverseLogic = 0;

                this.deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);
                output.trocValue = newTrocProperty;

                Device_Object.MyExternalDeviceObject theExternalDevice = new MyExternalDeviceObject();
                theExternalDevice.externalDeviceObjectName = "NO_EXTERNAL_DEVICE";
                theExternalDevice.externalDeviceObjectID = 0;
                UInt32 deviceIndentifier = 0x00;
                deviceObject.ExternalDeviceGenerator(out deviceIndentifier, theExternalDevice.externalDeviceObjectName, theExternalDevice.externalDeviceObjectID);
                output.deviceIndentifier = deviceIndentifier;
                output.objectIdentifier = objAuxOutput;
                output.instance = outputInst;
                output.propertyIdentifier = propAuxOutputToggle;

                listOutput.Add(output);
                line.mapInput = input;
                line.mapOutput = output;

                // The duplicate check ignores troc, so a second link between the same instances
                // with the other link type is dropped.
                AddLine2ListMapDataBasique(line);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Same as CreateMAPLineDND_MUR, but between SCS centralization inputs: ppteInput and
        /// ppteOutput choose toggle A or B on each side. A side whose letter is neither A nor B
        /// keeps an empty property and, on the output side, an empty object as well, and the line
        /// is still added.
        /// </summary>
        private void CreateMAPLineSCStoSCS(UInt32 inputInst, UInt32 outputInst, int typeLien, string ppteInput, string ppteOutput)
        {
            try
            {
                line = new Device_Object.MAP_DATA_LINE();

                List<Device_Object.MyObject> listPropInput = new List<Device_Object.MyObject>();

                Device_Object.MyObject objInputCentralScsInput;
                objInputCentralScsInput = new Device_Object.MyObject();
                objInputCentralScsInput.objectName = "OBJECT_INPUT_CENTRALIZATION_SCS";
                objInputCentralScsInput.objectValue = 506;
                Device_Object.MyObject propScsInputToggleInput;
                propScsInputToggleInput = new Device_Object.MyObject();

                // Only the property depends on the letter; the input object is always the
                // centralization object.
                if (ppteInput == "A")
                {
                    propScsInputToggleInput.objectName = "PROP_SCS_INPUT_TOGGLE_A";
                    propScsInputToggleInput.objectValue = 6007;
                }
                else if (ppteInput == "B")
                {
                    propScsInputToggleInput.objectName = "PROP_SCS_INPUT_TOGGLE_B";
                    propScsInputToggleInput.objectValue = 6014;
                }

                input = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();
                input.objectIdentifier = objInputCentralScsInput;
                input.instance = inputInst;
                listPropInput.Add(propScsInputToggleInput);
                input.propertyIdentifier = propScsInputToggleInput;

                listInput.Add(input);

                Device_Object.MyObject objInputCentralScsOutput;
                objInputCentralScsOutput = new Device_Object.MyObject();
                output = new Device_Object.OUTPUT_OBJECT_PROPERTY_REFERENCE();
                Device_Object.MyObject propScsInputToggleOutput;
                propScsInputToggleOutput = new Device_Object.MyObject();
                if (ppteOutput == "A")
                {
                    objInputCentralScsOutput.objectName = "OBJECT_INPUT_CENTRALIZATION_SCS";
                    objInputCentralScsOutput.objectValue = 506;
                    propScsInputToggleOutput.objectName = "PROP_SCS_INPUT_TOGGLE_A";
                    propScsInputToggleOutput.objectValue = 6007;
                }
                else if (ppteOutput == "B")
                {
                    objInputCentralScsOutput.objectName = "OBJECT_INPUT_CENTRALIZATION_SCS";
                    objInputCentralScsOutput.objectValue = 506;
                    propScsInputToggleOutput.objectName = "PROP_SCS_INPUT_TOGGLE_B";
                    propScsInputToggleOutput.objectValue = 6014;
                }

                uint newTrocProperty = 0x00;
                uint idTroc = 0;
                // Link type 1 gives troc id 3 and any other value gives 2, as in
                // CreateMAPLineDND_MUR.
                if (typeLien == 1)
                {
                    idTroc = 3;
                }
                else
                {
                    idTroc = 2;
                }

                uint idConversionType = 8;
                uint reverseLogic = 0;

                this.deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);
                output.trocValue = newTrocProperty;

                Device_Object.MyExternalDeviceObject theExternalDevice = new MyExternalDeviceObject();
                theExternalDevice.externalDeviceObjectName = "NO_EXTERNAL_DEVICE";
                theExternalDevice.externalDeviceObjectID = 0;
                UInt32 deviceIndentifier = 0x00;
                deviceObject.ExternalDeviceGenerator(out deviceIndentifier, theExternalDevice.externalDeviceObjectName, theExternalDevice.externalDeviceObjectID);
                output.deviceIndentifier = deviceIndentifier;
                output.objectIdentifier = objInputCentralScsOutput;
                output.instance = outputInst;
                output.propertyIdentifier = propScsInputToggleOutput;

                listOutput.Add(output);
                line.mapInput = input;
                line.mapOutput = output;

                AddLine2ListMapDataBasique(line);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Variant that also accepts AUX on either side, which switches that end to the aux-input
        /// object and its toggle property. On the input side any value other than AUX selects the
        /// centralization object, even when the letter is neither A nor B, leaving the property
        /// empty. On the output side such a value leaves both the object and the property empty.
        /// </summary>
        private void CreateMAPLineSCStoSCS_Meca(UInt32 inputInst, UInt32 outputInst, int typeLien, string ppteInput, string ppteOutput)
        {
            try
            {
                line = new Device_Object.MAP_DATA_LINE();

                List<Device_Object.MyObject> listPropInput = new List<Device_Object.MyObject>();

                Device_Object.MyObject objInputCentralScsInput;
                objInputCentralScsInput = new Device_Object.MyObject();
                Device_Object.MyObject propScsInputToggleInput;
                propScsInputToggleInput = new Device_Object.MyObject();

                // Tests AUX first so that the A/B branch never sees it; the value ERROR returned
                // by returnTypeA_B falls into the A/B branch and sets only the object.
                if (ppteInput != "AUX")
                {
                    objInputCentralScsInput.objectName = "OBJECT_INPUT_CENTRALIZATION_SCS";
                    objInputCentralScsInput.objectValue = 506;

                    if (ppteInput == "A")
                    {
                        propScsInputToggleInput.objectName = "PROP_SCS_INPUT_TOGGLE_A";
                        propScsInputToggleInput.objectValue = 6007;
                    }
                    else if (ppteInput == "B")
                    {
                        propScsInputToggleInput.objectName = "PROP_SCS_INPUT_TOGGLE_B";
                        propScsInputToggleInput.objectValue = 6014;
                    }
                }
                else if (ppteInput == "AUX")
                {
                    objInputCentralScsInput.objectName = "OBJET_AUX_INPUT";
                    objInputCentralScsInput.objectValue = 501;
                    propScsInputToggleInput.objectName = "PROP_AUX_INPUT_TOGGLE";
                    propScsInputToggleInput.objectValue = 1007;
                }
                

                input = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();
                input.objectIdentifier = objInputCentralScsInput;
                input.instance = inputInst;
                listPropInput.Add(propScsInputToggleInput);
                input.propertyIdentifier = propScsInputToggleInput;

                listInput.Add(input);

                Device_Object.MyObject objInputCentralScsOutput;
                objInputCentralScsOutput = new Device_Object.MyObject();
                output = new Device_Object.OUTPUT_OBJECT_PROPERTY_REFERENCE();
                Device_Object.MyObject propScsInputToggleOutput;
                propScsInputToggleOutput = new Device_Object.MyObject();
                // The output side tests the letters inside the non-AUX branch, so its object is
                // set only for A or B.
                if (ppteOutput != "AUX")
                {
                    if (ppteOutput == "A")
                    {
                        objInputCentralScsOutput.objectName = "OBJECT_INPUT_CENTRALIZATION_SCS";
                        objInputCentralScsOutput.objectValue = 506;
                        propScsInputToggleOutput.objectName = "PROP_SCS_INPUT_TOGGLE_A";
                        propScsInputToggleOutput.objectValue = 6007;
                    }
                    else if (ppteOutput == "B")
                    {
                        objInputCentralScsOutput.objectName = "OBJECT_INPUT_CENTRALIZATION_SCS";
                        objInputCentralScsOutput.objectValue = 506;
                        propScsInputToggleOutput.objectName = "PROP_SCS_INPUT_TOGGLE_B";
                        propScsInputToggleOutput.objectValue = 6014;
                    }
                }
                else if(ppteOutput == "AUX")
                {
                    objInputCentralScsOutput.objectName = "OBJET_AUX_INPUT";
                    objInputCentralScsOutput.objectValue = 501;
                    propScsInputToggleOutput.objectName = "PROP_AUX_INPUT_TOGGLE";
                    propScsInputToggleOutput.objectValue = 1007;
                }

                uint newTrocProperty = 0x00;
                uint idTroc = 0;
                if (typeLien == 1)
                {
                    idTroc = 3;
                }
                else
                {
                    idTroc = 2;
                }

                uint idConversionType = 8;
                uint reverseLogic = 0;

                // Troc choice follows the link type exactly as in the other two CreateMAPLine
                // methods.
                this.deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);
                output.trocValue = newTrocProperty;

                Device_Object.MyExternalDeviceObject theExternalDevice = new MyExternalDeviceObject();
                theExternalDevice.externalDeviceObjectName = "NO_EXTERNAL_DEVICE";
                theExternalDevice.externalDeviceObjectID = 0;
                UInt32 deviceIndentifier = 0x00;
                deviceObject.ExternalDeviceGenerator(out deviceIndentifier, theExternalDevice.externalDeviceObjectName, theExternalDevice.externalDeviceObjectID);
                output.deviceIndentifier = deviceIndentifier;
                output.objectIdentifier = objInputCentralScsOutput;
                output.instance = outputInst;
                output.propertyIdentifier = propScsInputToggleOutput;

                listOutput.Add(output);
                line.mapInput = input;
                line.mapOutput = output;

                AddLine2ListMapDataBasique(line);
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Indice output in function of the instance and type of output in case of output AUXINPUT
        /// </summary>
        private int ReturnIndexOutputChoiceAUXINPUT(AProject.Peripheral theOuput)
        {
            // The position counts every output of the first peripheral, not only AUXINPUT ones,
            // and the first AUXINPUT output whose name equals the peripheral's info is returned.
            // Example: outputs Relay, AUXINPUT named X and AUXINPUT named Y, with info Y, return
            // 2. Without a match the result is the number of outputs, one past the last index.
            int i = 0;
            try
            { 

            foreach (AProject.Output output in MainWindow.listRoomController.room.peripherals[0].listOutput)
            {
                if (output.choiceOfModeOfUse == "AUXINPUT")
                {
                    if (output.name == theOuput.info)
                    {
                        return i;
                    }
                }

                i++;
            }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return i;
        }

        /// <summary>
        /// Return a list of the instance of output shutter change
        /// </summary>
        private List<int> ReturnInstanceOutputShutter()
        {
            // Returns each SCS shutter output instance that is the target of at least two
            // aux-toggle up-stop or down-stop lines, listed once in order of first appearance.
            List<int> listOutputShutter = new List<int>();
            try
            { 
                List<int> listOutputShutterTest = new List<int>();

                foreach (Device_Object.MAP_DATA_LINE output in MainWindow.listRoomController.listMapDataBasique)
                {
                    Device_Object.MAP_DATA_LINE line = output;
                    if (line.mapInput.propertyIdentifier.objectName == "PROP_AUX_INPUT_TOGGLE" && line.mapOutput.objectIdentifier.objectName == "OBJECT_OUTPUT_SHUTTER_SCS")
                    {
                        if (line.mapOutput.propertyIdentifier.objectName == "PROP_SCS_OUTPUT_SHUTTER_UP_STOP_CDE" || line.mapOutput.propertyIdentifier.objectName == "PROP_SCS_OUTPUT_SHUTTER_DOWN_STOP_CDE")
                        {
                            listOutputShutterTest.Add((int)line.mapOutput.instance);
                        }
                    }
                }
                // median marks entries already counted as repeats. Example: instances
                // [3,5,3,3,7,5] give this trace: 3 finds copies at positions 2 and 3, which are
                // marked; 5 finds position 5; 7 has no copy; marked positions are skipped. The
                // result is [3,5].
                int[] median = new int[listOutputShutterTest.Count];

                for (int y = 0; y < listOutputShutterTest.Count - 1; y++)
                {
                    median[y] = 0;
                }

                bool monTestResult = false;
                for (int i = 0; i < listOutputShutterTest.Count; i++)
                {
                    int temp = listOutputShutterTest[i];
                    monTestResult = false;

                    // A marked entry is a later copy of an instance already reported, so it starts
                    // no new search.
                    if (median[i] == 0)
                    {
                        for (int z = i + 1; z < listOutputShutterTest.Count; z++)
                        {
                            if (temp == listOutputShutterTest[z])
                            {
                                monTestResult = true;
                                median[z] = 1;
                            }
                        }
                        if (monTestResult)
                            listOutputShutter.Add(temp);
                    }
                }


            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return listOutputShutter;
        }

        /// <summary>
        /// Return a list of the instance of output shutter change for SCS A and SCS B in case of Output Voletv Version Extraplate B
        /// </summary>
        private List<int> ReturnInstanceOutputShutterSCSAB()
        {
            // Same duplicate scan, over lines from SCS toggle A or B inputs to the up-stop or
            // down-stop commands of OBJECT_SPECIAL_SHUTTER.
            List<int> listOutputShutter = new List<int>();
            try
            {
                List<int> listOutputShutterTest = new List<int>();

                foreach (Device_Object.MAP_DATA_LINE output in MainWindow.listRoomController.listMapDataBasique)
                {
                    Device_Object.MAP_DATA_LINE line = output;
                    if (line.mapInput.propertyIdentifier.objectName == "PROP_SCS_INPUT_TOGGLE_B" || line.mapInput.propertyIdentifier.objectName == "PROP_SCS_INPUT_TOGGLE_A")
                    {
                        if (line.mapOutput.objectIdentifier.objectName == "OBJECT_SPECIAL_SHUTTER")
                        {
                            if (line.mapOutput.propertyIdentifier.objectName == "PROP_OUTPUT_SHUTTER_UP_STOP_CDE" || line.mapOutput.propertyIdentifier.objectName == "PROP_OUTPUT_SHUTTER_DOWN_STOP_CDE")
                            {
                                listOutputShutterTest.Add((int)line.mapOutput.instance);
                            }
                        }
                    }
                }
                int[] median = new int[listOutputShutterTest.Count];

                for (int y = 0; y < listOutputShutterTest.Count - 1; y++)
                {
                    median[y] = 0;
                }

                bool monTestResult = false;
                for (int i = 0; i < listOutputShutterTest.Count; i++)
                {
                    int temp = listOutputShutterTest[i];
                    monTestResult = false;

                    if (median[i] == 0)
                    {
                        for (int z = i + 1; z < listOutputShutterTest.Count; z++)
                        {
                            if (temp == listOutputShutterTest[z])
                            {
                                monTestResult = true;
                                median[z] = 1;
                            }
                        }
                        if (monTestResult)
                            listOutputShutter.Add(temp);
                    }
                }


            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return listOutputShutter;

        }

        /// <summary>
        /// Return a list of the instance of output shutter change for SCS A and SCS B in case of Output SCS
        /// </summary>
        private List<int> ReturnInstanceOutputShutterSCS()
        {
            // Same scan, for SCS toggle A or B inputs driving the up-stop or down-stop commands of
            // OBJECT_OUTPUT_SHUTTER_SCS.
            List<int> listOutputShutter = new List<int>();
            try
            {
                List<int> listOutputShutterTest = new List<int>();

                foreach (Device_Object.MAP_DATA_LINE output in MainWindow.listRoomController.listMapDataBasique)
                {
                    Device_Object.MAP_DATA_LINE line = output;
                    if (line.mapInput.propertyIdentifier.objectName == "PROP_SCS_INPUT_TOGGLE_B" || line.mapInput.propertyIdentifier.objectName == "PROP_SCS_INPUT_TOGGLE_A")
                    {
                        if (line.mapOutput.objectIdentifier.objectName == "OBJECT_OUTPUT_SHUTTER_SCS")
                        {
                            if (line.mapOutput.propertyIdentifier.objectName == "PROP_SCS_OUTPUT_SHUTTER_UP_STOP_CDE" || line.mapOutput.propertyIdentifier.objectName == "PROP_SCS_OUTPUT_SHUTTER_DOWN_STOP_CDE")
                            {
                                listOutputShutterTest.Add((int)line.mapOutput.instance);
                            }
                        }
                    }
                }
                int[] median = new int[listOutputShutterTest.Count];

                for (int y = 0; y < listOutputShutterTest.Count - 1; y++)
                {
                    median[y] = 0;
                }

                bool monTestResult = false;
                for (int i = 0; i < listOutputShutterTest.Count; i++)
                {
                    int temp = listOutputShutterTest[i];
                    monTestResult = false;

                    if (median[i] == 0)
                    {
                        for (int z = i + 1; z < listOutputShutterTest.Count; z++)
                        {
                            if (temp == listOutputShutterTest[z])
                            {
                                monTestResult = true;
                                median[z] = 1;
                            }
                        }
                        if (monTestResult)
                            listOutputShutter.Add(temp);
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return listOutputShutter;
        }

        /// <summary>
        /// Return a list of the instance of output shutter change for SCS A and SCS B
        /// </summary>
        private List<int> ReturnInstanceOutputShutterSCS_MECA()
        {
            // Union of the previous filters: SCS toggle A, B or aux toggle inputs, SCS or special
            // shutter objects, and either property naming. An instance is returned when it is
            // reached at least twice in total, so one up line and one down line are enough.
            // Instances of the two shutter objects are compared as plain numbers, so SCS shutter 1
            // and special shutter 1 count together.
            List<int> listOutputShutter = new List<int>();
            try
            {
                List<int> listOutputShutterTest = new List<int>();

                foreach (Device_Object.MAP_DATA_LINE output in MainWindow.listRoomController.listMapDataBasique)
                {
                    Device_Object.MAP_DATA_LINE line = output;
                    if (line.mapInput.propertyIdentifier.objectName == "PROP_SCS_INPUT_TOGGLE_B" || line.mapInput.propertyIdentifier.objectName == "PROP_SCS_INPUT_TOGGLE_A" || line.mapInput.propertyIdentifier.objectName == "PROP_AUX_INPUT_TOGGLE")
                    {
                        if (line.mapOutput.objectIdentifier.objectName == "OBJECT_OUTPUT_SHUTTER_SCS" || line.mapOutput.objectIdentifier.objectName == "OBJECT_SPECIAL_SHUTTER")
                        {
                            if (line.mapOutput.propertyIdentifier.objectName == "PROP_SCS_OUTPUT_SHUTTER_UP_STOP_CDE" || line.mapOutput.propertyIdentifier.objectName == "PROP_SCS_OUTPUT_SHUTTER_DOWN_STOP_CDE" || line.mapOutput.propertyIdentifier.objectName == "PROP_OUTPUT_SHUTTER_UP_STOP_CDE" || line.mapOutput.propertyIdentifier.objectName == "PROP_OUTPUT_SHUTTER_DOWN_STOP_CDE")
                            {
                                listOutputShutterTest.Add((int)line.mapOutput.instance);
                            }
                        }
                    }
                }
                int[] median = new int[listOutputShutterTest.Count];

                for (int y = 0; y < listOutputShutterTest.Count - 1; y++)
                {
                    median[y] = 0;
                }

                bool monTestResult = false;
                for (int i = 0; i < listOutputShutterTest.Count; i++)
                {
                    int temp = listOutputShutterTest[i];
                    monTestResult = false;

                    if (median[i] == 0)
                    {
                        for (int z = i + 1; z < listOutputShutterTest.Count; z++)
                        {
                            if (temp == listOutputShutterTest[z])
                            {
                                monTestResult = true;
                                median[z] = 1;
                            }
                        }
                        if (monTestResult)
                            listOutputShutter.Add(temp);
                    }
                }


            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return listOutputShutter;
        }
        /// <summary>
        /// For one shutter output instance, collects the lines from SCS A/B or aux toggles to its
        /// up-stop and down-stop commands, then cross-links the buttons with
        /// CreateMAPLineSCStoSCS_Meca using the same pairing as BuildingLineDNDMUR. Every matching
        /// line is collected, without the per-instance check used in BuildingLineSHUTTERF_411.
        /// </summary>
        private void BuildingLineSHUTTERF_411_SCS_MECA(int instance_output)
        {
            try
            { 

                List<Device_Object.MAP_DATA_LINE> listLineShutterUp = new List<Device_Object.MAP_DATA_LINE>();
                List<Device_Object.MAP_DATA_LINE> listLineShutterDown = new List<Device_Object.MAP_DATA_LINE>();

                foreach (Device_Object.MAP_DATA_LINE line in MainWindow.listRoomController.listMapDataBasique)
                {
                    // Both shutter objects are accepted at the given instance number, matching the
                    // scan that produced the instance.
                    if ((line.mapInput.propertyIdentifier.objectName == "PROP_SCS_INPUT_TOGGLE_B" || line.mapInput.propertyIdentifier.objectName == "PROP_SCS_INPUT_TOGGLE_A" || line.mapInput.propertyIdentifier.objectName == "PROP_AUX_INPUT_TOGGLE") && (line.mapOutput.objectIdentifier.objectName == "OBJECT_OUTPUT_SHUTTER_SCS" || line.mapOutput.objectIdentifier.objectName == "OBJECT_SPECIAL_SHUTTER") && line.mapOutput.instance == instance_output)
                    {
                        if (line.mapOutput.propertyIdentifier.objectName == "PROP_SCS_OUTPUT_SHUTTER_UP_STOP_CDE" || line.mapOutput.propertyIdentifier.objectName == "PROP_OUTPUT_SHUTTER_UP_STOP_CDE")
                        {
                            Device_Object.MAP_DATA_LINE tempLine = listLineShutterUp.Find((i) => i.mapInput.instance == line.mapInput.instance);
                            listLineShutterUp.Add(line);
                        }
                        if (line.mapOutput.propertyIdentifier.objectName == "PROP_SCS_OUTPUT_SHUTTER_DOWN_STOP_CDE" || line.mapOutput.propertyIdentifier.objectName == "PROP_OUTPUT_SHUTTER_DOWN_STOP_CDE")
                        {
                            Device_Object.MAP_DATA_LINE tempLine = listLineShutterDown.Find((i) => i.mapInput.instance == line.mapInput.instance);
                            listLineShutterDown.Add(line);
                        }
                    }
                }

                // Side letters for the two ends of each link; they are recomputed for every pair
                // inside the loops.
                string pptA_B = "";
                string pptA_B2 = "";
                int y = listLineShutterUp.Count;
                int a = listLineShutterDown.Count;
                string pptA_BA = "";
                string pptA_BB = "";

                // iterate the Shutter list up
                if (y != 0)
                {

                    for (int n = 0; n != y - 1; n++)
                    {
                        for (int q = n; q < y - 1; q++)
                        {

                            // returnTypeA_B reads the input property of each side, so a link keeps
                            // the letter of the button it starts and ends at. Example: a link from
                            // an A button to an aux input passes A and AUX.
                            pptA_B = returnTypeA_B(listLineShutterUp, n);
                            pptA_B2 = returnTypeA_B(listLineShutterUp, q + 1);

                            CreateMAPLineSCStoSCS_Meca(listLineShutterUp[n].mapInput.instance, listLineShutterUp[q + 1].mapInput.instance, 1, pptA_B, pptA_B2);
                            CreateMAPLineSCStoSCS_Meca(listLineShutterUp[q + 1].mapInput.instance, listLineShutterUp[n].mapInput.instance, 1, pptA_B2, pptA_B);
                        }
                    }

                }
                // iterate the Shutter list down
                if (a != 0)
                {

                    // The down list is linked with the same scheme and link type 1.
                    for (int n = 0; n != a - 1; n++)
                    {
                        for (int q = n; q < a - 1; q++)
                        {

                            pptA_B = returnTypeA_B(listLineShutterDown, n);
                            pptA_B2 = returnTypeA_B(listLineShutterDown, q + 1);

                            CreateMAPLineSCStoSCS_Meca(listLineShutterDown[n].mapInput.instance, listLineShutterDown[q + 1].mapInput.instance, 1, pptA_B, pptA_B2);
                            CreateMAPLineSCStoSCS_Meca(listLineShutterDown[q + 1].mapInput.instance, listLineShutterDown[n].mapInput.instance, 1, pptA_B2, pptA_B);
                        }
                    }


                }
                // iterate the Shutter list up or down
                if (y != 0 && a != 0)
                {

                    // Up-to-down links use link type 2, so they carry troc id 2 instead of 3.
                    for (int n = 0; n != y; n++)
                    {
                        for (int q = 0; q < a; q++)
                        {
                            pptA_BA = returnTypeA_B(listLineShutterUp, n);
                            pptA_BB = returnTypeA_B(listLineShutterDown, q);


                            CreateMAPLineSCStoSCS_Meca(listLineShutterUp[n].mapInput.instance, listLineShutterDown[q].mapInput.instance, 2, pptA_BA, pptA_BB);
                            CreateMAPLineSCStoSCS_Meca(listLineShutterDown[q].mapInput.instance, listLineShutterUp[n].mapInput.instance, 2, pptA_BB, pptA_BA);
                        }
                    }

                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Aux-toggle version for an SCS shutter output: one collected line per input instance in
        /// each direction, cross-linked through CreateMAPLineDND_MUR with the same pairing scheme
        /// as BuildingLineDNDMUR.
        /// </summary>
        private void BuildingLineSHUTTERF_411(int instance_output)
        {
            try
            { 

                List<Device_Object.MAP_DATA_LINE> listLineShutterUp = new List<Device_Object.MAP_DATA_LINE>();
                List<Device_Object.MAP_DATA_LINE> listLineShutterDown = new List<Device_Object.MAP_DATA_LINE>();

                //---------------------------------------------------------------------------------------------------------------------
                // 1: Search the lines of the shutter up and down in aux
                foreach (Device_Object.MAP_DATA_LINE line in MainWindow.listRoomController.listMapDataBasique)
                {
                    if (line.mapInput.propertyIdentifier.objectName == "PROP_AUX_INPUT_TOGGLE" && line.mapOutput.objectIdentifier.objectName == "OBJECT_OUTPUT_SHUTTER_SCS" && line.mapOutput.instance == instance_output)
                    {
                        if (line.mapOutput.propertyIdentifier.objectName == "PROP_SCS_OUTPUT_SHUTTER_UP_STOP_CDE")
                        {
                            // Same null-name test as in BuildingLineDNDMUR, keeping one line per
                            // input instance.
                            Device_Object.MAP_DATA_LINE tempLine = listLineShutterUp.Find((i) => i.mapInput.instance == line.mapInput.instance);
                            if (tempLine.mapInput.objectIdentifier.objectName == null)
                                listLineShutterUp.Add(line);
                        }
                        if (line.mapOutput.propertyIdentifier.objectName == "PROP_SCS_OUTPUT_SHUTTER_DOWN_STOP_CDE")
                        {
                            Device_Object.MAP_DATA_LINE tempLine = listLineShutterDown.Find((i) => i.mapInput.instance == line.mapInput.instance);
                            if (tempLine.mapInput.objectIdentifier.objectName == null)
                                listLineShutterDown.Add(line);
                        }
                    }
                }

                int y = listLineShutterUp.Count;
                int a = listLineShutterDown.Count;

                // iterate the Shutter list up
                if (y != 0)
                {

                    for (int n = 0; n != y - 1; n++)
                    {
                        for (int q = n; q < y - 1; q++)
                        {
                            CreateMAPLineDND_MUR(listLineShutterUp[n].mapInput.instance, listLineShutterUp[q + 1].mapInput.instance, 1);
                            CreateMAPLineDND_MUR(listLineShutterUp[q + 1].mapInput.instance, listLineShutterUp[n].mapInput.instance, 1);
                        }
                    }

                }
                // iterate the Shutter list down
                if (a != 0)
                {

                    for (int n = 0; n != a - 1; n++)
                    {
                        for (int q = n; q < a - 1; q++)
                        {
                            CreateMAPLineDND_MUR(listLineShutterDown[n].mapInput.instance, listLineShutterDown[q + 1].mapInput.instance, 1);
                            CreateMAPLineDND_MUR(listLineShutterDown[q + 1].mapInput.instance, listLineShutterDown[n].mapInput.instance, 1);
                        }
                    }


                }
                // iterate the Shutter list up or down
                if (y != 0 && a != 0)
                {

                    for (int n = 0; n != y; n++)
                    {
                        for (int q = 0; q < a; q++)
                        {
                            CreateMAPLineDND_MUR(listLineShutterUp[n].mapInput.instance, listLineShutterDown[q].mapInput.instance, 2);
                            CreateMAPLineDND_MUR(listLineShutterDown[q].mapInput.instance, listLineShutterUp[n].mapInput.instance, 2);
                        }
                    }

                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// SCS toggle A/B version for an SCS shutter output, linked with CreateMAPLineSCStoSCS. As
        /// in the MECA variant, every matching line is collected.
        /// </summary>
        private void BuildingLineSHUTTERF_411_SCS(int instance_output)
        {
            try
            {

                List<Device_Object.MAP_DATA_LINE> listLineShutterUp = new List<Device_Object.MAP_DATA_LINE>();
                List<Device_Object.MAP_DATA_LINE> listLineShutterDown = new List<Device_Object.MAP_DATA_LINE>();

                foreach (Device_Object.MAP_DATA_LINE line in MainWindow.listRoomController.listMapDataBasique)
                {
                    if ((line.mapInput.propertyIdentifier.objectName == "PROP_SCS_INPUT_TOGGLE_B" || line.mapInput.propertyIdentifier.objectName == "PROP_SCS_INPUT_TOGGLE_A") && line.mapOutput.objectIdentifier.objectName == "OBJECT_OUTPUT_SHUTTER_SCS" && line.mapOutput.instance == instance_output)
                    {
                        if (line.mapOutput.propertyIdentifier.objectName == "PROP_SCS_OUTPUT_SHUTTER_UP_STOP_CDE")
                        {
                            Device_Object.MAP_DATA_LINE tempLine = listLineShutterUp.Find((i) => i.mapInput.instance == line.mapInput.instance);
                            listLineShutterUp.Add(line);
                        }
                        if (line.mapOutput.propertyIdentifier.objectName == "PROP_SCS_OUTPUT_SHUTTER_DOWN_STOP_CDE")
                        {
                            Device_Object.MAP_DATA_LINE tempLine = listLineShutterDown.Find((i) => i.mapInput.instance == line.mapInput.instance);
                            listLineShutterDown.Add(line);
                        }
                    }
                }

                string pptA_B = "";
                string pptA_B2 = "";
                int y = listLineShutterUp.Count;
                int a = listLineShutterDown.Count;
                string pptA_BA = "";
                string pptA_BB = "";

                // iterate the Shutter list up
                if (y != 0)
                {

                    // Within-list pairs use link type 1 and the letters read from each line's
                    // input property.
                    for (int n = 0; n != y - 1; n++)
                    {
                        for (int q = n; q < y - 1; q++)
                        {

                            pptA_B = returnTypeA_B(listLineShutterUp, n);
                            pptA_B2 = returnTypeA_B(listLineShutterUp, q + 1);

                            CreateMAPLineSCStoSCS(listLineShutterUp[n].mapInput.instance, listLineShutterUp[q + 1].mapInput.instance, 1, pptA_B, pptA_B2);
                            CreateMAPLineSCStoSCS(listLineShutterUp[q + 1].mapInput.instance, listLineShutterUp[n].mapInput.instance, 1, pptA_B2, pptA_B);
                        }
                    }

                }
                // iterate the Shutter list down
                if (a != 0)
                {

                    for (int n = 0; n != a - 1; n++)
                    {
                        for (int q = n; q < a - 1; q++)
                        {

                            pptA_B = returnTypeA_B(listLineShutterDown, n);
                            pptA_B2 = returnTypeA_B(listLineShutterDown, q + 1);

                            CreateMAPLineSCStoSCS(listLineShutterDown[n].mapInput.instance, listLineShutterDown[q + 1].mapInput.instance, 1, pptA_B, pptA_B2);
                            CreateMAPLineSCStoSCS(listLineShutterDown[q + 1].mapInput.instance, listLineShutterDown[n].mapInput.instance, 1, pptA_B2, pptA_B);
                        }
                    }


                }
                // iterate the Shutter list up or down
                if (y != 0 && a != 0)
                {

                    // Cross pairs between up and down buttons use link type 2.
                    for (int n = 0; n != y; n++)
                    {
                        for (int q = 0; q < a; q++)
                        {
                            pptA_BA = returnTypeA_B(listLineShutterUp, n);
                            pptA_BB = returnTypeA_B(listLineShutterDown, q);


                            CreateMAPLineSCStoSCS(listLineShutterUp[n].mapInput.instance, listLineShutterDown[q].mapInput.instance, 2, pptA_BA, pptA_BB);
                            CreateMAPLineSCStoSCS(listLineShutterDown[q].mapInput.instance, listLineShutterUp[n].mapInput.instance, 2, pptA_BB, pptA_BA);
                        }
                    }

                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Returns A, B or AUX from the input property of the line at the given list position, or
        /// ERROR for any other property or for an out-of-range position, in which case the
        /// exception is logged. Example: a line whose input property is PROP_SCS_INPUT_TOGGLE_B
        /// gives B. The parameter named instance is a list index, not an object instance.
        /// </summary>
        private string returnTypeA_B(List<Device_Object.MAP_DATA_LINE> ListLineShutterUp, int instance)
        {
            string typeBtnShutter = "ERROR";
            try
            {
                if (ListLineShutterUp[instance].mapInput.propertyIdentifier.objectName.ToString() == "PROP_SCS_INPUT_TOGGLE_A")
                {
                    typeBtnShutter = "A";
                }
                else if (ListLineShutterUp[instance].mapInput.propertyIdentifier.objectName.ToString() == "PROP_SCS_INPUT_TOGGLE_B")
                {
                    typeBtnShutter = "B";
                }
                else if (ListLineShutterUp[instance].mapInput.propertyIdentifier.objectName.ToString() == "PROP_AUX_INPUT_TOGGLE")
                {
                    typeBtnShutter = "AUX";
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return typeBtnShutter;
        }


        /// <summary>
        /// SCS toggle A/B lines to the OBJECT_SPECIAL_SHUTTER up-stop and down-stop commands of one
        /// instance, deduplicated by input instance like BuildingLineSHUTTERF_411, then linked with
        /// CreateMAPLineSCStoSCS.
        /// </summary>
        private void BuildingLineSHUTTERF_411_SCS_AB(int instance_output)
        {
            try
            {

                List<Device_Object.MAP_DATA_LINE> listLineShutterUp = new List<Device_Object.MAP_DATA_LINE>();
                List<Device_Object.MAP_DATA_LINE> listLineShutterDown = new List<Device_Object.MAP_DATA_LINE>();

                foreach (Device_Object.MAP_DATA_LINE line in MainWindow.listRoomController.listMapDataBasique)
                {
                    if ((line.mapInput.propertyIdentifier.objectName == "PROP_SCS_INPUT_TOGGLE_B" || line.mapInput.propertyIdentifier.objectName == "PROP_SCS_INPUT_TOGGLE_A") && line.mapOutput.objectIdentifier.objectName == "OBJECT_SPECIAL_SHUTTER" && line.mapOutput.instance == instance_output)
                    {
                        if (line.mapOutput.propertyIdentifier.objectName == "PROP_OUTPUT_SHUTTER_UP_STOP_CDE")
                        {
                            Device_Object.MAP_DATA_LINE tempLine = listLineShutterUp.Find((i) => i.mapInput.instance == line.mapInput.instance);
                            if (tempLine.mapInput.objectIdentifier.objectName == null)
                                listLineShutterUp.Add(line);
                        }
                        if (line.mapOutput.propertyIdentifier.objectName == "PROP_OUTPUT_SHUTTER_DOWN_STOP_CDE")
                        {
                            Device_Object.MAP_DATA_LINE tempLine = listLineShutterDown.Find((i) => i.mapInput.instance == line.mapInput.instance);
                            if (tempLine.mapInput.objectIdentifier.objectName == null)
                                listLineShutterDown.Add(line);
                        }
                    }
                }

                int y = listLineShutterUp.Count;
                int a = listLineShutterDown.Count;
                string pptA_B = "";
                string pptA_B2 = "";

                // iterate the Shutter list up
                if (y != 0)
                {

                    for (int n = 0; n != y - 1; n++)
                    {
                        for (int q = n; q < y - 1; q++)
                        {

                            pptA_B = returnTypeA_B(listLineShutterUp, n);
                            pptA_B2 = returnTypeA_B(listLineShutterUp, q + 1);

                            CreateMAPLineSCStoSCS(listLineShutterUp[n].mapInput.instance, listLineShutterUp[q + 1].mapInput.instance, 1, pptA_B, pptA_B2);
                            CreateMAPLineSCStoSCS(listLineShutterUp[q + 1].mapInput.instance, listLineShutterUp[n].mapInput.instance, 1, pptA_B2, pptA_B);
                        }
                    }

                }
                // 2: iterate the Shutter list down
                if (a != 0)
                {

                    for (int n = 0; n != a - 1; n++)
                    {
                        for (int q = n; q < a - 1; q++)
                        {

                            pptA_B = returnTypeA_B(listLineShutterDown, n);
                            pptA_B2 = returnTypeA_B(listLineShutterDown, q + 1);

                            CreateMAPLineSCStoSCS(listLineShutterDown[n].mapInput.instance, listLineShutterDown[q + 1].mapInput.instance, 1, pptA_B, pptA_B2);
                            CreateMAPLineSCStoSCS(listLineShutterDown[q + 1].mapInput.instance, listLineShutterDown[n].mapInput.instance, 1, pptA_B2, pptA_B);
                        }
                    }


                }
                // 3 Link between shutters SCS_A SCS_B in down and up
                if (y != 0 && a != 0)
                {
                    string pptA_BA = "";
                    string pptA_BB = "";

                    // Every up button is linked both ways to every down button with link type 2,
                    // passing each side's letter.
                    for (int n = 0; n != y; n++)
                    {
                        for (int q = 0; q < a; q++)
                        {
                            pptA_BA = returnTypeA_B(listLineShutterUp, n);
                            pptA_BB = returnTypeA_B(listLineShutterDown, q);


                            CreateMAPLineSCStoSCS(listLineShutterUp[n].mapInput.instance, listLineShutterDown[q].mapInput.instance, 2, pptA_BA, pptA_BB);
                            CreateMAPLineSCStoSCS(listLineShutterDown[q].mapInput.instance, listLineShutterUp[n].mapInput.instance, 2, pptA_BB, pptA_BA);
                        }
                    }

                }

            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Turns each scene of an advanced scenario into lines. A scene's state gives the database
        /// ergonomy name and a value, and its peripheral and output choice select a product
        /// reference and object. Each matching property row becomes a line from the scenario's
        /// inputs to that object, with a troc built from the troc id, the write priority and the
        /// value. An exception anywhere ends the whole method and skips the remaining scenes.
        /// </summary>
        private void GetListOutputIfAvanced(AProject.Scenario link, List<Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE> listInput)
        {
            try
            { 

                // A new output list per call; lines from earlier scenarios stay in
                // listMapDataBasique.
                listOutput = new List<Device_Object.OUTPUT_OBJECT_PROPERTY_REFERENCE>();
                int results = 0;
                // priorityForWriting starts at ManualOperator once per call and changes only when
                // a priority name matches, so a row whose priority matches nothing keeps the
                // priority of the previous row.
                uint priorityForWriting = (uint)Priority.ManualOperator;
                // valD is set again by every branch of the state test below for each scene, except
                // the timed branch when no enum position matches.
                uint valD = 0;
                foreach (AProject.ScenarioScene scene in link.scenarioScenes)
                {
                    bool isAUXING = false;
                    string rcState = "";

                    // A percentage state that does not contain the translated enable label becomes
                    // the DIM ergonomy, with its number as the value. Example: 40% gives rcState
                    // DIM and valD 40. States containing the enable label go through GetErgonomie
                    // instead.
                    if (scene.state.Contains("%") && !scene.state.Contains(MainWindow.translatorManager.translatorManagerVariables.enable.name))
                    {
                        rcState = "DIM";
                        valD = Convert.ToUInt32(scene.state.Replace("%", ""));
                    }
                    else
                    {
                        rcState = GetErgonomie(scene.state);
                        if (scene.state == MainWindow.translatorManager.translatorManagerVariables.delayedOn.name ||
                            scene.state == MainWindow.translatorManager.translatorManagerVariables.delayedOff.name ||
                            scene.state == MainWindow.translatorManager.translatorManagerVariables.timeOn.name ||
                            scene.state == MainWindow.translatorManager.translatorManagerVariables.delayedLevel.name ||
                            scene.state == MainWindow.translatorManager.translatorManagerVariables.goToTimeLevel.name)
                        {
                            // For delayed and timed states, setting.trocValue holds a position in
                            // TIME_FOR_PROPERTIE, and the value of the member at that position
                            // becomes valD. Example: trocValue "2" selects the third member. With
                            // no match, valD keeps the value from the previous scene.
                            int i = 0;
                            foreach (var index in Enum.GetValues(typeof(TIME_FOR_PROPERTIE)))
                            {
                                if (i.ToString() == scene.setting.trocValue)
                                {
                                    valD = Convert.ToUInt32(index);
                                }
                                i++;
                            }
                        }
                        else if (scene.state == MainWindow.translatorManager.translatorManagerVariables.maxLevel.name)
                        {
                            // For the max level state the percentage in trocValueDim is the value.
                            // Example: "80%" gives 80.
                            valD = Convert.ToUInt32(scene.setting.trocValueDim.Replace("%", ""));
                        }
                        else
                        {
                            valD = 0;
                        }
                    }

                    AProject.Peripheral peripheral = MainWindow.listRoomController.room.peripherals[0];

                    AProject.Peripheral peripheralTemp = new AProject.Peripheral();

                    // Scenes on peripheral 0 or on an SCS peripheral use the first peripheral with
                    // the same info string. Any other media is treated as an aux input on that
                    // peripheral and sets isAUXING.
                    if (scene.indexPeripheral == 0 || MainWindow.listRoomController.room.peripherals[scene.indexPeripheral].media == MediaType.SCS) //Mechanical or RF
                    {
                        peripheralTemp = MainWindow.listRoomController.room.peripherals.Find((o) => o.info == MainWindow.listRoomController.room.peripherals[scene.indexPeripheral].info);

                        // When the chosen peripheral has no outputs yet, one output of the first
                        // peripheral is added to its list at index nbOfUnits + unitOffset +
                        // indexPeripheral − 2. Example: 4 units, offset 0 and peripheral 3 take
                        // listOutput[5]. The addition is made to the peripheral's own list and
                        // persists after this call.
                        if (peripheralTemp.listOutput.Count == 0)
                        {
                            peripheralTemp.listOutput.Add(peripheral.listOutput[peripheral.periphUnits.nbOfUnits + peripheral.periphUnits.unitOffset + scene.indexPeripheral - 2]);
                        }
                    }
                    else
                    {
                        isAUXING = true;
                        int indexPeripheral = scene.indexPeripheral;
                        peripheralTemp = MainWindow.listRoomController.room.peripherals[indexPeripheral];

                        if (peripheralTemp.listOutput.Count == 0)
                        {
                            // For aux inputs the borrowed output is the first peripheral's
                            // AUXINPUT output whose name equals this peripheral's info.
                            peripheralTemp.listOutput.Add(peripheral.listOutput[ReturnIndexOutputChoiceAUXINPUT(peripheralTemp)]);
                        }
                    }

                    string choiceOfModeOfUse = "";

                    // For timed or level states on a non-aux dimmer output, the level percentage
                    // goes into the upper 16 bits and the time value into the lower 16. Example:
                    // level 60% with time value 30 gives 60 × 65536 + 30 = 3932190.
                    if (scene.state == MainWindow.translatorManager.translatorManagerVariables.timeOn.name || scene.state == MainWindow.translatorManager.translatorManagerVariables.delayedLevel.name || scene.state == MainWindow.translatorManager.translatorManagerVariables.goToTimeLevel.name)
                    {
                        if (peripheralTemp.listOutput[scene.indexOutputChoise].choiceOfModeOfUse == "Dimmer")
                        {
                            // Dimmers time and level
                            if (!isAUXING)
                            {
                                valD = Convert.ToUInt32(scene.setting.trocValueDim.Replace("%", "")) * 65536 + valD;
                            }
                        }
                    }

                    System.Data.SQLite.SQLiteDataReader sql;

                    // The first query picks the product reference and object for the scene.
                    // Outputs on peripheral 0 that SomeUtilities.isRCUDaliOutput accepts look for
                    // a DALI property. Other peripheral-0 outputs except choice 14 look for a
                    // property containing the output's mode, with Service searched as Shutter.
                    // Everything else uses the last branch.
                    if (SomeUtilities.isRCUDaliOutput(scene.indexOutputChoise) && scene.indexPeripheral == 0 && !isAUXING)
                    {
                        sql = MainWindow.bddProducts.Command("Select r.reference_Id, o.* From ergonomie_has_propriete as ehp " + 
                                                             "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " + 
                                                             "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id LEFT JOIN reference as r ON r.reference_Id = ehp.reference_Id " + 
                                                             "WHERE reference_Ref='" + EscapeSql(peripheralTemp.reference) + "' AND ergonomie_Nom='" + EscapeSql(rcState) + "' AND propriete_Nom LIKE '%DALI%' LIMIT 0,1");
                    }
                    else if (scene.indexPeripheral == 0 && scene.indexOutputChoise != 14 && !isAUXING) //RCU Output not AUXINPUT
                    {
                        if (peripheralTemp.listOutput[scene.indexOutputChoise].choiceOfModeOfUse == "Service")
                        {
                            choiceOfModeOfUse = "Shutter";
                        }
                        else
                        {
                            choiceOfModeOfUse = peripheralTemp.listOutput[scene.indexOutputChoise].choiceOfModeOfUse;
                        }

                        sql = MainWindow.bddProducts.Command("Select r.reference_Id, o.* From ergonomie_has_propriete as ehp "+
                                                             "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                                                             "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id LEFT JOIN reference as r ON r.reference_Id = ehp.reference_Id " +
                                                             "WHERE reference_Ref='" + EscapeSql(peripheralTemp.reference) + "' AND ergonomie_Nom='" + EscapeSql(rcState) + "' AND propriete_Nom LIKE '%" + EscapeSql(choiceOfModeOfUse) + "%' LIMIT 0,1");
                    }
                    else //MP4X, MP8X
                    {
                        // In this branch Service is searched as DNDMUR, and aux inputs read the
                        // peripheral's objects through objet_has_reference instead of the ergonomy
                        // table.
                        if (!isAUXING)
                        {
                            if (peripheralTemp.listOutput[scene.indexOutputChoise].choiceOfModeOfUse == "Service")
                            {
                                choiceOfModeOfUse = "DNDMUR";
                            }
                            else
                            {
                                choiceOfModeOfUse = peripheralTemp.listOutput[scene.indexOutputChoise].choiceOfModeOfUse;
                            }
                        }
                        else
                        {
                            choiceOfModeOfUse = "AUXINPUT";
                        }
                        if (choiceOfModeOfUse == "AUXINPUT")
                        {
                            string ref_UP = "";
                            MainWindow.translatorManager.TranslateMechanical(out ref_UP, peripheralTemp.reference);
                            sql = MainWindow.bddProducts.Command("Select o.*, r.reference_Id From objet_has_reference as ohr LEFT JOIN objet as o ON o.objet_Id = ohr.object_Id LEFT JOIN reference as r ON r.reference_Id = ohr.reference_Id WHERE reference_Ref='" + EscapeSql(ref_UP) + "' AND object_Id!=''");
                        }
                        else
                        {
                            // TranslateReferenceToProductDatabaseReference is used in this branch,
                            // while the aux branch uses TranslateMechanical.
                            string ref_UP = MainWindow.translatorManager.TranslateReferenceToProductDatabaseReference(peripheralTemp.reference);
                            sql = MainWindow.bddProducts.Command("Select r.reference_Id, o.* From ergonomie_has_propriete as ehp LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                                                                 "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id LEFT JOIN reference as r ON r.reference_Id = ehp.reference_Id WHERE reference_Ref='" + EscapeSql(ref_UP) + "' AND ergonomie_Nom='" + EscapeSql(rcState) + "' AND propriete_Nom LIKE '%" + EscapeSql(choiceOfModeOfUse) + "%' LIMIT 0,1");
                        }
                    }

                    Device_Object.MyObject tempProp;
                    tempProp = new Device_Object.MyObject();
                    this.output = new Device_Object.OUTPUT_OBJECT_PROPERTY_REFERENCE();

                    string advancedObject = "";

                    // The last row wins: it sets the reference id, the object id and the output
                    // object, and the output instance is the scene's numInstance. With no row,
                    // results keeps the previous scene's reference id (0 on the first scene) and
                    // advancedObject stays empty.
                    if (sql.HasRows)
                    {
                        while (sql.Read())
                        {
                            results = Convert.ToInt32(sql["reference_Id"]);
                            advancedObject = sql["objet_Id"].ToString();
                            tempProp.objectName = sql["objet_Nom"].ToString();
                            tempProp.objectValue = Convert.ToUInt32(sql["objet_TypeId"]);
                            output.objectIdentifier = tempProp;
                            output.instance = Convert.ToUInt32(scene.numInstance);
                        }
                    }

                    int indexInput = 0;

                    // The second query lists the properties to write, filtered like the first:
                    // DALI properties, non-DALI properties of the chosen object, every property
                    // for an aux input, or the chosen object's properties.
                    if (SomeUtilities.isRCUDaliOutput(scene.indexOutputChoise) && scene.indexPeripheral == 0 && scene.indexPeripheral == 0)
                    {
                        sql = MainWindow.bddProducts.Command("Select p.*, t.*, o.*, ehp.ergonomie_has_propriete_DefaultValue From ergonomie_has_propriete as ehp " +
                                                             "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                                                             "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id LEFT JOIN troc as t ON t.troc_Id = ehp.troc_Id " +
                                                             "WHERE ehp.reference_Id=" + results.ToString() + " AND ergonomie_Nom='" + EscapeSql(rcState) + "' AND propriete_Nom LIKE '%DALI%'");
                    }
                    else if (scene.indexPeripheral == 0 && scene.indexOutputChoise != 14)
                    {
                        sql = MainWindow.bddProducts.Command("Select p.*, t.*, o.*, ehp.ergonomie_has_propriete_DefaultValue From ergonomie_has_propriete as ehp " +
                                                             "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                                                             "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id LEFT JOIN troc as t ON t.troc_Id = ehp.troc_Id " +
                                                             "WHERE ehp.reference_Id=" + results.ToString() + " AND ergonomie_Nom='" + EscapeSql(rcState) + "' AND propriete_Nom NOT LIKE '%DALI%' AND p.objet_Id='" + EscapeSql(advancedObject) + "'");
                    }
                    else if (choiceOfModeOfUse == "AUXINPUT")
                    {
                        sql = MainWindow.bddProducts.Command("Select p.*, t.*, ehp.ergonomie_has_propriete_DefaultValue From ergonomie_has_propriete as ehp " +
                                                             "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id LEFT JOIN troc as t ON t.troc_Id = ehp.troc_Id " +
                                                             "WHERE ehp.reference_Id=" + results.ToString() + " AND ergonomie_Nom='" + EscapeSql(rcState) + "'");
                    }
                    else
                    {
                        sql = MainWindow.bddProducts.Command("Select p.*, t.*, o.*, ehp.ergonomie_has_propriete_DefaultValue From ergonomie_has_propriete as ehp " +
                                                             "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                                                             "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id LEFT JOIN troc as t ON t.troc_Id = ehp.troc_Id " +
                                                             "WHERE ehp.reference_Id=" + results.ToString() + " AND ergonomie_Nom='" + EscapeSql(rcState) + "' AND p.objet_Id='" + EscapeSql(advancedObject) + "'");
                    }

                    if (sql.HasRows)
                    {
                        while (sql.Read())
                        {
                            line = new Device_Object.MAP_DATA_LINE();

                            UInt32 newTrocProperty = 0x00;
                            // troc_Value is parsed from text, so a null or non-numeric value
                            // throws and ends the method.
                            UInt32 idTroc = Convert.ToUInt32(sql["troc_Value"].ToString());

                            string txtPriority = "";
                            GetPriority(out txtPriority, scene.setting.priority);


                            // The translated label from GetPriority is matched against Priority
                            // member names, and the numeric value of the matching member is
                            // written.
                            foreach (var index in Enum.GetValues(typeof(Priority)))
                            {
                                if (Enum.GetName(typeof(Priority), index) == txtPriority)
                                {
                                    priorityForWriting = Convert.ToUInt32(index);
                                }
                            }


                            // For these command properties a zero value is replaced by the
                            // database default. Because valD is not reset between rows, a default
                            // picked on one row also applies to the later rows of the same scene.
                            if (sql["propriete_Nom"].ToString().Equals("PROP_SCS_OUTPUT_DIMMER_DIM_CDE")
                                || sql["propriete_Nom"].ToString().Equals("PROP_DALI_OUTPUT_DIMMER_DIM_CDE")
                                || sql["propriete_Nom"].ToString().Equals("PROP_OUTPUT_SHUTTER_SLAT_CTRL_CDE")
                                || sql["propriete_Nom"].ToString().Equals("PROP_SCS_DNDMUR_CDE_STATE_CDE")
                                || sql["propriete_Nom"].ToString().Equals("PROP_SCS_DNDMUR_IND_STATE_CDE")
                                || sql["propriete_Nom"].ToString().Equals("PROP_OUTPUT_SHUTTER_DIM_CDE")
                                || sql["propriete_Nom"].ToString().Equals("PROP_SCS_THERMOSTAT_INT_MODE_CDE")
                                || sql["propriete_Nom"].ToString().Equals("PROP_SCS_OUTPUT_DIMMER_CDE_TO_VAL")
                                || sql["propriete_Nom"].ToString().Equals("PROP_DALI_OUTPUT_DIMMER_CDE_TO_VAL"))
                            {
                                if (valD == 0)
                                    valD = Convert.ToUInt32(sql["ergonomie_has_propriete_DefaultValue"].ToString());
                            }

                            // The fan command always takes its default value, overriding any value
                            // computed from the state.
                            if (sql["propriete_Nom"].ToString().Equals("PROP_SCS_THERMOSTAT_INT_FAN_CDE"))
                            {
                                valD = Convert.ToUInt32(sql["ergonomie_has_propriete_DefaultValue"].ToString());
                            }


                            Device_Object.MyObject tempProp2;
                            tempProp2 = new Device_Object.MyObject();
                            // Here the generator receives the write priority and the value in the
                            // two positions that other callers use for conversion type and reverse
                            // logic.
                            deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, priorityForWriting, valD);

                            Device_Object.MyExternalDeviceObject theExternalDevice = new MyExternalDeviceObject();
                            theExternalDevice.externalDeviceObjectName = "NO_EXTERNAL_DEVICE";
                            theExternalDevice.externalDeviceObjectID = 0;
                            UInt32 deviceIndentifier = 0x00;
                            deviceObject.ExternalDeviceGenerator(out deviceIndentifier, theExternalDevice.externalDeviceObjectName, theExternalDevice.externalDeviceObjectID);
                            output.deviceIndentifier = deviceIndentifier;
                            output.trocValue = newTrocProperty;

                            tempProp2.objectName = sql["propriete_Nom"].ToString();
                            tempProp2.objectValue = Convert.ToUInt32(sql["propriete_Num"]);
                            output.propertyIdentifier = tempProp2;
                            listOutput.Add(output);
                            // indexInput advances only when there are several inputs: a single
                            // input is shared by every row, and otherwise the k-th row uses the
                            // k-th input. More rows than inputs, or no input at all, throws and
                            // ends the method through the catch.
                            line.mapInput = listInput[indexInput];
                            line.mapOutput = output;

                            AddLine2ListMapDataBasique(line);

                            if (listInput.Count != 1)
                                indexInput++;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Maps the first object's name to a property name: the centralization input gives disable
        /// A, the detection input gives detection disable, and either thermostat interface gives
        /// the knob command. An empty list, or any other name, also yields
        /// PROP_SCS_INPUT_DISABLE_A.
        /// </summary>
        static string GetPropertyFromObjectId(List<AProject.ObjectSCS> listObjectObi)
        {
            if (listObjectObi.Any())
            {
                string objectName = listObjectObi.First().objectName;
                switch (objectName)
                {
                    case "OBJECT_INPUT_CENTRALIZATION_SCS":
                        return "PROP_SCS_INPUT_DISABLE_A";
                    case "OBJECT_INPUT_DETECTION_SCS":
                        return "PROP_SCS_DETECTION_DISABLE";
                    case "OBJECT_THERMOSTAT_INTERFACE_SCS":
                    case "OBJECT_THERMOSTAT_SLAVE_INTERFACE_SCS":
                        return "PROP_SCS_THERMOSTAT_INT_KNOB_CDE";
                    default:
                        break;
                }
            }

            return "PROP_SCS_INPUT_DISABLE_A";
        }

        /// <summary>
        /// Builds one input per row of the ErgoScheduler ergonomy for the Scheduler reference, each
        /// at the instance of the room scheduler whose sceneName equals the scenario's ergonomics.
        /// If no scheduler matches, FindIndex returns -1 and indexing throws; the catch logs it and
        /// the method returns the inputs gathered so far. The out list is assigned before the try,
        /// so callers always get a list.
        /// </summary>
        public void GetListInputScheduler(AProject.Scenario link, out List<Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE> listInput)
        {
            listInput = new List<Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE>();
            try
            {
                Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE input;
                string ergonomieName = CONSTERGOSCHEDULER;
                System.Data.SQLite.SQLiteDataReader sql2 = MainWindow.bddProducts.Command("Select propriete_Nom,propriete_Num, objet_Nom, objet_TypeId, ehp.* FROM ergonomie_has_propriete as ehp " +
                    "LEFT JOIN reference as r ON r.reference_Id = ehp.reference_Id LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON p.objet_Id = o.objet_Id " +
                    "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id WHERE ergonomie_Nom='" + ergonomieName + "' AND reference_Ref='Scheduler'");
                if (sql2.HasRows)
                {
                    while (sql2.Read())
                    {
                        input = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();


                        // The lookup is repeated on every row but gives the same scheduler each
                        // time, so all inputs share one instance.
                        int indexScheduler = MainWindow.listRoomController.room.schedulers.FindIndex(sched => sched.sceneName == link.ergonomics);

                        input.instance = Convert.ToUInt32(MainWindow.listRoomController.room.schedulers[indexScheduler].instance.numInstance);

                        input.propertyIdentifier = new MyObject();
                        input.objectIdentifier = new MyObject();
                        input.objectIdentifier.objectName = sql2["objet_Nom"].ToString();
                        input.objectIdentifier.objectValue = Convert.ToUInt32(sql2["objet_TypeId"]);
                        input.propertyIdentifier.objectValue = Convert.ToUInt32(sql2["propriete_Num"]);
                        input.propertyIdentifier.objectName = sql2["propriete_Nom"].ToString();

                        listInput.Add(input);
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Inputs from the Virtual keycard reference for the scenario's ergonomy, all placed at the
        /// keycard's own instance. The ergonomy comes from GetErgonomie, so an unknown label falls
        /// back to the nameErgo field.
        /// </summary>
        public void GetListInputVitualKeycard(AProject.Scenario link, out List<Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE> listInput)
        {
            listInput = new List<Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE>();
            try
            {
                Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE input;
                string name_Ergonomie = GetErgonomie(link.ergonomics);
                System.Data.SQLite.SQLiteDataReader sql2 = MainWindow.bddProducts.Command("Select propriete_Nom,propriete_Num, objet_Nom, objet_TypeId, ehp.* FROM ergonomie_has_propriete as ehp " +
                    "LEFT JOIN reference as r ON r.reference_Id = ehp.reference_Id LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON p.objet_Id = o.objet_Id " +
                    "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id WHERE ergonomie_Nom='" + EscapeSql(name_Ergonomie) + "' AND reference_Ref='Virtual keycard'");
                if (sql2.HasRows)
                {
                    while (sql2.Read())
                    {

                        input = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();
                        input.instance = Convert.ToUInt32(MainWindow.listRoomController.room.VirtualKeycard.instance.numInstance);
                        input.propertyIdentifier = new MyObject();
                        input.objectIdentifier = new MyObject();
                        input.objectIdentifier.objectName = sql2["objet_Nom"].ToString();
                        input.objectIdentifier.objectValue = Convert.ToUInt32(sql2["objet_TypeId"]);
                        input.propertyIdentifier.objectValue = Convert.ToUInt32(sql2["propriete_Num"]);
                        input.propertyIdentifier.objectName = sql2["propriete_Nom"].ToString();

                        listInput.Add(input);
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Inputs from the ExternalScenario reference, all placed at the instance that
        /// GetInstanceExtenalScenario derives from the scenario name.
        /// </summary>
        private void GetListInputExternalScenario(AProject.Scenario link, out List<Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE> listInput)
        {
            listInput = new List<Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE>();
            try
            {
                Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE input;
                string name_Ergonomie = "ExternalScenario";
                System.Data.SQLite.SQLiteDataReader sql2 = MainWindow.bddProducts.Command("Select propriete_Nom,propriete_Num, objet_Nom, objet_TypeId, ehp.* FROM ergonomie_has_propriete as ehp " +
                    "LEFT JOIN reference as r ON r.reference_Id = ehp.reference_Id LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON p.objet_Id = o.objet_Id " +
                    "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id WHERE ergonomie_Nom='" + name_Ergonomie + "' AND reference_Ref='ExternalScenario'");
                if (sql2.HasRows)
                {
                    while (sql2.Read())
                    {

                        input = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();
                        input.instance = GetInstanceExtenalScenario(link.ergonomics);
                        input.propertyIdentifier = new MyObject();
                        input.objectIdentifier = new MyObject();
                        input.objectIdentifier.objectName = sql2["objet_Nom"].ToString();
                        input.objectIdentifier.objectValue = Convert.ToUInt32(sql2["objet_TypeId"]);
                        input.propertyIdentifier.objectValue = Convert.ToUInt32(sql2["propriete_Num"]);
                        input.propertyIdentifier.objectName = sql2["propriete_Nom"].ToString();

                        listInput.Add(input);
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Maps the scenario name to an instance: names 2 to 5 of the room's external scenario give
        /// 7 to 10, and any other name gives 6. Example: a scenario named like scenarioName4 gets
        /// instance 9.
        /// </summary>
        private uint GetInstanceExtenalScenario(string ergonomie)
        {
            uint instance = 6;
            try
            {
                if (ergonomie == MainWindow.listRoomController.room.externalScenario.scenarioName2)
                {
                    instance = 7;
                }
                else if (ergonomie == MainWindow.listRoomController.room.externalScenario.scenarioName3)
                {
                    instance = 8;
                }
                else if (ergonomie == MainWindow.listRoomController.room.externalScenario.scenarioName4)
                {
                    instance = 9;
                }
                else if (ergonomie == MainWindow.listRoomController.room.externalScenario.scenarioName5)
                {
                    instance = 10;
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return instance;
        }

        /// <summary>
        /// Inputs for the PMS reference and the scenario's ergonomy, all at instance 0.
        /// </summary>
        private void GetListInputPms(AProject.Scenario link, out List<Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE> listInput)
        {
            listInput = new List<Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE>();
            try
            {
                Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE input;
                string name_Ergonomie = GetErgonomie(link.ergonomics);

                System.Data.SQLite.SQLiteDataReader sql2 = MainWindow.bddProducts.Command("Select propriete_Nom,propriete_Num, objet_Nom, objet_TypeId, ehp.* FROM ergonomie_has_propriete as ehp " +
                    "LEFT JOIN reference as r ON r.reference_Id = ehp.reference_Id LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON p.objet_Id = o.objet_Id " +
                    "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id WHERE ergonomie_Nom='" + EscapeSql(name_Ergonomie) +"' AND reference_Ref='PMS'");
                if (sql2.HasRows)
                {
                    while (sql2.Read())
                    {

                        input = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();
                        input.instance = 0;
                        input.propertyIdentifier = new MyObject();
                        input.objectIdentifier = new MyObject();
                        input.objectIdentifier.objectName = sql2["objet_Nom"].ToString();
                        input.objectIdentifier.objectValue = Convert.ToUInt32(sql2["objet_TypeId"]);
                        input.propertyIdentifier.objectValue = Convert.ToUInt32(sql2["propriete_Num"]);
                        input.propertyIdentifier.objectName = sql2["propriete_Nom"].ToString();

                        listInput.Add(input);
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Resolves a peripheral scenario's inputs in two queries: first the objects linked to the
        /// peripheral's mechanical reference, then the properties of that reference for the
        /// scenario's ergonomy, excluding property id 9. Each property row that passes the position
        /// filter becomes an input, with its instance chosen from the peripheral's inputs or room
        /// controller positions. The ergonomy is also stored in the nameErgo field, which
        /// GetListOutputIfBasic reads next for the same scenario.
        /// </summary>
        public void GetListInput(AProject.Peripheral peripheral, AProject.Scenario link, out List<Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE> listInput)
        {
            string sqlRequest = "";
            listInput = new List<Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE>();
            try
            {
                List<Device_Object.MyObject> linkPropRef = new List<Device_Object.MyObject>();
                int results = 0;
                string ref_UP = "";
                MainWindow.translatorManager.TranslateMechanical(out ref_UP, peripheral.reference);

                sqlRequest = "Select o.*, r.reference_Id \r\n" +
                            "                            From objet_has_reference as ohr \r\n" +
                            "                            LEFT JOIN objet as o ON o.objet_Id = ohr.object_Id \r\n" +
                            "                            LEFT JOIN reference as r ON r.reference_Id = ohr.reference_Id \r\n" +
                            "                            WHERE reference_Ref='" + EscapeSql(ref_UP) + "' AND object_Id!=''";

                System.Data.SQLite.SQLiteDataReader sql = MainWindow.bddProducts.Command(sqlRequest);
                Device_Object.MyObject tempProp;
                tempProp = new Device_Object.MyObject();
                if (sql.HasRows)
                {
                    // Normally the last object row wins; for start/end and action start/end event
                    // ergonomies the loop stops after the first row.
                    while (sql.Read())
                    {
                        tempProp.objectName = sql["objet_Nom"].ToString();
                        tempProp.objectValue = Convert.ToUInt32(sql["objet_TypeId"]);
                        results = Convert.ToInt32(sql["reference_Id"]);

                        if (link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.startEndEvent.name || link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.actionStartEvent.name || link.ergonomics == MainWindow.translatorManager.translatorManagerVariables.actionEndEvent.name)
                        {
                            break;
                        }
                    }
                }

                // Stored in the field, not a local, because GetListOutputIfBasic and
                // GetErgonomie's fallback read it later.
                nameErgo = GetErgonomie(link.ergonomics);

                int count = 0;

                // ehp.propriete_Id != 9 leaves out the property that GetListOutputIfBasic selects
                // for aux-input outputs with propriete_Id = 9.
                sqlRequest = "Select p.* \r\n" +
                        "                        From ergonomie_has_propriete as ehp \r\n" +
                        "                        LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id \r\n" +
                        "                        LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id \r\n" +
                        "                        WHERE ehp.reference_Id=" + results.ToString() + @" AND ergonomie_Nom='" + EscapeSql(nameErgo) + @"' AND ehp.propriete_Id !=9";

                System.Data.SQLite.SQLiteDataReader sqlProp = MainWindow.bddProducts.Command(sqlRequest);
                if (sqlProp.HasRows)
                {
                    while (sqlProp.Read())
                    {
                        Device_Object.MyObject tempProp2;
                        tempProp2 = new Device_Object.MyObject();
                        tempProp2.objectName = sqlProp["propriete_Nom"].ToString();
                        tempProp2.objectValue = Convert.ToUInt32(sqlProp["propriete_Num"]);

                        this.input = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();
                        // Every input of this call uses the object chosen by the first query.
                        this.input.objectIdentifier = tempProp;
                            
                        if (peripheral.media == MediaType.SCS)
                        {
                            // On SCS media, a position containing 1 or 2 together with a first
                            // selected input whose name contains A or B fixes the instance to that
                            // named input.
                            if ((link.selectedPosition.Contains("1") || link.selectedPosition.Contains("2")) && (link.selectedInputInstance[0].inputInstanceName.Contains("A") || link.selectedInputInstance[0].inputInstanceName.Contains("B")))
                            {
                                AProject.Instance instance = peripheral.listinput.Find(inst => inst.name == link.selectedInputInstance[0].inputInstanceName.ToString());
                                this.input.instance = Convert.ToUInt32(instance.numInstance);
                            }
                            else
                            {
                                AProject.Instance instance;
                                // With several selected input instances, rows alternate between
                                // the first two: even counts use the first and odd counts the
                                // second. Example: four rows give first, second, first, second.
                                // count advances only in this branch.
                                if (link.selectedInputInstance.Count > 1)
                                {
                                    if (IntegerTools.IsEven(count))
                                        instance = peripheral.listinput.Find(inst => inst.name == link.selectedInputInstance[0].inputInstanceName.ToString());
                                    else
                                        instance = peripheral.listinput.Find(inst => inst.name == link.selectedInputInstance[1].inputInstanceName.ToString());
                                }
                                else 
                                {
                                    instance = peripheral.listinput.Find(inst => inst.name == link.selectedInputInstance[0].inputInstanceName.ToString());
                                }
                                this.input.instance = Convert.ToUInt32(instance.numInstance);
                                count++;
                            }
                        }
                        else
                        {
                            // Other media take the instance from room controller position 1 or 2;
                            // any other position leaves the instance at its default.
                            if (link.selectedPosition.Contains("1"))
                                this.input.instance = Convert.ToUInt32(peripheral.listPositionInRc[0].numInstance);
                            else if (link.selectedPosition.Contains("2"))
                                this.input.instance = Convert.ToUInt32(peripheral.listPositionInRc[1].numInstance);
                        }

                        // For one-button, ACTION and comfort/eco event ergonomies, only properties
                        // matching the selected button side are kept. A keeps names ending in _A
                        // or containing _A_, and B keeps names containing B. Names containing AUX
                        // or DNDMUR are also kept, as is every row when the position has neither A
                        // nor B. Other ergonomies keep every row.
                        if (nameErgo == CONSTONOFF1BTN || nameErgo == CONSTONOFFDIM1BTN || nameErgo == CONSTUPSTOP1BTN || nameErgo == CONSTDOWNSTOP1BTN || nameErgo == CONSTDNDSTOP1BTN || nameErgo == CONSTMRSTOP1BTN || nameErgo.Contains(ACTION)
                            || nameErgo == CONSTCONFORTEVENT || nameErgo == CONSTCONFORT2EVENT || nameErgo == CONSTECOEVENT)
                        {
                            if (link.selectedPosition.Contains("A") && (tempProp2.objectName.EndsWith("_A") || tempProp2.objectName.Contains("_A_")))
                            {
                                linkPropRef.Add(tempProp2);
                                this.input.propertyIdentifier = tempProp2;
                                listInput.Add(this.input);

                            }
                            else if (link.selectedPosition.Contains("B") && tempProp2.objectName.Contains("B"))
                            {
                                linkPropRef.Add(tempProp2);
                                this.input.propertyIdentifier = tempProp2;
                                listInput.Add(this.input);

                            }
                            else if (tempProp2.objectName.Contains(AUX))
                            {
                                linkPropRef.Add(tempProp2);
                                this.input.propertyIdentifier = tempProp2;
                                listInput.Add(this.input);

                            }
                            else if (!link.selectedPosition.Contains("B") && !link.selectedPosition.Contains("A"))
                            {
                                linkPropRef.Add(tempProp2);
                                this.input.propertyIdentifier = tempProp2;
                                listInput.Add(this.input);

                            }
                            else if (tempProp2.objectName.Contains("DNDMUR"))
                            {
                                linkPropRef.Add(tempProp2);
                                this.input.propertyIdentifier = tempProp2;
                                listInput.Add(this.input);

                            }
                        }
                        else
                        {
                            linkPropRef.Add(tempProp2);
                            this.input.propertyIdentifier = tempProp2;
                            listInput.Add(this.input);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Turns each basic output of a scenario into lines, using the ergonomy stored in nameErgo
        /// by the preceding GetListInput call. For each output, a first query finds the object and
        /// reference and a second lists the properties with their troc. Each property row becomes a
        /// line from listInput[i] to the output. An exception stops the method and skips the
        /// remaining outputs.
        /// </summary>
        private void GetListOutputIfBasic(AProject.Scenario link, List<Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE> listInput)
        {
            string sqlRequest = "";
            try
            {
                int results = 0;
                listOutput = new List<Device_Object.OUTPUT_OBJECT_PROPERTY_REFERENCE>();

                foreach (AProject.ScenarioOutput scenarioOutput in link.scenarioOutputs)
                {

                    AProject.ScenarioOutput scenOutput = scenarioOutput;
                    bool isAUXING = false;
                    AProject.Peripheral peripheralTemp = new AProject.Peripheral();

                    // An AUXINPUT output on peripheral 0 is resolved through returnIndexPeriph to
                    // the peripheral whose room controller position carries the output's number.
                    if (scenOutput.output.choiceOfModeOfUse == "AUXINPUT" && scenOutput.output.indexPeripheral == 0)
                    {
                        isAUXING = true;
                        int indexPeripheral = returnIndexPeriph(scenOutput.output.number);
                        peripheralTemp = MainWindow.listRoomController.room.peripherals[indexPeripheral];
                    }
                    else
                    {
                        peripheralTemp = MainWindow.listRoomController.room.peripherals[scenOutput.output.indexPeripheral];
                    }

                    System.Data.SQLite.SQLiteDataReader sql;
                    // The object query depends on the output. Aux inputs and outputs of other
                    // peripherals read objet_has_reference, with Shutter and Actuator restricted
                    // to object ids 10 and 8. Peripheral-0 outputs use the ergonomy table, with
                    // DALI properties for Dimmer and non-DALI ones otherwise. An AUXINPUT output
                    // on another peripheral uses the ergonomy table and its first row.
                    if (isAUXING)
                    {
                        string ref_UP = "";
                        MainWindow.translatorManager.TranslateMechanical(out ref_UP, peripheralTemp.reference);
                        sql = MainWindow.bddProducts.Command("Select o.*, r.reference_Id From objet_has_reference as ohr LEFT JOIN objet as o ON o.objet_Id = ohr.object_Id LEFT JOIN reference as r ON r.reference_Id = ohr.reference_Id WHERE reference_Ref='" + EscapeSql(ref_UP) + "' AND object_Id!=''");
                    }
                    else if (scenOutput.output.choiceOfModeOfUse == "Dimmer" && scenOutput.output.indexPeripheral == 0 && !isAUXING)
                    {
                        sql = MainWindow.bddProducts.Command("Select r.reference_Id, o.* From ergonomie_has_propriete as ehp " +
                                                             "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id " +
                                                             "LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                                                             "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id " +
                                                             "LEFT JOIN reference as r ON r.reference_Id = ehp.reference_Id " +
                                                             "WHERE reference_Ref='" + EscapeSql(peripheralTemp.reference) + "' AND ergonomie_Nom='" + EscapeSql(nameErgo) + "' AND propriete_Nom LIKE '%DALI%'");
                    }
                    else if (scenOutput.output.indexPeripheral == 0 && scenOutput.output.choiceOfModeOfUse != "Dimmer" && !isAUXING)
                    {
                       

                        sql = MainWindow.bddProducts.Command("Select r.reference_Id, o.* From ergonomie_has_propriete as ehp " +
                                                             "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id " +
                                                             "LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                                                             "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id " +
                                                             "LEFT JOIN reference as r ON r.reference_Id = ehp.reference_Id " +
                                                             "WHERE reference_Ref='" + EscapeSql(peripheralTemp.reference) + "' AND ergonomie_Nom='" + EscapeSql(nameErgo) + "' AND propriete_Nom NOT LIKE '%DALI%'");
                    }
                    else if (scenOutput.output.choiceOfModeOfUse == "Shutter" && !isAUXING)
                    {
                        string ref_UP = "";
                        MainWindow.translatorManager.TranslateMechanical(out ref_UP, peripheralTemp.reference);
                        sql = MainWindow.bddProducts.Command("Select o.*, r.reference_Id From objet_has_reference as ohr LEFT JOIN objet as o ON o.objet_Id = ohr.object_Id LEFT JOIN reference as r ON r.reference_Id = ohr.reference_Id WHERE reference_Ref='" + EscapeSql(ref_UP) + "' AND object_Id='10'");
                    }
                    else if (scenOutput.output.choiceOfModeOfUse == "Actuator" && !isAUXING)
                    {
                        string ref_UP = "";
                        MainWindow.translatorManager.TranslateMechanical(out ref_UP, peripheralTemp.reference);
                        sql = MainWindow.bddProducts.Command("Select o.*, r.reference_Id From objet_has_reference as ohr LEFT JOIN objet as o ON o.objet_Id = ohr.object_Id LEFT JOIN reference as r ON r.reference_Id = ohr.reference_Id WHERE reference_Ref='" + EscapeSql(ref_UP) + "' AND object_Id='8'");
                    }
                    else if (scenOutput.output.choiceOfModeOfUse != "AUXINPUT" && !isAUXING)
                    {
                        string ref_UP = "";
                        MainWindow.translatorManager.TranslateMechanical(out ref_UP, peripheralTemp.reference);
                        sql = MainWindow.bddProducts.Command("Select o.*, r.reference_Id From objet_has_reference as ohr LEFT JOIN objet as o ON o.objet_Id = ohr.object_Id LEFT JOIN reference as r ON r.reference_Id = ohr.reference_Id WHERE reference_Ref='" + EscapeSql(ref_UP) + "' AND object_Id!=''");
                    }
                    else
                    {
                        sqlRequest = "Select r.reference_Id, o.* \r\n" +
                                                "                                From ergonomie_has_propriete as ehp \r\n" +
                                                "                                LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id \r\n" +
                                                "                                LEFT JOIN objet as o ON o.objet_Id = p.objet_Id \r\n" +
                                                "                                LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id \r\n" +
                                                "                                LEFT JOIN reference as r ON r.reference_Id = ehp.reference_Id \r\n" +
                                                "                                WHERE reference_Ref='" + EscapeSql(peripheralTemp.reference) + "' AND ergonomie_Nom='" + EscapeSql(nameErgo) + "' \r\n" +
                                                "                                LIMIT 0,1";

                        sql = MainWindow.bddProducts.Command(sqlRequest);
                    }

                    Device_Object.MyObject tempProp;
                    tempProp = new Device_Object.MyObject();
                    this.output = new Device_Object.OUTPUT_OBJECT_PROPERTY_REFERENCE();
                    List<Device_Object.MyObject> linkPropRef = new List<Device_Object.MyObject>();
                    List<UInt32> instanceOutput = new List<UInt32>();

                    // Each object row records the reference id and the scenario output's instance.
                    // results is not reset per output, so an output with no object row queries
                    // with the previous reference id, or 0 for the first output.
                    if (sql.HasRows)
                    {
                        while (sql.Read())
                        {
                            results = Convert.ToInt32(sql["reference_Id"]);
                            tempProp.objectName = sql["objet_Nom"].ToString();
                            tempProp.objectValue = Convert.ToUInt32(sql["objet_TypeId"]);
                            UInt32 tempInstanceOutput = Convert.ToUInt32(scenOutput.output.instance.numInstance);
                            instanceOutput.Add(tempInstanceOutput);
                            linkPropRef.Add(tempProp);
                        }
                    }

                    int i = 0;
                    // The property query mirrors the object query: property id 9 only for aux
                    // inputs, DALI or non-DALI for peripheral 0, only rows with a troc for other
                    // outputs, and no filter in the remaining case.
                    if (isAUXING)
                    {
                        sqlRequest = "Select p.*, t.*, ehp.ergonomie_has_propriete_DefaultValue From ergonomie_has_propriete as ehp " +
                                    "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id LEFT JOIN troc as t ON t.troc_Id = ehp.troc_Id " +
                                    "WHERE ehp.reference_Id=" + results.ToString() + " AND ergonomie_Nom='" + EscapeSql(nameErgo) + "' AND ehp.propriete_Id= 9";
                    }
                    else if (scenOutput.output.choiceOfModeOfUse == "Dimmer" && scenOutput.output.indexPeripheral == 0 && !isAUXING)
                    {
                        sqlRequest = "Select p.*, t.*, o.*, ehp.ergonomie_has_propriete_DefaultValue From ergonomie_has_propriete as ehp " +
                                                            "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                                                            "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id LEFT JOIN troc as t ON t.troc_Id = ehp.troc_Id " +
                                                            "WHERE ehp.reference_Id=" + results.ToString() + " AND ergonomie_Nom='" + EscapeSql(nameErgo) + "' AND propriete_Nom LIKE '%DALI%'";
                    }
                    else if (scenOutput.output.indexPeripheral == 0 && scenOutput.output.choiceOfModeOfUse != "Dimmer" && !isAUXING)
                    {
                        sqlRequest = "Select p.*, t.*, o.*, ehp.ergonomie_has_propriete_DefaultValue From ergonomie_has_propriete as ehp " +
                                                            "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                                                            "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id LEFT JOIN troc as t ON t.troc_Id = ehp.troc_Id " +
                                                            "WHERE ehp.reference_Id=" + results.ToString() + " AND ergonomie_Nom='" + EscapeSql(nameErgo) + "' AND propriete_Nom NOT LIKE '%DALI%'";
                    }
                    else if (scenOutput.output.choiceOfModeOfUse != "AUXINPUT" && !isAUXING)
                    {
                        sqlRequest = "Select p.*, t.*, o.*, ehp.ergonomie_has_propriete_DefaultValue From ergonomie_has_propriete as ehp " +
                                     "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                                     "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id LEFT JOIN troc as t ON t.troc_Id = ehp.troc_Id " +
                                     "WHERE ehp.reference_Id=" + results.ToString() + " AND ergonomie_Nom='" + EscapeSql(nameErgo) + "' AND ehp.troc_Id is not null";
                    }
                    else
                    {
                        sqlRequest = "Select p.*, t.*, o.*, ehp.ergonomie_has_propriete_DefaultValue From ergonomie_has_propriete as ehp " +
                                                            "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                                                            "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id LEFT JOIN troc as t ON t.troc_Id = ehp.troc_Id " +
                                                            "WHERE ehp.reference_Id=" + results.ToString() + " AND ergonomie_Nom='" + EscapeSql(nameErgo) + "'";
                    }

                    sql = MainWindow.bddProducts.Command(sqlRequest);

                    if (sql.HasRows)
                    {
                        while (sql.Read())
                        {
                            line = new Device_Object.MAP_DATA_LINE();

                            UInt32 newTrocProperty = 0x00;
                            // troc_Value is converted directly, so a null value throws and ends
                            // the method.
                            UInt32 idTroc = Convert.ToUInt32(sql["troc_Value"]);
                            uint idConversionType = 8;
                            uint reverseLogic = 0;
                            // For these command properties the database default value is passed as
                            // the generator's reverse logic argument; other rows use 0.
                            if (sql["propriete_Nom"].ToString().Equals("PROP_SCS_OUTPUT_DIMMER_DIM_CDE")
                                || sql["propriete_Nom"].ToString().Equals("PROP_DALI_OUTPUT_DIMMER_DIM_CDE")
                                || sql["propriete_Nom"].ToString().Equals("PROP_OUTPUT_SHUTTER_SLAT_CTRL_CDE")
                                || sql["propriete_Nom"].ToString().Equals("PROP_SCS_DNDMUR_CDE_STATE_CDE")
                                || sql["propriete_Nom"].ToString().Equals("PROP_SCS_DNDMUR_IND_STATE_CDE")
                                || sql["propriete_Nom"].ToString().Equals("PROP_OUTPUT_SHUTTER_DIM_CDE")
                                || sql["propriete_Nom"].ToString().Equals("PROP_SCS_THERMOSTAT_INT_MODE_CDE"))
                            {
                                reverseLogic = Convert.ToUInt32(sql["ergonomie_has_propriete_DefaultValue"].ToString());
                            }

                            Device_Object.MyObject tempProp2;
                            tempProp2 = new Device_Object.MyObject();
                            deviceObject.TrocGeneratorBdd(out newTrocProperty, idTroc, idConversionType, reverseLogic);

                            Device_Object.MyExternalDeviceObject theExternalDevice = new MyExternalDeviceObject();
                            theExternalDevice.externalDeviceObjectName = "NO_EXTERNAL_DEVICE";
                            theExternalDevice.externalDeviceObjectID = 0;
                            UInt32 deviceIndentifier = 0x00;
                            deviceObject.ExternalDeviceGenerator(out deviceIndentifier, theExternalDevice.externalDeviceObjectName, theExternalDevice.externalDeviceObjectID);
                            output.deviceIndentifier = deviceIndentifier;
                            output.trocValue = newTrocProperty;

                            // With one object row every property uses it; otherwise property row i
                            // uses object row i, so the row counts of the two queries must line
                            // up.
                            if (linkPropRef.Count == 1)
                            {
                                output.objectIdentifier = linkPropRef[0];
                                output.instance = instanceOutput[0];
                            }
                            else
                            {
                                output.objectIdentifier = linkPropRef[i];
                                output.instance = instanceOutput[i];
                            }

                            tempProp2.objectName = sql["propriete_Nom"].ToString();
                            tempProp2.objectValue = Convert.ToUInt32(sql["propriete_Num"]);
                            output.propertyIdentifier = tempProp2;

                            if(nameErgo == CONSTUPDOWNSTOP)
                            {
                                listOutput.Add(output);
                                line.mapInput = listInput[i];
                                line.mapOutput = output;

                                AddLine2ListMapDataBasique(line);
                            }
                            else
                            {
                                listOutput.Add(output);
                                line.mapInput = listInput[i];
                                line.mapOutput = output;

                                AddLine2ListMapDataBasique(line);
                            }
                            // i also indexes listInput, so more property rows than inputs throws
                            // and ends the method.
                            i++;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Return the index peripheral in function of instance received
        /// </summary>
        private int returnIndexPeriph(string Gi)
        {
            // Scans the room controller positions of every peripheral for the name Gi. break
            // leaves only the inner loop, so a later peripheral with the same name overrides an
            // earlier one; with no match the result is 0. The value returned is the peripheral's
            // own indexPeripheral field, which callers use to index room.peripherals.
            int index = 0;
            try { 

            foreach (AProject.Peripheral itPeripheral in MainWindow.listRoomController.room.peripherals)
                foreach (AProject.Instance ai in itPeripheral.listPositionInRc)
                {
                    if (ai.name == Gi)
                    {
                        index = itPeripheral.indexPeripheral;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return index;
        }

        /// <summary>
        /// Maps a translated priority label to a Priority member name. Any other label leaves the
        /// empty string, which GetListOutputIfAvanced matches against no member, so the previous
        /// priority stays.
        /// </summary>
        public void GetPriority(out string priority, string namePriority)
        {
            priority = "";
            try
            {


                if (namePriority == MainWindow.translatorManager.translatorManagerVariables.lowPriority.name)
                {
                    priority = Priority.Lowpriority.ToString();
                }
                else if (namePriority == MainWindow.translatorManager.translatorManagerVariables.manualOperator.name)
                {
                    priority = Priority.ManualOperator.ToString();
                }
                else if (namePriority == MainWindow.translatorManager.translatorManagerVariables.derogation.name)
                {
                    priority = Priority.Derogation.ToString();
                }
                else if (namePriority == MainWindow.translatorManager.translatorManagerVariables.overridePriority.name)
                {
                    priority = Priority.Override.ToString();
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Maps a translated UI ergonomy label to the fixed name stored in the database. Labels are
        /// tested in order, so the first equal label wins. An unknown label returns the nameErgo
        /// field, the last ergonomy stored by GetListInput, so the result then depends on which
        /// scenario ran before.
        /// </summary>
        public string GetErgonomie(string ergonomie)
        {
            // This local shadows the field; the final else reads the field explicitly through
            // this.
            string nameErgo = "";

            if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.onOff1Btn.name)
                nameErgo = CONSTONOFF1BTN;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.onOff2Btn.name)
                nameErgo = CONSTONOFF2BTN;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.onOffDim.name)
                nameErgo = CONSTONOFFDIM;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.onOffDim1Btn.name)
                nameErgo = CONSTONOFFDIM1BTN;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.upDownStop.name)
                nameErgo = CONSTUPDOWNSTOP;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndStop1Btn.name)
                nameErgo = CONSTDNDSTOP1BTN;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.mrStop1Btn.name)
                nameErgo = CONSTMRSTOP1BTN;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndStop2Btn.name)
                nameErgo = CONSTDNDSTOP2BTN;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.mrStop2Btn.name)
                nameErgo = CONSTMRSTOP2BTN;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionShortPush.name)
                nameErgo = CONSTACTIONSHORTPUSH;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionLongPush.name)
                nameErgo = CONSTACTIONLONGPUSH;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionRelease.name)
                nameErgo = CONSTACTIONRELEASE;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionToggle1.name)
                nameErgo = CONSTACTIONTOGGLE1;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionToggle2.name)
                nameErgo = CONSTACTIONTOGGLE2;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionStartEvent.name)
                nameErgo = CONSTACTIONSTARTEVENT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionInsertAfterTimeEvent.name)
                nameErgo = CONSTACTIONINSERTAFTERTIMEEVENT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionEndEvent.name)
                nameErgo = CONSTACTIONENDEVENT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.actionRemoveAfterTimeEvent.name)
                nameErgo = CONSTACTIONREMOVEAFTERTIMEEVENT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.startEndEvent.name)
                nameErgo = CONSTSTARTENDEVENT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.insertRemoveEvent.name)
                nameErgo = CONSTINSERTREMOVEEVENT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.upStop1Btn.name)
                nameErgo = CONSTUPSTOP1BTN;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.upStop2Btn.name)
                nameErgo = CONSTUPSTOP2BTN;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.downStop1Btn.name)
                nameErgo = CONSTDOWNSTOP1BTN;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.downStop2Btn.name)
                nameErgo = CONSTDOWNSTOP2BTN;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.dimStop.name)
                nameErgo = CONSTDIMSTOP;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.upDownStopSlat.name)
                nameErgo = CONSTUPDOWNSTOPSLAT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.slatStop.name)
                nameErgo = CONSTSLATSTOP;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.on.name)
                nameErgo = CONSTON;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.off.name)
                nameErgo = CONSTOFF;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.up.name)
                nameErgo = CONSTUP;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.down.name)
                nameErgo = CONSTDOWN;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.stop.name)
                nameErgo = CONSTSTOP;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.dnd.name)
                nameErgo = CONSTDND;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.mr.name)
                nameErgo = CONSTMR;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.dimPlus.name)
                nameErgo = CONSTDIMPLUS;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.dimMoins.name)
                nameErgo = CONSTDIMMOINS;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.slatPlus.name)
                nameErgo = CONSTSLATPLUS;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.slatMoins.name)
                nameErgo = CONSTSLATMOINS;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.stopSlat.name)
                nameErgo = CONSTSTOPSLAT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.delayedOn.name)
                nameErgo = CONSTDELAYEDON;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.delayedOff.name)
                nameErgo = CONSTDELAYEDOFF;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.timeOn.name)
                nameErgo = CONSTTIMEON;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.relinquish.name)
                nameErgo = CONSTRELINQUISH;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.enable.name)
                nameErgo = CONSTENABLE;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.disable.name)
                nameErgo = CONSTDISABLE;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.enableOff.name)
                nameErgo = CONSTENABLEOFF;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.enableOn.name)
                nameErgo = CONSTENABLEON;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.offDisable.name)
                nameErgo = CONSTOFFDISABLE;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.onDisable.name)
                nameErgo = CONSTONDISABLE;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndMurEvent.name)
                nameErgo = CONSTDNDMUREVENT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.dndEvent.name)
                nameErgo = CONSTDNDEVENT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.murEvent.name)
                nameErgo = CONSTMUREVENT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.dnd.name)
                nameErgo = CONSTDNDEVENT;            
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.mr.name)
                nameErgo = CONSTMUREVENT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.confortEvent.name)
                nameErgo = CONSTCONFORTEVENT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.confort2Event.name)
                nameErgo = CONSTCONFORT2EVENT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.ecoEvent.name)
                nameErgo = CONSTECOEVENT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.confortConfort2.name)
                nameErgo = CONSTCONFORTCONFORT2;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.confortEco.name)
                nameErgo = CONSTCONFORTECO;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.confort2Eco.name)
                nameErgo = CONSTCONFORT2ECO;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.confort.name)
                nameErgo = CONSTCONFORT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.confortFanAuto.name)
                nameErgo = CONSTCONFORTFANAUTO;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.confortFanSpeed1.name)
                nameErgo = CONSTCONFORTFANSPEED1;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.confort2.name)
                nameErgo = CONSTCONFORT2;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.eco.name)
                nameErgo = CONSTECO;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.ecoFanAuto.name)
                nameErgo = CONSTECOFANAUTO;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.ecoFanSpeed1.name)
                nameErgo = CONSTECOFANSPEED1;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.protection.name)
                nameErgo = CONSTPROTECTION;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.protectionFanAuto.name)
                nameErgo = CONSTPROTECTIONFANAUTO;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.fanAuto.name)
                nameErgo = CONSTFANAUTO;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.fanSpeed1.name)
                nameErgo = CONSTFANSPEED1;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.fanSpeed2.name)
                nameErgo = CONSTFANSPEED2;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.fanSpeed3.name)
                nameErgo = CONSTFANSPEED3;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.welcomeEvent.name)
                nameErgo = CONSTWELCOMEEVENT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.openDoorEvent.name)
                nameErgo = CONSTOPENDOOREVENT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.goodbyeEvent.name)
                nameErgo = CONSTGOODBYEEVENT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.maxLevel.name)
                nameErgo = CONSTMAXLEVEL;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.presence.name)
                nameErgo = CONSTPRESENCE;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.absence.name)
                nameErgo = CONSTABSENCE;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.presenceAbsence.name)
                nameErgo = CONSTPRESENCEABSENCE;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.doorEvent.name)
                nameErgo = CONSTDOOREVENT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.enable10.name)
                nameErgo = CONSTENABLE10;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.enable20.name)
                nameErgo = CONSTENABLE20;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.enable30.name)
                nameErgo = CONSTENABLE30;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.enable40.name)
                nameErgo = CONSTENABLE40;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.enable50.name)
                nameErgo = CONSTENABLE50;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.enable50.name)
                nameErgo = CONSTENABLE50;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.enable60.name)
                nameErgo = CONSTENABLE60;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.enable70.name)
                nameErgo = CONSTENABLE70;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.enable80.name)
                nameErgo = CONSTENABLE80;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.enable90.name)
                nameErgo = CONSTENABLE90;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.enable100.name)
                nameErgo = CONSTENABLE100;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.minLuminosityLevelMaxLuminosityLevel.name)
                nameErgo = CONSTMINMAXLUMINOSITYLEVEL;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.minLuminosityLevel.name)
                nameErgo = CONSTMINLUMINOSITYLEVEL;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.maxLuminosityLevel.name)
                nameErgo = CONSTMAXLUMINOSITYLEVEL;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.delayedLevel.name)
                nameErgo = CONSTDELAYEDLEVEL;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.goToTimeLevel.name)
                nameErgo = CONSTGOTOTIMELEVEL;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.minTemperatureLevelMaxTemperatureLevel.name)
                nameErgo = CONSTMINMAXTEMPERATURELEVEL;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.minTemperatureLevel.name)
                nameErgo = CONSTMINTEMPERATURELEVEL;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.maxTemperatureLevel.name)
                nameErgo = CONSTMAXTEMPERATURELEVEL;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.checkIn.name)
                nameErgo = CONSTCHECKIN;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.checkOut.name)
                nameErgo = CONSTCHECKOUT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.enableDisable.name)
                nameErgo = ENABLEDISABLE;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.enableDisable2b.name)
                nameErgo = ENABLEDISABLE2B;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.rgsEvent.name)
                nameErgo = CONSTRGSEVENT;
            else if (ergonomie == MainWindow.translatorManager.translatorManagerVariables.norgsEvent.name)
                nameErgo = CONSTNORGS;
            else
                nameErgo = this.nameErgo;

            return nameErgo;
        }

        /// <summary>
        /// Maps an output label to an instance number. C1 to C4 give 11 to 8, D1 to D4 give 7 to 4,
        /// E1 and E2 give 3 and 2, F1 and F2 give 1 and 0, A and B give 1 and 0, and S0 to S8 give
        /// 0 to 8. Any other label gives 0, the same as B. Example: D3 gives 5.
        /// </summary>
        public uint ConvertInstanceOutput12M(string number)
        {
            uint instanceOutput = 0;
            try { 

            switch (number)
            {
                case "A":
                    instanceOutput = 1;
                    break;
                case "B":
                    instanceOutput = 0;
                    break;
                case "C1":
                    instanceOutput = 11;
                    break;
                case "C2":
                    instanceOutput = 10;
                    break;
                case "C3":
                    instanceOutput = 9;
                    break;
                case "C4":
                    instanceOutput = 8;
                    break;
                case "D1":
                    instanceOutput = 7;
                    break;
                case "D2":
                    instanceOutput = 6;
                    break;
                case "D3":
                    instanceOutput = 5;
                    break;
                case "D4":
                    instanceOutput = 4;
                    break;
                case "E1":
                    instanceOutput = 3;
                    break;
                case "E2":
                    instanceOutput = 2;
                    break;
                case "F1":
                    instanceOutput = 1;
                    break;
                case "F2":
                    instanceOutput = 0;
                    break;
                case "S0":
                    instanceOutput = 0;
                    break;
                case "S1":
                    instanceOutput = 1;
                    break;
                case "S2":
                    instanceOutput = 2;
                    break;
                case "S3":
                    instanceOutput = 3;
                    break;
                case "S4":
                    instanceOutput = 4;
                    break;
                case "S5":
                    instanceOutput = 5;
                    break;
                case "S6":
                    instanceOutput = 6;
                    break;
                case "S7":
                    instanceOutput = 7;
                    break;
                case "S8":
                    instanceOutput = 8;
                    break;
            }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return instanceOutput;
        }

        /// <summary>
        /// Shorter table: C1 to C4 give 5 to 2, E1 and E2 give 1 and 0, and A and B give 1 and 0.
        /// Any other label, including the D, F and S ones, gives 0. Example: C2 gives 4 here but 10
        /// in ConvertInstanceOutput12M.
        /// </summary>
        public uint ConvertInstanceOutput8M(string number)
        {
            uint instanceOutput = 0;
            try
            {

            switch (number)
            {
                case "A":
                    instanceOutput = 1;
                    break;
                case "B":
                    instanceOutput = 0;
                    break;
                case "C1":
                    instanceOutput = 5;
                    break;
                case "C2":
                    instanceOutput = 4;
                    break;
                case "C3":
                    instanceOutput = 3;
                    break;
                case "C4":
                    instanceOutput = 2;
                    break;
                case "E1":
                    instanceOutput = 1;
                    break;
                case "E2":
                    instanceOutput = 0;
                    break;
            }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return instanceOutput;
        }

        /// <summary>
        /// Builds at most one input for a button of the peripheral. The button position becomes an
        /// index, and the input name at that index selects the property side. The instance comes
        /// from room controller positions for Poussoir and Interrupteur peripherals and from the
        /// inputs otherwise. The input is added only when a name was found, and the list is
        /// assigned before the try, so the caller always gets one.
        /// </summary>
        public void GetListInputGreenSensitiveOrRoomServiceOrAlamSos(AProject.Peripheral peripheral, string moduleName, string eventName, string selectedPosition, out List<Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE> listInputTemp)
        {
            listInputTemp = new List<Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE>();
            try
            {
                Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE input;
                input = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();

                string instancePeriph = "";
                // GetIndexByPositionBtn returns 0 for an unknown position, so an unknown position
                // falls back to the first input.
                int numeroBtn = GetIndexByPositionBtn(selectedPosition, peripheral.reference);
                if (numeroBtn != -1)
                {
                    instancePeriph = peripheral.listinput[numeroBtn].name;
                }

                // The input's name, not the button position, is passed as the position filter, so
                // its A or B letter picks the property side.
                input = GetObjectPropInputGreenSensitiveOrRoomServiceOrAlamSos(peripheral, eventName, instancePeriph);

                if (numeroBtn != -1)
                {
                    if (peripheral.type == PeripheralType.Poussoir || peripheral.type == PeripheralType.Interrupteur)
                        input.instance = Convert.ToUInt32(peripheral.listPositionInRc[numeroBtn].numInstance);
                    else
                        input.instance = Convert.ToUInt32(peripheral.listinput[numeroBtn].numInstance);
                }

                // An empty name, as when the first input has no name, leaves the list empty.
                if (instancePeriph != "")
                {
                    listInputTemp.Add(input);
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
        }

        /// <summary>
        /// Maps a button position label to an input index from 0 to 7. References 067592, H4652 and
        /// LN4652 use the labels ending in 8SV; all other references use the remaining labels.
        /// Example: BtnBMD8S gives 3 on a regular reference, but 0 on one of those three because
        /// only the 8SV labels are tested there.
        /// </summary>
        private int GetIndexByPositionBtn(string btnPosition, string reference)
        {
            int indexInstancePeriph = 0;
            try { 

            if (reference != "067592" && reference != "H4652" && reference != "LN4652")
            {
                if (btnPosition == "Btn1" || btnPosition == "BtnG" || btnPosition == "BtnG6S" || btnPosition == "BtnHG" || btnPosition == "BtnHD6S" || btnPosition == "BtnHD8S")
                {
                    indexInstancePeriph = 0;
                }
                else if (btnPosition == "BtnD" || btnPosition == "BtnM6S" || btnPosition == "BtnBG" || btnPosition == "BtnBD6S" || btnPosition == "BtnBD8S")
                {
                    indexInstancePeriph = 1;
                }
                else if (btnPosition == "BtnHD" || btnPosition == "BtnD6S" || btnPosition == "BtnHM6S" || btnPosition == "BtnHMD8S")
                {
                    indexInstancePeriph = 2;
                }
                else if (btnPosition == "BtnBD" || btnPosition == "BtnBM6S" || btnPosition == "BtnBMD8S")
                {
                    indexInstancePeriph = 3;
                }
                else if (btnPosition == "BtnHG6S" || btnPosition == "BtnHMG8S")
                {
                    indexInstancePeriph = 4;
                }
                else if (btnPosition == "BtnBG6S" || btnPosition == "BtnBMG8S")
                {
                    indexInstancePeriph = 5;
                }
                else if (btnPosition == "BtnHG8S")
                {
                    indexInstancePeriph = 6;
                }
                else if (btnPosition == "BtnBG8S")
                {
                    indexInstancePeriph = 7;
                }
            } 
            else
            {
                if (btnPosition == "BtnHG8SV")
                {
                    indexInstancePeriph = 0;
                }
                else if (btnPosition == "BtnHD8SV")
                {
                    indexInstancePeriph = 1;
                }
                else if (btnPosition == "BtnHMG8SV")
                {
                    indexInstancePeriph = 2;
                }
                else if (btnPosition == "BtnHMD8SV")
                {
                    indexInstancePeriph = 3;
                }
                else if (btnPosition == "BtnBMG8SV")
                {
                    indexInstancePeriph = 4;
                }
                else if (btnPosition == "BtnBMD8SV")
                {
                    indexInstancePeriph = 5;
                }
                else if (btnPosition == "BtnBG8SV")
                {
                    indexInstancePeriph = 6;
                }
                else if (btnPosition == "BtnBD8SV")
                {
                    indexInstancePeriph = 7;
                }
            }
        }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return indexInstancePeriph;
        }

        /// <summary>
        /// Looks up the peripheral's object, where the last row wins, and then the properties of
        /// its reference for the event's ergonomy. It returns an input with that object and the
        /// last property whose name fits the position: TOGGLE_A or PUSH_A for an A position,
        /// TOGGLE_B or PUSH_B for B, any AUX property, or any property when the position has
        /// neither letter. With no fitting row the input keeps default values, and no instance is
        /// set here.
        /// </summary>
        private Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE GetObjectPropInputGreenSensitiveOrRoomServiceOrAlamSos(AProject.Peripheral peripheral, string eventName, string selectPosition)
        {
            Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE input;
            input = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();
            try
            {
                List<Device_Object.MyObject> linkPropRef = new List<Device_Object.MyObject>();
                int results = 0;
                string ref_UP = "";
                string nameErgo = "";
                MainWindow.translatorManager.TranslateMechanical(out ref_UP, peripheral.reference);
                System.Data.SQLite.SQLiteDataReader sql = MainWindow.bddProducts.Command("Select o.*, r.reference_Id From objet_has_reference as ohr LEFT JOIN objet as o ON o.objet_Id = ohr.object_Id LEFT JOIN reference as r ON r.reference_Id = ohr.reference_Id WHERE reference_Ref='" + EscapeSql(ref_UP) + "' AND object_Id!=''");
                Device_Object.MyObject tempProp;
                tempProp = new Device_Object.MyObject();
                if (sql.HasRows)
                {
                    while (sql.Read())
                    {
                        tempProp.objectName = sql["objet_Nom"].ToString();
                        tempProp.objectValue = Convert.ToUInt32(sql["objet_TypeId"]);
                        int idObject = Convert.ToInt32(sql["objet_Id"]);

                        results = Convert.ToInt32(sql["reference_Id"]);
                    }
                }
                // The ergonomy comes from GetErgonomie, so an unknown event label falls back to
                // the nameErgo field.
                nameErgo = GetErgonomie(eventName);
                System.Data.SQLite.SQLiteDataReader sql2 = MainWindow.bddProducts.Command("Select p.* From ergonomie_has_propriete as ehp " +
                                                                                        "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id " +
                                                                                        "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id " +
                                                                                        "WHERE ehp.reference_Id=" + results.ToString() + " AND ergonomie_Nom='" + EscapeSql(nameErgo) + "'");

                if (sql2.HasRows)
                {
                    while (sql2.Read())
                    {
                        Device_Object.MyObject tempProp2;
                        tempProp2 = new Device_Object.MyObject();
                        string propName = sql2["propriete_Nom"].ToString();
                        if ((selectPosition.Contains("A") && (propName.Contains("TOGGLE_A") || propName.Contains("PUSH_A"))) ||
                            (selectPosition.Contains("B") && (propName.Contains("TOGGLE_B") || propName.Contains("PUSH_B"))) ||
                            (propName.Contains(AUX)) || (!selectPosition.Contains("B") && !selectPosition.Contains("A")))
                        {
                            // A fresh input per fitting row, so a later fitting row replaces an
                            // earlier one entirely.
                            input = new Device_Object.INPUT_OBJECT_PROPERTY_REFERENCE();
                            tempProp2.objectName = sql2["propriete_Nom"].ToString();
                            tempProp2.objectValue = Convert.ToUInt32(sql2["propriete_Num"]);
                            input.objectIdentifier = tempProp;
                            input.propertyIdentifier = tempProp2;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e, null);
            }
            return input;
        }
    }

}
