/*
 * Builds the property values and names for room-controller objects and sorts the finished objects
 * into per-type lists held by FilesObiRc. BuildPropertyForMultiStateValue reads property rows from
 * the product database for each instance and fills in their values. It calls
 * BuildPropertyNameOjectName, which picks a naming scheme from the object type name, often through
 * index-based helper methods. AddListObi files a finished object into the collection for its type,
 * and hands DALI dimmers to BuildObiDali, which can expand the first DALI entry into sixteen
 * addressed entries. The methods share class-level state such as objectScs, listObject, reader and
 * the ListObject* collections, and each one catches every exception and reports it through
 * App.managedError instead of throwing.
 */
using System;
using System.Collections.Generic;
using static Product_Configuration_Tool.AProject;
using System.Data.SQLite;
using System.Runtime.CompilerServices;


namespace Product_Configuration_Tool
{
    public partial class FilesObiRc
    {
        #region Custom method SCS

        /// <summary>
        /// Adds z to a fixed base of 3 × 2^12 = 12288 and returns the sum as text. For example, z =
        /// 5 gives "12293". Math.Pow yields a double, but a whole-number sum formats with no
        /// decimal part.
        /// </summary>
        void CalculAddressThermostat(int z, out string value)
        {
            // Assigned before the try, so the caller receives "" if anything below throws; the
            // other helpers in this file follow the same pattern.
            value = "";
            try
            {
                var x = (Math.Pow(2, 12) * 3);
                
                value = ( x + z).ToString();
            }
            catch (Exception e)
            {
                // Failures are logged with normal priority and the general error code, and are not
                // rethrown.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Sums the 12288 base, n × 256, a fixed 128 and z. For n = 2 and z = 3 that is 12288 + 512
        /// + 128 + 3, returned as "12931". With z below 128 and n below 16, each term stays in its
        /// own bit range of the result.
        /// </summary>
        private void CalculAddressActuatorThermostat(int n, int z, out string value)
        {
            value = "";
            try
            {
                var x = (Math.Pow(2, 12) * 3);
                
                var y = (Math.Pow(2, 8) * n);
                
                var s = Math.Pow(2, 7);
                
                value = (x + y + s + z).ToString();
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Creates nbinstance ObjectSCS entries named theObjectName and appends each to listObject.
        /// Each entry gets one Property per database row for objetId. Values come from the
        /// generated name, the class-level reader, the instance lookup, fixed state tables chosen
        /// by instance index, or the row's default value.
        /// </summary>
        private void BuildPropertyForMultiStateValue(int nbinstance, int objetId, string theObjectName, Peripheral p)
        {
            try
            {
                // The instance index i drives both the generated OBJECT_NAME and the state tables
                // further down.
                for (int i = 0; i < nbinstance; i++)
                {
                    // objectScs is the class field and is replaced on every pass; earlier objects
                    // stay reachable only through listObject.
                    objectScs = new ObjectSCS();
                    objectScs.objectName = theObjectName;
                    // The query runs again for every instance, so each object gets its own freshly
                    // built Property list. Only rows flagged propriete_Obi=1 for this objetId are
                    // included.
                    SQLiteDataReader readerProp = MainWindow.bddProducts.Command("SELECT p.* FROM propriete as p WHERE objet_Id =" + objetId + " AND propriete_Obi=1");
                    List<Property> listProp = new List<Property>();
                    Property propertObj;
                    // When there are no matching rows, the object is still added, with an empty
                    // property list.
                    if (readerProp.HasRows)
                    {
                        while (readerProp.Read())
                        {
                            propertObj = new Property();
                            // Any non-empty label marks the property as updated; an empty label
                            // leaves isUpdate as the new Property holds it.
                            if (readerProp["propriete_Libelle"].ToString() != "")
                            {
                                propertObj.isUpdate = true;
                            }

                            propertObj.name = readerProp["propriete_Nom"].ToString();
                            // This branch is tested first, so a property name containing
                            // OBJECT_NAME never reaches the OTYPE, IDENTIFIER or state branches.
                            if (readerProp["propriete_Nom"].ToString().Contains("OBJECT_NAME"))
                            {
                                string pname = "";
                                // reader here is the class-level reader, not readerProp. It is
                                // read only for object types that reach the fallback branch of
                                // BuildPropertyNameOjectName.
                                BuildPropertyNameOjectName(theObjectName, i, p.reference, reader, out pname);
                                
                                propertObj.value = pname;
                            }

                            else if (readerProp["propriete_Nom"].ToString().Contains(OTYPE) && readerProp["propriete_Nom"].ToString() != "PROP_DALI_OUTPUT_DIMMER_TYPE_ADDRESSING")
                            {
                                // The type id comes from the current row of the class-level
                                // reader. The DALI addressing-type property is excluded here and
                                // falls through to the branches below.
                                propertObj.value = reader["objet_TypeId"].ToString();
                            }

                            else if (readerProp["propriete_Nom"].ToString().Contains(IDENTIFIER))
                            {
                                // For MECHANICAL media, the value is not assigned here and stays
                                // as the new Property holds it.
                                if (p.media != MediaType.MECHANICAL)
                                    propertObj.value = GetInstance(theObjectName);
                            }

                            else if (propertObj.name == "PROP_NUMBER_OF_STATES")
                            {
                                // These index groups match BuildPropertyNameMultistateValue: 0–1
                                // shutters, 2/6/10/14 heating modes, 3/7/11/15 season, 4 the
                                // DND_MUR entry, and 5/9/13/17 fan speeds. Every other index, such
                                // as 8, gets 10. Keep each count in step with the number of
                                // entries in the PROP_STATE_TEXT branch below.
                                if (i == 0 || i == 1)
                                {
                                    propertObj.value = "3";
                                }
                                else if (new List<int>() { 2, 6, 10, 14 }.Contains(i))
                                {
                                    propertObj.value = "6";
                                }
                                else if (new List<int>() { 3, 7, 11, 15 }.Contains(i))
                                {
                                    propertObj.value = "3";
                                }
                                else if (new List<int>() { 4, }.Contains(i))
                                {
                                    propertObj.value = "3";
                                }
                                else if (new List<int>() { 5, 9, 13, 17 }.Contains(i))
                                {
                                    propertObj.value = "4";
                                }
                                else
                                {
                                    propertObj.value = "10";
                                }
                            }
                            else if (propertObj.name == "PROP_STATE_TEXT")
                            {
                                // The texts follow the same index groups as the state counts
                                // above. For example, i = 6 is in the heating group and gets six
                                // entries, matching the count of 6; i = 8 gets the ten generic
                                // values.
                                if (i == 0 || i == 1)
                                {
                                    propertObj.value = "Up;Down;Indeterminate;";
                                }
                                else if (new List<int>() { 2, 6, 10, 14 }.Contains(i))
                                {
                                    propertObj.value = "Comfort;Comfort – 2;Economy;Frost protection;Stop;Manual;";
                                }
                                else if (new List<int>() { 3, 7, 11, 15 }.Contains(i))
                                {
                                    propertObj.value = "Heating;Cooling;Hybrid;";
                                }
                                else if (new List<int>() { 4, }.Contains(i))
                                {
                                    propertObj.value = "Do not disturb;Please make up room;None";
                                }
                                else if (new List<int>() { 5, 9, 13, 17}.Contains(i))
                                {
                                    propertObj.value = "AUTOMATIC;SPEED1;SPEED2;SPEED3";
                                } else
                                {
                                    propertObj.value = "Value1;Value2;Value3;Value4;Value5;Value6;Value7;Value8;Value9;Value10;";
                                }
                            }
                            else if (readerProp["propriete_DefaultValue"].ToString().Equals(""))
                            {
                                // An empty default and a non-empty default both end up as the
                                // column text; this branch only spells out the empty case.
                                propertObj.value = "";
                            }
                            else
                            {
                                propertObj.value = readerProp["propriete_DefaultValue"].ToString();
                            }
                            // Every row yields one Property, including those left without a value,
                            // so the list has one entry per returned row.
                            listProp.Add(propertObj);
                        }
                    }
                    // The list is attached only after the reader loop finishes, and the object is
                    // marked active before it is appended.
                    objectScs.listeProperties = listProp;
                    objectScs.isActif = true;
                    (listObject).Add(objectScs);
                }
            }
            catch (Exception ex)
            {
                // An exception ends the whole loop: objects already added to listObject remain,
                // and later instances are not built.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Maps an object type name and instance index to the OBJECT_NAME value. Some types
        /// delegate to index tables, most use a fixed prefix plus i, and unrecognised types fall
        /// back to the reader's reference_description column. reference is forwarded only to the
        /// binary-value and analog-input helpers.
        /// </summary>
        private void BuildPropertyNameOjectName(string theObjectName, int i, string reference, SQLiteDataReader reader, out string value)
        {
            value = "";
            try
            {
                // The comparisons are exact and case-sensitive. The first six types delegate to
                // helpers that give certain indexes fixed names.
                if (theObjectName == "OBJECT_BINARY_INPUT")
                {
                    BuildPropertyNameBinaryInput(i, out value);
                }
                else if (theObjectName == "OBJECT_BINARY_VALUE")
                {
                    BuildPropertyNameBinaryValue(i, reference, out value);
                }
                else if (theObjectName == "OBJECT_MULTISTATE_VALUE")
                {
                    BuildPropertyNameMultistateValue(i, out value);
                }
                else if (theObjectName == "OBJECT_ANALOG_INPUT")
                {
                    BuildPropertyNameAnalogInput(i, reference, out value);
                }
                else if (theObjectName == "OBJECT_BINARY_OUTPUT")
                {
                    BuildPropertyNameBinaryOutput(i, out value);
                }
                else if (theObjectName == "OBJECT_ANALOG_VALUE")
                {
                    BuildPropertyNameAnalogValue(i, out value);
                }
                else if (theObjectName == "OBJECT_ENERGY")
                {
                    // Plain prefix plus index: i = 3 gives "NRJ_3". Most of the types that follow
                    // use the same pattern with their own prefix.
                    value = "NRJ_" + i;
                }
                else if (theObjectName == "OBJECT_ANALOG_OUTPUT")
                {
                    value = "AO_" + i;
                }
                else if (theObjectName == "OBJECT_MULTISTATE_INPUT")
                {
                    value = "MSI_" + i;
                }
                else if (theObjectName == "OBJECT_MULTISTATE_OUTPUT")
                {
                    value = "MSO_" + i;
                }
                else if (theObjectName == "OBJECT_AUX_INPUT")
                {
                    value = "AUXIN_" + i;
                }
                else if (theObjectName == "OBJECT_RELAY")
                {
                    value = "RELAY_" + i;
                }
                else if (theObjectName == "OBJECT_LOGIC_GATE")
                {
                    value = "LOGICG_" + i;
                }
                else if (theObjectName == "OBJECT_COMPARATOR")
                {
                    value = "COMPAR_" + i;
                }
                else if (theObjectName == "OBJECT_SPECIAL_SHUTTER")
                {
                    // There is no underscore before the index, so i = 2 gives "SPECIAL_S2".
                    value = "SPECIAL_S" + i;
                }
                else if (theObjectName == "OBJECT_OUTPUT_DIMMER_DALI")
                {
                    value = "DALI_" + i;
                }
                else if (theObjectName == "OBJECT_ROOT")
                {
                    value = "ROOT_" + i;
                }
                else if (theObjectName == "OBJECT_FSM")
                {
                    value = "FSM_" + i;
                }
                else if (theObjectName == "OBJECT_FAN")
                {
                    value = "FAN_" + i;
                }
                else if (theObjectName == "OBJECT_THERMOSTAT")
                {
                    value = "THERMOST_" + i ;
                }
                else if (theObjectName == "OBJECT_DEVICE")
                {
                    value = "DEVICE_" + i;
                }
                else if (theObjectName == "OBJECT_DND_MUR_CDE_SCS")
                {
                    value = "DND_MUR_CDE_" + i;
                }
                else if (theObjectName == "OBJECT_DND_MUR_IND_SCS")
                {
                    value = "DND_MUR_IND_" + i;
                }
                else if (theObjectName == "OBJECT_ARITHMETIC")
                {
                    // The index is zero-padded to two digits: i = 3 gives "ARITH_03", while i = 12
                    // gives "ARITH_12".
                    value = "ARITH_" + i.ToString("D2");
                }
                else if (theObjectName == "OBJECT_SCHEDULER")
                {
                    // There is no separator, so i = 1 gives "SCH1".
                    value = "SCH" + i;
                }
                else if (theObjectName == "OBJECT_CLOCK")
                {
                    // The index is ignored, so every clock instance gets the same name.
                    value = "CLOCK";
                }
                else
                {
                    // The fallback reads the current row of the passed reader and turns spaces
                    // into underscores. For example, a description "Wall Unit" with i = 2 becomes
                    // "Wall_Unit_N°_2". A null reader throws here; the catch logs it and value
                    // stays "".
                    value = reader["reference_description"].ToString().Replace(" ", "_") + "_N°_" + i;
                }

            }
            catch (Exception ex)
            {
                
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Indexes 0 and 1 have fixed names. Any other index becomes "BI_" plus the index, e.g. 4
        /// gives "BI_4".
        /// </summary>
        private void BuildPropertyNameBinaryInput(int i, out string value)
        {
            value = "";
            try
            {
                
                if (i == 0)
                {
                    value = "PRESENCE";
                }
                else if (i == 1)
                {
                    value = "GREEN_SENSITIVE";
                }
                else
                {
                    value = "BI_" + i;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Slots 0, 1 and 4–7 get circuit names only when reference equals the description of
        /// RoomControllerReference.RCIP_12; otherwise they get "BV_" plus the index. Slots 2, 3 and
        /// 8–15 get fixed names whatever the reference.
        /// </summary>
        private void BuildPropertyNameBinaryValue(int i, string reference, out string value)
        {
            value = "";
            try
            {
                if (i == 0)
                {
                    if (reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
                    {
                        value = "POWER_CIRCUIT_F0";
                    }
                    else
                    {
                        value = "BV_" + i;
                    }
                }
                else if (i == 1)
                {
                    if (reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
                    {
                        value = "POWER_CIRCUIT_F1";
                    }
                    else
                    {
                        value = "BV_" + i;
                    }
                }
                else if (i == 2)
                {
                    // Indexes 2 and 3 are named the same way for every reference.
                    value = "POWER_CIRCUIT_E0";
                }
                else if (i == 3)
                {
                    value = "POWER_CIRCUIT_E1";
                }
                else if (i == 4)
                {
                    if (reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
                    {
                        value = "LIGHTING_CIRCUIT_D4";
                    }
                    else
                    {
                        value = "BV_" + i;
                    }
                }
                else if (i == 5)
                {
                    if (reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
                    {
                        value = "LIGHTING_CIRCUIT_D3";
                    }
                    else
                    {
                        value = "BV_" + i;
                    }
                }
                else if (i == 6)
                {
                    if (reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
                    {
                        value = "LIGHTING_CIRCUIT_D2";
                    }
                    else
                    {
                        value = "BV_" + i;
                    }
                }
                else if (i == 7)
                {
                    if (reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
                    {
                        value = "LIGHTING_CIRCUIT_D1";
                    }
                    else
                    {
                        value = "BV_" + i;
                    }
                }
                else if (i == 8)
                {
                    // Indexes 8 through 15 get fixed names whatever the reference.
                    value = "LIGHTING_CIRCUIT_C4";
                }
                else if (i == 9)
                {
                    value = "LIGHTING_CIRCUIT_C3";
                }
                else if (i == 10)
                {
                    value = "LIGHTING_CIRCUIT_C2";
                }
                else if (i == 11)
                {
                    value = "LIGHTING_CIRCUIT_C1";
                }
                else if (i == 12)
                {
                    value = "ROOM_SERVICE";
                }
                else if (i == 13)
                {
                    value = "ALARME_SOS_RC";
                }
                else if (i == 14)
                {
                    value = "PMS";
                }
                else if(i == 15)
                {
                    value = "ROOM_GENERIC_SERVICE";
                }
                else
                {
                    // Index 16 and above start as "BV_" plus the index, before the range checks
                    // below replace some of them.
                    value = "BV_" + i;
                }

                // These range checks run after the chain above and overwrite its result; where
                // ranges overlap, the later check wins. The SCS dimmer range depends on the
                // current count in MainWindow.nbinstance. With 8 SCS dimmers, i = 20 gives
                // "DIMMER_SCS_4", i = 50 gives "ACTUATOR_SCS_2" and i = 70 gives "DIMMER_DALI_6".
                if (i >= 16 && i < 16 + MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_DIMMER_SCS.Count)
                {
                    value = "DIMMER_SCS_" + (i - 16);
                }
                if (i >= 64 && i < 80)
                {                    
                    value = "DIMMER_DALI_" + (i -64);
                }
                if (i >= 48 && i < 64)
                {
                    value = "ACTUATOR_SCS_" + (i - 48);
                }
                

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Uses the same index groups as the state tables in BuildPropertyForMultiStateValue. The
        /// suffix is the 1-based position in the group, so i = 10 gives "HEATING_MODE_3" and i = 17
        /// gives "FAN_SPEED_4".
        /// </summary>
        private void BuildPropertyNameMultistateValue(int i, out string value)
        {
            List<int> listHeatingMode = new List<int> { 2, 6, 10, 14 };
            List<int> listSeasonChange = new List<int> { 3, 7, 11, 15 };
            List<int> listSpeedMode = new List<int> { 5, 9, 13, 17 };
            value = "";
            try
            {
                
                // Indexes 0 and 1, and any negative index, get a shutter name with the raw index.
                if (i <= 1)
                {
                    value = "SHUTTER_" + i;
                }
                else if (listHeatingMode.Contains(i))
                {
                    value = "HEATING_MODE_" + (listHeatingMode.IndexOf(i) + 1);
                }
                else if (listSeasonChange.Contains(i))
                {
                    value = "SUMMER_WINTER_" + (listSeasonChange.IndexOf(i) + 1);
                }
                else if (new List<int>() { 4, }.Contains(i))
                {
                    value = "DND_MUR";
                }
                else if (listSpeedMode.Contains(i))
                {
                    value = "FAN_SPEED_" + (listSpeedMode.IndexOf(i) + 1);
                }
                else
                {
                    // Any index outside the groups becomes "MSV_" plus the index, e.g. 8 gives
                    // "MSV_8".
                    value = "MSV_" + i;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Only indexes 8–11 get temperature names, numbered 1–4 in order. For example, i = 9 gives
        /// "AMBIENT_TEMPERATURE_2" and i = 3 gives "AI_3".
        /// </summary>
        private void BuildPropertyNameAnalogInput(int i, string reference, out string value)
        {
            value = "";
            try
            {
                if (i == 8)
                {
                    value = "AMBIENT_TEMPERATURE_1";
                }
                else if (i == 9)
                {
                    value = "AMBIENT_TEMPERATURE_2";
                }
                else if (i == 10)
                {
                    value = "AMBIENT_TEMPERATURE_3";
                }
                else if (i == 11)
                {
                    value = "AMBIENT_TEMPERATURE_4";
                }
                else
                {
                    value = "AI_" + i;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Starts from "BO_" plus the index and lets the checks below overwrite it. The scenario
        /// ranges keep the raw index: i = 3 gives "SCENARIO_3" and i = 7 gives "EXT_SCENARIO_7".
        /// Index 0 and indexes above 15 keep "BO_" plus the index.
        /// </summary>
        private void BuildPropertyNameBinaryOutput(int i, out string value)
        {
            value = "";
            try
            {
                value = "BO_" + i;

                if (i >= 1 && i <= 5)
                {
                    value = "SCENARIO_" + i;
                }
                if (i >= 6 && i <= 10)
                {
                    value = "EXT_SCENARIO_" + i;
                }
                if (i == 11)
                {
                    value = "VKC_DOOR";
                }
                if (i == 12)
                {
                    value = "UNIT_C_F_THERMOSTAT_1";
                }
                if(i == 13)
                {
                    value = "UNIT_C_F_THERMOSTAT_2";
                }
                if (i == 14)
                {
                    value = "UNIT_C_F_THERMOSTAT_3";
                }
                if (i == 15)
                {
                    value = "UNIT_C_F_THERMOSTAT_4";
                }

           
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// The first twenty indexes cycle through five setpoint kinds. i % 5 picks the kind: 0
        /// setpoint, 1 heating minimum, 2 heating maximum, 3 cooling minimum, 4 cooling maximum. i
        /// / 5 + 1 gives the thermostat number, so i = 13 gives
        /// "THERMOSTAT_INT_COOLING_MINIMUM_SETPOINT_3". Index 20 falls to the default and gets
        /// "AV_20".
        /// </summary>
        private void BuildPropertyNameAnalogValue(int i, out string value)
        {
            value = "";

            try
            {
                switch (i)
                {
                    case 0:
                        value = "TEMPERATURE_SETPOINT_1";
                        break;
                    case 5:
                        value = "TEMPERATURE_SETPOINT_2";
                        break;
                    case 10:
                        value = "TEMPERATURE_SETPOINT_3";
                        break;
                    case 15:
                        value = "TEMPERATURE_SETPOINT_4";
                        break;
                    case 1:
                        value = "THERMOSTAT_INT_HEATING_MINIMUM_SETPOINT_1";
                        break;
                    case 6:
                        value = "THERMOSTAT_INT_HEATING_MINIMUM_SETPOINT_2";
                        break;
                    case 11:
                        value = "THERMOSTAT_INT_HEATING_MINIMUM_SETPOINT_3";
                        break;
                     case 16:
                        value = "THERMOSTAT_INT_HEATING_MINIMUM_SETPOINT_4";
                            break;
                    case 2:
                        value = "THERMOSTAT_INT_HEATING_MAXIMUM_SETPOINT_1";
                        break;
                    case 7:
                        value = "THERMOSTAT_INT_HEATING_MAXIMUM_SETPOINT_2";

                        break;
                    case 12:
                        value = "THERMOSTAT_INT_HEATING_MAXIMUM_SETPOINT_3";
                        break;
                    case 17:
                        value = "THERMOSTAT_INT_HEATING_MAXIMUM_SETPOINT_4";
                        break;
                    case 3:
                        value = "THERMOSTAT_INT_COOLING_MINIMUM_SETPOINT_1";
                        break;
                    case 8:
                        value = "THERMOSTAT_INT_COOLING_MINIMUM_SETPOINT_2";
                        break;
                    case 13:
                        value = "THERMOSTAT_INT_COOLING_MINIMUM_SETPOINT_3";
                        break;
                    case 18:
                        value = "THERMOSTAT_INT_COOLING_MINIMUM_SETPOINT_4";
                        break;
                    case 4:
                        value = "THERMOSTAT_INT_COOLING_MAXIMUM_SETPOINT_1";
                        break;
                    case 9:
                        value = "THERMOSTAT_INT_COOLING_MAXIMUM_SETPOINT_2";
                        break;
                    case 14:
                        value = "THERMOSTAT_INT_COOLING_MAXIMUM_SETPOINT_3";
                        break;
                    case 19:
                        value = "THERMOSTAT_INT_COOLING_MAXIMUM_SETPOINT_4";
                        break;
                    default:
                        value = "AV_" + i;
                        break;
                }

                // These checks run after the switch and replace its result. The SCS dimmer block
                // starts at 21, and its length is the current SCS dimmer count. The DALI block
                // covers 53–68 and is checked last, so i = 55 gives "DIMMER_DALI_2" even when the
                // SCS block reaches that far.
                if (i >= 21 && i < 21 + MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_DIMMER_SCS.Count)
                {
                    value = "DIMMER_SCS_" + (i - 21);
                }
                if (i >= 53 && i < 69)
                {
                    value = "DIMMER_DALI_" + (i - 53);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }


        /// <summary>
        /// Files a built object into the collection for its type name. An unrecognised name matches
        /// no case and the object is not filed anywhere. DALI dimmers go through BuildObiDali
        /// instead of a direct add.
        /// </summary>
        private void AddListObi(ObjectSCS objectScs, string objectName)
        {
            try
            {
                switch (objectName)
                {
                    case "OBJECT_AUX_INPUT":
                        // List.Contains uses the element type's equality, so an object already
                        // present under this type is not added a second time.
                        if (!ListObjectAux.Contains(objectScs))
                        {
                            ListObjectAux.Add(objectScs);
                        }
                        break;
                    case "OBJECT_RELAY":
                        if (!ListObjectRelay.Contains(objectScs))
                        {
                            ListObjectRelay.Add(objectScs);
                        }
                        break;
                    case "OBJECT_ENERGY":
                        if (!ListObjectEnergy.Contains(objectScs))
                        {
                            ListObjectEnergy.Add(objectScs);
                        }
                        break;
                    case "OBJECT_LOGIC_GATE":
                        if (!ListObjectLogicGate.Contains(objectScs))
                        {
                            ListObjectLogicGate.Add(objectScs);
                        }
                        break;
                    case "OBJECT_COMPARATOR":
                        if (!ListObjectComparator.Contains(objectScs))
                        {
                            ListObjectComparator.Add(objectScs);
                        }
                        break;
                    case "OBJECT_INPUT_CENTRALIZATION_SCS":
                        if (!ListObjectInputCentralizationScs.Contains(objectScs))
                        {
                            ListObjectInputCentralizationScs.Add(objectScs);
                        }
                        break;
                    case "OBJECT_OUTPUT_ACTUATOR_SCS":
                        if (!ListObjectOutputActuatorScs.Contains(objectScs))
                        {
                            ListObjectOutputActuatorScs.Add(objectScs);
                        }
                        break;
                    case "OBJECT_OUTPUT_DIMMER_SCS":
                        if (!ListObjectDimmer.Contains(objectScs))
                        {
                            ListObjectDimmer.Add(objectScs);
                        }
                        break;
                    case "OBJECT_OUTPUT_SHUTTER_SCS":
                        if (!ListObjectShutter.Contains(objectScs))
                        {
                            ListObjectShutter.Add(objectScs);
                        }
                        break;
                    case "OBJECT_BINARY_INPUT":
                        if (!ListObjectBinaryInput.Contains(objectScs))
                        {
                            ListObjectBinaryInput.Add(objectScs);
                        }
                        break;
                    case "OBJECT_ANALOG_INPUT":
                        if (!ListObjectAnalogInput.Contains(objectScs))
                        {
                            ListObjectAnalogInput.Add(objectScs);
                        }
                        break;
                    case "OBJECT_BINARY_OUTPUT":
                        if (!ListObjectBinaryOutput.Contains(objectScs))
                        {
                            ListObjectBinaryOutput.Add(objectScs);
                        }
                        break;
                    case "OBJECT_DEVICE":
                        if (!ListObjectDevice.Contains(objectScs))
                        {
                            ListObjectDevice.Add(objectScs);
                        }
                        break;

                    case "OBJECT_KEYCARD_SCS":
                        if (!ListObjectKeyCardScs.Contains(objectScs))
                        {
                            ListObjectKeyCardScs.Add(objectScs);
                        }
                        break;
                    case "OBJECT_INPUT_DETECTION_SCS":
                        if (!ListObjectInputDetection.Contains(objectScs))
                        {
                            ListObjectInputDetection.Add(objectScs);
                        }
                        break;
                    case "OBJECT_FSM":
                        if (!ListObjectFsm.Contains(objectScs))
                        {
                            ListObjectFsm.Add(objectScs);
                        }
                        break;
                    case "OBJECT_SPECIAL_SHUTTER":
                        if (!ListObjectSpecialShutter.Contains(objectScs))
                        {
                            ListObjectSpecialShutter.Add(objectScs);
                        }
                        break;
                    case "OBJECT_OUTPUT_DIMMER_DALI":
                        // DALI objects are not just appended: BuildObiDali may also rewrite the
                        // first entry's address and add fifteen more entries.
                        BuildObiDali(objectScs);
                        break;
                    case "OBJECT_THERMOSTAT":
                        if (!ListObjectThermostat.Contains(objectScs))
                        {
                            ListObjectThermostat.Add(objectScs);
                        }
                        break;
                    case "OBJECT_FAN":
                        if (!ListObjectFan.Contains(objectScs))
                        {
                            ListObjectFan.Add(objectScs);
                        }
                        break;
                    case "OBJECT_INPUT_TEMP_PROBE_SCS":
                        if (!ListObjectInputTempProbe.Contains(objectScs))
                        {
                            ListObjectInputTempProbe.Add(objectScs);
                        }
                        break;
                    case "OBJECT_ANALOG_OUTPUT":
                        if (!ListObjectAnalogOutput.Contains(objectScs))
                        {
                            ListObjectAnalogOutput.Add(objectScs);
                        }
                        break;
                    case "OBJECT_ROOT":
                        if (!ListObjectRoot.Contains(objectScs))
                        {
                            ListObjectRoot.Add(objectScs);
                        }
                        break;
                    case "OBJECT_SCHEDULER":
                        if (!ListObjectScheduler.Contains(objectScs))
                        {
                            ListObjectScheduler.Add(objectScs);
                        }
                        break;
                    case "OBJECT_ANALOG_VALUE":
                        if (!ListObjectAnalogValue.Contains(objectScs))
                        {
                            ListObjectAnalogValue.Add(objectScs);
                        }
                        break;
                    case "OBJECT_BINARY_VALUE":
                        if (!ListObjectBinaryValue.Contains(objectScs))
                        {
                            ListObjectBinaryValue.Add(objectScs);
                        }
                        break;
                    case "OBJECT_MULTISTATE_INPUT":
                        if (!ListObjectMultistateInput.Contains(objectScs))
                        {
                            ListObjectMultistateInput.Add(objectScs);
                        }
                        break;
                    case "OBJECT_MULTISTATE_OUTPUT":
                        if (!ListObjectMultistateOutput.Contains(objectScs))
                        {
                            ListObjectMultistateOutput.Add(objectScs);
                        }
                        break;
                    case "OBJECT_MULTISTATE_VALUE":
                        if (!ListObjectMultistateValue.Contains(objectScs))
                        {
                            ListObjectMultistateValue.Add(objectScs);
                        }
                        break;
                    case "OBJECT_INPUT_LUMINOSITY_SCS":
                        if (!ListObjectInputLuminosityScs.Contains(objectScs))
                        {
                            ListObjectInputLuminosityScs.Add(objectScs);
                        }
                        break;
                    case "OBJECT_DND_MUR_CDE_SCS":
                        if (!ListObjectDndMurCdeScs.Contains(objectScs))
                        {
                            ListObjectDndMurCdeScs.Add(objectScs);
                        }
                        break;
                    case "OBJECT_DND_MUR_IND_SCS":
                        if (!ListObjectDndMurIndScs.Contains(objectScs))
                        {
                            ListObjectDndMurIndScs.Add(objectScs);
                        }
                        break;
                    case "OBJECT_THERMOSTAT_INTERFACE_SCS":
                        if (!ListObjectThermostatInterfaceScs.Contains(objectScs))
                        {
                            ListObjectThermostatInterfaceScs.Add(objectScs);
                        }
                        break;
                    case "OBJECT_ARITHMETIC":
                        if (!ListObjectArithmetic.Contains(objectScs))
                        {
                            ListObjectArithmetic.Add(objectScs);
                        }
                        break;
                    case "OBJECT_CLOCK":
                        if (!ListObjectClock.Contains(objectScs))
                        {
                            ListObjectClock.Add(objectScs);
                        }
                        break;
                }

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Adds the object to ListObjectDimmerDali. Then, when the first peripheral of the room
        /// controller has at least 30 outputs, uses the first DALI entry as a template for entries
        /// with addresses 0 to 15.
        /// </summary>
        private void BuildObiDali(ObjectSCS objectScs)
        {
            try
            {
                if (!ListObjectDimmerDali.Contains(objectScs))
                {
                    ListObjectDimmerDali.Add(objectScs);
                }

                // peripherals must have an element at index 0; with an empty list, the indexer
                // throws and the catch below logs it.
                if (MainWindow.listRoomController.room.peripherals[0].listOutput.Count >= 30)
                {

                    ObjectSCS cpy = ListObjectDimmerDali[0];
                    // FindIndex returns -1 when a property name is absent. A -1 address index
                    // makes listProps[propIndexAddress] throw. A -1 name or ID index never matches
                    // j in the loop below, so that property is left as taken from the template.
                    int propIndexName = ListObjectDimmerDali[0].listeProperties.FindIndex(p => p.name == "PROP_DALI_OUTPUT_DIMMER_OBJECT_NAME");
                    int propIndexAddress = ListObjectDimmerDali[0].listeProperties.FindIndex(p => p.name == "PROP_DALI_OUTPUT_DIMMER_ADDRESS");
                    int propIndexID = ListObjectDimmerDali[0].listeProperties.FindIndex(p => p.name == "PROP_DALI_OUTPUT_DIMMER_OBJECT_IDENTIFIER");
                    var listProps = new List<Property>();
                    var prop = new Property();
                    var objScs = new ObjectSCS();

                    // listProps ends up as the template's own list, not a new one, so the address
                    // written back below is "0" both in ListObjectDimmerDali[0] and in cpy.
                    objScs = cpy;
                    listProps = new List<Property>();
                    listProps = cpy.listeProperties;
                    prop = listProps[propIndexAddress];
                    prop.value = 0.ToString();
                    listProps[propIndexAddress] = prop;
                    objScs.listeProperties = listProps;
                    ListObjectDimmerDali[0] = objScs;

                    // Creates fifteen more entries for i = 1 to 15, each taking isActif and
                    // objectName from the template. Each gets an ID and address equal to i. For
                    // example, i = 4 gives ID "4", address "4" and, for OBJECT_OUTPUT_DIMMER_DALI,
                    // the name "DALI_4".
                    for (int i = 1; i < 16; i++)
                    {
                        objScs = new ObjectSCS();
                        objScs.isActif = cpy.isActif;
                        objScs.objectName = cpy.objectName;
                        objScs.listeProperties = new List<Property>();

                        for (int j = 0; j < cpy.listeProperties.Count; j++)
                        {
                            var prp = new Property();
                            // Each property is taken from the template at the same position, so
                            // every new list has the template's property count and order.
                            prp = cpy.listeProperties[j];

                            if (j == propIndexID)
                            {
                                prp.value = i.ToString();
                            }

                            else if (j == propIndexAddress)
                            {
                                prp.value = i.ToString();
                            }

                            else if (j == propIndexName)
                            {
                                string pname = "";
                                // The reader argument is null. It is read only in the fallback
                                // branch, which an object named OBJECT_OUTPUT_DIMMER_DALI never
                                // reaches because it matches its own case first.
                                BuildPropertyNameOjectName(objScs.objectName, i, MainWindow.listRoomController.room.peripherals[0].reference, null, out pname);
                                
                                prp.value = pname;
                                
                            }
                            
                            objScs.listeProperties.Add(prp);
                        }
                        // The new entries go after the template, so with a single starting entry
                        // the list holds addresses 0 to 15 in order.
                        ListObjectDimmerDali.Add(objScs);
                    }
                }

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Scans the whole list and returns true when any entry's productId equals productId, using
        /// ordinal, case-sensitive string equality. A null list throws inside the try; the error is
        /// logged and the method returns false.
        /// </summary>
        private bool TestIfProductExist(string productId, List<productSCS> listProduct)
        {
            bool exist = false;
            try
            {

                foreach (productSCS p in listProduct)
                {
                    // The loop does not stop at the first match, and a later match only sets exist
                    // to true again, so duplicates do not change the result.
                    if (p.productId == productId)
                    {
                        exist = true;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return exist;
        }
        #endregion
    }
}
