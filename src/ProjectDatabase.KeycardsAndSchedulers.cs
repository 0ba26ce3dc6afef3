/*
 * Stores and removes the SQLite rows behind thermo peripherals, virtual keycards and schedulers as
 * part of the ProjectDatabase class. Single-row operations build a list of named SQLiteParameter
 * objects and pass it to the shared helpers CommandParametrized, CommandInsert or
 * CommandDataTable. The read queries instead append an integer id directly into the SQL text. The
 * two scheduler bulk methods take one command from the transaction-policy helper, rebind and
 * execute it for each list item, and then hand it to either the close helper or the failure
 * helper. Deletes that find child rows through the Thermo table must run before the Thermo rows
 * themselves are removed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

namespace Product_Configuration_Tool
{
    public partial class ProjectDatabase : GenericDatabase
    {
        #region Peripheral
        #region Thermo
        /// <summary>
        /// Removes the ThermoSlaveSetting rows of every Thermo attached to one element. The
        /// subquery finds Thermo_Id values through the Thermo table, so this has to run before
        /// DeleteThermo for the same element; once those Thermo rows are gone, the subquery matches
        /// nothing and the slave settings remain. The inner join to Element also means a Thermo row
        /// whose Element_Id has no Element row is not matched. An id with no thermo deletes
        /// nothing.
        /// </summary>
        public void DeleteThermoListThermoSlaveSetting(int peripheralId)
        {
            List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
            string query = "DELETE FROM ThermoSlaveSetting WHERE Thermo_Id IN (SELECT thermo.Thermo_Id FROM Thermo AS thermo INNER JOIN Element AS elt ON thermo.Element_Id = elt.Element_Id WHERE thermo.Element_Id=@Element_Id)";

            SQLiteParameter theElementId = new SQLiteParameter("@Element_Id") { Value = peripheralId };
            parameterList.Add(theElementId);
            CommandParametrized(query, parameterList);
        }

        /// <summary>
        /// Deletes the Thermo rows of one element by Element_Id and touches no other table, so rows
        /// elsewhere that point to these Thermo_Id values must be cleared first, for example with
        /// DeleteThermoListThermoSlaveSetting.
        /// </summary>
        public void DeleteThermo(int peripheralId)
        {
            List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
            string query = "DELETE FROM Thermo WHERE Element_Id=@Element_Id";

            SQLiteParameter theElementId = new SQLiteParameter("@Element_Id") { Value = peripheralId };
            parameterList.Add(theElementId);
            CommandParametrized(query, parameterList);
        }

        /// <summary>
        /// Removes the ActuatorPumpSetting rows of every Thermo whose element belongs to the given
        /// flow controller, following the chain from Thermo to Element to Flowcontroller. Like the
        /// other flow-controller deletes, it relies on the Thermo rows still existing, so it must
        /// run before DeleteThermoByflowControllerId.
        /// </summary>
        public void DeleteThermoListActuatorPumpByFlowControllerId(int FlowcontrollerId)
        {
            List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
            string query = "DELETE FROM ActuatorPumpSetting WHERE Thermo_Id IN (SELECT thermo.Thermo_Id FROM Thermo AS thermo INNER JOIN Element AS elt ON thermo.Element_Id = elt.Element_Id INNER JOIN Flowcontroller fl ON fl.Flowcontroller_id = elt.Flowcontroller_id WHERE fl.Flowcontroller_id=@Flowcontroller_id)";

            SQLiteParameter theFlowcontrollerId = new SQLiteParameter("@Flowcontroller_id") { Value = FlowcontrollerId };
            parameterList.Add(theFlowcontrollerId);
            CommandParametrized(query, parameterList);
        }

        /// <summary>
        /// Uses the same Thermo, Element and Flowcontroller chain as the pump-setting delete,
        /// applied to ThermoSetting. A flow controller with no thermo elements matches no rows and
        /// nothing is removed.
        /// </summary>
        public void DeleteThermoListThermoSettingByflowControllerId(int flowControllerId)
        {
            List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
            string query = "DELETE FROM ThermoSetting WHERE Thermo_Id IN (SELECT thermo.Thermo_Id FROM Thermo AS thermo INNER JOIN Element AS elt ON thermo.Element_Id = elt.Element_Id INNER JOIN Flowcontroller fl ON fl.Flowcontroller_id = elt.Flowcontroller_id WHERE fl.Flowcontroller_id=@Flowcontroller_id)";

            SQLiteParameter theFlowcontrollerId = new SQLiteParameter("@Flowcontroller_id") { Value = flowControllerId };
            parameterList.Add(theFlowcontrollerId);
            CommandParametrized(query, parameterList);
        }

        /// <summary>
        /// Clears ThermoSlaveSetting for a whole flow controller instead of a single element, using
        /// the same join chain. Like its siblings, it only finds rows while the matching Thermo
        /// rows are still present.
        /// </summary>
        public void DeleteThermoListThermoSlaveSettingByflowControllerId(int flowControllerId)
        {
            List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
            string query = "DELETE FROM ThermoSlaveSetting WHERE Thermo_Id IN (SELECT thermo.Thermo_Id FROM Thermo AS thermo INNER JOIN Element AS elt ON thermo.Element_Id = elt.Element_Id INNER JOIN Flowcontroller fl ON fl.Flowcontroller_id = elt.Flowcontroller_id WHERE fl.Flowcontroller_id=@Flowcontroller_id)";

            SQLiteParameter theFlowcontrollerId = new SQLiteParameter("@Flowcontroller_id") { Value = flowControllerId };
            parameterList.Add(theFlowcontrollerId);
            CommandParametrized(query, parameterList);
        }

        /// <summary>
        /// Deletes every Thermo row whose element sits on the given flow controller, which makes it
        /// the last step after the three setting deletes above. The subquery returns the element
        /// ids found through the join on Element.Flowcontroller_id, and the outer delete then
        /// removes all Thermo rows that have those ids.
        /// </summary>
        public void DeleteThermoByflowControllerId(int flowControllerId)
        {
            List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
            string query = "DELETE FROM Thermo WHERE Element_Id IN (SELECT thermo.Element_Id FROM Thermo AS thermo  INNER JOIN Element elt  ON thermo.Element_Id = elt.Element_Id WHERE elt.Flowcontroller_id=@Flowcontroller_id)";

            SQLiteParameter theFlowcontrollerId = new SQLiteParameter("@Flowcontroller_id") { Value = flowControllerId };
            parameterList.Add(theFlowcontrollerId);
            CommandParametrized(query, parameterList);
        }
        #endregion
        #endregion

        #region VirtualKeycard
        /// <summary>
        /// Create a Virtual Keycard and insert it into the database
        /// </summary>
        /// <param name="theVirtualKeycard"> Virtual Keycard Object</param>
        /// <param name="flowcontroller_id"> Flowcontroller id</param>
        public int CreateVirtualKeycard(AProject.VitualKeycard theVirtualKeycard, int flowcontroller_id)
        {
            List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
            // The column list and the VALUES list are paired by parameter name. Adding a column
            // therefore means adding it here, in VALUES, and as a parameter below. The Add calls
            // further down do not follow the column order, because each value binds by its name.
            string query = @"INSERT INTO VirtualKeycard(FlowController_Id, IsActive, TempoWithoutPresence, TempoWithPresence, Sensor_Id1, Sensor_Id2, Sensor_Id3, DoorContact_Id1, DoorContact_Id2, DoorContact_Id3, NameInstance, NumInstance, IsOccupied, IsOccupiedShort, IsOccupiedLong, IsOccupiedRelease, IsToggle1, IsToggle2, Sensor_Id4, Sensor_Id5, Sensor_Id6, Sensor_Id7, Sensor_Id8, Sensor_Id9, Sensor_Id10) 
                                VALUES(@FlowController_Id, @IsActive, @TempoWithoutPresence, @TempoWithPresence, @Sensor_Id1, @Sensor_Id2, @Sensor_Id3, @DoorContact_Id1, @DoorContact_Id2, @DoorContact_Id3, @NameInstance, @NumInstance, @IsOccupied, @IsOccupiedShort, @IsOccupiedLong, @IsOccupiedRelease, @IsToggle1, @IsToggle2, @Sensor_Id4, @Sensor_Id5, @Sensor_Id6, @Sensor_Id7, @Sensor_Id8, @Sensor_Id9, @Sensor_Id10)";

            SQLiteParameter theFlowController_Id = new SQLiteParameter("@FlowController_Id") { Value = flowcontroller_id };
            // isActive and the two tempo values are bound exactly as they are on the object; this
            // method checks no range on them.
            SQLiteParameter theIsActive = new SQLiteParameter("@IsActive") { Value = theVirtualKeycard.isActive };
            SQLiteParameter theTempoWithoutPresence = new SQLiteParameter("@TempoWithoutPresence") { Value = theVirtualKeycard.tempoWithoutPresence };
            SQLiteParameter theTempoWithPresence = new SQLiteParameter("@TempoWithPresence") { Value = theVirtualKeycard.tempoWithPresence };
            // The first sensor and the first door contact are read without a count check.
            // listSensor and listDoorContact must each hold at least one entry, or the index
            // throws before anything is written.
            SQLiteParameter theSensor_Id1 = new SQLiteParameter("@Sensor_Id1") { Value = theVirtualKeycard.listSensor[0] };
            // Slots two to ten take the matching list entry when the list is long enough, and an
            // empty string otherwise. For example, with three sensors, Sensor_Id1 to Sensor_Id3
            // get those entries and Sensor_Id4 to Sensor_Id10 are stored as empty strings. Entries
            // past the tenth are never written.
            SQLiteParameter theSensor_Id2 = new SQLiteParameter("@Sensor_Id2");
            if (theVirtualKeycard.listSensor.Count > 1)
                theSensor_Id2.Value = theVirtualKeycard.listSensor[1];
            else
                theSensor_Id2.Value = "";
            SQLiteParameter theSensor_Id3 = new SQLiteParameter("@Sensor_Id3");
            if (theVirtualKeycard.listSensor.Count > 2)
                theSensor_Id3.Value = theVirtualKeycard.listSensor[2];
            else
                theSensor_Id3.Value = "";
            SQLiteParameter theSensor_Id4 = new SQLiteParameter("@Sensor_Id4");
            if (theVirtualKeycard.listSensor.Count > 3)
                theSensor_Id4.Value = theVirtualKeycard.listSensor[3];
            else
                theSensor_Id4.Value = "";
            SQLiteParameter theSensor_Id5 = new SQLiteParameter("@Sensor_Id5");
            if (theVirtualKeycard.listSensor.Count > 4)
                theSensor_Id5.Value = theVirtualKeycard.listSensor[4];
            else
                theSensor_Id5.Value = "";
            SQLiteParameter theSensor_Id6 = new SQLiteParameter("@Sensor_Id6");
            if (theVirtualKeycard.listSensor.Count > 5)
                theSensor_Id6.Value = theVirtualKeycard.listSensor[5];
            else
                theSensor_Id6.Value = "";
            SQLiteParameter theSensor_Id7 = new SQLiteParameter("@Sensor_Id7");
            if (theVirtualKeycard.listSensor.Count > 6)
                theSensor_Id7.Value = theVirtualKeycard.listSensor[6];
            else
                theSensor_Id7.Value = "";
            SQLiteParameter theSensor_Id8 = new SQLiteParameter("@Sensor_Id8");
            if (theVirtualKeycard.listSensor.Count > 7)
                theSensor_Id8.Value = theVirtualKeycard.listSensor[7];
            else
                theSensor_Id8.Value = "";
            SQLiteParameter theSensor_Id9 = new SQLiteParameter("@Sensor_Id9");
            if (theVirtualKeycard.listSensor.Count > 8)
                theSensor_Id9.Value = theVirtualKeycard.listSensor[8];
            else
                theSensor_Id9.Value = "";
            SQLiteParameter theSensor_Id10 = new SQLiteParameter("@Sensor_Id10");
            if (theVirtualKeycard.listSensor.Count > 9)
                theSensor_Id10.Value = theVirtualKeycard.listSensor[9];
            else
                theSensor_Id10.Value = "";
            // Door contacts follow the same pattern with three slots. Slot one always comes from
            // the list, slots two and three fall back to an empty string, and a fourth or later
            // contact is not stored.
            SQLiteParameter theDoorContact_Id1 = new SQLiteParameter("@DoorContact_Id1") { Value = theVirtualKeycard.listDoorContact[0] };
            SQLiteParameter theDoorContact_Id2 = new SQLiteParameter("@DoorContact_Id2");
            if (theVirtualKeycard.listDoorContact.Count > 1)
                theDoorContact_Id2.Value = theVirtualKeycard.listDoorContact[1];
            else
                theDoorContact_Id2.Value = "";
            SQLiteParameter theDoorContact_Id3 = new SQLiteParameter("@DoorContact_Id3");
            if (theVirtualKeycard.listDoorContact.Count > 2)
                theDoorContact_Id3.Value = theVirtualKeycard.listDoorContact[2];
            else
                theDoorContact_Id3.Value = "";

            // The instance name, number and occupancy flags are read from the keycard's nested
            // instance object, so that object must not be null here. The IsToggle1 and IsToggle2
            // columns take the instance's isOccupiedToggle1 and isOccupiedToggle2 flags.
            SQLiteParameter theNameInstance = new SQLiteParameter("@NameInstance") { Value = theVirtualKeycard.instance.name };
            SQLiteParameter theNumInstance = new SQLiteParameter("@NumInstance") { Value = theVirtualKeycard.instance.numInstance };
            SQLiteParameter theIsOccupied = new SQLiteParameter("@IsOccupied") { Value = theVirtualKeycard.instance.isOccupied };
            SQLiteParameter theIsOccupiedShort = new SQLiteParameter("@IsOccupiedShort") { Value = theVirtualKeycard.instance.isOccupiedShort };
            SQLiteParameter theIsOccupiedLong = new SQLiteParameter("@IsOccupiedLong") { Value = theVirtualKeycard.instance.isOccupiedLong };
            SQLiteParameter theIsOccupiedRelease = new SQLiteParameter("@IsOccupiedRelease") { Value = theVirtualKeycard.instance.isOccupiedRelease };
            SQLiteParameter theIsToggle1 = new SQLiteParameter("@IsToggle1") { Value = theVirtualKeycard.instance.isOccupiedToggle1 };
            SQLiteParameter theIsToggle2 = new SQLiteParameter("@IsToggle2") { Value = theVirtualKeycard.instance.isOccupiedToggle2 };


            // Every placeholder in the query needs its parameter in this list. Any placeholder
            // added to the SQL must get a matching Add here as well.
            parameterList.Add(theFlowController_Id);
            parameterList.Add(theIsActive);
            parameterList.Add(theTempoWithoutPresence);
            parameterList.Add(theTempoWithPresence);
            parameterList.Add(theSensor_Id1);
            parameterList.Add(theSensor_Id2);
            parameterList.Add(theSensor_Id3);
            parameterList.Add(theDoorContact_Id1);
            parameterList.Add(theDoorContact_Id2);
            parameterList.Add(theDoorContact_Id3);
            parameterList.Add(theNameInstance);
            parameterList.Add(theNumInstance);
            parameterList.Add(theIsOccupied);
            parameterList.Add(theIsOccupiedShort);
            parameterList.Add(theIsOccupiedLong);
            parameterList.Add(theIsOccupiedRelease);
            parameterList.Add(theIsToggle1);
            parameterList.Add(theIsToggle2);
            parameterList.Add(theSensor_Id4);
            parameterList.Add(theSensor_Id5);
            parameterList.Add(theSensor_Id6);
            parameterList.Add(theSensor_Id7);
            parameterList.Add(theSensor_Id8);
            parameterList.Add(theSensor_Id9);
            parameterList.Add(theSensor_Id10);

            // The int that CommandInsert yields for this insert is passed straight back to the
            // caller as the method result.
            return CommandInsert(query, parameterList);
        }

        /// <summary>
        /// Get the Virtual keycard contained into the database
        /// </summary>
        /// <returns>A datatable from the SQL virtualKeycard table</returns>
        public DataTable GetVirtualKeycard(int virtualKeycardId)
        {
            // The integer id is appended directly into the SQL text; because it is an int, the
            // text is always a plain number. An id with no matching row makes the query return no
            // rows.
            string query = "SELECT * FROM VirtualKeycard WHERE VirtualKeycard_Id = " + virtualKeycardId;

            return CommandDataTable(query);
        }

        /// <summary>
        /// Update the virtualKeycard in the database
        /// </summary>
        /// <param name="virtualKeycard_Id">VirtualKeycard Id</param>
        /// <param name="flowController_Id">flowController Id</param>
        /// <param name="isActive">VirtualKeycard activation</param>
        /// <param name="tempoWithoutPresence">VirtualKeycard TempoWithoutPresence</param>
        /// <param name="tempoWithPresence">VirtualKeycard TempoWithPresence</param>
        /// <param name="sensor_Id1">Sensor1 element id</param>
        /// <param name="sensor_Id2">Sensor2 element id</param>
        /// <param name="sensor_Id3">Sensor3 element id</param>
        /// <param name="doorContact_Id1">DoorContact element id</param>
        /// <param name="doorContact_Id2">DoorContact2 element id</param>
        /// <param name="doorContact_Id3">DoorContact3 element id</param>
        /// <param name="nameInstance">instance name</param>
        /// <param name="numInstance">instance num</param>
        /// <param name="occupied">instance occupied</param>
        /// <param name="occupiedShort">instance occupied short</param>
        /// <param name="occupiedLong">instance occupied long</param>
        /// <param name="occupiedRelease">instance occupied release</param>
        /// <param name="occupiedToggle1">instance occupied toggle1</param>
        /// <param name="occupiedToggle2">instance occupied toggle2</param>
        public void UpdateVirtualKeycard(int virtualKeycard_Id, int flowController_Id, bool isActive, int tempoWithoutPresence, int tempoWithPresence, int sensor_Id1, string sensor_Id2, string sensor_Id3, string sensor_Id4, string sensor_Id5, string sensor_Id6, string sensor_Id7, string sensor_Id8, string sensor_Id9, string sensor_Id10, int doorContact_Id1, string doorContact_Id2, string doorContact_Id3, string nameInstance, string numInstance, bool occupied, bool occupiedShort, bool occupiedLong, bool occupiedRelease, bool occupiedToggle1, bool occupiedToggle2)
        {
            // Overwrites every column of one VirtualKeyCard row, found by VirtualKeycard_Id, with
            // the values passed in; no column keeps its old value. Sensor_Id1 and DoorContact_Id1
            // are ints while the other slots are strings. This mirrors CreateVirtualKeycard, which
            // can store an empty string in every slot except the first.
            List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
            // The table is named VirtualKeyCard here and VirtualKeycard in the select. SQLite
            // matches identifiers without regard to case, so both names reach the same table.
            string query = "UPDATE VirtualKeyCard SET FlowController_Id=@FlowController_Id, IsActive=@IsActive, TempoWithoutPresence=@TempoWithoutPresence, TempoWithPresence=@TempoWithPresence, Sensor_Id1=@Sensor_Id1, Sensor_Id2=@Sensor_Id2, Sensor_Id3=@Sensor_Id3, DoorContact_Id1=@DoorContact_Id1, DoorContact_Id2=@DoorContact_Id2, DoorContact_Id3=@DoorContact_Id3, NameInstance=@NameInstance, NumInstance=@NumInstance, IsOccupied=@IsOccupied, IsOccupiedShort=@IsOccupiedShort, IsOccupiedLong=@IsOccupiedLong, IsOccupiedRelease=@IsOccupiedRelease, IsToggle1=@IsToggle1, IsToggle2=@IsToggle2 , Sensor_Id4=@Sensor_Id4 , Sensor_Id5=@Sensor_Id5 , Sensor_Id6=@Sensor_Id6 , Sensor_Id7=@Sensor_Id7 , Sensor_Id8=@Sensor_Id8 , Sensor_Id9=@Sensor_Id9 , Sensor_Id10=@Sensor_Id10 WHERE VirtualKeycard_Id=@VirtualKeycard_Id";

            // If no row has this id, the UPDATE changes nothing, and since the method returns no
            // count, a missed id is not reported to the caller.
            SQLiteParameter the_VirtualKeycard_Id = new SQLiteParameter("@VirtualKeycard_Id") { Value = virtualKeycard_Id };
            SQLiteParameter the_FlowController_Id = new SQLiteParameter("@FlowController_Id") { Value = flowController_Id };
            SQLiteParameter theIsActive = new SQLiteParameter("@IsActive") { Value = isActive };
            SQLiteParameter theTempoWithoutPresence = new SQLiteParameter("@TempoWithoutPresence") { Value = tempoWithoutPresence };
            SQLiteParameter theTempoWithPresence = new SQLiteParameter("@TempoWithPresence") { Value = tempoWithPresence };
            SQLiteParameter theSensor_Id1 = new SQLiteParameter("@Sensor_Id1") { Value = sensor_Id1 };
            SQLiteParameter theSensor_Id2 = new SQLiteParameter("@Sensor_Id2") { Value = sensor_Id2 };
            SQLiteParameter theSensor_Id3 = new SQLiteParameter("@Sensor_Id3") { Value = sensor_Id3 };
            SQLiteParameter theSensor_Id4 = new SQLiteParameter("@Sensor_Id4") { Value = sensor_Id4 };
            SQLiteParameter theSensor_Id5 = new SQLiteParameter("@Sensor_Id5") { Value = sensor_Id5 };
            SQLiteParameter theSensor_Id6 = new SQLiteParameter("@Sensor_Id6") { Value = sensor_Id6 };
            SQLiteParameter theSensor_Id7 = new SQLiteParameter("@Sensor_Id7") { Value = sensor_Id7 };
            SQLiteParameter theSensor_Id8 = new SQLiteParameter("@Sensor_Id8") { Value = sensor_Id8 };
            SQLiteParameter theSensor_Id9 = new SQLiteParameter("@Sensor_Id9") { Value = sensor_Id9 };
            SQLiteParameter theSensor_Id10 = new SQLiteParameter("@Sensor_Id10") { Value = sensor_Id10 };
            SQLiteParameter theDoorContact_Id1 = new SQLiteParameter("@DoorContact_Id1") { Value = doorContact_Id1 };
            SQLiteParameter theDoorContact_Id2 = new SQLiteParameter("@DoorContact_Id2") { Value = doorContact_Id2 };
            SQLiteParameter theDoorContact_Id3 = new SQLiteParameter("@DoorContact_Id3") { Value = doorContact_Id3 };
            SQLiteParameter theNameInstance = new SQLiteParameter("@NameInstance") { Value = nameInstance };
            SQLiteParameter theNumInstance = new SQLiteParameter("@NumInstance") { Value = numInstance };
            SQLiteParameter theIsOccupied = new SQLiteParameter("@IsOccupied") { Value = occupied };
            SQLiteParameter theIsOccupiedShort = new SQLiteParameter("@IsOccupiedShort") { Value = occupiedShort };
            SQLiteParameter theIsOccupiedLong = new SQLiteParameter("@IsOccupiedLong") { Value = occupiedLong };
            SQLiteParameter theIsOccupiedRelease = new SQLiteParameter("@IsOccupiedRelease") { Value = occupiedRelease };
            SQLiteParameter theIsToggle1 = new SQLiteParameter("@IsToggle1") { Value = occupiedToggle1 };
            SQLiteParameter theIsToggle2 = new SQLiteParameter("@IsToggle2") { Value = occupiedToggle2 };

            // The id parameter is added first, but like the others it binds by name to its
            // placeholder in the WHERE clause, so the order of this list has no effect.
            parameterList.Add(the_VirtualKeycard_Id);
            parameterList.Add(the_FlowController_Id);
            parameterList.Add(theIsActive);
            parameterList.Add(theTempoWithoutPresence);
            parameterList.Add(theTempoWithPresence);
            parameterList.Add(theSensor_Id1);
            parameterList.Add(theSensor_Id2);
            parameterList.Add(theSensor_Id3);
            parameterList.Add(theDoorContact_Id1);
            parameterList.Add(theDoorContact_Id2);
            parameterList.Add(theDoorContact_Id3);
            parameterList.Add(theNameInstance);
            parameterList.Add(theNumInstance);
            parameterList.Add(theIsOccupied);
            parameterList.Add(theIsOccupiedShort);
            parameterList.Add(theIsOccupiedLong);
            parameterList.Add(theIsOccupiedRelease);
            parameterList.Add(theIsToggle1);
            parameterList.Add(theIsToggle2);
            parameterList.Add(theSensor_Id4);
            parameterList.Add(theSensor_Id5);
            parameterList.Add(theSensor_Id6);
            parameterList.Add(theSensor_Id7);
            parameterList.Add(theSensor_Id8);
            parameterList.Add(theSensor_Id9);
            parameterList.Add(theSensor_Id10);

            CommandParametrized(query, parameterList);
        }

        /// <summary>
        /// Get Virtual keycard by flowController id
        /// </summary>
        /// <param name="flowControllerId"> FlowController id</param>
        /// <returns>A datable fromVirtual keycard associated to flowController </returns>
        public DataTable GetVirtualKeycardByFlowControllerId(int flowControllerId)
        {
            // Returns every VirtualKeycard row of one flow controller, so the table may hold zero,
            // one or several rows and the caller picks among them.
            string query = "SELECT * FROM VirtualKeycard WHERE FlowController_Id = " + flowControllerId;

            return CommandDataTable(query);
        }

        /// <summary>
        /// Delete a virtual keycard from the database
        /// </summary>
        /// <param name="flowControllerId">Flowcontroller id</param>
        public void DeleteVirtualKeycardByflowControllerId(int flowControllerId)
        {
            // Removes every virtual keycard row with this FlowController_Id in a single statement.
            // An id with no keycards removes nothing.
            List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
            string query = "DELETE FROM VirtualKeyCard WHERE FlowController_Id=@FlowController_Id";

            SQLiteParameter theFlowControllerId = new SQLiteParameter("@FlowController_Id") { Value = flowControllerId };
            parameterList.Add(theFlowControllerId);
            CommandParametrized(query, parameterList);
        }

        /// <summary>
        /// Delete a virtual keycard from the database
        /// </summary>
        /// <param name="virtualKeycardId">VirtualKeycard id</param>
        public void DeleteVirtualKeycard(int virtualKeycardId)
        {
            // Removes a single keycard by its own id, unlike the flow-controller variant above,
            // which removes all of that controller's keycards.
            List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
            string query = "DELETE FROM VirtualKeyCard WHERE VirtualKeycard_Id=@VirtualKeycard_Id";

            SQLiteParameter theVirtualKeycard_id = new SQLiteParameter("@VirtualKeycard_Id") { Value = virtualKeycardId };
            parameterList.Add(theVirtualKeycard_id);
            CommandParametrized(query, parameterList);
        }
        #endregion

        #region Scheduler
        /// <summary>
        /// Bulk scheduler creation in the database
        /// </summary>
        /// <param name="schedulers">Scheduler object</param>
        public void CreateBulkScheduler(List<AProject.Scheduler> schedulers)
        {
            // Logs the active TransactionPolicy to the console before the batch starts.
            Console.WriteLine(string.Format("CreateBulkScheduler, policy = {0}", TransactionPolicy.ToString()));
            string query = @"INSERT INTO Scheduler(FlowController_Id, SceneName, Hour, Minutes, IsActive, NameInstance, NumInstance, IsOccupied, IsOccupiedShort, IsOccupiedLong, IsOccupiedRelease, IsToggle1, IsToggle2) VALUES (@FlowController_Id, @SceneName, @Hour, @Minutes, @IsActive, @NameInstance, @NumInstance, @IsOccupied, @IsOccupiedShort, @IsOccupiedLong, @IsOccupiedRelease, @IsToggle1, @IsToggle2)";


            // The policy helper sets up the connection and prepares one command for the whole
            // batch. The same command is reused for every scheduler and is then handed to exactly
            // one of the two policy helpers below: the close helper on success, or the failure
            // helper from the catch block.
            System.Data.SQLite.SQLiteCommand cmd = this.SetupConnectionAndGetCommandBasedOnTransactionPolicy(query);

            try
            {

            // Each pass binds the current scheduler's values onto the shared command by name and
            // executes it, so schedulers are inserted one row at a time in list order. An empty
            // list executes nothing but still reaches the close call.
            for (int i = 0; i < schedulers.Count(); ++i)
            {

                cmd.Parameters.AddWithValue("@FlowController_Id", schedulers[i].flowControllerId);
                // A null scene name, hour or minutes is written as an empty string, so these three
                // columns get text even when the object left them unset.
                string schedulerName = "";
                if (schedulers[i].sceneName != null)
                { schedulerName = schedulers[i].sceneName; }
                cmd.Parameters.AddWithValue("@SceneName", schedulerName);
                string schedulerHour = "";
                if (schedulers[i].hour != null)
                { schedulerHour = schedulers[i].hour; }
                cmd.Parameters.AddWithValue("@Hour", schedulerHour);
                string schedulerMinutes = "";
                if (schedulers[i].minutes != null)
                { schedulerMinutes = schedulers[i].minutes; }
                cmd.Parameters.AddWithValue("@Minutes", schedulerMinutes);
                cmd.Parameters.AddWithValue("@IsActive", schedulers[i].isActive);
                // Every scheduler must carry an instance object. A null one throws here, and
                // control goes to the catch block with the rows already executed in this batch.
                cmd.Parameters.AddWithValue("@NameInstance", schedulers[i].instance.name);
                cmd.Parameters.AddWithValue("@NumInstance", schedulers[i].instance.numInstance);
                cmd.Parameters.AddWithValue("@IsOccupied", schedulers[i].instance.isOccupied);
                cmd.Parameters.AddWithValue("@IsOccupiedShort", schedulers[i].instance.isOccupiedShort);
                cmd.Parameters.AddWithValue("@IsOccupiedLong", schedulers[i].instance.isOccupiedLong);
                cmd.Parameters.AddWithValue("@IsOccupiedRelease", schedulers[i].instance.isOccupiedRelease);
                cmd.Parameters.AddWithValue("@IsToggle1", schedulers[i].instance.isOccupiedToggle1);
                cmd.Parameters.AddWithValue("@IsToggle2", schedulers[i].instance.isOccupiedToggle2);
                // Each row runs immediately. A failure here skips the close call below; the catch
                // releases the batch according to the policy instead.
                cmd.ExecuteNonQuery();
            }

            }
            catch
            {
                // The failure helper receives the shared command before the original exception is
                // rethrown. Callers therefore still see the error, and this method never swallows
                // a failed insert.
                this.ReleaseFailedWriteAccordingToPolicy(cmd);
                throw;
            }

            // This line is reached only when every scheduler was executed without an exception.
            // The close helper then finishes according to the same policy that opened the command.
            this.CloseTransactionAndConnectionAccordingToPolicy(cmd);
        }

        /// <summary>
        /// Get Scheduler list 
        /// </summary>
        /// <param name="flowControllerId"> FlowController id</param>
        /// <returns>A datatable from scheduler table associated to flowController</returns>
        public DataTable GetSchedulerList(int flowControllerId)
        {
            // Returns every Scheduler row of the flow controller, with the id appended to the SQL
            // text as a number. A controller with no schedulers yields no rows.
            string query = "SELECT * FROM Scheduler WHERE FlowController_Id = " + flowControllerId;

            return CommandDataTable(query);
        }

        /// <summary>
        /// Update bulk schedulers in the database
        /// </summary>
        /// <param name="schedulers">Scheduler object</param>
        public void UpdateBulkShedulers(List<AProject.Scheduler> schedulers)
        {
            // Logs the active TransactionPolicy to the console before the batch of updates starts.
            Console.WriteLine(string.Format("UpdateBulkShedulers, policy = {0}", TransactionPolicy.ToString()));
            // Each scheduler is matched by its Scheduler_Id. FlowController_Id is rewritten as
            // well, so an object that carries a different flow controller id moves its row to that
            // controller.
            string query = "UPDATE Scheduler SET FlowController_Id=@FlowController_Id, SceneName=@SceneName, Hour=@Hour, Minutes=@Minutes, IsActive=@IsActive, NameInstance=@NameInstance, IsOccupied=@IsOccupied, NumInstance=@NumInstance, IsOccupiedShort=@IsOccupiedShort, IsOccupiedLong=@IsOccupiedLong, IsOccupiedRelease=@IsOccupiedRelease, IsToggle1=@IsToggle1, IsToggle2=@IsToggle2 WHERE Scheduler_Id=@Scheduler_Id";
            // Follows the same command lifecycle as CreateBulkScheduler: one command from the
            // policy helper, reused for each item, then closed on success or released on failure.
            System.Data.SQLite.SQLiteCommand cmd = this.SetupConnectionAndGetCommandBasedOnTransactionPolicy(query);

            try
            {
            // Unlike the insert, this loop binds scene name, hour and minutes exactly as they are
            // on the object, without the empty-string substitution that CreateBulkScheduler
            // applies.
            for (int i = 0; i < schedulers.Count(); ++i)
            {
                // A Scheduler_Id that matches no row updates nothing and raises no error, and the
                // loop moves on to the next item.
                cmd.Parameters.AddWithValue("@Scheduler_Id", schedulers[i].schedulerId);
                cmd.Parameters.AddWithValue("@FlowController_Id", schedulers[i].flowControllerId);
                cmd.Parameters.AddWithValue("@SceneName", schedulers[i].sceneName);
                cmd.Parameters.AddWithValue("@Hour", schedulers[i].hour);
                cmd.Parameters.AddWithValue("@Minutes", schedulers[i].minutes);
                cmd.Parameters.AddWithValue("@IsActive", schedulers[i].isActive);
                cmd.Parameters.AddWithValue("@NameInstance", schedulers[i].instance.name);
                cmd.Parameters.AddWithValue("@NumInstance", schedulers[i].instance.numInstance);
                cmd.Parameters.AddWithValue("@IsOccupied", schedulers[i].instance.isOccupied);
                cmd.Parameters.AddWithValue("@IsOccupiedShort", schedulers[i].instance.isOccupiedShort);
                cmd.Parameters.AddWithValue("@IsOccupiedLong", schedulers[i].instance.isOccupiedLong);
                cmd.Parameters.AddWithValue("@IsOccupiedRelease", schedulers[i].instance.isOccupiedRelease);
                cmd.Parameters.AddWithValue("@IsToggle1", schedulers[i].instance.isOccupiedToggle1);
                cmd.Parameters.AddWithValue("@IsToggle2", schedulers[i].instance.isOccupiedToggle2);
                cmd.ExecuteNonQuery();
            }

            }
            catch
            {
                // Any exception from binding or executing an item ends up here. The failure helper
                // gets the shared command before the exception is rethrown to the caller.
                this.ReleaseFailedWriteAccordingToPolicy(cmd);
                throw;
            }

            // This line is reached only when every item in the list was executed without an
            // exception.
            this.CloseTransactionAndConnectionAccordingToPolicy(cmd);
        }
        #endregion
    }
}
