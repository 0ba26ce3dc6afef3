/*
 * Data-access methods on the partial ProjectDatabase class that read, insert, update and delete
 * rows of the InputInstance, OutputInstance and ObjectObi tables, each row tied to a parent
 * element through its Element_Id column. Single-row methods build a list of named SQLiteParameter
 * objects and pass it, with the SQL text, to the inherited helpers CommandParametrized or
 * CommandInsert; the two list readers pass a finished SQL string to CommandDataTable. Bulk methods
 * follow a fixed call order: get one command from
 * SetupConnectionAndGetCommandBasedOnTransactionPolicy, execute it once per list item, then call
 * CloseTransactionAndConnectionAccordingToPolicy on success, or
 * ReleaseFailedWriteAccordingToPolicy and rethrow on any exception. The flow-controller deletes
 * reach their rows through a join on the Element table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;

namespace Product_Configuration_Tool
{
   public partial class ProjectDatabase : GenericDatabase
   {
      /// <summary>
      /// Overwrites every editable column of one InputInstance row, chosen by inputInstanceId, with
      /// the given values. If no row has that id, the UPDATE matches nothing and no row changes.
      /// Note that numInstance is passed as a string here and written as given.
      /// </summary>
      public void UpdateInputInstance(int inputInstanceId, string name, int peripheralId, bool isOccupied, string numInstance,
                                          Boolean isOccupiedShort, Boolean isOccupiedLong, Boolean isOccupiedRelease,
                                          Boolean isToggle1, Boolean isToggle2, bool IsInScenario)
       {
           List<SQLiteParameter> parameters = new List<SQLiteParameter>();
           // The WHERE clause on the primary key limits the update to at most one row, and every
           // column listed in SET is replaced, so a caller must pass current values for fields it
           // does not mean to change.
           string commandString = "UPDATE InputInstance " +
                                  "SET Name=@Name, " +
                                  "Element_Id=@Element_Id, " +
                                  "IsOccupied=@IsOccupied, " +
                                  "NumInstance=@NumInstance, " +
                                   "IsOccupiedShort=@IsOccupiedShort, " +
                                   "IsOccupiedLong=@IsOccupiedLong, " +
                                   "IsOccupiedRelease=@IsOccupiedRelease, " +
                                   "IsToggle1=@IsToggle1, " +
                                   "IsToggle2=@IsToggle2, " +
                                   "IsInScenario=@IsInScenario " +
                                   "WHERE InputInstance_Id=@InputInstance_Id";

           // The variable named paramName binds the row id, and paramNumDonnee2 below binds the
           // name. Parameters are matched to the SQL placeholders by their names, so the variable
           // names and the order of the list do not matter.
           SQLiteParameter paramName = new SQLiteParameter("@InputInstance_Id");
           paramName.Value = inputInstanceId;

           SQLiteParameter paramNumDonnee2 = new SQLiteParameter("@Name");
           paramNumDonnee2.Value = name;

           SQLiteParameter paramPeripheral = new SQLiteParameter("@Element_Id");
           paramPeripheral.Value = peripheralId;

           SQLiteParameter paramOccupied = new SQLiteParameter("@IsOccupied");
           paramOccupied.Value = isOccupied;

           SQLiteParameter paramNumInstance = new SQLiteParameter("@NumInstance");
           paramNumInstance.Value = numInstance;

           SQLiteParameter paramOccupiedShort = new SQLiteParameter("@IsOccupiedShort");
           paramOccupiedShort.Value = isOccupiedShort;

           SQLiteParameter paramOccupiedLong = new SQLiteParameter("@IsOccupiedLong");
           paramOccupiedLong.Value = isOccupiedLong;

           SQLiteParameter paramOccupiedRelease = new SQLiteParameter("@IsOccupiedRelease");
           paramOccupiedRelease.Value = isOccupiedRelease;

           SQLiteParameter paramIsToggle1 = new SQLiteParameter("@IsToggle1");
           paramIsToggle1.Value = isToggle1;

           SQLiteParameter paramIsToggle2 = new SQLiteParameter("@IsToggle2");
           paramIsToggle2.Value = isToggle2;

           SQLiteParameter paramIsInScenario = new SQLiteParameter("@IsInScenario");
           paramIsInScenario.Value = IsInScenario;

           parameters.Add(paramName);
           parameters.Add(paramNumDonnee2);
           parameters.Add(paramPeripheral);
           parameters.Add(paramOccupied);
           parameters.Add(paramNumInstance);
           parameters.Add(paramOccupiedShort);
           parameters.Add(paramOccupiedLong);
           parameters.Add(paramOccupiedRelease);
           parameters.Add(paramIsToggle1);
           parameters.Add(paramIsToggle2);
           parameters.Add(paramIsInScenario);

           // CommandParametrized runs the statement with the collected parameters; the connection
           // and any transaction handling are left to that inherited helper.
           CommandParametrized(commandString, parameters);
       }

       /// <summary>
       /// Applies the same full-row UPDATE as UpdateInputInstance to each Instance in the list,
       /// reusing one command so that the statement text is built only once. Connection and
       /// transaction setup and teardown follow the current TransactionPolicy through the inherited
       /// helpers. An empty list runs no statement but still passes through setup and close.
       /// </summary>
       public void UpdateBulkInputInstance(List<AProject.Instance> inputInstances)
       {
           // Writes the active transaction policy to the console so that a trace shows which mode
           // each bulk update ran under.
           Console.WriteLine("UpdateBulkInputInstance, policy = {0}", TransactionPolicy.ToString());
           string commandString = "UPDATE InputInstance " +
                                   "SET Name=@Name, " +
                                   "Element_Id=@Element_Id, " +
                                   "IsOccupied=@IsOccupied, " +
                                   "NumInstance=@NumInstance, " +
                                    "IsOccupiedShort=@IsOccupiedShort, " +
                                    "IsOccupiedLong=@IsOccupiedLong, " +
                                    "IsOccupiedRelease=@IsOccupiedRelease, " +
                                    "IsToggle1=@IsToggle1, " +
                                    "IsToggle2=@IsToggle2, " +
                                    "IsInScenario=@IsInScenario WHERE InputInstance_Id=@InputInstance_Id";

           // The command returned here already carries the SQL text and whatever connection and
           // transaction the current policy asks for; the catch and the final close below both
           // receive this same command and must be given it.
           SQLiteCommand command = SetupConnectionAndGetCommandBasedOnTransactionPolicy(commandString);

           try
           {
           // Each pass binds the current item's values and executes once, so rows are written in
           // list order; if item 3 of 5 throws, items 0 to 2 have already been executed on the
           // command before the catch runs.
           for (int i = 0; i < inputInstances.Count(); i++)
           {
               // AddWithValue is called with the same placeholder names on every pass, against the
               // one shared command created above.
               command.Parameters.AddWithValue("@InputInstance_Id", inputInstances[i].instanceId);
               command.Parameters.AddWithValue("@Name", inputInstances[i].name);
               command.Parameters.AddWithValue("@Element_Id", inputInstances[i].peripheralId);
               command.Parameters.AddWithValue("@IsOccupied", inputInstances[i].isOccupied);
               command.Parameters.AddWithValue("@NumInstance", inputInstances[i].numInstance);
               command.Parameters.AddWithValue("@IsOccupiedShort", inputInstances[i].isOccupiedShort);
               command.Parameters.AddWithValue("@IsOccupiedLong", inputInstances[i].isOccupiedLong);
               command.Parameters.AddWithValue("@IsOccupiedRelease", inputInstances[i].isOccupiedRelease);
               // The Instance fields isOccupiedToggle1 and isOccupiedToggle2 are written into the
               // IsToggle1 and IsToggle2 columns.
               command.Parameters.AddWithValue("@IsToggle1", inputInstances[i].isOccupiedToggle1);
               command.Parameters.AddWithValue("@IsToggle2", inputInstances[i].isOccupiedToggle2);
               command.Parameters.AddWithValue("@IsInScenario", inputInstances[i].IsInScenario);
               // ExecuteNonQuery runs the UPDATE for this single item; an item whose instanceId
               // matches no row changes nothing and raises no error.
               command.ExecuteNonQuery();
           }
           }
           catch
           {
               // On any failure the policy-specific release runs first, so whatever connection or
               // transaction the setup opened is handed back before the exception leaves this
               // method.
               ReleaseFailedWriteAccordingToPolicy(command);
               // A bare throw rethrows the original exception with its stack trace kept, so
               // callers see the real cause and not a wrapper.
               throw;
           }
           // Only reached when every item executed without an exception; the failure path never
           // gets here, because the catch always rethrows.
           CloseTransactionAndConnectionAccordingToPolicy(command);
       }

       /// <summary>
       /// Removes every InputInstance row whose Element_Id equals the given id, whether that is
       /// zero, one or many rows.
       /// </summary>
       public void DeleteInputInstances(int peripheralId)
       {
           List<SQLiteParameter> parameters = new List<SQLiteParameter>();
           // The placeholder is named @Peripheral_Id but compares against the Element_Id column;
           // the parameter below must use this same name to bind.
           string commandString = "DELETE FROM InputInstance WHERE Element_Id=@Peripheral_Id";

           SQLiteParameter param = new SQLiteParameter("@Peripheral_Id");
           param.Value = peripheralId;
           parameters.Add(param);

           CommandParametrized(commandString, parameters);
       }

       /// <summary>
       /// Removes at most one InputInstance row, the one whose primary key equals the given value.
       /// </summary>
       public void DeleteInputInstance(int instance)
       {
           List<SQLiteParameter> parameters = new List<SQLiteParameter>();
           string commandString = "DELETE FROM InputInstance WHERE InputInstance_Id=@InputInstance_Id";

           SQLiteParameter param = new SQLiteParameter("@InputInstance_Id");
           param.Value = instance;
           parameters.Add(param);

           CommandParametrized(commandString, parameters);
       }

       /// <summary>
       /// Removes every InputInstance row whose parent element belongs to the given flow
       /// controller, leaving the Element rows themselves untouched.
       /// </summary>
       public void DeleteInputInstancesFromFlowController(int flowControllerId)
       {
           List<SQLiteParameter> parameters = new List<SQLiteParameter>();
           // The subquery joins InputInstance to Element on Element_Id and collects the instance
           // ids of elements with a matching FlowController_Id; the outer DELETE then removes
           // exactly those ids. An input row whose Element_Id has no match in Element is never
           // selected by the join.
           string commandString = "DELETE FROM InputInstance WHERE InputInstance_Id  IN (SELECT ins.InputInstance_Id FROM InputInstance AS ins INNER JOIN Element AS elt ON ins.Element_Id = elt.Element_Id WHERE elt.FlowController_Id=@FlowController_Id)";

           SQLiteParameter paramId = new SQLiteParameter("@FlowController_Id");
           paramId.Value = flowControllerId;
           parameters.Add(paramId);

           CommandParametrized(commandString, parameters);
       }

       /// <summary>
       /// Sets only the IsOccupied flag, on InputInstance rows chosen by the element id together
       /// with the instance name; other columns stay as they are.
       /// </summary>
       public void UpdateInputInstanceInRoomController(int roomControllerId, string name, bool isOccupied)
       {
           List<SQLiteParameter> parameters = new List<SQLiteParameter>();
           // Both conditions must hold, so with element 7 and name "B1" only rows of element 7
           // named "B1" change; several rows sharing that pair all change, and no match changes
           // nothing.
           string commandString = "UPDATE InputInstance " +
                                  "SET IsOccupied=@IsOccupied WHERE Element_Id=@Element_Id AND Name=@Name";

           SQLiteParameter paramName = new SQLiteParameter("@Name");
           paramName.Value = name;

           SQLiteParameter paramPeripheral = new SQLiteParameter("@Element_Id");
           paramPeripheral.Value = roomControllerId;

           SQLiteParameter paramOccupied = new SQLiteParameter("@IsOccupied");
           paramOccupied.Value = isOccupied;


           parameters.Add(paramName);
           parameters.Add(paramPeripheral);
           parameters.Add(paramOccupied);

           CommandParametrized(commandString, parameters);
       }

       /// <summary>
       /// Sets only IsInScenario on the InputInstance rows of one element that carry the given
       /// instance number; here the number is bound as an int, while UpdateInputInstance binds it
       /// as a string.
       /// </summary>
       public void UpdateInputInstanceSCS(int element_id,  int numInstance, bool isInScenario)
       {
           List<SQLiteParameter> parameters = new List<SQLiteParameter>();
           // As in the room-controller update, every row matching both the element and the
           // instance number is changed, not just the first.
           string commandString = "UPDATE InputInstance " +
                                  "SET IsInScenario=@IsInScenario WHERE Element_Id=@Element_Id AND NumInstance=@NumInstance";

           SQLiteParameter paramNumInstance = new SQLiteParameter("@NumInstance");
           paramNumInstance.Value = numInstance;

           SQLiteParameter paramPeripheral = new SQLiteParameter("@Element_Id");
           paramPeripheral.Value = element_id;

           SQLiteParameter paramIsInScenario = new SQLiteParameter("@IsInScenario");
           paramIsInScenario.Value = isInScenario;

           parameters.Add(paramNumInstance);
           parameters.Add(paramPeripheral);
           parameters.Add(paramIsInScenario);
           

           CommandParametrized(commandString, parameters);
       }

       /// <summary>
       /// Returns all columns of every OutputInstance row belonging to the given element as a
       /// DataTable; when there are none, the table has no rows.
       /// </summary>
       public DataTable GetOutputInstanceList(int peripheralId)
       {
           // The id is an int, so string concatenation puts only its decimal digits into the SQL
           // text, for example "WHERE Element_Id = 12"; no parameter is used for this query.
           string commandString = "SELECT * FROM OutputInstance " +
                                  "WHERE Element_Id = " + peripheralId;
           return (this.CommandDataTable(commandString));
       }

        /// <summary>
        /// Inserts one OutputInstance row from the given values and passes back the int that
        /// CommandInsert returns.
        /// </summary>
        public int CreateOutputInstance(string outputName, string outputNumber, string outputModeOfUse,
                                           int peripheralId, string name, bool isOccupied, string numInstance,
                                           bool isOccupiedShort, bool isOccupiedLong, bool isOccupiedRelease,
                                           bool isToggle1, bool isToggle2)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            // Twelve columns are listed and twelve placeholders follow in the same order; the
            // primary key OutputInstance_Id is not among them, so its value comes from the table
            // itself.
            string commandString = "INSERT INTO OutputInstance(OutputName, OutputNumber, OutputModeOfUse, Element_Id, Name, IsOccupied, NumInstance, IsOccupiedShort, IsOccupiedLong, IsOccupiedRelease, IsToggle1, IsToggle2) " +
                                   "                                VALUES(@OutputName, @OutputNumber, @OutputModeOfUse, @Element_Id, @Name, @IsOccupied, @NumInstance, @IsOccupiedShort, @IsOccupiedLong, @IsOccupiedRelease, @IsToggle1, @IsToggle2)";

            SQLiteParameter paramOutputName = new SQLiteParameter("@OutputName");
            paramOutputName.Value = outputName;

            SQLiteParameter paramOutputNumber = new SQLiteParameter("@OutputNumber");
            paramOutputNumber.Value = outputNumber;

            SQLiteParameter paramOutputModeOfUse = new SQLiteParameter("@OutputModeOfUse");
            // A null mode of use becomes an empty string, so this column is written as "" rather
            // than NULL. This replacement happens only in this single-row insert and in
            // UpdateOutputInstance.
            if (outputModeOfUse == null)
                outputModeOfUse = "";
            paramOutputModeOfUse.Value = outputModeOfUse;

            SQLiteParameter paramPeripheral = new SQLiteParameter("@Element_Id");
            paramPeripheral.Value = peripheralId;

            SQLiteParameter paramName = new SQLiteParameter("@Name");
            paramName.Value = name;

            SQLiteParameter paramOccupied = new SQLiteParameter("@IsOccupied");
            paramOccupied.Value = isOccupied;

            SQLiteParameter paramNumInstance = new SQLiteParameter("@NumInstance");
            paramNumInstance.Value = numInstance;

            SQLiteParameter paramOccupiedShort = new SQLiteParameter("@IsOccupiedShort");
            paramOccupiedShort.Value = isOccupiedShort;

            SQLiteParameter paramOccupiedLong = new SQLiteParameter("@IsOccupiedLong");
            paramOccupiedLong.Value = isOccupiedLong;

            SQLiteParameter paramOccupiedRelease = new SQLiteParameter("@IsOccupiedRelease");
            paramOccupiedRelease.Value = isOccupiedRelease;

            SQLiteParameter paramIsToggle1 = new SQLiteParameter("@IsToggle1");
            paramIsToggle1.Value = isToggle1;

            SQLiteParameter paramIsToggle2 = new SQLiteParameter("@IsToggle2");
            paramIsToggle2.Value = isToggle2;

            parameters.Add(paramOutputName);
            parameters.Add(paramOutputNumber);
            parameters.Add(paramOutputModeOfUse);
            parameters.Add(paramPeripheral);
            parameters.Add(paramName);
            parameters.Add(paramOccupied);
            parameters.Add(paramNumInstance);
            parameters.Add(paramOccupiedShort);
            parameters.Add(paramOccupiedLong);
            parameters.Add(paramOccupiedRelease);
            parameters.Add(paramIsToggle1);
            parameters.Add(paramIsToggle2);

            // The result of CommandInsert is returned unchanged, so callers get exactly what that
            // helper reports for this insert.
            return (CommandInsert(commandString, parameters));
        }

        /// <summary>
        /// Inserts one OutputInstance row for each Output in the list on a single shared command,
        /// following the same setup, failure and close order as the other bulk methods.
        /// </summary>
        public void CreateBulkOutputInstance(List<AProject.Output> outputInstances)
        {
            string commandString = "INSERT INTO OutputInstance(OutputName, OutputNumber, OutputModeOfUse, " +
                                    "Element_Id, Name, IsOccupied, NumInstance, IsOccupiedShort, IsOccupiedLong, IsOccupiedRelease, " +
                                    "IsToggle1, IsToggle2)" +
                                    " VALUES(@OutputName, @OutputNumber, @OutputModeOfUse, " +
                                    "@Element_Id, @Name, @IsOccupied, @NumInstance, @IsOccupiedShort, @IsOccupiedLong, @IsOccupiedRelease, @IsToggle1, @IsToggle2)";


            // All inserts in the loop run through this one command, so they share its connection
            // and whatever transaction the policy opened.
            SQLiteCommand command = SetupConnectionAndGetCommandBasedOnTransactionPolicy(commandString);

            try
            {
            for (int i = 0; i < outputInstances.Count(); i++)
            {
                command.Parameters.AddWithValue("@OutputName", outputInstances[i].name);
                command.Parameters.AddWithValue("@OutputNumber", outputInstances[i].number);
                // choiceOfModeOfUse is bound as it stands; unlike CreateOutputInstance, a null
                // value is not replaced with an empty string in this path.
                command.Parameters.AddWithValue("@OutputModeOfUse", outputInstances[i].choiceOfModeOfUse);
                // The parent element id comes from the Output's indexPeripheral field, while the
                // name, occupancy and toggle flags come from its nested instance object.
                command.Parameters.AddWithValue("@Element_Id", outputInstances[i].indexPeripheral);
                command.Parameters.AddWithValue("@Name", outputInstances[i].instance.name);
                command.Parameters.AddWithValue("@IsOccupied", outputInstances[i].instance.isOccupied);
                command.Parameters.AddWithValue("@NumInstance", outputInstances[i].instance.numInstance);

                command.Parameters.AddWithValue("@IsOccupiedShort", outputInstances[i].instance.isOccupiedShort);
                command.Parameters.AddWithValue("@IsOccupiedLong", outputInstances[i].instance.isOccupiedLong);
                command.Parameters.AddWithValue("@IsOccupiedRelease", outputInstances[i].instance.isOccupiedRelease);

                command.Parameters.AddWithValue("@IsToggle1", outputInstances[i].instance.isOccupiedToggle1);
                command.Parameters.AddWithValue("@IsToggle2", outputInstances[i].instance.isOccupiedToggle2);
                // Each call inserts one new row, so running this method twice with the same list
                // writes every output twice.
                command.ExecuteNonQuery();
            }
            }
            catch
            {
                // Rows inserted before a failing item are already executed, and what happens to
                // them is decided by the policy-based release, not by this method.
                ReleaseFailedWriteAccordingToPolicy(command);
                throw;
            }
            // Closing is skipped on failure, because the catch always rethrows before this line.
            CloseTransactionAndConnectionAccordingToPolicy(command);
        }

        /// <summary>
        /// Rewrites every listed OutputInstance row by its outputId on one shared command,
        /// including Element_Id, so an output can be moved to a different element with this method.
        /// </summary>
        public void UpdateBulkOutputInstance(List<AProject.Output> outputInstances)
        {
            Console.WriteLine("UpdateBulkOutputInstance, policy = {0}", TransactionPolicy.ToString());
            // Unlike UpdateOutputInstance, this statement also sets Element_Id; callers must
            // supply a correct indexPeripheral on each item or the row moves to another element.
            string commandString = "UPDATE OutputInstance " +
                                    "SET OutputName=@OutputName, OutputNumber=@OutputNumber, " +
                                    "OutputModeOfUse=@OutputModeOfUse, " +
                                    "Name=@Name, " +
                                    "Element_Id=@Element_Id, " +
                                    "IsOccupied=@IsOccupied, " +
                                    "NumInstance=@NumInstance, " +
                                    "IsOccupiedShort=@IsOccupiedShort, " +
                                    "IsOccupiedLong=@IsOccupiedLong, " +
                                    "IsOccupiedRelease=@IsOccupiedRelease, " +
                                    "IsToggle1=@IsToggle1, " +
                                    "IsToggle2=@IsToggle2 " +
                                   "WHERE OutputInstance_Id=@OutputInstance_Id";

            SQLiteCommand command = SetupConnectionAndGetCommandBasedOnTransactionPolicy(commandString);

            try
            {
            for (int i = 0; i < outputInstances.Count(); i++)
            {
                // The row is chosen by outputId; an Output whose outputId matches no row updates
                // nothing and raises no error.
                command.Parameters.AddWithValue("@OutputInstance_Id", outputInstances[i].outputId);
                command.Parameters.AddWithValue("@OutputName", outputInstances[i].name);
                command.Parameters.AddWithValue("@OutputNumber", outputInstances[i].number);
                command.Parameters.AddWithValue("@OutputModeOfUse", outputInstances[i].choiceOfModeOfUse);

                // indexPeripheral supplies the new Element_Id, and the remaining values come from
                // the nested instance object.
                command.Parameters.AddWithValue("@Element_Id", outputInstances[i].indexPeripheral);
                command.Parameters.AddWithValue("@Name", outputInstances[i].instance.name);
                command.Parameters.AddWithValue("@IsOccupied", outputInstances[i].instance.isOccupied);
                command.Parameters.AddWithValue("@NumInstance", outputInstances[i].instance.numInstance);

                command.Parameters.AddWithValue("@IsOccupiedShort", outputInstances[i].instance.isOccupiedShort);
                command.Parameters.AddWithValue("@IsOccupiedLong", outputInstances[i].instance.isOccupiedLong);
                command.Parameters.AddWithValue("@IsOccupiedRelease", outputInstances[i].instance.isOccupiedRelease);

                command.Parameters.AddWithValue("@IsToggle1", outputInstances[i].instance.isOccupiedToggle1);
                command.Parameters.AddWithValue("@IsToggle2", outputInstances[i].instance.isOccupiedToggle2);
                command.ExecuteNonQuery();
            }
            }
            catch
            {
                ReleaseFailedWriteAccordingToPolicy(command);
                throw;
            }
            CloseTransactionAndConnectionAccordingToPolicy(command);
        }

        /// <summary>
        /// Rewrites one OutputInstance row from an Output object, keyed by its outputId, but leaves
        /// the row's Element_Id as it is.
        /// </summary>
        public void UpdateOutputInstance(AProject.Output outputInstance)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            // Element_Id is absent from SET, so this method cannot move an output to another
            // element; the bulk update is the one that does.
            string commandString = "UPDATE OutputInstance " +
                                    "SET OutputName=@OutputName, OutputNumber=@OutputNumber, " +
                                    "OutputModeOfUse=@OutputModeOfUse, " +
                                    "Name=@Name, " +
                                    "IsOccupied=@IsOccupied, " +
                                    "NumInstance=@NumInstance, " +
                                    "IsOccupiedShort=@IsOccupiedShort, " +
                                    "IsOccupiedLong=@IsOccupiedLong, " +
                                    "IsOccupiedRelease=@IsOccupiedRelease, " +
                                    "IsToggle1=@IsToggle1, " +
                                    "IsToggle2=@IsToggle2 " +
                                   "WHERE OutputInstance_Id=@OutputInstance_Id";

            SQLiteParameter paramOutputId = new SQLiteParameter("@OutputInstance_Id");
            paramOutputId.Value = outputInstance.outputId;

            SQLiteParameter paramOutputName = new SQLiteParameter("@OutputName");
            paramOutputName.Value = outputInstance.name;

            SQLiteParameter paramOutputNumber = new SQLiteParameter("@OutputNumber");
            paramOutputNumber.Value = outputInstance.number;

            SQLiteParameter paramOutputModeOfUse = new SQLiteParameter("@OutputModeOfUse");
            // A null mode is written back into the caller's Output object as "" before binding, so
            // the caller sees the change after the call as well as in the stored row.
            if (outputInstance.choiceOfModeOfUse == null)
                outputInstance.choiceOfModeOfUse = "";
            paramOutputModeOfUse.Value = outputInstance.choiceOfModeOfUse;

            SQLiteParameter paramName = new SQLiteParameter("@Name");
            paramName.Value = outputInstance.instance.name;

            SQLiteParameter paramOccupied = new SQLiteParameter("@IsOccupied");
            paramOccupied.Value = outputInstance.instance.isOccupied;

            SQLiteParameter paramNumInstance = new SQLiteParameter("@NumInstance");
            paramNumInstance.Value = outputInstance.instance.numInstance;

            SQLiteParameter paramIsOccupiedShort = new SQLiteParameter("@IsOccupiedShort");
            paramIsOccupiedShort.Value = outputInstance.instance.isOccupiedShort;

            SQLiteParameter paramIsOccupiedLong = new SQLiteParameter("@IsOccupiedLong");
            paramIsOccupiedLong.Value = outputInstance.instance.isOccupiedLong;

            SQLiteParameter paramIsOccupiedRelease = new SQLiteParameter("@IsOccupiedRelease");
            paramIsOccupiedRelease.Value = outputInstance.instance.isOccupiedRelease;

            SQLiteParameter paramIsToggle1 = new SQLiteParameter("@IsToggle1");
            paramIsToggle1.Value = outputInstance.instance.isOccupiedToggle1;

            SQLiteParameter paramIsToggle2 = new SQLiteParameter("@IsToggle2");
            paramIsToggle2.Value = outputInstance.instance.isOccupiedToggle2;

            // The id parameter is added first only by habit; binding is by name, so this order
            // need not follow the SQL text.
            parameters.Add(paramOutputId);
            parameters.Add(paramOutputName);
            parameters.Add(paramOutputNumber);
            parameters.Add(paramOutputModeOfUse);
            parameters.Add(paramName);
            parameters.Add(paramOccupied);
            parameters.Add(paramNumInstance);
            parameters.Add(paramIsOccupiedShort);
            parameters.Add(paramIsOccupiedLong);
            parameters.Add(paramIsOccupiedRelease);
            parameters.Add(paramIsToggle1);
            parameters.Add(paramIsToggle2);

            CommandParametrized(commandString, parameters);
        }

        /// <summary>
        /// Removes every OutputInstance row of the given element, regardless of its mode of use.
        /// </summary>
        public void DeleteOutputInstances(int peripheralId)
       {
           List<SQLiteParameter> parameters = new List<SQLiteParameter>();
           string commandString = "DELETE FROM OutputInstance WHERE Element_Id=@Peripheral_Id";

           SQLiteParameter param = new SQLiteParameter("@Peripheral_Id");
           param.Value = peripheralId;
           parameters.Add(param);

           CommandParametrized(commandString, parameters);
       }

       /// <summary>
       /// Removes only the output rows of one element that have the given output number and a mode
       /// of use of exactly 'AUXINPUT'; other modes with the same number stay.
       /// </summary>
       public void DeleteOutputInstancesMecaIsInScenario(int RCElementId, string OutputNumber)
       {
           List<SQLiteParameter> parameters = new List<SQLiteParameter>();
           // The 'AUXINPUT' literal sits in the SQL itself, so a row whose mode differs even in
           // case is kept.
           string commandString = "DELETE FROM OutputInstance WHERE Element_Id=@RCElementId AND OutputNumber=@OutputNumber AND OutputModeOfUse='AUXINPUT'";

           SQLiteParameter param = new SQLiteParameter("@RCElementId");
           param.Value = RCElementId;
           parameters.Add(param);

           SQLiteParameter param1 = new SQLiteParameter("@OutputNumber");
           param1.Value = OutputNumber;
           parameters.Add(param1);

           CommandParametrized(commandString, parameters);
       }

       /// <summary>
       /// Removes at most one OutputInstance row, chosen by its primary key.
       /// </summary>
       public void DeleteOutputInstancesAuxInPut(int OutputInstance_Id)
       {
           List<SQLiteParameter> parameters = new List<SQLiteParameter>();
           string commandString = "DELETE FROM OutputInstance WHERE OutputInstance_Id=@OutputInstance_Id";

           SQLiteParameter param = new SQLiteParameter("@OutputInstance_Id");
           param.Value = OutputInstance_Id;
           parameters.Add(param);

           CommandParametrized(commandString, parameters);
       }

       /// <summary>
       /// Deletes the listed OutputInstance rows one at a time, each through a separate
       /// CommandParametrized call; an empty list runs nothing.
       /// </summary>
       public void DeleteListOutputsInstances(List<int> listOutputId)
       {
           // Each id gets its own statement, so if the third delete throws, the first two are
           // already run and the rest are skipped.
           foreach (int outputId in listOutputId)
           {
               List<SQLiteParameter> parameters = new List<SQLiteParameter>();
               string commandString = "DELETE FROM OutputInstance WHERE OutputInstance_Id=@OutputInstance_Id";

               SQLiteParameter param = new SQLiteParameter("@OutputInstance_Id");
               param.Value = outputId;
               parameters.Add(param);

               // No shared transaction is opened in this loop; any grouping of these deletes is
               // left to CommandParametrized.
               CommandParametrized(commandString, parameters);
           }

       }

        /// <summary>
        /// Removes every OutputInstance row whose parent element belongs to the given flow
        /// controller, mirroring the input-instance version above.
        /// </summary>
        public void DeleteOutputInstancesFromFlowController(int flowControllerId)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            // The subquery joins OutputInstance to Element and keeps the output ids of elements
            // with the matching FlowController_Id; the outer DELETE removes those ids.
            string commandString = "DELETE FROM OutputInstance WHERE OutputInstance_Id  IN (SELECT outIns.OutputInstance_Id FROM OutputInstance AS outIns INNER JOIN Element AS elt ON outIns.Element_Id = elt.Element_Id WHERE elt.FlowController_Id=@FlowController_Id)";
            
            SQLiteParameter paramId = new SQLiteParameter("@FlowController_Id");
            paramId.Value = flowControllerId;
            parameters.Add(paramId);

            CommandParametrized(commandString, parameters);
        }

        /// <summary>
        /// Returns all ObjectObi rows of one element as a DataTable, built the same way as
        /// GetOutputInstanceList.
        /// </summary>
        public DataTable GetObjectObiList(int peripheralId)
       {
           // The int id is concatenated into the SQL text as its decimal digits, for example
           // "WHERE Element_Id = 4".
           string commandString = "SELECT * FROM ObjectObi " +
                                  "WHERE Element_Id = " + peripheralId;
           return (this.CommandDataTable(commandString));
       }

        /// <summary>
        /// Inserts one ObjectObi row with a name, parent element and active flag, and returns the
        /// int that CommandInsert produces.
        /// </summary>
        public int CreateObjectObi(string objectName, int peripheralId, bool isActive)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string commandString = "INSERT INTO ObjectObi(ObjectName, Element_Id, IsActive) " +
                                   "                                VALUES(@ObjectName, @Element_Id, @IsActive)";

            SQLiteParameter paramObjectName = new SQLiteParameter("@ObjectName");
            paramObjectName.Value = objectName;

            SQLiteParameter paramPeripheral = new SQLiteParameter("@Element_Id");
            paramPeripheral.Value = peripheralId;

            SQLiteParameter paramIsActive = new SQLiteParameter("@IsActive");
            paramIsActive.Value = isActive;

            parameters.Add(paramObjectName);
            parameters.Add(paramPeripheral);
            parameters.Add(paramIsActive);

            // The primary key ObjectObi_Id is not in the column list, so it is not set by this
            // method.
            return (CommandInsert(commandString, parameters));
        }

        /// <summary>
        /// Inserts one ObjectObi row for each ObjectSCS in the list on a single shared command,
        /// with the same policy-driven setup, failure release and close as the other bulk writers.
        /// </summary>
        public void CreateBulkObjectObi(List<AProject.ObjectSCS> objObis)
        {
            string commandString = "INSERT INTO ObjectObi(ObjectName, Element_Id, IsActive) VALUES (@ObjectName, @Element_Id, @IsActive)";
            SQLiteCommand command = SetupConnectionAndGetCommandBasedOnTransactionPolicy(commandString);

            try
            {
            for (int i = 0; i < objObis.Count(); i++)
            {
                command.Parameters.AddWithValue("@ObjectName", objObis[i].objectName);
                command.Parameters.AddWithValue("@Element_Id", objObis[i].peripheralId);
                // The ObjectSCS field isActif is written into the IsActive column.
                command.Parameters.AddWithValue("@IsActive", objObis[i].isActif);
                command.ExecuteNonQuery();
            }
            }
            catch
            {
                ReleaseFailedWriteAccordingToPolicy(command);
                throw;
            }
            CloseTransactionAndConnectionAccordingToPolicy(command);
        }

        /// <summary>
        /// Overwrites the name, parent element and active flag of one ObjectObi row chosen by
        /// objectObiId; no matching id means nothing changes.
        /// </summary>
        public void UpdateObjectObi(int objectObiId, string objectName, int peripheralId, bool isActive)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string commandString = "UPDATE ObjectObi " +
                                   "SET ObjectName=@ObjectName, Element_Id=@Element_Id, IsActive=@IsActive " +
                                   "WHERE ObjectObi_Id=@ObjectObi_Id";

            SQLiteParameter paramName = new SQLiteParameter("@ObjectObi_Id");
            paramName.Value = objectObiId;

            SQLiteParameter paramNumDonnee2 = new SQLiteParameter("@ObjectName");
            paramNumDonnee2.Value = objectName;

            SQLiteParameter paramPeripheral = new SQLiteParameter("@Element_Id");
            paramPeripheral.Value = peripheralId;

            SQLiteParameter paramIsActive = new SQLiteParameter("@IsActive");
            paramIsActive.Value = isActive;

            // The variable named paramName binds the row id here, and the list order differs from
            // the SQL; binding by name makes both harmless.
            parameters.Add(paramName);
            parameters.Add(paramNumDonnee2);
            parameters.Add(paramIsActive);
            parameters.Add(paramPeripheral);

            CommandParametrized(commandString, parameters);
        }

        /// <summary>
        /// Rewrites each listed ObjectObi row by its objectSCSId, reusing one command, and logs the
        /// transaction policy to the console first.
        /// </summary>
        public void UpdateBulkObjectObi(List<AProject.ObjectSCS> objObis)
        {
            Console.WriteLine("UpdateBulkObjectObi, policy = {0}", TransactionPolicy.ToString());
            string commandString = "UPDATE ObjectObi " +
                                   "SET ObjectName=@ObjectName, Element_Id=@Element_Id, IsActive=@IsActive " +
                                   "WHERE ObjectObi_Id=@ObjectObi_Id";

            SQLiteCommand command = SetupConnectionAndGetCommandBasedOnTransactionPolicy(commandString);

            try
            {
            for (int i = 0; i < objObis.Count(); i++)
            {
                // objectSCSId selects the row; the remaining three values replace its name,
                // element and active flag.
                command.Parameters.AddWithValue("@ObjectObi_Id", objObis[i].objectSCSId);
                command.Parameters.AddWithValue("@ObjectName", objObis[i].objectName);
                command.Parameters.AddWithValue("@Element_Id", objObis[i].peripheralId);
                command.Parameters.AddWithValue("@IsActive", objObis[i].isActif);
                command.ExecuteNonQuery();
            }

            }
            catch
            {
                ReleaseFailedWriteAccordingToPolicy(command);
                throw;
            }

            CloseTransactionAndConnectionAccordingToPolicy(command);
        }

        /// <summary>
        /// Removes at most one ObjectObi row, the one whose primary key equals objectObiId.
        /// </summary>
        public void DeleteObjectObi(int objectObiId)
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string commandString = "DELETE FROM ObjectObi WHERE ObjectObi_Id=@ObjectObi_Id";

            SQLiteParameter param = new SQLiteParameter("@ObjectObi_Id");
            param.Value = objectObiId;
            parameters.Add(param);

            CommandParametrized(commandString, parameters);
        }
   }
}
