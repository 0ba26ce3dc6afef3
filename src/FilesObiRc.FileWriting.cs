/*
 * Writes the controller's configuration text files into ApplicationSettings.FileConfigDirPath from
 * the room state held in listRoomController. writeAllObiFiles produces the .OBI files. It calls
 * InitializeIdentifier, then WriteObiFile once per object list, and each object becomes an
 * <OBJECT> block of name=value lines whose values are sometimes replaced from room data. Before
 * the arithmetic file is written, the arithmetic objects may first be rewritten from a thermostat
 * master setting. WriteFileRc produces SCS_CONF.RC: it merges products that share an ID, picks a
 * SYSTEM code per product and, for thermostat slaves, copies selected parameters from the master's
 * unit. GetInstance hands out per-type instance numbers from counters kept between calls, and the
 * file-writing methods report exceptions through App.managedError.Erreur instead of rethrowing
 * them.
 */
using static Product_Configuration_Tool.AProject;
using Microsoft.Win32;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.ClassesRessouces.Tools;
using Product_Configuration_Tool.DataAccess;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using static Product_Configuration_Tool.MainWindow;

///-----------------------------------------------------------------
///   Namespace:      Product_Configuration_Tool
///   Class:          FilesObiRc
///   Description:    Gestionnaire des fichiers OpenWebNet (Obi) et des fichiers SCS (RC)
///   Notes:          gestion des fichiers ObiFiles et openwebnet
///-----------------------------------------------------------------
namespace Product_Configuration_Tool
{
    public partial class FilesObiRc
    {
        //=============================================================
        ///<summary>
        /// Écriture des fichiers Obi
        ///</summary>
        ///<param name="filname"></param>
        ///<param name="listObject"></param>
        private void WriteObiFile(string filname, List<ObjectSCS> listObject)
        {
            // An exception anywhere in this method, such as a failed property lookup or an
            // unusable path, is reported and swallowed, so writeAllObiFiles carries on with the
            // next file.
            try
            {
                string filePath = ApplicationSettings.FileConfigDirPath + @"\" + filname;

                // The old file is removed before anything else, so an empty object list leaves no
                // file at all under that name rather than an empty one.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                // nbInstance is the zero-based position of the object within listObject; the unit
                // and FSM rules below key on it, so they depend on the order of the list.
                int nbInstance = 0;
                // For an empty list nothing is written and only the deletion above takes effect.
                if (listObject.Count != 0)
                {
                    //open file for write
                    StreamWriter file = new System.IO.StreamWriter(filePath);

                    //write data
                    foreach (ObjectSCS o in listObject)
                    {
                        // Each object is written as an <OBJECT> ... </OBJECT> block with one
                        // name=value line per property, in the order of listeProperties.
                        file.WriteLine("<OBJECT>");
                        foreach (Property prop in o.listeProperties)
                        {
                            // Branch order matters: IDENTIFIER and OBJECT_NAME are matched with
                            // Contains, so a property whose name contains either never reaches the
                            // exact-name tests below; the final else writes the stored value
                            // unchanged.
                            if (prop.name.Contains(IDENTIFIER))
                            {
                                string value = "";
                                if (o.objectName == "OBJECT_DEVICE")
                                {
                                    // The device object's identifier is taken from the
                                    // system-management BACnet instance, ignoring the value stored
                                    // on the property.
                                    value = listRoomController.systemManagement.bacnetInstance.ToString();
                                }
                                else
                                {
                                    value = prop.value;
                                }
                                file.WriteLine(prop.name + "=" + value);
                            }
                            else if (prop.name.Contains("OBJECT_NAME"))
                            {
                                string name = "";
                                if (o.objectName == "OBJECT_DEVICE")
                                {
                                    // The device name is the info of the first peripheral in the
                                    // room; an empty peripheral list makes this throw, and the
                                    // rest of the file is abandoned through the catch.
                                    name = listRoomController.room.peripherals[0].info;

                                }
                                else if (o.objectName == "OBJECT_FSM" && nbInstance == 0 && listRoomController.room.VirtualKeycard.isActive == true)
                                {
                                    // Only the first FSM object (nbInstance 0) is renamed, and
                                    // only while the virtual keycard is active.
                                    name = "Virtual_keycard";
                                }
                                else
                                {
                                    name = prop.value;
                                }
                                file.WriteLine(prop.name + "=" + name);
                            }
                            else if (prop.name == "PROP_LOCATION")
                            {
                                string location = "";
                                if (listRoomController.room.ElementName != null)
                                {
                                    // Spaces become underscores, so a room named "Suite 12" is
                                    // written as "Suite_12"; a null room name falls back to
                                    // "Room1".
                                    location = listRoomController.room.ElementName.Replace(" ", "_");
                                }
                                else
                                {
                                    location = "Room1";
                                }
                                file.WriteLine(prop.name + "=" + location);
                            }
                            else if (prop.name == "PROP_UNITS")
                            {
                                // unit starts at 0 and stays 0 for object types not handled below;
                                // every other value chosen here is the numeric value of a
                                // BACNET_ENGINEERING_UNITS member.
                                int unit = 0;
                                if (o.objectName == "OBJECT_ANALOG_VALUE")
                                {
                                    // Analog values are split by instance: 0 to 19 are grouped in
                                    // fives and resolved through FindValueUnitThermo. Instances
                                    // from 21 up to 21 plus the number of dimmer-output instances,
                                    // and 53 to 68, are percent. Everything else, including 20,
                                    // gets no units.
                                    if (nbInstance >= 0 && nbInstance <= 19)
                                    {
                                        // Dividing by 5 and flooring gives the group index, e.g.
                                        // nbInstance 13 gives 2 and nbInstance 4 gives 0;
                                        // FindValueUnitThermo sets unit from that index through
                                        // its out parameter.
                                        FindValueUnitThermo((int)System.Math.Floor((double)nbInstance / 5), out unit);
                                    }
                                    else if (nbInstance >= 21 && nbInstance < 21 + MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_DIMMER_SCS.Count) // 21 => before it's dimmer output instance
                                    {
                                        // Parsing the member's own name back and converting to
                                        // Int32 yields that member's numeric value; the same
                                        // pattern gives every fixed unit in this block.
                                        unit = Convert.ToInt32((BACNET_ENGINEERING_UNITS)Enum.Parse(typeof(BACNET_ENGINEERING_UNITS), BACNET_ENGINEERING_UNITS.UNITS_PERCENT.ToString()));
                                    }
                                    else if (nbInstance >= 53 && nbInstance < 69)
                                    {
                                        unit = Convert.ToInt32((BACNET_ENGINEERING_UNITS)Enum.Parse(typeof(BACNET_ENGINEERING_UNITS), BACNET_ENGINEERING_UNITS.UNITS_PERCENT.ToString()));
                                    }
                                    else
                                    {
                                        unit = Convert.ToInt32((BACNET_ENGINEERING_UNITS)Enum.Parse(typeof(BACNET_ENGINEERING_UNITS), BACNET_ENGINEERING_UNITS.UNITS_NO_UNITS.ToString()));
                                    }
                                }
                                if (o.objectName == "OBJECT_ANALOG_INPUT")
                                {
                                    // Analog inputs 8 to 11 map to FindValueUnitThermo indexes 0
                                    // to 3, e.g. instance 10 uses index 2; all other analog inputs
                                    // get no units.
                                    if (new List<int> { 8, 9, 10, 11 }.Contains(nbInstance))
                                    {
                                        FindValueUnitThermo(nbInstance - 8, out unit);
                                    }
                                    else
                                    {
                                        unit = Convert.ToInt32((BACNET_ENGINEERING_UNITS)Enum.Parse(typeof(BACNET_ENGINEERING_UNITS), BACNET_ENGINEERING_UNITS.UNITS_NO_UNITS.ToString()));
                                    }
                                }
                                // Analog outputs get no units whatever their instance.
                                if (o.objectName == "OBJECT_ANALOG_OUTPUT")
                                {
                                    unit = Convert.ToInt32((BACNET_ENGINEERING_UNITS)Enum.Parse(typeof(BACNET_ENGINEERING_UNITS), BACNET_ENGINEERING_UNITS.UNITS_NO_UNITS.ToString()));
                                }
                                file.WriteLine(prop.name + "=" + unit);
                            }
                            else if (o.objectName == "OBJECT_FSM" && nbInstance == 0 && prop.name == "PROP_FSM_TEMPO_1" && listRoomController.room.VirtualKeycard.isActive == true)
                            {
                                // While the virtual keycard is active, the first FSM object's
                                // timers are replaced. TEMPO_1 gets the keycard's time without
                                // presence, TEMPO_3 the time with presence, and TEMPO_2 a value
                                // derived from the keycard's sensors.
                                file.WriteLine(prop.name + "=" + listRoomController.room.VirtualKeycard.tempoWithoutPresence);
                            }
                            else if (o.objectName == "OBJECT_FSM" && nbInstance == 0 && prop.name == "PROP_FSM_TEMPO_3" && listRoomController.room.VirtualKeycard.isActive == true)
                            {
                                file.WriteLine(prop.name + "=" + listRoomController.room.VirtualKeycard.tempoWithPresence);
                            }
                            else if (o.objectName == "OBJECT_FSM" && nbInstance == 0 && prop.name == "PROP_FSM_TEMPO_2" && listRoomController.room.VirtualKeycard.isActive == true)
                            {
                                string time = "";
                                // time starts at "30" inside FindTimeDetectionBetween and only
                                // changes when a sensor supplies a detection time.
                                FindTimeDetectionBetween(out time);
                                file.WriteLine(prop.name + "=" + time);
                            }
                            else
                            {
                                file.WriteLine(prop.name + "=" + prop.value);
                            }
                        }
                        file.WriteLine("</OBJECT>");
                        // Incremented once per object after its block is closed, so the next
                        // object's rules see its own position.
                        nbInstance++;
                    }
                    // Dispose flushes and closes the writer; it is only reached when no exception
                    // occurred while writing.
                    file.Dispose();

                }
            }
            catch (System.Exception ex){
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        #region utilitaire

        /// <summary>
        /// Computes TEMPO_2 for the virtual keycard from its sensor peripherals, giving "30" when
        /// no sensor supplies a value.
        /// </summary>
        private void FindTimeDetectionBetween(out string time)
        {
            time = "30";
            try
            {
                int maxTimeShort = 0;
                int timeBetween = 0;
                // Sensors are visited in listSensor order, each looked up among the room's
                // peripherals by peripheralId.
                foreach (int idSensor in listRoomController.room.VirtualKeycard.listSensor)
                {
                    Peripheral peri = listRoomController.room.peripherals.Find(p => p.peripheralId == idSensor);
                    if (peri.listObjectObi.Count > 0)
                    {
                        // The detection time is read from the sensor's first OBI object; an empty
                        // value leaves timeBetween at whatever the previous sensor set, which is 0
                        // for the first one.
                        Property prop = peri.listObjectObi[0].listeProperties.Find(item => item.name == "PROP_SCS_DETECTION_TIME_BETWEEN");
                        if (prop.value != "")
                        {
                            timeBetween = Convert.ToInt32(prop.value);
                        }

                        // maxTimeShort stays 0, so the first sensor with OBI objects and a
                        // non-negative timeBetween ends the loop, and its time plus 2 is returned,
                        // e.g. a stored "15" yields "17".
                        if (maxTimeShort <= timeBetween)
                        {
                            timeBetween = timeBetween + 2;
                            time = timeBetween.ToString();
                            break;
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                // Any exception, such as a failed lookup, is reported here, and time keeps the
                // last value assigned to it.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        #endregion utilitaire

        //=============================================================
        ///<summary>
        /// Ecriture des fichiers OBI
        ///</summary>
        public void writeAllObiFiles()
        {
            // Each WriteObiFile call handles its own errors, so one failed file does not stop the
            // later ones; this outer catch mainly matters for InitializeIdentifier and the
            // arithmetic update.
            try
            {
                // InitializeIdentifier runs before any file is written, ahead of the IDENTIFIER
                // lines that WriteObiFile emits.
                InitializeIdentifier();
                // Each object list goes to a fixed file name, and the order of these calls is the
                // order in which the files are rewritten.
                WriteObiFile("RCI_AUX.OBI", ListObjectAux);
                WriteObiFile("RCI_ACT.OBI", ListObjectRelay);
                WriteObiFile("RCI_LOG.OBI", ListObjectLogicGate);
                WriteObiFile("RCI_COMP.OBI", ListObjectComparator);
                WriteObiFile("SCS_INC.OBI", ListObjectInputCentralizationScs);
                WriteObiFile("SCS_ACT.OBI", ListObjectOutputActuatorScs);
                WriteObiFile("SCS_DIM.OBI", ListObjectDimmer);
                WriteObiFile("SCS_VR.OBI", ListObjectShutter);
                WriteObiFile("SCS_KEY.OBI", ListObjectKeyCardScs);
                WriteObiFile("SCS_DET.OBI", ListObjectInputDetection);
                WriteObiFile("BAC_AI.OBI", ListObjectAnalogInput);
                WriteObiFile("BAC_AO.OBI", ListObjectAnalogOutput);
                WriteObiFile("BAC_AV.OBI", ListObjectAnalogValue);
                WriteObiFile("BAC_BI.OBI", ListObjectBinaryInput);
                WriteObiFile("BAC_BO.OBI", ListObjectBinaryOutput);
                WriteObiFile("BAC_BV.OBI", ListObjectBinaryValue);
                WriteObiFile("BAC_MSV.OBI", ListObjectMultistateValue);
                WriteObiFile("BAC_DEV.OBI", ListObjectDevice);
                WriteObiFile("RCI_VR.OBI", ListObjectSpecialShutter);
                WriteObiFile("RCI_FSM.OBI", ListObjectFsm);
                WriteObiFile("RCI_ROOT.OBI", ListObjectRoot);
                WriteObiFile("DAL_DIM.OBI", ListObjectDimmerDali);
                WriteObiFile("SCS_THI.OBI", ListObjectThermostatInterfaceScs);
                WriteObiFile("SCS_LUM.OBI", ListObjectInputLuminosityScs);
                WriteObiFile("SCS_DMC.OBI", ListObjectDndMurCdeScs);
                WriteObiFile("SCS_DMI.OBI", ListObjectDndMurIndScs);
                // The arithmetic objects are rewritten only when thermostat interface objects
                // exist, and this must happen before RCI_ARIT.OBI is written so that the file
                // carries the updated constants.
                if (ListObjectThermostatInterfaceScs.Count != 0)
                {
                    UpdateObiArthmetique();
                }
                WriteObiFile("RCI_ARIT.OBI", ListObjectArithmetic);
                WriteObiFile("SCS_PTMP.OBI", ListObjectInputTempProbe);
                // Unlike the other lists, an empty scheduler or clock list skips WriteObiFile
                // altogether, so no existing RCI_SCH.OBI or RCI_CLK.OBI is deleted for them.
                if (ListObjectScheduler.Count != 0)
                {
                    WriteObiFile("RCI_SCH.OBI", ListObjectScheduler);
                }
                if (ListObjectClock.Count != 0)
                {
                    WriteObiFile("RCI_CLK.OBI", ListObjectClock);
                }
            }
            catch (System.Exception ex){
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);

            }
        }

        /// <summary>
        /// Sets the constants of each thermostat master's arithmetic objects from that master's
        /// setting 92 and passes the changed properties and objects to DataAccessTool. It also
        /// stamps every arithmetic object with the room's first peripheral ID.
        /// </summary>
        private void UpdateObiArthmetique()
        {
            try
            {
                int index = 0;
                // Masters are the peripherals whose type reports IsThermostatMaster; each is
                // identified by the instance number of its first output.
                List<Peripheral> listThermostatMaster = MainWindow.listRoomController.room.peripherals.FindAll(p => p.type.IsThermostatMaster());
                // Only instance numbers 0 to 3 are looked for, so a master with any other number
                // is left out.
                for (int thermostatIndex = 0; thermostatIndex < 4; thermostatIndex++)
                {
                    IEnumerable<Peripheral> itemThermostate = listThermostatMaster.Where(t => Convert.ToInt32(t.listOutput[0].instance.numInstance) == thermostatIndex);
                    if (itemThermostate.Any())
                    {
                        // Setting 92 selects one of two constant sets: the value "0" picks the
                        // first and any other value picks the second.
                        ThermoSetting thrSetting = itemThermostate.First().infoThermo.settingThermo.Find(ts => ts.index == 92);
                        int numInstance = Convert.ToInt32(itemThermostate.First().listOutput[0].instance.numInstance);
                        for (int i = 0; i < 6; i++)
                        {
                            ObjectSCS o = new ObjectSCS();
                            // Each master owns six consecutive arithmetic objects starting at
                            // numInstance * 6, e.g. numInstance 2 uses entries 12 to 17, so
                            // ListObjectArithmetic must already hold that many entries.
                            o = ListObjectArithmetic[i + (numInstance * 6)];
                            // The property list is captured before o.listeProperties is replaced
                            // below, so the inner loop walks the existing properties while filling
                            // the new list.
                            var listeProperty = ListObjectArithmetic[i + (numInstance * 6)].listeProperties;
                            o.peripheralId = listRoomController.room.peripherals[0].peripheralId;
                            o.listeProperties = new List<Property>();
                            for (int j = 0; j < listeProperty.Count; j++)
                            {
                                Property prop = new Property();
                                prop = listeProperty[j];
                                prop.objectObiId = o.objectSCSId;
                                // First set: K1 0.1, K2 0, K3 10 and K4 0; all other properties
                                // keep their values.
                                if (thrSetting.value == "0")
                                {
                                    if (prop.name == "PROP_ARITHMETIC_K1")
                                    {
                                        prop.value = "0.1";
                                    }
                                    else if (prop.name == "PROP_ARITHMETIC_K2")
                                    {
                                        prop.value = "0";
                                    }
                                    else if (prop.name == "PROP_ARITHMETIC_K3")
                                    {
                                        prop.value = "10";
                                    }
                                    else if (prop.name == "PROP_ARITHMETIC_K4")
                                    {
                                        prop.value = "0";
                                    }
                                }
                                else
                                {
                                    // Second set: K1 0.18, K2 1, K3 and K4 5.555556, INPUT2 and
                                    // INPUT4 32, and OPERATOR2 1.
                                    if (prop.name == "PROP_ARITHMETIC_K1")
                                    {
                                        prop.value = "0.18";
                                    }
                                    else if (prop.name == "PROP_ARITHMETIC_K2")
                                    {
                                        prop.value = "1";
                                    }
                                    else if (prop.name == "PROP_ARITHMETIC_INPUT2" || prop.name == "PROP_ARITHMETIC_INPUT4")
                                    {
                                        prop.value = "32";
                                    }
                                    else if (prop.name == "PROP_ARITHMETIC_K3" || prop.name == "PROP_ARITHMETIC_K4")
                                    {
                                        prop.value = "5.555556";
                                    }
                                    else if (prop.name == "PROP_ARITHMETIC_OPERATOR2")
                                    {
                                        prop.value = "1";
                                    }
                                }

                                //Identify output
                                if (prop.name == "PROP_ARITHMETIC_ENABLE_OUT1")
                                {
                                    // Whatever the setting, ENABLE_OUT1 and ENABLE_OUT2 are set to
                                    // "3" and ENABLE_OUT3 to "0".
                                    prop.value = "3";
                                }
                                //Identify output
                                if (prop.name == "PROP_ARITHMETIC_ENABLE_OUT2")
                                {
                                    prop.value = "3";
                                }
                                //Identify output
                                if (prop.name == "PROP_ARITHMETIC_ENABLE_OUT3")
                                {
                                    prop.value = "0";
                                }
                                o.listeProperties.Add(prop);
                            }
                            // The rebuilt property list is passed to
                            // DataAccessTool.UpdateBulkObjectObiProperty, once per object.
                            DataAccessTool.UpdateBulkObjectObiProperty(o.listeProperties);
                            // Removing and inserting at the same index writes o back in place,
                            // keeping the list's order and length.
                            ListObjectArithmetic.RemoveAt(i + (numInstance * 6));
                            ListObjectArithmetic.Insert(i + (numInstance * 6), o);
                            index++;
                        }
                    }
                }
                // Every arithmetic object, including those of thermostats not found above, gets
                // the first room peripheral's ID before the whole list is passed to
                // DataAccessTool.UpdateBulkObjectObi.
                for (int i = 0; i < ListObjectArithmetic.Count; i++)
                {
                    ObjectSCS o = ListObjectArithmetic[i];
                    o.peripheralId = listRoomController.room.peripherals[0].peripheralId;
                    ListObjectArithmetic.RemoveAt(i);
                    ListObjectArithmetic.Insert(i, o);
                }
                DataAccessTool.UpdateBulkObjectObi(ListObjectArithmetic);
            }
            catch (System.Exception ex){
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);

            }
        }

        //=============================================================
        ///<summary>
        /// Ecriture du fichier rc ( liste des produits a configurer pour le projet)
        ///</summary>
        ///<param name="listProduct"></param>
        public void WriteFileRc(List<productSCS> listProduct)
        {
            // Errors while merging or writing are reported through App.managedError.Erreur and not
            // rethrown.
            try
            {
                //on rajoute un controle, car lorsqu'on supprime un produit/ou qu'on modifie l'adresse d'un produit, cela peut entrainer des éléments identiques dans le listProductSCS
                List<productSCS> newListProducts = new List<productSCS>();
                foreach (var product in listProduct)
                {
                    // Each unit first receives its product's unitOffset, which is later added into
                    // NUMBER_OF_UNIT.
                    for (int i = 0; i < product.units.Count(); i++)
                    {
                        product.units[i].PeriphUnit.unitOffset = product.peripheralUnits.unitOffset;
                    }

                    // Products are merged by productId: the first occurrence is kept, and later
                    // ones add their unit count and append their units. For example, two entries
                    // for "0x1F" with 2 and 3 units become one entry with nbOfUnits 5 and all five
                    // units in their original order.
                    int index = newListProducts.FindIndex(xa => xa.productId == product.productId);
                    if (index == -1)
                    {
                        newListProducts.Add(product);
                    }
                    else
                    {
                        productSCS currentProduct = newListProducts[index];
                        currentProduct.peripheralUnits.nbOfUnits += product.peripheralUnits.nbOfUnits;
                        var units = newListProducts[index].units.ToList();
                        var unitsToAdd = product.units.ToList();
                        units.AddRange(unitsToAdd);
                        currentProduct.units = units.ToArray();
                        // Writing the merged value back keeps the change even when productSCS is a
                        // value type.
                        newListProducts[index] = currentProduct;
                    }
                }


                // From here on only the merged list is used, both for writing and for finding
                // thermostat masters.
                listProduct = newListProducts;

                // new StreamWriter(path) creates or overwrites SCS_CONF.RC, so unlike the OBI
                // files no separate delete is needed.
                string filePath = ApplicationSettings.FileConfigDirPath + @"\" + "SCS_CONF.RC";

                int nbProduct = listProduct.Count;

                StreamWriter file = new System.IO.StreamWriter(filePath);

                file.WriteLine("<SCS_PRODUCT>");
                // PRODUCT_NUMBER is the count after merging, matching the number of <PRODUCT>
                // blocks written below.
                file.WriteLine("PRODUCT_NUMBER=" + nbProduct);

                //Nouveau produit
                foreach (var prod in listProduct)
                {
                    productSCS product = prod;
                    file.WriteLine("<PRODUCT>");
                    file.WriteLine("ID=" + product.productId);
                    file.WriteLine("REFERENCE=" + product.reference);
                    file.WriteLine("OBJECT_MODEL=" + product.productObjetModel);
                    file.WriteLine("FIRMWARE_VERSION=" + product.productFirmwareVersion);
                    file.WriteLine("UNIT_NUMBER=" + product.peripheralUnits.nbOfUnits);
                    file.WriteLine("CONFIGURED_PRODUCT_FLAG=" + product.productFlag);

                    // SYSTEM is chosen by the first rule that matches. A reference accepted by
                    // CommonHelpers.IsAFlexBedsidePanel gives 3, object models 8, 9 and 12 give 7,
                    // and the listed models and first-unit codes give 3. Model 3 gives 3 unless
                    // its first unit's koNoConf is "500", and all other products give 1.
                    if (CommonHelpers.IsAFlexBedsidePanel(product.reference))
                    {
                        file.WriteLine("SYSTEM=" + 3);
                    }
                    else if ((product.productObjetModel == "8") || (product.productObjetModel == "9") || (product.productObjetModel == "12"))
                    {
                        file.WriteLine("SYSTEM=" + 7);
                    }
                    else if (((product.productObjetModel == "6") && product.units.Length != 0 && (product.units[0].koNoConf == "506")) || (product.productObjetModel == "6") && product.units.Length != 0 && (product.units[0].koNoConf == "144") || product.productObjetModel == "5" || product.productObjetModel == "145" || product.productObjetModel == "144" || product.productObjetModel == "4" || product.productObjetModel == "21")
                    {
                        // Reached for model 6 whose first unit has koNoConf "506" or "144", and
                        // for models 5, 145, 144, 4 and 21; the Length checks keep units[0] from
                        // being read on a product without units.
                        file.WriteLine("SYSTEM=" + 3);
                    }
                    else if (product.productObjetModel == "3")
                    {
                        if (product.units.Length != 0)
                        {
                            // A model 3 product whose first unit has koNoConf "500" gets no SYSTEM
                            // line at all, while one without units gets 3.
                            if (product.units[0].koNoConf != "500")
                            {
                                file.WriteLine("SYSTEM=" + 3);
                            }
                        }
                        else
                        {
                            file.WriteLine("SYSTEM=" + 3);
                        }
                    }
                    else
                    {
                        file.WriteLine("SYSTEM=" + 1);
                    }
                    
                    // RESET_KO_FLAG is written as 1 for every product.
                    file.WriteLine("RESET_KO_FLAG=" + 1);
                    
                    foreach (var u in product.units)
                    {
                        var productUnit = u;
              
                        // The peripheral is looked up again for each unit by reference and by
                        // productId without its "0x" prefix; when nothing matches, a new empty
                        // Peripheral comes back.
                        Peripheral peripheral = GetPeripheralFromProduct(product);
                        // A thermostat slave's unit with KoToConf "144" takes some parameter
                        // values from its master's unit 95; when the master's units cannot be
                        // found, the unit is written unchanged.
                        if (peripheral.type.IsThermostatSlave() && u.KoToConf == "144")
                        {
                            var unitThermoMaster = GetUnitsOfThermostatMaster(listProduct, peripheral);                           
                            if (unitThermoMaster != null)
                            {
                                productUnit = GetUnitFromThermostatMaster(u, unitThermoMaster);
                            }
                        }

                        // Units with a null Adress are skipped and get no <UNIT> block.
                        if (productUnit.Adress != null)
                        {
                            file.WriteLine("<UNIT>");
                            file.WriteLine("KO_NO_CONF=" + productUnit.koNoConf);
                            file.WriteLine("KO_TO_CONF=" + productUnit.KoToConf);
                            file.WriteLine("CONFIGURED_UNIT=" + productUnit.configuredUnit);
                            file.WriteLine("ADDRESS_TO_CONF=" + productUnit.AdressToConf);
                            // NUMBER_OF_UNIT adds the offset copied in earlier, e.g. nbOfUnits 1
                            // with unitOffset 2 writes 3.
                            file.WriteLine("NUMBER_OF_UNIT=" + (productUnit.PeriphUnit.nbOfUnits + productUnit.PeriphUnit.unitOffset)); // offset for thermo agilto slave
                            file.WriteLine("ADDRESS=" + productUnit.Adress);
                            // PARAMETER_NUMBER comes from NumberParameter rather than the length
                            // of Params, and a null Params array writes no <PARAM> blocks.
                            file.WriteLine("PARAMETER_NUMBER=" + productUnit.NumberParameter);
                            if (productUnit.Params != null)
                            {
                                foreach (var param in productUnit.Params)
                                {
                                    file.WriteLine("<PARAM>");
                                    file.WriteLine("INDEX_PARAMETER=" + param.indexParam);
                                    file.WriteLine("VALUE=" + param.value);
                                    file.WriteLine("WRITE_FLAG=" + param.writeFlag);
                                    file.WriteLine("</PARAM>");
                                }
                            }
                            file.WriteLine("</UNIT>");
                        }
                    }
                    file.WriteLine("</PRODUCT>");
                }
                file.WriteLine("</SCS_PRODUCT>");

                file.Dispose();
            }
            catch (System.Exception ex){
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);

            }
        }

        /// <summary>
        /// Returns the unit with parameters 1, 2, 5, 7 and 8 replaced by parameters 92, 97, 103,
        /// 150 and 180 of the master's first unit with KoToConf "95". If the master has no such
        /// unit, the unit is returned as it came.
        /// </summary>
        private unit GetUnitFromThermostatMaster(unit unit, unit[] unitsOfMaster)
        {
            unit newUnit = unit;

            var unitsManagedAlert = unitsOfMaster.Where(u => u.KoToConf == "95");

            if (unitsManagedAlert.Any())
            {
                var unitManagedAlert = unitsManagedAlert.First();

                List<param> listParam = new List<param>();
                // unit.Params is enumerated without a null check, so the slave unit must carry a
                // parameter array here.
                foreach (var param in unit.Params)
                {
                    var p = param;
                    // For example, slave parameter 5 takes the master's parameter 103; parameters
                    // with any other index pass through as they are.
                    switch (param.indexParam)
                    {
                        case 1:
                            p.value = SetParamValueWithValueOfUnitMasterOrDefaultIfNotFound(unitManagedAlert, param, 92);
                            break;
                        case 2:
                            p.value = SetParamValueWithValueOfUnitMasterOrDefaultIfNotFound(unitManagedAlert, param, 97);
                            break;
                        case 5:
                            p.value = SetParamValueWithValueOfUnitMasterOrDefaultIfNotFound(unitManagedAlert, param, 103);
                            break;
                        case 7:
                            p.value = SetParamValueWithValueOfUnitMasterOrDefaultIfNotFound(unitManagedAlert, param, 150);
                            break;
                        case 8:
                            p.value = SetParamValueWithValueOfUnitMasterOrDefaultIfNotFound(unitManagedAlert, param, 180);
                            break;
                    }
                    listParam.Add(p);
                }
                // The rebuilt array keeps the original parameter order and count.
                newUnit.Params = listParam.ToArray();
            }
            return newUnit;
        }

        /// <summary>
        /// Falls back to the slave's own value whenever the master's value is missing or empty, so
        /// an empty string on the master never overwrites the slave.
        /// </summary>
        private string SetParamValueWithValueOfUnitMasterOrDefaultIfNotFound(unit unitOnMaster, param param, int indexOfParamInUnitOfMaster)
        {

            string value = GetValueFromParamOnUnit95(unitOnMaster, indexOfParamInUnitOfMaster);

            if (string.IsNullOrEmpty(value))
            {
                return param.value;
            }
            return value;
        }

        private string GetValueFromParamOnUnit95(unit unit95OnMaster, int indexParamOnUnit95)
        {
            // Only the first parameter with the requested index is used; an absent index yields an
            // empty string, which the caller treats as not found.
            var paramsOnUnit95 = unit95OnMaster.Params.Where(p => p.indexParam == indexParamOnUnit95);

            if (paramsOnUnit95.Any())
            {
                return paramsOnUnit95.First().value;
            }

            return string.Empty;
        }

        /// <summary>
        /// Takes the first room peripheral sharing the slave's infoThermo.z as master, then the
        /// merged product whose productId without "0x" equals that peripheral's id, e.g. "0x2A"
        /// matches id "2A". Returns that product's units, or null when either lookup finds nothing.
        /// </summary>
        private unit[] GetUnitsOfThermostatMaster(List<productSCS> listProduct, Peripheral peripheral)
        {
            unit[] units = null;
            // Room order decides which peripheral counts as master when several share the same z.
            var peripherals = MainWindow.listRoomController.room.peripherals.Where(p => p.infoThermo.z == peripheral.infoThermo.z);

            if (peripherals.Any())
            {
                Peripheral master = peripherals.First();
                var products = listProduct.Where(p => p.productId.Replace("0x", "") == master.id);
                if (products.Any())
                {
                    units = products.First().units;   
                }
            }
            
            return units;
        }

        private Peripheral GetPeripheralFromProduct(productSCS product)
        {
            // Both reference and id must match, and the "0x" prefix is stripped from productId
            // only.
            var availablePeripherals = MainWindow.listRoomController.room.peripherals.Where(p => p.reference == product.reference && p.id == product.productId.Replace("0x", ""));

            if (availablePeripherals.Any())
            {
                return availablePeripherals.First();
            }

            // Returns a new empty Peripheral instead of null when no peripheral matches.
            return new AProject.Peripheral();
        }

        #region utilitaire

        //=============================================================
        ///<summary>
        /// Récupère le numéro d'instance sur base du nom de l'objet
        ///</summary>
        ///<param name="objectName"></param>
        private string GetInstance(string objectName)
        {

            // Returns the current counter of the object type as a string and then moves that
            // counter; for most types this is an increment, so a counter at 4 returns "4" and is
            // left at 5.
            string instanceObjetId = "";
            try
            {
                // The counters are fields kept across calls, so the numbers depend on how many
                // objects of each type were requested before; an unknown object name returns ""
                // and changes no counter.
                switch (objectName)
                {
                    case "OBJECT_AUX_INPUT":
                        instanceObjetId = nbInstanceObjetAux.ToString();
                        nbInstanceObjetAux++;
                        break;
                    case "OBJECT_RELAY":
                        instanceObjetId = nbInstanceObjetRelay.ToString();
                        nbInstanceObjetRelay++;
                        break;
                    case "OBJECT_ENERGY":
                        instanceObjetId = nbInstanceObjetEnergy.ToString();
                        nbInstanceObjetEnergy++;
                        break;
                    case "OBJECT_LOGIC_GATE":
                        instanceObjetId = nbInstanceObjetLogicGate.ToString();
                        nbInstanceObjetLogicGate++;
                        break;
                    case "OBJECT_COMPARATOR":
                        instanceObjetId = nbInstanceObjetComparator.ToString();
                        nbInstanceObjetComparator++;
                        break;
                    case "OBJECT_INPUT_CENTRALIZATION_SCS":
                        instanceObjetId = nbInstanceObjetInputCentralizationScs.ToString();
                        nbInstanceObjetInputCentralizationScs++;
                        break;
                    case "OBJECT_OUTPUT_ACTUATOR_SCS":
                        instanceObjetId = nbInstanceObjetOutputActuatorScs.ToString();
                        nbInstanceObjetOutputActuatorScs++;
                        break;
                    case "OBJECT_OUTPUT_DIMMER_SCS":
                        instanceObjetId = nbInstanceObjetDimmer.ToString();
                        nbInstanceObjetDimmer++;
                        break;
                    case "OBJECT_OUTPUT_SHUTTER_SCS":
                        instanceObjetId = nbInstanceObjetShutter.ToString();
                        nbInstanceObjetShutter++;
                        break;
                    case "OBJECT_BINARY_INPUT":
                        instanceObjetId = nbInstanceObjetBinaryInput.ToString();
                        nbInstanceObjetBinaryInput++;
                        break;
                    case "OBJECT_ANALOG_INPUT":
                        instanceObjetId = nbInstanceObjetAnalogInput.ToString();
                        nbInstanceObjetAnalogInput++;
                        break;
                    case "OBJECT_BINARY_OUTPUT":
                        instanceObjetId = nbInstanceObjetBinaryOutput.ToString();
                        nbInstanceObjetBinaryOutput++;
                        break;
                    case "OBJECT_DEVICE":
                        instanceObjetId = nbInstanceObjetDevice.ToString();
                        nbInstanceObjetDevice++;
                        break;
                    case "OBJECT_KEYCARD_SCS":
                        instanceObjetId = nbInstanceObjetKeyCardScs.ToString();
                        nbInstanceObjetKeyCardScs++;
                        break;
                    case "OBJECT_INPUT_DETECTION_SCS":
                        instanceObjetId = nbInstanceObjetInputDetection.ToString();
                        nbInstanceObjetInputDetection++;
                        break;
                    case "OBJECT_FSM":
                        instanceObjetId = nbInstanceObjetFsm.ToString();
                        nbInstanceObjetFsm++;
                        break;
                    case "OBJECT_SPECIAL_SHUTTER":
                        instanceObjetId = nbInstanceObjetSpecialShutter.ToString();
                        nbInstanceObjetSpecialShutter--;
                        break;
                    case "OBJECT_OUTPUT_DIMMER_DALI":
                        instanceObjetId = nbInstanceObjetDimmerDali.ToString();
                        nbInstanceObjetDimmerDali++;
                        break;
                    case "OBJECT_THERMOSTAT":
                        instanceObjetId = nbInstanceObjetThermostat.ToString();
                        nbInstanceObjetThermostat++;
                        break;
                    case "OBJECT_FAN":
                        instanceObjetId = nbInstanceObjetFan.ToString();
                        nbInstanceObjetFan++;
                        break;
                    case "OBJECT_INPUT_TEMP_PROBE_SCS":
                        instanceObjetId = nbInstanceObjetInputTempProbeScs.ToString();
                        nbInstanceObjetInputTempProbeScs++;
                        break;
                    case "OBJECT_ANALOG_OUTPUT":
                        instanceObjetId = nbInstanceObjetAnalogOutput.ToString();
                        nbInstanceObjetAnalogOutput++;
                        break;
                    case "OBJECT_ROOT":
                        instanceObjetId = nbInstanceObjetRoot.ToString();
                        nbInstanceObjetRoot++;
                        break;
                    case "OBJECT_SCHEDULER":
                        instanceObjetId = nbInstanceObjetScheduler.ToString();
                        nbInstanceObjetScheduler++;
                        break;
                    case "OBJECT_ANALOG_VALUE":
                        instanceObjetId = nbInstanceObjetAnalogValue.ToString();
                        nbInstanceObjetAnalogValue++;
                        break;
                    case "OBJECT_BINARY_VALUE":
                        instanceObjetId = nbInstanceObjetBinaryValue.ToString();
                        nbInstanceObjetBinaryValue++;
                        break;
                    case "OBJECT_MULTISTATE_INPUT":
                        instanceObjetId = nbInstanceObjetMultistateInput.ToString();
                        nbInstanceObjetMultistateInput++;
                        break;
                    case "OBJECT_MULTISTATE_OUTPUT":
                        instanceObjetId = nbInstanceObjetMultistateOutput.ToString();
                        nbInstanceObjetMultistateOutput++;
                        break;
                    case "OBJECT_MULTISTATE_VALUE":
                        instanceObjetId = nbInstanceObjetMultistateValue.ToString();
                        nbInstanceObjetMultistateValue++;
                        break;
                    case "OBJECT_INPUT_LUMINOSITY_SCS":
                        instanceObjetId = nbInstanceObjetInputLuminosity.ToString();
                        nbInstanceObjetInputLuminosity++;
                        break;
                    case "OBJECT_DND_MUR_CDE_SCS":
                        instanceObjetId = nbInstanceObjetDndMurCdeScs.ToString();
                        nbInstanceObjetDndMurCdeScs++;
                        break;
                    case "OBJECT_DND_MUR_IND_SCS":
                        instanceObjetId = nbInstanceObjetDndMurIndScs.ToString();
                        nbInstanceObjetDndMurIndScs++;
                        break;
                    case "OBJECT_THERMOSTAT_INTERFACE_SCS":
                        instanceObjetId = nbInstanceObjetThermostatInterfaceScs.ToString();
                        nbInstanceObjetThermostatInterfaceScs++;
                        break;
                    case "OBJECT_ARITHMETIC":
                        instanceObjetId = nbInstanceObjetArithmetic.ToString();
                        nbInstanceObjetArithmetic++;
                        break;
                }
            }
            catch (System.Exception ex){
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);

            }

            return instanceObjetId;
        }


        #endregion utilitaire
    }
}
