using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Product_Configuration_Tool.Tests
{
    // FilesObiRc builds the controller's objects and writes the OBI files; it names MainWindow and App
    // throughout, so under Mono its own queries are run on the shipped catalogue and read as it reads them.
    public class ControllerFilesTests
    {
        private static readonly SQLiteConnection Catalogue = RoomJobsTests.OpenCatalogue();

        private static List<string> Column(string sql, string column)
        {
            return RoomJobsTests.Column(Catalogue, sql, column);
        }

        // FilesObiRc's property query: the OBI properties of one object, in the order it adds them.
        private static List<string> Obi(string objetId)
        {
            return Column("SELECT p.* FROM propriete as p WHERE objet_Id =" + objetId + " AND propriete_Obi=1", "propriete_Nom");
        }

        private static string Method(string file, string start, string end)
        {
            string code = File.ReadAllText(Path.Combine(DatabaseTests.SrcDir(), file));
            code = code.Substring(code.IndexOf(start));
            return code.Substring(0, code.IndexOf(end));
        }

        // Supervision.RequeteSql's rows: each module the MAP builders ask for has rows, and every property
        // a row names belongs to that row's object (CreateLine writes both numbers into the line).
        [Fact]
        public void SupervisionModulesHaveRowsWhosePropertiesBelongToTheirObjects()
        {
            foreach (string module in new[] { "presence", "presenceVirtualKeycard", "pms", "powerCircuit", "lightingCircuit", "shutter", "ambientTemperature",
                                              "temperatureSetpoint", "summerWinter", "heatingMode", "celsiusFahrenheitUnit", "thermostatFan", "mrDndScs", "mrDndRc", "roomServiceScs", "scenario" })
            {
                Assert.NotEmpty(Column("SELECT nameFonction FROM supervision WHERE nameFonction='" + module + "'", "nameFonction"));
            }
            Assert.Empty(Column("SELECT s.nameFonction FROM supervision as s LEFT JOIN propriete as p1 ON p1.propriete_Id = s.proprieteInput_Id LEFT JOIN propriete as p2 ON p2.propriete_Id = s.proprieteOutput_Id"
                                + " WHERE p1.objet_Id != s.objetInput_Id OR p2.objet_Id != s.objetOutput_Id", "nameFonction"));
        }

        // Opening a room (VersionCompatibility), the hotel module's renames and the EDE export index the
        // objects BuildingFile makes for a controller: counts from objet_has_reference, identifier before name.
        [Fact]
        public void ControllerObjectsHoldWhatTheOpenAndTheEdeExportIndex()
        {
            foreach (RoomControllerReference model in new[] { RoomControllerReference.RCIP_12, RoomControllerReference.RCIP_8 })
            {
                string sql = "SELECT o.objet_Id, o.objet_TypeId, o.objet_Nom, ohr.objet_NbInstance, r.reference_Id, reference_description, r.reference_Nb, ps.product_scs_DeviceModel, ps.product_scs_NbUnit, knc.ko_no_config_Value, k.ko_Value, k.ko_Id FROM reference as r "
                       + " LEFT JOIN product_scs as ps ON ps.product_scs_Id= r.product_scs_Id LEFT JOIN objet_has_reference as ohr ON ohr.reference_Id= r.reference_Id LEFT JOIN objet as o ON ohr.object_Id = o.objet_Id "
                       + " LEFT JOIN ko_no_config as knc ON knc.ko_no_config_Id = r.ko_no_config_Id LEFT JOIN ko as k ON k.ko_Id = ohr.ko_Id WHERE reference_Ref = '" + EnumClass.GetEnumDescription(model) + "'AND ohr.object_Id!=''";
                List<string> names = Column(sql, "objet_Nom");
                Dictionary<string, int> count = names.Zip(Column(sql, "objet_NbInstance"), (n, c) => new { n, c }).ToDictionary(x => x.n, x => int.Parse(x.c));
                Dictionary<string, List<string>> properties = names.Zip(Column(sql, "objet_Id"), (n, id) => new { n, id }).ToDictionary(x => x.n, x => Obi(x.id));

                Assert.True(count["OBJECT_ANALOG_INPUT"] > 9);
                Assert.Contains("PROP_UNITS", properties["OBJECT_ANALOG_INPUT"]);
                Assert.True(count["OBJECT_ANALOG_VALUE"] > 5 && count["OBJECT_BINARY_OUTPUT"] > 10 && count["OBJECT_BINARY_VALUE"] > 14);
                foreach (string bacnet in Enum.GetNames(typeof(SupervisionStruct.ValueObject)).Where(properties.ContainsKey))
                {
                    Assert.Equal(new[] { "PROP_OBJECT_IDENTIFIER", "PROP_OBJECT_NAME" }, properties[bacnet].Take(2));
                }
                Assert.Equal(1, count["OBJECT_DEVICE"]);
                Assert.Empty(new[] { "PROP_MODEL_NAME", "PROP_LOCATION" }.Except(properties["OBJECT_DEVICE"]));
                Assert.Equal("PROP_AUX_POLARITY", properties["OBJECT_AUX_INPUT"].Last());
                // UpdateObiArthmetique takes six arithmetic objects per thermostat, for four thermostats.
                Assert.Equal(new[] { "24", "24" }, new[] { count["OBJECT_ARITHMETIC"].ToString(), Column("SELECT objet_NbInstance FROM objet WHERE objet_Id = 39", "objet_NbInstance")[0] });
            }
        }

        // SCS_CONF.RC takes a product from every SCS peripheral, the media the code gives bus devices (thermostat actuators
        // and slaves have a branch of their own); the other references are mechanical, the controllers and the folder. Each object of
        // such a product gives a model and a ko, and its unit parameters are read by objet and ko: a NULL ko makes that SQL
        // invalid and ends the whole list.
        [Fact]
        public void BusProductsReachTheControllerConfigurationWithTheirUnitRows()
        {
            Assert.Equal(new[] { "Interrupteur", "Poussoir", "ReferenceFolder", "RoomController" }, Column("SELECT DISTINCT type_Descriptor FROM type t JOIN media m ON m.media_Id = t.media_Id "
                         + "WHERE media_Descriptor != 'SCS' AND t.type_Id IN (SELECT type_Id FROM type_has_reference) ORDER BY 1", "type_Descriptor"));
            foreach (string product in Column("SELECT r.reference_Ref || '|' || o.objet_Nom AS x FROM reference r JOIN type_has_reference thr ON thr.reference_Id = r.reference_Id JOIN type t ON t.type_Id = thr.type_Id "
                                              + "JOIN objet_has_reference ohr ON ohr.reference_Id = r.reference_Id JOIN objet o ON o.objet_Id = ohr.object_Id WHERE t.media_Id = 3 AND t.type_Descriptor NOT IN ('ActuatorThermostat', 'ThermostatSlave')", "x"))
            {
                string[] at = product.Split('|');
                string sql = "SELECT o.objet_Id, o.objet_TypeId, o.objet_Nom, o.objet_NbInstance, r.reference_Id, reference_description, ps.product_scs_DeviceModel, ps.product_scs_NbUnit, knc.ko_no_config_Value, k.ko_Value, k.ko_Id "
                           + "FROM reference as r  LEFT JOIN product_scs as ps ON ps.product_scs_Id= r.product_scs_Id LEFT JOIN objet_has_reference as ohr ON ohr.reference_Id= r.reference_Id LEFT JOIN objet as o ON ohr.object_Id = o.objet_Id "
                           + " LEFT JOIN ko_no_config as knc ON knc.ko_no_config_Id = r.ko_no_config_Id LEFT JOIN ko as k ON k.ko_Id = ohr.ko_Id WHERE reference_Ref = '" + at[0] + "' AND objet_Nom LIKE '%" + at[1] + "%'";
                Assert.DoesNotContain("", Column(sql, "product_scs_DeviceModel").Concat(Column(sql, "ko_no_config_Value")).Concat(Column(sql, "ko_Value")));
                string units = Column("SELECT COUNT(objet_has_parametre_Id) as NbParam FROM objetOrKo_has_parametre as ohp LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id WHERE ohp.objet_Id ="
                                      + Column(sql, "objet_Id").Single() + " AND ko_Id = " + Column(sql, "ko_Id").Single(), "NbParam").Single();
                Assert.True(int.Parse(units) > 0, product);
            }
            // A thermostat actuator's units (read by the heating type's ko) take their KO_NO_CONF the same way.
            Assert.DoesNotContain("", Column("SELECT knc.ko_no_config_Value FROM reference r JOIN type_has_reference thr ON thr.reference_Id = r.reference_Id JOIN type t ON t.type_Id = thr.type_Id "
                                             + "LEFT JOIN ko_no_config as knc ON knc.ko_no_config_Id = r.ko_no_config_Id WHERE t.type_Descriptor = 'ActuatorThermostat'", "ko_no_config_Value"));
        }

        // A thermostat slave gets its output through its object row (GetListOutput): BAC_AI/BAC_AV read every
        // thermostat's first output. In SCS_CONF.RC its unit (ko by GetKoIdForType) is a model 6 KO_NO_CONF 144 for
        // SYSTEM=3 and KO_TO_CONF 144 to take the values of its master's KO 95 unit, which carries index 90 for the
        // slave count; the F430R3V10 unit of ko 11 gets its outputs used only as KO_NO_CONF 504, KO_TO_CONF 140.
        [Fact]
        public void ThermostatSlaveAndF430R3V10UnitsCarryWhatScsConfCompares()
        {
            Assert.Equal(new[] { "ThermostatSlave" }, Column("Select t.type_Descriptor FROM reference as r LEFT JOIN type_has_reference as thr ON thr.reference_Id = r.reference_Id LEFT JOIN type as t ON thr.type_Id = t.type_Id "
                         + "LEFT JOIN objet_has_reference as ohr ON ohr.reference_Id = r.reference_Id LEFT JOIN objet as o ON ohr.object_Id = o.objet_Id WHERE reference_Ref='048773 THERMOSTAT SLAVE' AND object_Id!='' ORDER by t.type_Descriptor DESC LIMIT 0,1", "type_Descriptor"));
            string slaveKo = Column("SELECT khknc.ko_Id FROM type as t INNER JOIN type_has_reference as thr ON thr.type_Id = t.type_Id INNER JOIN reference as r ON r.reference_Id = thr.reference_Id "
                                    + "INNER JOIN ko_has_ko_no_config as khknc ON khknc.ko_no_config_Id = r.ko_no_config_Id WHERE t.type_Descriptor = 'ThermostatSlave'", "ko_Id").Single();
            const string unit = "SELECT knc.ko_no_config_Value || '/' || k.ko_Value AS x FROM ko as k LEFT JOIN ko_has_ko_no_config as khknc ON khknc.ko_Id = k.ko_id LEFT JOIN ko_no_config as knc ON knc.ko_no_config_id = khknc.ko_no_config_Id WHERE k.ko_id=";
            Assert.Equal("144/144", Column(unit + slaveKo, "x").Single());
            Assert.Equal("95", Column("SELECT k.ko_Value FROM reference r JOIN objet_has_reference ohr ON ohr.reference_Id = r.reference_Id JOIN ko k ON k.ko_Id = ohr.ko_Id WHERE reference_Ref = 'KM4691' AND ohr.object_Id = 34", "ko_Value").Single());
            Assert.Equal(new[] { "90" }, Column("SELECT p.* FROM objetOrKo_has_parametre as ohp LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id WHERE ohp.objet_Id =34 AND ko_Id = 44 AND p.IsModified=0", "parametre_Index"));
            Assert.Equal("504/140", Column("SELECT knc.ko_no_config_Value || '/' || k.ko_Value AS x FROM reference as r LEFT JOIN product_scs as ps ON ps.product_scs_Id= r.product_scs_Id LEFT JOIN objet_has_reference as rhk ON rhk.reference_Id= r.reference_Id "
                         + "LEFT JOIN ko_no_config as knc ON knc.ko_no_config_Id = r.ko_no_config_Id LEFT JOIN ko as k ON k.ko_Id = rhk.ko_Id WHERE reference_Ref = 'F430R3V10' AND k.description='Temperature Control 4 pipes fan coil actuator with 0-10V speed'", "x").Single());
        }

        // The transfer writes each OBI file from these properties, for every object a reference brings. The
        // settings windows read outputs and SCS peripherals by position; the clock, scheduler and arithmetic
        // writers look properties up by name.
        [Fact]
        public void EveryObiFileObjectHasThePropertiesItsWriterFills()
        {
            foreach (string objetId in Column("SELECT DISTINCT object_Id FROM objet_has_reference WHERE object_Id != ''", "object_Id"))
            {
                List<string> obi = Obi(objetId);
                int identifier = obi.FindIndex(name => name.Contains("IDENTIFIER"));
                Assert.True(identifier >= 0 && obi[identifier + 1].Contains("OBJECT_NAME"), objetId);
            }
            foreach (string read in "10:5:STATE_RECALL_ENABLE 10:6:ADDRESS 15:6:INSERT_TIME 15:7:REMOVE_TIME 16:4:TIME_DELAY 16:5:TIME_BETWEEN 16:8:SCHEME 35:3:MIN_LEVEL 35:4:MAX_LEVEL 21:7:MIN_LEVEL 21:8:MAX_LEVEL 19:5:RECALL_ENABLE 19:12:TYPE_ADDRESSING 18:8:PERIOD_SLAT".Split(' '))
            {
                string[] at = read.Split(':');
                Assert.EndsWith(at[2], Obi(at[0])[int.Parse(at[1])]);
            }
            foreach (string objetId in new[] { "4", "8", "9" })
            {
                List<string> output = Obi(objetId);
                Assert.Contains("OBJECT_IDENTIFIER", output[0]);
                Assert.Contains("OBJECT_NAME", output[1]);
                Assert.Contains("OBJECT_TYPE", output[2]);
                Assert.EndsWith("STATE_RECALL_ENABLE", output[5]);
            }
            Assert.Contains("ADDRESS", Obi("8")[6]);
            // The relay's settings give every labelled (updated) property the enable value.
            Assert.Equal(new[] { "State recall" }, Column("SELECT propriete_Libelle FROM propriete WHERE objet_Id = 4 AND propriete_Obi=1 AND propriete_Libelle IS NOT NULL", "propriete_Libelle"));

            foreach (string builder in new[] { "private void CreateObiClock|private void GetDay", "public void BuildingObjectObiScheduler|private void BuildingDayValue" })
            {
                string code = Method("FilesObiRc.ClockAndScheduler.cs", builder.Split('|')[0], builder.Split('|')[1]);
                List<string> obi = Obi(Regex.Match(code, "objet_Id ='(\\d+)'").Groups[1].Value);
                foreach (Match part in Regex.Matches(code, "Contains\\s*\\(\"(\\w+)\"\\)"))
                {
                    Assert.Single(obi, p => p.Contains(part.Groups[1].Value));
                }
                Assert.Single(obi, p => p.Contains("IDENTIFIER"));
            }
            foreach (Match name in Regex.Matches(Method("FilesObiRc.FileWriting.cs", "private void UpdateObiArthmetique", "public void WriteFileRc"), "prop.name == \"(\\w+)\""))
            {
                Assert.Contains(name.Groups[1].Value, Obi("39"));
            }
        }

        // A project import (StreamingParser) lets the .HRC file go once parsed, and a space written
        // without a room list is read as an empty space rather than ending the import.
        [Fact]
        public void ProjectImportReleasesItsFileAndReadsAnEmptySpace()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".HRC");
            File.WriteAllText(file, "<Project Name=\"Hotel\" SoftVersion=\"2.0.0.0\" Language=\"en\"><ListBuilding><Building Name=\"B\"><ListSpace><Space Name=\"Room\"/></ListSpace></Building></ListBuilding></Project>");
            Type parserType = typeof(ImportExportProject).Assembly.GetType("Product_Configuration_Tool.StreamingParser");
            object parser = Activator.CreateInstance(parserType, file, (ImportSpaceDelegate)((node, pertinent) => new DataModel.Space(node.Attributes["Name"].Value)));
            DataModel.Projet read = (DataModel.Projet)parserType.GetMethod("ParseProjectFile").Invoke(parser, null);

            Assert.Equal(new[] { "Room" }, read.Buildings.Single().Spaces.Select(s => s.ElementName));
            new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
            File.Delete(file);
        }
    }
}
