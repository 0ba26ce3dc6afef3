using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using System.Collections.Generic;

using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.ClassesRessouces.Tools;
using Product_Configuration_Tool.ClassesRessouces.Parameters;


namespace Product_Configuration_Tool.Windows.Configuration
{
    public partial class WD_AddPeripheral : Window, IDisposable
    {
        #region private
        /// <summary>
        /// The prefix of the window name; the number that follows it is the index of the peripheral
        /// being edited.
        /// </summary>
        private const string NAMEWINDOWPERIPHERAL = "newWindowAddPeripheral";
        private System.Data.SQLite.SQLiteDataReader readerRef;
        private AProject.Peripheral peripheral;
        private int index;
        private System.Windows.Media.BrushConverter bc;
        private int nbPeriph;
        private WD_Message windowsMessage;
        private WD_WindowWaiting windowWait;

        private int resultValue;
        private string msgText;
        private string msgContent;
        private CURRENT_STEP curentStep;
        private bool notExist;
        private bool IDduplicated;
        private bool ALT_F4;
        private bool _isOnUpdate;
        private System.ComponentModel.BackgroundWorker bwSave = new System.ComponentModel.BackgroundWorker();
        private string textInput = "";
        #endregion
        #region public
        /// <summary>
        /// While updating an existing peripheral, the reference and media cannot be changed, so the
        /// combo box and both radio buttons are disabled.
        /// </summary>
        public bool IsOnUpdate
        {
            get { return _isOnUpdate; }
            set
            {
                _isOnUpdate = value;
                CB_ref.IsEnabled = !value;
                RB_Bus.IsEnabled = !value;
                RB_Mechanical.IsEnabled = !value;
            }
        }
        #endregion
        public WD_AddPeripheral()
        {
            this.InitializeComponent();
            // nbPeriph is one more than the number of peripherals already in the room.
            nbPeriph = MainWindow.listRoomController.room.peripherals.Count + 1;

            #region Language Management

            LA_LibBtnCancel.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelCancel;
            LA_Media.Content = MainWindow.translatorManager.translatorManagerLabels.labelMedia;
            LA_Information.Content = MainWindow.translatorManager.translatorManagerLabels.information;
            LA_Id.Content = MainWindow.translatorManager.translatorManagerLabels.labelIdentifiant;
            LA_Ref.Content = MainWindow.translatorManager.translatorManagerLabels.labelRef;
            RB_Bus.Content = MainWindow.translatorManager.translatorManagerVariables.bus;
            RB_Mechanical.Content = MainWindow.translatorManager.translatorManagerVariables.mechanical;
            validationErrorId.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.messageessageInvalidId;
            validationErrorInfo.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;
            validationErrorRef.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.errorMessageValueRequired;
            CB_ref.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.selectReferenceStep2;
            TB_Information.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.descriptionStep2;
            TB_ID.ToolTip = MainWindow.translatorManager.translatorManagerToolTip.identifierStep2;

            #endregion
            BT_Cancel.Click += BT_Cancel_Click;

            // The shared reference list is rebuilt from scratch so it matches the combo box items
            // added below.
            MainWindow.listRoomController.menu.stepsForARoom.peripherals.listRef.Clear();

            readerRef = MainWindow.bddProducts.Command(@"
                Select 
                    r.* 
                From 
                    reference as r 
                LEFT JOIN 
                    type_has_reference as thr ON thr.reference_Id = r.reference_Id 
                LEFT JOIN 
                    type as t ON thr.type_Id = t.type_Id Where r.reference_Visible=1 AND t.type_Descriptor 
                        IN ('Command','Sensor','Keycard','Actuator','Dimmer','Shutter','IndicatorMrDnd','Thermostat','ActuatorThermostat','IndicatorMrDndRfid','Luminosity','Probe','UserInterface', 'ThermostatSlave', 'ReferenceFolder') 
                GROUP BY 
                    (r.reference_Id) 
                ORDER BY 
                    r.reference_Ref ASC");

            if (readerRef.HasRows)
            {
                while (readerRef.Read())
                {
                    string nameReference = readerRef["reference_Ref"].ToString();
                    // The RCIP_12 and RCIP_8 references are room controllers themselves and are
                    // never offered as peripherals.
                    if (nameReference != EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12) && readerRef["reference_Ref"].ToString() != EnumClass.GetEnumDescription(RoomControllerReference.RCIP_8))
                    {
                        // Database codes 1P/2P become the translated single or double push name.
                        // The second group is checked separately, so a reference can have one
                        // replacement from each group. SaveInBddPeripheral reverses these
                        // replacements before writing to the database.
                        if (nameReference.Contains("1P")) { nameReference = nameReference.Replace("1P", MainWindow.translatorManager.translatorManagerVariables.singlePush.name); }
                        else if (nameReference.Contains("2P")) { nameReference = nameReference.Replace("2P", MainWindow.translatorManager.translatorManagerVariables.doublePush.name); }

                        if (nameReference.Contains("1S")) { nameReference = nameReference.Replace("1S", MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name); }
                        else if (nameReference.Contains("2S")) { nameReference = nameReference.Replace("2S", MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name); }
                        else if (nameReference.Contains("6P")) { nameReference = nameReference.Replace("6P", MainWindow.translatorManager.translatorManagerVariables.aSwitch); }
                        else if (nameReference.Contains("3P")) { nameReference = nameReference.Replace("3P", MainWindow.translatorManager.translatorManagerVariables.aPush); }

                        CB_ref.Items.Add(nameReference);
                        MainWindow.listRoomController.menu.stepsForARoom.peripherals.listRef.Add(nameReference);
                    }
                }
            }
            RB_Bus.Checked += RB_BusMechanical_Checked;
            RB_Mechanical.Checked += RB_BusMechanical_Checked;
            bc = new System.Windows.Media.BrushConverter();

            bwSave.DoWork += new DoWorkEventHandler(bwSave_DoWork);
            bwSave.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwSave_RunWorkerCompleted);
        }
        public void OpenWindow()
        {
            try
            {
                // The owner is dimmed to 60% opacity on a black background, and the process main
                // window is disabled to act as a modal, even though Show is not ShowDialog.
                // CloseWindow undoes all three changes.
                Owner = GetWindow(MainWindow.listRoomController);
                Owner.Background = (Brush)bc.ConvertFrom("#000000");
                Owner.Opacity = 0.6;

                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);

                Show();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        public void CloseWindow()
        {
            try
            {
                // Restores the owner's background, opacity and input that OpenWindow changed,
                // before closing.
                Owner.Background = (Brush)bc.ConvertFrom("#FFFFFF");
                Owner.Opacity = 1;
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, true);
                Close();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        #region Functions
        private void RB_BusMechanical_Checked(object sender, RoutedEventArgs e)
        {
            LoadBusOrMechanicalReferences();
        }
        private void LoadBusOrMechanicalReferences()
        {
            try
            {
                if (CB_ref != null)
                {
                    // Clears the items before reloading them for the newly selected media.
                    if (CB_ref.Items != null || CB_ref.Items.Count != 0)
                    {
                        CB_ref.Items.Clear();
                    }
                }
                // A fresh DataContext resets the three bound fields; the default description is
                // the translated prefix followed by the current peripheral count.
                this.DataContext = new Data()
                {
                    TheIdRoomController = "",
                    TheInformation = MainWindow.translatorManager.translatorManagerVariables.nameDataTheInfo + MainWindow.listRoomController.room.peripherals.Count,
                    TheRef = ""
                };

                MainWindow.listRoomController.menu.stepsForARoom.peripherals.listRef.Clear();

                if (RB_Bus.IsChecked == true)
                {
                    LA_Id.Visibility = Visibility.Visible;
                    TB_ID.Visibility = Visibility.Visible;

                    // Bus devices show the identifier field, so the description field sits below
                    // it.
                    LA_Information.Margin = new Thickness(20, 175, 0, 0);
                    TB_Information.Margin = new Thickness(20, 210, 0, 0);

                    readerRef = MainWindow.bddProducts.Command(@"
                        Select 
                            r.* 
                        From 
                            reference as r 
                        LEFT JOIN 
                            type_has_reference as thr ON thr.reference_Id = r.reference_Id 
                        LEFT JOIN 
                            type as t ON thr.type_Id = t.type_Id Where r.reference_Visible=1 AND t.type_Descriptor 
                                IN ('Command','Sensor','Keycard','Actuator','Dimmer','Shutter','IndicatorMrDnd','Thermostat','ActuatorThermostat','IndicatorMrDndRfid','Luminosity','Probe','UserInterface', 'ThermostatSlave', 'ReferenceFolder') 
                        GROUP BY 
                            (r.reference_Id) 
                        ORDER BY 
                            r.reference_Ref ASC");
                    if (readerRef.HasRows)
                    {
                        while (readerRef.Read())
                        {
                            if (readerRef["reference_Ref"].ToString() != EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12) && readerRef["reference_Ref"].ToString() != EnumClass.GetEnumDescription(RoomControllerReference.RCIP_8))
                            {
                                string nameReference = readerRef["reference_Ref"].ToString();
                                if (nameReference.Contains("1P")) { nameReference = nameReference.Replace("1P", MainWindow.translatorManager.translatorManagerVariables.singlePush.name); }
                                else if (nameReference.Contains("2P")) { nameReference = nameReference.Replace("2P", MainWindow.translatorManager.translatorManagerVariables.doublePush.name); }

                                if (nameReference.Contains("1S")) { nameReference = nameReference.Replace("1S", MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name); }
                                else if (nameReference.Contains("2S")) { nameReference = nameReference.Replace("2S", MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name); }
                                else if (nameReference.Contains("6P")) { nameReference = nameReference.Replace("6P", MainWindow.translatorManager.translatorManagerVariables.aSwitch); }
                                else if (nameReference.Contains("3P")) { nameReference = nameReference.Replace("3P", MainWindow.translatorManager.translatorManagerVariables.aPush); }

                                CB_ref.Items.Add(nameReference);
                                MainWindow.listRoomController.menu.stepsForARoom.peripherals.listRef.Add(nameReference);
                            }
                        }
                    }
                }
                else if (RB_Mechanical.IsChecked == true)
                {
                    LA_Id.Visibility = Visibility.Hidden;
                    TB_ID.Visibility = Visibility.Hidden;

                    // Mechanical devices hide the identifier field, so the description field moves
                    // up into its place.
                    LA_Information.Margin = new Thickness(20, 110, 0, 0);
                    TB_Information.Margin = new Thickness(20, 145, 0, 0);

                    readerRef = MainWindow.bddProducts.Command(@"Select r.* From reference as r LEFT JOIN type_has_reference as thr ON thr.reference_Id = r.reference_Id 
                                                         LEFT JOIN type as t ON thr.type_Id = t.type_Id Where reference_Visible=1 AND type_Descriptor 
                                                         IN ('Poussoir','Interrupteur')");
                    if (readerRef.HasRows)
                    {
                        while (readerRef.Read())
                        {
                            string nameReference = readerRef["reference_Ref"].ToString();
                            // Mechanical database codes Switch1, Switch2, Push1 and Push2 are
                            // shown under their translated names; any other code is shown as
                            // stored.
                            if (readerRef["reference_Ref"].ToString() == "Switch1") { nameReference = MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name; }
                            else if (readerRef["reference_Ref"].ToString() == "Switch2") { nameReference = MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name; }
                            else if (readerRef["reference_Ref"].ToString() == "Push1") { nameReference = MainWindow.translatorManager.translatorManagerVariables.singlePush.name; }
                            else if (readerRef["reference_Ref"].ToString() == "Push2") { nameReference = MainWindow.translatorManager.translatorManagerVariables.doublePush.name; }

                            CB_ref.Items.Add(nameReference);
                            MainWindow.listRoomController.menu.stepsForARoom.peripherals.listRef.Add(nameReference);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        private void CB_ref_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                string st = (sender as ComboBox).Text;
                ChangedListInComboBoxReference(st);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        private void ChangedListInComboBoxReference(string text)
        {
            try
            {
                CB_ref.Items.Clear();
                if (RB_Bus.IsChecked == true)
                {
                    readerRef = MainWindow.bddProducts.Command(@"
                        Select 
                            r.* 
                        From 
                            reference as r  
                        LEFT JOIN 
                            type_has_reference as thr ON thr.reference_Id = r.reference_Id 
                        LEFT JOIN 
                            type as t ON thr.type_Id = t.type_Id Where r.reference_Ref LIKE '" + text.Replace("'", "") + @"%' AND r.reference_Visible=1 AND t.type_Descriptor 
                                IN ('Command','Sensor','Keycard','Actuator','Dimmer','Shutter','IndicatorMrDnd','Thermostat','ActuatorThermostat','IndicatorMrDndRfid','Luminosity','Probe','UserInterface', 'ThermostatSlave', 'ReferenceFolder') 
                        GROUP BY 
                            (r.reference_Id) 
                        ORDER BY 
                            reference_Ref ASC");

                    if (readerRef.HasRows)
                    {
                        while (readerRef.Read())
                        {
                            if (readerRef["reference_Ref"].ToString() != EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12) && readerRef["reference_Ref"].ToString() != EnumClass.GetEnumDescription(RoomControllerReference.RCIP_8))
                            {
                                string theval = readerRef["reference_Ref"].ToString();
                                if (theval.Contains("1P")) { theval = theval.Replace("1P", MainWindow.translatorManager.translatorManagerVariables.singlePush.name); }
                                else if (theval.Contains("2P")) { theval = theval.Replace("2P", MainWindow.translatorManager.translatorManagerVariables.doublePush.name); }

                                if (theval.Contains("1S")) { theval = theval.Replace("1S", MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name); }
                                else if (theval.Contains("2S")) { theval = theval.Replace("2S", MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name); }
                                else if (theval.Contains("6P")) { theval = theval.Replace("6P", MainWindow.translatorManager.translatorManagerVariables.aSwitch); }
                                else if (theval.Contains("3P")) { theval = theval.Replace("3P", MainWindow.translatorManager.translatorManagerVariables.aPush); }
                                CB_ref.Items.Add(theval);
                            }
                        }
                    }

                    // A window named NAMEWINDOWPERIPHERAL followed by a number is editing the
                    // peripheral at that index; an unnamed window is adding a new one.
                    int indexThis = -1;
                    if (Name != "")
                    {
                        indexThis = Convert.ToInt32(Name.Replace(NAMEWINDOWPERIPHERAL, ""));
                    }

                    if (indexThis != -1)
                    {
                        // While editing, the current reference of the edited peripheral is kept in
                        // the filtered list when it still matches the typed text, and removed when
                        // it does not, even though the database query may not return it.
                        if (!CB_ref.Items.Contains(MainWindow.listRoomController.room.peripherals[indexThis].reference) && MainWindow.listRoomController.room.peripherals[indexThis].reference.Contains(text))
                        {
                            CB_ref.Items.Add(MainWindow.listRoomController.room.peripherals[indexThis].reference);
                        }
                        else if (CB_ref.Items.Contains(MainWindow.listRoomController.room.peripherals[indexThis].reference) && !MainWindow.listRoomController.room.peripherals[indexThis].reference.Contains(text))
                        {
                            CB_ref.Items.Remove(MainWindow.listRoomController.room.peripherals[indexThis].reference);
                        }
                    }
                }
                else
                {
                    readerRef = MainWindow.bddProducts.Command(@"Select r.* From reference as r LEFT JOIN type_has_reference as thr ON thr.reference_Id = r.reference_Id 
                                                         LEFT JOIN type as t ON thr.type_Id = t.type_Id Where type_Descriptor IN ('Poussoir','Interrupteur')");

                    if (readerRef.HasRows)
                    {
                        while (readerRef.Read())
                        {
                            string theval = readerRef["reference_Ref"].ToString();
                            if (readerRef["reference_Ref"].ToString() == "Switch1") { theval = MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name; }
                            else if (readerRef["reference_Ref"].ToString() == "Switch2") { theval = MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name; }
                            else if (readerRef["reference_Ref"].ToString() == "Push1") { theval = MainWindow.translatorManager.translatorManagerVariables.singlePush.name; }
                            else if (readerRef["reference_Ref"].ToString() == "Push2") { theval = MainWindow.translatorManager.translatorManagerVariables.doublePush.name; }

                            CB_ref.Items.Add(theval);
                        }
                    }
                    // In mechanical mode the identifier is cleared, because mechanical devices
                    // hide the identifier field.
                    TB_ID.Text = "";
                }
                // Keeps the drop-down open while the user keeps typing into the editable text.
                CB_ref.StaysOpenOnEdit = true;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        private void BT_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        private void bwSave_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The argument list built by buildListArgument has this fixed order: update flag,
                // peripheral index, reference text, description, identifier.
                List<object> listArg = e.Argument as List<object>;
                bool isUpdate = (bool)listArg[0];

                index = (int)listArg[1];
                string cbRef = (string)listArg[2];
                string infoName = (string)listArg[3];
                string identifiant = (string)listArg[4];

                // The duplicate flag is reset before each run and read in RunWorkerCompleted to
                // choose the message shown.
                IDduplicated = false;
                if (isUpdate == true)
                {
                    // The last argument selects the check mode: 1 when updating an existing
                    // peripheral, 0 when adding a new one.
                    if (ScsIdHelpers.CheckIdPeripheral(MainWindow.listRoomController.room.peripherals, index, identifiant, cbRef, infoName, 1))
                    {
                        // A flex reference can expand into several devices. On update they are
                        // written to consecutive indexes starting at the edited one, and the loop
                        // stops at the first device that does not report THREAD_ENDED.
                        foreach (Tuple<string, string, string, bool, string> flexElement in FlexReference2ListOfDevices.GetReferences4OneFlex(cbRef, infoName, identifiant))
                        {
                            UpdatePeripheral(out resultValue, index++, flexElement.Item1, flexElement.Item2, flexElement.Item3);
                            if (resultValue != (int)EnumThread.THREAD_ENDED)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        IDduplicated = true;
                    }
                }
                else
                {
                    if (ScsIdHelpers.CheckIdPeripheral(MainWindow.listRoomController.room.peripherals, index, identifiant, cbRef, infoName, 0))
                    {
                        // Each added device takes the index of the last device whose Item4 flag
                        // was false as its parent. The first device gets -1, and a device with
                        // Item4 false becomes the parent of the devices that follow it.
                        int parentIndex = -1;
                        int actualIndex;
                        bool errorOccured = false;
                        List<object> indexsOfDevices2Remove = new List<object>();
                        foreach (Tuple<string, string, string, bool, string> flexElement in FlexReference2ListOfDevices.GetReferences4OneFlex(cbRef, infoName, identifiant))
                        {
                            actualIndex = AddPeripheral(out resultValue, flexElement.Item1, flexElement.Item2, flexElement.Item3, parentIndex);
                            parentIndex = flexElement.Item4 ? parentIndex : actualIndex;

                            // Every device that was created is recorded, so the already added
                            // devices can be rolled back if a later device fails.
                            if (actualIndex != -1)
                            {
                                indexsOfDevices2Remove.Add(actualIndex);
                            }

                            if (resultValue != (int)EnumThread.THREAD_ENDED)
                            {
                                errorOccured = true;
                                break;
                            }
                        }

                        if (errorOccured)
                        {
                            // When a device fails, false is added and the list is reversed, so
                            // DeletePeripheral receives false first, followed by the indexes from
                            // the newest device to the oldest.
                            indexsOfDevices2Remove.Add(false);
                            indexsOfDevices2Remove.Reverse();
                            MainWindow.listRoomController.menu.stepsForARoom.peripherals.DeletePeripheral(indexsOfDevices2Remove);
                        }
                    }
                    else
                    {
                        IDduplicated = true;
                    }
                }

                // The worker reports the result of the last device processed. resultValue keeps
                // its old value if CheckIdPeripheral rejects the identifier.
                e.Result = resultValue;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        private void bwSave_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Closes the waiting window on every outcome before any message is shown.
                windowWait.Close();
                if (IDduplicated == false)
                {
                    // On success, "save and continue" resets the form for another entry, "save and
                    // close" closes the window, and in both cases the room steps and the
                    // peripheral list are refreshed.
                    if ((int)e.Result == (int)EnumThread.THREAD_ENDED)
                    {
                        if (curentStep == CURRENT_STEP.SaveAndContinu)
                        {
                            LoadBusOrMechanicalReferences();
                        }

                        if (curentStep == CURRENT_STEP.SaveAndClose)
                        {
                            CloseWindow();
                        }
                        MainWindow.listRoomController.menu.stepsForARoom.validationConfig();
                        MainWindow.listRoomController.menu.stepsForARoom.peripheralSelected();
                        MainWindow.listRoomController.menu.stepsForARoom.peripherals.LoadList();
                    }
                    else if ((int)e.Result == 0)
                    {
                        windowsMessage = new WD_Message();
                        windowsMessage.LA_TitleTransfertDiagnostic.Content = msgContent;
                        windowsMessage.TB_Title.Text = msgText;
                        windowsMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                        windowsMessage.SetOnlyCloseProperty();
                        windowsMessage.OpenWindow();
                    }
                }
                else
                {
                    windowsMessage = new WD_Message();
                    windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.messageErrorIDTitle;
                    windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageBoxErrorExistId;
                    windowsMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                    windowsMessage.SetOnlyCloseProperty();
                    windowsMessage.OpenWindow();
                }
                IDduplicated = false;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        /// <summary>
        /// The list is filled in the order bwSave_DoWork reads it. The control texts are read here,
        /// on the UI thread, because the worker cannot access them.
        /// </summary>
        private void buildListArgument(bool isUpdate, out List<object> listArgument)
        {
            listArgument = new List<object>();
            try
            {
                listArgument.Add(isUpdate);
                listArgument.Add(index);
                listArgument.Add(CB_ref.Text);
                listArgument.Add(TB_Information.Text);
                listArgument.Add(TB_ID.Text);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        private bool Save()
        {
            bool valid = false;
            try
            {
                // Each validation result is computed and UpdateSource is called so that the
                // binding shows the error adorner on the field.
                System.Windows.Controls.ValidationResult resultIdNotEmpty = validationErrorId.Validate(TB_ID.Text, new System.Globalization.CultureInfo("en-US"));
                TB_ID.GetBindingExpression(TextBox.TextProperty).UpdateSource();

                // The description is saved here and written back after the reference binding
                // updates, because that update can change the description through
                // SelectionChanged.
                var information = TB_Information.Text;

                System.Windows.Controls.ValidationResult resultRefSelected = validationErrorRef.Validate(CB_ref.Text, new System.Globalization.CultureInfo("en-US"));
                CB_ref.GetBindingExpression(ComboBox.TextProperty).UpdateSource();

                TB_Information.Text = information;
                System.Windows.Controls.ValidationResult resultInformationNotEmpty = validationErrorInfo.Validate(TB_Information.Text, new System.Globalization.CultureInfo("en-US"));
                TB_Information.GetBindingExpression(TextBox.TextProperty).UpdateSource();

                // The form is accepted when the description and reference are valid and the
                // reference is one of the listed items, and the identifier is either empty or
                // valid. In mechanical mode the reference rule is not required.
                if (resultInformationNotEmpty.IsValid && resultRefSelected.IsValid && CB_ref.Items.Contains(CB_ref.Text) && TB_ID.Text == "" ||
                    resultInformationNotEmpty.IsValid && resultRefSelected.IsValid && CB_ref.Items.Contains(CB_ref.Text) && TB_ID.Text != "" && resultIdNotEmpty.IsValid ||
                    RB_Bus.IsChecked == false && CB_ref.Items.Contains(CB_ref.Text) && resultInformationNotEmpty.IsValid)
                {
                    windowWait = new WD_WindowWaiting();
                    notExist = true;
                    // -1 means a new peripheral; otherwise the index comes from the window name.
                    index = -1;
                    if (Name != "")
                    {
                        index = Convert.ToInt32(Name.Replace(NAMEWINDOWPERIPHERAL, ""));
                    }

                    TestIfNameAlreadyExists(TB_Information.Text, index, out notExist);
                    if (notExist)
                    {
                        string nomMontRH = "";
                        MainWindow.translatorManager.TranslateMechanical(out nomMontRH, CB_ref.Text);

                        // An edit that keeps the same reference only updates the stored fields. A
                        // changed reference is checked first to see whether the existing inputs
                        // can be kept.
                        if (Name.Contains(NAMEWINDOWPERIPHERAL))
                        {
                            if (CB_ref.Text != MainWindow.listRoomController.room.peripherals[index].reference)
                            {
                                System.Data.SQLite.SQLiteDataReader reader = MainWindow.bddProducts.Command("Select t.type_In, media_Descriptor,reference_Nb From reference as r LEFT JOIN type_has_reference as thr ON r.reference_Id = thr.reference_Id LEFT JOIN type as t ON t.type_Id = thr.type_Id LEFT JOIN media as m ON m.media_Id = t.media_Id Where reference_Ref='" + nomMontRH.Replace("'", "''") + "'");
                                System.Data.SQLite.SQLiteDataReader reader2 = MainWindow.bddProducts.Command("Select i.* From reference_has_instance as rhi LEFT JOIN reference as r ON r.reference_Id = rhi.reference_Id LEFT JOIN instance as i ON i.instance_Id = rhi.instance_Id Where reference_Ref='" + nomMontRH.Replace("'", "''") + "'");
                                reader.Read();
                                List<string> listInstance = new List<string>();
                                bool theuseCase = true;
                                // The existing inputs can be kept only when the device is not
                                // mechanical and the new reference has the same instance names, in
                                // the same order, as the current inputs.
                                if (reader["media_Descriptor"].ToString() == MediaType.MECHANICAL.ToString())
                                {
                                    theuseCase = false;
                                }
                                else
                                {
                                    if (reader2.HasRows)
                                    {
                                        while (reader2.Read())
                                        {
                                            listInstance.Add(reader2["instance_Nom"].ToString());
                                        }
                                    }

                                    if (listInstance.Count != MainWindow.listRoomController.room.peripherals[index].listinput.Count)
                                    {
                                        theuseCase = false;
                                    }
                                    else
                                    {
                                        int l;
                                        for (l = 0; l < listInstance.Count; l++)
                                        {
                                            if (listInstance[l].ToString() != MainWindow.listRoomController.room.peripherals[index].listinput[l].name)
                                            {
                                                theuseCase = false;
                                                break;
                                            }
                                        }
                                    }
                                }
                                // An input device whose layout and media both still match is
                                // updated in place on the worker, and Save returns without
                                // deleting anything.
                                if (reader["type_In"].ToString() == TypeInOut.In.ToString())
                                {
                                    if (theuseCase)
                                    {
                                        AProject.Peripheral peripheralTemp = MainWindow.listRoomController.room.peripherals[index];
                                        if (peripheralTemp.media.ToString() == reader["media_Descriptor"].ToString())
                                        {
                                            windowWait.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.titleColumn2Link, MainWindow.translatorManager.translatorManagerMessages.messageSavePeripheral);

                                            List<object> listArg = new List<object>();
                                            buildListArgument(true, out listArg);

                                            bwSave.RunWorkerAsync(listArg);
                                            return valid;
                                        }
                                    }
                                }

                                // Otherwise the reference change replaces the device. It is only
                                // offered if enough instances are free; ActuatorThermostat skips
                                // this check.
                                bool theUse = false;

                                System.Data.SQLite.SQLiteDataReader readerTypeRef = MainWindow.bddProducts.Command("Select t.type_In, t.type_Descriptor, media_Descriptor,reference_Nb From reference as r LEFT JOIN type_has_reference as thr ON r.reference_Id = thr.reference_Id LEFT JOIN type as t ON t.type_Id = thr.type_Id LEFT JOIN media as m ON m.media_Id = t.media_Id Where reference_Ref='" + nomMontRH.Replace("'", "''") + "'");
                                readerTypeRef.Read();
                                Enum.TryParse(readerTypeRef["type_Descriptor"].ToString(), out peripheral.type);
                                int theRefNb = -1;
                                if (reader["reference_Nb"].ToString() != "")
                                {
                                    theRefNb = Convert.ToInt32(reader["reference_Nb"].ToString());
                                }

                                string nameObjet = "";
                                System.Data.SQLite.SQLiteDataReader readerObject = MainWindow.bddProducts.Command("Select o.objet_Nom, o.objet_Id From objet_has_reference as ohr LEFT JOIN objet as o ON o.objet_Id = ohr.object_Id LEFT JOIN reference as r ON r.reference_Id = ohr.reference_Id WHERE reference_Ref='" + nomMontRH.Replace("'", "''") + "' AND object_Id!=''");
                                if (readerObject.HasRows)
                                {
                                    while (readerObject.Read())
                                    {
                                        nameObjet = readerObject["objet_Nom"].ToString();
                                        string objet_Id = readerObject["objet_Id"].ToString();

                                        // These actuator references always count against the SCS
                                        // actuator output object, and their Shutter variants count
                                        // against the shutter output object, regardless of the
                                        // database object name.
                                        if (nomMontRH == "003844" || nomMontRH == "F411/4" || nomMontRH == "003842" || nomMontRH == "F411/2" || nomMontRH == "F411U2" || nomMontRH == "003848" || nomMontRH == "F411/1N" || nomMontRH == "F411U1" || nomMontRH == "003847")
                                        {
                                            nameObjet = "OBJECT_OUTPUT_ACTUATOR_SCS";
                                        }
                                        if (nomMontRH == "003844 Shutter" || nomMontRH == "F411/4 Shutter" || nomMontRH == "003842 Shutter" || nomMontRH == "F411/2 Shutter")
                                        {
                                            nameObjet = "OBJECT_OUTPUT_SHUTTER_SCS";
                                        }
                                    }
                                }
                                if (peripheral.type != PeripheralType.ActuatorThermostat)
                                {
                                    MainWindow.listRoomController.menu.projet.VerifIfNbInstanceDispoInfNbInstanceProduct(nameObjet, theRefNb, out theUse);
                                }
                                else
                                {
                                    theUse = true;
                                }
                                if (theUse)
                                {
                                    windowsMessage = new WD_Message();
                                    windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.messageBoxUpdateRefTitle;
                                    windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageBoxUpdateRef;
                                    windowsMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                                    windowsMessage.LA_LibBtnCloseOrIgnoreOrYes.Content = MainWindow.translatorManager.translatorManagerLabels.yes;
                                    // The peripheral index is stored in the button name so that
                                    // BT_YesOne_Click can recover it.
                                    windowsMessage.BT_CloseOrIgnoreOrYes.Name = "BT_CloseOrIgnoreOrYes" + index;
                                    windowsMessage.BT_CloseOrIgnoreOrYes.Click += BT_YesOne_Click;
                                    windowsMessage.BO_NoOrRetry.Visibility = Visibility.Visible;
                                    windowsMessage.LA_NoOrRetry.Content = MainWindow.translatorManager.translatorManagerLabels.no;
                                    windowsMessage.BT_NoOrRetry.Click += BT_NoOrRetry_Click;
                                    windowsMessage.SetOnlyCloseProperty();
                                    windowsMessage.OpenWindow();
                                }
                                else
                                {
                                    msgText = MainWindow.translatorManager.translatorManagerMessages.messageAttentionNbInstance;
                                    msgContent = MainWindow.translatorManager.translatorManagerTitle.attention;
                                    windowsMessage = new WD_Message();
                                    windowsMessage.LA_TitleTransfertDiagnostic.Content = msgContent;
                                    windowsMessage.TB_Title.Text = msgText;
                                    windowsMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                                    windowsMessage.SetOnlyCloseProperty();
                                    windowsMessage.OpenWindow();
                                    // When the count check refuses the change, the fields are put
                                    // back to the stored peripheral's values.
                                    CB_ref.Text = MainWindow.listRoomController.room.peripherals[index].reference;
                                    TB_ID.Text = MainWindow.listRoomController.room.peripherals[index].id;
                                    TB_Information.Text = MainWindow.listRoomController.room.peripherals[index].info;
                                }
                            }
                            else
                            {
                                windowWait.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.titleColumn2Link, MainWindow.translatorManager.translatorManagerMessages.messageSavePeripheral);

                                List<object> listArg = new List<object>();
                                buildListArgument(true, out listArg);

                                bwSave.RunWorkerAsync(listArg);
                            }
                        }
                        else
                        {
                            windowWait.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.titleColumn2Link, MainWindow.translatorManager.translatorManagerMessages.messageSavePeripheral);
                            // When a new-device save path reaches here with a known index, the
                            // existing database row is deleted first so the worker can recreate it
                            // as a new peripheral.
                            if (index >= 0)
                            {
                                DataAccessTool.DeletePeripheral(MainWindow.listRoomController.room.peripherals[index].peripheralId);
                            }

                            List<object> listArg = new List<object>();
                            buildListArgument(false, out listArg);

                            bwSave.RunWorkerAsync(listArg);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
                // After an unexpected error the save worker is disposed, so no further save can
                // start from this window.
                Dispose();
            }

            return valid;
        }
        /// <summary>
        /// Returns false and shows a message when the description is already used by another
        /// peripheral in the room. For a new device it also rejects the names reserved for the
        /// virtual keycard, PMS, external scenario and scheduler.
        /// </summary>
        private void TestIfNameAlreadyExists(string namePeripheral, int index, out bool valid)
        {
            valid = true;
            try
            {
                if (index == -1)
                {
                    if (namePeripheral == MainWindow.translatorManager.translatorManagerVariables.virtualKeycard.name || namePeripheral == MainWindow.translatorManager.translatorManagerVariables.pms.name || namePeripheral == MainWindow.translatorManager.translatorManagerVariables.externalScenario.name || namePeripheral == MainWindow.translatorManager.translatorManagerVariables.scheduler.name)
                    {
                        valid = false;
                    }
                    foreach (AProject.Peripheral phe in MainWindow.listRoomController.room.peripherals)
                    {
                        if (phe.info == namePeripheral)
                        {
                            valid = false;
                        }
                    }

                    if (valid == false)
                    {
                        windowsMessage = new WD_Message();
                        windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.attention;
                        windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageAttentionNameAlreadyExists;
                        windowsMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                        windowsMessage.SetOnlyCloseProperty();
                        windowsMessage.OpenWindow();
                    }
                }
                else
                {
                    foreach (AProject.Peripheral phe in MainWindow.listRoomController.room.peripherals)
                    {
                        // When editing, peripherals whose description equals the edited one's are
                        // skipped, so keeping the same name is not treated as a duplicate.
                        if (phe.info != MainWindow.listRoomController.room.peripherals[index].info)
                        {
                            if (phe.info == namePeripheral)
                            {
                                valid = false;
                                windowsMessage = new WD_Message();
                                windowsMessage.LA_TitleTransfertDiagnostic.Content = MainWindow.translatorManager.translatorManagerTitle.attention;
                                windowsMessage.TB_Title.Text = MainWindow.translatorManager.translatorManagerMessages.messageAttentionNameAlreadyExists;
                                windowsMessage.TB_Title.Margin = new Thickness(-22, 5, 10, 10);
                                windowsMessage.SetOnlyCloseProperty();
                                windowsMessage.OpenWindow();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        private void BT_NoOrRetry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Choosing "no" puts the reference selection back to the peripheral's current
                // reference.
                CB_ref.SelectedItem = MainWindow.listRoomController.room.peripherals[index].reference;
                windowsMessage.SetOnlyCloseProperty();
                windowsMessage.Close();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        private void BT_YesOne_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button button = (System.Windows.Controls.Button)sender;
            try
            {
                // The index is read back from the button name set in Save.
                int indexTemp = Convert.ToInt32(button.Name.Replace("BT_CloseOrIgnoreOrYes", ""));
                string nameP = MainWindow.listRoomController.room.peripherals[indexTemp].info;
                // The peripheral is located again by description, in case its position in the list
                // has changed since the dialog opened.
                int iPeripheral = MainWindow.listRoomController.room.peripherals.FindIndex(delegate (AProject.Peripheral p)
                {
                    return p.info == nameP;
                });
                List<object> listArg = new List<object>();
                listArg.Add(false);
                listArg.Add(iPeripheral);

                // The old device is deleted before the worker adds its replacement, and the
                // replacement is added as a new peripheral.
                MainWindow.listRoomController.menu.stepsForARoom.peripherals.DeletePeripheral(listArg);
                windowWait.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.titleColumn2Link, MainWindow.translatorManager.translatorManagerMessages.messageSavePeripheral);

                List<object> listArgument = new List<object>();
                buildListArgument(false, out listArgument);

                bwSave.RunWorkerAsync(listArgument);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
            finally
            {
                // The worker is disposed in finally even though RunWorkerAsync has just started
                // it; its completion handler still runs.
                Dispose();
            }
        }

        /// <summary>
        /// Builds one peripheral from the product database, adds it to the room and saves it.
        /// Returns the new list index, or -1 if it was not added. resultValue is 0 when refused for
        /// lack of instances, 1 when added, and THREAD_ERROR on an exception.
        /// </summary>
        private int AddPeripheral(out int resultValue, string cbRef, string infoName, string identifiant, int parentIndex)
        {
            int indexPeripheral = -1;
            resultValue = 0; // valeur erreur
            try
            {
                string nomMontObi = "";
                string nomMontRH = "";
                index = -1;

                // TranslateMechanical maps the displayed, translated name back to the reference
                // stored in the database.
                MainWindow.translatorManager.TranslateMechanical(out nomMontRH, cbRef); //name into bdd
                System.Data.SQLite.SQLiteDataReader reader = MainWindow.bddProducts.Command("Select t.type_In, t.type_Descriptor, m.media_Descriptor, r.reference_Nb From reference as r LEFT JOIN type_has_reference as thr ON r.reference_Id = thr.reference_Id LEFT JOIN type as t ON t.type_Id = thr.type_Id LEFT JOIN media as m ON m.media_Id = t.media_Id Where r.reference_Ref='" + nomMontRH.Replace("'", "''") + "'");

                peripheral = new AProject.Peripheral();
                peripheral.id = identifiant;
                peripheral.info = infoName.TrimEnd();
                AProject.PeripheralUnit periphUnits = new AProject.PeripheralUnit();

                // If the reference matches several type rows, each row overwrites the previous
                // one, so the last row read wins.
                while (reader.Read())
                {
                    peripheral.media = (MediaType)Enum.Parse(typeof(MediaType), reader["media_Descriptor"].ToString());
                    peripheral.reference = cbRef;
                    
                    peripheral.parentIndex = parentIndex;

                    periphUnits.unitOffset = 0;
                    // nbOfUnits stays -1 when the reference has no unit count, and the unit offset
                    // is only computed when it has one.
                    periphUnits.nbOfUnits = -1;
                    if (reader["reference_Nb"].ToString() != "")
                    {
                        periphUnits.nbOfUnits = Convert.ToInt32(reader["reference_Nb"].ToString());
                        periphUnits.unitOffset = SomeUtilities.GetUnitOffset4Reference(peripheral.reference);
                    }
                    peripheral.periphUnits = periphUnits;
                    peripheral.InputOrOutput = (TypeInOut)Enum.Parse(typeof(TypeInOut), reader["type_In"].ToString());
                    peripheral.listinput = new List<AProject.Instance>();
                    peripheral.listOutput = new List<AProject.Output>();
                    peripheral.listPositionInRc = new List<AProject.Instance>();
                    peripheral.listObjectObi = new List<AProject.ObjectSCS>();
                    peripheral.flowControllerId = MainWindow.listRoomController.room.ElementId;
                    Enum.TryParse(reader["type_Descriptor"].ToString(), out peripheral.type);
                }

                string nameObjet = "";
                string objet_Id = "";
                bool theUseCase = true;

                System.Data.SQLite.SQLiteDataReader readerObject = MainWindow.bddProducts.Command(@"
                    Select 
                        o.objet_Nom, o.objet_Id 
                    From 
                        objet_has_reference as ohr 
                        LEFT JOIN objet as o ON o.objet_Id = ohr.object_Id 
                        LEFT JOIN reference as r ON r.reference_Id = ohr.reference_Id 
                     WHERE 
                        reference_Ref='" + nomMontRH.Replace("'", "''") + "' AND object_Id!=''");
                if (readerObject.HasRows)
                {
                    while (readerObject.Read())
                    {
                        nameObjet = readerObject["objet_Nom"].ToString();
                        objet_Id = readerObject["objet_Id"].ToString();

                        // Here the "F411/2 Shutter" case is first forced to the actuator object
                        // and then overridden by the shutter rule below it; sensors always use the
                        // detection object.
                        if (nomMontRH == "003844" || nomMontRH == "F411/4" || nomMontRH == "F411/2 Shutter" || nomMontRH == "003842" || nomMontRH == "F411/2" || nomMontRH == "F411U2" || nomMontRH == "003848" || nomMontRH == "F411/1N" || nomMontRH == "F411U1" || nomMontRH == "003847")
                        {
                            nameObjet = "OBJECT_OUTPUT_ACTUATOR_SCS";
                            objet_Id = "8";
                        }
                        if (nomMontRH == "F411/2 Shutter" || nomMontRH == "003842 Shutter" || nomMontRH == "F411/4 Shutter" || nomMontRH == "003844 Shutter")
                        {
                            nameObjet = "OBJECT_OUTPUT_SHUTTER_SCS";
                            objet_Id = "10";
                        }
                        if (peripheral.type == PeripheralType.Sensor)
                        {
                            nameObjet = "OBJECT_INPUT_DETECTION_SCS";
                            objet_Id = "17";
                        }
                    }
                }
                peripheral.listParameters = KOParameters.getParameterList4Reference(MainWindow.bddProducts, nomMontRH, peripheral.type);

                if (peripheral.type != PeripheralType.ActuatorThermostat)
                {
                    MainWindow.listRoomController.menu.projet.VerifIfNbInstanceDispoInfNbInstanceProduct(nameObjet, periphUnits.nbOfUnits, out theUseCase);
                }
                peripheral.infoThermo = new AProject.Thermo();
                if (theUseCase)
                {
                    MediaType temp = MediaType.ROOMCONTROLLER;
                    if (!string.IsNullOrEmpty(peripheral.media.ToString()))
                    {
                        temp = peripheral.media;
                    }
                    string groupAdd = "";
                    string individualAdd = "";
                    if (temp == MediaType.MECHANICAL)
                    {
                        MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(peripheral.reference, out groupAdd, out individualAdd);
                    }

                    // The new index is the current count, so it is taken before the peripheral is
                    // added to the list below.
                    indexPeripheral = MainWindow.listRoomController.room.peripherals.Count();
                    peripheral.indexPeripheral = indexPeripheral;
                    if (peripheral.InputOrOutput == TypeInOut.In)
                    {
                        GetInstanceInput(peripheral, out peripheral.listinput);
                        if (peripheral.media == MediaType.MECHANICAL)
                        {
                            GetListPositionInRc(peripheral, out peripheral.listPositionInRc);
                        }

                        if (peripheral.media != MediaType.MECHANICAL)
                        {
                            peripheral.listObjectObi = MainWindow.fileObiRC.BuildingFile(nomMontRH, nomMontObi, peripheral);
                        }
                    }
                    if (peripheral.InputOrOutput == TypeInOut.Out)
                    {
                        GetInstanceInputForOutput(peripheral, out peripheral.listinput);
                        GetListOutput(peripheral, out peripheral.listOutput);
                        if (peripheral.type.IsThermostatSlaveOrMaster())
                        {
                            peripheral.infoThermo.coolingType = "";
                            peripheral.infoThermo.heatingType = "";
                            // A master thermostat's zone is its first input instance number plus
                            // one; a slave thermostat uses 0.
                            peripheral.infoThermo.z = peripheral.type == PeripheralType.Thermostat ? Convert.ToInt32(peripheral.listinput[0].numInstance) + 1 : 0;

                            peripheral.infoThermo.listActuatorSetting = new List<AProject.ActuatorPumpSetting>();
                            // Nine actuator slots, numbered 1 to 9, are created, all unassigned
                            // (-1).
                            for (int j = 1; j < 10; j++)
                            {
                                AProject.ActuatorPumpSetting actu = new AProject.ActuatorPumpSetting();
                                actu.n = j; // numero du peripherique
                                actu.actuatorId = -1; // valeur par defaut aucun actionneur
                                actu.typeActuatorPump = ModeOfUse.Actuator;
                                peripheral.infoThermo.listActuatorSetting.Add(actu);
                            }

                            peripheral.infoThermo.listPumpSetting = new List<AProject.ActuatorPumpSetting>();
                            for (int j = 1; j < 10; j++)
                            {
                                AProject.ActuatorPumpSetting pump = new AProject.ActuatorPumpSetting();
                                pump.n = j; // numero du peripherique
                                pump.actuatorId = -1; // valeur par defaut aucun actionneur
                                pump.typeActuatorPump = ModeOfUse.Pump;
                                peripheral.infoThermo.listPumpSetting.Add(pump);
                            }
                            if (peripheral.type == PeripheralType.Thermostat)
                            {
                                peripheral.infoThermo.settingThermo = new List<AProject.ThermoSetting>();
                                System.Data.SQLite.SQLiteDataReader readerObjectKO = MainWindow.bddProducts.Command(@"
                                    SELECT 
                                        p.* 
                                    FROM 
                                        objetOrKo_has_parametre as ohp
                                        LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id
                                    WHERE 
                                        ohp.objet_Id =" + objet_Id + " AND p.IsModified=1");
                                if (readerObjectKO.HasRows)
                                {
                                    while (readerObjectKO.Read())
                                    {
                                        AProject.ThermoSetting value = new AProject.ThermoSetting();
                                        int.TryParse(readerObjectKO["parametre_Index"].ToString(), out value.index);
                                        if (value.index == 1 | value.index == 2 || value.index == 3 || value.index == 4 || value.index == 5 || value.index == 21 || value.index == 22 || value.index == 23 || value.index == 24 || value.index == 25)
                                        {
                                            // Parameters at these indexes are stored at half their
                                            // database default, using integer division; for
                                            // example, 45 becomes 22.
                                            value.value = (Convert.ToInt32(readerObjectKO["parametre_DefaultValue"].ToString()) / 2).ToString();
                                        }
                                        else
                                        {
                                            value.value = readerObjectKO["parametre_DefaultValue"].ToString();
                                        }
                                        peripheral.infoThermo.settingThermo.Add(value);
                                    }
                                }
                            }
                            else if (peripheral.type == PeripheralType.ThermostatSlave)
                            {
                                peripheral.infoThermo.settingThermoSlave = new List<AProject.ThermoSlaveSetting>();
                                System.Data.SQLite.SQLiteDataReader readerObjectKO = MainWindow.bddProducts.Command(@"
                                    SELECT 
                                        p.* 
                                    FROM 
                                        objetOrKo_has_parametre as ohp
                                        LEFT JOIN parametre p ON ohp.parametre_Id= p.parametre_Id
                                    WHERE 
                                        ohp.ko_id = 29 AND p.IsModified=1");
                                if (readerObjectKO.HasRows)
                                {
                                    while (readerObjectKO.Read())
                                    {
                                        AProject.ThermoSlaveSetting value = new AProject.ThermoSlaveSetting();
                                        int.TryParse(readerObjectKO["parametre_Index"].ToString(), out value.index);
                                        value.value = readerObjectKO["parametre_DefaultValue"].ToString();
                                        peripheral.infoThermo.settingThermoSlave.Add(value);
                                    }
                                }
                            }
                        }

                        if (peripheral.reference == "003842" || Extension.IsThermostatMaster(peripheral.type) || peripheral.reference == "F411/2" || peripheral.reference == "F411U2" || peripheral.reference == "003848" || peripheral.reference == "003844" || peripheral.reference == "F411/1N" || peripheral.reference == "F411/4" || peripheral.reference == "F411U1" || peripheral.reference == "003847")
                        {
                            nomMontObi = ModeOfUse.Actuator.ToString();
                            peripheral.listObjectObi = MainWindow.fileObiRC.BuildingFile(peripheral.reference, nomMontObi, peripheral);
                        }
                        else if (peripheral.type.IsThermostatSlave())
                        {
                            nomMontObi = ModeOfUse.Actuator.ToString();
                            peripheral.listObjectObi = MainWindow.fileObiRC.BuildingFileThermostatSlave(peripheral.reference, nomMontObi, peripheral);
                        }
                        else if (peripheral.reference == "003842 Shutter" || peripheral.reference == "F411/2 Shutter" || peripheral.reference == "F411/4 Shutter" || peripheral.reference == "003844 Shutter")
                        {
                            nomMontObi = ModeOfUse.Shutter.ToString();
                            peripheral.listObjectObi = MainWindow.fileObiRC.BuildingFileShutter(peripheral.reference, nomMontObi, peripheral);
                        }
                        else
                        {
                            nomMontObi = ModeOfUse.Actuator.ToString();
                            peripheral.listObjectObi = MainWindow.fileObiRC.BuildingFile(peripheral.reference, nomMontObi, peripheral);
                        }
                    }
                    if (peripheral.InputOrOutput == TypeInOut.InOut)
                    {
                        GetInstanceInput(peripheral, out peripheral.listinput);
                        GetListOutput(peripheral, out peripheral.listOutput);

                        peripheral.listObjectObi = MainWindow.fileObiRC.BuildingFile(peripheral.reference, nomMontObi, peripheral);
                    }

                    if (peripheral.reference.Contains("Shutter"))
                    {
                        // Shutter references occupy two outputs per unit, so the stored count is
                        // doubled; for example, 2 units become 4.
                        peripheral.periphUnits.nbOfUnits = periphUnits.nbOfUnits * 2;
                    }

                    // The peripheral is added to the room list before saving, because
                    // SaveInBddPeripheral with index -1 saves the last peripheral in the list.
                    MainWindow.listRoomController.room.peripherals.Add(peripheral);
                    MainWindow.listRoomController.menu.stepsForARoom.peripherals.nbPerpheral++;
                    SaveInBddPeripheral(index);
                    resultValue = 1; // valeur good add
                }
                else
                {

                    msgText = MainWindow.translatorManager.translatorManagerMessages.messageAttentionNbInstance;
                    msgContent = MainWindow.translatorManager.translatorManagerTitle.attention;
                }

            }
            catch (Exception ex)
            {
                resultValue =(int) EnumThread.THREAD_ERROR;
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }

            return indexPeripheral;
        }
        /// <summary>
        /// Calls ActuToShutter on the type returned by WD_SettingPeripheral.GetTypeWindow, through
        /// reflection, passing the peripheral and index.
        /// </summary>
        public static void ActuToShutter2(AProject.Peripheral per, int i)
        {
            try
            {
                #region Call ActuToShutter by reflection

                Type type = WD_SettingPeripheral.GetTypeWindow();

                System.Reflection.ConstructorInfo constructor = type.GetConstructor(System.Type.EmptyTypes);

                System.Reflection.MethodInfo info = type.GetMethod("ActuToShutter");

                if (info.IsStatic)
                {
                    info.Invoke(null, new object[] { per, i });
                }
                else
                {
                    info.Invoke(constructor.Invoke(null), new object[] { per, i });
                }

                #endregion
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        private void GetListOutput(AProject.Peripheral peripheral, out List<AProject.Output> listOutput)
        {
            listOutput = new List<AProject.Output>();
            try
            {
                System.Data.SQLite.SQLiteDataReader readerObject = MainWindow.bddProducts.Command("Select t.type_Descriptor FROM reference as r LEFT JOIN type_has_reference as thr ON thr.reference_Id = r.reference_Id LEFT JOIN type as t ON thr.type_Id = t.type_Id LEFT JOIN objet_has_reference as ohr ON ohr.reference_Id = r.reference_Id LEFT JOIN objet as o ON ohr.object_Id = o.objet_Id WHERE reference_Ref='" + peripheral.reference.Replace("'", "''") + "' AND object_Id!='' ORDER by t.type_Descriptor DESC LIMIT 0,1");
                while (readerObject.Read())
                {
                    // For shutters the unit count is doubled here as well, to build one output per
                    // relay.
                    AProject.PeripheralUnit units = peripheral.periphUnits;
                    if (peripheral.reference.Contains("Shutter"))
                    {
                        units.nbOfUnits *= 2;
                    }

                    for (int j = 0; j < units.nbOfUnits; j++)
                    {
                        AProject.Output output = new AProject.Output();
                        output.number = "S" + j.ToString();
                        output.name = MainWindow.translatorManager.translatorManagerVariables.nameOutput + j.ToString();
                        // Output j takes input instance j, so the input list must already hold at
                        // least as many entries as there are outputs.
                        output.instance = peripheral.listinput[j];
                        if (peripheral.reference == "F411/2 Shutter" || peripheral.reference == "003842 Shutter" || peripheral.reference == "003844 Shutter" || peripheral.reference == "F411/4 Shutter")
                        {
                            // For shutter references, the odd outputs (1 and 3) are cleared of
                            // their instance number; the even outputs carry the shutter.
                            if (j == 1 || j == 3)
                            {
                                output.instance.numInstance = "";
                            }
                        }
                        output.indexPeripheral = peripheral.peripheralId;

                        if (peripheral.reference == "003842" || peripheral.reference == "F411/2" || peripheral.reference == "F411U2" || peripheral.reference == "003848" || peripheral.reference == "003844" || peripheral.reference == "F411/1N" || peripheral.reference == "F411/4" || peripheral.reference == "F411U1" || peripheral.reference == "003847")
                        {
                            output.choiceOfModeOfUse = ModeOfUse.Actuator.ToString();
                        }
                        else if (peripheral.reference == "F411/2 Shutter" || peripheral.reference == "003842 Shutter" || peripheral.reference == "003844 Shutter" || peripheral.reference == "F411/4 Shutter")
                        {
                            // Even shutter outputs are used as Shutter and odd ones as Actuator.
                            if (j % 2 == 0)
                            {
                                output.choiceOfModeOfUse = ModeOfUse.Shutter.ToString();
                            }
                            else
                            {
                                output.choiceOfModeOfUse = ModeOfUse.Actuator.ToString();
                            }
                        }
                        else
                        {
                            if (readerObject["type_Descriptor"].ToString() == PeripheralType.IndicatorMrDnd.ToString() || readerObject["type_Descriptor"].ToString() == PeripheralType.IndicatorMrDndRfid.ToString())
                            {
                                output.choiceOfModeOfUse = ModeOfUse.Service.ToString();
                            }
                            else
                            {
                                output.choiceOfModeOfUse = readerObject["type_Descriptor"].ToString();
                            }
                        }

                        int foundP = MainWindow.listRoomController.room.peripherals.FindIndex(delegate (AProject.Peripheral p)
                        {
                            return p.info == peripheral.info;
                        });

                        // A peripheral that is not yet in the room list gets the index it will
                        // take when added, which is the current count.
                        if (foundP == -1)
                        {
                            foundP = MainWindow.listRoomController.room.peripherals.Count();
                        }

                        output.indexPeripheral = foundP;
                        listOutput.Add(output);

                    }
                }
            }

            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        private void GetInstanceInputForOutput(AProject.Peripheral peripheral, out List<AProject.Instance> listinstance)
        {
            listinstance = new List<AProject.Instance>();
            try
            {
                string nomMontRH = peripheral.reference;
                string nomMontObi = "";
                System.Data.SQLite.SQLiteDataReader readerObject = MainWindow.bddProducts.Command("Select o.objet_Nom From objet_has_reference as ohr LEFT JOIN objet as o ON o.objet_Id = ohr.object_Id LEFT JOIN reference as r ON r.reference_Id = ohr.reference_Id WHERE reference_Ref='" + nomMontRH.Replace("'", "''") + "' AND object_Id!=''");
                if (readerObject.HasRows)
                {
                    while (readerObject.Read())
                    {

                        nomMontObi = readerObject["objet_Nom"].ToString();
                        if (nomMontRH == "003844" || nomMontRH == "F411/4" || nomMontRH == "003842" || nomMontRH == "F411/2" || nomMontRH == "F411U2" || nomMontRH == "003848" || nomMontRH == "F411/1N" || nomMontRH == "F411U1" || nomMontRH == "003847")
                        {
                            nomMontObi = "OBJECT_OUTPUT_ACTUATOR_SCS";
                        }
                        else if (nomMontRH == "F411/2 Shutter" || nomMontRH == "003842 Shutter" || nomMontRH == "F411/4 Shutter" || nomMontRH == "003844 Shutter")
                        {
                            nomMontObi = "OBJECT_OUTPUT_SHUTTER_SCS";
                        }
                    }
                }

                // A thermostat interface gets a single instance; any other device gets one
                // instance per output, and twice as many for shutters.
                if (nomMontObi != "OBJECT_THERMOSTAT_INTERFACE_SCS")
                {
                    int nbOutput = peripheral.periphUnits.nbOfUnits;
                    if (peripheral.reference.Contains("Shutter"))
                    {
                        nbOutput *= 2;
                    }

                    for (int j = 0; j < nbOutput; j++)
                    {
                        AProject.Instance instance = new AProject.Instance();
                        instance.name = MainWindow.translatorManager.translatorManagerVariables.nameOutput + j.ToString();

                        if (nomMontRH == "F411/2 Shutter" || nomMontRH == "003842 Shutter")
                        {
                            // On two-gang shutter references, the second output always uses
                            // instance "1"; on four-gang references only outputs 0 and 2 get a new
                            // instance, and the others keep an empty number.
                            if (j == 1)
                            {
                                instance.numInstance = "1";
                            }
                            else
                            {
                                instance.numInstance = MainWindow.listRoomController.menu.projet.getInstance(nomMontObi).ToString();
                            }
                        }
                        else if (nomMontRH == "F411/4 Shutter" || nomMontRH == "003844 Shutter")
                        {
                            if (j == 0 || j == 2)
                            {
                                instance.numInstance = MainWindow.listRoomController.menu.projet.getInstance(nomMontObi).ToString();
                            }
                        }
                        else
                        {
                            instance.numInstance = MainWindow.listRoomController.menu.projet.getInstance(nomMontObi).ToString();
                        }

                        instance.isOccupied = false;
                        instance.isOccupiedLong = false;
                        instance.isOccupiedRelease = false;
                        instance.isOccupiedShort = false;
                        instance.isOccupiedToggle1 = false;
                        instance.isOccupiedToggle2 = false;
                        instance.IsInScenario = false;
                        listinstance.Add(instance);
                    }
                }
                else
                {
                    AProject.Instance instance = new AProject.Instance();
                    instance.numInstance = MainWindow.listRoomController.menu.projet.getInstance(nomMontObi).ToString();
                    instance.name = MainWindow.translatorManager.translatorManagerVariables.nameOutput + instance.numInstance;
                    instance.isOccupied = false;
                    instance.isOccupiedLong = false;
                    instance.isOccupiedRelease = false;
                    instance.isOccupiedShort = false;
                    instance.isOccupiedToggle1 = false;
                    instance.isOccupiedToggle2 = false;
                    instance.IsInScenario = false;
                    listinstance.Add(instance);
                }

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        private void GetListPositionInRc(AProject.Peripheral peripheral, out List<AProject.Instance> listPositionInRc)
        {
            listPositionInRc = new List<AProject.Instance>();
            try
            {
                for (int j = 0; j < peripheral.periphUnits.nbOfUnits; j++)
                {
                    // Mechanical devices take free input slots of the room controller, which is
                    // always peripheral 0, and mark them as occupied.
                    ChangeTheInstanceInRc(MainWindow.listRoomController.room.peripherals[0].listinput, peripheral, listPositionInRc, j);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        private void GetInstanceInput(AProject.Peripheral peripheral, out List<AProject.Instance> listinstance)
        {
            string nomMontRH = peripheral.reference;
            listinstance = new List<AProject.Instance>();
            try
            {
                string nomMontObi = "";
                string nomMontRHTemp = "";
                MainWindow.translatorManager.TranslateMechanical(out nomMontRHTemp, nomMontRH);
                System.Data.SQLite.SQLiteDataReader readerObject = MainWindow.bddProducts.Command("Select o.objet_Nom From objet_has_reference as ohr LEFT JOIN objet as o ON o.objet_Id = ohr.object_Id LEFT JOIN reference as r ON r.reference_Id = ohr.reference_Id WHERE reference_Ref='" + nomMontRHTemp.Replace("'", "''") + "' AND object_Id!=''");
                if (readerObject.HasRows)
                {
                    while (readerObject.Read())
                    {
                        nomMontObi = readerObject["objet_Nom"].ToString();
                    }
                }

                if (peripheral.type == PeripheralType.Sensor)
                {
                    nomMontObi = "OBJECT_INPUT_DETECTION_SCS";
                }

                if (nomMontObi != "OBJECT_THERMOSTAT_INTERFACE_SCS")
                {
                    System.Data.SQLite.SQLiteDataReader reader2 = MainWindow.bddProducts.Command("Select i.* From reference_has_instance as rhi LEFT JOIN reference as r ON r.reference_Id = rhi.reference_Id LEFT JOIN instance as i ON i.instance_Id = rhi.instance_Id Where reference_Ref='" + nomMontRHTemp.Replace("'", "''") + "'");
                    if (reader2.HasRows)
                    {
                        int i = 0;
                        while (reader2.Read())
                        {
                            AProject.Instance instance = new AProject.Instance();
                            instance.name = reader2["instance_Nom"].ToString();
                            // A "B" instance that directly follows a non-"B" instance shares that
                            // instance's number, so an A/B pair uses one instance number. Two "B"
                            // entries in a row each get a new number.
                            if (instance.name.Contains("B") && listinstance.Count != 0)
                            {
                                if (listinstance[i - 1].name.Contains("B"))
                                {
                                    instance.numInstance = MainWindow.listRoomController.menu.projet.getInstance(nomMontObi).ToString();
                                }
                                else
                                {
                                    instance.numInstance = listinstance[i - 1].numInstance;
                                }
                            }
                            else
                            {
                                instance.numInstance = MainWindow.listRoomController.menu.projet.getInstance(nomMontObi).ToString();
                            }
                            instance.isOccupied = false;
                            instance.isOccupiedLong = false;
                            instance.isOccupiedRelease = false;
                            instance.isOccupiedShort = false;
                            instance.isOccupiedToggle1 = false;
                            instance.isOccupiedToggle2 = false;
                            instance.IsInScenario = false;
                            instance.peripheralId = peripheral.peripheralId;
                            listinstance.Add(instance);
                            i++;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        /// <summary>
        /// Replaces the peripheral at the index with a copy that carries the new reference,
        /// identifier and description while keeping its inputs, outputs and objects. Supervisions
        /// that referred to the old description are renamed to the new one, both in memory and in
        /// the database.
        /// </summary>
        private void UpdatePeripheral(out int resultValue, int index, string cbRef, string infoName, string identifiant)
        {
            resultValue = (int)EnumThread.IN_EXECUTION; // valeur erreur
            try
            {
                AProject.Peripheral peripheralTemp = MainWindow.listRoomController.room.peripherals[index];
                peripheral = new AProject.Peripheral();
                peripheral.peripheralId = peripheralTemp.peripheralId;
                peripheral.id = identifiant;
                peripheral.info = infoName.TrimEnd();
                peripheral.InputOrOutput = peripheralTemp.InputOrOutput;
                peripheral.listinput = peripheralTemp.listinput;
                peripheral.listObjectObi = peripheralTemp.listObjectObi;
                peripheral.listOutput = peripheralTemp.listOutput;
                peripheral.listPositionInRc = peripheralTemp.listPositionInRc;
                peripheral.media = peripheralTemp.media;
                peripheral.periphUnits = peripheralTemp.periphUnits;
                peripheral.reference = cbRef;
                peripheral.indexPeripheral = peripheralTemp.indexPeripheral;
                peripheral.parentIndex = peripheralTemp.parentIndex;
                peripheral.type = peripheralTemp.type;
                peripheral.infoThermo = peripheralTemp.infoThermo;
                peripheral.flowControllerId = MainWindow.listRoomController.room.ElementId;

                // The peripheral is removed and reinserted at the same position, so the list
                // indexes of the other peripherals do not change.
                MainWindow.listRoomController.room.peripherals.RemoveAt(index);
                MainWindow.listRoomController.room.peripherals.Insert(index, peripheral);

                resultValue = (int)EnumThread.THREAD_ENDED; // valeur good add
                List<AProject.ModuleValueSupervision> ValueModuleSupervisionListNew = new List<AProject.ModuleValueSupervision>();
                foreach (AProject.ModuleValueSupervision moduleValueSuper in MainWindow.listRoomController.room.supervisions)
                {
                    AProject.ModuleValueSupervision moduleValueSuperTemp = moduleValueSuper;
                    AProject.ModuleValueSupervision moduleValue;
                    moduleValue = new AProject.ModuleValueSupervision();
                    moduleValue.supervisionId = moduleValueSuperTemp.supervisionId;
                    moduleValue.modeName = moduleValueSuperTemp.modeName;
                    moduleValue.eventTriggerRelease.triggerEventName = moduleValueSuperTemp.eventTriggerRelease.triggerEventName;
                    moduleValue.eventTriggerRelease.triggerEventNameIds = moduleValueSuperTemp.eventTriggerRelease.triggerEventNameIds;
                    moduleValue.eventTriggerRelease.triggerEventNameModule = moduleValueSuperTemp.eventTriggerRelease.triggerEventNameModule;
                    moduleValue.eventTriggerRelease.triggerSelectedPosition = moduleValueSuperTemp.eventTriggerRelease.triggerSelectedPosition;
                    moduleValue.eventTriggerRelease.releaseEventName = moduleValueSuperTemp.eventTriggerRelease.releaseEventName;
                    moduleValue.eventTriggerRelease.releaseEventNameIds = moduleValueSuperTemp.eventTriggerRelease.releaseEventNameIds;
                    moduleValue.eventTriggerRelease.releaseEventNameModule = moduleValueSuperTemp.eventTriggerRelease.releaseEventNameModule;
                    moduleValue.eventTriggerRelease.releaseSelectedPosition = moduleValueSuperTemp.eventTriggerRelease.releaseSelectedPosition;
                    if (peripheralTemp.info == moduleValueSuperTemp.value)
                    {
                        moduleValue.value = peripheral.info;

                        DataAccessTool.UpdateSupervision(moduleValue.supervisionId,
                                                          MainWindow.listRoomController.room.ElementId,
                                                          moduleValue.modeName.ToString(),
                                                          moduleValue.value,
                                                          moduleValue.eventTriggerRelease.triggerEventName,
                                                          moduleValue.eventTriggerRelease.triggerEventNameIds,
                                                          moduleValue.eventTriggerRelease.triggerEventNameModule,
                                                          moduleValue.eventTriggerRelease.triggerSelectedPosition,
                                                          moduleValue.eventTriggerRelease.releaseEventName,
                                                          moduleValue.eventTriggerRelease.releaseEventNameIds,
                                                          moduleValue.eventTriggerRelease.releaseEventNameModule,
                                                          moduleValue.eventTriggerRelease.releaseSelectedPosition);

                    }
                    else
                    {
                        moduleValue.value = moduleValueSuperTemp.value;
                    }

                    ValueModuleSupervisionListNew.Add(moduleValue);
                }
                MainWindow.listRoomController.room.supervisions = ValueModuleSupervisionListNew;

                if (resultValue == (int)EnumThread.THREAD_ENDED)
                {
                    SaveInBddPeripheral(index);
                }
            }

            catch (Exception ex)
            {
                resultValue = (int)EnumThread.THREAD_ERROR;
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        /// <summary>
        /// A negative index means the peripheral just added to the end of the list. Peripherals
        /// with a database id are updated; the others are created along with all their child rows,
        /// and the ids returned by the database are written back into memory.
        /// </summary>
        private void SaveInBddPeripheral(int index)
        {
            try
            {
                if (index < 0)
                {
                    index = MainWindow.listRoomController.room.peripherals.Count() - 1;
                }

                AProject.Peripheral peripheralTemp = MainWindow.listRoomController.room.peripherals[index];

                MediaType temp = MediaType.ROOMCONTROLLER;
                if (!string.IsNullOrEmpty(peripheralTemp.media.ToString()))
                {
                    temp = peripheralTemp.media;
                }

                string groupAdd = "";
                string individualAdd = "";
                if (temp == MediaType.MECHANICAL)
                {
                    MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(peripheralTemp.reference, out groupAdd, out individualAdd);
                }

                string theRefOK = "";
                // This reverses the display translation back to the database codes. A bare
                // translated name, meaning a mechanical product, is saved unchanged.
                if (peripheralTemp.reference.Contains(MainWindow.translatorManager.translatorManagerVariables.singlePush.name) && peripheralTemp.reference != MainWindow.translatorManager.translatorManagerVariables.singlePush.name)
                {
                    theRefOK = peripheralTemp.reference.Replace(MainWindow.translatorManager.translatorManagerVariables.singlePush.name, "1P");
                }
                else if (peripheralTemp.reference.Contains(MainWindow.translatorManager.translatorManagerVariables.doublePush.name) && peripheralTemp.reference != MainWindow.translatorManager.translatorManagerVariables.doublePush.name)
                {
                    theRefOK = peripheralTemp.reference.Replace(MainWindow.translatorManager.translatorManagerVariables.doublePush.name, "2P");
                }
                else if (peripheralTemp.reference.Contains(MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name) && peripheralTemp.reference != MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name)
                {
                    theRefOK = peripheralTemp.reference.Replace(MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name, "1S");

                }
                else if (peripheralTemp.reference.Contains(MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name) && peripheralTemp.reference != MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name)
                {
                    theRefOK = peripheralTemp.reference.Replace(MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name, "2S");
                }
                else if (peripheralTemp.reference.Contains(MainWindow.translatorManager.translatorManagerVariables.aSwitch))
                {
                    theRefOK = peripheralTemp.reference.Replace(MainWindow.translatorManager.translatorManagerVariables.aSwitch, "6P");
                }
                else if (peripheralTemp.reference.Contains(MainWindow.translatorManager.translatorManagerVariables.aPush))
                {
                    theRefOK = peripheralTemp.reference.Replace(MainWindow.translatorManager.translatorManagerVariables.aPush, "3P");
                }
                else
                {
                    theRefOK = peripheralTemp.reference;
                }

                if (peripheralTemp.peripheralId > 0)
                {
                    DataAccessTool.UpdatePeripheral(peripheralTemp.peripheralId, peripheralTemp.info,
                                                    peripheralTemp.id,
                                                    MainWindow.listRoomController.room.ElementId,
                                                    peripheralTemp.InputOrOutput,
                                                    peripheralTemp.periphUnits,
                                                    theRefOK,
                                                    peripheralTemp.version,
                                                    index,
                                                    peripheralTemp.parentIndex,
                                                    groupAdd, individualAdd,
                                                    peripheralTemp.type);
                }
                else
                {
                    int periphId = DataAccessTool.CreatePeripheral(peripheralTemp.info,
                                                        peripheralTemp.id,
                                                        temp,
                                                        MainWindow.listRoomController.room.ElementId,
                                                        peripheralTemp.InputOrOutput,
                                                        peripheralTemp.periphUnits,
                                                        theRefOK,
                                                        peripheralTemp.version,
                                                        MainWindow.listRoomController.room.peripherals.Count() - 1,
                                                        peripheralTemp.parentIndex,
                                                        groupAdd, individualAdd,
                                                        peripheralTemp.type);

                    peripheralTemp.peripheralId = periphId;

                    peripheralTemp.listParameters = SaveAProjectParametreKOList(peripheralTemp.listParameters, peripheralTemp.peripheralId);

                    if (peripheralTemp.InputOrOutput == TypeInOut.In)
                    {
                        peripheralTemp.listinput = SaveAProjectInstanceList(peripheralTemp.listinput, peripheralTemp.peripheralId);

                        if (peripheralTemp.media == MediaType.MECHANICAL)
                        {
                            for (int j = 0; j < peripheralTemp.listPositionInRc.Count; j++)
                            {
                                AProject.Instance instance = peripheralTemp.listPositionInRc[j];
                                int instanceId = DataAccessTool.CreatePositionInRCInstance(instance.name, peripheralTemp.peripheralId, instance.isOccupied, instance.numInstance, instance.isOccupiedShort, instance.isOccupiedLong, instance.isOccupiedRelease, instance.isOccupiedToggle1, instance.isOccupiedToggle2);
                                instance.instanceId = instanceId;
                                peripheralTemp.listPositionInRc[j] = instance;
                                // Each slot used on the room controller (peripheral 0) is marked
                                // as used in the database.
                                DataAccessTool.UpdateInputInstanceInRoomController(MainWindow.listRoomController.room.peripherals[0].peripheralId, instance.name, true);
                            }
                        }
                        else
                        {
                            for (int j = 0; j < peripheralTemp.listObjectObi.Count; j++)
                            {
                                AProject.ObjectSCS obiTemp = peripheralTemp.listObjectObi[j];
                                int objectSCSId = DataAccessTool.CreateObjectObi(obiTemp.objectName, peripheralTemp.peripheralId, obiTemp.isActif);
                                obiTemp.objectSCSId = objectSCSId;

                                for (int i = 0; i < obiTemp.listeProperties.Count; i++)
                                {
                                    AProject.Property property = obiTemp.listeProperties[i];
                                    int objectSCSPropertyId = DataAccessTool.CreateObjectObiProperty(property.name, property.value, obiTemp.objectSCSId, property.isUpdate);
                                    property.propertyId = objectSCSPropertyId;
                                    obiTemp.listeProperties[i] = property;
                                }
                                peripheralTemp.listObjectObi[j] = obiTemp;
                            }
                        }
                    }

                    else if (peripheralTemp.InputOrOutput == TypeInOut.InOut)
                    {
                        peripheralTemp.listinput = SaveAProjectInstanceList(peripheralTemp.listinput, peripheralTemp.peripheralId);

                        for (int j = 0; j < peripheralTemp.listOutput.Count; j++)
                        {
                            AProject.Output output = peripheralTemp.listOutput[j];
                            output.indexPeripheral = peripheralTemp.peripheralId;
                            int outputId = DataAccessTool.CreateOutputInstance(output.name, output.number, output.choiceOfModeOfUse, peripheralTemp.peripheralId, output.instance.name, output.instance.isOccupied, output.instance.numInstance, output.instance.isOccupiedShort, output.instance.isOccupiedLong, output.instance.isOccupiedRelease, output.instance.isOccupiedToggle1, output.instance.isOccupiedToggle2);
                            output.outputId = outputId;
                            peripheralTemp.listOutput[j] = output;
                        }

                        for (int j = 0; j < peripheralTemp.listObjectObi.Count; j++)
                        {
                            List<AProject.Property> listProperties = new List<AProject.Property>();
                            AProject.ObjectSCS obiTemp = peripheralTemp.listObjectObi[j];
                            int objectSCSId = DataAccessTool.CreateObjectObi(obiTemp.objectName, peripheralTemp.peripheralId, obiTemp.isActif);
                            obiTemp.objectSCSId = objectSCSId;
                            obiTemp.listeProperties = SaveAProjectProductsSCSPropertiesList(obiTemp.listeProperties, obiTemp.objectSCSId);
                            peripheralTemp.listObjectObi[j] = obiTemp;
                        }

                    }
                    else
                    {
                        for (int j = 0; j < peripheralTemp.listinput.Count; j++)
                        {
                            AProject.Instance objectTmp = peripheralTemp.listinput[j];
                            int instanceId = DataAccessTool.CreateInputInstance(objectTmp.name, peripheralTemp.peripheralId, objectTmp.isOccupied, objectTmp.numInstance, objectTmp.isOccupiedShort, objectTmp.isOccupiedLong, objectTmp.isOccupiedRelease, objectTmp.isOccupiedToggle1, objectTmp.isOccupiedToggle2, objectTmp.IsInScenario);
                            objectTmp.instanceId = instanceId;
                            peripheralTemp.listinput[j] = objectTmp;
                        }

                        for (int j = 0; j < peripheralTemp.listOutput.Count; j++)
                        {
                            AProject.Output output = peripheralTemp.listOutput[j];
                            output.indexPeripheral = peripheralTemp.peripheralId;
                            int outputId = DataAccessTool.CreateOutputInstance(output.name, output.number, output.choiceOfModeOfUse, peripheralTemp.peripheralId, output.instance.name, output.instance.isOccupied, output.instance.numInstance, output.instance.isOccupiedShort, output.instance.isOccupiedLong, output.instance.isOccupiedRelease, output.instance.isOccupiedToggle1, output.instance.isOccupiedToggle2);
                            output.outputId = outputId;
                            peripheralTemp.listOutput[j] = output;
                        }

                        for (int j = 0; j < peripheralTemp.listObjectObi.Count; j++)
                        {
                            List<AProject.Property> listProperties = new List<AProject.Property>();
                            AProject.ObjectSCS obiTemp = peripheralTemp.listObjectObi[j];
                            int objectSCSId = DataAccessTool.CreateObjectObi(obiTemp.objectName, peripheralTemp.peripheralId, obiTemp.isActif);
                            obiTemp.objectSCSId = objectSCSId;
                            obiTemp.listeProperties = SaveAProjectProductsSCSPropertiesList(obiTemp.listeProperties, obiTemp.objectSCSId);
                            peripheralTemp.listObjectObi[j] = obiTemp;
                        }

                        if (peripheralTemp.type.IsThermostatSlaveOrMaster())
                        {
                            AProject.Thermo infoThermos = DataAccessTool.CreateThermo(peripheralTemp.infoThermo, peripheralTemp.peripheralId);
                            peripheralTemp.infoThermo = infoThermos;
                        }
                    }
                }
                MainWindow.listRoomController.room.peripherals[index] = peripheralTemp;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        private void ChangeTheInstanceInRc(List<AProject.Instance> theinstanceInRc, AProject.Peripheral peripheral, List<AProject.Instance> listPositionInRc, int j)
        {
            for (int i = 0; i < theinstanceInRc.Count; i++)
            {
                // Every unit takes the first free controller slot, and marks it as occupied so the
                // next unit takes the following free slot.
                if (!theinstanceInRc[i].isOccupied && peripheral.periphUnits.nbOfUnits == 1 || !theinstanceInRc[i].isOccupied && peripheral.periphUnits.nbOfUnits != 1 && j == 0)
                {
                    AProject.Instance instance = new AProject.Instance();
                    instance.instanceId = theinstanceInRc[i].instanceId;
                    instance.name = theinstanceInRc[i].name;
                    instance.numInstance = theinstanceInRc[i].numInstance;
                    instance.isOccupied = true;
                    listPositionInRc.Add(instance);
                    theinstanceInRc[i] = instance;
                    break;
                }
                else if (!theinstanceInRc[i].isOccupied && peripheral.periphUnits.nbOfUnits != 1 && j == 1)
                {
                    if (!theinstanceInRc[i].isOccupied)
                    {
                        AProject.Instance instance = new AProject.Instance();
                        instance.instanceId = theinstanceInRc[i].instanceId;
                        instance.name = theinstanceInRc[i].name;
                        instance.numInstance = theinstanceInRc[i].numInstance;
                        instance.isOccupied = true;
                        listPositionInRc.Add(instance);
                        theinstanceInRc[i] = instance;
                        break;
                    }
                }

            }
        }
        #endregion
        #region Event
        public void BT_Add_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                curentStep = CURRENT_STEP.SaveAndClose;
                Save();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        public void BT_AddContinue_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                curentStep = CURRENT_STEP.SaveAndContinu;
                Save();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        private void CB_ref_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                CB_ref.IsDropDownOpen = true;
                CB_ref.Items.Clear();
                if (RB_Bus.IsChecked == true)
                {
                    readerRef = MainWindow.bddProducts.Command(@"
                        Select 
                            r.* 
                        From 
                            reference as r 
                        LEFT JOIN 
                            type_has_reference as thr ON thr.reference_Id = r.reference_Id 
                        LEFT JOIN 
                            type as t ON thr.type_Id = t.type_Id Where reference_Ref LIKE '" + e.Text.Replace("'", "''") + @"%' AND reference_Visible=1 AND type_Descriptor 
                                IN ('Command','Sensor','Keycard','Actuator','Dimmer','Shutter','IndicatorMrDnd','Thermostat','ActuatorThermostat','IndicatorMrDndRfid','Luminosity','Probe','UserInterface', 'ThermostatSlave', 'ReferenceFolder') 
                        GROUP BY 
                            (reference_Id) 
                        ORDER BY 
                            reference_Ref ASC");

                    if (readerRef.HasRows)
                    {
                        while (readerRef.Read())
                        {
                            if (readerRef["reference_Ref"].ToString() != EnumClass.GetEnumDescription(RoomControllerReference.RCIP_8) && readerRef["reference_Ref"].ToString() != EnumClass.GetEnumDescription(RoomControllerReference.RCIP_12))
                            {
                                string nameReference = readerRef["reference_Ref"].ToString();
                                if (nameReference.Contains("1P")) { nameReference = nameReference.Replace("1P", MainWindow.translatorManager.translatorManagerVariables.singlePush.name); }
                                else if (nameReference.Contains("2P")) { nameReference = nameReference.Replace("2P", MainWindow.translatorManager.translatorManagerVariables.doublePush.name); }

                                if (nameReference.Contains("1S")) { nameReference = nameReference.Replace("1S", MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name); }
                                else if (nameReference.Contains("2S")) { nameReference = nameReference.Replace("2S", MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name); }
                                else if (nameReference.Contains("6P")) { nameReference = nameReference.Replace("6P", MainWindow.translatorManager.translatorManagerVariables.aSwitch); }
                                else if (nameReference.Contains("3P")) { nameReference = nameReference.Replace("3P", MainWindow.translatorManager.translatorManagerVariables.aPush); }

                                CB_ref.Items.Add(nameReference);
                            }
                        }
                    }
                }
                else
                {
                    readerRef = MainWindow.bddProducts.Command(@"Select r.* From reference as r  LEFT JOIN type_has_reference as thr ON thr.reference_Id = r.reference_Id 
                                                         LEFT JOIN type as t ON thr.type_Id = t.type_Id Where type_Descriptor IN ('Poussoir','Interrupteur')");

                    if (readerRef.HasRows)
                    {
                        while (readerRef.Read())
                        {
                            string nameReference = readerRef["reference_Ref"].ToString();
                            if (readerRef["reference_Ref"].ToString() == "Switch1") { nameReference = MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name; }
                            else if (readerRef["reference_Ref"].ToString() == "Switch2") { nameReference = MainWindow.translatorManager.translatorManagerVariables.doubleSwitch.name; }
                            else if (readerRef["reference_Ref"].ToString() == "Push1") { nameReference = MainWindow.translatorManager.translatorManagerVariables.singlePush.name; }
                            else if (readerRef["reference_Ref"].ToString() == "Push2") { nameReference = MainWindow.translatorManager.translatorManagerVariables.doublePush.name; }

                            CB_ref.Items.Add(nameReference);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        private void TB_Information_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                // Only input whose last character is a letter or a digit is accepted, and "²" is
                // refused even though it counts as a digit.
                if (char.IsNumber(e.Text, e.Text.Length - 1) || char.IsLetter(e.Text, e.Text.Length - 1))
                {
                    if (e.Text.Contains("²"))
                    {
                        e.Handled = true;
                    }
                    else
                    {
                        e.Handled = false;
                    }
                }
                else
                {

                    e.Handled = true;
                }

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        private void CB_ref_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox comboBox = (sender as ComboBox);
                if (comboBox.SelectedItem != null)
                {
                    ChangedTextInformation(comboBox.SelectedItem.ToString());
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }

        public void ChangedTextInformation(string text)
        {
            try
            {
                string typeVal = "";

                MainWindow.translatorManager.TranslateMechanical(out typeVal, text);
                System.Data.SQLite.SQLiteDataReader readerType = MainWindow.bddProducts.Command("Select t.type_Descriptor FROM reference as r LEFT JOIN type_has_reference as thr ON thr.reference_Id = r.reference_Id LEFT JOIN type as t ON thr.type_Id = t.type_Id  WHERE reference_Ref='" + typeVal.Replace("'", "''") + "' ORDER BY type_Descriptor DESC LIMIT 0,1");
                while (readerType.Read())
                {
                    string theTypeBdd = "";
                    MainWindow.translatorManager.TranslateTypeBddToLanguage(readerType["type_Descriptor"].ToString(), out theTypeBdd);

                    // When the type has no translation, "Device" is used as the prefix for the
                    // generated description.
                    theTypeBdd = theTypeBdd != "" ? theTypeBdd : "Device";


                    // The description is the translated type followed by the running peripheral
                    // count, for example "Dimmer" and 3 give "Dimmer3".
                    TB_Information.Text = theTypeBdd + (MainWindow.listRoomController.menu.stepsForARoom.peripherals.nbPerpheral);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        private static List<AProject.Property> SaveAProjectProductsSCSPropertiesList(List<AProject.Property> properties, int objectSCSId)
        {
            List<AProject.Property> listP = new List<AProject.Property>();
            try
            {
                List<AProject.Property> json = new List<AProject.Property>();
                for (int i = 0; i < properties.Count; i++)
                {
                    AProject.Property propertyTemp = new AProject.Property();
                    propertyTemp = properties[i];
                    propertyTemp.objectObiId = objectSCSId;
                    json.Add(propertyTemp);
                }
                // The properties are inserted in bulk and then read back, so the returned list
                // holds the ids assigned by the database. The list is empty if an error occurs.
                DataAccessTool.CreateBulkObjectObiProperty(json);
                listP = DataAccessTool.GetObjectObiProperties(objectSCSId);

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }

            return listP;
        }
        public static List<AProject.Instance> SaveAProjectInstanceList(List<AProject.Instance> listinput, int peripheralId)
        {
            List<AProject.Instance> listEntry = new List<AProject.Instance>();
            try
            {
                List<AProject.Instance> listE = new List<AProject.Instance>();
                foreach (AProject.Instance ins in listinput)
                {
                    AProject.Instance inputInstance = new AProject.Instance();
                    inputInstance = ins;
                    inputInstance.peripheralId = peripheralId;
                    listE.Add(inputInstance);
                }
                DataAccessTool.CreateBulkInputInstance(listE);
                // The instances are read back after the bulk insert so they carry their database
                // ids.
                listEntry = DataAccessTool.GetInputInstances(peripheralId);

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }

            return listEntry;
        }
        public static List<AProject.ParameterSetting> SaveAProjectParametreKOList(List<AProject.ParameterSetting> parameterList, int peripheralId)
        {
            try
            {
                DataAccessTool.CreateBulkParameterSettings(peripheralId, parameterList);
                // If an error occurs, an empty list is returned, which replaces the peripheral's
                // parameters.
                return DataAccessTool.GetParameterList4ItemId(peripheralId);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }

            return new List<AProject.ParameterSetting>();
        }

        private void CB_ref_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            try
            {
                ComboBox combobox = (sender as ComboBox);
                if (RB_Bus.IsChecked == true)
                {
                    if (combobox != null)
                    {
                        // Bus references are typed in upper case through the template's editable
                        // text box; mechanical names keep normal case.
                        var tb = combobox.Template.FindName("PART_EditableTextBox", combobox) as TextBox;
                        if (tb != null) tb.CharacterCasing = CharacterCasing.Upper;
                    }
                }
                else
                {
                    if (combobox != null)
                    {
                        var tb = combobox.Template.FindName("PART_EditableTextBox", combobox) as TextBox;
                        if (tb != null) tb.CharacterCasing = CharacterCasing.Normal;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        public void Dispose()
        {
            if (bwSave != null)
            {
                bwSave.Dispose();
                // Suppresses finalization of the worker object itself, not of this window.
                GC.SuppressFinalize(bwSave);
            }
        }
        private void Window_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                // Keystrokes accumulate here until a carriage return arrives; the buffer is reset
                // after every Enter, whether or not it matched.
                textInput += e.Text;
                if (e.Text == "\r")
                {

                    string nameProductWithUnitOffset = "";
                    string idProduct = "";

                    // A scan is taken as a barcode only when the buffered text, including the
                    // terminating carriage return, is exactly 27 characters long; any other length
                    // is discarded on Enter so a partial or mistyped scan never fills the fields.
                    if (textInput.Length == 27)
                    {
                        int nbCharNameDevices = 0;
                        char[] charArray = textInput.Replace("LG-", "").Replace("BT-", "").Replace("\r", "").Replace("LG", "").Replace("BT", "").ToCharArray();
                        for (int i = 0; i < charArray.Length; i++)
                        {
                            if (charArray[i].ToString() == "$")
                            {
                                nbCharNameDevices = i;
                                break;
                            }
                        }

                        // The name starts after a three character prefix, and its length is the
                        // position of the first '$' once the "LG-"/"BT-" prefix and the carriage
                        // return are stripped. For example, "LG-ABC123$..." gives a name length of
                        // 6, so Substring(3, 6) is "ABC123".
                        nameProductWithUnitOffset = textInput.Substring(3, nbCharNameDevices);
                        // The identifier is what remains after removing the name, '$', '-', the
                        // carriage return and every 'L', 'B', 'G' and 'T' character. Any of those
                        // letters inside the identifier itself are removed too.
                        idProduct = textInput.Replace(nameProductWithUnitOffset, "").Replace("$", "").Replace("L", "").Replace("B", "").Replace("-", "").Replace("G", "").Replace("T", "").Replace("\r", "");

                        // The fields are cleared before being refilled so that the
                        // SelectionChanged and binding updates start from empty values.
                        CB_ref.Text = "";
                        TB_Information.Text = "";
                        TB_ID.Text = "";

                        CB_ref.Text = nameProductWithUnitOffset;
                        ChangedListInComboBoxReference(nameProductWithUnitOffset);
                        // This runs after the list is refreshed so the generated description
                        // follows the scanned reference rather than the previously selected item.
                        ChangedTextInformation(nameProductWithUnitOffset);
                        TB_ID.Text = idProduct;

                        textInput = string.Empty;
                    }
                    else
                    {
                        textInput = string.Empty;
                    }
                }

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Alt+F4 sets the flag in Window_KeyDown, so the next Closing is cancelled once and
            // the flag cleared; only the buttons close the window through CloseWindow, which also
            // restores the owner.
            if (ALT_F4)
            {
                e.Cancel = true;
                ALT_F4 = false;
            }
            else
            {
                if (Owner != null)
                {
                    Owner.Activate();
                }
            }
        }
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The flag is only raised when an Alt key and F4 are down together at the time of the
            // KeyDown event.
            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
            {
                if (Keyboard.IsKeyDown(Key.F4))
                {
                    ALT_F4 = true;
                }
            }
        }
        #endregion
    }
    #region ValidationRules
#if false // A second Data: it hid the root Data, which holds these three properties and the rest; kept out of the build.
    /// <summary>
    /// The binding source for the three fields; it is replaced each time the form is reset.
    /// </summary>
    public class Data
    {
        public string TheIdRoomController { get; set; }
        public string TheInformation { get; set; }
        public string TheRef { get; set; }
    }
#endif
    #endregion
}
