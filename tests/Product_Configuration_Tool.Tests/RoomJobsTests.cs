using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using Xunit;

namespace Product_Configuration_Tool.Tests
{
    // The room jobs (scan, open, steps 1-2, settings, hotel module) run only under WPF; what they
    // read from the shipped catalogue is checked here with their own queries.
    public class RoomJobsTests
    {
        internal static List<string> Column(SQLiteConnection connection, string sql, string column)
        {
            List<string> values = new List<string>();
            using (SQLiteCommand command = new SQLiteCommand(sql, connection))
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    values.Add(reader[column].ToString());
                }
            }
            return values;
        }

        internal static SQLiteConnection OpenCatalogue()
        {
            SQLiteConnection connection = new SQLiteConnection("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "Pct_Bdd.db"));
            connection.Open();
            return connection;
        }

        // Step 2 (WD_AddPeripheral) lists the visible references of these types: each has one.
        [Fact]
        public void AddWindowOffersAReferenceOfEveryKindItLists()
        {
            const string kinds = "'Command','Sensor','Keycard','Actuator','Dimmer','Shutter','IndicatorMrDnd','Thermostat','ActuatorThermostat','IndicatorMrDndRfid','Luminosity','Probe','UserInterface', 'ThermostatSlave', 'ReferenceFolder'";
            using (SQLiteConnection connection = OpenCatalogue())
            {
                List<string> offered = Column(connection, "Select t.type_Descriptor From reference as r LEFT JOIN type_has_reference as thr ON thr.reference_Id = r.reference_Id LEFT JOIN type as t ON thr.type_Id = t.type_Id Where r.reference_Visible=1 AND t.type_Descriptor IN (" + kinds + ") GROUP BY (r.reference_Id)", "type_Descriptor");
                foreach (string kind in kinds.Split(','))
                {
                    Assert.Contains(kind.Trim(' ', '\''), offered);
                }
            }
        }

        // Reopening a room (GetPeripherals) pairs each controller position of a mechanical peripheral
        // (one per unit, GetListPositionInRc) with the input at the same place (GetInstanceInput's query),
        // and FileMap takes position 1 or 2 by the input's digit; the add path counts and takes the
        // inputs as aux inputs. Every open deletes a switch's 1A and 2A inputs. The settings window builds
        // the normally open/closed tabs for types 7 and 8 only. BuildingFile gives each unit of an SCS
        // input the input at the same place.
        [Fact]
        public void InputReferencesHaveAnInputForEachUnit()
        {
            const string inputs = "Select r.* From reference as r LEFT JOIN type_has_reference as thr ON thr.reference_Id = r.reference_Id LEFT JOIN type as t ON thr.type_Id = t.type_Id LEFT JOIN media as m ON m.media_Id = t.media_Id Where reference_Visible=1 AND type_In = 'In' AND reference_Nb > 0";
            using (SQLiteConnection connection = OpenCatalogue())
            {
                List<string> mechanical = Column(connection, inputs + " AND media_Descriptor = 'MECHANICAL'", "reference_Ref");
                Assert.Equal(4, mechanical.Count);
                foreach (string reference in Column(connection, inputs, "reference_Ref"))
                {
                    int units = int.Parse(Column(connection, "Select reference_Nb From reference Where reference_Ref='" + reference + "'", "reference_Nb")[0]);
                    List<string> names = Column(connection, "Select i.* From reference_has_instance as rhi LEFT JOIN reference as r ON r.reference_Id = rhi.reference_Id LEFT JOIN instance as i ON i.instance_Id = rhi.instance_Id Where reference_Ref='" + reference + "'", "instance_Nom");
                    Assert.True(names.Count >= units, reference);
                    string types = "Select t.type_Descriptor, t.type_Id From type_has_reference as thr LEFT JOIN reference as r ON r.reference_Id = thr.reference_Id LEFT JOIN type as t ON t.type_Id = thr.type_Id Where reference_Ref='" + reference + "'";
                    Assert.Equal(mechanical.Contains(reference), Column(connection, types, "type_Id").TrueForAll(id => id == "7" || id == "8"));
                    if (mechanical.Contains(reference))
                    {
                        Assert.Equal(new List<string> { "OBJECT_AUX_INPUT" }, Column(connection, "Select o.objet_Nom From objet_has_reference as ohr LEFT JOIN objet as o ON o.objet_Id = ohr.object_Id LEFT JOIN reference as r ON r.reference_Id = ohr.reference_Id WHERE reference_Ref='" + reference + "' AND object_Id!=''", "objet_Nom"));
                        Assert.All(names, name => Assert.StartsWith((names.IndexOf(name) + 1).ToString(), name));
                        bool isSwitch = Column(connection, types, "type_Descriptor").Contains("Interrupteur");
                        Assert.All(names, name => Assert.False(isSwitch && (name == "1A" || name == "2A"), reference));
                    }
                }
            }
        }

        // The settings windows read their parameters through the queries of the add path: the thermostat
        // list by position (the unit, index 92, at 30), the same list on OBJECT_THERMOSTAT for the open, the
        // slave list by position 0-4 (indexes 1, 2, 5, 7, 8), the user interface the ids the program maps
        // to its reference, the indicator index 10. Step 2 shows no settings button for a reference with
        // object 7 or 36: only the SCS command has one. A luminosity or probe has one object: its tab is
        // built for the first, its instances taken for the last (GetInstanceInput).
        [Fact]
        public void SettingsWindowsFindTheParametersOfTheirReference()
        {
            const string byReference = "SELECT p.parametre_Id, p.parametre_Index FROM reference as ref INNER JOIN ko_has_ko_no_config as kohnc ON ref.ko_no_config_Id = kohnc.ko_no_config_Id INNER JOIN objetOrKO_has_parametre as khp ON kohnc.ko_Id = khp.ko_Id INNER JOIN parametre as p ON p.parametre_id = khp.parametre_id WHERE p.IsModified = 1 and ref.reference_Ref = ";
            const string byType = "SELECT khknc.ko_Id FROM type as t INNER JOIN type_has_reference as thr ON thr.type_Id = t.type_Id INNER JOIN reference as r ON r.reference_Id = thr.reference_Id INNER JOIN ko_has_ko_no_config as khknc ON khknc.ko_no_config_Id = r.ko_no_config_Id WHERE t.type_Descriptor = ";
            using (SQLiteConnection connection = OpenCatalogue())
            {
                string thermostatObject = Column(connection, "Select ohr.object_Id From objet_has_reference as ohr INNER JOIN type_has_reference as thr ON thr.reference_Id = ohr.reference_Id INNER JOIN type as t ON t.type_Id = thr.type_Id Where t.type_Descriptor = 'Thermostat' AND ohr.object_Id != ''", "object_Id")[0];
                List<string> thermostat = Column(connection, "SELECT p.* FROM objetOrKo_has_parametre as ohp LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id WHERE ohp.objet_Id =" + thermostatObject + " AND p.IsModified=1", "parametre_Index");
                Assert.Equal("92", thermostat[30]);
                Assert.Equal(new List<string> { "H4652" }, Column(connection, "Select r.reference_Ref From reference as r left join objet_has_reference as ohr on ohr.reference_Id = r.reference_Id Where object_Id IN (7, 36)", "reference_Ref"));
                Assert.Equal(thermostat, Column(connection, "SELECT p.* FROM objetOrKo_has_parametre as ohp LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id WHERE ohp.objet_Id =38 AND p.IsModified=1", "parametre_Index"));
                Assert.Equal(new List<string> { "29" }, Column(connection, byType + "'ThermostatSlave'", "ko_Id"));
                Assert.Equal(new List<string> { "1", "2", "5", "7", "8" }, Column(connection, "SELECT p.* FROM objetOrKo_has_parametre as ohp LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id WHERE ohp.ko_id = 29 AND p.IsModified=1", "parametre_Index"));
                string ui = Column(connection, "Select r.reference_Ref From reference as r INNER JOIN type_has_reference as thr ON thr.reference_Id = r.reference_Id INNER JOIN type as t ON t.type_Id = thr.type_Id Where t.type_Descriptor = 'UserInterface'", "reference_Ref")[0];
                List<string> ids = Column(connection, byReference + "'" + ui + "'", "parametre_Id");
                Assert.NotEmpty(ids);
                Assert.All(ids, id => Assert.True(new ClassesRessouces.Helpers.ReferenceProductMappingToParameters().IdExistForProductReference(int.Parse(id), ui)));
                string uiKo = Column(connection, byType + "'UserInterface'", "ko_Id")[0];
                Assert.Equal(ids.Count, Column(connection, "SELECT p.* FROM objetOrKo_has_parametre as ohp LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id WHERE ohp.ko_Id = " + uiKo + " and ohp.objet_id is null", "parametre_Id").Count);
                string indicator = Column(connection, "Select r.reference_Ref From reference as r INNER JOIN type_has_reference as thr ON thr.reference_Id = r.reference_Id INNER JOIN type as t ON t.type_Id = thr.type_Id Where t.type_Descriptor = 'IndicatorMrDnd'", "reference_Ref")[0];
                Assert.Contains("10", Column(connection, byReference + "'" + indicator + "'", "parametre_Index"));
                foreach (string[] kind in new[] { new[] { "Luminosity", "OBJECT_INPUT_LUMINOSITY_SCS" }, new[] { "Probe", "OBJECT_INPUT_TEMP_PROBE_SCS" } })
                {
                    string reference = Column(connection, "Select r.reference_Ref From reference as r INNER JOIN type_has_reference as thr ON thr.reference_Id = r.reference_Id INNER JOIN type as t ON t.type_Id = thr.type_Id Where t.type_Descriptor = '" + kind[0] + "'", "reference_Ref")[0];
                    Assert.Equal(new List<string> { kind[1] }, Column(connection, "Select o.objet_Nom From objet_has_reference as ohr LEFT JOIN objet as o ON o.objet_Id = ohr.object_Id LEFT JOIN reference as r ON r.reference_Id = ohr.reference_Id WHERE reference_Ref='" + reference + "' AND object_Id!=''", "objet_Nom"));
                }
            }
        }

        // BuildingFile makes reference_Nb objects per object row of a thermostat actuator: one row, one
        // object per relay; the function rows (ko) stay for SCS_CONF.RC and the thermostat window.
        [Fact]
        public void ThermostatActuatorsHaveOneObjectRowAndTheirFunctions()
        {
            using (SQLiteConnection connection = OpenCatalogue())
            {
                foreach (string reference in new[] { "003579", "F430/2", "003580", "F430/4", "F430R8", "F430R3V10", "F430V10" })
                {
                    Assert.Single(Column(connection, "SELECT o.objet_Nom FROM reference as r LEFT JOIN objet_has_reference as ohr ON ohr.reference_Id= r.reference_Id LEFT JOIN objet as o ON ohr.object_Id = o.objet_Id WHERE reference_Ref = '" + reference + "'AND ohr.object_Id!=''", "objet_Nom"));
                }
                Assert.Equal(4, Column(connection, "SELECT k.description FROM reference as r LEFT JOIN objet_has_reference as rhk ON rhk.reference_Id= r.reference_Id LEFT JOIN ko as k ON k.ko_Id = rhk.ko_Id WHERE reference_Ref = '003579'", "description").Count);
            }
        }

        // Step 1 offers the references of UC_IdRoom's query; opening a controller (UC_RcScan.AddPeripheral)
        // names its aux inputs G1..G8, plus H1..H8 for a 12: one name per catalogue input.
        [Fact]
        public void ControllerReferencesAreOfferedAndTheirInputsFillTheNamedBanks()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "Pct_Bdd.db");
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + path))
            {
                connection.Open();
                List<string> offered = Column(connection, "Select r.* From reference as r Where reference_description LIKE 'RC IP%'", "reference_Ref");
                foreach (RoomControllerReference model in new[] { RoomControllerReference.RCIP_12, RoomControllerReference.RCIP_8 })
                {
                    string reference = EnumClass.GetEnumDescription(model);
                    Assert.Contains(reference, offered);
                    string id = Column(connection, "Select r.reference_Id From reference as r Where r.reference_Ref='" + reference + "'", "reference_Id")[0];
                    string inputs = Column(connection, "Select ohr.objet_NbInstance From objet_has_reference ohr INNER JOIN objet ob on ob.objet_Id = ohr.object_Id Where objet_Nom='OBJECT_AUX_INPUT' AND reference_Id=" + id, "objet_NbInstance")[0];
                    Assert.Equal(model == RoomControllerReference.RCIP_12 ? "16" : "8", inputs);
                }
            }
        }
    }
}
