/*
 * Manages the instance numbers given to configured objects, using one List<bool> per object kind
 * in the shared MainWindow.nbinstance, where index i is instance i and true means reserved.
 * GetInstancesObject has to run before the others, because they index the lists it creates: it
 * reads each object's instance count from the products database and rebuilds that kind's list as
 * all free. getInstance reserves the lowest free slot, ImportInitialiseInstance marks slots
 * already used by an imported project, and the Release methods clear slots named by
 * Instance.numInstance. VerifIfNbInstanceDispoInfNbInstanceProduct checks whether enough slots are
 * free for a unit count, with a per-reference cap for auxiliary inputs. Each public method catches
 * its own exceptions and passes them to App.managedError at low priority instead of throwing.
 */
using System.Collections.Generic;
using System.Linq;

namespace Product_Configuration_Tool
{
    public partial class AProject
	{
        /// <summary>
        /// Get and count the number of instance GA_SCS and DALI for all peripheral.
        /// </summary>
        public void GetInstancesObject()
        {
            try
            {
                // There is one row per object kind: its name selects which table to rebuild, and
                // objet_NbInstance sets that table's length. Running this again discards every
                // reservation, since each matched list is replaced by a fresh all-free one.
                System.Data.SQLite.SQLiteDataReader rqueteObjet = MainWindow.bddProducts.Command("Select objet_Nom,objet_NbInstance From objet");
                // With no rows, nothing is rebuilt, and the tables keep whatever they held before.
                if (rqueteObjet.HasRows)
                {
                    while (rqueteObjet.Read())
                    {
                        // The count is converted before the switch, so a row whose count is not an
                        // integer throws whatever its name is. The catch then logs it and the rows
                        // after it are never read, while the lists built from earlier rows stay in
                        // place.
                        int NbInstance = System.Convert.ToInt32(rqueteObjet["objet_NbInstance"]);
                        // Names with no case here are skipped. If the table held the same name
                        // twice, the later row's count wins, because its list replaces the first.
                        switch (rqueteObjet["objet_Nom"].ToString())
                        {
                            case "OBJECT_AUX_INPUT":
                                // This empty list is replaced straight away. BuildingListInstance
                                // must assign its out parameter, so it writes a new list of its
                                // own into the MainWindow.nbinstance field. Only the list it
                                // builds survives, and the same holds for every case below.
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_AUX_INPUT = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_AUX_INPUT, NbInstance);
                                break;
                            case "OBJECT_RELAY":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_RELAY = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_RELAY, NbInstance);
                                break;
                            case "OBJECT_ENERGY":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_ENERGY = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_ENERGY, NbInstance);
                                break;
                            case "OBJECT_CALIBRATION_ENERGY":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_CALIBRATION_ENERGY = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_CALIBRATION_ENERGY, NbInstance);
                                break;
                            case "OBJECT_LOGIC_GATE":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_LOGIC_GATE = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_LOGIC_GATE, NbInstance);
                                break;
                            case "OBJECT_COMPARATOR":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_COMPARATOR = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_COMPARATOR, NbInstance);
                                break;
                            case "OBJECT_INPUT_CENTRALIZATION_SCS":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_CENTRALIZATION_SCS = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_CENTRALIZATION_SCS, NbInstance);
                                break;
                            case "OBJECT_OUTPUT_ACTUATOR_SCS":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_ACTUATOR_SCS = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_ACTUATOR_SCS, NbInstance);
                                break;
                            case "OBJECT_OUTPUT_DIMMER_SCS":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_DIMMER_SCS = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_DIMMER_SCS, NbInstance);
                                break;
                            case "OBJECT_OUTPUT_SHUTTER_SCS":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_SHUTTER_SCS = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_SHUTTER_SCS, NbInstance);
                                break;
                            case "OBJECT_BINARY_INPUT":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_BINARY_INPUT = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_BINARY_INPUT, NbInstance);
                                break;
                            case "OBJECT_ANALOG_INPUT":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_ANALOG_INPUT = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_ANALOG_INPUT, NbInstance);
                                break;
                            case "OBJECT_BINARY_OUTPUT":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_BINARY_OUTPUT = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_BINARY_OUTPUT, NbInstance);
                                break;
                            case "OBJECT_DEVICE":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_DEVICE = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_DEVICE, NbInstance);
                                break;
                            case "OBJECT_CALIBRATION_RELAY":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_CALIBRATION_RELAY = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_CALIBRATION_RELAY, NbInstance);
                                break;
                            case "OBJECT_KEYCARD_SCS":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_KEYCARD_SCS = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_KEYCARD_SCS, NbInstance);
                                break;
                            case "OBJECT_INPUT_DETECTION_SCS":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_DETECTION_SCS = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_DETECTION_SCS, NbInstance);
                                break;
                            case "OBJECT_FSM":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_FSM = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_FSM, NbInstance);
                                break;
                            case "OBJECT_SPECIAL_SHUTTER":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_SPECIAL_SHUTTER = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_SPECIAL_SHUTTER, NbInstance);
                                break;
                            case "OBJECT_OUTPUT_DIMMER_DALI":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_DIMMER_DALI = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_DIMMER_DALI, NbInstance);
                                break;
                            case "OBJECT_THERMOSTAT":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_THERMOSTAT = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_THERMOSTAT, NbInstance);
                                break;
                            case "OBJECT_FAN":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_FAN = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_FAN, NbInstance);
                                break;
                            case "OBJECT_INPUT_TEMP_PROBE_SCS":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_TEMP_PROBE_SCS = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_TEMP_PROBE_SCS, NbInstance);
                                break;
                            case "OBJECT_ANALOG_OUTPUT":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_ANALOG_OUTPUT = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_ANALOG_OUTPUT, NbInstance);
                                break;
                            case "OBJECT_ROOT":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_ROOT = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_ROOT, NbInstance);
                                break;
                            case "OBJECT_SCHEDULER":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_SCHEDULER = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_SCHEDULER, NbInstance);
                                break;
                            case "OBJECT_ANALOG_VALUE":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_ANALOG_VALUE = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_ANALOG_VALUE, NbInstance);
                                break;
                            case "OBJECT_BINARY_VALUE":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_BINARY_VALUE = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_BINARY_VALUE, NbInstance);
                                break;
                            case "OBJECT_MULTISTATE_INPUT":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_MULTISTATE_INPUT = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_MULTISTATE_INPUT, NbInstance);
                                break;
                            case "OBJECT_MULTISTATE_OUTPUT":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_MULTISTATE_OUTPUT = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_MULTISTATE_OUTPUT, NbInstance);
                                break;
                            case "OBJECT_MULTISTATE_VALUE":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_MULTISTATE_VALUE = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_MULTISTATE_VALUE, NbInstance);
                                break;
                            case "OBJECT_INPUT_LUMINOSITY_SCS":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_LUMINOSITY_SCS = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_LUMINOSITY_SCS, NbInstance);
                                break;
                            case "OBJECT_DND_MUR_CDE_SCS":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_DND_MUR_CDE_SCS = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_DND_MUR_CDE_SCS, NbInstance);
                                break;
                            case "OBJECT_DND_MUR_IND_SCS":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_DND_MUR_IND_SCS = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_DND_MUR_IND_SCS, NbInstance);
                                break;
                            case "OBJECT_THERMOSTAT_INTERFACE_SCS":
                                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_THERMOSTAT_INTERFACE_SCS = new List<bool>();
                                BuildingListInstance(out MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_THERMOSTAT_INTERFACE_SCS, NbInstance);
                                break;

                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Logging replaces throwing, so a caller cannot tell from this method whether all
                // tables were built.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Building the instance list for all object.
        /// </summary>
        /// <param name="listObject"></param>
        /// <param name="nbMax"></param>
        private void BuildingListInstance(out List<bool> listObject, int nbMax)
        {
            // An out parameter must be assigned before return, so the list is created here and
            // whatever the field held is dropped. An nbMax of 0 or less gives an empty list, in
            // which getInstance finds no free slot and returns -1.
            listObject = new List<bool>();
            for (int i = 0; i < nbMax; i++)
            {
                // Every slot starts free (false). The list length is the instance count, so slot
                // numbers run from 0 to nbMax - 1.
                listObject.Add(false);
            }
        }

		/// <summary>
		/// Get the first unused instance inside the instance list (return = -1 if no instance available)
		/// </summary>
		/// <param name="objectName"></param>
		/// <returns></returns>
		public int getInstance(string objectName)
        {
            // Stays at 0 when objectName matches no case, so an unlisted object kind gets 0 back
            // with nothing reserved.
            int rInstance=0;
            try
            {
                // Only the fourteen kinds in this switch can be reserved here. Kinds such as
                // OBJECT_ENERGY or OBJECT_OUTPUT_DIMMER_DALI get tables from GetInstancesObject
                // but have no case here.
                switch (objectName)
                {
                    case "OBJECT_AUX_INPUT":
                        // IndexOf(false) finds the lowest free slot. For example, [true, true,
                        // false, false] gives 2, slot 2 is then marked true, and the next call
                        // returns 3. When every slot is taken, IndexOf gives -1, which is stored
                        // before the indexer throws ArgumentOutOfRangeException. The catch logs it
                        // and the method returns -1.
                        rInstance = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_AUX_INPUT.IndexOf(false);
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_AUX_INPUT[rInstance] = true;
                        break;
                    case "OBJECT_RELAY":
                        rInstance = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_RELAY.IndexOf(false);
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_RELAY[rInstance] = true;
                        break;
                    case "OBJECT_OUTPUT_ACTUATOR_SCS":
                        rInstance = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_ACTUATOR_SCS.IndexOf(false);
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_ACTUATOR_SCS[rInstance] = true;
                        break;
                    case "OBJECT_INPUT_CENTRALIZATION_SCS":
                        rInstance = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_CENTRALIZATION_SCS.IndexOf(false);
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_CENTRALIZATION_SCS[rInstance] = true;
                        break;
                    case "OBJECT_OUTPUT_DIMMER_SCS":
                        rInstance = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_DIMMER_SCS.IndexOf(false);
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_DIMMER_SCS[rInstance] = true;
                        break;
                    case "OBJECT_OUTPUT_SHUTTER_SCS":
                        rInstance = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_SHUTTER_SCS.IndexOf(false);
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_SHUTTER_SCS[rInstance] = true;
                        break;
                    case "OBJECT_KEYCARD_SCS":
                        rInstance = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_KEYCARD_SCS.IndexOf(false);
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_KEYCARD_SCS[rInstance] = true;
                        break;
                    case "OBJECT_INPUT_DETECTION_SCS":
                        rInstance = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_DETECTION_SCS.IndexOf(false);
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_DETECTION_SCS[rInstance] = true;
                        break;
                    case "OBJECT_DND_MUR_CDE_SCS":
                        rInstance = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_DND_MUR_CDE_SCS.IndexOf(false);
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_DND_MUR_CDE_SCS[rInstance] = true;
                        break;
                    case "OBJECT_DND_MUR_IND_SCS":
                        rInstance = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_DND_MUR_IND_SCS.IndexOf(false);
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_DND_MUR_IND_SCS[rInstance] = true;
                        break;
                    case "OBJECT_THERMOSTAT_INTERFACE_SCS":
                        rInstance = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_THERMOSTAT_INTERFACE_SCS.IndexOf(false);
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_THERMOSTAT_INTERFACE_SCS[rInstance] = true;
                        break;
                    case "OBJECT_SCHEDULER":
                        rInstance = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_SCHEDULER.IndexOf(false);
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_SCHEDULER[rInstance] = true;
                        break;
                    case "OBJECT_INPUT_TEMP_PROBE_SCS":
                        rInstance = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_TEMP_PROBE_SCS.IndexOf(false);
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_TEMP_PROBE_SCS[rInstance] = true;
                        break;
                    case "OBJECT_INPUT_LUMINOSITY_SCS":
                        rInstance = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_LUMINOSITY_SCS.IndexOf(false);
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_LUMINOSITY_SCS[rInstance] = true;
                        break;
                }
            }
            catch (System.Exception ex)
            {
                // A null table also lands here. rInstance is still 0 then, because the IndexOf
                // call threw before assigning.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            return rInstance;
        }

		/// <summary>
        /// Verify if the number of instance available is highter than the number of instance to configure
		/// </summary>
		/// <param name="objectName"></param>
		/// <param name="nbUnit"></param>
		/// <param name="valid"></param>
		public void VerifIfNbInstanceDispoInfNbInstanceProduct(string objectName, int nbUnit, out bool valid)
        {
            // Set before the try, so any exception inside, such as a null table or a failed
            // database query, leaves the answer true after logging.
            valid = true;
            try
            {
                // Number of free instances for the object kind; the test at the end flags the
                // request when this is below nbUnit.
                int Dispo = -1;
                switch (objectName)
                {
                    case "OBJECT_AUX_INPUT":
					    // For auxiliary inputs, the cap can come from the room controller's
					    // reference rather than from the table length. The first peripheral of the
					    // room in MainWindow.listRoomController is taken as the room controller.
					    // With no peripherals, or one without a reference, the plain free-slot
					    // count is used.
					    if (MainWindow.listRoomController.room.peripherals.Any())
					    {
						    Peripheral roomController = MainWindow.listRoomController.room.peripherals.First();
						    if (!string.IsNullOrEmpty(roomController.reference))
						    {
							    // Returns -1 when objet_has_reference gives no usable
							    // OBJECT_AUX_INPUT count for this reference, which falls back to
							    // counting free entries.
							    int nbInstancesMax = GetNbInstancesMaxForReference(roomController);
							    if (nbInstancesMax != -1)
							    {
								    // Reserved slots are counted across the whole table, so the
								    // free figure is the reference cap minus the slots in use, not
								    // the table's false entries. For example, a cap of 8 and a
								    // table of 16 with 3 reserved gives Dispo 5, even though 13
								    // entries are false. If more slots are reserved than the cap
								    // allows, Dispo goes negative and any positive nbUnit fails.
								    int nbInstancesInUse = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_AUX_INPUT.Count(c => c);
								    Dispo = nbInstancesMax - nbInstancesInUse;
							    }
							    else
							    {
								    Dispo = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_AUX_INPUT.Count(c => !c);
							    }
						    }
						    else
						    {
							    Dispo = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_AUX_INPUT.Count(c => !c);
						    }
					    }
					    else
					    {
						    Dispo = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_AUX_INPUT.Count(c => !c);
					    }
					    break;
					case "OBJECT_RELAY":
					    // The other kinds count free entries directly: a table [true, false,
					    // false] gives Dispo 2.
					    Dispo = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_RELAY.Count(c => !c);
					    break;
					case "OBJECT_OUTPUT_ACTUATOR_SCS":
					    Dispo = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_ACTUATOR_SCS.Count(c => !c);
					    break;
					case "OBJECT_INPUT_CENTRALIZATION_SCS":
					    Dispo = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_CENTRALIZATION_SCS.Count(c => !c);
					    break;
					case "OBJECT_OUTPUT_DIMMER_SCS":
					    Dispo = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_DIMMER_SCS.Count(c => !c);
					    break;
					case "OBJECT_OUTPUT_SHUTTER_SCS":
					    Dispo = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_SHUTTER_SCS.Count(c => !c);
					    break;
					case "OBJECT_KEYCARD_SCS":
					    Dispo = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_KEYCARD_SCS.Count(c => !c);
					    break;
					case "OBJECT_INPUT_DETECTION_SCS":
					    Dispo = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_DETECTION_SCS.Count(c => !c);
					    break;
					case "OBJECT_DND_MUR_CDE_SCS":
					    Dispo = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_DND_MUR_CDE_SCS.Count(c => !c);
					    break;
					case "OBJECT_DND_MUR_IND_SCS":
					    Dispo = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_DND_MUR_IND_SCS.Count(c => !c);
					    break;
					case "OBJECT_THERMOSTAT_INTERFACE_SCS":
					    Dispo = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_THERMOSTAT_INTERFACE_SCS.Count(c => !c);
					    break;
					case "OBJECT_INPUT_LUMINOSITY_SCS":
					    Dispo = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_LUMINOSITY_SCS.Count(c => !c);
					    break;
					case "OBJECT_SCHEDULER":
					    Dispo = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_SCHEDULER.Count(c => !c);
					    break;
					case "OBJECT_INPUT_TEMP_PROBE_SCS":
					    Dispo = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_TEMP_PROBE_SCS.Count(c => !c);
					    break;
					default:
					    // Kinds without a table check here get one more than requested, so they
					    // pass for any nbUnit below int.MaxValue. At int.MaxValue, the unchecked
					    // addition wraps to int.MinValue and the request fails.
					    Dispo = nbUnit + 1;
					    break;
				}

                // Equal counts pass: 4 free for 4 units keeps valid true. Only a strict shortfall,
                // such as 3 free for 4 units, sets it false.
                if (Dispo < nbUnit)
                {
                    valid = false;
                }
			}
            catch (System.Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Looks up the OBJECT_AUX_INPUT instance cap tied to the room controller's reference in
        /// objet_has_reference. There is no try here, so query errors reach the caller's catch.
        /// </summary>
        private static int GetNbInstancesMaxForReference(Peripheral roomController)
        {
            // Single quotes in the reference are doubled so the value stays inside its SQL string
            // literal, and a null reference is treated as empty.
            string requete = "Select ohr.objet_NbInstance From objet_has_reference as ohr LEFT JOIN objet as o ON o.objet_Id = ohr.object_Id LEFT JOIN reference as r ON r.reference_Id = ohr.reference_Id WHERE reference_Ref='" + (roomController.reference ?? string.Empty).Replace("'", "''") + "' AND o.objet_nom = 'OBJECT_AUX_INPUT'";
            System.Data.SQLite.SQLiteDataReader reqNbInstance = MainWindow.bddProducts.Command(requete);
            if (reqNbInstance.HasRows)
            {
                while (reqNbInstance.Read())
                {
                    int nbInstancesMax = 0;
                    // Rows whose count does not parse as an integer are skipped. The first row
                    // that parses decides the result, even if later rows hold other counts.
                    if (int.TryParse(reqNbInstance["objet_NbInstance"].ToString(), out nbInstancesMax))
                    {
                        return nbInstancesMax;
                    }
                }
            }
			
			// Pas de nombre d'instance, alors on utilise le nombre d'instance par defaut
			return -1;
        }

		/// <summary>
        /// After importing a project, initializes the GA_SCS and DALI instance inside the instance list.
		/// </summary>
		/// <param name="objectName"></param>
		/// <param name="instance"></param>
		public void ImportInitialiseInstance(string objectName, int instance)
        {
            // The index comes from the imported data and is marked reserved without checking its
            // current state, so marking the same instance twice does no harm. An index outside the
            // table, or a null table, throws; the catch logs it and the slot stays free.
            try
            {
                // Kinds not listed are ignored, so their imported instances are not reserved by
                // this method.
                switch (objectName)
                {
                    case "OBJECT_AUX_INPUT":
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_AUX_INPUT[instance] = true;
                        break;
                    case "OBJECT_RELAY":
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_RELAY[instance] = true;
                        break;
                    case "OBJECT_OUTPUT_ACTUATOR_SCS":
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_ACTUATOR_SCS[instance] = true;
                        break;
                    case "OBJECT_INPUT_CENTRALIZATION_SCS":
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_CENTRALIZATION_SCS[instance] = true;
                        break;
                    case "OBJECT_OUTPUT_DIMMER_SCS":
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_DIMMER_SCS[instance] = true;
                        break;
                    case "OBJECT_OUTPUT_SHUTTER_SCS":
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_SHUTTER_SCS[instance] = true;
                        break;
                    case "OBJECT_KEYCARD_SCS":
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_KEYCARD_SCS[instance] = true;
                        break;
                    case "OBJECT_INPUT_DETECTION_SCS":
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_DETECTION_SCS[instance] = true;
                        break;
                    case "OBJECT_DND_MUR_CDE_SCS":
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_DND_MUR_CDE_SCS[instance] = true;
                        break;
                    case "OBJECT_DND_MUR_IND_SCS":
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_DND_MUR_IND_SCS[instance] = true;
                        break;
                    case "OBJECT_THERMOSTAT_INTERFACE_SCS":
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_THERMOSTAT_INTERFACE_SCS[instance] = true;
                        break;
                    case "OBJECT_SCHEDULER":
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_SCHEDULER[instance] = true;
                        break;
                    case "OBJECT_INPUT_LUMINOSITY_SCS":
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_LUMINOSITY_SCS[instance] = true;
                        break;
                    case "OBJECT_INPUT_TEMP_PROBE_SCS":
                        MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_TEMP_PROBE_SCS[instance] = true;
                        break;

                }
            }
            catch (System.Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

		/// <summary>
        /// Release all instance GA_SCS etant dans un module.
		/// </summary>
		/// <param name="peripheral"></param>
		public void ReleaseInstance(Peripheral peripheral)
        {
            try
            {
                // Stays empty when the reference has no linked object and the peripheral is not a
                // sensor; the switch then matches nothing and no slot is freed.
                string objectName = "";
                string reference = "";
                // The stored reference is first passed through TranslateMechanical, and the
                // products database is queried with the translated form.
                MainWindow.translatorManager.TranslateMechanical(out reference, peripheral.reference);
                // Quotes are doubled as in GetNbInstancesMaxForReference, and the WHERE clause
                // also requires a non-empty object link.
                System.Data.SQLite.SQLiteDataReader Requete = MainWindow.bddProducts.Command("Select o.objet_Nom From objet_has_reference as ohr LEFT JOIN objet as o ON o.objet_Id = ohr.object_Id LEFT JOIN reference as r ON r.reference_Id = ohr.reference_Id WHERE reference_Ref='" + (reference ?? string.Empty).Replace("'", "''") + "' AND object_Id!=''");
                if (Requete.HasRows)
                {
                    // Each row overwrites objectName, so if a reference is linked to several
                    // objects, only the last row read decides which table is released.
                    while (Requete.Read())
                    {
                        objectName = Requete["objet_Nom"].ToString();
                    }
                }

                // Sensors release from the detection table whatever the database returned, because
                // this override comes after the query.
                if (peripheral.type == PeripheralType.Sensor)
                {
                    objectName = "OBJECT_INPUT_DETECTION_SCS";
                }

                switch (objectName)
                {
                    case "OBJECT_AUX_INPUT":
                        // Only listinput is released; instances held in listOutput or
                        // listPositionInRc are not freed by this method.
                        ReleaseListInstance(peripheral.listinput, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_AUX_INPUT);
                        break;
                    case "OBJECT_RELAY":
                        ReleaseListInstance(peripheral.listinput, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_RELAY);
                        break;
                    case "OBJECT_OUTPUT_ACTUATOR_SCS":
                        ReleaseListInstance(peripheral.listinput, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_ACTUATOR_SCS);
                        break;
                    case "OBJECT_INPUT_CENTRALIZATION_SCS":
                        ReleaseListInstance(peripheral.listinput, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_CENTRALIZATION_SCS);
                        break;
                    case "OBJECT_OUTPUT_DIMMER_SCS":
                        ReleaseListInstance(peripheral.listinput, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_DIMMER_SCS);
                        break;
                    case "OBJECT_OUTPUT_SHUTTER_SCS":
                        ReleaseListInstance(peripheral.listinput, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_OUTPUT_SHUTTER_SCS);
                        break;
                    case "OBJECT_KEYCARD_SCS":
                        ReleaseListInstance(peripheral.listinput, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_KEYCARD_SCS);
                        break;
                    case "OBJECT_INPUT_DETECTION_SCS":
                        ReleaseListInstance(peripheral.listinput, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_DETECTION_SCS);
                        break;
                    case "OBJECT_DND_MUR_CDE_SCS":
                        ReleaseListInstance(peripheral.listinput, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_DND_MUR_CDE_SCS);
                        break;
                    case "OBJECT_DND_MUR_IND_SCS":
                        ReleaseListInstance(peripheral.listinput, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_DND_MUR_IND_SCS);
                        break;
                    case "OBJECT_THERMOSTAT_INTERFACE_SCS":
                        ReleaseListInstance(peripheral.listinput, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_THERMOSTAT_INTERFACE_SCS);
                        break;
                    case "OBJECT_SCHEDULER":
                        ReleaseListInstance(peripheral.listinput, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_SCHEDULER);
                        break;
                    case "OBJECT_INPUT_LUMINOSITY_SCS":
                        ReleaseListInstance(peripheral.listinput, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_LUMINOSITY_SCS);
                        break;
                    case "OBJECT_INPUT_TEMP_PROBE_SCS":
                        ReleaseListInstance(peripheral.listinput, MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_TEMP_PROBE_SCS);
                        break;
                }
            }
            catch (System.Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Release a list instance inside its class.
        /// </summary>
        /// <param name="listInstance"></param>
        /// <param name="listObjectInstance"></param>
        public void ReleaseListInstance(List<Instance> listInstance, List<bool> listObjectInstance)
        {
            try
            {
                // Each numInstance is converted to int and used as an index into the given table.
                // A value that does not parse, or lies outside the table, throws and ends the
                // loop: instances before it are already freed, and those after it stay reserved.
                // Freeing a slot that is already free changes nothing.
                foreach (Instance item in listInstance)
                {
                    listObjectInstance[System.Convert.ToInt32(item.numInstance)] = false;
                }
            }
            catch (System.Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Release an instance inside the list instance
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="listObjectInstance"></param>
        public void ReleaseAInstance(Instance instance, List<bool> listObjectInstance)
        {
            try
            {
                // Single-slot form of ReleaseListInstance: numInstance "3" sets entry 3 to false.
                // A bad or out-of-range value is logged and nothing changes.
                listObjectInstance[System.Convert.ToInt32(instance.numInstance)] = false;
            }
            catch (System.Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Frees one luminosity instance without being told which: the lowest reserved slot. For
        /// example, [false, true, true] becomes [false, false, true].
        /// </summary>
        public void ReleaseListInstanceLuminosity()
        {
            try
            {
                // With nothing reserved, IndexOf gives -1 and the indexer throws; the catch logs
                // it and the table is unchanged.
                int i = MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_LUMINOSITY_SCS.IndexOf(true);
                MainWindow.nbinstance.LIST_NB_INSTANCE_OBJECT_INPUT_LUMINOSITY_SCS[i] = false;
            }
            catch (System.Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
    }
}
