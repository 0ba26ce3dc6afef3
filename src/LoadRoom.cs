/*
 * Loads the saved configuration of one flow controller into the shared
 * MainWindow.listRoomController state. It also creates any missing database rows that the loaded
 * peripherals need. LoadFromDatabase drives the whole load: it resets the room collections, then
 * walks each peripheral. For each one it seeds default parameters and builds first-time room
 * controller content through BuildRoomControllerInitialContext and buildingListOutputRC. It also
 * registers OBI object instances with the project. Next it raises the shared fileObiRC address
 * counters past addresses already in use and copies the remaining room sections. Finally it
 * deletes the stored "1A"/"2A" input and scenario instance rows of Interrupteur peripherals.
 */
using static Product_Configuration_Tool.AProject;
using static Product_Configuration_Tool.ManagedError;
using Product_Configuration_Tool.ClassesRessouces.Parameters;
using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.DataModel;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;

namespace Product_Configuration_Tool
{
	public class LoadRoom
	{
		/// <summary>
		/// Expects MainWindow.listRoomController.room, MainWindow.bddProducts and
		/// MainWindow.fileObiRC to exist already. Any exception is logged at low priority and ends
		/// the load early, so the room may be left partly filled, for example with peripherals but
		/// with the scenarios list still empty.
		/// </summary>
		public void LoadFromDatabase(int flowControllerId)
		{
			try
			{
				// The three collections are replaced before anything else, so a load never appends
				// to a previous room's data.
				MainWindow.listRoomController.room.peripherals = new List<AProject.Peripheral>();
				MainWindow.listRoomController.room.scenarios = new List<Scenario>();
				MainWindow.listRoomController.room.supervisions = new List<ModuleValueSupervision>();

				// A single read provides note, time zone, pms, peripherals, scenarios, links,
				// supervisions and the system management and transfer syntheses.
				FlowController flowController = DataAccessTool.GetFlowController(flowControllerId);

				MainWindow.listRoomController.room.Note = flowController.Note;
				MainWindow.listRoomController.room.TimeZone = flowController.TimeZone;

				MainWindow.listRoomController.room.pms = default(Pms);
				MainWindow.listRoomController.room.pms = flowController.pms;

				// Counts thermostats in peripheral order so that each one gets the next instance
				// number: the first is 0, the second 1, and so on.
				int instanceDebug = 0;

				for (int k = 0; k < flowController.peripherals.Count; k++)
				{
					AProject.Peripheral peripheral = flowController.peripherals[k];

					// Runs before the room controller build and the OBI registration, so an SCS
					// peripheral gets its default parameter rows the first time it is loaded.
					CreateParametersIfNotExistForPeripheral(peripheral);

					MainWindow.listRoomController.room.peripherals.Add(peripheral);

					// A room controller with no OBI objects, outputs, inputs or positions has
					// never been set up. It gets its inputs, outputs and objects generated and
					// stored here.
					if (peripheral.media == MediaType.ROOMCONTROLLER && peripheral.listObjectObi.Count == 0 && peripheral.listOutput.Count == 0 && peripheral.listinput.Count == 0 && peripheral.listPositionInRc.Count == 0)
					{
						peripheral = this.BuildRoomControllerInitialContext(peripheral);
						// The built peripheral goes back into the last list slot, which is the one
						// just added. The list then holds the version with ids and objects, not
						// the one read from the database.
						MainWindow.listRoomController.room.peripherals[MainWindow.listRoomController.room.peripherals.Count - 1] = peripheral;
					}
					if (peripheral.media != MediaType.ROOMCONTROLLER)
					{
						string ObjectName = "";
						string bddRefObject = "";

						// Converts the peripheral's reference into the reference text used by the
						// product database. The result comes back through the out parameter.
						MainWindow.translatorManager.TranslateMechanical(out bddRefObject, peripheral.reference);

						// Single quotes in the reference are doubled so that the SQL string
						// literal stays closed. Only the first matching object name is read; the
						// loop breaks after one row.
						SQLiteDataReader reader = MainWindow.bddProducts.Command("Select o.objet_Nom From objet_has_reference as ohr LEFT JOIN objet as o ON o.objet_Id = ohr.object_Id LEFT JOIN reference as r ON r.reference_Id = ohr.reference_Id WHERE reference_Ref='" + (bddRefObject ?? "").Replace("'", "''") + "' AND object_Id!=''");
						if (reader.HasRows)
						{
							while (reader.Read())
							{
								ObjectName = reader["objet_Nom"].ToString();
								break;
							}
						}

						// When the product database has no object for this reference, ObjectName
						// stays empty and no instance is registered for the peripheral.
						if (ObjectName.Length > 0)
						{
							// Thermostats use the running counter as their instance number instead
							// of any number stored on their inputs or outputs.
							if (peripheral.type == PeripheralType.Thermostat)
							{
								MainWindow.listRoomController.menu.projet.ImportInitialiseInstance(ObjectName, instanceDebug);
								instanceDebug++;
							}

							else
							{
								// Input peripherals register one instance per stored input, using
								// the instance number text converted to an int.
								if (peripheral.InputOrOutput == TypeInOut.In)
								{
									foreach (AProject.Instance listeInstance in peripheral.listinput)
									{
										MainWindow.listRoomController.menu.projet.ImportInitialiseInstance(ObjectName, Convert.ToInt32(listeInstance.numInstance));
									}
								}
								else
								{
									// These references describe outputs that can pair into
									// shutters, so each output gets its SCS object type from its
									// mode instead of the reference's object.
									if ((peripheral.reference == "F411/2 Shutter")
											|| (peripheral.reference == "003842 Shutter")
											|| (peripheral.reference == "003842")
											|| (peripheral.reference == "F411/2")
											|| (peripheral.reference == "F411U2")
											|| (peripheral.reference == "003848")
											|| (peripheral.reference == "003844")
											|| (peripheral.reference == "F411/1N")
											|| (peripheral.reference == "F411U1")
										  || (peripheral.reference == "003847")
											|| (peripheral.reference == "F411/4 Shutter")
											|| (peripheral.reference == "F411/4")
											|| (peripheral.reference == "003844 Shutter"))
									{
										for (int i = 0; i < peripheral.listOutput.Count; i++)
										{
											// Trace for outputs [Shutter, Actuator, Actuator]:
											// index 0 registers a shutter object. Index 1 is
											// skipped because the output before it is a Shutter.
											// Index 2 registers an actuator object.
											if (peripheral.listOutput[i].choiceOfModeOfUse == "Actuator")
											{
												if (i != 0)
												{
													// An actuator placed right after a shutter output is
													// skipped, so a shutter pair produces a single
													// object.
													if (peripheral.listOutput[i - 1].choiceOfModeOfUse != "Shutter")
													{
														MainWindow.listRoomController.menu.projet.ImportInitialiseInstance("OBJECT_OUTPUT_ACTUATOR_SCS", Convert.ToInt32(peripheral.listOutput[i].instance.numInstance));
													}
												}
												else
												{
													MainWindow.listRoomController.menu.projet.ImportInitialiseInstance("OBJECT_OUTPUT_ACTUATOR_SCS", Convert.ToInt32(peripheral.listOutput[i].instance.numInstance));
												}
											}
											else
											{
												// Any mode other than "Actuator" is registered as a
												// shutter object.
												MainWindow.listRoomController.menu.projet.ImportInitialiseInstance("OBJECT_OUTPUT_SHUTTER_SCS", Convert.ToInt32(peripheral.listOutput[i].instance.numInstance));
											}
										}
									}
									else
									{
										// Other output peripherals register the reference's object
										// once per output, keyed by each output's instance number.
										foreach (Output output in peripheral.listOutput)
										{
											MainWindow.listRoomController.menu.projet.ImportInitialiseInstance(ObjectName, Convert.ToInt32(output.instance.numInstance));
										}
									}
								}
							}
						}
					}
				}

				// Raises the shared OBI address counters so that objects created later do not
				// reuse an address already taken by a loaded SCS peripheral.
				foreach (AProject.Peripheral periph in MainWindow.listRoomController.room.peripherals)
				{
					if (periph.media == MediaType.SCS && periph.listObjectObi.Count > 0)
					{
						ObjectSCS objSCS = periph.listObjectObi[periph.listObjectObi.Count - 1];

						// The address is read from the last OBI object's first property whose name
						// contains "ADDRESS". The object family, however, is decided by the first
						// OBI object.
						int addressObj = Convert.ToInt32(objSCS.listeProperties.Find(p => p.name.Contains("ADDRESS")).value);

						// Each family has its own counter, which moves only upward. For example,
						// with ADDR at 5, a loaded address of 7 sets it to 8, while a loaded
						// address of 3 leaves it at 5.
						if(periph.listObjectObi[0].objectName == "OBJECT_INPUT_CENTRALIZATION_SCS")
						{
							if (addressObj >= MainWindow.fileObiRC.ADDR)
							{
								MainWindow.fileObiRC.ADDR = addressObj + 1;
							}
						}
						else if(periph.listObjectObi[0].objectName == "OBJECT_KEYCARD_SCS")
						{
							if (addressObj >= MainWindow.fileObiRC.adressKeyCard)
							{
								MainWindow.fileObiRC.adressKeyCard = addressObj + 1;
							}
						}
						else if(periph.listObjectObi[0].objectName == "OBJECT_DND_MUR_CDE_SCS" || periph.listObjectObi[0].objectName == "OBJECT_DND_MUR_IND_SCS")
						{
							if (addressObj >= MainWindow.fileObiRC.adressAccessCode)
							{
								MainWindow.fileObiRC.adressAccessCode = addressObj + 1;
							}
						}
						else if (periph.listObjectObi[0].objectName != "OBJECT_THERMOSTAT_INTERFACE_SCS" && periph.listObjectObi[0].objectName != "OBJECT_THERMOSTAT_SLAVE_INTERFACE_SCS" && addressObj >= MainWindow.fileObiRC.adress)
						{
							MainWindow.fileObiRC.adress = addressObj + 1;
						}
					}
				}

				// These sections are assigned as read, after the peripheral pass, so the address
				// counters above see only peripherals.
				MainWindow.listRoomController.room.scenarios = flowController.scenarios;
				MainWindow.listRoomController.room.advancedLinks = flowController.advancedLinks;
				MainWindow.listRoomController.room.VirtualKeycard = DataAccessTool.GetVirtualKeycardByFlowControllerId(flowControllerId);
				MainWindow.listRoomController.room.schedulers = DataAccessTool.GetSchedulers(flowControllerId);
				// Pms is fetched again by flow controller id, and this value replaces the one
				// copied from the flow controller earlier.
				MainWindow.listRoomController.room.pms = DataAccessTool.GetPmsByflowControllerId(flowControllerId);
				MainWindow.listRoomController.room.externalScenario = DataAccessTool.GetExternalScenarioByflowControllerId(flowControllerId);

				// System management and transfer are written to listRoomController itself, not to
				// its room.
				LoadSystemManagement(flowController.SystemManagementSynthesis);

				LoadTransfer(flowController.TransferSynthesis);

				MainWindow.listRoomController.room.supervisions = flowController.supervisions;

				// delete duplicate inputs instance
				List<int> toDeleteIndexesInstances = new List<int>();
				List<int> toDeleteCountId = new List<int>();
				// Only Interrupteur peripherals are checked. Their input instances named "1A" or
				// "2A" are collected by instanceId and removed from the database in a single bulk
				// call.
				foreach (AProject.Peripheral periph in MainWindow.listRoomController.room.peripherals)
				{
					List<Instance> tempInstance = new List<Instance>();
					if (periph.type == PeripheralType.Interrupteur)
						tempInstance = periph.listinput.FindAll(inst => inst.name == "1A" || inst.name == "2A");
					foreach (Instance item in tempInstance)
					{
						toDeleteIndexesInstances.Add(item.instanceId);
					}
				}
				// The bulk delete is skipped when nothing was collected.
				if (toDeleteIndexesInstances.Count > 0)
				{
					DataAccessTool.DeleteBulkInputInstance(toDeleteIndexesInstances);
				}

				//Delete duplicate scenario instance
				foreach (AProject.Scenario scenario in MainWindow.listRoomController.room.scenarios)
				{
					List<InputInstanceSelected> tempIInstancenputInstance = new List<InputInstanceSelected>();
					// Index values -1 to -4 are excluded before indexing, so only scenarios whose
					// indexPeripheral is a position in the peripherals list look up a peripheral.
					if (scenario.indexPeripheral != -1 && scenario.indexPeripheral != -2 && scenario.indexPeripheral != -3 && scenario.indexPeripheral != -4)
					{
						// Selected inputs named "1A" or "2A" on Interrupteur peripherals are
						// collected by inputInstanceSelectedId and deleted in bulk below.
						if (MainWindow.listRoomController.room.peripherals[scenario.indexPeripheral].type == PeripheralType.Interrupteur)
							tempIInstancenputInstance = scenario.selectedInputInstance.FindAll(instSelect => instSelect.inputInstanceName == "1A" || instSelect.inputInstanceName == "2A");
						foreach (InputInstanceSelected item in tempIInstancenputInstance)
						{
							toDeleteCountId.Add(item.inputInstanceSelectedId);
						}
					}
						
				}
				if (toDeleteCountId.Count > 0)
				{
					DataAccessTool.DeleteBulkScenarioInstance(toDeleteCountId);
				}
			}
			catch (Exception exception)
			{
				App.managedError.Erreur(Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exception,null);
			}
		}

		/// <summary>
		/// Seeds stored parameter settings for an SCS peripheral that has none yet. Peripherals
		/// that already have settings are left unchanged, so repeated loads do not add rows twice.
		/// </summary>
		private void CreateParametersIfNotExistForPeripheral(AProject.Peripheral periph)
		{
			if(periph.media == MediaType.SCS && !DataAccessTool.IsUserSettingsExistOnPeripheral(periph.peripheralId))
			{
				// The default parameter list depends on both the reference and the peripheral
				// type. An empty list means nothing is written.
				List<ParameterSetting> parametersList = KOParameters.getParameterList4Reference(MainWindow.bddProducts, periph.reference, periph.type);

				if(parametersList.Any())
				{
					DataAccessTool.CreateBulkParameterSettings(periph.peripheralId, parametersList);
				}

			}
		}

		/// <summary>
		/// Copies the system management synthesis into listRoomController field by field. The
		/// target is reset first, so no value from an earlier load survives.
		/// </summary>
		private void LoadSystemManagement(SystemManagement systemManagement)
		{
			try
			{
				MainWindow.listRoomController.systemManagement = default(SystemManagement);
				MainWindow.listRoomController.systemManagement.systemManagementId = systemManagement.systemManagementId;
				MainWindow.listRoomController.systemManagement.isStatic = systemManagement.isStatic;
				MainWindow.listRoomController.systemManagement.ipMaskAddress = systemManagement.ipMaskAddress;
				// An empty mask also clears the IP address, so an address is never kept without
				// its mask.
				if (MainWindow.listRoomController.systemManagement.ipMaskAddress == "")
					MainWindow.listRoomController.systemManagement.ipAddress = "";
				else
					MainWindow.listRoomController.systemManagement.ipAddress = systemManagement.ipAddress;
				MainWindow.listRoomController.systemManagement.gateway = systemManagement.gateway;
				MainWindow.listRoomController.systemManagement.dnsServer = systemManagement.dnsServer;
				// The BACnet instance is copied only when its text form is not empty. Otherwise
				// the value from the reset above stays.
				if (!String.IsNullOrEmpty(systemManagement.bacnetInstance.ToString()))
				{
					MainWindow.listRoomController.systemManagement.bacnetInstance = Convert.ToInt32(systemManagement.bacnetInstance);
				}
				MainWindow.listRoomController.systemManagement.isSntp = systemManagement.isSntp;
				MainWindow.listRoomController.systemManagement.sntpServer = systemManagement.sntpServer;
				MainWindow.listRoomController.systemManagement.flowControllerId = systemManagement.flowControllerId;
				MainWindow.listRoomController.systemManagement.isBacnetOpen = systemManagement.isBacnetOpen;
			}
			catch (Exception exception)
			{
				App.managedError.Erreur(Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exception, null);
			}
		}

		/// <summary>
		/// Resets listRoomController.transfert and then copies each transfer field from the loaded
		/// synthesis. Any exception is logged and leaves the copy partly done.
		/// </summary>
		private void LoadTransfer(Transfert transfer)
		{
			try
			{
				MainWindow.listRoomController.transfert = default(Transfert);
				MainWindow.listRoomController.transfert.transferId = transfer.transferId;
				MainWindow.listRoomController.transfert.connectionStatus = transfer.connectionStatus;
				MainWindow.listRoomController.transfert.fileTransfert = transfer.fileTransfert;
				MainWindow.listRoomController.transfert.reset = transfer.reset;
				MainWindow.listRoomController.transfert.scsConf = transfer.scsConf;
				MainWindow.listRoomController.transfert.test = transfer.test;
				MainWindow.listRoomController.transfert.flowControllerId = transfer.flowControllerId;
			}
			catch (Exception exception)
			{
				App.managedError.Erreur(Priority_error.Priority_Low, Code_error.CodeErreurGenerale, exception, null);
			}
		}

		/// <summary>
		/// Converts output numbers such as "A" or "C1" into instance numbers for the two room
		/// controller models. Only buildingListOutputRC uses it.
		/// </summary>
		FileMap fileMap = new FileMap();

		/// <summary>
		/// First-time setup of a room controller peripheral. It generates the inputs, outputs, OBI
		/// objects and properties, inserts them, and reads them back so that they carry database
		/// ids. On an exception the peripheral is returned as far as it got.
		/// </summary>
		private AProject.Peripheral BuildRoomControllerInitialContext(AProject.Peripheral inputPeripheral)
		{
			AProject.Peripheral peripheralBuilded = inputPeripheral;
			try
			{
				string reference = peripheralBuilded.reference;

				// Reads the reference row from the product database. Setup runs once for each row
				// returned, and nothing happens when the reference is unknown.
				SQLiteDataReader readerGetInfoForRoomControllerPeripheral = MainWindow.bddProducts.Command("Select r.reference_Id, reference_description, r.reference_Ref, r.reference_Nb From reference as r Where r.reference_Ref='" + (reference ?? "").Replace("'", "''") + "'");
				if (readerGetInfoForRoomControllerPeripheral.HasRows)
				{
					while (readerGetInfoForRoomControllerPeripheral.Read())
					{
						if (peripheralBuilded.info == null)
						{
							// The default name combines a prefix with the current peripheral
							// count. The peripheral was added to the room before this call, so
							// when it is the only one the name ends in "1".
							peripheralBuilded.info = MainWindow.translatorManager.translatorManagerVariables.defaultRoomControllerPrefix + MainWindow.listRoomController.room.peripherals.Count.ToString();
						}

						// The unit count comes from the reference row, and the unit offset always
						// starts at 0.
						peripheralBuilded.periphUnits.nbOfUnits = Convert.ToInt32(readerGetInfoForRoomControllerPeripheral["reference_Nb"]);
						peripheralBuilded.periphUnits.unitOffset = 0;


						int inputsCount = 0;
						int ref_id = Convert.ToInt32(readerGetInfoForRoomControllerPeripheral["reference_Id"]);

						List<AProject.Instance> peripheralInputs = new List<AProject.Instance>();

						// Gets how many auxiliary inputs this reference offers. If several rows
						// match, the last one read wins, and with no rows the count stays 0.
						SQLiteDataReader readerCountAuxInput = MainWindow.bddProducts.Command("Select ohr.objet_NbInstance From objet_has_reference ohr INNER JOIN objet ob on ob.objet_Id = ohr.object_Id Where ob.objet_Nom='OBJECT_AUX_INPUT' AND ohr.reference_Id=" + ref_id.ToString());

						if (readerCountAuxInput.HasRows)
						{
							while (readerCountAuxInput.Read())
							{
								inputsCount = Convert.ToInt32(readerCountAuxInput["objet_NbInstance"]);
							}
						}

						List<AProject.Instance> tempInputsInstance = new List<AProject.Instance>();
						// RCIP_12 splits its inputs evenly into a G group and an H group. A count
						// of 8 gives G1–G4 and H1–H4, and an odd count such as 7 gives three of
						// each.
						if (peripheralBuilded.reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
						{
							for (int i = 1; i <= (inputsCount / 2); i++)
							{
								AProject.Instance instance;
								instance = default(AProject.Instance);
								instance.peripheralId = peripheralBuilded.peripheralId;
								instance.name = "G" + i.ToString();
								// The instance number is the InstanceRcInput enum value whose
								// member name matches, such as "G1". A name with no matching
								// member throws, and the catch below takes over.
								instance.numInstance = Convert.ToInt32((InstanceRcInput)Enum.Parse(typeof(InstanceRcInput), instance.name)).ToString();

								tempInputsInstance.Add(instance);

							}
							for (int i = 1; i <= (inputsCount / 2); i++)
							{
								AProject.Instance instance;
								instance = default(AProject.Instance);
								instance.peripheralId = peripheralBuilded.peripheralId;
								instance.name = "H" + i.ToString();
								instance.numInstance = Convert.ToInt32((InstanceRcInput)Enum.Parse(typeof(InstanceRcInput), instance.name)).ToString();

								tempInputsInstance.Add(instance);
							}
						}
						else if (peripheralBuilded.reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_8))
						{
							// RCIP_8 puts all of its inputs in the G group, G1 through the count.
							// Any other reference gets no inputs at all.
							for (int i = 1; i <= inputsCount; i++)
							{
								AProject.Instance instance;
								instance = default(AProject.Instance);
								instance.peripheralId = peripheralBuilded.peripheralId;
								instance.name = "G" + i.ToString();
								instance.numInstance = Convert.ToInt32((InstanceRcInput)Enum.Parse(typeof(InstanceRcInput), instance.name)).ToString();

								tempInputsInstance.Add(instance);
							}
						}

						// The inputs are inserted and then read back, so each one in memory
						// carries its database instanceId. The later "1A"/"2A" cleanup relies on
						// that id.
						DataAccessTool.CreateBulkInputInstance(tempInputsInstance);

						List<AProject.Instance> getInputsInstanceList = DataAccessTool.GetInputInstances(peripheralBuilded.peripheralId);

						for (int i = 0; i < getInputsInstanceList.Count(); i++)
						{
							AProject.Instance instance;
							instance = default(AProject.Instance);
							instance.name = getInputsInstanceList[i].name;
							instance.numInstance = getInputsInstanceList[i].numInstance;
							instance.instanceId = getInputsInstanceList[i].instanceId;
							peripheralInputs.Add(instance);
						}

						// Positions start empty. The input list is replaced by the stored copies,
						// which keep only name, instance number and id.
						peripheralBuilded.listPositionInRc = new List<AProject.Instance>();

						peripheralBuilded.listinput = peripheralInputs;

						// Outputs are generated from the reference, stored, and then reloaded so
						// that the peripheral holds the stored versions with their ids.
						DataAccessTool.CreateBulkOutputInstance(this.buildingListOutputRC(peripheralBuilded));

						peripheralBuilded.listOutput = DataAccessTool.GetOutputInstances(peripheralBuilded.peripheralId);

						// The OBI object list is built from the reference and the peripheral,
						// which already has its inputs and outputs at this point.
						peripheralBuilded.listObjectObi = MainWindow.fileObiRC.BuildingFile(peripheralBuilded.reference, "", peripheralBuilded);

						List<ObjectSCS> insertListObject = new List<ObjectSCS>();

						for (int i = 0; i < peripheralBuilded.listObjectObi.Count; i++)
						{
							ObjectSCS itemInsert = peripheralBuilded.listObjectObi[i];
							// Each object is stamped with the peripheral id before the bulk
							// insert.
							itemInsert.peripheralId = peripheralBuilded.peripheralId;
							insertListObject.Add(itemInsert);

						}

						DataAccessTool.CreateBulkObjectObi(insertListObject);

						// The stored objects are matched to the built ones by list position, which
						// assumes that the read returns them in insertion order and in the same
						// count.
						List<ObjectSCS> getListObject = DataAccessTool.GetObjectObis(peripheralBuilded.peripheralId);

						List<Property> insertProperties = new List<Property>();
						for (int i = 0; i < peripheralBuilded.listObjectObi.Count; i++)
						{
							ObjectSCS itemInsert = peripheralBuilded.listObjectObi[i];
							// The database id is given to the object and to each of its properties
							// through objectObiId, and all properties are inserted in one bulk
							// call.
							itemInsert.objectSCSId = getListObject[i].objectSCSId;

							for (int j = 0; j < itemInsert.listeProperties.Count; j++)
							{
								Property property;
								property = default(Property);
								property = itemInsert.listeProperties[j];
								property.objectObiId = itemInsert.objectSCSId;
								insertProperties.Add(property);
							}

							peripheralBuilded.listObjectObi[i] = itemInsert;

						}

						DataAccessTool.CreateBulkObjectObiProperty(insertProperties);

						List<ObjectSCS> objectSCS = DataAccessTool.GetObjectObis(peripheralBuilded.peripheralId);

						// The final object list comes from one more read. Only id, active flag,
						// name and the property id, name, value and update flag are copied over,
						// and all other fields stay at their defaults.
						List<ObjectSCS> tempObjectObis = DataAccessTool.GetObjectObis(peripheralBuilded.peripheralId);

						List<ObjectSCS> toReturnObjectObisList = new List<ObjectSCS>();

						foreach (var item in tempObjectObis)
						{
							ObjectSCS tempObjectObi;
							tempObjectObi = default(ObjectSCS);
							tempObjectObi.objectSCSId = item.objectSCSId;
							tempObjectObi.isActif = item.isActif;
							tempObjectObi.objectName = item.objectName;

							List<Property> tempPropertiesList = new List<Property>();

							foreach (var item2 in item.listeProperties)
							{
								Property property;
								property = default(Property);
								property.propertyId = item2.propertyId;
								property.name = item2.name;
								property.value = item2.value;
								property.isUpdate = item2.isUpdate;
								tempPropertiesList.Add(property);
							}
							tempObjectObi.listeProperties = tempPropertiesList;
							toReturnObjectObisList.Add(tempObjectObi);
						}
						peripheralBuilded.listObjectObi = toReturnObjectObisList;
					}
				}
			}
			catch (Exception exception)
			{
				App.managedError.Erreur(Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exception, null);

			}
			// Returned in every case, even when the catch ran, so the caller always writes
			// something back into the room.
			return peripheralBuilded;
		}

		/// <summary>
		/// Generates the fixed output set for the RCIP_12 and RCIP_8 room controllers. Any other
		/// reference returns an empty list. Each output is named nameOutput plus its number, and
		/// gets its instance number from the model's fileMap converter.
		/// </summary>
		public List<Output> buildingListOutputRC(AProject.Peripheral peripheral)
		{
			List<Output> outputList = new List<Output>();

			try
			{

				string reference = peripheral.reference;

				// Both models share the same first outputs: A as Service, B as Shutter, then C1–C4
				// as Actuator.
				if (reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12) || reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_8))
				{
					Output rly;
					rly = default(Output);
					rly.indexPeripheral = peripheral.peripheralId;
					rly.number = OutputNumber.A.ToString();
					rly.name = MainWindow.translatorManager.translatorManagerVariables.nameOutput + OutputNumber.A.ToString();
					rly.choiceOfModeOfUse = ModeOfUse.Service.ToString();
					rly.instance = default(AProject.Instance);
					rly.instance.name = MainWindow.translatorManager.translatorManagerVariables.nameOutput + OutputNumber.A.ToString();
					string numberInstance = "";
					// Each output gets its instance number from the 12M converter for RCIP_12 and
					// from the 8M converter otherwise.
					if (peripheral.reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
					{
						numberInstance = fileMap.ConvertInstanceOutput12M(rly.number).ToString();
					}
					else
					{
						numberInstance = fileMap.ConvertInstanceOutput8M(rly.number).ToString();

					}
					rly.instance.numInstance = numberInstance;
					rly.instance.isOccupied = false;
					outputList.Add(rly);

					// The rly variable is reset to default before it is reused, so no field of the
					// previous output carries over into the next one.
					rly = default(Output);
					rly.indexPeripheral = peripheral.peripheralId;
					rly.number = OutputNumber.B.ToString();
					rly.name = MainWindow.translatorManager.translatorManagerVariables.nameOutput + OutputNumber.B.ToString();
					rly.choiceOfModeOfUse = ModeOfUse.Shutter.ToString();
					rly.instance = default(AProject.Instance);
					rly.instance.name = MainWindow.translatorManager.translatorManagerVariables.nameOutput + OutputNumber.B.ToString();
					if (peripheral.reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
					{
						numberInstance = fileMap.ConvertInstanceOutput12M(rly.number).ToString();
					}
					else
					{
						numberInstance = fileMap.ConvertInstanceOutput8M(rly.number).ToString();

					}
					rly.instance.numInstance = numberInstance;
					rly.instance.isOccupied = false;
					outputList.Add(rly);
					for (int i = 1; i <= 4; i++)
					{
						rly = default(Output);
						rly.indexPeripheral = peripheral.peripheralId;
						rly.number = OutputNumber.C.ToString() + i.ToString();
						rly.name = MainWindow.translatorManager.translatorManagerVariables.nameOutput + OutputNumber.C.ToString() + i.ToString();
						rly.choiceOfModeOfUse = ModeOfUse.Actuator.ToString();
						rly.instance = default(AProject.Instance);
						rly.instance.name = MainWindow.translatorManager.translatorManagerVariables.nameOutput + OutputNumber.C.ToString() + i.ToString();
						if (peripheral.reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
						{
							numberInstance = fileMap.ConvertInstanceOutput12M(rly.number).ToString();
						}
						else
						{
							numberInstance = fileMap.ConvertInstanceOutput8M(rly.number).ToString();

						}
						rly.instance.numInstance = numberInstance;
						rly.instance.isOccupied = false;
						outputList.Add(rly);

					}
					// RCIP_12 adds the actuators D1–D4, E1–E2 and F1–F2, plus the Dali broadcast.
					// That makes 15 outputs in total.
					if (reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
					{
						for (int i = 1; i <= 4; i++)
						{
							rly = default(Output);
							rly.indexPeripheral = peripheral.peripheralId;
							rly.number = OutputNumber.D.ToString() + i.ToString();
							rly.name = MainWindow.translatorManager.translatorManagerVariables.nameOutput + OutputNumber.D.ToString() + i.ToString();
							rly.choiceOfModeOfUse = ModeOfUse.Actuator.ToString();
							rly.instance = default(AProject.Instance);
							rly.instance.name = MainWindow.translatorManager.translatorManagerVariables.nameOutput + OutputNumber.D.ToString() + i.ToString();
							rly.instance.numInstance = fileMap.ConvertInstanceOutput12M(rly.number).ToString();
							rly.instance.isOccupied = false;
							outputList.Add(rly);

						}
						for (int i = 1; i <= 2; i++)
						{
							rly = default(Output);
							rly.indexPeripheral = peripheral.peripheralId;
							rly.number = OutputNumber.E.ToString() + i.ToString();
							rly.name = MainWindow.translatorManager.translatorManagerVariables.nameOutput + OutputNumber.E.ToString() + i.ToString();
							rly.choiceOfModeOfUse = ModeOfUse.Actuator.ToString();
							rly.instance = default(AProject.Instance);
							rly.instance.name = MainWindow.translatorManager.translatorManagerVariables.nameOutput + OutputNumber.E.ToString() + i.ToString();
							rly.instance.numInstance = fileMap.ConvertInstanceOutput12M(rly.number).ToString();
							rly.instance.isOccupied = false;
							outputList.Add(rly);

						}
						for (int i = 1; i <= 2; i++)
						{
							rly = default(Output);
							rly.indexPeripheral = peripheral.peripheralId;
							rly.number = OutputNumber.F.ToString() + i.ToString();
							rly.name = MainWindow.translatorManager.translatorManagerVariables.nameOutput + OutputNumber.F.ToString() + i.ToString();
							rly.choiceOfModeOfUse = ModeOfUse.Actuator.ToString();
							rly.instance = default(AProject.Instance);
							rly.instance.name = MainWindow.translatorManager.translatorManagerVariables.nameOutput + OutputNumber.F.ToString() + i.ToString();
							rly.instance.numInstance = fileMap.ConvertInstanceOutput12M(rly.number).ToString();
							rly.instance.isOccupied = false;
							outputList.Add(rly);

						}

						// The Dali broadcast is a dimmer with the fixed number "Dali" and instance
						// "0". It does not go through fileMap.
						rly = default(Output);
						rly.indexPeripheral = peripheral.peripheralId;
						rly.number = "Dali";
						rly.name = "Dali Broadcast";
						rly.choiceOfModeOfUse = ModeOfUse.Dimmer.ToString();
						rly.instance = default(AProject.Instance);
						rly.instance.name = "Dali Broadcast";
						rly.instance.numInstance = "0";
						rly.instance.isOccupied = false;
						outputList.Add(rly);
					}

					else if (reference == EnumClass.GetEnumDescription(RoomControllerReference.RCIP_8))
					{
						// RCIP_8 adds only E1–E2, for 8 outputs in total.
						for (int i = 1; i <= 2; i++)
						{
							rly = default(Output);
							rly.indexPeripheral = peripheral.peripheralId;
							rly.number = OutputNumber.E.ToString() + i.ToString();
							rly.name = MainWindow.translatorManager.translatorManagerVariables.nameOutput + OutputNumber.E.ToString() + i.ToString();
							rly.choiceOfModeOfUse = ModeOfUse.Actuator.ToString();
							rly.instance = default(AProject.Instance);
							rly.instance.name = MainWindow.translatorManager.translatorManagerVariables.nameOutput + OutputNumber.E.ToString() + i.ToString();
							rly.instance.numInstance = fileMap.ConvertInstanceOutput8M(rly.number).ToString();
							rly.instance.isOccupied = false;
							outputList.Add(rly);

						}
					}
				}
			}
			catch (Exception exception)
			{
				App.managedError.Erreur(Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exception, null);
			}

			// If an exception occurs, the outputs built so far are returned, and the list is empty
			// if none were built.
			return outputList;
		}
	}
}
