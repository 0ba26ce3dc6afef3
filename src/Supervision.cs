/*
 * Builds supervision mapping lines (MAP_DATA_LINE) for one room from product-database rows and
 * from the room model in MainWindow.listRoomController, and appends them to listMapDataBasique.
 * BulidingMapSupervision resets listTemp and then runs the room, thermoregulation, service and
 * scenario builders in that order, which is also the order of their lines in the list. Each
 * builder first finds its entry in the supervision collection or among the room's peripherals. It
 * then runs a query keyed by a function name, turns each row into a line with CreateLine and sets
 * the input and output instances by its own rule. The fields line, output, listOutputTemp and
 * indexPeripheral are scratch state shared between methods, so calls must not interleave, and
 * every method catches and reports its own exceptions.
 */
using static Product_Configuration_Tool.Device_Object;
using GalaSoft.MvvmLight.Messaging;
using static Product_Configuration_Tool.ManagedError;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.ClassesRessouces.Tools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Linq;
using System.Windows;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// Keeps no result of its own: each call writes into the room model's listMapDataBasique and,
    /// for most builders, into listTemp. Nothing here clears listMapDataBasique, so building twice
    /// for the same room appends the same kind of lines a second time. BuildPms is the exception,
    /// because it skips lines the list's Contains already reports.
    /// </summary>
    public class Supervision
    {
        #region Variables
        /// <summary>
        /// Scratch line reused by every builder. Each row assigns a fresh MAP_DATA_LINE before
        /// filling it, and CreateLine assigns another through its out parameter, so no field values
        /// carry over from one row to the next.
        /// </summary>
        MAP_DATA_LINE line;
        /// <summary>
        /// Output reference being built by GetListOutputIfBasic and GetListOutputIfAvanced.
        /// GetExternalDeviceIdentifier writes its device identifier into this field rather than
        /// into a parameter, so it has to run after the field holds the current row's object and
        /// property.
        /// </summary>
        OUTPUT_OBJECT_PROPERTY_REFERENCE output;
        /// <summary>
        /// Lines built during one BulidingMapSupervision pass. It is created only in that method,
        /// so builders that add to it need that call to have run first; otherwise the Add throws
        /// and the builder's own catch logs the error.
        /// </summary>
        List<MAP_DATA_LINE> listTemp;
        /// <summary>
        /// Peripheral index shared by BuildEnergyManagement and BuildService. Methods that take a
        /// parameter of the same name read their parameter, not this field.
        /// </summary>
        int indexPeripheral;
        /// <summary>
        /// Outputs of the scenario that BuildScenario is handling. It is replaced by an empty list
        /// for each scenario, and both GetListOutputIf methods append to it before BuildScenario
        /// turns each entry into a line.
        /// </summary>
        List<OUTPUT_OBJECT_PROPERTY_REFERENCE> listOutputTemp;
        /// <summary>
        /// Provides ExternalDeviceGenerator and TrocGeneratorBdd, which turn the values read in
        /// this class into each output's device identifier and troc value.
        /// </summary>
        Device_Object deviceObject = new Device_Object();
        /// <summary>
        /// Used to map an ergonomics or state name to ergonomie_Nom, to map a priority setting to a
        /// Priority name, and to list the key inputs for the green sensitive, room service and SOS
        /// lines.
        /// </summary>
        FileMap fileMap = new FileMap();
        #endregion

        /// <summary>
        /// Générer le fichier .data pour chaque modiles configurer dans la supervision
        /// </summary>
        /// <param name="supervisionData"></param>
        public void BulidingMapSupervision(ObservableCollection<SupervisionStruct> supervisionData)
        {
            // The order matters: listTemp must exist before any builder runs, and the builder
            // order room, thermoregulation, service, scenario is the order their lines take in
            // listMapDataBasique.
            try
            {
                // A new list on each pass, so listTemp holds only this pass's lines, while
                // listMapDataBasique keeps everything added before.
                listTemp = new List<MAP_DATA_LINE>();
                // Each builder catches its own exceptions, so a failure in the room part does not
                // stop thermoregulation, service or scenario from running after it.
                BuildRoom(supervisionData);
                BuildThermoregulation(supervisionData);
                BuildService(supervisionData);
                BuildScenario(supervisionData);
                
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        #region Requete BDD

        /// <summary>
        /// Protège une valeur texte insérée dans une requete sql
        /// </summary>
        /// <param name="value"></param>
        private static string EscapeSql(string value)
        {
            // Doubles every single quote so that a quote inside a value stays part of the SQL
            // string literal; for example l'eclairage becomes l''eclairage. A null value stays
            // null, and concatenating null into the query adds no text.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Requete sql pour remplir la structure line
        /// </summary>
        /// <param name="nameFonction"></param>
        private void RequeteSql(string nameFonction, out SQLiteDataReader result)
        {
            // Returns one row per mapping stored for nameFonction in the supervision table. Left
            // joins keep a row even when its input or output object, property or troc is missing;
            // those columns then come back as DBNull. The objet and propriete tables are joined
            // twice, once for the input side and once for the output side, which is why every
            // column is aliased. theTrocValue is the supervision row's own trocValue, kept apart
            // from troc_Value brought in by t.*.
            result = MainWindow.bddProducts.Command(

                "Select s.trocValue as theTrocValue, t.*, o1.objet_TypeId as oInputNum, o2.objet_TypeId as oOutputNum, o1.objet_Nom as oInputName, o2.objet_Nom as oOutputName, p1.propriete_Nom as pInputName, p2.propriete_Nom as pOutputName, p1.propriete_Num as pInputNum, p2.propriete_Num as pOutputNum " +
                "From supervision as s " +
                "left join objet as o1 on s.objetInput_Id = o1.objet_Id " +
                "left join objet as o2 on s.objetOutput_Id = o2.objet_Id " +
                "left join propriete as p1 on s.proprieteInput_Id = p1.propriete_Id " +
                "left join propriete as p2 on s.proprieteOutput_Id = p2.propriete_Id " +
                "left join troc as t on s.troc_Id = t.troc_Id " +
                "Where nameFonction='" + EscapeSql(nameFonction) + "'");
        }
		
		        /// <summary>
        /// Générer la struct MAP_DATA_LINE
        /// </summary>
        /// <param name="result"></param>
        /// <param name="line"></param>
        private void CreateLine(SQLiteDataReader result, out MAP_DATA_LINE line)
        {
            // Assigned before the try so the out parameter is always set. If a later step throws,
            // the error is logged and the caller still receives the line, filled up to that step,
            // and adds it.
            line = new MAP_DATA_LINE();
            try
            {
                // Both references are created here, while their instance fields are left to the
                // caller, which sets them by its own rule once this method returns.
                line.mapInput = new INPUT_OBJECT_PROPERTY_REFERENCE();
                line.mapOutput = new OUTPUT_OBJECT_PROPERTY_REFERENCE();
                line.mapInput.objectIdentifier.objectName = result["oInputName"].ToString();
                // DBNull converts to empty text, and uint.TryParse writes 0 when the text is empty
                // or not a number, so a missing object or property gives the value 0 rather than
                // an error. The same holds for the other three TryParse calls below.
                uint.TryParse(result["oInputNum"].ToString(), out line.mapInput.objectIdentifier.objectValue);
                line.mapInput.propertyIdentifier.objectName = result["pInputName"].ToString();
                uint.TryParse(result["pInputNum"].ToString(), out line.mapInput.propertyIdentifier.objectValue);
                line.mapOutput.objectIdentifier.objectName = result["oOutputName"].ToString();
                uint.TryParse(result["oOutputNum"].ToString(), out line.mapOutput.objectIdentifier.objectValue);
                line.mapOutput.propertyIdentifier.objectName = result["pOutputName"].ToString();
                uint.TryParse(result["pOutputNum"].ToString(), out line.mapOutput.propertyIdentifier.objectValue);

                // Every line gets the device identifier generated from the name NO_EXTERNAL_DEVICE
                // and ID 0. The same three steps are repeated in the green sensitive builder, in
                // BuildScenario and in GetExternalDeviceIdentifier.
                MyExternalDeviceObject defaultExternalDevice = new MyExternalDeviceObject();
                defaultExternalDevice.externalDeviceObjectName = "NO_EXTERNAL_DEVICE";
                defaultExternalDevice.externalDeviceObjectID = 0;

                uint IdentifierExternalDevice = 0;
                deviceObject.ExternalDeviceGenerator(out IdentifierExternalDevice, defaultExternalDevice.externalDeviceObjectName, defaultExternalDevice.externalDeviceObjectID);
                line.mapOutput.deviceIndentifier = IdentifierExternalDevice;

                uint trocGenerator;
                // Convert.ToUInt32 throws on empty text, so unlike the TryParse calls above, a row
                // with no troc or no trocValue ends CreateLine here. The troc value of that line
                // is then not written.
                uint trocValue = Convert.ToUInt32(result["troc_Value"].ToString());
                // nbParameter is the constant 8 here. TrocGeneratorBdd receives troc_Value, this 8
                // and theTrocValue in that order, and its result becomes the output's troc value.
                uint nbParameter = 8;
                uint defaultValue = Convert.ToUInt32(result["theTrocValue"].ToString());
                deviceObject.TrocGeneratorBdd(out trocGenerator, trocValue, nbParameter, defaultValue);
                line.mapOutput.trocValue = trocGenerator;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        #endregion

        #region Supervision Room



        /// <summary>
        /// Générer la supervision pour la somme des énergies
        /// </summary>
        private void BuildingLineSumEnergy()
        {
            try
            {
                // RC12 is set to false when the first peripheral's reference equals the
                // description of RCIP_12. peripherals[0] is the one tested here, as in every other
                // RCIP_12 test in this class.
                bool RC12 = true;
                if (MainWindow.listRoomController.room.peripherals[0].reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
                {
                    RC12 = false;
                }

                SQLiteDataReader result;
                RequeteSql(SupervisionStruct.ModuleSupervision.sumEnergy.ToString(), out result);
                // Counts rows, not devices. Rows 0 to 3 take input instances 0 to 3 with output
                // instance 0, and every later row maps input instance 0 to output instance 9.
                uint instance = 0;

                if (result.HasRows)
                {
                    while (result.Read())
                    {
                        line = new MAP_DATA_LINE();
                        CreateLine(result, out line);
                        if (instance < 4)
                        {
                            line.mapInput.instance = instance;
                            line.mapOutput.instance = 0;
                        }
                        else
                        {
                            line.mapInput.instance = 0;
                            line.mapOutput.instance = 9;
                        }
                        // When the reference is RCIP_12, every row is kept; otherwise rows 2 and 3
                        // are dropped. Example: with five rows and another reference, rows 0, 1
                        // and 4 are kept, giving the instance pairs (0,0), (1,0) and (0,9).
                        if (!RC12 || RC12 && instance != 2 && instance != 3)
                        {
                            listTemp.Add(line);
                            MainWindow.listRoomController.listMapDataBasique.Add(line);
                        }
                        // Also advances for dropped rows, so a row's rule depends on its position
                        // in the result, not on how many lines were kept.
                        instance++;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Low, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Récuperer l'index d'un peripherique selon son type dans mainWindow.listRoomController.room.peripherals
        /// </summary>
        /// <param name="type"></param>
        /// <param name="indexPeripheral"></param>
        private void GetIndexPeripheral(PeripheralType type, out int indexPeripheral)
        {
            // Stays -1 when no peripheral has the type or when the lookup throws. FindIndex
            // returns the first match, so with several peripherals of one type the lowest index is
            // used.
            indexPeripheral = -1;
            try
            {
                indexPeripheral = MainWindow.listRoomController.room.peripherals.FindIndex(periph => periph.type == type);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }

        }

        /// <summary>
        /// Works like GetIndexPeripheral but matches the peripheral's info text exactly, case
        /// included. It returns the first matching index, or -1 when none matches or the lookup
        /// throws.
        /// </summary>
        private void GetIndexPeripheralByName(string name, out int indexPeripheral)
        {
            indexPeripheral = -1;
            try
            {
                indexPeripheral = MainWindow.listRoomController.room.peripherals.FindIndex(periph => periph.info == name);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }

        }

        /// <summary>
        /// Scans in order for the first entry whose Label equals nameModule. The labels passed in
        /// come from translatorManagerLabels, so the match is on translated text. It returns -1
        /// when nothing matches. Callers index supervisionData with the result directly, so the
        /// label must be present; otherwise the indexer throws and the caller's catch ends that
        /// caller.
        /// </summary>
        public void GetIndexSupervion(string nameModule, ObservableCollection<SupervisionStruct> supervisionData, out int indexSupervision)
        {
            indexSupervision = -1;
            try
            {
                for (int i = 0; i < supervisionData.Count; i++)
                {
                    if (supervisionData[i].Label == nameModule)
                    {
                        indexSupervision = i;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }

        }

        /// <summary>
        /// Générer la supervision de la chambre : présence, circuits prise de courant, circuits éclairage et volets
        /// </summary>
        /// <param name="supervisionData"></param>
        private void BuildRoom(ObservableCollection<SupervisionStruct> supervisionData)
        {
            try
            {
                // Presence first. The peripheral named in the presence entry is looked up only
                // when that entry is supervisableOk; otherwise the index stays -1 and
                // BuildPresence falls back to the virtual keycard.
                int indexRoomPeripheral = -1;
                int indexSupervision = -1;
                GetIndexSupervion(MainWindow.translatorManager.translatorManagerLabels.supervisionPresence, supervisionData, out indexSupervision);
                if (supervisionData[indexSupervision].ResultSupervisable == SupervisionStruct.SupervisableMode.supervisableOk)
                {
                    GetIndexPeripheralByName(supervisionData[indexSupervision].ResultPeriphName, out indexRoomPeripheral);
                }
                // Called whatever the supervisable state, because BuildPresence itself chooses
                // between the named sensor, the virtual keycard, or no line at all.
                BuildPresence(indexRoomPeripheral);

                indexSupervision = -1;
                GetIndexSupervion(MainWindow.translatorManager.translatorManagerLabels.supervisionPowerCircuit, supervisionData, out indexSupervision);
                // Power circuits need a RoomController somewhere in the peripherals and a
                // supervisableOk entry. The RCIP_12 test below still reads peripherals[0], not the
                // controller found here.
                GetIndexPeripheral(PeripheralType.RoomController, out indexRoomPeripheral);
                if (indexRoomPeripheral != -1 && supervisionData[indexSupervision].ResultSupervisable == SupervisionStruct.SupervisableMode.supervisableOk)
                {
                    // RCIP_12 selects the fixed four-instance layout; any other reference uses the
                    // 8-module layout with its shifted instances.
                    if (MainWindow.listRoomController.room.peripherals[0].reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
                    {
                        BuildPowerCircuit();
                    }
                    else
                    {
                        BuildPowerCircuit8Modules();
                    }
                }

                indexSupervision = -1;
                // Lighting circuits use the same gate and the same RCIP_12 split as the power
                // circuits: eight direct instances, or the 8-module pairing.
                GetIndexSupervion(MainWindow.translatorManager.translatorManagerLabels.supervisionLightingCircuit, supervisionData, out indexSupervision);
                GetIndexPeripheral(PeripheralType.RoomController, out indexRoomPeripheral);
                if (indexRoomPeripheral != -1 && supervisionData[indexSupervision].ResultSupervisable == SupervisionStruct.SupervisableMode.supervisableOk)
                {
                    if (MainWindow.listRoomController.room.peripherals[0].reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
                    {
                        BuildLightingCircuit();
                    }
                    else
                    {
                        BuildLightingCircuit8Modules();
                    }
                }

                indexSupervision = -1;
                GetIndexSupervion(MainWindow.translatorManager.translatorManagerLabels.supervisionShutter, supervisionData, out indexSupervision);
                GetIndexPeripheral(PeripheralType.RoomController, out indexRoomPeripheral);
                if (indexRoomPeripheral != -1 && supervisionData[indexSupervision].ResultSupervisable == SupervisionStruct.SupervisableMode.supervisableOk)
                {
                    // Shutters read the outputs of the controller found above. When outputs 0 and
                    // 1 are both in Shutter mode, two shutters are built with state instances 0
                    // and 1. Otherwise only the first output in Shutter mode is built, with state
                    // instance 0, and a controller with no such output gets no shutter line.
                    var listOutput = MainWindow.listRoomController.room.peripherals[indexRoomPeripheral].listOutput;
                    if (listOutput[0].choiceOfModeOfUse == ModeOfUse.Shutter.ToString() && listOutput[1].choiceOfModeOfUse == ModeOfUse.Shutter.ToString())
                    {
                        // numInstance is text, and Convert.ToUInt32 throws on a non-numeric value,
                        // which ends BuildRoom in its catch. Example: outputs 0 and 1 with
                        // numInstance 6 and 7 give BuildShutter(6, 0) and BuildShutter(7, 1).
                        BuildShutter(Convert.ToUInt32(listOutput[0].instance.numInstance), 0);
                        BuildShutter(Convert.ToUInt32(listOutput[1].instance.numInstance), 1);
                    }
                    else
                    {
                        int indexShutter = listOutput.FindIndex(o => o.choiceOfModeOfUse == ModeOfUse.Shutter.ToString());
                        if (indexShutter != -1)
                        {
                            BuildShutter(Convert.ToUInt32(listOutput[indexShutter].instance.numInstance), 0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Générer la supervision pour tout les capteurs de présences configurer dans le projet
        /// </summary>
        /// <param name="indexPeripheral"></param>
        private void BuildPresence(int indexPeripheral)
        {
            try
            {
                SQLiteDataReader result;
                // A found sensor takes precedence over the virtual keycard. When there is no
                // sensor and the keycard is not active, no presence line is built.
                if (indexPeripheral != -1)
                {
                    RequeteSql(SupervisionStruct.ModuleSupervision.presence.ToString(), out result);
                    if (result.HasRows)
                    {
                        while (result.Read())
                        {
                            line = new MAP_DATA_LINE();
                            CreateLine(result, out line);
                            // Every row takes the sensor's first input instance as its input
                            // instance and 0 as its output instance. Convert.ToUInt32 throws on a
                            // non-numeric numInstance, and the catch below then stops the
                            // remaining rows.
                            line.mapInput.instance = Convert.ToUInt32(MainWindow.listRoomController.room.peripherals[indexPeripheral].listinput[0].numInstance);
                            line.mapOutput.instance = 0;
                            listTemp.Add(line);
                            MainWindow.listRoomController.listMapDataBasique.Add(line);
                        }
                    }
                }

                else if (MainWindow.listRoomController.room.VirtualKeycard.isActive)
                {
                    // Keycard rows have no peripheral to read an instance from, so both sides use
                    // instance 0.
                    RequeteSql(SupervisionStruct.ModuleSupervision.presenceVirtualKeycard.ToString(), out result);
                    if (result.HasRows)
                    {
                        while (result.Read())
                        {
                            line = new MAP_DATA_LINE();
                            CreateLine(result, out line);
                            line.mapInput.instance = 0;
                            line.mapOutput.instance = 0;
                            listTemp.Add(line);
                            MainWindow.listRoomController.listMapDataBasique.Add(line);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }


        }

        /// <summary>
        /// Générer la supervision pour le circuit Prise de courant
        /// </summary>
        private void BuildPowerCircuit()
        {
            try
            {
                SQLiteDataReader result;
                // The query runs again for each instance from 0 to 3, and every row maps input i
                // to output i. So n rows give 4 × n lines; with two rows the pairs are (0,0),
                // (0,0), (1,1), (1,1) and so on up to 3.
                for (uint i = 0; i < 4; i++)
                {
                    RequeteSql(SupervisionStruct.ModuleSupervision.powerCircuit.ToString(), out result);
                    if (result.HasRows)
                    {
                        while (result.Read())
                        {
                            line = new MAP_DATA_LINE();
                            CreateLine(result, out line);
                            line.mapInput.instance = i;
                            line.mapOutput.instance = i;
                            listTemp.Add(line);
                            MainWindow.listRoomController.listMapDataBasique.Add(line);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Générer la supervision pour le circuit Prise de courant
        /// </summary>
        private void BuildPowerCircuit8Modules()
        {
            try
            {
                SQLiteDataReader result;
                // instance is shared by both passes and advances only on rows after the first.
                // With two rows per query, j = 2 gives (0,2) then (2,0), and j = 3 gives (1,3)
                // then (3,1).
                uint instance = 0;
                for (uint j = 2; j < 4; j++)
                {
                    // Reset on each pass, so the first row of every query maps the counter to j,
                    // and every later row maps j back to the counter and then advances it.
                    bool first = true;
                    RequeteSql(SupervisionStruct.ModuleSupervision.powerCircuit.ToString(), out result);
                    if (result.HasRows)
                    {
                        while (result.Read())
                        {
                            line = new MAP_DATA_LINE();
                            CreateLine(result, out line);
                            if (first)
                            {
                                line.mapInput.instance = instance;
                                line.mapOutput.instance = j;
                            }
                            else
                            {
                                line.mapInput.instance = j;
                                line.mapOutput.instance = instance;
                                instance++;
                            }
                            listTemp.Add(line);
                            MainWindow.listRoomController.listMapDataBasique.Add(line);
                            first = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Générer la supervision pour le circuit Eclarage
        /// </summary>
        private void BuildLightingCircuit()
        {
            try
            {
                SQLiteDataReader result;
                // Instances 4 to 11, eight in all. Each pass reruns the query, and every row maps
                // i to i, as in BuildPowerCircuit.
                for (uint i = 4; i < 12; i++)
                {
                    RequeteSql(SupervisionStruct.ModuleSupervision.lightingCircuit.ToString(), out result);
                    if (result.HasRows)
                    {
                        while (result.Read())
                        {
                            line = new MAP_DATA_LINE();
                            CreateLine(result, out line);
                            line.mapInput.instance = i;
                            line.mapOutput.instance = i;
                            listTemp.Add(line);
                            MainWindow.listRoomController.listMapDataBasique.Add(line);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }
		
		        /// <summary>
		        /// Follows the pattern of BuildPowerCircuit8Modules over output instances 8 to 11,
		        /// with the shared counter starting at 2. With two rows per query the pairs are
		        /// (2,8), (8,2), (3,9), (9,3), (4,10), (10,4), (5,11) and (11,5).
		        /// </summary>
		        private void BuildLightingCircuit8Modules()
        {
            try
            {
                SQLiteDataReader result;
                uint instance = 2;
                for (uint i = 8; i < 12; i++)
                {
                    bool first = true;
                    RequeteSql(SupervisionStruct.ModuleSupervision.lightingCircuit.ToString(), out result);
                    if (result.HasRows)
                    {
                        while (result.Read())
                        {
                            line = new MAP_DATA_LINE();
                            CreateLine(result, out line);
                            if (first)
                            {
                                line.mapInput.instance = instance;
                                line.mapOutput.instance = i;
                            }
                            else
                            {
                                line.mapInput.instance = i;
                                line.mapOutput.instance = instance;
                                instance++;
                            }
                            listTemp.Add(line);
                            MainWindow.listRoomController.listMapDataBasique.Add(line);
                            first = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }


        /// <summary>
        /// Générer la supervision pour les volets
        /// </summary>
        private void BuildShutter(uint instanceOutput, uint instanceValueState)
        {
            try
            {
                SQLiteDataReader result;
                // The first row maps the output instance to the state instance, and every later
                // row maps the state back to the output. Example: BuildShutter(6, 1) with two rows
                // gives (6,1) then (1,6).
                bool first = true;
                RequeteSql(SupervisionStruct.ModuleSupervision.shutter.ToString(), out result);
                if (result.HasRows)
                {
                    while (result.Read())
                    {
                        line = new MAP_DATA_LINE();
                        CreateLine(result, out line);
                        if (first)
                        {
                            line.mapInput.instance = instanceOutput;
                            line.mapOutput.instance = instanceValueState;
                        }
                        else
                        {
                            line.mapInput.instance = instanceValueState;
                            line.mapOutput.instance = instanceOutput;
                        }
                        listTemp.Add(line);
                        MainWindow.listRoomController.listMapDataBasique.Add(line);
                        first = false;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

    	
		        /// <summary>
		        /// Public, and independent of listTemp, so it can run without
		        /// BulidingMapSupervision. Every row becomes a line with input instance 14 and
		        /// output instance 0. A line is added to listMapDataBasique only when the list's
		        /// Contains does not already report it, so a repeat call skips lines already there.
		        /// </summary>
		        public void BuildPms()
        {
            try
            {
                SQLiteDataReader result;
                RequeteSql(SupervisionStruct.ModuleSupervision.pms.ToString(), out result);
                if (result.HasRows)
                {
                    while (result.Read())
                    {
                        line = new MAP_DATA_LINE();
                        CreateLine(result, out line);
                        line.mapInput.instance = 14;
                        line.mapOutput.instance = 0;
                        if (!MainWindow.listRoomController.listMapDataBasique.Contains(line))
                        {
                            MainWindow.listRoomController.listMapDataBasique.Add(line);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        #endregion

        #region Supervision EnergyManagement

        /// <summary>
        /// Générer la supervision pour la gestion de l'énergie et le bilan énergétique
        /// </summary>
        /// <param name="supervisionData"></param>
        private void BuildEnergyManagement(ObservableCollection<SupervisionStruct> supervisionData)
        {
            try
            {
                // Consumption and reset are gated like the power circuits: a RoomController must
                // exist, the entry must be supervisableOk, and peripherals[0]'s reference picks
                // the RCIP_12 or 8-module builder. The label lookups must succeed, because their
                // result indexes supervisionData directly.
                int indexSupervision = -1;
                GetIndexSupervion(MainWindow.translatorManager.translatorManagerLabels.supervisionConsumption, supervisionData, out indexSupervision);
                GetIndexPeripheral(PeripheralType.RoomController, out indexPeripheral);
                if (indexPeripheral != -1 && supervisionData[indexSupervision].ResultSupervisable == SupervisionStruct.SupervisableMode.supervisableOk)
                {
                    if (MainWindow.listRoomController.room.peripherals[0].reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
                    {
                        BuildConsumption();
                    }
                    else
                    {
                        BuildConsumption8Modules();
                    }
                }

                indexSupervision = -1;
                GetIndexSupervion(MainWindow.translatorManager.translatorManagerLabels.supervisionGreenSensitive, supervisionData, out indexSupervision);
                // Taken from the room's supervisions by modeName greenSensitiveRc. A non-empty
                // trigger event name builds the press lines under module greenSensitiveRc with
                // output instance 1; value names the command peripheral by its info text.
                AProject.ModuleValueSupervision supervisionGreenSensitiveOn = MainWindow.listRoomController.room.supervisions.Find(mod => mod.modeName == SupervisionStruct.ModuleSupervision.greenSensitiveRc);
                if (supervisionGreenSensitiveOn.eventTriggerRelease.triggerEventName != null && supervisionGreenSensitiveOn.eventTriggerRelease.triggerEventName != "")
                {
                    BuildGreenSensitiveOrRoomServiceOrAlarmSos(1, SupervisionStruct.ModuleSupervision.greenSensitiveRc, supervisionGreenSensitiveOn.value, supervisionGreenSensitiveOn.eventTriggerRelease.triggerEventName, supervisionGreenSensitiveOn.eventTriggerRelease.triggerSelectedPosition);
                }
                // Found again with the same modeName. A non-empty release event name builds the
                // release lines under module greenSensitiveReset, also with output instance 1.
                AProject.ModuleValueSupervision supervisionGreenSensitiveOff = MainWindow.listRoomController.room.supervisions.Find(mod => mod.modeName == SupervisionStruct.ModuleSupervision.greenSensitiveRc);
                if (supervisionGreenSensitiveOff.eventTriggerRelease.releaseEventName != null && supervisionGreenSensitiveOff.eventTriggerRelease.releaseEventName != "")
                {
                    BuildGreenSensitiveOrRoomServiceOrAlarmSos(1, SupervisionStruct.ModuleSupervision.greenSensitiveReset, supervisionGreenSensitiveOn.value, supervisionGreenSensitiveOff.eventTriggerRelease.releaseEventName, supervisionGreenSensitiveOff.eventTriggerRelease.releaseSelectedPosition);
                }

                indexSupervision = -1;
                GetIndexSupervion(MainWindow.translatorManager.translatorManagerLabels.supervisionRazConso, supervisionData, out indexSupervision);
                GetIndexPeripheral(PeripheralType.RoomController, out indexPeripheral);
                // The consumption reset uses the same gate as the consumption lines above: four
                // reset lines per row on RCIP_12, two otherwise.
                if (indexPeripheral != -1 && supervisionData[indexSupervision].ResultSupervisable == SupervisionStruct.SupervisableMode.supervisableOk)
                {
                    if (MainWindow.listRoomController.room.peripherals[0].reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
                    {
                        BuildRazConsommation();
                    }
                    else
                    {
                        BuildRazConsommation8Modules();
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Générer la supervision pour afficher les valeurs de consommations dans la bargraph
        /// </summary>
        private void BuildConsumption()
        {
            try
            {
                SQLiteDataReader result;
                // instanceOutput starts at 4 and is shared by all passes. The first row of pass i
                // maps i to i, and each later row maps i to the next instanceOutput. With two rows
                // per query: (0,0), (0,4), (1,1), (1,5), (2,2), (2,6), (3,3), (3,7).
                uint instanceOutput = 4;
                for (uint i = 0; i < 4; i++)
                {
                    bool first = true;
                    RequeteSql(SupervisionStruct.ModuleSupervision.consumption.ToString(), out result);
                    if (result.HasRows)
                    {
                        while (result.Read())
                        {
                            line = new MAP_DATA_LINE();
                            CreateLine(result, out line);
                            if (first)
                            {
                                line.mapInput.instance = i;
                                line.mapOutput.instance = i;
                            }
                            else
                            {
                                line.mapInput.instance = i;
                                line.mapOutput.instance = instanceOutput;
                                instanceOutput++;
                            }
                            listTemp.Add(line);
                            MainWindow.listRoomController.listMapDataBasique.Add(line);
                            first = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Générer la supervision pour afficher les valeurs de consommations dans la bargraph sur RC8
        /// </summary>
        private void BuildConsumption8Modules()
        {
            try
            {
                SQLiteDataReader result;
                uint instanceOutput = 1;
                for (uint i = 1; i < 4; i++)
                {
                    // Only passes 1 and 3 build lines. Pass 1 reads input instance 0 and pass 3
                    // input instance 1; the first row goes to output i, and later rows go to
                    // output 5 or 7. With two rows: (0,1), (0,5), (1,3), (1,7).
                    if (i != 2)
                    {
                        bool first = true;
                        RequeteSql(SupervisionStruct.ModuleSupervision.consumption.ToString(), out result);
                        if (result.HasRows)
                        {
                            while (result.Read())
                            {
                                line = new MAP_DATA_LINE();
                                CreateLine(result, out line);
                                if (first)
                                {
                                    if (i == 1) { line.mapInput.instance = 0; }
                                    if (i == 3) { line.mapInput.instance = 1; }
                                    line.mapOutput.instance = i;
                                }
                                else
                                {
                                    if (i == 1) { line.mapInput.instance = 0; line.mapOutput.instance = 5; }
                                    if (i == 3) { line.mapInput.instance = 1; line.mapOutput.instance = 7; }
                                }
                                listTemp.Add(line);
                                MainWindow.listRoomController.listMapDataBasique.Add(line);
                                first = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Générer la supervision des touches pour la sensibilité verte, le service en chambre ou l'alarme SOS
        /// </summary>
        private void BuildGreenSensitiveOrRoomServiceOrAlarmSos(uint instance, SupervisionStruct.ModuleSupervision nameModule, string nameCommand, string nameEvent, string selectedPosition)
        {
            try
            {
                SQLiteDataReader result;
                List<INPUT_OBJECT_PROPERTY_REFERENCE> listInput = new List<INPUT_OBJECT_PROPERTY_REFERENCE>();
                // nameCommand is matched against each peripheral's info, and the first match is
                // used. The peripheral, module name, event name and selected position go to
                // fileMap, which fills listInput with the key inputs to map.
                AProject.Peripheral peripheral = MainWindow.listRoomController.room.peripherals.Find(p => p.info == nameCommand);
                fileMap.GetListInputGreenSensitiveOrRoomServiceOrAlamSos(peripheral, nameModule.ToString(), nameEvent, selectedPosition, out listInput);
                foreach (INPUT_OBJECT_PROPERTY_REFERENCE input in listInput)
                {
                    line = new MAP_DATA_LINE();
                    line.mapInput = new INPUT_OBJECT_PROPERTY_REFERENCE();
                    line.mapOutput = new OUTPUT_OBJECT_PROPERTY_REFERENCE();
                    // The input reference comes whole from fileMap, so CreateLine is not used
                    // here; only the output side is read from the database.
                    line.mapInput = input;

                    // The query runs again for each input, and only its first row is read. A
                    // module with no rows makes the column reads throw, which ends the method in
                    // its catch and leaves the lines already added in place.
                    RequeteSql(nameModule.ToString(), out result);
                    result.Read();

                    line.mapOutput.objectIdentifier.objectName = result["oOutputName"].ToString();
                    uint.TryParse(result["oOutputNum"].ToString(), out line.mapOutput.objectIdentifier.objectValue);
                    line.mapOutput.propertyIdentifier.objectName = result["pOutputName"].ToString();
                    uint.TryParse(result["pOutputNum"].ToString(), out line.mapOutput.propertyIdentifier.objectValue);

                    MyExternalDeviceObject defaultExternalDevice = new MyExternalDeviceObject();
                    defaultExternalDevice.externalDeviceObjectName = "NO_EXTERNAL_DEVICE";
                    defaultExternalDevice.externalDeviceObjectID = 0;

                    uint IdentifierExternalDevice = 0;
                    deviceObject.ExternalDeviceGenerator(out IdentifierExternalDevice, defaultExternalDevice.externalDeviceObjectName, defaultExternalDevice.externalDeviceObjectID);
                    line.mapOutput.deviceIndentifier = IdentifierExternalDevice;

                    uint trocGenerator;
                    // Same troc steps as in CreateLine: troc_Value, the constant 8 and
                    // theTrocValue go to TrocGeneratorBdd in that order, and Convert.ToUInt32
                    // throws on an empty column.
                    uint trocValue = Convert.ToUInt32(result["troc_Value"].ToString());
                    uint nbParameter = 8;
                    uint defaultValue = Convert.ToUInt32(result["theTrocValue"].ToString());
                    deviceObject.TrocGeneratorBdd(out trocGenerator, trocValue, nbParameter, defaultValue);
                    line.mapOutput.trocValue = trocGenerator;

                    // All inputs share the output instance given by the caller: 1 for green
                    // sensitive, 12 for room service and 13 for the SOS alarm.
                    line.mapOutput.instance = instance;

                    // Added only to listMapDataBasique, not to listTemp.
                    MainWindow.listRoomController.listMapDataBasique.Add(line);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Générer la supervison pour remettre à 0 les valeurs de consommations
        /// </summary>
        private void BuildRazConsommation()
        {
            try
            {
                SQLiteDataReader result;

                // Every row maps input instance 0 to output instance i, for i from 0 to 3. With
                // two rows: (0,0), (0,0), (0,1), (0,1) and so on.
                for (uint i = 0; i < 4; i++)
                {
                    RequeteSql(SupervisionStruct.ModuleSupervision.razConsumption.ToString(), out result);
                    if (result.HasRows)
                    {
                        while (result.Read())
                        {
                            line = new MAP_DATA_LINE();
                            CreateLine(result, out line);
                            line.mapInput.instance = 0;
                            line.mapOutput.instance = i;
                            listTemp.Add(line);
                            MainWindow.listRoomController.listMapDataBasique.Add(line);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Générer la supervison pour remettre à 0 les valeurs de consommations sur RC8
        /// </summary>
        private void BuildRazConsommation8Modules()
        {
            try
            {
                SQLiteDataReader result;

                // Like BuildRazConsommation, but only for output instances 0 and 1.
                for (uint i = 0; i < 2; i++)
                {
                    RequeteSql(SupervisionStruct.ModuleSupervision.razConsumption.ToString(), out result);
                    if (result.HasRows)
                    {
                        while (result.Read())
                        {
                            line = new MAP_DATA_LINE();
                            CreateLine(result, out line);
                            line.mapInput.instance = 0;
                            line.mapOutput.instance = i;
                            listTemp.Add(line);
                            MainWindow.listRoomController.listMapDataBasique.Add(line);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        #region Supervision Thermoregulation

        /// <summary>
        /// Générer la supervision pour tout les thermostats configurer dans le projet
        /// </summary>
        /// <param name="supervisionData"></param>
        private void BuildThermoregulation(ObservableCollection<SupervisionStruct> supervisionData)
        {
            try
            {
                // Every peripheral whose type is a thermostat master gets all six thermostat
                // builders, addressed by its position in peripherals. Each builder catches its own
                // errors, so one that fails does not stop the others or the next thermostat.
                for (int i = 0; i < MainWindow.listRoomController.room.peripherals.Count; i++)
                {
                    if (MainWindow.listRoomController.room.peripherals[i].type.IsThermostatMaster())
                    {
                        // This call order sets the order of each thermostat's lines in
                        // listMapDataBasique.
                        BuildThermostatHeatingMode(i);
                        BuildThermostatAmbientTemperature(i);
                        BuildThermostatTemperatureSetpoint(i);
                        BuildThermostatSummerWinter(i);
                        BuildThermostatFan(i);
                        BuildThermostatCelsiusFahrenheit(i);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Générer la supervision pour avoir la mesure de la température ambiante sur un thermostat
        /// </summary>
        /// <param name="indexPeripheral"></param>
        private void BuildThermostatAmbientTemperature(int indexPeripheral)
        {
            try
            {
                SQLiteDataReader result;
                bool first = true;
                int index = 0;
                // inst is the thermostat's first output instance; Convert.ToInt32 throws on
                // non-numeric text and ends the method. The intermediate instance is inst × 6.
                // Example: for inst = 1, the first row gives (1,6) and every later row gives
                // (6,9), since 8 + inst = 9.
                int inst = Convert.ToInt32(MainWindow.listRoomController.room.peripherals[indexPeripheral].listOutput[0].instance.numInstance);
                index = inst * 6;

                RequeteSql(SupervisionStruct.ModuleSupervision.ambientTemperature.ToString(), out result);
                if (result.HasRows)
                {
                    while (result.Read())
                    {
                        line = new MAP_DATA_LINE();
                        CreateLine(result, out line);
                        if (first)
                        {
                            // Parses the same numInstance again as uint. TryParse would give 0 on
                            // failure, but Convert.ToInt32 above has already thrown for such text.
                            uint.TryParse(MainWindow.listRoomController.room.peripherals[indexPeripheral].listOutput[0].instance.numInstance.ToString(), out line.mapInput.instance);
                            line.mapOutput.instance = (uint)index;
                            first = false;
                        }
                        else
                        {
                            line.mapInput.instance = (uint)index;
                            line.mapOutput.instance = (uint)(8 + inst);
                        }
                        listTemp.Add(line);
                        MainWindow.listRoomController.listMapDataBasique.Add(line);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Générer la supervision pour avoir la consigne de température sur un thermostat
        /// </summary>
        /// <param name="indexPeripheral"></param>
        private void BuildThermostatTemperatureSetpoint(int indexPeripheral)
        {
            try
            {
                SQLiteDataReader result;
                int j = 0;
                int index = 2;
                int inst = Convert.ToInt32(MainWindow.listRoomController.room.peripherals[indexPeripheral].listOutput[0].instance.numInstance);
                // index = 1 + inst × 6 replaces the initial 2. For inst = 1 the rows give (1,7),
                // (7,5), (5,7) and (7,1): thermostat to 7, 7 to inst × 5, back from inst × 5 to 7,
                // and 7 to the thermostat.
                index = 1 + inst * 6;
                RequeteSql(SupervisionStruct.ModuleSupervision.temperatureSetpoint.ToString(), out result);
                
                if (result.HasRows)
                {
                    while (result.Read())
                    {
                        line = new MAP_DATA_LINE();
                        CreateLine(result, out line);
                        // Only the first four rows get instances here. Any further row keeps the
                        // instances CreateLine left, which CreateLine does not set.
                        if (j == 0)
                        {
                            uint.TryParse(MainWindow.listRoomController.room.peripherals[indexPeripheral].listOutput[0].instance.numInstance.ToString(), out line.mapInput.instance);
                            line.mapOutput.instance = (uint)index;
                        }
                        else if (j == 1)
                        {
                            line.mapInput.instance = (uint)index;
                            line.mapOutput.instance = (uint)(inst * 5);
                        }
                        else if (j == 2)
                        {
                            line.mapInput.instance = (uint)(inst * 5);
                            line.mapOutput.instance = (uint)index;
                        }
                        else if (j == 3)
                        {
                            line.mapInput.instance = (uint)index;
                            uint.TryParse(MainWindow.listRoomController.room.peripherals[indexPeripheral].listOutput[0].instance.numInstance.ToString(), out line.mapOutput.instance);
                        }
                        listTemp.Add(line);
                        j++;
                        MainWindow.listRoomController.listMapDataBasique.Add(line);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Générer la supervision pour avoir le mode Eté / Hiver sur un thermostat
        /// </summary>
        /// <param name="indexPeripheral"></param>
        private void BuildThermostatSummerWinter(int indexPeripheral)
        {
            try
            {
                SQLiteDataReader result;
                int inst = Convert.ToInt32(MainWindow.listRoomController.room.peripherals[indexPeripheral].listOutput[0].instance.numInstance);
                bool first = true;
                RequeteSql(SupervisionStruct.ModuleSupervision.summerWinter.ToString(), out result);
                if (result.HasRows)
                {
                    while (result.Read())
                    {
                        line = new MAP_DATA_LINE();
                        CreateLine(result, out line);
                        if (first)
                        {
                            uint.TryParse(MainWindow.listRoomController.room.peripherals[indexPeripheral].listOutput[0].instance.numInstance.ToString(), out line.mapInput.instance);
                            // 3 + 4 × inst: inst = 0 gives 3 and inst = 1 gives 7. The first row
                            // maps the thermostat to that instance, and later rows map it back.
                            line.mapOutput.instance = (uint)(3 + 4 * inst);
                        }
                        else
                        {
                            line.mapInput.instance = (uint)(3 + 4 * inst);
                            uint.TryParse(MainWindow.listRoomController.room.peripherals[indexPeripheral].listOutput[0].instance.numInstance.ToString(), out line.mapOutput.instance);
                        }
                        listTemp.Add(line);
                        MainWindow.listRoomController.listMapDataBasique.Add(line);
                        first = false;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }



        /// <summary>
        /// Générer la supervision pour avoir le mode de chauffage sur un thermostat 
        /// </summary>
        /// <param name="indexPeripheral"></param>
        private void BuildThermostatHeatingMode(int indexPeripheral)
        {
            try
            {
                SQLiteDataReader result;
                bool first = true;
                int inst = Convert.ToInt32(MainWindow.listRoomController.room.peripherals[indexPeripheral].listOutput[0].instance.numInstance);
                RequeteSql(SupervisionStruct.ModuleSupervision.heatingMode.ToString(), out result);
                if (result.HasRows)
                {
                    while (result.Read())
                    {
                        line = new MAP_DATA_LINE();
                        CreateLine(result, out line);
                        if (first)
                        {
                            uint.TryParse(MainWindow.listRoomController.room.peripherals[indexPeripheral].listOutput[0].instance.numInstance.ToString(), out line.mapInput.instance);
                            // 2 + 4 × inst: inst = 1 gives 6, so the first row is (1,6) and later
                            // rows are (6,1).
                            line.mapOutput.instance = (uint)(2 + 4 * inst);
                        }
                        else
                        {
                            line.mapInput.instance = (uint)(2 + 4 * inst);
                            uint.TryParse(MainWindow.listRoomController.room.peripherals[indexPeripheral].listOutput[0].instance.numInstance.ToString(), out line.mapOutput.instance);
                        }
                        listTemp.Add(line);
                        MainWindow.listRoomController.listMapDataBasique.Add(line);
                        first = false;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Générer la supervision pour le mode d'unité de temperature sur un thermostat
        /// </summary>
        /// <param name="indexPeripheral"></param>
        private void BuildThermostatCelsiusFahrenheit(int indexPeripheral)
        {
            try
            {
                SQLiteDataReader result;
                bool first = true;
                int inst = Convert.ToInt32(MainWindow.listRoomController.room.peripherals[indexPeripheral].listOutput[0].instance.numInstance);
                RequeteSql(SupervisionStruct.ModuleSupervision.celsiusFahrenheitUnit.ToString(), out result);
                if (result.HasRows)
                {
                    while (result.Read())
                    {
                        line = new MAP_DATA_LINE();
                        CreateLine(result, out line);
                        // Only the first row gets instances here, mapping 12 + inst to the
                        // thermostat, for example (13,1) when inst = 1. Later rows are still
                        // added, with the instances CreateLine left.
                        if (first)
                        {
                            line.mapInput.instance = (uint)(12 + inst);
                            uint.TryParse(MainWindow.listRoomController.room.peripherals[indexPeripheral].listOutput[0].instance.numInstance.ToString(), out line.mapOutput.instance);
                        }
                        listTemp.Add(line);
                        MainWindow.listRoomController.listMapDataBasique.Add(line);
                        first = false;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Générer la supervision pour le mode de vitesse du ventilateur sur un thermostat
        /// </summary>
        /// <param name="indexPeripheral"></param>
        private void BuildThermostatFan(int indexPeripheral)
        {
            try
            {
                SQLiteDataReader result;
                int inst = Convert.ToInt32(MainWindow.listRoomController.room.peripherals[indexPeripheral].listOutput[0].instance.numInstance);
                bool first = true;
                RequeteSql(SupervisionStruct.ModuleSupervision.thermostatFan.ToString(), out result);
                if (result.HasRows)
                {
                    while (result.Read())
                    {
                        line = new MAP_DATA_LINE();
                        CreateLine(result, out line);
                        if (first)
                        {
                            uint.TryParse(MainWindow.listRoomController.room.peripherals[indexPeripheral].listOutput[0].instance.numInstance.ToString(), out line.mapInput.instance);
                            // 5 + 4 × inst: inst = 1 gives 9, so the first row is (1,9) and later
                            // rows are (9,1).
                            line.mapOutput.instance = (uint)(5 + 4 * inst);
                        }
                        else
                        {
                            line.mapInput.instance = (uint)(5 + 4 * inst);
                            uint.TryParse(MainWindow.listRoomController.room.peripherals[indexPeripheral].listOutput[0].instance.numInstance.ToString(), out line.mapOutput.instance);
                        }
                        listTemp.Add(line);
                        MainWindow.listRoomController.listMapDataBasique.Add(line);
                        first = false;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }
        
        #endregion

        #region Supervision Service

        /// <summary>
        /// [MMI] générer la supervision pour tout les DND/MR de commande et d'indication configurer dans le projet
        /// [SCS] générer la supervision pour tout les RC
        /// </summary>
        /// <param name="supervisionData"></param>
        private void BuildService(ObservableCollection<SupervisionStruct> supervisionData)
        {
            try
            {
                int indexSupervision = -1;
                int instance = -1;
                GetIndexSupervion(MainWindow.translatorManager.translatorManagerLabels.supervisionMRDND, supervisionData, out indexSupervision);
                // The MR/DND entry decides where the state comes from. Its ResultPeriphName is
                // looked up both as a peripheral's info and as an output name on peripherals[0].
                if (supervisionData[indexSupervision].ResultSupervisable == SupervisionStruct.SupervisableMode.supervisableOk)
                {
                    string nameOutput = supervisionData[indexSupervision].ResultPeriphName;

                    GetIndexPeripheralByName(nameOutput, out indexPeripheral);
                    // A found index that also differs from the integer values of badPeriph,
                    // multiDetecNoused and communicationDisable takes the Scs path below. Any
                    // other index takes the Rc path in the else branch.
                    if (indexPeripheral != -1 && indexPeripheral != (int)SupervisionStruct.ReturnStatutSupervision.badPeriph && indexPeripheral != (int)SupervisionStruct.ReturnStatutSupervision.multiDetecNoused && indexPeripheral != (int)SupervisionStruct.ReturnStatutSupervision.communicationDisable)
                    {
                        // A peripheral with outputs takes the instance from an output, and one
                        // without outputs takes it from its first input.
                        if (MainWindow.listRoomController.room.peripherals[indexPeripheral].listOutput.Count > 0)
                        {
                            int outputIndex = MainWindow.listRoomController.room.peripherals[0].listOutput.FindIndex(o => o.name == nameOutput);

                            // Indicator types use their own first output. Any other type uses the
                            // output on peripherals[0] whose name equals nameOutput.
                            if (MainWindow.listRoomController.room.peripherals[indexPeripheral].type == PeripheralType.IndicatorMrDnd || MainWindow.listRoomController.room.peripherals[indexPeripheral].type == PeripheralType.IndicatorMrDndRfid)
                            {
                                // numInstance is text, and int.TryParse writes 0 when it is not a
                                // number.
                                int.TryParse(MainWindow.listRoomController.room.peripherals[indexPeripheral].listOutput[0].instance.numInstance, out instance);
                            }
                            else
                            {
                                int.TryParse(MainWindow.listRoomController.room.peripherals[0].listOutput[outputIndex].instance.numInstance, out instance);
                            }
                        }
                        else
                        {
                            int.TryParse(MainWindow.listRoomController.room.peripherals[indexPeripheral].listinput[0].numInstance, out instance);
                        }
                        if (instance != -1)
                        {
                            // The state lines are built first, then one set of return-status lines
                            // for each other place that shows the state.
                            BuildMrDnd(instance, SupervisionStruct.ModuleSupervision.mrDndScs.ToString());
                            foreach (var peripheral in MainWindow.listRoomController.room.peripherals)
                            {
                                // Peripherals with one of these three references receive the
                                // status through their first input instance.
                                if (peripheral.reference == "067593" || peripheral.reference == "H4693" || peripheral.reference == "LN4653")
                                {
                                    BuildReturnStatusMrDnd(instance, peripheral.listinput[0].numInstance, SupervisionStruct.ReturnStatutSupervision.cmdDndMrScs.ToString());
                                }
                                if (peripheral.type == PeripheralType.IndicatorMrDnd || peripheral.type == PeripheralType.IndicatorMrDndRfid)
                                {
                                    // Skips the indicator that the state was taken from, so it is
                                    // not mapped onto itself.
                                    if (peripheral.info != MainWindow.listRoomController.room.peripherals[indexPeripheral].info)
                                    {
                                        BuildReturnStatusMrDnd(instance, peripheral.listOutput[0].instance.numInstance, SupervisionStruct.ReturnStatutSupervision.cmdDndMrScs.ToString());
                                    }
                                }
                                if (peripheral.type == PeripheralType.RoomController)
                                {
                                    foreach (var output in peripheral.listOutput)
                                    {
                                        // Every room-controller output in Service mode gets a
                                        // status line. The mode is compared with the literal text
                                        // Service.
                                        if (output.choiceOfModeOfUse == "Service") 
                                        {
                                            BuildReturnStatusMrDnd(instance, output.instance.numInstance, SupervisionStruct.ReturnStatutSupervision.rcDndMrScs.ToString());
                                        }
                                    }
                                }

                            }
                        }
                    }
                    else
                    {
                        // Rc path: the state comes from the room-controller output named by the
                        // entry. FindIndex must find it, because -1 would index listOutput and
                        // throw into the catch below.
                        int outputIndex = MainWindow.listRoomController.room.peripherals[0].listOutput.FindIndex(o => o.name == nameOutput);
                        int.TryParse(MainWindow.listRoomController.room.peripherals[0].listOutput[outputIndex].instance.numInstance, out instance);
                        if (instance != -1)
                        {
                            // Same pairing as on the Scs path, but with the Rc module names, so
                            // the rows come from the Rc mappings.
                            BuildMrDnd(instance, SupervisionStruct.ModuleSupervision.mrDndRc.ToString());
                            foreach (var peripheral in MainWindow.listRoomController.room.peripherals)
                            {
                                if (peripheral.reference == "067593" || peripheral.reference == "H4693" || peripheral.reference == "LN4653")
                                {
                                    BuildReturnStatusMrDnd(instance, peripheral.listinput[0].numInstance, SupervisionStruct.ReturnStatutSupervision.cmdDndMrRc.ToString());
                                }
                                if (peripheral.type == PeripheralType.IndicatorMrDnd || peripheral.type == PeripheralType.IndicatorMrDndRfid)
                                {
                                    BuildReturnStatusMrDnd(instance, peripheral.listOutput[0].instance.numInstance, SupervisionStruct.ReturnStatutSupervision.cmdDndMrRc.ToString());
                                }
                                if (peripheral.type == PeripheralType.RoomController)
                                {
                                    foreach (var output in peripheral.listOutput)
                                    {
                                        // A Service output is skipped when its instance text
                                        // equals the source instance, so the source output is not
                                        // mapped onto itself. The comparison is on text, so 03 and
                                        // 3 count as different.
                                        if (output.choiceOfModeOfUse == "Service" && output.instance.numInstance != instance.ToString())
                                        {
                                            BuildReturnStatusMrDnd(instance, output.instance.numInstance, SupervisionStruct.ReturnStatutSupervision.rcDndMrRc.ToString());
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                indexSupervision = -1;
                GetIndexSupervion(MainWindow.translatorManager.translatorManagerLabels.supervisionRoomService, supervisionData, out indexSupervision);
                // Room service uses output instance 12. Lines are built only when the trigger
                // event name is set.
                AProject.ModuleValueSupervision supervisionServiceOn = MainWindow.listRoomController.room.supervisions.Find(mod => mod.modeName == SupervisionStruct.ModuleSupervision.roomServiceScs);
                if (supervisionServiceOn.eventTriggerRelease.triggerEventName != null && supervisionServiceOn.eventTriggerRelease.triggerEventName != "")
                {
                    BuildGreenSensitiveOrRoomServiceOrAlarmSos(12, SupervisionStruct.ModuleSupervision.roomServiceScs, supervisionServiceOn.value, supervisionServiceOn.eventTriggerRelease.triggerEventName, supervisionServiceOn.eventTriggerRelease.triggerSelectedPosition);
                }
                // Found again with modeName roomServiceScs. A non-empty release event name builds
                // the release lines under module roomServiceRc, also with output instance 12.
                AProject.ModuleValueSupervision supervisionServiceOff = MainWindow.listRoomController.room.supervisions.Find(mod => mod.modeName == SupervisionStruct.ModuleSupervision.roomServiceScs);
                if (supervisionServiceOff.eventTriggerRelease.releaseEventName != null && supervisionServiceOff.eventTriggerRelease.releaseEventName != "")
                {
                    BuildGreenSensitiveOrRoomServiceOrAlarmSos(12, SupervisionStruct.ModuleSupervision.roomServiceRc, supervisionServiceOn.value, supervisionServiceOff.eventTriggerRelease.releaseEventName, supervisionServiceOff.eventTriggerRelease.releaseSelectedPosition);
                }

                indexSupervision = -1;
                GetIndexSupervion(MainWindow.translatorManager.translatorManagerLabels.supervisionSOSAlarm, supervisionData, out indexSupervision);
                // Found by a modeName containing alarmeSos, so the first supervision whose name
                // contains that text is used, whatever its suffix. Only the trigger event builds
                // lines, with output instance 13.
                AProject.ModuleValueSupervision supervisionAlarmSOsOn = MainWindow.listRoomController.room.supervisions.Find(mod => mod.modeName.ToString().Contains("alarmeSos"));
                if (supervisionAlarmSOsOn.eventTriggerRelease.triggerEventName != null && supervisionAlarmSOsOn.eventTriggerRelease.triggerEventName != "")
                {
                    BuildGreenSensitiveOrRoomServiceOrAlarmSos(13, SupervisionStruct.ModuleSupervision.alarmeSosScs, supervisionAlarmSOsOn.value, supervisionAlarmSOsOn.eventTriggerRelease.triggerEventName, supervisionAlarmSOsOn.eventTriggerRelease.triggerSelectedPosition);
                }
            }

            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Générer la supervision pour le status des DND/MR
        /// </summary>
        /// <param name="instanceInput"></param>
        /// <param name="instanceOutput"></param>
        /// <param name="module"></param>
        private void BuildReturnStatusMrDnd(int instanceInput, string instanceOutput, string module)
        {
            try
            {
                SQLiteDataReader result;
                RequeteSql(module, out result);
                if (result.HasRows)
                {
                    while (result.Read())
                    {
                        line = new MAP_DATA_LINE();
                        CreateLine(result, out line);
                        // Every row maps the state's instance to the target's instance.
                        // uint.TryParse gives 0 for a negative instanceInput or a non-numeric
                        // instanceOutput.
                        uint.TryParse(instanceInput.ToString(), out line.mapInput.instance);
                        uint.TryParse(instanceOutput, out line.mapOutput.instance);
                        listTemp.Add(line);
                        MainWindow.listRoomController.listMapDataBasique.Add(line);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Générer la supervision pour les DND/MR
        /// </summary>
        /// <param name="instance"></param>
        private void BuildMrDnd(int instance, string module)
        {
            try
            {
                SQLiteDataReader result;
                // Rows 0 to 3 are paired through intermediate instances 4 and 15: (instance,4),
                // (4,instance), (instance,15), (15,instance). Example: instance 2 gives (2,4),
                // (4,2), (2,15), (15,2). Rows after the fourth get no instances here.
                int index = 0;
                RequeteSql(module, out result);
                if (result.HasRows)
                {
                    while (result.Read())
                    {
                        line = new MAP_DATA_LINE();
                        CreateLine(result, out line);
                        if (index == 0)
                        {
                            uint.TryParse(instance.ToString(), out line.mapInput.instance);
                            line.mapOutput.instance = 4;
                        }
                        if (index == 1)
                        {
                            line.mapInput.instance = 4;
                            uint.TryParse(instance.ToString(), out line.mapOutput.instance);
                        }
                        if (index == 2)
                        {
                            uint.TryParse(instance.ToString(), out line.mapInput.instance);
                            line.mapOutput.instance = 15;
                        }
                        if (index == 3)
                        {
                            line.mapInput.instance = 15;
                            uint.TryParse(instance.ToString(), out line.mapOutput.instance);
                        }

                        listTemp.Add(line);
                        MainWindow.listRoomController.listMapDataBasique.Add(line);
                        index++;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Générer la supervision pour le service en chambre
        /// </summary>
        /// <param name="listInstance"></param>
        private void BuildRoomService(List<int> listInstance, SupervisionStruct.ModuleSupervision nameModule)
        {
            try
            {
                SQLiteDataReader result;
                foreach (int inst in listInstance)
                {
                    // index restarts at 0 for each instance, and the query runs again. Even rows
                    // map inst to 12 and odd rows map 12 back to inst. For the list [3] with two
                    // rows: (3,12), (12,3).
                    int index = 0;
                    RequeteSql(nameModule.ToString(), out result);
                    if (result.HasRows)
                    {
                        while (result.Read())
                        {
                            line = new MAP_DATA_LINE();
                            CreateLine(result, out line);
                            if (IntegerTools.IsEven(index))
                            {
                                uint.TryParse(inst.ToString(), out line.mapInput.instance);
                                line.mapOutput.instance = 12;
                            }
                            else
                            {
                                line.mapInput.instance = 12;
                                uint.TryParse(inst.ToString(), out line.mapOutput.instance);
                            }
                            listTemp.Add(line);
                            MainWindow.listRoomController.listMapDataBasique.Add(line);
                            index++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Works like BuildRoomService with intermediate instance 13. For each listed instance the
        /// query runs again, even rows give (inst,13) and odd rows give (13,inst).
        /// </summary>
        private void BuildAlamSOS(List<int> listInstance, SupervisionStruct.ModuleSupervision nameModule)
        {
            try
            {
                SQLiteDataReader result;
                foreach (int inst in listInstance)
                {
                    int index = 0;
                    RequeteSql(nameModule.ToString(), out result);
                    if (result.HasRows)
                    {
                        while (result.Read())
                        {
                            line = new MAP_DATA_LINE();
                            CreateLine(result, out line);
                            if (IntegerTools.IsEven(index))
                            {
                                uint.TryParse(inst.ToString(), out line.mapInput.instance);
                                line.mapOutput.instance = 13;
                            }
                            else
                            {
                                line.mapInput.instance = 13;
                                uint.TryParse(inst.ToString(), out line.mapOutput.instance);
                            }
                            listTemp.Add(line);
                            MainWindow.listRoomController.listMapDataBasique.Add(line);
                            index++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        #region Supervision Scenario

        /// <summary>
        /// Générer la supervision des scenarios configurer dans le projet
        /// </summary>
        /// <param name="supervisionData"></param>
        private void BuildScenario(ObservableCollection<SupervisionStruct> supervisionData)
        {
            // instance is the scenario number used as the input instance. It starts at 1 and
            // advances for each of the five labels whether or not a scenario is found, so the
            // scenario chosen for N3 always gets input instance 3.
            uint instance = 1;
            try
            {
                List<int> listIndexSupervision = new List<int>();

                int indexSupervision = -1;
                // All five label lookups must succeed, because the indexes are used on
                // supervisionData directly below.
                GetIndexSupervion(MainWindow.translatorManager.translatorManagerLabels.supervisionScenarioN1, supervisionData, out indexSupervision);
                listIndexSupervision.Add(indexSupervision);

                indexSupervision = -1;
                GetIndexSupervion(MainWindow.translatorManager.translatorManagerLabels.supervisionScenarioN2, supervisionData, out indexSupervision);
                listIndexSupervision.Add(indexSupervision);

                indexSupervision = -1;
                GetIndexSupervion(MainWindow.translatorManager.translatorManagerLabels.supervisionScenarioN3, supervisionData, out indexSupervision);
                listIndexSupervision.Add(indexSupervision);

                indexSupervision = -1;
                GetIndexSupervion(MainWindow.translatorManager.translatorManagerLabels.supervisionScenarioN4, supervisionData, out indexSupervision);
                listIndexSupervision.Add(indexSupervision);

                indexSupervision = -1;
                GetIndexSupervion(MainWindow.translatorManager.translatorManagerLabels.supervisionScenarioN5, supervisionData, out indexSupervision);
                listIndexSupervision.Add(indexSupervision);

                // Processed in label order N1 to N5, so scenario lines appear in that order in
                // listMapDataBasique.
                foreach (int index in listIndexSupervision)
                {
                    // Looks up the room scenario whose name equals the name chosen in that
                    // supervision entry. The result is skipped below when its name is null.
                    AProject.Scenario scenario = MainWindow.listRoomController.room.scenarios.Find(l => l.name == supervisionData[index].ResultPeriphName);
                    if (scenario.name != null)
                    {
                        // A new output list for each scenario. A scenario with both basic outputs
                        // and scenes gets the outputs of both, basic ones first.
                        listOutputTemp = new List<OUTPUT_OBJECT_PROPERTY_REFERENCE>();
                        if (scenario.scenarioOutputs.Count != 0)
                        {
                            GetListOutputIfBasic(scenario);
                        }
                        if (scenario.scenarioScenes.Count != 0)
                        {
                            GetListOutputIfAvanced(scenario);
                        }
                        SQLiteDataReader result;
                        // One line per prepared output. Its output side comes from the prepared
                        // output, and only the input side and the device identifier are filled
                        // here.
                        foreach (OUTPUT_OBJECT_PROPERTY_REFERENCE output in listOutputTemp)
                        {
                            line = new MAP_DATA_LINE();
                            line.mapInput = new INPUT_OBJECT_PROPERTY_REFERENCE();
                            line.mapOutput = new OUTPUT_OBJECT_PROPERTY_REFERENCE();

                            line.mapOutput = output;

                            // The scenario query runs again for each output. Every row overwrites
                            // the input fields, so the last row read sets the input, always with
                            // the scenario number as its instance.
                            RequeteSql("scenario", out result);
                            while (result.Read())
                            {
                                line.mapInput.objectIdentifier.objectName = result["oInputName"].ToString();
                                uint.TryParse(result["oInputNum"].ToString(), out line.mapInput.objectIdentifier.objectValue);
                                line.mapInput.propertyIdentifier.objectName = result["pInputName"].ToString();
                                uint.TryParse(result["pInputNum"].ToString(), out line.mapInput.propertyIdentifier.objectValue);
                                line.mapInput.instance = instance;
                            }
                            // Copies the object, property and instance of the prepared output onto
                            // the line's output side.
                            line.mapOutput.objectIdentifier = output.objectIdentifier;
                            line.mapOutput.propertyIdentifier = output.propertyIdentifier;
                            line.mapOutput.instance = output.instance;

                            MyExternalDeviceObject defaultExternalDevice = new MyExternalDeviceObject();
                            defaultExternalDevice.externalDeviceObjectName = "NO_EXTERNAL_DEVICE";
                            defaultExternalDevice.externalDeviceObjectID = 0;

                            uint IdentifierExternalDevice = 0;
                            deviceObject.ExternalDeviceGenerator(out IdentifierExternalDevice, defaultExternalDevice.externalDeviceObjectName, defaultExternalDevice.externalDeviceObjectID);
                            // Same default device identifier as in CreateLine.
                            line.mapOutput.deviceIndentifier = IdentifierExternalDevice;

                            // Added only to listMapDataBasique, not to listTemp.
                            MainWindow.listRoomController.listMapDataBasique.Add(line);
                        }
                    }
                    instance++;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Methode pour scenario type basique
        /// </summary>
        /// <param name="scenario"></param>
        private void GetListOutputIfBasic(AProject.Scenario scenario)
        {
            try
            {
                string ergo;
                int idRef = 0;


                // The scenario's ergonomics choice is turned into the ergonomie_Nom used by both
                // queries for every output.
                ergo = fileMap.GetErgonomie(scenario.ergonomics);

                foreach (var item in scenario.scenarioOutputs)
                {
                    var scenarioOutput = item;
                    // indexPeripheral points into the room's peripherals. The peripheral's
                    // reference and the ergonomics name select rows from ergonomie_has_propriete.
                    AProject.Peripheral peript = MainWindow.listRoomController.room.peripherals[scenarioOutput.output.indexPeripheral];
                    SQLiteDataReader result1;
                    // On peripheral 0, Dimmer outputs keep only properties whose name contains
                    // DALI, and other modes keep only the rest. Any other peripheral is limited to
                    // the first row.
                    if (scenarioOutput.output.choiceOfModeOfUse == "Dimmer" && scenarioOutput.output.indexPeripheral == 0)
                    {
                        result1 = MainWindow.bddProducts.Command(
                        "Select r.reference_Id, o.* " +
                            "From ergonomie_has_propriete as ehp " +
                            "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id " +
                            "LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                            "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id " +
                            "LEFT JOIN reference as r ON r.reference_Id = ehp.reference_Id " +
                            "WHERE reference_Ref='" + EscapeSql(peript.reference) + "' AND ergonomie_Nom='" + EscapeSql(ergo) + "' AND propriete_Nom LIKE '%DALI%'");
                    }
                    else if (scenarioOutput.output.indexPeripheral == 0 && scenarioOutput.output.choiceOfModeOfUse != "Dimmer")
                    {
                        result1 = MainWindow.bddProducts.Command(
                        "Select r.reference_Id, o.* " +
                            "From ergonomie_has_propriete as ehp " +
                            "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id " +
                            "LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                            "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id " +
                            "LEFT JOIN reference as r ON r.reference_Id = ehp.reference_Id " +
                            "WHERE reference_Ref='" + EscapeSql(peript.reference) + "' AND ergonomie_Nom='" + EscapeSql(ergo) + "' AND propriete_Nom NOT LIKE '%DALI%'");
                    }
                    else
                    {
                        result1 = MainWindow.bddProducts.Command(
                        "Select r.reference_Id, o.* " +
                        "From ergonomie_has_propriete as ehp " +
                        "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id " +
                        "LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                        "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id " +
                        "LEFT JOIN reference as r ON r.reference_Id = ehp.reference_Id " +
                        "WHERE reference_Ref='" + EscapeSql(peript.reference) + "' AND ergonomie_Nom='" + EscapeSql(ergo) + "' LIMIT 0,1");
                    }

                    // Every row read overwrites the object, the output instance and idRef, so when
                    // several rows come back the last one wins. The output instance is the
                    // scenario output's numInstance.
                    MyObject objet = new MyObject();
                    output = new OUTPUT_OBJECT_PROPERTY_REFERENCE();
                    if (result1.HasRows)
                    {
                        while (result1.Read())
                        {
                            idRef = Convert.ToInt32(result1["reference_Id"]);
                            objet.objectName = result1["objet_Nom"].ToString();
                            objet.objectValue = Convert.ToUInt32(result1["objet_TypeId"]);
                            output.objectIdentifier = objet;
                            output.instance = Convert.ToUInt32(scenarioOutput.output.instance.numInstance);
                        }
                    }
                    uint trocGenerator;
                    SQLiteDataReader result2;

                    // The second query lists every property of the reference found above for the
                    // same ergonomics, with its troc and default value, using the same DALI split
                    // as the first query.
                    if (scenarioOutput.output.choiceOfModeOfUse == "Dimmer" && scenarioOutput.output.indexPeripheral == 0)
                    {
                        result2 = MainWindow.bddProducts.Command(
                        "Select p.*, t.*, o.*, ehp.ergonomie_has_propriete_DefaultValue " +
                            "From ergonomie_has_propriete as ehp " +
                            "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id " +
                            "LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                            "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id " +
                            "LEFT JOIN troc as t ON t.troc_Id = ehp.troc_Id " +
                            "WHERE ehp.reference_Id=" + idRef.ToString() + " AND ergonomie_Nom='" + EscapeSql(ergo) + "' AND propriete_Nom LIKE '%DALI%'");
                    }
                    else if (scenarioOutput.output.indexPeripheral == 0 && scenarioOutput.output.choiceOfModeOfUse != "Dimmer")
                    {
                        result2 = MainWindow.bddProducts.Command(
                        "Select p.*, t.*, o.*, ehp.ergonomie_has_propriete_DefaultValue " +
                            "From ergonomie_has_propriete as ehp " +
                            "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id " +
                            "LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                            "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id " +
                            "LEFT JOIN troc as t ON t.troc_Id = ehp.troc_Id " +
                            "WHERE ehp.reference_Id=" + idRef.ToString() + " AND ergonomie_Nom='" + EscapeSql(ergo) + "' AND propriete_Nom NOT LIKE '%DALI%'");
                    }
                    else
                    {
                        result2 = MainWindow.bddProducts.Command(
                        "Select p.*, t.*, o.*, ehp.ergonomie_has_propriete_DefaultValue " +
                            "From ergonomie_has_propriete as ehp " +
                            "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id " +
                            "LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                            "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id " +
                            "LEFT JOIN troc as t ON t.troc_Id = ehp.troc_Id " +
                            "WHERE ehp.reference_Id=" + idRef.ToString() + " AND ergonomie_Nom='" + EscapeSql(ergo) + "'");
                    }
                    if (result2.HasRows)
                    {

                        while (result2.Read())
                        {
                            line = new MAP_DATA_LINE();
                            // troc_Value goes in as nbParameter. defaultValue is the constant 8,
                            // and defaultValueDali stays 0 unless the property is one of the seven
                            // listed below.
                            uint nbParameter = Convert.ToUInt32(result2["troc_Value"]);
                            uint defaultValue = 8;
                            uint defaultValueDali = 0;

                            //recupere les propriete gradateur ou variateur pour récuperer les valeurs de timeout et de niveau  
                            if (result2["propriete_Nom"].ToString().Equals("PROP_SCS_OUTPUT_DIMMER_DIM_CDE")
                              || result2["propriete_Nom"].ToString().Equals("PROP_DALI_OUTPUT_DIMMER_DIM_CDE")
                              || result2["propriete_Nom"].ToString().Equals("PROP_OUTPUT_SHUTTER_SLAT_CTRL_CDE")
                              || result2["propriete_Nom"].ToString().Equals("PROP_SCS_DNDMUR_CDE_STATE_CDE")
                              || result2["propriete_Nom"].ToString().Equals("PROP_SCS_DNDMUR_IND_STATE_CDE")
                              || result2["propriete_Nom"].ToString().Equals("PROP_OUTPUT_SHUTTER_DIM_CDE")
                              || result2["propriete_Nom"].ToString().Equals("PROP_SCS_THERMOSTAT_INT_MODE_CDE"))
                            {
                                // For the listed properties, the ergonomics default value from the
                                // database is passed instead of 0.
                                defaultValueDali = Convert.ToUInt32(result2["ergonomie_has_propriete_DefaultValue"].ToString());
                            }

                            // Passes troc_Value, the constant 8 and the property default, in that
                            // order. The result becomes this output's troc value.
                            deviceObject.TrocGeneratorBdd(out trocGenerator, nbParameter, defaultValue, defaultValueDali);

                            output.trocValue = trocGenerator;

                            MyObject propriete = new MyObject();
                            propriete.objectName = result2["propriete_Nom"].ToString();
                            propriete.objectValue = Convert.ToUInt32(result2["propriete_Num"]);
                            output.propertyIdentifier = propriete;

                            // Sets the device identifier on the shared output field before that
                            // output is added.
                            GetExternalDeviceIdentifier();
                            // One output is added per property row. Each has the object from the
                            // first query and the property and troc value of its own row.
                            listOutputTemp.Add(output);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Methode pour scenario type avançé
        /// </summary>
        /// <param name="scenario"></param>
        private void GetListOutputIfAvanced(AProject.Scenario scenario)
        {
            try
            {
                int idRef = 0;

                // priority starts as ManualOperator and is replaced by the scene's own priority
                // when its name matches a Priority member.
                uint priority = (uint)Priority.ManualOperator;

                // trocValue is the scene's command value, later passed to TrocGeneratorBdd for
                // each property row. Listed properties replace it with their own default.
                uint trocValue = 0;

                foreach (AProject.ScenarioScene scene in scenario.scenarioScenes)
                {
                    string ergo = "";
                    // A state containing % is a dim level: ergo becomes DIM and the number becomes
                    // the troc, so 75% gives 75. Convert.ToUInt32 throws on any other text left
                    // after removing %.
                    if (scene.state.Contains("%"))
                    {
                        ergo = "DIM";
                        trocValue = Convert.ToUInt32(scene.state.Replace("%", ""));
                    }
                    else
                    {
                        // Otherwise ergo comes from fileMap. The timed and delayed states take
                        // their troc from TIME_FOR_PROPERTIE, and every other state uses 0.
                        ergo = fileMap.GetErgonomie(scene.state);
                        if (scene.state == MainWindow.translatorManager.translatorManagerVariables.timeOn.name || scene.state == MainWindow.translatorManager.translatorManagerVariables.goToTimeLevel.name
                            || scene.state == MainWindow.translatorManager.translatorManagerVariables.delayedOn.name || scene.state == MainWindow.translatorManager.translatorManagerVariables.delayedOff.name || scene.state == MainWindow.translatorManager.translatorManagerVariables.delayedLevel.name)
                        {
                            int index = 0;
                            // Walks the enum in declaration order and picks the member at the
                            // position written in setting.trocValue, so the setting 2 picks the
                            // third member's value. A setting that matches no position leaves
                            // trocValue unchanged.
                            foreach (int value in Enum.GetValues(typeof(TIME_FOR_PROPERTIE)))
                            {
                                if (index.ToString() == scene.setting.trocValue)
                                {
                                    trocValue = Convert.ToUInt32(value);
                                }
                                index++;
                            }
                        }
                        else trocValue = 0;
                    }
                    // Finds the first peripheral with the same info as the one at
                    // scene.indexPeripheral, so two peripherals sharing an info resolve to the
                    // first.
                    AProject.Peripheral peript = MainWindow.listRoomController.room.peripherals.Find(o => o.info == MainWindow.listRoomController.room.peripherals[scene.indexPeripheral].info);
                    string choice = "";
                    if (scene.state == MainWindow.translatorManager.translatorManagerVariables.timeOn.name || scene.state == MainWindow.translatorManager.translatorManagerVariables.goToTimeLevel.name
                        || scene.state == MainWindow.translatorManager.translatorManagerVariables.delayedOn.name || scene.state == MainWindow.translatorManager.translatorManagerVariables.delayedOff.name || scene.state == MainWindow.translatorManager.translatorManagerVariables.delayedLevel.name)
                    {
                        if (peript.listOutput[scene.indexOutputChoise].choiceOfModeOfUse == "Dimmer")
                        {
                            // For timed states on a Dimmer, the dim level is placed above the time
                            // value by multiplying it by 65536, that is 2^16. Example: level 50
                            // with a time value of 3 gives 50 × 65536 + 3 = 3276803.
                            trocValue = Convert.ToUInt32(scene.setting.trocValueDim.Replace("%", "")) * 65536 + trocValue;
                        }
                    }
                    // Max level on a Dimmer uses the dim level alone as troc, without a time part.
                    if (scene.state == MainWindow.translatorManager.translatorManagerVariables.maxLevel.name && peript.listOutput[scene.indexOutputChoise].choiceOfModeOfUse == "Dimmer")
                    {
                        trocValue = Convert.ToUInt32(scene.setting.trocValueDim.Replace("%", ""));
                    }
                    SQLiteDataReader result1;
                    // On peripheral 0, outputs for which isRCUDaliOutput is true take a DALI
                    // property. Other outputs of peripheral 0 match the property name against
                    // their mode, with Service searched as Shutter. Outputs of other peripherals
                    // match their mode directly. Every variant keeps only the first row.
                    if (SomeUtilities.isRCUDaliOutput(scene.indexOutputChoise) && scene.indexPeripheral == 0)
                    {
                        result1 = MainWindow.bddProducts.Command(
                        "Select r.reference_Id, o.* " +
                        "From ergonomie_has_propriete as ehp " +
                        "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id " +
                        "LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                        "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id " +
                        "LEFT JOIN reference as r ON r.reference_Id = ehp.reference_Id " +
                        "WHERE reference_Ref='" + EscapeSql(peript.reference) + "' AND ergonomie_Nom='" + EscapeSql(ergo) + "' AND propriete_Nom LIKE '%DALI%' LIMIT 0,1");
                    }
                    else if (scene.indexPeripheral == 0 && !SomeUtilities.isRCUDaliOutput(scene.indexOutputChoise))
                    {
                        if (peript.listOutput[scene.indexOutputChoise].choiceOfModeOfUse == "Service") choice = "Shutter";
                        else choice = peript.listOutput[scene.indexOutputChoise].choiceOfModeOfUse;
                        result1 = MainWindow.bddProducts.Command(
                        "Select r.reference_Id, o.* " +
                        "From ergonomie_has_propriete as ehp " +
                        "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id " +
                        "LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                        "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id " +
                        "LEFT JOIN reference as r ON r.reference_Id = ehp.reference_Id " +
                        "WHERE reference_Ref='" + EscapeSql(peript.reference) + "' AND ergonomie_Nom='" + EscapeSql(ergo) + "' AND propriete_Nom LIKE '%" + EscapeSql(choice) + "%' LIMIT 0,1");
                    }
                    else
                    {
                        choice = peript.listOutput[scene.indexOutputChoise].choiceOfModeOfUse;
                        result1 = MainWindow.bddProducts.Command(
                        "Select r.reference_Id, o.* " +
                        "From ergonomie_has_propriete as ehp " +
                        "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id " +
                        "LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                        "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id " +
                        "LEFT JOIN reference as r ON r.reference_Id = ehp.reference_Id " +
                        "WHERE reference_Ref='" + EscapeSql(peript.reference) + "' AND ergonomie_Nom='" + EscapeSql(ergo) + "' AND propriete_Nom LIKE '%" + EscapeSql(choice) + "%' LIMIT 0,1");
                    }

                    MyObject objet = new MyObject();
                    output = new OUTPUT_OBJECT_PROPERTY_REFERENCE();

                    // idObjet links the two queries: except on the DALI branch, the second query
                    // is restricted to properties of this object.
                    string idObjet = "";

                    if (result1.HasRows)
                    {
                        while (result1.Read())
                        {
                            // LIMIT 0,1 leaves at most one row, so this loop sets idRef, the
                            // object and the instance once.
                            idRef = Convert.ToInt32(result1["reference_Id"]);

                            idObjet = result1["objet_Id"].ToString();

                            objet.objectName = result1["objet_Nom"].ToString();
                            objet.objectValue = Convert.ToUInt32(result1["objet_TypeId"]);
                            output.objectIdentifier = objet;
                            // The scene's own numInstance becomes the output instance.
                            // Convert.ToUInt32 throws on non-numeric text.
                            output.instance = Convert.ToUInt32(scene.numInstance);
                        }
                    }

                    uint trocGenerator;
                    SQLiteDataReader result2;
                    if (SomeUtilities.isRCUDaliOutput(scene.indexOutputChoise) && scene.indexPeripheral == 0)
                    {
                        result2 = MainWindow.bddProducts.Command(
                        "Select p.*, t.*, o.*, ehp.ergonomie_has_propriete_DefaultValue " +
                        "From ergonomie_has_propriete as ehp " +
                        "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id " +
                        "LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                        "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id " +
                        "LEFT JOIN troc as t ON t.troc_Id = ehp.troc_Id " +
                        "WHERE ehp.reference_Id=" + idRef.ToString() + " AND ergonomie_Nom='" + EscapeSql(ergo) + "' AND propriete_Nom LIKE '%DALI%'");
                    }
                    else if (scene.indexPeripheral == 0 && !SomeUtilities.isRCUDaliOutput(scene.indexOutputChoise))
                    {
                        result2 = MainWindow.bddProducts.Command(
                        "Select p.*, t.*, o.*, ehp.ergonomie_has_propriete_DefaultValue " +
                        "From ergonomie_has_propriete as ehp " +
                        "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id " +
                        "LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                        "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id " +
                        "LEFT JOIN troc as t ON t.troc_Id = ehp.troc_Id " +
                        "WHERE ehp.reference_Id=" + idRef.ToString() + " AND ergonomie_Nom='" + EscapeSql(ergo) + "' AND propriete_Nom NOT LIKE '%DALI%' AND p.objet_Id='" + EscapeSql(idObjet) + "'");
                    }
                    else result2 = MainWindow.bddProducts.Command(
                     "Select p.*, t.*, o.*, ehp.ergonomie_has_propriete_DefaultValue " +
                     "From ergonomie_has_propriete as ehp " +
                     "LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id " +
                     "LEFT JOIN objet as o ON o.objet_Id = p.objet_Id " +
                     "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id " +
                     "LEFT JOIN troc as t ON t.troc_Id = ehp.troc_Id " +
                     "WHERE ehp.reference_Id=" + idRef.ToString() + " AND ergonomie_Nom='" + EscapeSql(ergo) + "' AND p.objet_Id='" + EscapeSql(idObjet) + "'");

                    // Every property of the chosen object for this ergonomics becomes one output.
                    if (result2.HasRows)
                    {

                        while (result2.Read())
                        {
                            line = new MAP_DATA_LINE();
                            // troc_Value goes in as nbParameter. trocValueProperty starts from the
                            // scene's troc again on every row.
                            uint nbParameter = Convert.ToUInt32(result2["troc_Value"]);
                            uint trocValueProperty = trocValue;
                            string choicePriority = "";

                            // The scene's priority setting is turned into a name and compared with
                            // each Priority member's name. With no match, priority keeps its
                            // earlier value.
                            fileMap.GetPriority(out choicePriority, scene.setting.priority);
                            foreach (int value in Enum.GetValues(typeof(Priority)))
                            {
                                if (Enum.GetName(typeof(Priority), value) == choicePriority)
                                {
                                    priority = Convert.ToUInt32(value);
                                }
                            }

                            //recupere les propriete gradateur ou variateur pour récuperer les valeurs de timeout et de niveau  
                            if (result2["propriete_Nom"].ToString().Equals("PROP_SCS_OUTPUT_DIMMER_DIM_CDE")
                              || result2["propriete_Nom"].ToString().Equals("PROP_DALI_OUTPUT_DIMMER_DIM_CDE")
                              || result2["propriete_Nom"].ToString().Equals("PROP_OUTPUT_SHUTTER_SLAT_CTRL_CDE")
                              || result2["propriete_Nom"].ToString().Equals("PROP_SCS_DNDMUR_CDE_STATE_CDE")
                              || result2["propriete_Nom"].ToString().Equals("PROP_SCS_DNDMUR_IND_STATE_CDE")
                              || result2["propriete_Nom"].ToString().Equals("PROP_OUTPUT_SHUTTER_DIM_CDE")
                              || result2["propriete_Nom"].ToString().Equals("PROP_SCS_THERMOSTAT_INT_MODE_CDE"))
                            {
                                // For the listed level and state properties, the database default
                                // replaces the troc worked out above, for this property only.
                                // The properties read after one of these keep the scene's troc.
                                trocValueProperty = Convert.ToUInt32(result2["ergonomie_has_propriete_DefaultValue"].ToString());
                            }

                            // Passes troc_Value, the priority and the property's troc, in that
                            // order. The result becomes this output's troc value.
                            deviceObject.TrocGeneratorBdd(out trocGenerator, nbParameter, priority, trocValueProperty);

                            output.trocValue = trocGenerator;

                            MyObject propriete = new MyObject();
                            propriete.objectName = result2["propriete_Nom"].ToString();
                            propriete.objectValue = Convert.ToUInt32(result2["propriete_Num"]);
                            output.propertyIdentifier = propriete;

                            // Sets the device identifier on the shared output field before that
                            // output is added.
                            GetExternalDeviceIdentifier();
                            listOutputTemp.Add(output);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Récupère l'identifiant du périphérique externe
        /// </summary>
        private void GetExternalDeviceIdentifier()
        {
            try
            {
                // Writes into the output field, not a parameter, so it must run after that field
                // holds the output being built and before the output is added to listOutputTemp.
                MyExternalDeviceObject defaultExternalDevice = new MyExternalDeviceObject();
                defaultExternalDevice.externalDeviceObjectName = "NO_EXTERNAL_DEVICE";
                defaultExternalDevice.externalDeviceObjectID = 0;

                uint IdentifierExternalDevice = 0;
                deviceObject.ExternalDeviceGenerator(out IdentifierExternalDevice, defaultExternalDevice.externalDeviceObjectName, defaultExternalDevice.externalDeviceObjectID);
                output.deviceIndentifier = IdentifierExternalDevice;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion
    }
}
