/*
 * Runs the SQL of GetTransferByFlowControllerId, pulled from its source file, against a copy of
 * Project.db holding three rooms whose transfer rows were inserted in reverse room order. It then
 * checks that each room gets exactly one row, carrying its own flag.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Product_Configuration_Tool.Tests
{
    // A room's transfer status: GetFlowController (reopen, save, duplicate, .HRC export) reads it with
    // ProjectDatabase.GetTransferByFlowControllerId, whose own SQL is run here (the method names App).
    public class TransferTests
    {
        // Transfer rows created in the reverse order of their rooms: each room still reads its own.
        [Fact]
        public void EachRoomReadsItsOwnTransferRow()
        {
            string code = File.ReadAllText(Path.Combine(DatabaseTests.SrcDir(), "ProjectDatabase.TransferAndSupervision.cs"));
            // Takes the first string command = "..." literal after the method signature, so that
            // SQL must hold no double quote.
            string sql = Regex.Match(code.Substring(code.IndexOf("DataTable GetTransferByFlowControllerId(")), "string command = \"([^\"]*)\"").Groups[1].Value;
            string[] flags = { "IsResetOK", "IsFileTransferOK", "IsConnectionStatusOK" };
            using (SQLiteConnection connection = DatabaseTests.OpenCopy("Project.db"))
            {
                // Rows go in by descending id, so R3's comes first. Each flag is a name test: R1
                // sets only IsResetOK, R2 only IsFileTransferOK, R3 only IsConnectionStatusOK.
                new SQLiteCommand("INSERT INTO FlowController(Name) VALUES('R1'), ('R2'), ('R3'); "
                    + "INSERT INTO Transfer(FlowController_Id, IsConnectionStatusOK, IsFileTransferOK, IsResetOK, IsScsConfOK, IsTestOK) "
                    + "SELECT FlowController_Id, Name = 'R3', Name = 'R2', Name = 'R1', 0, 0 FROM FlowController ORDER BY FlowController_Id DESC", connection).ExecuteNonQuery();
                var ids = RoomJobsTests.Column(connection, "SELECT FlowController_Id FROM FlowController ORDER BY FlowController_Id", "FlowController_Id");
                // Fails if the copied database already held rooms.
                Assert.Equal(3, ids.Count);
                for (int i = 0; i < 3; i++)
                {
                    SQLiteCommand command = new SQLiteCommand(sql, connection);
                    command.Parameters.AddWithValue("@FlowController_Id", Convert.ToInt32(ids[i]));
                    DataTable table = new DataTable();
                    table.Load(command.ExecuteReader());
                    DataRow row = Assert.Single(table.Rows.Cast<DataRow>());
                    // Room i expects only flag i true; for R2 (i = 1) that is false, true, false.
                    Assert.Equal(flags.Select((f, j) => j == i), flags.Select(f => Convert.ToBoolean(row[f])));
                }
            }
        }
    }
}
