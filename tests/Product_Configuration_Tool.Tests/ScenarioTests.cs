using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Product_Configuration_Tool.Device_Object;

namespace Product_Configuration_Tool.Tests
{
    // Scenarios against the shipped catalogue. The scenario window and FileMap name WPF types, so
    // under Mono their catalogue queries run here as they join them, and the line they build goes
    // through the program's own troc packing and MAP writer.
    public class ScenarioTests
    {
        private const string Ergonomics = "Select e.ergonomie_Nom From reference_has_ergonomie as rhe LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = rhe.ergonomie_Id LEFT JOIN reference as r ON r.reference_Id = rhe.reference_Id WHERE reference_Ref='";
        private const string Objects = "Select o.*, r.reference_Id From objet_has_reference as ohr LEFT JOIN objet as o ON o.objet_Id = ohr.object_Id LEFT JOIN reference as r ON r.reference_Id = ohr.reference_Id WHERE reference_Ref='";
        private const string ErgonomicObjects = "Select r.reference_Id, o.* From ergonomie_has_propriete as ehp LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON o.objet_Id = p.objet_Id LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id LEFT JOIN reference as r ON r.reference_Id = ehp.reference_Id WHERE reference_Ref='";
        private const string Properties = "Select p.*, t.*, o.*, ehp.ergonomie_has_propriete_DefaultValue From ergonomie_has_propriete as ehp LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON o.objet_Id = p.objet_Id LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id LEFT JOIN troc as t ON t.troc_Id = ehp.troc_Id WHERE ehp.reference_Id=";

        private static List<DataRow> Rows(SQLiteConnection connection, string sql)
        {
            DataTable table = new DataTable();
            using (SQLiteCommand command = new SQLiteCommand(sql, connection))
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                table.Load(reader);
            }
            return table.Rows.Cast<DataRow>().ToList();
        }

        private static List<string> Names(SQLiteConnection connection, string sql)
        {
            return Rows(connection, sql).Select(r => r[0].ToString()).ToList();
        }

        // Basic mode: a push on a room controller relay (output of peripheral 0, found through the
        // ergonomic) or on an actuator (found through its object 8). The typology must be offered,
        // or Save is refused, and each query must give a row, or FileMap writes no line.
        [Theory]
        [InlineData(1, "OBJECT_RELAY")]
        [InlineData(23, "OBJECT_OUTPUT_ACTUATOR_SCS")]
        public void PushScenarioOnARelayOrActuatorIsOfferedAndWrittenToTheMap(int outputId, string outputObject)
        {
            using (SQLiteConnection c = RoomJobsTests.OpenCatalogue())
            {
                string output = Names(c, "SELECT reference_Ref FROM reference WHERE reference_Id=" + outputId).Single();
                List<string> outputErgonomics = Names(c, Ergonomics + output + "' AND ergonomie_TypeOf Like'%Actuator%'");
                Assert.Equal(new[] { "ON/OFF 1 Bouton" }, Names(c, Ergonomics + "Push1'").Where(n => outputErgonomics.Contains(n) && !n.Contains("ACTION")));

                DataRow inObject = Rows(c, Objects + "Push1' AND object_Id!=''").Last();
                DataRow inProperty = Rows(c, "Select p.* From ergonomie_has_propriete as ehp LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id WHERE ehp.reference_Id="
                                             + inObject["reference_Id"] + " AND ergonomie_Nom='ON/OFF 1 Bouton' AND ehp.propriete_Id !=9").Single();
                DataRow outObject = outputId == 1
                    ? Rows(c, ErgonomicObjects + output + "' AND ergonomie_Nom='ON/OFF 1 Bouton' AND propriete_Nom NOT LIKE '%DALI%'").Single()
                    : Rows(c, Objects + output + "' AND object_Id='8'").Single();
                DataRow outProperty = Rows(c, Properties + outObject["reference_Id"] + " AND ergonomie_Nom='ON/OFF 1 Bouton' AND "
                                              + (outputId == 1 ? "propriete_Nom NOT LIKE '%DALI%'" : "ehp.troc_Id is not null")).Single();
                Assert.Equal(new[] { "OBJECT_AUX_INPUT", "PROP_AUX_INPUT_TOGGLE", outputObject, "PROP_OUTPUT_ACTUATOR_CDE_TO_VAL" },
                             new[] { inObject["objet_Nom"], inProperty["propriete_Nom"], outObject["objet_Nom"], outProperty["propriete_Nom"] });
                // BuildingLineReturnStatus reads the output's state back into the toggle.
                Assert.Single(Rows(c, "Select propriete_Nom FROM propriete as p LEFT JOIN objet as o ON p.objet_Id = o.objet_Id WHERE objet_Nom='" + outputObject + "' AND propriete_Nom IN ('PROP_OUTPUT_ACTUATOR_STATE','PROP_SCS_OUTPUT_ACTUATOR_STATE')"));

                MAP_DATA_LINE line = new MAP_DATA_LINE();
                line.mapInput.objectIdentifier.objectValue = Convert.ToUInt32(inObject["objet_TypeId"]);
                line.mapInput.propertyIdentifier.objectValue = Convert.ToUInt32(inProperty["propriete_Num"]);
                line.mapOutput.objectIdentifier.objectValue = Convert.ToUInt32(outObject["objet_TypeId"]);
                line.mapOutput.propertyIdentifier.objectValue = Convert.ToUInt32(outProperty["propriete_Num"]);
                Device_Object device = new Device_Object();
                device.TrocGeneratorBdd(out line.mapOutput.trocValue, Convert.ToUInt32(outProperty["troc_Value"]), 8, 0);
                string map = Path.GetTempFileName();
                Assert.True(device.UpdateMapData(new[] { line }, map));
                byte[] record = File.ReadAllBytes(map);
                Assert.Equal(new uint[] { 501, 1007, line.mapOutput.objectIdentifier.objectValue, 6104, 3 },
                             new uint[] { BitConverter.ToUInt16(record, 0), BitConverter.ToUInt16(record, 2), BitConverter.ToUInt16(record, 12), BitConverter.ToUInt16(record, 14), BitConverter.ToUInt32(record, 20) >> 28 });
            }
        }

        // Advanced mode: the push's toggle events are offered as scenario triggers, and the ON and
        // OFF states of a relay and an actuator give their command with opposite troc kinds.
        [Fact]
        public void PushScenarioStatesSwitchARelayAndAnActuatorOnAndOff()
        {
            using (SQLiteConnection c = RoomJobsTests.OpenCatalogue())
            {
                List<string> triggers = Names(c, "Select ergonomie_Nom From ergonomie_fonctionnelle WHERE ergonomie_TypeOf ='Scenario'");
                Assert.Equal(new[] { "ACTION Toggle 1", "ACTION Toggle 2" }, Names(c, Ergonomics + "Push1'").Where(n => triggers.Contains(n) && n.Contains("ACTION")));
                Assert.Equal(new[] { "PROP_AUX_INPUT_TOGGLE_ON_EVENT" }, Names(c, "Select p.propriete_Nom From ergonomie_has_propriete as ehp LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id WHERE ehp.reference_Id=3 AND ergonomie_Nom='ACTION Toggle 1' AND ehp.propriete_Id !=9"));

                foreach (int outputId in new[] { 1, 23 })
                {
                    string output = Names(c, "SELECT reference_Ref FROM reference WHERE reference_Id=" + outputId).Single();
                    List<uint> kinds = new List<uint>();
                    foreach (string state in new[] { "ON", "OFF" })
                    {
                        DataRow outObject = Rows(c, ErgonomicObjects + output + "' AND ergonomie_Nom='" + state + "' AND propriete_Nom LIKE '%Actuator%' LIMIT 0,1").Single();
                        DataRow property = Rows(c, Properties + outObject["reference_Id"] + " AND ergonomie_Nom='" + state + "' AND propriete_Nom NOT LIKE '%DALI%' AND p.objet_Id='" + outObject["objet_Id"] + "'").Single();
                        Assert.Equal("PROP_OUTPUT_ACTUATOR_CDE_TO_VAL", property["propriete_Nom"]);
                        kinds.Add(Convert.ToUInt32(property["troc_Value"]));
                    }
                    Assert.Equal(new uint[] { 3, 2 }, kinds);
                }
            }
        }

        // Advanced mode: the virtual keycard and the PMS have no peripheral. The window reads the type
        // of the default one Find gives them (a sensor's object list, which it would then read, is
        // null; an RFID indicator is looked up under another mode) and offers their references' events.
        [Fact]
        public void VirtualKeycardAndPmsTriggersOfferTheirEvents()
        {
            AProject.Peripheral none = new List<AProject.Peripheral>().Find(p => p.info == "Virtual keycard");
            Assert.DoesNotContain(none.type, new[] { PeripheralType.Sensor, PeripheralType.IndicatorMrDndRfid });
            using (SQLiteConnection c = RoomJobsTests.OpenCatalogue())
            {
                List<string> triggers = Names(c, "Select ergonomie_Nom From ergonomie_fonctionnelle WHERE ergonomie_TypeOf ='Scenario'");
                Assert.Equal(new[] { "Welcome Event", "Goodbye Event", "Open door Event" }, Names(c, Ergonomics + "Virtual keycard'").Where(triggers.Contains));
                Assert.Equal(new[] { "Check in", "Check out" }, Names(c, Ergonomics + "PMS'").Where(triggers.Contains));

                // FileMap's line for a welcome event switching a room controller relay ON: the
                // keycard's FSM event (GetListInputVitualKeycard) into the relay's command.
                DataRow input = Rows(c, "Select propriete_Nom,propriete_Num, objet_Nom, objet_TypeId, ehp.* FROM ergonomie_has_propriete as ehp LEFT JOIN reference as r ON r.reference_Id = ehp.reference_Id LEFT JOIN propriete as p ON p.propriete_Id = ehp.propriete_Id LEFT JOIN objet as o ON p.objet_Id = o.objet_Id "
                                        + "LEFT JOIN ergonomie_fonctionnelle as e ON e.ergonomie_Id = ehp.ergonomie_Id WHERE ergonomie_Nom='Welcome Event' AND reference_Ref='Virtual keycard'").Single();
                DataRow relay = Rows(c, ErgonomicObjects + "048412' AND ergonomie_Nom='ON' AND propriete_Nom LIKE '%Actuator%' LIMIT 0,1").Single();
                DataRow command = Rows(c, Properties + relay["reference_Id"] + " AND ergonomie_Nom='ON' AND propriete_Nom NOT LIKE '%DALI%' AND p.objet_Id='" + relay["objet_Id"] + "'").Single();
                Assert.Equal(new[] { "OBJECT_FSM", "PROP_FSM_WELCOME_EVENT", "OBJECT_RELAY", "PROP_OUTPUT_ACTUATOR_CDE_TO_VAL", "3" },
                             new[] { input["objet_Nom"], input["propriete_Nom"], relay["objet_Nom"], command["propriete_Nom"], command["troc_Value"] }.Select(v => v.ToString()));
            }
        }

        // FileMap pairs the n-th output row of an ergonomic with the n-th input row: more output
        // rows than an input reference has throws, and the link's remaining outputs are lost.
        [Fact]
        public void NoOutputOfAnErgonomicHasMoreRowsThanItsInputs()
        {
            using (SQLiteConnection c = RoomJobsTests.OpenCatalogue())
            {
                Assert.Empty(Rows(c, "SELECT o.ergonomie_Id FROM (SELECT ergonomie_Id, reference_Id, COUNT(*) n FROM ergonomie_has_propriete WHERE troc_Id IS NOT NULL GROUP BY 1, 2) o "
                                   + "JOIN (SELECT ergonomie_Id, reference_Id, COUNT(*) n FROM ergonomie_has_propriete WHERE troc_Id IS NULL GROUP BY 1, 2) i ON i.ergonomie_Id = o.ergonomie_Id WHERE o.n > i.n"));
            }
        }

        // FileMap finds an ergonomic's rows by one of its own name constants (or the external
        // scenario's name): a name spelled any other way is never found. The information ergonomics
        // are found by id.
        [Fact]
        public void EveryErgonomicNameIsOneFileMapLooksUp()
        {
            string code = File.ReadAllText(Path.Combine(DatabaseTests.SrcDir(), "FileMap.cs"));
            List<string> constants = Regex.Matches(code, "(?:const string \\w+|name_Ergonomie) = \"([^\"]*)\";").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            using (SQLiteConnection c = RoomJobsTests.OpenCatalogue())
            {
                foreach (string name in Names(c, "SELECT ergonomie_Nom FROM ergonomie_fonctionnelle WHERE ergonomie_Id NOT IN (71, 72)"))
                {
                    Assert.Contains(name, constants);
                }
            }
        }
    }
}
