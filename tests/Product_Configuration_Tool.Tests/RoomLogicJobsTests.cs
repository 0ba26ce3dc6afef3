/*
 * Exercises ProjectDatabase's bulk create, update and delete methods for advanced links,
 * supervisions, scenarios and user settings, plus the actuator and pump setting statements, each
 * against its own temporary copy of Project.db. NewDatabase makes the copy and points
 * connectionUrl at it. Rows then reads tables back over a separate connection, flattening each row
 * to pipe-joined text so results compare as strings. Link builds a fixed advanced-link line whose
 * numbers the stored columns are checked against. Tests that update or delete first read the
 * database-assigned ids back.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using Product_Configuration_Tool.Database.Class;
using Xunit;
using static Product_Configuration_Tool.AProject;
using static Product_Configuration_Tool.Device_Object;

namespace Product_Configuration_Tool.Tests
{
    // Steps 4 and 5 and the advanced screen keep their rows through ProjectDatabase's bulk methods
    // (the screens themselves are WPF). Each test writes into a copy of the shipped Project.db.
    public class RoomLogicJobsTests
    {
        private static ProjectDatabase NewDatabase()
        {
            // A GUID-named copy per call keeps the tests independent of each other and leaves the
            // shipped Project.db unchanged.
            string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + "Project.db");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "Project.db"), copy);
            // connectionUrl holds a bare file path; Rows adds the "Data Source=" prefix itself.
            return new ProjectDatabase { connectionUrl = copy };
        }

        private static List<string> Rows(ProjectDatabase db, string sql)
        {
            List<string> rows = new List<string>();
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + db.connectionUrl))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand(sql, connection))
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string[] values = new string[reader.FieldCount];
                        for (int i = 0; i < values.Length; i++)
                        {
                            // A NULL column gives DBNull, whose ToString is empty, so NULL and ""
                            // read the same; the join then yields strings such as "5|1|3".
                            values[i] = reader.GetValue(i).ToString();
                        }
                        rows.Add(string.Join("|", values));
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// Only the input instance, the troc value and the order vary; every other field is fixed
        /// so a stored row can be matched exactly, and flowControllerId 7 is what the selects
        /// filter on.
        /// </summary>
        private static MAP_DATA_LINE Link(uint inInstance, uint troc, int order)
        {
            MAP_DATA_LINE line = new MAP_DATA_LINE { flowControllerId = 7, indexOrder = order };
            line.mapInput.instance = inInstance;
            line.mapInput.objectIdentifier = new MyObject { objectName = "OBJECT_BINARY_INPUT", objectValue = 3 };
            line.mapInput.propertyIdentifier = new MyObject { objectName = "PROP_PRESENT_VALUE", objectValue = 85 };
            line.mapOutput.instance = 2;
            line.mapOutput.deviceIndentifier = 0x02000005;
            line.mapOutput.trocValue = troc;
            line.mapOutput.objectIdentifier = new MyObject { objectName = "OBJECT_BINARY_OUTPUT", objectValue = 4 };
            line.mapOutput.propertyIdentifier = new MyObject { objectName = "PROP_PRESENT_VALUE", objectValue = 85 };
            return line;
        }

        // The advanced screen's UpdateMap creates, updates (with the order of the move
        // buttons) and deletes its lines; GetAdvancedLinks reads them back sorted by IndexOrder,
        // as uints (a troc kind of 8 or more sets bit 31).
        [Fact]
        public void AdvancedLinksAreStoredReorderedAndDeleted()
        {
            ProjectDatabase db = NewDatabase();
            db.CreateBulkAdvancedLink(new List<MAP_DATA_LINE> { Link(1, 0xF0000001, 0), Link(2, 17, 1) });
            string select = "SELECT AdvancedLink_Id, InputName, InputObjectValue, InputPropertyValue, OutputName, OutputDeviceIdentifier, OutputTrocValue, OutputObjectValue FROM AdvancedLink WHERE FlowController_Id = 7 ORDER BY IndexOrder";
            List<string> rows = Rows(db, select);
            Assert.Equal(2, rows.Count);
            // The id is assigned by the database, so only the tail is compared: input 1, object 3,
            // property 85, output 2, device 0x02000005 as 33554437, troc 0xF0000001 read as
            // 4026531841, object 4.
            Assert.EndsWith("|1|3|85|2|33554437|4026531841|4", rows[0]);

            // The same two lines with their orders swapped, as the move buttons would give.
            MAP_DATA_LINE first = Link(1, 0xF0000001, 1), second = Link(2, 17, 0);
            // The update finds rows by advancedLinkId, so the ids come from the read-back rows,
            // where row 0 is the order-0 line of input 1.
            first.advancedLinkId = int.Parse(rows[0].Split('|')[0]);
            second.advancedLinkId = int.Parse(rows[1].Split('|')[0]);
            db.UpdateBulkAdvancedLink(new List<MAP_DATA_LINE> { first, second });
            // With the orders swapped, the line of input 2 and troc 17 now sorts first.
            Assert.Equal(new[] { second.advancedLinkId + "|2|17", first.advancedLinkId + "|1|4026531841" },
                         Rows(db, "SELECT AdvancedLink_Id, InputName, OutputTrocValue FROM AdvancedLink ORDER BY IndexOrder"));

            // Only the listed id is removed; the other line stays.
            db.DeleteBulkAdvancedLink(new List<int> { second.advancedLinkId });
            Assert.Equal(new[] { first.advancedLinkId.ToString() }, Rows(db, "SELECT AdvancedLink_Id FROM AdvancedLink"));
        }

        // Unset event fields are stored as "" and the module name must come back through
        // GetSupervisions' Enum.Parse as the same module.
        [Fact]
        public void SupervisionRowsReadBackAsTheirModule()
        {
            ProjectDatabase db = NewDatabase();
            // Only the module, controller and value are set; the trigger and release fields keep
            // their defaults.
            ModuleValueSupervision sos = new ModuleValueSupervision { modeName = SupervisionStruct.ModuleSupervision.alarmeSosScs, flowControllerId = 7, value = "Bouton SOS" };
            db.CreateBulkSupervision(new List<ModuleValueSupervision> { sos });
            string[] row = Rows(db, "SELECT Supervision_Id, ModuleName, ModuleValue, TriggerEventName, ReleaseSelectedPosition FROM Supervision")[0].Split('|');
            // The stored ModuleName must parse back to the same enum member.
            Assert.Equal(SupervisionStruct.ModuleSupervision.alarmeSosScs, Enum.Parse(typeof(SupervisionStruct.ModuleSupervision), row[1]));
            Assert.Equal(new[] { "Bouton SOS", "", "" }, new[] { row[2], row[3], row[4] });

            // The update targets the row by supervisionId, taken from the inserted row.
            sos.supervisionId = int.Parse(row[0]);
            sos.value = null;
            sos.eventTriggerRelease.triggerEventName = "Appui";
            db.UpdateBulkSupervision(new List<ModuleValueSupervision> { sos });
            // The null value reads back empty and the new trigger name lands in the same single
            // row.
            Assert.Equal(new[] { row[0] + "||Appui" }, Rows(db, "SELECT Supervision_Id, ModuleValue, TriggerEventName FROM Supervision"));
        }

        // A thermostat's actuator and pump links keep their ModeOfUse as the number
        // (CreateBulkActuatorOrPumpsSetting binds the enum) and GetListActuatorSetting and
        // GetListPumpSetting read them back with the filters '1' and '4' and Enum.Parse. Both
        // methods name WPF types, so their statements are run here as they run them.
        [Fact]
        public void ThermostatActuatorAndPumpLinksComeBackUnderTheirOwnFilter()
        {
            ProjectDatabase db = NewDatabase();
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + db.connectionUrl))
            {
                connection.Open();
                foreach (ModeOfUse mode in new[] { ModeOfUse.Actuator, ModeOfUse.Pump })
                {
                    // The enum is bound directly as the parameter, once per mode, for the same
                    // thermostat 3 and actuator 9.
                    using (SQLiteCommand command = new SQLiteCommand("INSERT INTO ActuatorPumpSetting(Thermo_Id, Actuator_Id, TypeActuatorPump) VALUES(3, 9, @TypeActuatorPump)", connection))
                    {
                        command.Parameters.AddWithValue("@TypeActuatorPump", mode);
                        command.ExecuteNonQuery();
                    }
                }
            }
            foreach (Tuple<string, ModeOfUse> filter in new[] { Tuple.Create("1", ModeOfUse.Actuator), Tuple.Create("4", ModeOfUse.Pump) })
            {
                // Each filter must match exactly one row and its text must parse back to that
                // mode, so this holds only while Actuator is stored as 1 and Pump as 4.
                string stored = Assert.Single(Rows(db, "SELECT TypeActuatorPump FROM ActuatorPumpSetting WHERE Thermo_Id = 3 AND TypeActuatorPump='" + filter.Item1 + "'"));
                Assert.Equal(filter.Item2, (ModeOfUse)Enum.Parse(typeof(ModeOfUse), stored));
            }
        }

        // Deleting a scenario clears its instances, scenes and outputs, and only its own.
        [Fact]
        public void DeletingAScenarioClearsOnlyItsOwnRows()
        {
            ProjectDatabase db = NewDatabase();
            // Both scenarios belong to controller 7; their ids come from the insert.
            db.CreateBulkScenario(new List<Scenario> { new Scenario { name = "Arrivee", flowControllerId = 7 }, new Scenario { name = "Depart", flowControllerId = 7 } });
            List<string> ids = Rows(db, "SELECT Scenario_Id FROM Scenario ORDER BY Scenario_Id");
            // Sorted ascending, the lower id is kept and the higher one deleted.
            int kept = int.Parse(ids[0]), deleted = int.Parse(ids[1]);
            foreach (int id in new[] { kept, deleted })
            {
                // Each scenario gets one instance, one scene and one output row, so every child
                // table holds rows of both.
                db.CreateBulkScenarioInstance(new List<InputInstanceSelected> { new InputInstanceSelected { inputInstanceName = "G1", scenarioId = id } });
                db.CreateBulkScenarioScene(new List<ScenarioScene> { new ScenarioScene { state = "On", scenarioId = id } });
                db.CreateBulkScenarioOutputInstance(new List<ScenarioOutput> { new ScenarioOutput { scenarioId = id, output = new Output { name = "S1" } } });
            }

            List<int> toDelete = new List<int> { deleted };
            // The three child tables are cleared by scenario id before the scenario row itself.
            db.DeleteBulkScenarioInstancesFromScenario(toDelete);
            db.DeleteBulkScenarioScenesFromScenario(toDelete);
            db.DeleteBulkScenarioOutputInstancesFromScenario(toDelete);
            db.DeleteBulkScenario(toDelete);

            foreach (string table in new[] { "Scenario", "ScenarioInstance", "ScenarioScene", "ScenarioOutputInstance" })
            {
                // Each table must be left with exactly one row, belonging to the kept scenario.
                Assert.Equal(new[] { kept.ToString() }, Rows(db, "SELECT Scenario_Id FROM " + table));
            }
        }

        // A bulk insert that fails on its second row (a null setting) keeps none of its rows and
        // leaves the database free: the next write does not wait on a lock.
        [Fact]
        public void AFailedBulkWriteKeepsNoRowAndFreesTheDatabase()
        {
            ProjectDatabase db = NewDatabase();
            UserSettingsOnDb settings = new UserSettingsOnDb(db);
            // The first setting is valid; the null second one throws NullReferenceException
            // partway through the batch.
            Assert.Throws<NullReferenceException>(() => settings.CreateBulkParameterSettings(5, new List<ParameterSetting> { new ParameterSetting { parameterIndex = 1, parameterValue = "A" }, null }));
            // This write for the same element must go through, which it could not if the failed
            // batch had left the database locked.
            settings.CreateBulkParameterSettings(5, new List<ParameterSetting> { new ParameterSetting { parameterIndex = 2, parameterValue = "B" } });
            // Only 2|B remains: the 1|A row written before the failure is not kept.
            Assert.Equal(new[] { "2|B" }, Rows(db, "SELECT ParameterIndex, ParameterValue FROM UserSettings WHERE Element_Id = 5"));
        }
    }
}
