/*
 * Checks ConfigIniParser against a small ini written to a temporary file: keys are read, set or
 * deleted, saved with SaveSettings, then read back by a new parser. An absent key reads as null, a
 * present empty value as "", and a missing file reads as holding no keys.
 */
using System.IO;
using Xunit;

namespace Product_Configuration_Tool.Tests
{
    public class ConfigIniTests
    {
        // Start of the ini that FileConfigIni.CheckIsExistingFileConfigIni writes.
        private static string WriteDefaultIni()
        {
            // GetTempFileName creates a new empty file with a unique name, so each test works on
            // its own file and deletes it at the end.
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, new[] { "[Configuration]", "Language=french", "InterfaceReseaux=", "[Bacnet]", "TimeOutGlobal=60000" });
            return path;
        }

        [Fact]
        public void AbsentKeyIsNullAndIsAddedToItsSectionOnSave()
        {
            string path = WriteDefaultIni();
            var parser = new ConfigIniParser(path);
            Assert.Equal("french", parser.GetKey("Configuration", "Language"));
            Assert.Equal("", parser.GetKey("Configuration", "InterfaceReseaux"));
            Assert.Null(parser.GetKey("Bacnet", "TimeOutBetweenTwoIAm"));

            parser.SetKey("Bacnet", "TimeOutBetweenTwoIAm", "3000");
            parser.SetKey("Configuration", "Language", "english");
            parser.SaveSettings();

            // A fresh parser reads the saved file, so these asserts test what SaveSettings wrote
            // rather than the first parser's memory.
            var reread = new ConfigIniParser(path);
            Assert.Equal("3000", reread.GetKey("Bacnet", "TimeOutBetweenTwoIAm"));
            Assert.Equal("60000", reread.GetKey("Bacnet", "TimeOutGlobal"));
            Assert.Equal("english", reread.GetKey("Configuration", "Language"));
            // The added key must land in Bacnet only, not in the other section.
            Assert.Null(reread.GetKey("Configuration", "TimeOutBetweenTwoIAm"));
            File.Delete(path);
        }

        [Fact]
        public void DeletedKeyIsGoneAfterSaveAndMissingFileReadsAsEmpty()
        {
            string path = WriteDefaultIni();
            var parser = new ConfigIniParser(path);
            parser.DeleteKey("Configuration", "Language");
            parser.SaveSettings();
            Assert.Null(new ConfigIniParser(path).GetKey("Configuration", "Language"));
            // The file is deleted first, so the last parser is given a path that no longer exists.
            File.Delete(path);
            Assert.Null(new ConfigIniParser(path).GetKey("Installation", "UpdateReleaseAvailable"));
        }
    }
}
