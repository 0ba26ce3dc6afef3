/*
 * Wraps one SQLite database file under the application's startup folder and offers read and write
 * helpers for it. CommandInsert and CommandDataTable choose their path from TransactionPolicy:
 * with DBTransactionPerCommand (for inserts) each call opens, uses and closes its own connection,
 * while SingleTransactionAtTheEnd routes work through connectionOnce and cmdOnce, which
 * SetupDbConnectionAndTransaction must create first and CloseDbConnectionAndTransaction commits.
 * Command and CommandParametrized always open their own connection. The public reader, command and
 * connection fields are overwritten by each per-call helper. BddProducts adds lookups of a
 * reference's id and of whether it carries either of two fixed ergonomic ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using static Product_Configuration_Tool.ManagedError;
using Product_Configuration_Tool.DataAccess;
using Application = System.Windows.Forms.Application;

namespace Product_Configuration_Tool
{
    public class GenericDatabase : IDisposable
    {
        /// <summary>
        /// Shared by every per-call helper: each call replaces these, so a reader returned earlier
        /// keeps its own connection but the fields then point at the newest one.
        /// </summary>
        public SQLiteDataReader reader;
        public SQLiteCommand command;
        public SQLiteConnection connection;
        /// <summary>
        /// Full path of the database file; only DataSource is taken from it, and BddProducts
        /// assigns the same value again in its constructor.
        /// </summary>
        public string connectionUrl = Application.StartupPath + "\\Database\\Pct_Bdd.db";

        protected DatabaseTransactionPolicy _TransactionPolicy;

        public DatabaseTransactionPolicy TransactionPolicy
        {
            get
            {
                return _TransactionPolicy;
            }
            set
            {
                // Every change of policy is logged to the console before it takes effect.
                Console.WriteLine("Setting GenericDatabase.TransactionPolicy to {0}", value.ToString());

                _TransactionPolicy = value;
            }
        }
        
        // We want to use only one transaction for all the database operations (much faster)
        // However, this doesn't provide null atomicity, since data will be commited at the end
        // of the transaction, which means any undetected error can empty the whole database!
        // Only to be used for debug and demo ; when the application is secure, only 
        // please use the DatabaseTransactionPolicy.PerCommand policy.
        protected SQLiteConnection connectionOnce;
        /// <summary>
        /// Both this transaction and cmdOnce are null until SetupDbConnectionAndTransaction runs,
        /// so CommandInsertOnly and CommandDataTableWithoutSetup need that call to have been made
        /// first.
        /// </summary>
        protected SQLiteTransaction transactionOnce;
        public SQLiteCommand cmdOnce;

        /// <summary>
        /// Only creates the connection from a bare "Data Source=" string, without the builder
        /// options; callers open it themselves or let a data adapter open it. If creation throws,
        /// the error is reported and connection keeps whatever it held before.
        /// </summary>
        public void Connect()
        {
            try
            {
                connection = new SQLiteConnection("Data Source=" + connectionUrl);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_High, Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Options shared by the single-transaction setup and the per-command insert: SQLite format
        /// version 3, cache size 4000 and default timeout 100.
        /// </summary>
        public SQLiteConnectionStringBuilder GetConnectionStringBuilder()
        {
            SQLiteConnectionStringBuilder connBuilder = new SQLiteConnectionStringBuilder();
            connBuilder.DataSource = connectionUrl;
            connBuilder.Version = 3;
            connBuilder.CacheSize = 4000;
            connBuilder.DefaultTimeout = 100;
            return connBuilder;
        }
        
        /// <summary>
        /// Opens the long-lived connection and begins its transaction; cmdOnce is bound to the same
        /// connection, so statements run through it fall inside that one SQLite transaction until
        /// CloseDbConnectionAndTransaction.
        /// </summary>
        public void SetupDbConnectionAndTransaction()
        {
            SQLiteConnectionStringBuilder connBuilder = GetConnectionStringBuilder();
            
            Console.WriteLine("SetupDbConnectionAndTransaction, connBuilder.DataSource = " + connBuilder.DataSource);

            connectionOnce = new SQLiteConnection(connBuilder.ToString());
            connectionOnce.Open();
            transactionOnce = connectionOnce.BeginTransaction();
            cmdOnce = new SQLiteCommand(connectionOnce);
        }

        /// <summary>
        /// Ends the single-transaction mode: everything written through cmdOnce is committed
        /// together here, or rolled back if the commit throws. The objects are disposed but the
        /// fields keep pointing at them, so setup must run again before the single-transaction
        /// helpers are used.
        /// </summary>
        public void CloseDbConnectionAndTransaction()
        {
            try
            {
                transactionOnce.Commit();
            }
            catch (Exception)
            {
                transactionOnce.Rollback();
            }
            finally
            {
                cmdOnce.Dispose();
                connectionOnce.Close();
                connectionOnce.Dispose();
            }
        }

        /// <summary>
        /// Returns an open reader, or null when anything fails. Because of
        /// CommandBehavior.CloseConnection, closing the reader also closes the connection Connect
        /// just made, so the caller owns the reader and must close it.
        /// </summary>
        public SQLiteDataReader Command(string cmdText)
        {
            try
            {
                Connect();
                command = connection.CreateCommand();
                command.CommandText = cmdText;
                connection.Open();
                reader = command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                reader = null;
                App.managedError.Erreur(Priority_error.Priority_High, Code_error.CodeErreurGenerale, ex, command.CommandText);
            }
            return reader;
        }

        /// <summary>
        /// Same as the overload above, but binds each given parameter to the new command before the
        /// connection is opened.
        /// </summary>
        public SQLiteDataReader Command(string cmdText, List<SQLiteParameter> parameters)
        {
            try
            {
                Connect();
                command = connection.CreateCommand();
                command.CommandText = cmdText;
                foreach (SQLiteParameter parameter in parameters)
                {
                    command.Parameters.Add(parameter);
                }
                connection.Open();
                reader = command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                reader = null;
                App.managedError.Erreur(Priority_error.Priority_High, Code_error.CodeErreurGenerale, ex, command.CommandText);
            }
            return reader;
        }

        /// <summary>
        /// Reads through connectionOnce, so it sees rows written earlier in the still-open single
        /// transaction. It has no catch: failures reach the caller instead of being reported.
        /// </summary>
        public DataTable CommandDataTableWithoutSetup(string cmdText)
        {
            DataTable dtReturn = new DataTable();

            using (SQLiteDataAdapter myAdapter = new SQLiteDataAdapter(cmdText, connectionOnce))
            {
                myAdapter.Fill(dtReturn);
            }

            return dtReturn;
        }


        public DataTable CommandDataTable(string cmdText)
        {

            // In single-transaction mode the read reuses the shared connection and skips the
            // open/close and dispose steps below.
            if (this.TransactionPolicy == DatabaseTransactionPolicy.SingleTransactionAtTheEnd)
            {
                return CommandDataTableWithoutSetup(cmdText);
            }

            DataTable dtReturn = new DataTable();
            try
            {
                // The adapter is given a closed connection, so Fill opens and closes it itself. On
                // failure the error is reported and an empty DataTable is returned.
                Connect();

                using (SQLiteDataAdapter myAdapter = new SQLiteDataAdapter(cmdText, connection))
                {
                    myAdapter.Fill(dtReturn);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_High, Code_error.CodeErreurGenerale, ex, cmdText);
            }
            finally
            {
                // Closes and disposes this call's connection; Dispose then disposes the same
                // object again.
                connection.Close();
                connection.Dispose();
                Dispose();
            }
            return dtReturn;
        }

        /// <summary>
        /// DBTransactionPerCommand gets a fresh connection and transaction per insert; every other
        /// policy value goes through cmdOnce.
        /// </summary>
        public int CommandInsert(string cmdText, List<SQLiteParameter> parameters)
        {
            if (this.TransactionPolicy == DatabaseTransactionPolicy.DBTransactionPerCommand)
            {
                return CommandInsertWithConnectionSetup(cmdText, parameters);
            }
            else
            {
                return CommandInsertOnly(cmdText, parameters);
            }
        }
        
        
        /// <summary>
        /// Returns the rowid of the new row, or -1 on any failure. Example: if the insert creates
        /// rowid 42, LastInsertRowId is 42 and 42 is returned; a rowid above int.MaxValue makes
        /// Convert.ToInt32 throw, which rolls back and leaves -1.
        /// </summary>
        public int CommandInsertWithConnectionSetup(string cmdText, List<SQLiteParameter> parameters)
        {
            int result = -1;
            try
            {
                SQLiteConnectionStringBuilder connBuilder = GetConnectionStringBuilder();
                
                using (SQLiteConnection conn = new SQLiteConnection( connBuilder.ToString() ))
                {
                    command = conn.CreateCommand();
                    command.CommandText = cmdText;
                    foreach (SQLiteParameter parameter in parameters)
                    {
                        command.Parameters.Add(parameter);
                    }
                    conn.Open();

                    SQLiteTransaction tran = conn.BeginTransaction();
                    try
                    {
                        command.ExecuteNonQuery();

                        // Read before Commit, on the same connection, so it is the rowid this
                        // insert produced.
                        result = System.Convert.ToInt32(command.Connection.LastInsertRowId);
                        tran.Commit();
                    }
                    catch (Exception)
                    {
                        result = -1;
                        tran.Rollback();
                        // Rethrown so the outer catch reports the error; result stays -1.
                        throw;
                    }
                    finally
                    {
                        command.Dispose();
                        conn.Close();
                        conn.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_High, Code_error.CodeErreurGenerale, ex, command.CommandText);
            }
            finally
            {
                Dispose();
            }
            return result;
        }
        
        
        /// <summary>
        /// Executes on cmdOnce inside the open single transaction, so the row is only committed
        /// when CloseDbConnectionAndTransaction runs. Unlike the per-command variant, a failure is
        /// reported and then rethrown to the caller.
        /// </summary>
        public int CommandInsertOnly(string cmdText, List<SQLiteParameter> parameters)
        {
            int result = -1;
            try
            {

                cmdOnce.CommandText = cmdText;


                foreach (SQLiteParameter parameter in parameters)
                {
                    cmdOnce.Parameters.Add(parameter);
                }

                cmdOnce.ExecuteNonQuery();

                result = System.Convert.ToInt32(cmdOnce.Connection.LastInsertRowId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_High, Code_error.CodeErreurGenerale, ex, cmdOnce.CommandText);
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// Runs one non-query statement in its own connection and transaction whatever the policy;
        /// it builds the same options as GetConnectionStringBuilder inline. Failures are rolled
        /// back, reported through MainWindow.managedError and not rethrown.
        /// </summary>
        public void CommandParametrized(string cmdText, List<SQLiteParameter> parameters)
        {
            try
            {
                SQLiteConnectionStringBuilder connBuilder = new SQLiteConnectionStringBuilder();
                connBuilder.DataSource = connectionUrl;
                connBuilder.Version = 3;
                connBuilder.CacheSize = 4000;
                connBuilder.DefaultTimeout = 100;
                using (SQLiteConnection conn = new SQLiteConnection(connBuilder.ToString()))
                {
                    command = conn.CreateCommand();
                    command.CommandText = cmdText;
                    foreach (SQLiteParameter parameter in parameters)
                    {
                        command.Parameters.Add(parameter);
                    }
                    conn.Open();

                    SQLiteTransaction tran = conn.BeginTransaction();
                    try
                    {
                        command.ExecuteNonQuery();
                        tran.Commit();
                    }
                    catch (Exception)
                    {
                        tran.Rollback();
                        throw;
                    }
                    finally
                    {
                        command.Dispose();
                        conn.Close();
                        conn.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                MainWindow.managedError.Erreur(Priority_error.Priority_High, Code_error.CodeErreurGenerale, ex, command.CommandText);
            }
            finally
            {
                Dispose();
            }
        }

        /// <summary>
        /// Closes only the per-call connection; connectionOnce is left to
        /// CloseDbConnectionAndTransaction.
        /// </summary>
        public void Close()
        {
            try
            {
                connection.Close();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(Priority_error.Priority_Normal, Code_error.CodeErreurGenerale, ex);
            }
            finally
            {
                Dispose();
            }
        }

        /// <summary>
        /// Disposes only the per-call connection field; the single-transaction objects are not
        /// touched here.
        /// </summary>
        public void Dispose()
        {
            if (connection != null)
            {
                connection.Dispose();
                GC.SuppressFinalize(connection);
            }
        }
    }

    /// <summary>
    ///     Class BddProducts
    /// </summary>
    public class BddProducts : GenericDatabase
    {
        /// <summary>
        /// Both ergonomic ids are text and are spliced directly into the SQL of
        /// ReferenceHasEnableDisableErgonomic.
        /// </summary>
        protected internal const string EnableErgonomicId = "51";
        protected internal string DisableErgonomicId;

        public BddProducts()
        {
            connectionUrl = Application.StartupPath + "\\Database\\Pct_Bdd.db";
            DisableErgonomicId = "52";
        }

        /// <summary>
        ///     Method to get all the objects in the database
        /// </summary>
        /// <returns>The list of all objects in the database</returns>
        public SQLiteDataReader GetObjectList()
        {
            // Returns every row of objet as an open reader; the caller must close it, which also
            // closes its connection.
            string cmdText = @"SELECT *
                                    FROM objet";
            return Command(cmdText);
        }

        /// <summary>
        /// Returns the first reference_id whose reference_ref equals the given text, or -1 when
        /// there is none or the query failed. A null reference is bound as an empty string.
        /// </summary>
        public int GetProductIdByReference(string reference)
        {
            List<int> idsReferences = new List<int>();
            SQLiteDataReader reader = Command("select reference_id from reference where reference_ref = @reference",
                new List<SQLiteParameter> { new SQLiteParameter("@reference", reference ?? string.Empty) });
            if (reader != null && reader.HasRows)
            {
                while (reader.Read())
                {
                    idsReferences.Add(reader.GetInt32(0));
                }
            }
            if (reader != null)
            {
                // Closing the reader also closes the connection opened by Command.
                reader.Close();
            }
            if (!idsReferences.Any())
            {
                return -1;
            }
            else
            {
                return idsReferences.First();
            }
        }

        public bool ReferenceHasEnableDisableErgonomic(int referenceId)
        {
            List<int> ergonomicIds = new List<int>();
            // Example: referenceId 7 builds "... where reference_id = 7 and (ergonomie_id = 51 or
            // ergonomie_id = 52)".
            string cmdText = "select reference_has_ergonomie_id from reference_has_ergonomie where reference_id = " +
                referenceId + " and (ergonomie_id = " + EnableErgonomicId + " or ergonomie_id = " + DisableErgonomicId + ")";
            SQLiteDataReader reader = Command(cmdText);
            if (reader != null && reader.HasRows)
            {
                while (reader.Read())
                {
                    ergonomicIds.Add(reader.GetInt32(0));
                }
            }
            if (reader != null)
            {
                reader.Close();
            }
            // True when at least one row matched; a failed query yields a null reader and
            // therefore false.
            return ergonomicIds.Any();
        }
    }
}
