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
        private static List<string> Column(SQLiteConnection connection, string sql, string column)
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
