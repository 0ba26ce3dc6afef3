/*
 * Wraps calls on the shared dbProject for a peripheral's child records: position-in-RC, input and
 * output instances, object obis with their properties, and user parameter settings. It turns
 * DataTable rows into Instance, ObjectSCS and Property objects, and most methods report a caught
 * exception through App.managedError at low priority instead of rethrowing. Failures therefore
 * show up as fallback values: -1 from single creates, an empty or partial list from reads, and
 * null from the single parameter lookup. DuplicatePeripheral drives the copy path: it creates the
 * peripheral, then passes its new id to bulk duplicate helpers that stamp that id onto each child
 * and insert the children in bulk. Reads of object obis fetch all properties of the peripheral
 * once and split them per object in memory.
 */
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.ClassesRessouces.Tools;
using Product_Configuration_Tool.Database.Class;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;

namespace Product_Configuration_Tool.DataAccess
{
    public partial class DataAccessTool
    {

        #region Peripheral

        /// <summary>
        /// Copies a peripheral and its children under another flow controller. The peripheral is
        /// created first because the id returned by CreatePeripheral becomes the owner id of every
        /// child written after it. The child steps read their lists straight off
        /// peripheralToDuplicate. The three shown bulk duplicate helpers catch and report their own
        /// errors, so one failing child step does not stop the later ones. Only an exception that
        /// escapes to this method's catch skips the remaining steps.
        /// </summary>
        public static void DuplicatePeripheral(Peripheral peripheralToDuplicate, int flowControllerId, bool import)
        {
            try
            {
                // Set before CreatePeripheral so the new row is attached to flowControllerId
                // rather than to the source's controller.
                peripheralToDuplicate.flowControllerId = flowControllerId;
                int peripheralId = CreatePeripheral(peripheralToDuplicate);

                #region Instance

                // Each of the three instance copies depends only on peripheralId, not on each
                // other.
                DuplicateBulkPositionInRCInstance(peripheralToDuplicate.listPositionInRc, peripheralId);
                DuplicateBulkInputInstance(peripheralToDuplicate.listinput, peripheralId);
                DuplicateBulkOutputInstance(peripheralToDuplicate.listOutput, peripheralId);

                #endregion Instance

                // DuplicateBulkObjectObi also copies the properties of each object, so no separate
                // property step appears here.
                DuplicateBulkObjectObi(peripheralToDuplicate.listObjectObi, peripheralId);

                // Thermostat data is copied only on import, and only for a type that
                // IsThermostatSlaveOrMaster accepts. For example, with import false and a
                // thermostat type, instances, object obis and user parameters are copied, but no
                // thermo info.
                if (import && peripheralToDuplicate.type.IsThermostatSlaveOrMaster())
                {
                    #region Thermo

                    DuplicateThermo(peripheralToDuplicate.infoThermo, peripheralId);

                    #endregion Thermo
                }

                #region User setting

                // User parameters are written last, under the new peripheralId.
                DuplicateUserParameters(peripheralToDuplicate.listParameters, peripheralId);

                #endregion
            }
            catch (Exception ex)
            {
                // An escaping exception is reported and swallowed, so the caller gets no signal
                // that the copy stopped part way, and rows written before the failure remain.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }
        /// <summary>
        /// Has no try block, so database errors from UserSettingsOnDb propagate to the caller
        /// instead of being reported. A fresh UserSettingsOnDb is built over dbProject on each
        /// call.
        /// </summary>
        public static bool IsUserSettingsExistOnPeripheral(int peripheralId)
        {
            UserSettingsOnDb userSettings = new UserSettingsOnDb(dbProject);
            return userSettings.IsSettingsExist(peripheralId);
        }

        #endregion Peripheral

        #region PositionInRCInstance

        /// <summary>
        /// Returns the id that dbProject gives the new row, or -1 when the call throws. Since the
        /// error is reported and swallowed, -1 is the only failure signal the caller sees.
        /// </summary>
        public static int CreatePositionInRCInstance(string name, int peripheralId, bool isOccupied, string numInstance, bool isOccupiedShort, bool isOccupiedLong, bool isOccupiedRelease, bool isToggle1, bool isToggle2)
        {
            try
            {
                return dbProject.CreatePositionInRCInstance(name, peripheralId, isOccupied, numInstance, isOccupiedShort, isOccupiedLong, isOccupiedRelease, isToggle1, isToggle2);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }

            return -1;
        }

        public static void CreateBulkPositionInRCInstance(List<Instance> positionInRCInstances)
        {
            try
            {
                // An empty list skips the database call. A null list throws NullReferenceException
                // here, which the catch reports.
                if (positionInRCInstances.Count > 0)
                {
                    dbProject.CreateBulkPositionInRCInstance(positionInRCInstances);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// Reads each position-in-RC row of the peripheral into an Instance, taking peripheralId
        /// from the argument rather than from the row.
        /// </summary>
        public static List<Instance> GetPositionInRCInstances(int peripheralId)
        {
            List<Instance> positionInRCInstances = new List<Instance>();

            try
            {
                // A conversion failure on any row jumps to the catch, so the returned list then
                // holds only the rows read before it.
                foreach (DataRow reader in dbProject.GetPositionInRCInstanceList(peripheralId).Rows)
                {
                    string name = reader["Name"].ToString();
                    int id = Convert.ToInt32(reader["PositionInRCInstance_Id"]);
                    // Boolean columns are turned into text and then parsed. Convert.ToBoolean
                    // accepts only true or false text, ignoring case, and any other text throws
                    // FormatException.
                    bool isOccupied = Convert.ToBoolean(reader["IsOccupied"].ToString());
                    string numInstance = reader["NumInstance"].ToString();
                    bool isOccupiedShort = Convert.ToBoolean(reader["IsOccupiedShort"].ToString());
                    bool isOccupiedLong = Convert.ToBoolean(reader["IsOccupiedLong"].ToString());
                    bool isOccupiedRelease = Convert.ToBoolean(reader["IsOccupiedRelease"].ToString());
                    bool isToggle1 = Convert.ToBoolean(reader["IsToggle1"].ToString());
                    bool isToggle2 = Convert.ToBoolean(reader["IsToggle2"].ToString());

                    Instance locInstance = new Instance
                    {
                        peripheralId = peripheralId,
                        instanceId = id,
                        isOccupied = isOccupied,
                        name = name,
                        numInstance = numInstance,
                        isOccupiedShort = isOccupiedShort,
                        isOccupiedLong = isOccupiedLong,
                        isOccupiedRelease = isOccupiedRelease,
                        isOccupiedToggle1 = isToggle1,
                        isOccupiedToggle2 = isToggle2
                    };

                    positionInRCInstances.Add(locInstance);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }

            return positionInRCInstances;
        }

        public static void DeletePositionInRCInstance(int positionInRCInstanceId)
        {
            try
            {
                dbProject.DeletePositionInRCInstance(positionInRCInstanceId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// Removes all position-in-RC rows of one peripheral in a single dbProject call, whereas
        /// DeletePositionInRCInstance takes a single instance id.
        /// </summary>
        public static void DeletePositionInRCInstances(int peripheralId)
        {
            try
            {
                dbProject.DeletePositionInRCInstances(peripheralId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// The scope here is a whole flow controller rather than one peripheral; which rows match
        /// is decided inside dbProject.
        /// </summary>
        public static void DeletePositionInRCInstancesFromFlowController(int flowControllerId)
        {
            try
            {
                dbProject.DeletePositionInRCInstancesFromFlowController(flowControllerId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// Stamps peripheralId onto each source instance and inserts them all with one bulk call.
        /// For example, three instances from peripheral 5 duplicated to peripheral 9 give one
        /// CreateBulkPositionInRCInstance call with three items, each carrying peripheralId 9.
        /// </summary>
        public static void DuplicateBulkPositionInRCInstance(List<Instance> positionInRCInstancesToDuplicate, int peripheralId)
        {
            try
            {
                List<Instance> positionInRCInstances = new List<Instance>();
                for (int i = 0; i < positionInRCInstancesToDuplicate.Count; i++)
                {
                    Instance positionInRC = new Instance();

                    positionInRC = positionInRCInstancesToDuplicate[i];
                    // This is the only field changed; name, numInstance, instanceId and all flags
                    // are passed on as the source holds them.
                    positionInRC.peripheralId = peripheralId;

                    positionInRCInstances.Add(positionInRC);
                }

                // An empty source list reaches CreateBulkPositionInRCInstance, whose Count check
                // then skips the database call.
                CreateBulkPositionInRCInstance(positionInRCInstances);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        #endregion PositionInRCInstance

        #region InputInstance

        /// <summary>
        /// Works like CreatePositionInRCInstance with the extra IsInScenario flag: it returns the
        /// new id on success and -1 after a reported failure.
        /// </summary>
        public static int CreateInputInstance(string name, int peripheralId, bool isOccupied, string numInstance, bool isOccupiedShort, bool isOccupiedLong, bool isOccupiedRelease, bool isToggle1, bool isToggle2, bool IsInScenario)
        {
            try
            {
                return dbProject.CreateInputInstance(name, peripheralId, isOccupied, numInstance, isOccupiedShort, isOccupiedLong, isOccupiedRelease, isToggle1, isToggle2, IsInScenario);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }

            return -1;
        }

        /// <summary>
        /// Inserts all input instances in one dbProject call; an empty list does nothing.
        /// </summary>
        public static void CreateBulkInputInstance(List<Instance> inputInstances)
        {
            try
            {
                if (inputInstances.Count > 0)
                {
                    dbProject.CreateBulkInputInstance(inputInstances);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }
        /// <summary>
        /// Writes the parameter settings of one peripheral through a UserSettingsOnDb built over
        /// dbProject. That object is created only when there is something to write.
        /// </summary>
        public static void CreateBulkParameterSettings(int peripheralId, List<ParameterSetting> parameterSettings)
        {
            try
            {
                if (parameterSettings.Count > 0)
                {
                    UserSettingsOnDb userSettings = new UserSettingsOnDb(dbProject);
                    userSettings.CreateBulkParameterSettings(peripheralId, parameterSettings);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }
        /// <summary>
        /// Takes no peripheralId; each ParameterSetting is handed to UserSettingsOnDb as it is.
        /// </summary>
        public static void UpdateBulkParameterSettings(List<ParameterSetting> parameterSettings)
        {
            try
            {
                if (parameterSettings.Count > 0)
                {
                    UserSettingsOnDb userSettings = new UserSettingsOnDb(dbProject);
                    userSettings.UpdateBulkParameterSettings(parameterSettings);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// Has no try block, so a database error propagates to the caller. The returned string is
        /// whatever UserSettingsOnDb yields for this peripheral and index pair.
        /// </summary>
        public static string GetValueForPeripheralAndParameterIndex(int peripheralId, int parameterIndex)
        {
            UserSettingsOnDb userSettings = new UserSettingsOnDb(dbProject);
            return userSettings.GetValueForPeripheralAndParameterIndex(peripheralId, parameterIndex);
        }

        /// <summary>
        /// Builds Instances for the peripheral's input rows, including the IsInScenario flag that
        /// position-in-RC rows lack. A failing row ends the loop, and the partial list is returned.
        /// </summary>
        public static List<Instance> GetInputInstances(int peripheralId)
        {
            List<Instance> inputInstances = new List<Instance>();

            try
            {
                foreach (DataRow reader in dbProject.GetInputInstanceList(peripheralId).Rows)
                {
                    int id = Convert.ToInt32(reader["InputInstance_Id"]);
                    string name = reader["Name"].ToString();
                    bool isOccupied = Convert.ToBoolean(reader["IsOccupied"].ToString());
                    string numInstance = reader["NumInstance"].ToString();
                    bool isOccupiedShort = Convert.ToBoolean(reader["IsOccupiedShort"].ToString());
                    bool isOccupiedLong = Convert.ToBoolean(reader["IsOccupiedLong"].ToString());
                    bool isOccupiedRelease = Convert.ToBoolean(reader["IsOccupiedRelease"].ToString());
                    bool isToggle1 = Convert.ToBoolean(reader["IsToggle1"].ToString());
                    bool isToggle2 = Convert.ToBoolean(reader["IsToggle2"].ToString());
                    bool isInScenario = Convert.ToBoolean(reader["IsInScenario"].ToString());

                    Instance locInstance = new Instance
                    {
                        instanceId = id,
                        peripheralId = peripheralId,
                        name = name,
                        isOccupied = isOccupied,
                        numInstance = numInstance,
                        isOccupiedShort = isOccupiedShort,
                        isOccupiedLong = isOccupiedLong,
                        isOccupiedRelease = isOccupiedRelease,
                        isOccupiedToggle1 = isToggle1,
                        isOccupiedToggle2 = isToggle2,
                        IsInScenario = isInScenario
                    };

                    inputInstances.Add(locInstance);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }

            return inputInstances;
        }
        /// <summary>
        /// Returns an empty list when the lookup throws, so an empty result can mean either no
        /// settings or a reported error.
        /// </summary>
        public static List<ParameterSetting> GetParameterList4ItemId(int peripheralId)
        {
            List<ParameterSetting> parameterList = new List<ParameterSetting>();
            try
            {
                UserSettingsOnDb userSetting = new UserSettingsOnDb(dbProject);
                parameterList = userSetting.GetParameterList(peripheralId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }

            return parameterList;
        }
        /// <summary>
        /// Returns null when the lookup throws, so callers need a null check before using the
        /// result.
        /// </summary>
        public static ParameterSetting GetParameter4ItemIdAndIndex(int peripheralId, int parameterIndex)
        {
            try
            {

                UserSettingsOnDb userSetting = new UserSettingsOnDb(dbProject);
                return userSetting.GetParameter(peripheralId, parameterIndex);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }

            return null;
        }
        /// <summary>
        /// Sends every input instance to dbProject in one update call; nothing happens for an empty
        /// list.
        /// </summary>
        public static void UpdateBulkInputInstance(List<Instance> inputInstances)
        {
            try
            {
                if (inputInstances.Count > 0)
                {
                    dbProject.UpdateBulkInputInstance(inputInstances);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }
        /// <summary>
        /// Rewrites one input instance from the fields of the given Instance, with two changes.
        /// IsInScenario is forced to false, and Element_Id fills the peripheral id position, so the
        /// row's owner becomes Element_Id whatever inputInstances.peripheralId holds. It handles a
        /// single Instance, not a list.
        /// </summary>
        public static void UpdateBulkInputInstanceRazIsInScenario(Instance inputInstances, int Element_Id)
        {
            try
            {
                // The trailing false is the IsInScenario argument, in the same position as in
                // UpdateInputInstance.
                dbProject.UpdateInputInstance(inputInstances.instanceId, inputInstances.name, Element_Id, inputInstances.isOccupied, inputInstances.numInstance, inputInstances.isOccupiedShort, inputInstances.isOccupiedLong, inputInstances.isOccupiedRelease, inputInstances.isOccupiedToggle1, inputInstances.isOccupiedToggle2, false);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }
        /// <summary>
        /// Sets IsInScenario on the input instance picked by element id and instance number;
        /// dbProject does the matching.
        /// </summary>
        public static void UpdateInputInstanceIsInScenarioGi(int Element_Id, int NumInstance, bool IsInScenario)
        {
            try
            {
                dbProject.UpdateInputInstanceIsInScenarioGi(Element_Id, NumInstance, IsInScenario);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// Same as UpdateInputInstanceIsInScenarioGi, except the instance is picked by Name instead
        /// of by number.
        /// </summary>
        public static void UpdateInputInstanceIsInScenarioName(int Element_Id, string Name, bool IsInScenario)
        {
            try
            {
                dbProject.UpdateInputInstanceIsInScenarioName(Element_Id, Name, IsInScenario);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }
        /// <summary>
        /// Passes the element id with both the current and the replacement output number to
        /// dbProject unchanged.
        /// </summary>
        public static void UpdateOutputInstanceAUXINPUT(int Element_Id, string oldOutputNumber, string newOutputNumber)
        {
            try
            {
                dbProject.UpdateOutputInstanceAUXINPUT(Element_Id, oldOutputNumber, newOutputNumber);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }
        /// <summary>
        /// Updates every column of one input instance at once, so every value must be supplied,
        /// including unchanged ones.
        /// </summary>
        public static void UpdateInputInstance(int inputInstanceId, string name, int peripheralId, bool isOccupied, string numInstance, bool isOccupiedShort, bool isOccupiedLong, bool isOccupiedRelease, bool isToggle1, bool isToggle2, bool IsInScenario)
        {
            try
            {
                dbProject.UpdateInputInstance(inputInstanceId, name, peripheralId, isOccupied, numInstance, isOccupiedShort, isOccupiedLong, isOccupiedRelease, isToggle1, isToggle2, IsInScenario);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// Removes all input instances of one peripheral in one call.
        /// </summary>
        public static void DeleteInputInstances(int peripheralId)
        {
            try
            {
                dbProject.DeleteInputInstances(peripheralId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// Removes input instances at flow controller scope; which rows match is decided in
        /// dbProject.
        /// </summary>
        public static void DeleteInputInstancesFromFlowController(int flowControllerId)
        {
            try
            {
                dbProject.DeleteInputInstancesFromFlowController(flowControllerId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }


        /// <summary>
        /// Deletes the ids one at a time, with one dbProject call each. An exception on one id
        /// jumps to the catch, so later ids are not deleted while earlier deletions stay. For
        /// example, ids 4, 7 and 9 with a failure on 7 leave 4 deleted and 9 untouched.
        /// </summary>
        public static void DeleteBulkInputInstance(List<int> listInstance)
        {
            try
            {
                if (listInstance.Count > 0)
                {
                    foreach (int instanceId in listInstance)
                    {
                        dbProject.DeleteInputInstance(instanceId);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// Updates the name and occupied flag of input instances found by room controller id rather
        /// than by instance id.
        /// </summary>
        public static void UpdateInputInstanceInRoomController(int roomControllerId, string name, bool isOccupied)
        {
            try
            {
                dbProject.UpdateInputInstanceInRoomController(roomControllerId, name, isOccupied);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// Sets IsInScenario for an input instance found by element id and instance number, through
        /// a different dbProject method than UpdateInputInstanceIsInScenarioGi.
        /// </summary>
        public static void UpdateInputInstanceSCS(int element_id, int numInstance, bool isInScenario)
        {
            try
            {
                dbProject.UpdateInputInstanceSCS(element_id, numInstance, isInScenario);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// Follows the same stamping pattern as DuplicateBulkPositionInRCInstance, carrying
        /// IsInScenario and all other fields over and ending in one CreateBulkInputInstance call.
        /// </summary>
        public static void DuplicateBulkInputInstance(List<Instance> inputInstancesToDuplicate, int peripheralId)
        {
            try
            {
                List<Instance> inputInstances = new List<Instance>();
                for (int i = 0; i < inputInstancesToDuplicate.Count; i++)
                {
                    Instance inputInstance = new Instance();

                    inputInstance = inputInstancesToDuplicate[i];
                    inputInstance.peripheralId = peripheralId;

                    inputInstances.Add(inputInstance);
                }

                CreateBulkInputInstance(inputInstances);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }
        #endregion InputInstance

        #region ObjectObi


        /// <summary>
        /// Returns the new object obi id, or -1 after a reported failure. Properties are not
        /// created here; they are added with CreateObjectObiProperty using the returned id.
        /// </summary>
        public static int CreateObjectObi(string objectName, int peripheralId, bool isActive)
        {
            try
            {
                return dbProject.CreateObjectObi(objectName, peripheralId, isActive);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }

            return -1;
        }


        /// <summary>
        /// Inserts only the objects; their properties need a separate CreateBulkObjectObiProperty
        /// call once the new ids are known.
        /// </summary>
        public static void CreateBulkObjectObi(List<ObjectSCS> objObis)
        {
            try
            {
                if (objObis.Count > 0)
                {
                    dbProject.CreateBulkObjectObi(objObis);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// Returns only the ids of the peripheral's object obis, without loading their properties,
        /// and an empty list on error.
        /// </summary>
        public static List<int> GetObjectObisIds(int peripheralId)
        {
            List<int> objectObisIds = new List<int>();
            try
            {
                foreach (DataRow reader in dbProject.GetObjectObiList(peripheralId).Rows)
                {
                    int objectObiId = Convert.ToInt32(reader["ObjectObi_Id"]);

                    objectObisIds.Add(objectObiId);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }

            return objectObisIds;
        }

        /// <summary>
        /// Makes at most two queries: the object list, then, only when that list has rows, every
        /// property of the peripheral at once. Each object then takes its properties from that
        /// in-memory list. For example, 3 objects with 10 properties in total cost 2 queries
        /// instead of 4, and an object with no matching property gets an empty list.
        /// </summary>
        public static List<ObjectSCS> GetObjectObis(int peripheralId)
        {
            List<ObjectSCS> objectObis = new List<ObjectSCS>();

            try
            {
                DataTable readerObjectObis = dbProject.GetObjectObiList(peripheralId);
                List<Property> allObiProperties = new List<Property>();

                // When no object exists, the property query is skipped and allObiProperties stays
                // empty; the loop below then has no rows to read.
                if (readerObjectObis.Rows.Count > 0)
                {
                    DataTable allObiPropertiesDataTable = dbProject.GetAllObjectObiProperties(peripheralId);
                    allObiProperties = convertObiPropertiesDataTableToList(allObiPropertiesDataTable);
                }

                foreach (DataRow reader in readerObjectObis.Rows)
                {
                    int id = Convert.ToInt32(reader["ObjectObi_Id"]);
                    string objectName = reader["ObjectName"].ToString();
                    bool isActive = Convert.ToBoolean(reader["IsActive"].ToString());
                    // Filters the preloaded list by object id; a property whose ObjectObi_Id
                    // matches no listed object is never assigned.
                    List<Property> properties = GetObjectObiPropertiesLinqQuery(id, allObiProperties);

                    ObjectSCS obiObject = new ObjectSCS
                    {
                        objectSCSId = id,
                        peripheralId = peripheralId,
                        objectName = objectName,
                        isActif = isActive,
                        listeProperties = properties
                    };

                    objectObis.Add(obiObject);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }

            return objectObis;
        }


        /// <summary>
        /// Rewrites the name, owner and active flag of one object obi; its properties are
        /// untouched.
        /// </summary>
        public static void UpdateObjectObi(int objectObiId, string objectName, int peripheralId, bool isActive)
        {
            try
            {
                dbProject.UpdateObjectObi(objectObiId, objectName, peripheralId, isActive);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        public static void UpdateBulkObjectObi(List<ObjectSCS> objObis)
        {
            try
            {
                if (objObis.Count > 0)
                {
                    dbProject.UpdateBulkObjectObi(objObis);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// Deletes the properties before the object. DeleteObjectObiProperties catches its own
        /// errors, so the object delete still runs even if the property delete failed.
        /// </summary>
        public static void DeleteObjectObi(int objectObiId)
        {
            try
            {
                DeleteObjectObiProperties(objectObiId);
                dbProject.DeleteObjectObi(objectObiId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// Calls no property delete itself, unlike DeleteObjectObi.
        /// </summary>
        public static void DeleteObjectObis(int peripheralId)
        {
            try
            {
                //Delete all the ObjectObi linked with the given Peripheral
                dbProject.DeleteObjectObis(peripheralId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// Removes object obis for a whole flow controller;
        /// DeleteObjectObiPropertiesFromFlowController is the property delete at the same scope.
        /// </summary>
        public static void DeleteObjectObisFromFlowController(int flowControllerId)
        {
            try
            {
                dbProject.DeleteObjectObisFromFlowController(flowControllerId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// Copies object obis and their properties under peripheralId in two passes, because
        /// properties need the ids the database gives the new objects. First, every object is
        /// stamped with peripheralId and bulk inserted. Then GetObjectObis rereads the peripheral,
        /// and the i-th reread object is paired with the i-th source object, so the reread must
        /// list exactly the new objects in insert order. For example, source A with 2 properties
        /// and source B with 1, reread as ids 40 and 41, give properties owned by 40, 40 and 41 in
        /// one bulk insert.
        /// </summary>
        public static void DuplicateBulkObjectObi(List<ObjectSCS> objectObisToDuplicate, int peripheralId)
        {
            try
            {
                List<Property> allWantedProperties = new List<Property>();
                List<ObjectSCS> objObis = new List<ObjectSCS>();

                #region ObjectObi

                for (int i = 0; i < objectObisToDuplicate.Count; i++)
                {
                    ObjectSCS objObi = new ObjectSCS();

                    objObi = objectObisToDuplicate[i];
                    objObi.peripheralId = peripheralId;

                    objObis.Add(objObi);
                }

                CreateBulkObjectObi(objObis);

                #endregion ObjectObi

                // If the reread returns fewer objects than the source list,
                // duplicatedObjectObis[i] throws ArgumentOutOfRangeException. The catch reports
                // it, and the created objects stay without properties.
                List<ObjectSCS> duplicatedObjectObis = GetObjectObis(peripheralId);

                #region ObjectObiProperty

                for (int i = 0; i < objectObisToDuplicate.Count; i++)
                {
                    ObjectSCS objectObi = objectObisToDuplicate[i];
                    // The source object is given the new id as well as its properties below.
                    objectObi.objectSCSId = duplicatedObjectObis[i].objectSCSId;

                    List<Property> properties = new List<Property>();
                    for (int j = 0; j < objectObi.listeProperties.Count; j++)
                    {
                        Property property = new Property();

                        property = objectObi.listeProperties[j];
                        // Each property is pointed at the new object id; its propertyId, name,
                        // value and isUpdate are passed on as they are.
                        property.objectObiId = duplicatedObjectObis[i].objectSCSId;

                        properties.Add(property);
                    }
                    allWantedProperties.AddRange(properties);
                }

                // All properties of all objects go in one bulk call; when no source object has
                // properties, the Count check skips it.
                CreateBulkObjectObiProperty(allWantedProperties);

                #endregion ObjectObiProperty
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        #region ObjectObiProperty


        /// <summary>
        /// Returns the new property id, or -1 after a reported failure.
        /// </summary>
        public static int CreateObjectObiProperty(string propertyName, string propertyValue, int objectObiId, bool isUpdate)
        {
            try
            {
                return dbProject.CreateObjectObiProperty(propertyName, propertyValue, objectObiId, isUpdate);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }

            return -1;
        }


        /// <summary>
        /// Inserts all properties in a single dbProject call; an empty list does nothing.
        /// </summary>
        public static void CreateBulkObjectObiProperty(List<Property> objectObiProperties)
        {
            try
            {
                if (objectObiProperties.Count > 0)
                {
                    dbProject.CreateBulkObjectObiProperty(objectObiProperties);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// Maps a property DataTable to Property objects, taking each owner id from the row's
        /// ObjectObi_Id. That is what lets GetObjectObis split one peripheral-wide table per
        /// object. The in modifier only stops the table reference from being reassigned here. A
        /// failing row ends the loop, and the rows read so far are returned.
        /// </summary>
        public static List<Property> convertObiPropertiesDataTableToList(in DataTable readerObjectObiProperties)
        {
            List<Property> obiProperties = new List<Property>();
            try
            {
                foreach (DataRow reader in readerObjectObiProperties.Rows)
                {
                    int id = Convert.ToInt32(reader["ObjectObiProperty_Id"]);
                    int objectObiId = Convert.ToInt32(reader["ObjectObi_Id"]);
                    string propertyName = reader["PropertyName"].ToString();
                    string propertyValue = reader["PropertyValue"].ToString();
                    bool isUpdate = Convert.ToBoolean(reader["IsUpdate"].ToString());

                    Property property = new Property
                    {
                        propertyId = id,
                        objectObiId = objectObiId,
                        name = propertyName,
                        value = propertyValue,
                        isUpdate = isUpdate
                    };

                    obiProperties.Add(property);
                }
            }
            catch (Exception e)
            {
                //Debug
                Console.WriteLine("Error in convertObiPropertiesDataTableToList");
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    e);
            }

            return obiProperties;
        }
        
        /// <summary>
        /// Queries the properties of one object. The owner id comes from the argument, not from the
        /// row, unlike in convertObiPropertiesDataTableToList.
        /// </summary>
        public static List<Property> GetObjectObiProperties(int objectObiId)
        {
            List<Property> obiProperties = new List<Property>();

            try
            {
                foreach (DataRow reader in dbProject.GetObjectObiPropertyList(objectObiId).Rows)
                {
                    int id = Convert.ToInt32(reader["ObjectObiProperty_Id"]);
                    string propertyName = reader["PropertyName"].ToString();
                    string propertyValue = reader["PropertyValue"].ToString();
                    bool isUpdate = Convert.ToBoolean(reader["IsUpdate"].ToString());

                    Property property = new Property
                    {
                        propertyId = id,
                        objectObiId = objectObiId,
                        name = propertyName,
                        value = propertyValue,
                        isUpdate = isUpdate
                    };

                    obiProperties.Add(property);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }

            return obiProperties;
        }
        /// <summary>
        /// This method will take all the object obi properties of a peripheral provided by the database
        /// in order to be able to distribute it (with linq query, as the parameter is a list) to each object obi
        /// rather than requesting the database every single time
        /// </summary>
        /// <param name="objectObiId"></param>
        /// <returns></returns>
        public static List<Property> GetObjectObiPropertiesLinqQuery(int objectObiId, in List<Property> allObiProperties)
        {
            // Returns a new list, empty when nothing matches, after one pass over all properties
            // per call. A null allObiProperties makes Where throw ArgumentNullException, which is
            // not caught here.
            List<Property> filteredObiProperties = allObiProperties
                .Where(property => property.objectObiId == objectObiId)
                .ToList();

            return filteredObiProperties;
        }
        
        /// <summary>
        /// Applies the same filter as GetObjectObiPropertiesLinqQuery and gives an equal result for
        /// the same input.
        /// </summary>
        public static List<Property> GetObjectObiPropertiesLinqMethod(int objectObiId, in List<Property> allObiProperties)
        {
            List<Property> filteredObiProperties = allObiProperties
                .Where(p => p.objectObiId == objectObiId)
                .ToList();

            return filteredObiProperties;
        }


        /// <summary>
        /// Rewrites every column of one property, including its owner object id.
        /// </summary>
        public static void UpdateObjectObiProperty(int objectObiPropertyId, string propertyName, string propertyValue, int objectObiId, bool isUpdate)
        {
            try
            {
                dbProject.UpdateObjectObiProperty(objectObiPropertyId, propertyName, propertyValue, objectObiId, isUpdate);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// Changes only the property name; value, owner and isUpdate are left as they are.
        /// </summary>
        public static void UpdateObjectObiPropertyName(int objectObiPropertyId, string propertyName)
        {
            try
            {
                dbProject.UpdateObjectObiPropertyName(objectObiPropertyId, propertyName);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }


        /// <summary>
        /// Makes one dbProject call for the whole list; an empty list skips it.
        /// </summary>
        public static void UpdateBulkObjectObiProperty(List<Property> objectObiProperties)
        {
            try
            {
                if (objectObiProperties.Count > 0)
                {
                    dbProject.UpdateBulkObjectObiProperty(objectObiProperties);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }


        /// <summary>
        /// Deletes properties by their own ids in one call, whereas
        /// DeleteBulkObjectObiPropertiesFromObjectObis deletes by owning object ids.
        /// </summary>
        public static void DeleteBulkObjectObiProperties(List<int> objectObiPropertyIds)
        {
            try
            {
                if (objectObiPropertyIds.Count > 0)
                {
                    dbProject.DeleteBulkObjectObiProperties(objectObiPropertyIds);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// Removes every property of one object obi; DeleteObjectObi calls this before removing the
        /// object itself.
        /// </summary>
        public static void DeleteObjectObiProperties(int objectObiId)
        {
            try
            {
                dbProject.DeleteObjectObiProperties(objectObiId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        /// <summary>
        /// Takes owning object ids, so all properties of several objects are removed in one call;
        /// nothing happens for an empty list.
        /// </summary>
        public static void DeleteBulkObjectObiPropertiesFromObjectObis(List<int> objectObiIds)
        {
            try
            {
                if (objectObiIds.Count > 0)
                {
                    dbProject.DeleteBulkObjectObiPropertiesFromObjectObis(objectObiIds);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }
        /// <summary>
        /// Removes properties at flow controller scope, matching
        /// DeleteObjectObisFromFlowController.
        /// </summary>
        public static void DeleteObjectObiPropertiesFromFlowController(int flowControllerId)
        {
            try
            {
                dbProject.DeleteObjectObiPropertiesFromFlowController(flowControllerId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }
        }

        #endregion ObjectObiProperty

        #endregion ObjectObi

        #region OutputInstance

        /// <summary>
        /// The five trailing flags default to false, so a caller can pass only the first seven
        /// arguments. outputName and name are passed to dbProject as separate values. Returns the
        /// new id, or -1 after a reported failure.
        /// </summary>
        public static int CreateOutputInstance(string outputName, string outputNumber, string outputModeOfUse, int peripheralId, string name, bool isOccupied, string numInstance, bool isOccupiedShort = false, bool isOccupiedLong = false, bool isOccupiedRelease = false, bool isToggle1 = false, bool isToggle2 = false)
        {
            try
            {
                return dbProject.CreateOutputInstance(outputName, outputNumber, outputModeOfUse, peripheralId, name, isOccupied, numInstance, isOccupiedShort, isOccupiedLong, isOccupiedRelease, isToggle1, isToggle2);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low,
                    ManagedError.Code_error.CodeErreurGenerale,
                    ex);
            }

            return -1;
        }

        #endregion OutputInstance
    }
}
