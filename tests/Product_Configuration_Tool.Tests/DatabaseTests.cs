using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Product_Configuration_Tool.Tests
{
    // The shipped databases (src/Database) against what the code expects of them. The program's own
    // database classes log through App (WPF), so under Mono they are checked through their data.
    public class DatabaseTests
    {
        internal static string SrcDir()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "src", "ProjectDatabaseStructure.cs")))
            {
                dir = dir.Parent;
            }
            return Path.Combine(dir.FullName, "src");
        }

        internal static SQLiteConnection OpenCopy(string name)
        {
            string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + name);
            File.Copy(Path.Combine(SrcDir(), "Database", name), copy);
            SQLiteConnection connection = new SQLiteConnection("Data Source=" + copy);
            connection.Open();
            return connection;
        }

        private static List<string> Column(SQLiteConnection connection, string sql, int index = 0)
        {
            List<string> values = new List<string>();
            using (SQLiteCommand command = new SQLiteCommand(sql, connection))
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    values.Add(reader.GetValue(index).ToString());
                }
            }
            return values;
        }

        // The first start copies Project.db without upgrading it, and one missing name makes the
        // upgrade add a duplicate column and roll back: every name it checks must already be there.
        [Fact]
        public void ShippedProjectDbHoldsEverythingTheUpgradeChecks()
        {
            string code = File.ReadAllText(Path.Combine(SrcDir(), "ProjectDatabaseStructure.cs"));
            code = code.Substring(code.IndexOf("void UpgradeDatabaseStructure"));
            using (SQLiteConnection connection = OpenCopy("Project.db"))
            {
                foreach (Match m in Regex.Matches(code, "IsExistingColumnInTable\\(\"(\\w+)\", \"(\\w+)\"\\)"))
                {
                    Assert.Contains(m.Groups[2].Value, Column(connection, "pragma table_info('" + m.Groups[1].Value + "')", 1));
                }
                foreach (Match m in Regex.Matches(code, "IsExistingTable\\(\"(\\w+)\"\\)"))
                {
                    Assert.NotEmpty(Column(connection, "pragma table_info('" + m.Groups[1].Value + "')", 1));
                }
                foreach (Match m in Regex.Matches(code, "GetIndexFromProjectBase\\(\"(\\w+)\"\\)"))
                {
                    Assert.Contains(m.Groups[1].Value, Column(connection, "SELECT name FROM sqlite_master WHERE type = 'index'"));
                }
            }
        }

        // Containers and elements are inserted with INSERT ... SELECT on these names: a missing
        // row silently drops the insert.
        [Fact]
        public void ShippedProjectDbHasARowForEveryContainerAndMediaType()
        {
            using (SQLiteConnection connection = OpenCopy("Project.db"))
            {
                Assert.Equal(Enum.GetNames(typeof(ContainerType)), Column(connection, "SELECT Name FROM ContainerType ORDER BY ContainerType_Id"));
                Assert.Equal(Enum.GetNames(typeof(MediaType)), Column(connection, "SELECT Name FROM MediaType ORDER BY MediaType_Id"));
            }
        }

        // The advanced screen reads a MAP file back through the catalogue (number to name): every
        // object and property FileMap writes by name and number must resolve to that name.
        [Fact]
        public void CatalogueResolvesEveryObjectAndPropertyFileMapWrites()
        {
            string code = File.ReadAllText(Path.Combine(SrcDir(), "FileMap.cs"));
            MatchCollection pairs = Regex.Matches(code, "([\\w.]+)(object|property)Identifier\\.objectName = \"((?:OBJECT|PROP)_\\w+)\";\\s*\\1\\2Identifier\\.objectValue = (?:\\(uint\\))?(\\d+);");
            Assert.NotEmpty(pairs);
            using (SQLiteConnection connection = OpenCopy("Pct_Bdd.db"))
            using (SQLiteCommand command = new SQLiteCommand(connection))
            {
                foreach (Match m in pairs)
                {
                    command.CommandText = m.Groups[2].Value == "object"
                        ? "SELECT objet_Nom FROM objet WHERE objet_TypeId = @n ORDER BY objet_Id LIMIT 1"
                        : "SELECT propriete_Nom FROM propriete WHERE propriete_Num = @n ORDER BY propriete_Id LIMIT 1";
                    command.Parameters.Clear();
                    command.Parameters.AddWithValue("@n", int.Parse(m.Groups[4].Value));
                    Assert.Equal(m.Groups[3].Value, command.ExecuteScalar());
                }
            }
        }

        // Catalogue descriptors are parsed into the program's enums when a peripheral is added: a
        // descriptor with no member would be added as the default type.
        [Fact]
        public void CatalogueTypesAndMediaParseAsTheProgramEnums()
        {
            using (SQLiteConnection connection = OpenCopy("Pct_Bdd.db"))
            {
                foreach (string media in Column(connection, "SELECT media_Descriptor FROM media"))
                {
                    Assert.True(Enum.IsDefined(typeof(MediaType), media), media);
                }
                foreach (string type in Column(connection, "SELECT type_Descriptor FROM type"))
                {
                    Assert.True(Enum.IsDefined(typeof(PeripheralType), type), type);
                }
                foreach (string inOut in Column(connection, "SELECT type_In FROM type"))
                {
                    Assert.True(Enum.IsDefined(typeof(TypeInOut), inOut), inOut);
                }
            }
        }
    }
}
