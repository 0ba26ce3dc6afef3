/*
 * Static data-access helpers that turn ProjectDatabase calls into model objects for scheduler
 * day/month entries, Pms and external scenario records, plus two F430R3V10 lookups. Each read asks
 * dbProject for a DataTable and copies its columns into a fresh object. Each create inserts
 * through dbProject and then re-reads the row by the returned id, so the caller gets the stored
 * values. Outside the F430R3V10 region, every method catches any exception and reports it to
 * App.managedError at low priority. Callers therefore receive an empty or partly filled object
 * rather than an exception. All methods share the single static dbProject instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.Database;
using Product_Configuration_Tool.Database.Class;
using Product_Configuration_Tool.UC.List;


namespace Product_Configuration_Tool.DataAccess
{
    public partial class DataAccessTool
    {
        /// <summary>
        /// Single ProjectDatabase shared by every static method of this class. It is created once,
        /// when the class is first used, and all reads and writes here go through it.
        /// </summary>
        public static ProjectDatabase dbProject = new ProjectDatabase();
        private static UC_ListProject ListProject = new UC_ListProject();
        /// <summary>
        /// Starts true, matching the OneTransactionForEachWrite starting value of the policy field
        /// below.
        /// </summary>
        public static bool _StartAndEndTransactionForEachWrite = true;
        private static DatabaseTransactionPolicy _TransactionPolicy = DatabaseTransactionPolicy.OneTransactionForEachWrite;

        /// <summary>
        /// Removes a flow controller's schedulers together with their day/month entries. The
        /// DaysMonths rows of each scheduler returned by GetSchedulers are deleted by schedulerId
        /// first. Then all schedulers of the controller are deleted in one call, so no day/month
        /// row is left referring to a removed scheduler. If a call fails partway, the error is
        /// logged and this method does not undo the deletions already made.
        /// </summary>
        public static void DeleteSchedulerByflowControllerId(int flowControllerId)
        {
            try
            {
                List<AProject.Scheduler> SchedulerList = GetSchedulers(flowControllerId);
                for (int i = 0; i < SchedulerList.Count; i++)
                {
                    dbProject.DeleteDaysMonths(SchedulerList[i].schedulerId);
                }
                dbProject.DeleteScheduler(flowControllerId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low
                    , ManagedError.Code_error.CodeErreurGenerale
                    , ex
                    , null);
            }
        }

        // gestion DaysMonths
        public static void CreateBulkDaysMonths(List<DayMonth> daysMonths)
        {
            try
            {
                // An empty list skips the database call. A null list throws on Count, and that
                // exception is only logged.
                if (daysMonths.Count > 0)
                {
                    dbProject.CreateBulkDaysMonths(daysMonths);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low
                    , ManagedError.Code_error.CodeErreurGenerale
                    , ex
                    , null);
            }
        }
        /// <summary>
        /// Loads either the day or the month entries of one scheduler, as chosen by isDay. Each row
        /// becomes a DayMonth whose schedulerId is taken from the argument rather than from the
        /// row. If conversion fails on some row, the error is logged and the list holds only the
        /// entries built before that row.
        /// </summary>
        public static List<DayMonth> GetDaysMonths(int schedulerId, bool isDay)
        {
            List<DayMonth> daysmonths = new List<DayMonth>();
            try
            {
                // The query takes the flag as an integer: isDay true is passed as 1, false as 0.
                int boolVal = 0;
                if (isDay)
                {
                    boolVal = 1;
                }
                DataTable dtDaysMonths = dbProject.GetDaysMonthsList(schedulerId, boolVal);

                foreach (DataRow row in dtDaysMonths.Rows)
                {
                    int dayMonthId = Convert.ToInt32(row["DayMonth_Id"]);
                    // Convert.ToBoolean on the text form accepts only True or False, ignoring case
                    // and surrounding spaces. A stored text of "1" would throw FormatException,
                    // which ends the loop.
                    bool TmpisDay = Convert.ToBoolean(row["IsDay"].ToString());
                    bool ischecked = Convert.ToBoolean(row["IsChecked"].ToString());
                    
                    DayMonth tmpdayMonth = new DayMonth
                    {
                        dayMonthId = dayMonthId,
                        schedulerId = schedulerId,
                        isChecked = ischecked,
                        IsDay = TmpisDay,
                    };
                    daysmonths.Add(tmpdayMonth);
                }


            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low
                    , ManagedError.Code_error.CodeErreurGenerale
                    , ex
                    , null);
            }
            return daysmonths;
        }

        public static void UpdateBulkDayMonth(List<DayMonth> dayMonth)
        {
            try
            {
                // An empty list skips the database call entirely.
                if (dayMonth.Count > 0)
                {
                    dbProject.UpdateBulkDayMonth(dayMonth);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low
                    , ManagedError.Code_error.CodeErreurGenerale
                    , ex
                    , null);
            }
        }

        // gestion Pms
        public static Pms GetPmsByflowControllerId(int flowControllerId)
        {
            // Returns the Pms attached to a flow controller, starting from a new empty Pms. If the
            // query returns no row, that empty object comes back unchanged. If it returns several
            // rows, each one overwrites the same object, so the last row wins.
            Pms pms = new Pms();
            try
            {
                DataTable dtPms = dbProject.GetPmsByFlowControllerId(flowControllerId);

                foreach (DataRow row in dtPms.Rows)
                {
                    int pmsId = Convert.ToInt32(row["Pms_Id"].ToString());
                    int dbFlowControllerId = Convert.ToInt32(row["FlowController_Id"].ToString());

                    pms.idPms = pmsId;
                    // Boolean columns are read through their text form, so each must read True or
                    // False, as in GetDaysMonths.
                    pms.isActive = Convert.ToBoolean(row["IsActive"].ToString());
                    // Instance is replaced for every row rather than merged, so no field from an
                    // earlier row survives into the result.
                    pms.instance = new Instance();
                    pms.instance.name = row["NameInstance"].ToString();
                    pms.instance.numInstance = row["NumInstance"].ToString();
                    pms.instance.isOccupied = Convert.ToBoolean(row["IsOccupied"].ToString());
                    pms.instance.isOccupiedLong = Convert.ToBoolean(row["IsOccupiedLong"].ToString());
                    pms.instance.isOccupiedRelease = Convert.ToBoolean(row["IsOccupiedRelease"].ToString());
                    pms.instance.isOccupiedShort = Convert.ToBoolean(row["IsOccupiedShort"].ToString());
                    pms.instance.isOccupiedToggle1 = Convert.ToBoolean(row["IsToggle1"].ToString());
                    pms.instance.isOccupiedToggle2 = Convert.ToBoolean(row["IsToggle2"].ToString());
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low
                    , ManagedError.Code_error.CodeErreurGenerale
                    , ex
                    , null);
            }
            return pms;
        }

        /// <summary>
        /// Same mapping as GetPmsByflowControllerId, but selected by the Pms primary key. CreatePms
        /// runs this same query to re-read a row it has just inserted.
        /// </summary>
        public static Pms GetPms(int pmsId)
        {
            Pms pms = new Pms();
            try
            {
                DataTable dtPms = dbProject.GetPms(pmsId);

                foreach (DataRow row in dtPms.Rows)
                {
                    int TmppmsId = Convert.ToInt32(row["Pms_Id"].ToString());
                    int dbFlowControllerId = Convert.ToInt32(row["FlowController_Id"].ToString());

                    pms.idPms = TmppmsId;
                    pms.isActive = Convert.ToBoolean(row["IsActive"].ToString());
                    pms.instance = new Instance();
                    pms.instance.name = row["NameInstance"].ToString();
                    pms.instance.numInstance = row["NumInstance"].ToString();
                    pms.instance.isOccupied = Convert.ToBoolean(row["IsOccupied"].ToString());
                    pms.instance.isOccupiedLong = Convert.ToBoolean(row["IsOccupiedLong"].ToString());
                    pms.instance.isOccupiedRelease = Convert.ToBoolean(row["IsOccupiedRelease"].ToString());
                    pms.instance.isOccupiedShort = Convert.ToBoolean(row["IsOccupiedShort"].ToString());
                    pms.instance.isOccupiedToggle1 = Convert.ToBoolean(row["IsToggle1"].ToString());
                    pms.instance.isOccupiedToggle2 = Convert.ToBoolean(row["IsToggle2"].ToString());
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low
                    , ManagedError.Code_error.CodeErreurGenerale
                    , ex
                    , null);
            }
            return pms;
        }

        /// <summary>
        /// Writes every field of pms back under idPms. The arguments are positional, and
        /// isOccupiedShort comes before isOccupiedLong, which differs from the order the readers
        /// assign them. Any change here must follow the parameter order of
        /// ProjectDatabase.UpdatePms. A null pms or instance raises NullReferenceException before
        /// the call, which is logged, and nothing is written.
        /// </summary>
        public static void UpdatePms(Pms pms)
        {
            try
            {
                dbProject.UpdatePms(pms.idPms, pms.isActive, pms.instance.name, pms.instance.numInstance, pms.instance.isOccupied, pms.instance.isOccupiedShort, pms.instance.isOccupiedLong, pms.instance.isOccupiedRelease, pms.instance.isOccupiedToggle1, pms.instance.isOccupiedToggle2);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low
                    , ManagedError.Code_error.CodeErreurGenerale
                    , ex
                    , null);
            }
        }

        /// <summary>
        /// Inserts pms for the given flow controller, then reads the new row back by the id that
        /// dbProject.CreatePms returns. The result therefore carries the stored id and values, not
        /// the caller's object, and the pms passed in is left as it was. If the insert or the read
        /// fails, the error is logged and an empty Pms is returned.
        /// </summary>
        public static Pms CreatePms(int flowControllerId, Pms pms)
        {
            Pms tempPms = new Pms();

            try
            {
                // The returned id is the only link to the new row. A failure between this insert
                // and the re-read leaves the row stored, while the caller still gets an empty Pms.
                int pmsId = dbProject.CreatePms(pms, flowControllerId);

                DataTable dtPms = dbProject.GetPms(pmsId);

                foreach (DataRow row in dtPms.Rows)
                {
                    pmsId = Convert.ToInt32(row["Pms_Id"].ToString());
                    int dbFlowControllerId = Convert.ToInt32(row["FlowController_Id"].ToString());

                    tempPms.idPms = pmsId;
                    tempPms.isActive = Convert.ToBoolean(row["IsActive"].ToString());
                    tempPms.instance = new Instance();
                    tempPms.instance.name = row["NameInstance"].ToString();
                    tempPms.instance.numInstance = row["NumInstance"].ToString();
                    tempPms.instance.isOccupied = Convert.ToBoolean(row["IsOccupied"].ToString());
                    tempPms.instance.isOccupiedLong = Convert.ToBoolean(row["IsOccupiedLong"].ToString());
                    tempPms.instance.isOccupiedRelease = Convert.ToBoolean(row["IsOccupiedRelease"].ToString());
                    tempPms.instance.isOccupiedShort = Convert.ToBoolean(row["IsOccupiedShort"].ToString());
                    tempPms.instance.isOccupiedToggle1 = Convert.ToBoolean(row["IsToggle1"].ToString());
                    tempPms.instance.isOccupiedToggle2 = Convert.ToBoolean(row["IsToggle2"].ToString());
                }

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low
                    , ManagedError.Code_error.CodeErreurGenerale
                    , ex
                    , null);
            }
            return tempPms;
        }

        public static void DeletePms(int pmsId)
        {
            try
            {
                dbProject.DeletePms(pmsId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low
                    , ManagedError.Code_error.CodeErreurGenerale
                    , ex
                    , null);
            }
        }

        /// <summary>
        /// Deletes the Pms rows of a flow controller in a single dbProject call, selected by
        /// controller id rather than by Pms id.
        /// </summary>
        public static void DeletePmsByflowControllerId(int flowControllerId)
        {
            try
            {
                dbProject.DeletePmsByflowControllerId(flowControllerId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low
                    , ManagedError.Code_error.CodeErreurGenerale
                    , ex
                    , null);
            }
        }

        /// <summary>
        /// Copies pmsToDuplicate onto the given flow controller by inserting it as a new row
        /// through CreatePms. The object read back is discarded. CreatePms already logs its own
        /// failures, so this catch sees only exceptions raised outside it.
        /// </summary>
        public static void DuplicatePms(Pms pmsToDuplicate, int flowControllerId)
        {
            try
            {
                CreatePms(flowControllerId, pmsToDuplicate);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low
                    , ManagedError.Code_error.CodeErreurGenerale
                    , ex
                    , null);
            }
        }

        // gestion External Scenario
        public static ExternalScenario GetExternalScenarioByflowControllerId(int flowControllerId)
        {
            // Same pattern as the Pms reader, with the five scenario name columns added. With no
            // row, the empty ExternalScenario is returned; with several rows, the last one wins.
            ExternalScenario externalScenario = new ExternalScenario();
            try
            {
                DataTable dtExternalScenario = dbProject.GetExternalScenarioByFlowControllerId(flowControllerId);

                foreach (DataRow row in dtExternalScenario.Rows)
                {
                    int externalScenarioId = Convert.ToInt32(row["ExternalScenario_Id"].ToString());
                    int dbFlowControllerId = Convert.ToInt32(row["FlowController_Id"].ToString());

                    externalScenario.idExternalScenario = externalScenarioId;
                    externalScenario.isActive = Convert.ToBoolean(row["IsActive"].ToString());
                    // The name columns use plain ToString, so a NULL column becomes an empty
                    // string rather than null.
                    externalScenario.scenarioName1 = row["ScenarioName1"].ToString();
                    externalScenario.scenarioName2 = row["ScenarioName2"].ToString();
                    externalScenario.scenarioName3 = row["ScenarioName3"].ToString();
                    externalScenario.scenarioName4 = row["ScenarioName4"].ToString();
                    externalScenario.scenarioName5 = row["ScenarioName5"].ToString();
                    externalScenario.instance = new Instance();
                    externalScenario.instance.name = row["NameInstance"].ToString();
                    externalScenario.instance.numInstance = row["NumInstance"].ToString();
                    externalScenario.instance.isOccupied = Convert.ToBoolean(row["IsOccupied"].ToString());
                    externalScenario.instance.isOccupiedLong = Convert.ToBoolean(row["IsOccupiedLong"].ToString());
                    externalScenario.instance.isOccupiedRelease = Convert.ToBoolean(row["IsOccupiedRelease"].ToString());
                    externalScenario.instance.isOccupiedShort = Convert.ToBoolean(row["IsOccupiedShort"].ToString());
                    externalScenario.instance.isOccupiedToggle1 = Convert.ToBoolean(row["IsToggle1"].ToString());
                    externalScenario.instance.isOccupiedToggle2 = Convert.ToBoolean(row["IsToggle2"].ToString());

                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low
                    , ManagedError.Code_error.CodeErreurGenerale
                    , ex
                    , null);
            }
            return externalScenario;
        }

        /// <summary>
        /// Reads by ExternalScenario_Id. CreateExternalScenario runs the same query to re-read a
        /// fresh insert.
        /// </summary>
        public static ExternalScenario GetExternalScenario(int externalScenarioId)
        {
            ExternalScenario externalScenario = new ExternalScenario();
            try
            {
                DataTable dtExternalScenario = dbProject.GetExternalScenario(externalScenarioId);

                foreach (DataRow row in dtExternalScenario.Rows)
                {
                    int TmpexternalScenarioId = Convert.ToInt32(row["ExternalScenario_Id"].ToString());
                    int dbFlowControllerId = Convert.ToInt32(row["FlowController_Id"].ToString());

                    externalScenario.idExternalScenario = TmpexternalScenarioId;
                    externalScenario.isActive = Convert.ToBoolean(row["IsActive"].ToString());
                    externalScenario.scenarioName1 = row["ScenarioName1"].ToString();
                    externalScenario.scenarioName2 = row["ScenarioName2"].ToString();
                    externalScenario.scenarioName3 = row["ScenarioName3"].ToString();
                    externalScenario.scenarioName4 = row["ScenarioName4"].ToString();
                    externalScenario.scenarioName5 = row["ScenarioName5"].ToString();
                    externalScenario.instance = new Instance();
                    externalScenario.instance.name = row["NameInstance"].ToString();
                    externalScenario.instance.numInstance = row["NumInstance"].ToString();
                    externalScenario.instance.isOccupied = Convert.ToBoolean(row["IsOccupied"].ToString());
                    externalScenario.instance.isOccupiedLong = Convert.ToBoolean(row["IsOccupiedLong"].ToString());
                    externalScenario.instance.isOccupiedRelease = Convert.ToBoolean(row["IsOccupiedRelease"].ToString());
                    externalScenario.instance.isOccupiedShort = Convert.ToBoolean(row["IsOccupiedShort"].ToString());
                    externalScenario.instance.isOccupiedToggle1 = Convert.ToBoolean(row["IsToggle1"].ToString());
                    externalScenario.instance.isOccupiedToggle2 = Convert.ToBoolean(row["IsToggle2"].ToString());

                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low
                    , ManagedError.Code_error.CodeErreurGenerale
                    , ex
                    , null);
            }
            return externalScenario;
        }

        /// <summary>
        /// Positional call, as in UpdatePms: the five names follow isActive, and isOccupiedShort
        /// again comes before isOccupiedLong. Keep this order in step with
        /// ProjectDatabase.UpdateExternalScenario. A null instance throws before anything is
        /// written, and the exception is logged.
        /// </summary>
        public static void UpdateExternalScenario(ExternalScenario externalScenario)
        {
            try
            {
                dbProject.UpdateExternalScenario(externalScenario.idExternalScenario, externalScenario.isActive, externalScenario.scenarioName1, externalScenario.scenarioName2, externalScenario.scenarioName3, externalScenario.scenarioName4, externalScenario.scenarioName5, externalScenario.instance.name, externalScenario.instance.numInstance, externalScenario.instance.isOccupied, externalScenario.instance.isOccupiedShort, externalScenario.instance.isOccupiedLong, externalScenario.instance.isOccupiedRelease, externalScenario.instance.isOccupiedToggle1, externalScenario.instance.isOccupiedToggle2);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low
                    , ManagedError.Code_error.CodeErreurGenerale
                    , ex
                    , null);
            }
        }

        /// <summary>
        /// Insert, then re-read by the returned id, as in CreatePms. If either step fails, the
        /// caller gets an empty ExternalScenario, and the object passed in is not modified.
        /// </summary>
        public static ExternalScenario CreateExternalScenario(int flowControllerId, ExternalScenario externalScenario)
        {
            ExternalScenario tempExternalScenario = new ExternalScenario();

            try
            {
                int externalScenarioId = dbProject.CreateExternalScenario(externalScenario, flowControllerId);

                DataTable dtExternalScenario = dbProject.GetExternalScenario(externalScenarioId);

                foreach (DataRow row in dtExternalScenario.Rows)
                {
                    externalScenarioId = Convert.ToInt32(row["ExternalScenario_Id"].ToString());
                    int dbFlowControllerId = Convert.ToInt32(row["FlowController_Id"].ToString());

                    tempExternalScenario.idExternalScenario = externalScenarioId;
                    tempExternalScenario.isActive = Convert.ToBoolean(row["IsActive"].ToString());
                    tempExternalScenario.scenarioName1 = row["ScenarioName1"].ToString();
                    tempExternalScenario.scenarioName2 = row["ScenarioName2"].ToString();
                    tempExternalScenario.scenarioName3 = row["ScenarioName3"].ToString();
                    tempExternalScenario.scenarioName4 = row["ScenarioName4"].ToString();
                    tempExternalScenario.scenarioName5 = row["ScenarioName5"].ToString();
                    tempExternalScenario.instance = new Instance();
                    tempExternalScenario.instance.name = row["NameInstance"].ToString();
                    tempExternalScenario.instance.numInstance = row["NumInstance"].ToString();
                    tempExternalScenario.instance.isOccupied = Convert.ToBoolean(row["IsOccupied"].ToString());
                    tempExternalScenario.instance.isOccupiedLong = Convert.ToBoolean(row["IsOccupiedLong"].ToString());
                    tempExternalScenario.instance.isOccupiedRelease = Convert.ToBoolean(row["IsOccupiedRelease"].ToString());
                    tempExternalScenario.instance.isOccupiedShort = Convert.ToBoolean(row["IsOccupiedShort"].ToString());
                    tempExternalScenario.instance.isOccupiedToggle1 = Convert.ToBoolean(row["IsToggle1"].ToString());
                    tempExternalScenario.instance.isOccupiedToggle2 = Convert.ToBoolean(row["IsToggle2"].ToString());

                }

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low
                    , ManagedError.Code_error.CodeErreurGenerale
                    , ex
                    , null);
            }
            return tempExternalScenario;
        }

        public static void DeleteExternalScenario(int externalScenarioId)
        {
            try
            {
                dbProject.DeleteExternalScenario(externalScenarioId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low
                    , ManagedError.Code_error.CodeErreurGenerale
                    , ex
                    , null);
            }
        }

        /// <summary>
        /// Removes scenarios selected by flow controller id rather than by scenario id.
        /// </summary>
        public static void DeleteExternalScenarioByflowControllerId(int flowControllerId)
        {
            try
            {
                dbProject.DeleteExternalScenarioByflowControllerId(flowControllerId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low
                    , ManagedError.Code_error.CodeErreurGenerale
                    , ex
                    , null);
            }
        }

        /// <summary>
        /// Inserts a copy under flowControllerId through CreateExternalScenario and ignores the
        /// object it returns.
        /// </summary>
        public static void DuplicateExternalScenario(ExternalScenario externalScenarioToDuplicate, int flowControllerId)
        {
            try
            {
                CreateExternalScenario(flowControllerId, externalScenarioToDuplicate);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low
                    , ManagedError.Code_error.CodeErreurGenerale
                    , ex
                    , null);
            }
        }

        #region F430R3V10 

        /// <summary>
        /// Finds the thermo linked to an F430R3V10 actuator. It returns Thermo_Id from the first
        /// row, or -1 when the query returns no row. Unlike the methods above, there is no
        /// try/catch here, so database and conversion errors reach the caller.
        /// </summary>
        public static int GetRelatedThermoIdForActuatorF430R3V10(int actuatorId)
        {
            DataTable result = dbProject.GetRelatedThermoIdForF430R3V10Actuator(actuatorId);
            if (result.Rows.Count > 0)
            {
                // A NULL Thermo_Id in the first row makes Convert.ToInt32 throw
                // InvalidCastException rather than return -1.
                return System.Convert.ToInt32(result.Rows[0]["Thermo_Id"]);
            }
            return -1;
        }


        /// <summary>
        /// Reads the Value of parameter indexParam for thermoId, taken from the first row only. It
        /// returns -1 when no row matches and, like the method above, lets exceptions propagate.
        /// </summary>
        public static int GetValueForNumberOutputUsedForActuatorF430R3V10(int thermoId, int indexParam)
        {
            DataTable result = dbProject.GetParameterForNumberOutputUsedOnF430R3V10(thermoId, indexParam);
            if (result.Rows.Count > 0)
            {
                return System.Convert.ToInt32(result.Rows[0]["Value"]);
            }
            return -1;
        }

        #endregion

    }
}
