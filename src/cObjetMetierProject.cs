/*
 * Extends ProjectDatabase with reads and writes for the Scheduler, DayMonth, Pms and
 * ExternalScenario tables, a few lookup queries, and a plain MoniteurDATA record. Single-row
 * writes collect named SQLiteParameter objects and pass them to CommandParametrized or
 * CommandInsert. Reads build SQL text from integers or an escaped string and return
 * CommandDataTable's result. The two bulk DayMonth writers keep a fixed order:
 * SetupConnectionAndGetCommandBasedOnTransactionPolicy, then one ExecuteNonQuery per row, then
 * CloseTransactionAndConnectionAccordingToPolicy on success or ReleaseFailedWriteAccordingToPolicy
 * on failure. Under OneTransactionForEachWrite these three methods share the connectionOnce and
 * transactionOnce fields; under any other policy they share the cmdOnce command prepared
 * elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace Product_Configuration_Tool
{
    public partial class ProjectDatabase : GenericDatabase
    {
        /// <summary>
        /// Overwrites all thirteen data columns of the Scheduler row whose Scheduler_Id equals
        /// theScheduler.schedulerId, so every field of the object is written as it stands. The
        /// name, the number and the six occupancy flags come from theScheduler.instance. A null
        /// instance therefore throws NullReferenceException while the parameters are built, before
        /// any SQL is sent. If no row has that id, the statement changes nothing.
        /// </summary>
        public void UpdateScheduler(AProject.Scheduler theScheduler)
        {
            List<SQLiteParameter> ParametersList = new List<SQLiteParameter>();

            // Each @name in this text must match the name of one SQLiteParameter below exactly;
            // renaming only one side leaves a placeholder unmatched.
            var cmd = "UPDATE Scheduler SET FlowController_Id=@FlowController_Id, SceneName=@SceneName, Hour=@Hour, Minutes=@Minutes, " +
                "IsActive=@IsActive, NameInstance=@NameInstance, IsOccupied=@IsOccupied, NumInstance=@NumInstance, IsOccupiedShort=@IsOccupiedShort, IsOccupiedLong=@IsOccupiedLong, IsOccupiedRelease=@IsOccupiedRelease, IsToggle1=@IsToggle1, IsToggle2=@IsToggle2 " +
                "WHERE Scheduler_Id=@Scheduler_Id";
            // x1 supplies the key in the WHERE clause; every other parameter supplies a SET value.
            SQLiteParameter x1 = new SQLiteParameter("@Scheduler_Id")
            {
                Value = theScheduler.schedulerId
            };
            // FlowController_Id is rewritten as well, so this update can move a scheduler to
            // another flow controller.
            SQLiteParameter x2 = new SQLiteParameter("@FlowController_Id")
            {
                Value = theScheduler.flowControllerId
            };

            SQLiteParameter sceneName = new SQLiteParameter("@SceneName")
            {
                Value = theScheduler.sceneName
            };

            SQLiteParameter hour = new SQLiteParameter("@Hour")
            {
                Value = theScheduler.hour
            };

            SQLiteParameter minutes = new SQLiteParameter("@Minutes")
            {
                Value = theScheduler.minutes
            };

            SQLiteParameter isActive = new SQLiteParameter("@IsActive")
            {
                Value = theScheduler.isActive
            };

            SQLiteParameter name = new SQLiteParameter("@NameInstance")
            {
                Value = theScheduler.instance.name
            };

            SQLiteParameter occupied = new SQLiteParameter("@IsOccupied")
            {
                Value = theScheduler.instance.isOccupied
            };

            SQLiteParameter numInstance = new SQLiteParameter("@NumInstance")
            {
                Value = theScheduler.instance.numInstance
            };

            SQLiteParameter occupiedShort = new SQLiteParameter("@IsOccupiedShort")
            {
                Value = theScheduler.instance.isOccupiedShort
            };

            SQLiteParameter occupiedLong = new SQLiteParameter("@IsOccupiedLong")
            {
                Value = theScheduler.instance.isOccupiedLong
            };

            SQLiteParameter occupiedRelease = new SQLiteParameter("@IsOccupiedRelease")
            {
                Value = theScheduler.instance.isOccupiedRelease
            };

            SQLiteParameter toggle1 = new SQLiteParameter("@IsToggle1")
            {
                Value = theScheduler.instance.isOccupiedToggle1
            };

            SQLiteParameter toggle2 = new SQLiteParameter("@IsToggle2")
            {
                Value = theScheduler.instance.isOccupiedToggle2
            };


            // Each parameter carries its placeholder name, so the order of this list need not
            // follow the SQL text; what matters is that all fourteen are present.
            ParametersList.Add(x1);
            ParametersList.Add(x2);
            ParametersList.Add(sceneName);
            ParametersList.Add(hour);
            ParametersList.Add(minutes);    
            ParametersList.Add(isActive);
            ParametersList.Add(name);
            ParametersList.Add(occupied);
            ParametersList.Add(numInstance);
            ParametersList.Add(occupiedShort);
            ParametersList.Add(occupiedLong);
            ParametersList.Add(occupiedRelease);
            ParametersList.Add(toggle1);
            ParametersList.Add(toggle2);

            // CommandParametrized is called only for its effect, so the caller gets nothing back
            // from it, not even a count of changed rows.
            CommandParametrized(cmd, ParametersList);
            
        }

        /// <summary>
        /// Deletes every Scheduler row that belongs to the given flow controller, not one scheduler
        /// by its own id. When no row matches, nothing is removed.
        /// </summary>
        public void DeleteScheduler(int flowControllerId)
        {
            List<SQLiteParameter> ParametersList = new List<SQLiteParameter>();

            var cmd = "DELETE FROM Scheduler WHERE FlowController_Id=@FlowController_Id";
            SQLiteParameter x1 = new SQLiteParameter("@FlowController_Id")
            {
                Value = flowControllerId
            };

            ParametersList.Add(x1);

            CommandParametrized(cmd, ParametersList);
        }

        public void CreateBulkDaysMonths(List<AProject.DayMonth> daysMonths)
        {
            // Writes the active policy to the console on each call, before any database work
            // starts.
            Console.WriteLine("CreateBulkDaysMonths, policy = {0}", TransactionPolicy.ToString());

            // The placeholder names here match those given to AddWithValue in the loop.
            // DayMonth_Id is not among the inserted columns, so this statement never supplies the
            // key.
            var sqlCommand = "INSERT INTO DayMonth(IsChecked , IsDay , Scheduler_Id) " +
                " VALUES (@IsChecked , @IsDay , @Scheduler_Id)";

            // Under OneTransactionForEachWrite this opens a new connection and transaction just for
            // this batch; under any other policy it reuses the caller's prepared command, and the
            // caller keeps ownership of that connection and transaction.
            var cmd = this.SetupConnectionAndGetCommandBasedOnTransactionPolicy(sqlCommand);

            // The try covers only the inserts, so cleanup runs only after setup has returned a
            // command.
            try
            {
            // With an empty list no row is written, but under OneTransactionForEachWrite the
            // transaction is still opened and committed.
            for (int i = 0; i < daysMonths.Count(); i++)
            {
                // The three values are read from the current list item; a null item throws
                // NullReferenceException here and goes through the catch below.
                cmd.Parameters.AddWithValue("@IsChecked", daysMonths[i].isChecked);
                cmd.Parameters.AddWithValue("@IsDay", daysMonths[i].IsDay);
                cmd.Parameters.AddWithValue("@Scheduler_Id", daysMonths[i].schedulerId);
                // If a row fails, the exception leaves the method before the commit below, so
                // under OneTransactionForEachWrite none of this batch's rows are committed, and
                // the catch below releases the connection, which rolls them back.
                cmd.ExecuteNonQuery();
            }
            
            }
            catch
            {
                this.ReleaseFailedWriteAccordingToPolicy(cmd);
                // Rethrows the same exception, with its stack trace, once cleanup is done, so the
                // caller still sees the failure.
                throw;
            }

            // Must run after the loop. Under OneTransactionForEachWrite it commits every insert at
            // once; otherwise it does nothing and the caller commits later.
            this.CloseTransactionAndConnectionAccordingToPolicy(cmd);
        }

        /// <summary>
        /// Returns the command a bulk writer must use for commandText and prepares whatever it
        /// needs. Under OneTransactionForEachWrite it opens a new connection, begins a transaction
        /// on it and stores both in connectionOnce and transactionOnce, which the close and release
        /// methods read later. A second call before either of them runs replaces those fields.
        /// Under any other policy it returns cmdOnce, which must already exist: a null cmdOnce
        /// makes the CommandText assignment throw NullReferenceException.
        /// </summary>
        public SQLiteCommand SetupConnectionAndGetCommandBasedOnTransactionPolicy(string commandText)
        {
            SQLiteCommand cmd = null;

            // The policy decides ownership: this branch owns what it opens and relies on one of
            // the two release methods to dispose it.
            if (TransactionPolicy == DatabaseTransactionPolicy.OneTransactionForEachWrite)
            {
                // Each call builds a separate connection from GetConnectionStringBuilder's
                // settings instead of sharing an open one.
                var connectionStringBuilder = GetConnectionStringBuilder();
                connectionOnce = new SQLiteConnection(connectionStringBuilder.ToString());
                connectionOnce.Open();
                // The transaction starts before the command exists so the command can join it at
                // once; every row the command writes then belongs to one transaction, and the
                // batch is committed as a unit.
                transactionOnce = connectionOnce.BeginTransaction();

                cmd = new SQLiteCommand(commandText, connectionOnce);
                cmd.Transaction = transactionOnce;
            }
            else
            {
                // reuse the one created outside before
                cmd = cmdOnce;
            }
            // In the reuse branch this replaces whatever statement cmdOnce held before, so from
            // here on the owner of cmdOnce sees this text; in the other branch it repeats the text
            // given to the constructor.
            cmd.CommandText = commandText;            
            return cmd;
        }

        /// <summary>
        /// Releases only what SetupConnectionAndGetCommandBasedOnTransactionPolicy created under
        /// OneTransactionForEachWrite. Under other policies the shared command, connection and
        /// transaction stay open for their owner.
        /// </summary>
        public void CloseTransactionAndConnectionAccordingToPolicy(SQLiteCommand cmd)
        {
            if (TransactionPolicy == DatabaseTransactionPolicy.OneTransactionForEachWrite)
            {
                // The commit must come first, because closing or disposing the connection while
                // the transaction is still open would discard the batch's writes.
                transactionOnce.Commit();
                // The command is disposed before its connection is closed. transactionOnce keeps
                // pointing at the committed transaction until the next setup call replaces it.
                cmd.Dispose();
                connectionOnce.Close();
                connectionOnce.Dispose();
            }
        }

        /// <summary>
        /// Call instead of CloseTransactionAndConnectionAccordingToPolicy when a write fails. Under
        /// OneTransactionForEachWrite it disposes cmd, then its connection, which rolls the batch
        /// back and frees the lock. Under other policies the shared command stays with its owner.
        /// </summary>
        public void ReleaseFailedWriteAccordingToPolicy(SQLiteCommand cmd)
        {
            if (TransactionPolicy == DatabaseTransactionPolicy.OneTransactionForEachWrite)
            {
                // The connection is read from cmd before cmd is disposed, so it can still be
                // disposed afterwards; under this policy it is the one opened by the setup call.
                SQLiteConnection connection = cmd.Connection;
                cmd.Dispose();
                connection.Dispose();
            }
        }

        /// <summary>
        /// Returns every DayMonth column for one scheduler and one IsDay value, with both integers
        /// placed straight into the SQL text. For schedulerId 7 and isDay 1 the query ends "WHERE
        /// Scheduler_Id = 7 AND IsDay=1". An empty table means no row matched.
        /// </summary>
        public DataTable GetDaysMonthsList(int schedulerId, int isDay)
        {
            var cmd = "SELECT * FROM DayMonth WHERE Scheduler_Id = " + schedulerId.ToString() + " AND IsDay=" + isDay.ToString();
            return CommandDataTable(cmd);
        }

        /// <summary>
        /// Updates each listed row by its DayMonth_Id and overwrites IsChecked, IsDay and
        /// Scheduler_Id with the item's values, so an item can move its row to another scheduler.
        /// For a two-item list under OneTransactionForEachWrite, the trace is: one connection and
        /// one transaction opened, two ExecuteNonQuery calls, one commit. An id that matches no row
        /// updates nothing, and the statement raises no error for it.
        /// </summary>
        public void UpdateBulkDayMonth(List<AProject.DayMonth> daysMonths)
        {
            Console.WriteLine("UpdateBulkDayMonth, policy = {0}", TransactionPolicy.ToString());

            string sqlCommand = null;

            sqlCommand = "UPDATE DayMonth SET IsChecked=@IsChecked, IsDay=@IsDay, Scheduler_Id=@Scheduler_Id WHERE DayMonth_Id=@DayMonth_Id";
            
            var cmd = SetupConnectionAndGetCommandBasedOnTransactionPolicy(sqlCommand);
            
            try
            {
            for (int i = 0; i < daysMonths.Count(); i++)
            {
                // The same four names are set for every item from daysMonths[i], and each must
                // match its @ placeholder in sqlCommand.
                cmd.Parameters.AddWithValue("@DayMonth_Id", daysMonths[i].dayMonthId);
                cmd.Parameters.AddWithValue("@IsChecked", daysMonths[i].isChecked);
                cmd.Parameters.AddWithValue("@IsDay", daysMonths[i].IsDay);
                cmd.Parameters.AddWithValue("@Scheduler_Id", daysMonths[i].schedulerId);
                cmd.ExecuteNonQuery();
            }

            }
            catch
            {
                // Under OneTransactionForEachWrite this discards every update of the batch,
                // including those that ran before the failing row. Under other policies the shared
                // command and its transaction are left to their owner.
                this.ReleaseFailedWriteAccordingToPolicy(cmd);
                throw;
            }

            // Commits the updates under OneTransactionForEachWrite; otherwise the caller commits.
            this.CloseTransactionAndConnectionAccordingToPolicy(cmd);
        }

        /// <summary>
        /// Removes every DayMonth row of one scheduler whatever its IsDay value, so both sets that
        /// GetDaysMonthsList reads are removed together. It goes through CommandParametrized rather
        /// than the policy methods, so transaction handling is left to that helper.
        /// </summary>
        public void DeleteDaysMonths(int schedulerId)
        {
            List<SQLiteParameter> ParametersList = new List<SQLiteParameter>();

            var cmd = "DELETE FROM DayMonth WHERE Scheduler_Id=@Scheduler_Id";
            SQLiteParameter x1 = new SQLiteParameter("@Scheduler_Id")
            {
                Value = schedulerId
            };

            ParametersList.Add(x1);

            CommandParametrized(cmd, ParametersList);
        }


        /// <summary>
        /// Inserts one Pms row for the given flow controller; the controller id comes from the
        /// argument, not from pms. pms.instance supplies the name, the number and the six flags, so
        /// it must not be null. The method returns whatever CommandInsert returns for this insert.
        /// </summary>
        public int CreatePms(AProject.Pms pms, int flowControllerId)
        {
            List<SQLiteParameter> ParametersList = new List<SQLiteParameter>();

            var cmd = "INSERT INTO Pms(FlowController_Id, IsActive, NameInstance, NumInstance, IsOccupied, IsOccupiedShort, IsOccupiedLong, IsOccupiedRelease, IsToggle1, IsToggle2) " +
                                "VALUES(@FlowController_Id, @IsActive, @NameInstance, @NumInstance, @IsOccupied, @IsOccupiedShort, @IsOccupiedLong, @IsOccupiedRelease, @IsToggle1, @IsToggle2)";
            SQLiteParameter x1 = new SQLiteParameter("@FlowController_Id")
            {
                Value = flowControllerId
            };

            SQLiteParameter isActive = new SQLiteParameter("@IsActive")
            {
                Value = pms.isActive
            };

            SQLiteParameter name = new SQLiteParameter("@NameInstance")
            {
                Value = pms.instance.name
            };

            SQLiteParameter numInstance = new SQLiteParameter("@NumInstance")
            {
                Value = pms.instance.numInstance
            };

            SQLiteParameter occupied = new SQLiteParameter("@IsOccupied")
            {
                Value = pms.instance.isOccupied
            };

            SQLiteParameter occupiedShort = new SQLiteParameter("@IsOccupiedShort")
            {
                Value = pms.instance.isOccupiedShort
            };

            SQLiteParameter occupiedLong = new SQLiteParameter("@IsOccupiedLong")
            {
                Value = pms.instance.isOccupiedLong
            };

            SQLiteParameter occupiedRelease = new SQLiteParameter("@IsOccupiedRelease")
            {
                Value = pms.instance.isOccupiedRelease
            };

            SQLiteParameter toggle1 = new SQLiteParameter("@IsToggle1")
            {
                Value = pms.instance.isOccupiedToggle1
            };

            SQLiteParameter toggle2 = new SQLiteParameter("@IsToggle2")
            {
                Value = pms.instance.isOccupiedToggle2
            };

            ParametersList.Add(x1);
            ParametersList.Add(isActive);
            ParametersList.Add(name);
            ParametersList.Add(numInstance);
            ParametersList.Add(occupied);
            ParametersList.Add(occupiedShort);
            ParametersList.Add(occupiedLong);
            ParametersList.Add(occupiedRelease);
            ParametersList.Add(toggle1);
            ParametersList.Add(toggle2);

            return CommandInsert(cmd, ParametersList);
        }

        /// <summary>
        /// Returns the Pms row with this id, or an empty table when none exists; the integer is
        /// formatted into the SQL text.
        /// </summary>
        public DataTable GetPms(int pmsId)
        {
            var cmd = "SELECT * FROM Pms WHERE Pms_Id = " + pmsId.ToString();
            return CommandDataTable(cmd);
        }

        /// <summary>
        /// Returns all Pms rows of one flow controller; nothing in the query limits the result to a
        /// single row.
        /// </summary>
        public DataTable GetPmsByFlowControllerId(int flowControllerId)
        {
            var cmd = "SELECT * FROM Pms WHERE FlowController_Id = " + flowControllerId.ToString();
            return CommandDataTable(cmd);
        }

        /// <summary>
        /// Overwrites the nine data columns of the Pms row with pms_Id, taking each value as a
        /// separate argument instead of from an AProject.Pms object. FlowController_Id is not in
        /// the SET list, so this method cannot move a row to another controller. Unlike the flags,
        /// numInstance arrives here as a string.
        /// </summary>
        public void UpdatePms(int pms_Id, bool isActive, string nameInstance, string numInstance, bool occupied, bool occupiedShort, bool occupiedLong, bool occupiedRelease, bool occupiedToggle1, bool occupiedToggle2)
        {
            List<SQLiteParameter> ParametersList = new List<SQLiteParameter>();

            var cmd = "UPDATE Pms SET " +
                "IsActive=@IsActive, NameInstance=@NameInstance, NumInstance=@NumInstance, IsOccupied=@IsOccupied, IsOccupiedShort=@IsOccupiedShort, IsOccupiedLong=@IsOccupiedLong, " +
                "IsOccupiedRelease=@IsOccupiedRelease, IsToggle1=@IsToggle1, IsToggle2=@IsToggle2 " +
                "WHERE Pms_Id=@Pms_Id";
            SQLiteParameter x1 = new SQLiteParameter("@Pms_Id")
            {
                Value = pms_Id
            };

            SQLiteParameter isActiveParam = new SQLiteParameter("@IsActive")
            {
                Value = isActive
            };

            SQLiteParameter name = new SQLiteParameter("@NameInstance")
            {
                Value = nameInstance
            };

            SQLiteParameter numInstanceParam = new SQLiteParameter("@NumInstance")
            {
                Value = numInstance
            };

            SQLiteParameter occupiedParam = new SQLiteParameter("@IsOccupied")
            {
                Value = occupied
            };

            SQLiteParameter occupiedShortParam = new SQLiteParameter("@IsOccupiedShort")
            {
                Value = occupiedShort
            };

            SQLiteParameter occupiedLongParam = new SQLiteParameter("@IsOccupiedLong")
            {
                Value = occupiedLong
            };

            SQLiteParameter occupiedReleaseParam = new SQLiteParameter("@IsOccupiedRelease")
            {
                Value = occupiedRelease
            };

            // occupiedToggle1 and occupiedToggle2 go to the IsToggle1 and IsToggle2 columns, as in
            // CreatePms.
            SQLiteParameter toggle1 = new SQLiteParameter("@IsToggle1")
            {
                Value = occupiedToggle1
            };

            SQLiteParameter toggle2 = new SQLiteParameter("@IsToggle2")
            {
                Value = occupiedToggle2
            };


            ParametersList.Add(x1);
            ParametersList.Add(isActiveParam);
            ParametersList.Add(name);
            ParametersList.Add(numInstanceParam);
            ParametersList.Add(occupiedParam);
            ParametersList.Add(occupiedShortParam);
            ParametersList.Add(occupiedLongParam);
            ParametersList.Add(occupiedReleaseParam);
            ParametersList.Add(toggle1);
            ParametersList.Add(toggle2);

            CommandParametrized(cmd, ParametersList);
        }

        /// <summary>
        /// Deletes every Pms row of one flow controller, while DeletePms below removes a single row
        /// by its own id.
        /// </summary>
        public void DeletePmsByflowControllerId(int flowControllerId)
        {
            List<SQLiteParameter> ParametersList = new List<SQLiteParameter>();

            var cmd = "DELETE FROM Pms WHERE FlowController_Id=@FlowController_Id";
            SQLiteParameter x1 = new SQLiteParameter("@FlowController_Id")
            {
                Value = flowControllerId
            };

            ParametersList.Add(x1);

            CommandParametrized(cmd, ParametersList);
        }

        public void DeletePms(int pmsId)
        {
            List<SQLiteParameter> ParametersList = new List<SQLiteParameter>();

            var cmd = "DELETE FROM Pms WHERE Pms_Id=@Pms_Id";
            SQLiteParameter x1 = new SQLiteParameter("@Pms_Id")
            {
                Value = pmsId
            };

            ParametersList.Add(x1);

            CommandParametrized(cmd, ParametersList);
        }

        /// <summary>
        /// Works like CreatePms with five scenario-name columns added, fifteen values in all. The
        /// controller id comes from the argument, and externalScenario.instance must not be null.
        /// The method returns CommandInsert's result.
        /// </summary>
        public int CreateExternalScenario(AProject.ExternalScenario externalScenario, int flowControllerId)
        {
            List<SQLiteParameter> ParametersList = new List<SQLiteParameter>();

            var cmd = "INSERT INTO ExternalScenario(FlowController_Id, IsActive, ScenarioName1, ScenarioName2, ScenarioName3, ScenarioName4, ScenarioName5, NameInstance, NumInstance, IsOccupied, IsOccupiedShort, IsOccupiedLong, IsOccupiedRelease, IsToggle1, IsToggle2) " +
                                "VALUES(@FlowController_Id, @IsActive, @ScenarioName1, @ScenarioName2, @ScenarioName3, @ScenarioName4, @ScenarioName5, @NameInstance, @NumInstance, @IsOccupied, @IsOccupiedShort, @IsOccupiedLong, @IsOccupiedRelease, @IsToggle1, @IsToggle2)";
            SQLiteParameter x1 = new SQLiteParameter("@FlowController_Id")
            {
                Value = flowControllerId
            };

            SQLiteParameter isActive = new SQLiteParameter("@IsActive")
            {
                Value = externalScenario.isActive
            };

            // Each of the five scenario names is written as given to its numbered column; none is
            // checked for being set.
            SQLiteParameter scenarioName1 = new SQLiteParameter("@ScenarioName1")
            {
                Value = externalScenario.scenarioName1
            };

            SQLiteParameter scenarioName2 = new SQLiteParameter("@ScenarioName2")
            {
                Value = externalScenario.scenarioName2
            };

            SQLiteParameter scenarioName3 = new SQLiteParameter("@ScenarioName3")
            {
                Value = externalScenario.scenarioName3
            };

            SQLiteParameter scenarioName4 = new SQLiteParameter("@ScenarioName4")
            {
                Value = externalScenario.scenarioName4
            };

            SQLiteParameter scenarioName5 = new SQLiteParameter("@ScenarioName5")
            {
                Value = externalScenario.scenarioName5
            };

            SQLiteParameter name = new SQLiteParameter("@NameInstance")
            {
                Value = externalScenario.instance.name
            };

            SQLiteParameter numInstance = new SQLiteParameter("@NumInstance")
            {
                Value = externalScenario.instance.numInstance
            };

            SQLiteParameter occupied = new SQLiteParameter("@IsOccupied")
            {
                Value = externalScenario.instance.isOccupied
            };

            SQLiteParameter occupiedShort = new SQLiteParameter("@IsOccupiedShort")
            {
                Value = externalScenario.instance.isOccupiedShort
            };

            SQLiteParameter occupiedLong = new SQLiteParameter("@IsOccupiedLong")
            {
                Value = externalScenario.instance.isOccupiedLong
            };

            SQLiteParameter occupiedRelease = new SQLiteParameter("@IsOccupiedRelease")
            {
                Value = externalScenario.instance.isOccupiedRelease
            };

            SQLiteParameter toggle1 = new SQLiteParameter("@IsToggle1")
            {
                Value = externalScenario.instance.isOccupiedToggle1
            };

            SQLiteParameter toggle2 = new SQLiteParameter("@IsToggle2")
            {
                Value = externalScenario.instance.isOccupiedToggle2
            };

            ParametersList.Add(x1);
            ParametersList.Add(isActive);
            ParametersList.Add(scenarioName1);
            ParametersList.Add(scenarioName2);
            ParametersList.Add(scenarioName3);
            ParametersList.Add(scenarioName4);
            ParametersList.Add(scenarioName5);
            ParametersList.Add(name);
            ParametersList.Add(numInstance);
            ParametersList.Add(occupied);
            ParametersList.Add(occupiedShort);
            ParametersList.Add(occupiedLong);
            ParametersList.Add(occupiedRelease);
            ParametersList.Add(toggle1);
            ParametersList.Add(toggle2);

            return CommandInsert(cmd, ParametersList);
        }

        /// <summary>
        /// Returns the ExternalScenario row with this id, or an empty table when none matches.
        /// </summary>
        public DataTable GetExternalScenario(int externalScenarioId)
        {
            var cmd = "SELECT * FROM ExternalScenario WHERE ExternalScenario_Id = " + externalScenarioId.ToString();
            return CommandDataTable(cmd);
        }

        /// <summary>
        /// Returns all ExternalScenario rows of one flow controller, possibly more than one.
        /// </summary>
        public DataTable GetExternalScenarioByFlowControllerId(int flowControllerId)
        {
            var cmd = "SELECT * FROM ExternalScenario WHERE FlowController_Id = " + flowControllerId.ToString();
            return CommandDataTable(cmd);
        }

        /// <summary>
        /// Overwrites the fourteen data columns of one ExternalScenario row, with the values passed
        /// as separate arguments. FlowController_Id is not updated, so the row stays with its
        /// controller.
        /// </summary>
        public void UpdateExternalScenario(int externalScenario_Id, bool isActive, string scenarioName1, string scenarioName2, string scenarioName3, string scenarioName4, string scenarioName5, string nameInstance, string numInstance, bool occupied, bool occupiedShort, bool occupiedLong, bool occupiedRelease, bool occupiedToggle1, bool occupiedToggle2)
        {
            List<SQLiteParameter> ParametersList = new List<SQLiteParameter>();

            var cmd = "UPDATE ExternalScenario SET " +
                "IsActive=@IsActive, ScenarioName1=@ScenarioName1, ScenarioName2=@ScenarioName2, ScenarioName3=@ScenarioName3, ScenarioName4=@ScenarioName4, " +
                "ScenarioName5=@ScenarioName5, NameInstance=@NameInstance, NumInstance=@NumInstance, IsOccupied=@IsOccupied, IsOccupiedShort=@IsOccupiedShort, " +
                "IsOccupiedLong=@IsOccupiedLong, IsOccupiedRelease=@IsOccupiedRelease, IsToggle1=@IsToggle1, IsToggle2=@IsToggle2 " +
                "WHERE ExternalScenario_Id=@ExternalScenario_Id";
            // x1 fills the WHERE key; there is no FlowController_Id parameter because that column
            // is not in the SET list.
            SQLiteParameter x1 = new SQLiteParameter("@ExternalScenario_Id")
            {
                Value = externalScenario_Id
            };

            SQLiteParameter isActiveParam = new SQLiteParameter("@IsActive")
            {
                Value = isActive
            };

            SQLiteParameter scenarioName1Param = new SQLiteParameter("@ScenarioName1")
            {
                Value = scenarioName1
            };

            SQLiteParameter scenarioName2Param = new SQLiteParameter("@ScenarioName2")
            {
                Value = scenarioName2
            };

            SQLiteParameter scenarioName3Param = new SQLiteParameter("@ScenarioName3")
            {
                Value = scenarioName3
            };

            SQLiteParameter scenarioName4Param = new SQLiteParameter("@ScenarioName4")
            {
                Value = scenarioName4
            };

            SQLiteParameter scenarioName5Param = new SQLiteParameter("@ScenarioName5")
            {
                Value = scenarioName5
            };

            SQLiteParameter name = new SQLiteParameter("@NameInstance")
            {
                Value = nameInstance
            };

            SQLiteParameter numInstanceParam = new SQLiteParameter("@NumInstance")
            {
                Value = numInstance
            };

            SQLiteParameter occupiedParam = new SQLiteParameter("@IsOccupied")
            {
                Value = occupied
            };

            SQLiteParameter occupiedShortParam = new SQLiteParameter("@IsOccupiedShort")
            {
                Value = occupiedShort
            };

            SQLiteParameter occupiedLongParam = new SQLiteParameter("@IsOccupiedLong")
            {
                Value = occupiedLong
            };

            SQLiteParameter occupiedReleaseParam = new SQLiteParameter("@IsOccupiedRelease")
            {
                Value = occupiedRelease
            };

            SQLiteParameter toggle1 = new SQLiteParameter("@IsToggle1")
            {
                Value = occupiedToggle1
            };

            SQLiteParameter toggle2 = new SQLiteParameter("@IsToggle2")
            {
                Value = occupiedToggle2
            };


            ParametersList.Add(x1);
            ParametersList.Add(isActiveParam);
            ParametersList.Add(scenarioName1Param);
            ParametersList.Add(scenarioName2Param);
            ParametersList.Add(scenarioName3Param);
            ParametersList.Add(scenarioName4Param);
            ParametersList.Add(scenarioName5Param);
            ParametersList.Add(name);
            ParametersList.Add(numInstanceParam);
            ParametersList.Add(occupiedParam);
            ParametersList.Add(occupiedShortParam);
            ParametersList.Add(occupiedLongParam);
            ParametersList.Add(occupiedReleaseParam);
            ParametersList.Add(toggle1);
            ParametersList.Add(toggle2);

            CommandParametrized(cmd, ParametersList);
        }

        /// <summary>
        /// Deletes every ExternalScenario row of one flow controller; DeleteExternalScenario below
        /// removes only the row with a given id.
        /// </summary>
        public void DeleteExternalScenarioByflowControllerId(int flowControllerId)
        {
            List<SQLiteParameter> ParametersList = new List<SQLiteParameter>();

            var cmd = "DELETE FROM ExternalScenario WHERE FlowController_Id=@FlowController_Id";
            SQLiteParameter x1 = new SQLiteParameter("@FlowController_Id")
            {
                Value = flowControllerId
            };

            ParametersList.Add(x1);

            CommandParametrized(cmd, ParametersList);
        }

        public void DeleteExternalScenario(int externalScenarioId)
        {
            List<SQLiteParameter> ParametersList = new List<SQLiteParameter>();

            var cmd = "DELETE FROM ExternalScenario WHERE ExternalScenario_Id=@ExternalScenario_Id";
            SQLiteParameter x1 = new SQLiteParameter("@ExternalScenario_Id")
            {
                Value = externalScenarioId
            };

            ParametersList.Add(x1);

            CommandParametrized(cmd, ParametersList);
        }

        /// <summary>
        /// Searches sqlite_master, the SQLite catalog, for an index of this name and returns the
        /// matching rows; an empty table means no such index exists. A null name becomes empty, and
        /// each single quote is doubled so the name stays one SQL literal: ix'a becomes 'ix''a'.
        /// </summary>
        public DataTable GetIndexFromProjectBase(string Name) // check the name of the index
        {

            var cmd = "SELECT * FROM sqlite_master WHERE type = 'index' and name ='" + (Name ?? string.Empty).Replace("'", "''") + "'";

            return CommandDataTable(cmd);

        }

        /// <summary>
        /// Returns the thermo_id column of the ActuatorPumpSetting rows whose Actuator_ID equals
        /// actuatorId. String.Format places the integer into the text, so 12 gives "WHERE
        /// Actuator_ID = 12". More than one row may come back.
        /// </summary>
        public DataTable GetRelatedThermoIdForF430R3V10Actuator(int actuatorId)
        {

            var cmd = String.Format("SELECT thermo_id FROM ActuatorPumpSetting WHERE Actuator_ID = {0}", actuatorId);

            return CommandDataTable(cmd);

        }

        /// <summary>
        /// Reads the value column from ThermoSetting for one thermoId and IndexParam pair. For
        /// thermoId 3 and indexParam 5 the query ends "WHERE Thermo_Id = 3 and IndexParam = 5". The
        /// table is empty when no setting matches.
        /// </summary>
        public DataTable GetParameterForNumberOutputUsedOnF430R3V10(int thermoId, int indexParam)
        {

            var cmd = String.Format("SELECT value FROM ThermoSetting WHERE Thermo_Id = {0} and IndexParam = {1}", thermoId, indexParam);

            return CommandDataTable(cmd);

        }

    }

    /// <summary>
    /// Holds twelve string properties, from Index through Output_Priority, and has no behavior of
    /// its own here; each property is null until it is set.
    /// </summary>
    public class MoniteurDATA
    {
        #region Variable à sauvegarder
        public string Index { get; set; }
        public string Input_Object_Name { get; set; }
        public string Input_Instance { get; set; }
        public string Input_Property { get; set; }
        public string Output_Ext_Device { get; set; }
        public string Output_Ext_ID { get; set; }
        public string Output_Object_Name { get; set; }
        public string Output_Instance { get; set; }
        public string Output_Property { get; set; }
        public string Output_Troc { get; set; }
        public string Output_TrocValue { get; set; }
        public string Output_Priority { get; set; }
        #endregion
    }
}
