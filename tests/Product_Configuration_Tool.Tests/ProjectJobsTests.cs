using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using Product_Configuration_Tool.DataModel;
using Xunit;

namespace Product_Configuration_Tool.Tests
{
    // Project export (.HRC) and import: the parts that name no WPF type, as ExportProject and
    // ImportProject join them (they and the room export/import name WPF types, so are not called here).
    public class ProjectJobsTests
    {
        // Built without its constructor, whose room helpers name WPF types.
        private static readonly ImportExportProject exporter = (ImportExportProject)FormatterServices.GetUninitializedObject(typeof(ImportExportProject));

        private static object Call(string method, params object[] args)
        {
            return typeof(ImportExportProject).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(exporter, args);
        }

        // The SoftVersion ExportProjectNode writes passes both version gates of ImportProject; a file
        // older than 1.2.1 does not.
        [Fact]
        public void ExportedProjectPassesTheImportVersionGates()
        {
            string softVersion = exporter.ExportProjectNode(new XmlDocument(), "P", "").GetAttribute("SoftVersion");
            Assert.True((bool)Call("AllowToImportProject", softVersion), softVersion);
            Assert.True((bool)Call("ImportVersionGreaterThan121", softVersion), softVersion);
            Assert.False((bool)Call("ImportVersionGreaterThan121", "1.2.0"));
        }

        // The tree as ExportBuildingsNode writes it: storeys with their rooms, then the rooms placed
        // directly under the building; only those are marked pertinent.
        [Fact]
        public void StreamingParserPutsEachRoomBackUnderItsStoreyOrBuilding()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".HRC");
            File.WriteAllText(file, "<Project Name=\"Hotel\" DateExport=\"\" SoftVersion=\"2.0.0.0\" Language=\"en\"><ListBuilding><Building Name=\"Building 1\">"
                + "<ListBuildingStorey><BuildingStorey Name=\"Zone 1\"><ListSpace><Space Name=\"Room 1\"><ListFlowController><FlowController Name=\"RC IP 1\"/></ListFlowController></Space></ListSpace></BuildingStorey></ListBuildingStorey>"
                + "<ListSpace><Space Name=\"Room 2\"><ListFlowController/></Space></ListSpace></Building></ListBuilding></Project>");
            string pertinent = "";
            ImportSpaceDelegate importSpace = (node, isPertinent) =>
            {
                pertinent += isPertinent ? "1" : "0";
                return new Space(node.Attributes["Name"].Value);
            };
            Type parserType = typeof(ImportExportProject).Assembly.GetType("Product_Configuration_Tool.StreamingParser");
            object parser = Activator.CreateInstance(parserType, file, importSpace);
            Projet read = (Projet)parserType.GetMethod("ParseProjectFile").Invoke(parser, null);

            Assert.Equal("Hotel", read.Name);
            Building building = Assert.Single(read.Buildings);
            Assert.Equal(new[] { "Zone 1" }, building.BuildingStoreys.Select(s => s.ElementName));
            Assert.Equal(new[] { "Room 1" }, building.BuildingStoreys[0].Spaces.Select(s => s.ElementName));
            Assert.Equal(new[] { "Room 2" }, building.Spaces.Select(s => s.ElementName));
            Assert.Equal("01", pertinent);
            Assert.Equal(6, (int)parserType.GetProperty("totalCount").GetValue(parser));
        }
    }
}
