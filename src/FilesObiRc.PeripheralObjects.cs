/*
 * Turns a peripheral's product reference into the list of objects and properties built for it,
 * reading object definitions and their properties from the product database and filling values
 * from the peripheral, the current room and running address counters. BuildingFile is the main
 * path: it picks one of three queries by reference and media, then walks each returned object row.
 * SCS objects get one copy per reference_Nb, with addresses drawn from class-level counters, while
 * other objects get objet_NbInstance copies filled with generic values. The address counters are
 * advanced here but never reset, so successive calls continue numbering where the previous call
 * stopped. The smaller helpers count slaves, pumps and actuators tied to a thermostat or actuator
 * in the current room, and read a stored user setting with a fallback.
 */
using Product_Configuration_Tool.ClassesRessouces.Tools;
using Product_Configuration_Tool.DataAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Product_Configuration_Tool
{
    public partial class FilesObiRc
    {
        /// <summary>
        /// Compte le nob d'Esclave pour un maitres
        /// </summary>
        private string CalculateNumberOfSlaves(List<AProject.Peripheral> peripherals, AProject.Peripheral master)
        { 
            // Slaves are matched to the master by equal infoThermo.z. A master in zone 2 with
            // three ThermostatSlave peripherals in zone 2 gives "3", and peripherals of other
            // types that share z are not counted.
            var slaves = peripherals.Where(p => p.type == PeripheralType.ThermostatSlave && p.infoThermo.z == master.infoThermo.z);
            return slaves.Count().ToString();
        }

        private string GetUserSettingValueOrDefaultValueForPeripheral(int peripheralId, int indexParam, String defaultValue) {
            String str = DataAccessTool.GetValueForPeripheralAndParameterIndex(peripheralId, indexParam);
            // A null stored value and an empty one both mean no user setting, so either falls back
            // to defaultValue. Any other text, even whitespace, is returned as it is.
            if (String.IsNullOrEmpty(str))
            {
                str = defaultValue;
            }
            return str;
        }
        /// <summary>
        /// Indique si la pompe n est déjà affectée par un autre thermostat
        /// </summary>
        private bool UnitTaken(AProject.Peripheral aThermostat, int n)
        {
            // Stays false if the lookup throws. The error is logged and the pump is reported as
            // free.
            bool retval = false;
            try
            { 
                // The thermostat being checked is left out by comparing info text, so any other
                // peripheral with the same info is left out too.
                List<AProject.Peripheral> ThermostatSlaveMaster = MainWindow.listRoomController.room.peripherals.FindAll(p =>
                {
                    return p.type.IsThermostatSlaveOrMaster() && p.info != aThermostat.info;
                });

                for (int i = 0; i < ThermostatSlaveMaster.Count; i++)
                {
                    // n is 1-based, so pump 1 reads listPumpSetting[0]. An actuatorId of -1 marks
                    // an unassigned slot, and the first other thermostat with any assignment in
                    // slot n makes the result true. An n of 0, or one past the end of the list,
                    // throws, and the catch turns that into false.
                    if (ThermostatSlaveMaster[i].infoThermo.listPumpSetting[n - 1].actuatorId != -1)
                    {
                        retval = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return retval;
        }


        /// <summary>
        /// Retourne le nombre de pompe qu'a un actionneur
        /// </summary>
        private int PumpNumber(AProject.Peripheral ACThermostat)
        {
            // Counts, across every Thermostat in the room, the pump settings that have a non-empty
            // function name and point at this actuator's peripheralId.
            int retval = 0;

            try
            {
                foreach (AProject.Peripheral per in MainWindow.listRoomController.room.peripherals)
                {
                    // This test only confirms that the argument's id belongs to an actuator
                    // thermostat in the room. Each matching room peripheral adds the full count
                    // once more.
                    if (per.type == PeripheralType.ActuatorThermostat && per.peripheralId == ACThermostat.peripheralId)
                    {
                        List<AProject.Peripheral> ListThermostat = MainWindow.listRoomController.room.peripherals.FindAll(periph => periph.type == PeripheralType.Thermostat);

                        foreach (AProject.Peripheral p in ListThermostat)
                        {
                            // Example: two thermostats holding 2 and 1 named pump settings on this
                            // actuator give 3. A linked setting whose nameFunction is "" is not
                            // counted.
                            int nbPump = p.infoThermo.listPumpSetting.FindAll(pumpSet => pumpSet.nameFunction != "" && pumpSet.actuatorId == per.peripheralId).Count;

                            retval = retval + nbPump;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception the count reached so far is returned.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

            return retval;
        }

        /// <summary>
        /// retourne le nombre d'Actuateur associer a un actionneur thermostat
        /// </summary>
        private int ActuatorTotalNumber(AProject.Peripheral ACThermostat)
        {
            // Walks the room the same way as PumpNumber but over listActuatorSetting, so it counts
            // named actuator settings linked to this actuator rather than pump settings.
            int retval = 0;

             
            try
            {
                foreach (AProject.Peripheral per in MainWindow.listRoomController.room.peripherals)
                {
                    if (per.type == PeripheralType.ActuatorThermostat && per.peripheralId == ACThermostat.peripheralId)
                    {
                        List<AProject.Peripheral> ListThermostat = MainWindow.listRoomController.room.peripherals.FindAll(periph => periph.type == PeripheralType.Thermostat);

                        foreach (AProject.Peripheral p in ListThermostat)
                        {
                            int nbPump = p.infoThermo.listActuatorSetting.FindAll(pumpSet => pumpSet.nameFunction != "" && pumpSet.actuatorId == per.peripheralId).Count;
                              
                            retval = retval + nbPump;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception the partial count is returned.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

            return retval;
        }


        //Retourne la position (base 1) du NumAct-ième réglage lié au même actionneur, -1 sinon
        private int calculActuatorPump(List<AProject.ActuatorPumpSetting> ThermolistActuatorSetting, AProject.ActuatorPumpSetting actSetting, int NumAct)
        { int retval = -1;
            
            try
            {
                // cpt counts the settings with the same actuatorId already passed. NumAct is
                // 0-based, while the returned position is 1-based.
                int cpt = 0;

                for (int j = 0; j < ThermolistActuatorSetting.Count; j++)
                {
                    if (ThermolistActuatorSetting[j].actuatorId == actSetting.actuatorId)
                    {
                        // Example: actuatorIds [5, 7, 5, 5] with actSetting.actuatorId 5. NumAct 0
                        // returns 1, NumAct 1 returns 3 and NumAct 2 returns 4.
                        if (cpt == NumAct)
                        {
                            retval = j + 1;
                            break;
                        }
                        cpt++;
                    }
                }
            }
            catch (Exception ex)
            { 
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
           
            // Also -1 when the list is empty or when fewer than NumAct+1 settings share the
            // actuator.
            return retval;
        }

        /// <summary>
        /// Construit la liste des objets et de leurs propriétés pour une référence produit
        /// </summary>
        public List<AProject.ObjectSCS> BuildingFile(string reference, string modeConfig, AProject.Peripheral p)
        {
            // listObject is a class field that is replaced on each call. The returned list holds
            // only this call's objects, and a caller holding an earlier result keeps the old list.
            listObject = new List<AProject.ObjectSCS>();

            try
            {
                int type = 0;
                productsSCS = new AProject();

                // These references take the query that filters objects by modeConfig. The first
                // seven tests look at the reference argument and the rest look at p.reference.
                if (reference == "003842 Shutter" || reference == "F411/2 Shutter"
                    || reference == "003842" || reference == "F411/2"
                    || reference == "F411U2"
                    || reference == "003848"
                    || reference == "003844"
                    || p.reference == "F411/1N" || p.reference == "F411U1" || p.reference == "003847"
                    || p.reference == "F411/4" || p.reference == "F411/4 Shutter"
                    || p.reference == "003844 Shutter")
                {
                    // objet_Nom LIKE '%modeConfig%' keeps only objects whose name contains the
                    // mode text. A null modeConfig becomes an empty pattern, which matches any
                    // non-null name. Quotes are doubled so they stay inside the SQL string
                    // literal.
                    reader = MainWindow.bddProducts.Command(@"SELECT o.objet_Id, o.objet_TypeId, o.objet_Nom, o.objet_NbInstance, r.reference_Id, reference_description, r.reference_Nb, ps.product_scs_DeviceModel, ps.product_scs_NbUnit, knc.ko_no_config_Value, k.ko_Value, k.ko_Id FROM reference as r "
                    + @" LEFT JOIN product_scs as ps ON ps.product_scs_Id= r.product_scs_Id LEFT JOIN objet_has_reference as ohr ON ohr.reference_Id= r.reference_Id LEFT JOIN objet as o ON ohr.object_Id = o.objet_Id "
                    + @" LEFT JOIN ko_no_config as knc ON knc.ko_no_config_Id = r.ko_no_config_Id LEFT JOIN ko as k ON k.ko_Id = ohr.ko_Id WHERE reference_Ref = '" + reference.Replace("'", "''") + "' AND objet_Nom LIKE '%" + (modeConfig ?? "").Replace("'", "''") + "%'");
                }
                else
                {
                    // Both remaining queries drop rows with an empty object link. The room
                    // controller query reads the instance count from objet_has_reference, and the
                    // other reads it from objet.
                    if (p.media == MediaType.ROOMCONTROLLER)
                    {
                        reader = MainWindow.bddProducts.Command("SELECT o.objet_Id, o.objet_TypeId, o.objet_Nom, ohr.objet_NbInstance, r.reference_Id, reference_description, r.reference_Nb, ps.product_scs_DeviceModel, ps.product_scs_NbUnit, knc.ko_no_config_Value, k.ko_Value, k.ko_Id FROM reference as r "
                       + " LEFT JOIN product_scs as ps ON ps.product_scs_Id= r.product_scs_Id LEFT JOIN objet_has_reference as ohr ON ohr.reference_Id= r.reference_Id LEFT JOIN objet as o ON ohr.object_Id = o.objet_Id "
                       + " LEFT JOIN ko_no_config as knc ON knc.ko_no_config_Id = r.ko_no_config_Id LEFT JOIN ko as k ON k.ko_Id = ohr.ko_Id WHERE reference_Ref = '" + reference.Replace("'", "''") + "'AND ohr.object_Id!=''");
                    }
                    else
                    {
                        reader = MainWindow.bddProducts.Command("SELECT o.objet_Id, o.objet_TypeId, o.objet_Nom, o.objet_NbInstance, r.reference_Id, reference_description, r.reference_Nb, ps.product_scs_DeviceModel, ps.product_scs_NbUnit, knc.ko_no_config_Value, k.ko_Value, k.ko_Id FROM reference as r "
                       + " LEFT JOIN product_scs as ps ON ps.product_scs_Id= r.product_scs_Id LEFT JOIN objet_has_reference as ohr ON ohr.reference_Id= r.reference_Id LEFT JOIN objet as o ON ohr.object_Id = o.objet_Id "
                       + " LEFT JOIN ko_no_config as knc ON knc.ko_no_config_Id = r.ko_no_config_Id LEFT JOIN ko as k ON k.ko_Id = ohr.ko_Id WHERE reference_Ref = '" + reference.Replace("'", "''") + "'AND ohr.object_Id!=''");
                    }
                }

                // With no rows the empty list is returned.
                if (reader.HasRows)
                {
                    while (reader.Read())
                    {
                        // Sensors skip the OBJECT_INPUT_LUMINOSITY_SCS object. Rows for every
                        // other peripheral type are all built.
                        if (p.type != PeripheralType.Sensor || (p.type == PeripheralType.Sensor && reader["objet_Nom"].ToString() != "OBJECT_INPUT_LUMINOSITY_SCS"))
                        {
                            objectScs = new AProject.ObjectSCS();
                            int objectIdTemp = Convert.ToInt32(reader["objet_Id"]);
                            string objectName = reader["objet_Nom"].ToString();
                            type = Convert.ToInt32(reader["objet_TypeId"].ToString());
                            // nbInstance restarts at 0 for each object row. It is the copy index
                            // used in names and identifiers below.
                            nbInstance = 0;

                            #region SCS
                            // Object names containing SCS take the addressed path, and all others
                            // go to the generic per-instance path.
                            if (reader["objet_Nom"].ToString().Contains("SCS"))
                            {
                                // Makes one copy per reference_Nb. A reference_Nb of 3 gives three
                                // entries with nbInstance 0, 1 and 2, and the addresses advance
                                // between them; 0 gives none.
                                for (int j = Convert.ToInt32(reader["reference_Nb"].ToString()); j > 0; j--)
                                {
                                    objectScs.objectName = objectName;

                                    // Properties are queried again on each pass, and only rows
                                    // flagged propriete_Obi=1 are taken.
                                    System.Data.SQLite.SQLiteDataReader properties = MainWindow.bddProducts.Command(
                                        "SELECT p.* FROM propriete as p WHERE objet_Id =" + objectIdTemp.ToString() + " AND propriete_Obi=1");
                                    List<AProject.Property> propObject = new List<AProject.Property>();

                                    if (properties.HasRows)
                                    {
                                        while (properties.Read())
                                        {
                                            AProject.Property prop = new AProject.Property();

                                            // A non-empty label marks the property as updatable.
                                            // Otherwise isUpdate keeps its initial value.
                                            if (properties["propriete_Libelle"].ToString() != "")
                                            {
                                                prop.isUpdate = true;
                                            }


                                            prop.name = properties["propriete_Nom"].ToString();

                                            #region gestion addresse

                                            if (properties["propriete_Nom"].ToString().Contains("ADDRESS"))
                                            {
                                                // The object type decides which counter supplies the
                                                // address. The same decision is repeated after the
                                                // copy is added, to advance that counter.
                                                if (type.Equals(506))
                                                {
                                                    prop.value = ADDR.ToString();

                                                } //keycard
                                                else if (type.Equals(511))
                                                {
                                                    prop.value = adressKeyCard.ToString();
                                                }
                                                else if (type.Equals(530) || type.Equals(531))
                                                {
                                                    // For types 530 and 531, the two DNDMUR address
                                                    // properties use the access-code counter. Other
                                                    // address properties use the general counter only on
                                                    // an IndicatorMrDndRfid peripheral and are "0"
                                                    // otherwise.
                                                    if (prop.name == "PROP_SCS_DNDMUR_IND_ADDRESS" || prop.name == "PROP_SCS_DNDMUR_CDE_ADDRESS")
                                                    {
                                                        prop.value = adressAccessCode.ToString();
                                                    }
                                                    else if (p.type == PeripheralType.IndicatorMrDndRfid)
                                                    {
                                                        prop.value = adress.ToString();
                                                    }
                                                    else
                                                    {
                                                        prop.value = "0";
                                                    }
                                                }
                                                else if (type.Equals(524)) //gestion thermostat
                                                {
                                                    // Type 524 takes its address from the thermostat
                                                    // zone rather than from a counter.
                                                    CalculAddressThermostat(p.infoThermo.z, out prop.value);
                                                }
                                                else
                                                {
                                                    prop.value = adress.ToString();
                                                }

                                            }



                                            #endregion addresse

                                            #region gestion name
                                            else if (properties["propriete_Nom"].ToString().Contains("OBJECT_NAME"))
                                            {

                                                // Example: info "Living room" on the second copy
                                                // gives "Living_room_N°_1". Without info, the
                                                // reference description is used the same way.
                                                if (p.info != "" && p.info != null)
                                                {
                                                    prop.value = p.info.Replace(" ", "_") + "_N°_" + nbInstance;
                                                }
                                                else
                                                {
                                                    prop.value = reader["reference_description"].ToString().Replace(" ", "_") + "_N°_" + nbInstance;
                                                }
                                            }
                                            #endregion  gestion name
                                            else if (properties["propriete_Nom"].ToString().Contains("OBJECT_TYPE"))
                                            {
                                                // The type property copies the object's type id from
                                                // the current row.
                                                prop.value = reader["objet_TypeId"].ToString();
                                            }
                                            else if (properties["propriete_Nom"].ToString().Contains("OBJECT_IDENTIFIER"))
                                            {
                                                if (p.InputOrOutput == TypeInOut.In)
                                                {
                                                    // Each FindIndex returns -1 when that input name is
                                                    // absent.
                                                    int n1a = p.listinput.FindIndex(inst => inst.name == "1A");
                                                    int n1b = p.listinput.FindIndex(inst => inst.name == "1B");
                                                    int n2a = p.listinput.FindIndex(inst => inst.name == "2A");
                                                    int n2b = p.listinput.FindIndex(inst => inst.name == "2B");
                                                    int n3a = p.listinput.FindIndex(inst => inst.name == "3A");
                                                    int n3b = p.listinput.FindIndex(inst => inst.name == "3B");
                                                    // Copies 0, 1 and 2 take their identifier from
                                                    // inputs 1x, 2x and 3x. When both A and B exist, B
                                                    // is used, and group 1 uses A only when B is
                                                    // missing. Example: inputs [1A, 1B] with nbInstance
                                                    // 0 give 1B's numInstance.
                                                    if ((n1a != -1 || n1b != -1) && nbInstance == 0)
                                                    {
                                                        if (n1a != -1 && n1b == -1)
                                                            prop.value = p.listinput[n1a].numInstance;
                                                        else
                                                            prop.value = p.listinput[n1b].numInstance;
                                                    }
                                                    else if ((n2a != -1 || n2b != -1) && nbInstance == 1)
                                                    {
                                                        if (n2b != -1)
                                                            prop.value = p.listinput[n2b].numInstance;
                                                        else
                                                            prop.value = p.listinput[n2a].numInstance;
                                                    }
                                                    else if ((n3a != -1 || n3b != -1) && nbInstance == 2)
                                                    {
                                                        if (n3b != -1)
                                                            prop.value = p.listinput[n3b].numInstance;
                                                        else
                                                            prop.value = p.listinput[n3a].numInstance;
                                                    }
                                                    else
                                                    {
                                                        // Otherwise the input at position nbInstance is
                                                        // used. This throws if there are fewer inputs than
                                                        // copies, and the outer catch then ends the build.
                                                        prop.value = p.listinput[nbInstance].numInstance;
                                                    }
                                                }
                                                else
                                                {
                                                    // For outputs, copy k maps directly to
                                                    // listOutput[k].
                                                    prop.value = p.listOutput[nbInstance].instance.numInstance;

                                                }
                                            }
                                            else
                                            {
                                                // Two references force dimmer load type "1". Every
                                                // other case takes the database default with percent
                                                // signs removed, so "50%" becomes "50".
                                                if (properties["propriete_Nom"].ToString() == "PROP_SCS_OUTPUT_DIMMER_LOAD_TYPE")
                                                {
                                                    if (p.reference == "002612" || p.reference == "BMDI1002")
                                                    {
                                                        prop.value = "1";
                                                    }
                                                    else
                                                        prop.value = properties["propriete_DefaultValue"].ToString().Replace("%", "");
                                                }

                                                else
                                                    prop.value = properties["propriete_DefaultValue"].ToString().Replace("%", "");


                                            }


                                            propObject.Add(prop);

                                        }

                                    }

                                    objectScs.listeProperties = propObject;
                                    objectScs.isActif = true;
                                    listObject.Add(objectScs);

                                    nbInstance = nbInstance + 1;
                                    // Repeats the address choice so the next copy of the same type
                                    // gets the next address. Type 524 advances nothing because its
                                    // address comes from the zone.
                                    if (type.Equals(506))
                                    {
                                        ADDR++;
                                    } //keycard
                                    else if (type.Equals(511))
                                    {
                                        adressKeyCard++;
                                    }
                                    else if (type.Equals(530) || type.Equals(531))
                                    {
                                        adressAccessCode++;
                                    }
                                    else if (type.Equals(524))
                                    {
                                        //gere par Thermostat code spécifique
                                    }
                                    else
                                    {
                                        adress++;
                                    }
                                   

                                }
                                
                                
                            } //if scs end

                            #endregion scs

                            #region DALI
                            else
                            {

                                // Generic objects are copied objet_NbInstance times, with j as the
                                // 0-based copy index.
                                int nbObjectInstance = Convert.ToInt32(reader["objet_NbInstance"].ToString());

                                // Type 19 is handed over entirely to
                                // BuildPropertyForMultiStateValue, together with the instance
                                // count.
                                if (type == 19)//type code pour capteur multistates
                                {
                                    BuildPropertyForMultiStateValue(nbObjectInstance, objectIdTemp, objectName, p);
                                }
                                else
                                {
                                    for (int j = 0; j < nbObjectInstance; j++)
                                    {
                                        // Each copy here gets a new ObjectSCS.
                                        objectScs = new AProject.ObjectSCS();

                                        objectScs.objectName = objectName;
                                        System.Data.SQLite.SQLiteDataReader properties = MainWindow.bddProducts.Command("SELECT p.* FROM propriete as p WHERE objet_Id =" + objectIdTemp.ToString() + " AND propriete_Obi=1");
                                        List<AProject.Property> propObject = new List<AProject.Property>();

                                        if (properties.HasRows)
                                        {
                                            while (properties.Read())
                                            {
                                                AProject.Property prop = new AProject.Property();

                                                if (properties["propriete_Libelle"].ToString() != "")
                                                {
                                                    prop.isUpdate = true;
                                                }

                                                prop.name = properties["propriete_Nom"].ToString();

                                                // The tests run in order and the first match wins.
                                                // The name, type, identifier, model and location
                                                // tests come before the empty-default test, which
                                                // comes before the shutter delay test.
                                                if (properties["propriete_Nom"].ToString().Contains("OBJECT_NAME"))
                                                {
                                                    string tempString = "";
                                                    // The name is built from the object name, the copy
                                                    // index, the reference and the current row.
                                                    BuildPropertyNameOjectName(objectName, j, reference, reader, out tempString);
                                                    prop.value = tempString;

                                                }

                                                else if (properties["propriete_Nom"].ToString().Contains(OTYPE) && properties["propriete_Nom"].ToString() != "PROP_DALI_OUTPUT_DIMMER_TYPE_ADDRESSING")
                                                {

                                                    // PROP_DALI_OUTPUT_DIMMER_TYPE_ADDRESSING also
                                                    // contains the OTYPE text. It is excluded here so it
                                                    // falls through to the later branches.
                                                    prop.value = reader["objet_TypeId"].ToString();

                                                }

                                                else if (properties["propriete_Nom"].ToString().Contains(IDENTIFIER))
                                                {
                                                    // Mechanical peripherals leave the identifier value
                                                    // unset.
                                                    if (p.media != MediaType.MECHANICAL)
                                                    {
                                                        prop.value = GetInstance(objectName);
                                                    }


                                                }

                                                else if (prop.name == "PROP_MODEL_NAME")
                                                {
                                                    prop.value = p.reference;
                                                }

                                                else if (prop.name == "PROP_LOCATION")
                                                {
                                                    // Uses the room name with spaces turned into
                                                    // underscores, or Room1 when the room has no name.
                                                    if (MainWindow.listRoomController.room.ElementName != null)
                                                    {
                                                        prop.value = MainWindow.listRoomController.room.ElementName.Replace(" ", "_");
                                                    }
                                                    else
                                                    {
                                                        prop.value = "Room1";
                                                    }
                                                }

                                                else if (properties["propriete_DefaultValue"].ToString().Equals(""))
                                                {
                                                    // An empty database default gives an empty value,
                                                    // even for a shutter delay.
                                                    prop.value = "";
                                                }

                                                else if (prop.name == "PROP_OUTPUT_SHUTTER_TIME_DELAY" && j == 0)
                                                {
                                                    // Only the first copy gets a zero shutter delay.
                                                    // Later copies keep the database default.
                                                    prop.value = "0";
                                                }
                                                else
                                                    prop.value = properties["propriete_DefaultValue"].ToString();

                                                propObject.Add(prop);
                                            }

                                        }

                                        objectScs.listeProperties = propObject;
                                        objectScs.isActif = true;
                                        listObject.Add(objectScs);


                                    }

                                }
                            }

                            #endregion DALI
                        }
                    }


                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and the objects built so far are returned, so a caller may
                // receive a partial list.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

            return listObject;
        }

        public List<AProject.ObjectSCS> BuildingFileThermostatSlave(string reference, string modeConfig, AProject.Peripheral p)
        {
            // Builds a fixed list with one slave-interface object whose address property is "0".
            // Like BuildingFile, it replaces the listObject field.
            listObject = new List<AProject.ObjectSCS>();

            try
            {
                AProject.ObjectSCS objectScs = new AProject.ObjectSCS();
                objectScs.objectName = "OBJECT_THERMOSTAT_SLAVE_INTERFACE_SCS";
                objectScs.isActif = true;
                List<AProject.Property> propObject = new List<AProject.Property>();
                propObject.Add(new AProject.Property() { name = "PROP_SCS_THERMOSTAT_INT_ADDRESS", value = "0" });
                objectScs.listeProperties = propObject;
                listObject.Add(objectScs);
            }
            catch (Exception ex)
            {
                // A failure is logged and the list built so far is returned.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

            return listObject;
        }
    }
}
