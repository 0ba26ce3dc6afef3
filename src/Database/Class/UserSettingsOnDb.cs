/*
 * Reads and writes rows of the UserSettings table, keyed by Element_Id and ParameterIndex, with
 * each value held as text. Reads build SQL through the ProjectDatabase passed in, and
 * ConvertToParametersList maps the rows to ParameterSetting objects. Deletes use a parameterized
 * command. Bulk inserts get their command from ProjectDatabase's transaction policy and hand it
 * back to that policy on success or failure. Bulk updates instead open a separate connection and
 * wrap all rows in one explicit begin/end transaction.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using static Product_Configuration_Tool.AProject;

namespace Product_Configuration_Tool.Database.Class
{
    public class UserSettingsOnDb
    {
        private ProjectDatabase _projectDatabase;

        public UserSettingsOnDb(ProjectDatabase projectDatabase)
        {
            this._projectDatabase = projectDatabase;
        }

        /// <summary>
        /// True when at least one UserSettings row exists for the element. The id is written
        /// directly into the SQL text.
        /// </summary>
        public bool IsSettingsExist(int peripheralId)
        {
            string query = $"SELECT * FROM UserSettings WHERE Element_Id = {peripheralId}";
            
            var dt = _projectDatabase.CommandDataTable(query);
            return dt.Rows.Count > 0;
        }

        /// <summary>
        /// Returns the ParameterValue of the first matching row as text, or string.Empty when no
        /// row matches.
        /// </summary>
        public string GetValueForPeripheralAndParameterIndex(int peripheralId,int parameterIndex)
        {
            string query = $"SELECT ParameterValue FROM UserSettings WHERE Element_Id = {peripheralId} and ParameterIndex={parameterIndex}";
            var dt = _projectDatabase.CommandDataTable(query);
            return dt.Rows.Count > 0 ? dt.Rows[0]["ParameterValue"].ToString() : string.Empty;
        }

        public List<ParameterSetting> GetParameterList(int peripheralId)
        {
            string query = $"SELECT * FROM UserSettings WHERE Element_Id = {peripheralId}";
            var dt = _projectDatabase.CommandDataTable(query);
            return ConvertToParametersList(peripheralId, dt);
        }

        /// <summary>
        /// Returns null when no row matches, and the first row when several share the same index.
        /// </summary>
        public ParameterSetting GetParameter(int peripheralId, int index)
        {
            string query = $"SELECT * FROM UserSettings WHERE Element_Id = {peripheralId} AND ParameterIndex = {index}";
            var dt = _projectDatabase.CommandDataTable(query);

            var tmpParameters = ConvertToParametersList(peripheralId, dt);

            return tmpParameters.Any() ? tmpParameters.First() : null;
        }

        /// <summary>
        /// Removes every setting of the element with one parameterized DELETE through
        /// CommandParametrized.
        /// </summary>
        public void DeleteParameters(int peripheralId)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string query =
                        "DELETE FROM UserSettings WHERE Element_Id=@Peripheral_Id";
                    SQLiteParameter param = new SQLiteParameter("@Peripheral_Id");
                    param.Value = peripheralId;
                    parameters.Add(param);

                    _projectDatabase.CommandParametrized(query, parameters);
        }

        /// <summary>
        /// Only parameter Index and Value are stored in db
        /// </summary>
        /// <param name="elementId"></param>
        /// <param name="parameters"></param>
        public void CreateBulkParameterSettings(int elementId, List<ParameterSetting> parameters)
        {
              string query =
                        "INSERT INTO UserSettings(Element_Id, ParameterIndex, ParameterValue) VALUES (@Element_Id, @ParameterIndex, @ParameterValue)";
                    // ProjectDatabase supplies this command according to its transaction policy.
                    // The same command, with its connection, is reused for every row below.
                    SQLiteCommand sqLiteCommand = _projectDatabase.SetupConnectionAndGetCommandBasedOnTransactionPolicy(query);

              try
              {
              // An empty list inserts nothing but still reaches the close step after the try
              // block.
              for (int i = 0; i < parameters.Count(); i++)
              {
                  // Every row is stored under the elementId argument; the peripheralId of the
                  // ParameterSetting is not used by this insert.
                  sqLiteCommand.Parameters.AddWithValue("@Element_Id", elementId);
                  sqLiteCommand.Parameters.AddWithValue("@ParameterIndex", parameters[i].parameterIndex);
                  sqLiteCommand.Parameters.AddWithValue("@ParameterValue", parameters[i].parameterValue);

                  sqLiteCommand.ExecuteNonQuery();
              }

              }
              catch
              {
              // A failed insert releases the connection opened for this batch, which rolls its
              // rows back; a shared command stays open for its owner.
              _projectDatabase.ReleaseFailedWriteAccordingToPolicy(sqLiteCommand);
              throw;
              }

              // Reached only when every insert succeeded. The policy decides whether the
              // transaction and connection are finished here.
              _projectDatabase.CloseTransactionAndConnectionAccordingToPolicy(sqLiteCommand);
        }

        /// <summary>
        /// Opens its own connection from the project's connection string, independent of the
        /// transaction policy, and runs all updates between explicit begin and end statements so
        /// they commit together. Rows are matched by each setting's own peripheralId and
        /// parameterIndex, and a pair with no stored row changes nothing. If an update throws, end
        /// never runs, and the open transaction is dropped when the using block disposes the
        /// connection.
        /// </summary>
        public void UpdateBulkParameterSettings(List<ParameterSetting> parameters)
        {
            using (SQLiteConnection connection = new SQLiteConnection(_projectDatabase.GetConnectionStringBuilder().ToString()))
            {
                // define the SQL Query in accordance to the code above
                string queryStatement =
                    "UPDATE UserSettings SET ParameterValue=@Value WHERE Element_Id=@ElementId AND ParameterIndex=@Index";
                connection.Open();
                SQLiteCommand sqLiteCommand = new SQLiteCommand("begin", connection);
                sqLiteCommand.ExecuteNonQuery();
                    
                sqLiteCommand.CommandText = queryStatement;
                for (int i = 0; i < parameters.Count(); i++)
                {
                    sqLiteCommand.Parameters.AddWithValue("@ElementId", parameters[i].peripheralId);
                    sqLiteCommand.Parameters.AddWithValue("@Index", parameters[i].parameterIndex);
                    sqLiteCommand.Parameters.AddWithValue("@Value", parameters[i].parameterValue);
                    sqLiteCommand.ExecuteNonQuery();
                }
                sqLiteCommand.CommandText = "end";
                sqLiteCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Convert datatable into a list of parameters
        /// </summary>
        /// <param name="datas"></param>
        /// <returns></returns>
        private List<ParameterSetting> ConvertToParametersList(int peripheralId, DataTable datas)
        {
            // An empty table gives an empty list, never null.
            List<ParameterSetting> parameterSettings = new List<ParameterSetting>();
            
            foreach (DataRow row in datas.Rows)
            {
                var parameterSetting = ConvertToParameterSetting(peripheralId, row);
                parameterSettings.Add(parameterSetting);
            }

            return parameterSettings;
        }

        /// <summary>
        /// peripheralId comes from the caller, not from the row, since every query above already
        /// filters on it. Only ParameterIndex and ParameterValue are read from the row.
        /// </summary>
        private static ParameterSetting ConvertToParameterSetting(int peripheralId, DataRow dtRow)
        {
            int paramIndex = System.Convert.ToInt32(dtRow["ParameterIndex"]);
            string value = dtRow["ParameterValue"].ToString();

            return new ParameterSetting() { peripheralId = peripheralId, parameterIndex = paramIndex, parameterValue = value };
        }
    }
}
