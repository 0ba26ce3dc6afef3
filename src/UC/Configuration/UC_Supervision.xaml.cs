/*
 * Builds the supervision step of a room configuration. The current room's peripherals, outputs,
 * scenarios and stored supervision entries become SupervisionStruct rows, each with a label, a
 * group title, the choices for its combo box and a supervisable state, and the rows are shown
 * grouped by that title. Combo box handlers record picks on the rows; for the green-sensitive,
 * room-service and SOS rows a trigger/release window files pending entries in
 * listtempModuleValueSupervision. Save rebuilds room.supervisions from rows and pending entries
 * and syncs it to the database, and CreateFileEde writes a semicolon-separated EDE export.
 * LoadSupervision must fill supervisionData before Save, export or navigation, which look rows up
 * by their translated label.
 */
using static Product_Configuration_Tool.AProject;
using Microsoft.Win32;
using Product_Configuration_Tool.ClassesRessouces.Tools;
using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.UC.Menus;
using Product_Configuration_Tool.UC.Tools.Configuration;
using Product_Configuration_Tool.Windows.Configuration;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Product_Configuration_Tool.UC.Configuration
{
    /// <summary>
    /// Logique d'interaction pour UC_Supervision.xaml
    /// </summary>
    public partial class UC_Supervision : UserControl, IDisposable
    {
        /// <summary>
        /// Scratch row shared by the Load methods and both BuildListLink methods. Each block
        /// assigns a new SupervisionStruct here, fills it and adds it to supervisionData. The
        /// BuildListLink methods fill whatever row the caller has just prepared with its label, so
        /// they must be called right after that setup.
        /// </summary>
        private SupervisionStruct aSupervision;
        /// <summary>
        /// Scratch choice list that goes with aSupervision. Callers renew it before each row, and
        /// BuildListLink and BuildListLinkExternal append to whatever instance is left here. When a
        /// block does not renew it, the new row shares the previous row's instance.
        /// </summary>
        private ObservableCollection<string> observableCollection;
        /// <summary>
        /// Export stream and writer, opened by CreateFileEde and disposed in its finally block;
        /// Dispose also disposes the writer.
        /// </summary>
        private FileStream fsLog;
        private StreamWriter swLog;
        /// <summary>
        /// Default export path under the temp directory. BT_Print_Click overwrites it with the path
        /// picked in the save dialog. Inside CreateFileEde a parameter of the same name hides this
        /// field.
        /// </summary>
        private string filePath = ApplicationSettings.TempDirPath + @"\EDE.csv";
        /// <summary>
        /// Helper used to find rows by label when saving and to build the supervision map when the
        /// step is finished.
        /// </summary>
        private Supervision supervision = new Supervision();
        /// <summary>
        /// Trigger/release window created in CB_ComboBox_DropDownClosed. BT_Save_Click reads its
        /// combo boxes, so it must still point to the window whose save button was clicked.
        /// </summary>
        private WD_SupervisionEventTriggerAcquit wdSupervisionEventTriggerRelease;
        /// <summary>
        /// Entry being edited for one event-driven mode. CB_ComboBox_DropDownClosed sets it,
        /// BT_Save_Click fills its trigger/release data, and AddOrReplaceTempModuleValueSupervision
        /// files it as a pending edit.
        /// </summary>
        private ModuleValueSupervision tempModuleValueSupervision;
        /// <summary>
        /// Pending edits for greenSensitiveRc, roomServiceScs and alarmeSosScs, at most one per
        /// modeName. Save takes these ahead of the stored entries for those modes. Nothing in this
        /// control clears the list, so an edit stays pending across later saves.
        /// </summary>
        private List<ModuleValueSupervision> listtempModuleValueSupervision = new List<ModuleValueSupervision>();

        /// <summary>
        /// Rows shown in LV_Supervision and read by Save, BT_Next_Click and CreateFileEde. It is
        /// null until LoadSupervision runs, and each load replaces it with a new collection.
        /// </summary>
        public ObservableCollection<SupervisionStruct> supervisionData;

        /// <summary>
        /// Sets the localized captions and wires the Next and Previous buttons. No rows are loaded
        /// here; LoadSupervision has to be called separately before the control is used.
        /// </summary>
        public UC_Supervision()
        {
            InitializeComponent();
            LA_Name.Content = MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervision;
            LA_LibBtnNext.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelFinish;
            BT_Next.Click += new RoutedEventHandler(BT_Next_Click);
            LA_LibBtnPrevious.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelStep4;
            BT_Previous.Click += new RoutedEventHandler(BT_Previous_Click);
            LA_LibBtnPrint.Content = MainWindow.translatorManager.translatorManagerLabels.labelBtnExportEdeFile;
        }

        /// <summary>
        /// Rebuilds supervisionData from scratch by running the loaders in a fixed order: room,
        /// energy management, service, scenarios, external scenarios. It then binds the list view
        /// through a ListCollectionView grouped on Type, so rows show under their translated group
        /// titles in the order the loaders added them. An exception that escapes a loader lands
        /// here, skips the remaining loaders and leaves ItemsSource unchanged. LoadService has no
        /// catch of its own, so this can happen.
        /// </summary>
        public void LoadSupervision()
        {
            try
            {
                // A new collection on each call, so reloading discards rows and any picks that
                // Save has not yet copied into room.supervisions.
                supervisionData = new ObservableCollection<SupervisionStruct>();
                // Each loader below has its own try/catch except LoadService. A failure inside one
                // of the others drops only that loader's remaining rows.
                LoadInfoRoom();
                LoadEnergyManagement();
                LoadService();
                LoadScenario();
                LoadExternalScenario();
                // The view wraps the collection itself, so rows added later would appear without
                // rebinding. Replacing supervisionData does need a new view, which is why one is
                // built on each load.
                ListCollectionView collectionView = new ListCollectionView(supervisionData);
                // The grouping key is the Type string, so two rows share a group only when their
                // translated titles are identical.
                collectionView.GroupDescriptions.Add(new PropertyGroupDescription("Type"));
                LV_Supervision.ItemsSource = collectionView;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Adds the five room rows: presence, PMS, power circuit, lighting circuit and shutter.
        /// Each row's choices come from room peripherals and, for presence and PMS, from the stored
        /// entry for its mode. The status rule differs per row and is traced at each block. An
        /// exception stops the method: rows already added stay and the later ones are missing.
        /// </summary>
        private void LoadInfoRoom()
        {
            try
            {
                // First start the supervison of the presence
                aSupervision = new SupervisionStruct();
                aSupervision.Label = MainWindow.translatorManager.translatorManagerLabels.supervisionPresence;
                aSupervision.Type = MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervisionRoom;
                List<Peripheral> periphCards = new List<Peripheral>();

                // Every peripheral of type Keycard; their info strings become presence choices.
                periphCards = MainWindow.listRoomController.room.peripherals.FindAll(p => p.type == PeripheralType.Keycard);

                observableCollection = new ObservableCollection<string>();

                // Verify if the mode supervision exit in building supervision
                ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.presence);

                // With no stored presence entry the value is null and this branch is skipped. A
                // stored value is put first in the choices and preselected as ResultPeriphName,
                // with status supervisableOk.
                if (module.value != null)
                {
                    observableCollection.Add(module.value);
                    aSupervision.ResultPeriphName = module.value;
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supervisableOk;
                }
                // Add peripheral Card keyCard (all)
                if (MainWindow.listRoomController.room.VirtualKeycard.isActive)
                {
                    // The literal "Virtual keycard" is offered when the room's virtual keycard is
                    // active. Contains prevents a second copy when the stored value is that same
                    // text.
                    if (!observableCollection.Contains("Virtual keycard"))
                    {
                        observableCollection.Add("Virtual keycard");
                    }
                }
                // Each keycard adds its info once; a name equal to the stored value or to an
                // earlier keycard is skipped. Example: stored "KC1" and keycards "KC1" and "KC2"
                // give the choices ["KC1", "KC2"].
                foreach (var periphCard in periphCards)
                {
                    if (!observableCollection.Contains(periphCard.info))
                    {
                        observableCollection.Add(periphCard.info);
                    }
                }
                // The row keeps a reference to this collection. The collection is renewed, not
                // cleared, before the next row, so this row's choices stay intact.
                aSupervision.ChoiceCmd = observableCollection;

                // No choices gives nosupervisable. Choices without a stored value give
                // supevisable. With a stored value the supervisableOk set above stays, because the
                // stored value itself is a choice. Example: no stored value and one keycard gives
                // supevisable.
                if (observableCollection.Count == 0)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.nosupervisable;
                }
                else if (module.value == null)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supevisable;
                }
                // Presence is the first row added; the PMS, power circuit, lighting circuit and
                // shutter rows follow in that order.
                supervisionData.Add(aSupervision);

                // Start the supervision of the PMS
                List<Peripheral> periphs = MainWindow.listRoomController.room.peripherals.FindAll(periph => periph.type == PeripheralType.RoomController);
                // PMS row. Its choices are the info strings of every RoomController peripheral,
                // listed when a PMS value is stored or when PMS is active.
                aSupervision = new SupervisionStruct();
                aSupervision.Label = MainWindow.translatorManager.translatorManagerLabels.pms;
                aSupervision.Type = MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervisionRoom;

                observableCollection = new ObservableCollection<string>();

                module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.pms);

                // With a stored PMS value all room controllers are listed and the stored value is
                // preselected, even if PMS is now inactive.
                if (module.value != null)
                {
                    foreach (Peripheral periphRoomController3 in periphs)
                    {
                        observableCollection.Add(periphRoomController3.info);
                    }
                    aSupervision.ResultPeriphName = module.value;
                }
                else if (observableCollection.Count == 0 && MainWindow.listRoomController.room.pms.isActive)
                {
                    // Reached only without a stored value. The Count test is true here because the
                    // collection was just renewed, so controllers are listed whenever PMS is
                    // active, and ResultPeriphName stays null.
                    foreach (Peripheral periphRoomController in periphs)
                    {
                        observableCollection.Add(periphRoomController.info);
                    }
                    aSupervision.ResultPeriphName = module.value;
                }
                aSupervision.ChoiceCmd = observableCollection;

                // Needs both at least one listed controller and active PMS. Example: a stored
                // value with pms.isActive false lists the controllers and preselects the value,
                // yet the row ends nosupervisable.
                if (observableCollection.Count != 0 && MainWindow.listRoomController.room.pms.isActive)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supervisableOk;
                }
                else
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.nosupervisable;
                }
                supervisionData.Add(aSupervision);

                // Start the supervision of the power light
                List<Peripheral> periphsRoomController = MainWindow.listRoomController.room.peripherals.FindAll(periph => periph.type == PeripheralType.RoomController);
                // Power circuit row. It repeats the RoomController query, and the row is
                // supervisableOk as soon as one controller exists.
                aSupervision = new SupervisionStruct();
                aSupervision.Label = MainWindow.translatorManager.translatorManagerLabels.supervisionPowerCircuit;
                aSupervision.Type = MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervisionRoom;

                observableCollection = new ObservableCollection<string>();
                // There is no duplicate check here: two controllers with the same info give two
                // identical choices.
                foreach (Peripheral periphRoomController in periphsRoomController)
                {
                    observableCollection.Add(periphRoomController.info);
                }
                aSupervision.ChoiceCmd = observableCollection;

                if (observableCollection.Count == 0)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.nosupervisable;
                }
                else
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supervisableOk;
                }

                supervisionData.Add(aSupervision);

                // Start the supervision of the lighting circuit
                aSupervision = new SupervisionStruct();
                // Lighting circuit row. observableCollection is not renewed before it, so its
                // ChoiceCmd is the same collection instance as the power circuit row's, and its
                // status repeats the same count test.
                aSupervision.Label = MainWindow.translatorManager.translatorManagerLabels.supervisionLightingCircuit;
                aSupervision.Type = MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervisionRoom;
                // Any later change to this shared collection shows in both the power and the
                // lighting circuit rows.
                aSupervision.ChoiceCmd = observableCollection;
                if (observableCollection.Count == 0)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.nosupervisable;
                }
                else
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supervisableOk;
                }

                supervisionData.Add(aSupervision);

                // Start the supervision of the shutter
                aSupervision = new SupervisionStruct();
                aSupervision.Label = MainWindow.translatorManager.translatorManagerLabels.supervisionShutter;
                aSupervision.Type = MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervisionRoom;

                observableCollection = new ObservableCollection<string>();

                // Shutter row. It looks only at the first peripheral: if its output 0 or output 1
                // is in Shutter mode, that peripheral's info is the single choice. peripherals[0]
                // and listOutput[0] or [1] are indexed directly; when they do not exist the
                // indexer throws, the catch logs it and no shutter row is added.
                if (MainWindow.listRoomController.room.peripherals[0].listOutput[0].choiceOfModeOfUse == ModeOfUse.Shutter.ToString()
                        || MainWindow.listRoomController.room.peripherals[0].listOutput[1].choiceOfModeOfUse == ModeOfUse.Shutter.ToString())
                {
                    if (!observableCollection.Contains(MainWindow.listRoomController.room.peripherals[0].info))
                    {
                        observableCollection.Add(MainWindow.listRoomController.room.peripherals[0].info);
                    }
                }

                // One choice gives supervisableOk and none gives nosupervisable. A shutter never
                // ends supevisable, because no stored entry is consulted.
                if (observableCollection.Count == 0)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.nosupervisable;
                }
                else
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supervisableOk;
                }

                aSupervision.ChoiceCmd = observableCollection;
                supervisionData.Add(aSupervision);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Adds the green-sensitive row. Its choices are the stored greenSensitiveRc value if any,
        /// then the localized "select" placeholder, then the info of every Command, Interrupteur or
        /// Poussoir peripheral. Picking a real choice later opens the trigger/release window
        /// through CB_ComboBox_DropDownClosed.
        /// </summary>
        private void LoadEnergyManagement()
        {
            try
            {
                // Suppervision Greensensitive
                aSupervision = new SupervisionStruct();
                aSupervision.Label = MainWindow.translatorManager.translatorManagerLabels.supervisionGreenSensitive;
                aSupervision.Type = MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervisionEnergyManagement;

                observableCollection = new ObservableCollection<string>();

                // Same three command-type peripheral kinds as the room-service and SOS rows use,
                // so all three rows offer the same peripherals.
                List<Peripheral> periphs = MainWindow.listRoomController.room.peripherals.FindAll(periph => periph.type == PeripheralType.Command
                || periph.type == PeripheralType.Interrupteur || periph.type == PeripheralType.Poussoir);

                // If work in event trigger release on supervison greensensitive
                ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.greenSensitiveRc);

                // The stored value goes before the placeholder so it is preselected. Without one,
                // the placeholder is the first choice.
                if (module.value != null)
                {
                    observableCollection.Add(module.value);
                    aSupervision.ResultPeriphName = module.value;
                    observableCollection.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supervisableOk;
                }
                else
                {
                    observableCollection.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                }

                // A peripheral whose info equals the stored value or the placeholder text is not
                // repeated.
                foreach (Peripheral periph in periphs)
                {
                    if (!observableCollection.Contains(periph.info))
                    {
                        observableCollection.Add(periph.info);
                    }
                }

                aSupervision.ChoiceCmd = observableCollection;

                // The placeholder is always in the list, so Count is never 0 here and the row
                // always ends supervisableOk, even when no peripheral can be chosen.
                if (observableCollection.Count == 0)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.nosupervisable;
                }
                else
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supervisableOk;
                }

                supervisionData.Add(aSupervision);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Builds five thermoregulation rows: heating mode, ambient temperature, setpoint,
        /// summer/winter and fan speed. All use peripherals whose type passes
        /// IsThermostatSlaveOrMaster. Each row follows the presence pattern: stored value first and
        /// preselected, then each thermostat's info once, then a status from the stored value and
        /// the choice count.
        /// </summary>
        private void LoadThermoregulation()
        {
            try
            {
                observableCollection = new ObservableCollection<string>();
                // Computed once and reused for all five rows, so every thermoregulation row offers
                // the same thermostats.
                List<Peripheral> periphs = MainWindow.listRoomController.room.peripherals.FindAll(periph => periph.type.IsThermostatSlaveOrMaster());
                // Supervision Chauffage Climatisation
                aSupervision = new SupervisionStruct();
                aSupervision.Label = MainWindow.translatorManager.translatorManagerLabels.supervisionHeatingMode;
                aSupervision.Type = MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervisionThermoregulation;

                // ModeHeating or KeyBoard
                ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.heatingMode);

                // A stored value marks the row supervisableOk immediately; the later status test
                // only changes rows without one.
                if (module.value != null)
                {
                    observableCollection.Add(module.value);
                    aSupervision.ResultPeriphName = module.value;
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supervisableOk;
                }

                foreach (Peripheral periph in periphs)
                {
                    if (!observableCollection.Contains(periph.info))
                    {
                        observableCollection.Add(periph.info);
                    }
                }

                aSupervision.ChoiceCmd = observableCollection;

                if (observableCollection.Count == 0)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.nosupervisable;
                }
                else if (module.value == null)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supevisable;
                }
                supervisionData.Add(aSupervision);

                // Ambient temperature
                aSupervision = new SupervisionStruct();
                aSupervision.Label = MainWindow.translatorManager.translatorManagerLabels.supervisionAmbientTemperature;
                aSupervision.Type = MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervisionThermoregulation;
                observableCollection = new ObservableCollection<string>();
                module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.ambientTemperature);

                // Same pattern for ambient temperature; only the label and the mode looked up
                // differ. Example: no stored value and thermostats "T1" and "T2" give ["T1", "T2"]
                // with status supevisable.
                if (module.value != null)
                {
                    observableCollection.Add(module.value);
                    aSupervision.ResultPeriphName = module.value;
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supervisableOk;
                }

                foreach (Peripheral periph in periphs)
                {
                    if (!observableCollection.Contains(periph.info))
                    {
                        observableCollection.Add(periph.info);
                    }
                }

                aSupervision.ChoiceCmd = observableCollection;

                if (observableCollection.Count == 0)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.nosupervisable;
                }
                else if (module.value == null)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supevisable;
                }
                supervisionData.Add(aSupervision);

                // Temperature selpoint
                aSupervision = new SupervisionStruct();
                aSupervision.Label = MainWindow.translatorManager.translatorManagerLabels.supervisionTemperatureSetpoint;
                aSupervision.Type = MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervisionThermoregulation;
                observableCollection = new ObservableCollection<string>();
                module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.temperatureSetpoint);

                if (module.value != null)
                {
                    observableCollection.Add(module.value);
                    aSupervision.ResultPeriphName = module.value;
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supervisableOk;
                }

                foreach (Peripheral periph in periphs)
                {
                    if (!observableCollection.Contains(periph.info))
                    {
                        observableCollection.Add(periph.info);
                    }
                }

                aSupervision.ChoiceCmd = observableCollection;

                if (observableCollection.Count == 0)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.nosupervisable;
                }
                else if (module.value == null)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supevisable;
                }

                supervisionData.Add(aSupervision);

                // Summer winter
                aSupervision = new SupervisionStruct();
                aSupervision.Label = MainWindow.translatorManager.translatorManagerLabels.supervisionSummerWinter;
                aSupervision.Type = MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervisionThermoregulation;
                observableCollection = new ObservableCollection<string>();
                module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.summerWinter);

                if (module.value != null)
                {
                    observableCollection.Add(module.value);
                    aSupervision.ResultPeriphName = module.value;
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supervisableOk;
                }
                foreach (Peripheral periph in periphs)
                {
                    if (!observableCollection.Contains(periph.info))
                    {
                        observableCollection.Add(periph.info);
                    }
                }
                aSupervision.ChoiceCmd = observableCollection;

                if (observableCollection.Count == 0)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.nosupervisable;
                }
                else if (module.value == null)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supevisable;
                }
                supervisionData.Add(aSupervision);

                // Fan speed
                aSupervision = new SupervisionStruct();
                aSupervision.Label = MainWindow.translatorManager.translatorManagerLabels.supervisionThermostatFan;
                aSupervision.Type = MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervisionThermoregulation;
                observableCollection = new ObservableCollection<string>();

                // Fan speed is stored under thermostatFan; the lookup must use that mode name to
                // preselect the saved value.
                module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.thermostatFan);

                if (module.value != null)
                {
                    observableCollection.Add(module.value);
                    aSupervision.ResultPeriphName = module.value;
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supervisableOk;
                }
                foreach (Peripheral periph in periphs)
                {
                    if (!observableCollection.Contains(periph.info))
                    {
                        observableCollection.Add(periph.info);
                    }
                }
                aSupervision.ChoiceCmd = observableCollection;

                if (observableCollection.Count == 0)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.nosupervisable;
                }
                else if (module.value == null)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supevisable;
                }
                supervisionData.Add(aSupervision);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Adds the MR/DND, room-service and SOS alarm rows. This method has no try/catch, so an
        /// exception here (for example a missing first peripheral or output) propagates to
        /// LoadSupervision, which then skips the scenario loaders as well.
        /// </summary>
        private void LoadService()
        {
            // Service Mr and Dnd supervision
            aSupervision = new SupervisionStruct();
            aSupervision.Label = MainWindow.translatorManager.translatorManagerLabels.supervisionMRDND;
            aSupervision.Type = MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervisionService;

            observableCollection = new ObservableCollection<string>();

            //If work in handle mode service
            ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName.ToString().Contains("mrDnd"));

            // The MR/DND entry is matched by the substring "mrDnd" of the enum name, so Find
            // returns the first stored entry of either variant. Save later decides the variant
            // from the chosen peripheral's media.
            if (module.value != null)
            {
                observableCollection.Add(module.value);
                aSupervision.ResultPeriphName = module.value;
                aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supervisableOk;
            }

            //Add Input A

            if (MainWindow.listRoomController.room.peripherals[0].listOutput[0].choiceOfModeOfUse
                == ModeOfUse.Service.ToString())
            {
                // Output A of the first peripheral is offered by its output name, not by
                // peripheral info, when it is in Service mode. This reads
                // peripherals[0].listOutput[0], which must exist.
                if (!observableCollection.Contains(MainWindow.listRoomController.room.peripherals[0].listOutput[0].name))
                {
                    observableCollection.Add(MainWindow.listRoomController.room.peripherals[0].listOutput[0].name);
                }
            }

            //Add Input B
            if (MainWindow.listRoomController.room.peripherals[0].listOutput[1].choiceOfModeOfUse
                == ModeOfUse.Service.ToString())
            {
                // Output B follows the same rule through listOutput[1].
                if (!observableCollection.Contains(MainWindow.listRoomController.room.peripherals[0].listOutput[1].name))
                {
                    observableCollection.Add(MainWindow.listRoomController.room.peripherals[0].listOutput[1].name);
                }
            }

            // Add display mr/dnd (all)
            List<Peripheral> periphsIndicatorMrDnd = MainWindow.listRoomController.room.peripherals.FindAll(p => p.type == PeripheralType.IndicatorMrDnd || p.type == PeripheralType.IndicatorMrDndRfid);
            // Every MR/DND indicator, with or without RFID, is offered once by its info.
            foreach (var periph in periphsIndicatorMrDnd)
            {
                if (!observableCollection.Contains(periph.info))
                {
                    observableCollection.Add(periph.info);
                }
            }
            aSupervision.ChoiceCmd = observableCollection;
            // No choices gives nosupervisable, choices without a stored value give supevisable,
            // and a stored value keeps supervisableOk. The Count > 0 in the second test is already
            // implied by the first.
            if (observableCollection.Count == 0)
            {
                aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.nosupervisable;
            }
            else if (module.value == null && observableCollection.Count > 0)
            {
                aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supevisable;
            }

            // The MR/DND row is added before the room-service and SOS rows.
            supervisionData.Add(aSupervision);

            // Service room supervision
            aSupervision = new SupervisionStruct();
            aSupervision.Label = MainWindow.translatorManager.translatorManagerLabels.supervisionRoomService;
            aSupervision.Type = MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervisionService;

            observableCollection = new ObservableCollection<string>();

            // Room-service row. It uses the same command-type peripherals and the same placeholder
            // scheme as green sensitive, so it also always ends supervisableOk.
            List<Peripheral> periphs = MainWindow.listRoomController.room.peripherals.FindAll(periph => periph.type == PeripheralType.Command
            || periph.type == PeripheralType.Interrupteur || periph.type == PeripheralType.Poussoir);

            // If work in event trigger release on supervison ScsRc
            module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.roomServiceScs);

            if (module.value != null)
            {
                observableCollection.Add(module.value);
                aSupervision.ResultPeriphName = module.value;
                observableCollection.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supervisableOk;
            }
            else {
                // The placeholder is added on both paths, after the stored value when there is
                // one.
                observableCollection.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
            }

            foreach (Peripheral periph in periphs)
            {
                if (!observableCollection.Contains(periph.info))
                {
                    observableCollection.Add(periph.info);
                }
            }

            aSupervision.ChoiceCmd = observableCollection;

            if (observableCollection.Count == 0)
            {
                aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.nosupervisable;
            }
            else
            {
                aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supervisableOk;
            }

            // Stored entries for this row are found by the exact mode roomServiceScs, unlike
            // MR/DND and SOS, which match by substring.
            supervisionData.Add(aSupervision);

            // SOS Alarm supervision
            aSupervision = new SupervisionStruct();
            aSupervision.Label = MainWindow.translatorManager.translatorManagerLabels.supervisionSOSAlarm;
            aSupervision.Type = MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervisionService;

            observableCollection = new ObservableCollection<string>();

            //If peripheral have an handle
            module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName.ToString().Contains("alarmeSos"));

            // SOS alarm row. The stored entry is matched by the substring "alarmeSos", so any
            // alarmeSos variant counts. The choices are the placeholder plus command-type
            // peripherals, so the status is always supervisableOk.
            List<Peripheral> periphsAlarmSos = MainWindow.listRoomController.room.peripherals.FindAll(periph => periph.type == PeripheralType.Command
            || periph.type == PeripheralType.Interrupteur || periph.type == PeripheralType.Poussoir);

            if (module.value != null)
            {
                observableCollection.Add(module.value);
                aSupervision.ResultPeriphName = module.value;
                observableCollection.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supervisableOk;
            }
            else
            {
                observableCollection.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
            }

            foreach (Peripheral periph in periphsAlarmSos)
            {
                if (!observableCollection.Contains(periph.info))
                {
                    observableCollection.Add(periph.info);
                }
            }

            // The same choice list as room service, apart from the stored value that comes first.
            aSupervision.ChoiceCmd = observableCollection;

            if (observableCollection.Count == 0)
            {
                aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.nosupervisable;

            }
            else
            {
                aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supervisableOk;
            }

            supervisionData.Add(aSupervision);
        }

        /// <summary>
        /// Adds five scenario rows. Each block prepares aSupervision with its label and a fresh
        /// observableCollection, looks up the stored entry for scenarioN1 to N5, and hands it to
        /// BuildListLink, which fills the row, sets its Type and adds it.
        /// </summary>
        private void LoadScenario()
        {
            // Scenario n°1
            try
            {
                aSupervision = new SupervisionStruct();
                aSupervision.Label = MainWindow.translatorManager.translatorManagerLabels.supervisionScenarioN1;

                // A fresh list per slot, because BuildListLink appends to whatever collection is
                // current.
                observableCollection = new ObservableCollection<string>();
                ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.scenarioN1);

                // The test is on the whole stored list being empty, not on this Find failing. With
                // no stored supervisions the mode name is set so BuildListLink sees a name
                // containing "scenario" and lists every scenario. When other entries exist but
                // this slot has none, the mode name stays as Find returned it, and BuildListLink
                // picks its branch from that name.
                if (MainWindow.listRoomController.room.supervisions.Count == 0)
                {
                    module.modeName = SupervisionStruct.ModuleSupervision.scenarioN1;
                }

                // The module passed is a local result of Find; setting its mode name above does
                // not add anything to room.supervisions.
                BuildListLink(module);

                // Scenario n°2
                aSupervision = new SupervisionStruct();
                aSupervision.Label = MainWindow.translatorManager.translatorManagerLabels.supervisionScenarioN2;

                observableCollection = new ObservableCollection<string>();
                module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.scenarioN2);
                if (MainWindow.listRoomController.room.supervisions.Count == 0)
                {
                    module.modeName = SupervisionStruct.ModuleSupervision.scenarioN2;
                }

                BuildListLink(module);

                // Scenario n°3
                aSupervision = new SupervisionStruct();
                aSupervision.Label = MainWindow.translatorManager.translatorManagerLabels.supervisionScenarioN3;

                observableCollection = new ObservableCollection<string>();
                module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.scenarioN3);

                if (MainWindow.listRoomController.room.supervisions.Count == 0)
                {
                    module.modeName = SupervisionStruct.ModuleSupervision.scenarioN3;
                }

                BuildListLink(module);

                // Scenario n°4
                aSupervision = new SupervisionStruct();
                aSupervision.Label = MainWindow.translatorManager.translatorManagerLabels.supervisionScenarioN4;

                observableCollection = new ObservableCollection<string>();
                module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.scenarioN4);

                if (MainWindow.listRoomController.room.supervisions.Count == 0)
                {
                    module.modeName = SupervisionStruct.ModuleSupervision.scenarioN4;
                }

                BuildListLink(module);

                // Scenario n°5
                aSupervision = new SupervisionStruct();
                aSupervision.Label = MainWindow.translatorManager.translatorManagerLabels.supervisionScenarioN5;

                observableCollection = new ObservableCollection<string>();
                module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.scenarioN5);

                if (MainWindow.listRoomController.room.supervisions.Count == 0)
                {
                    module.modeName = SupervisionStruct.ModuleSupervision.scenarioN5;
                }

                BuildListLink(module);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Adds five external-scenario rows labelled with the localized word plus " 1" to " 5".
        /// Save finds these rows again with exactly the same concatenation, so the label format
        /// must change in both places together.
        /// </summary>
        private void LoadExternalScenario()
        {
            // External Scenario n°1
            try
            {
                aSupervision = new SupervisionStruct();
                // The row label is the concatenated string, for example the localized word
                // followed by " 1".
                aSupervision.Label = MainWindow.translatorManager.translatorManagerVariables.externalScenarioSupervision + " " + 1;

                observableCollection = new ObservableCollection<string>();
                ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.externalScenarioN1);

                // A module whose supervisionId is 0 also gets its mode name set, not only when the
                // stored list is empty. BuildListLinkExternal needs the right externalScenarioN
                // name to pick which configured scenario name to offer.
                if (MainWindow.listRoomController.room.supervisions.Count == 0 || module.supervisionId == 0)
                {
                    module.modeName = SupervisionStruct.ModuleSupervision.externalScenarioN1;
                }
                // Type is set here and again inside BuildListLinkExternal for every slot, so the
                // later blocks rely on that second assignment.
                aSupervision.Type = MainWindow.translatorManager.translatorManagerTitle.titleExternalScenarioSupervision;
                BuildListLinkExternal(module);

                // External Scenario n°2
                aSupervision = new SupervisionStruct();
                aSupervision.Label = MainWindow.translatorManager.translatorManagerVariables.externalScenarioSupervision + " " + 2;

                observableCollection = new ObservableCollection<string>();
                module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.externalScenarioN2);

                if (MainWindow.listRoomController.room.supervisions.Count == 0 || module.supervisionId == 0)
                {
                    module.modeName = SupervisionStruct.ModuleSupervision.externalScenarioN2;
                }

                BuildListLinkExternal(module);

                // External Scenario n°3
                aSupervision = new SupervisionStruct();
                aSupervision.Label = MainWindow.translatorManager.translatorManagerVariables.externalScenarioSupervision + " " + 3;

                observableCollection = new ObservableCollection<string>();
                module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.externalScenarioN3);

                if (MainWindow.listRoomController.room.supervisions.Count == 0 || module.supervisionId == 0)
                {
                    module.modeName = SupervisionStruct.ModuleSupervision.externalScenarioN3;
                }

                BuildListLinkExternal(module);

                // External Scenario n°4
                aSupervision = new SupervisionStruct();
                aSupervision.Label = MainWindow.translatorManager.translatorManagerVariables.externalScenarioSupervision + " " + 4;

                observableCollection = new ObservableCollection<string>();
                module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.externalScenarioN4);

                if (MainWindow.listRoomController.room.supervisions.Count == 0 || module.supervisionId == 0)
                {
                    module.modeName = SupervisionStruct.ModuleSupervision.externalScenarioN4;
                }

                BuildListLinkExternal(module);

                // External Scenario n°5
                aSupervision = new SupervisionStruct();
                aSupervision.Label = MainWindow.translatorManager.translatorManagerVariables.externalScenarioSupervision + " " + 5;

                observableCollection = new ObservableCollection<string>();
                module = MainWindow.listRoomController.room.supervisions.Find(m => m.modeName == SupervisionStruct.ModuleSupervision.externalScenarioN5);

                if (MainWindow.listRoomController.room.supervisions.Count == 0 || module.supervisionId == 0)
                {
                    module.modeName = SupervisionStruct.ModuleSupervision.externalScenarioN5;
                }

                BuildListLinkExternal(module);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Fills the current aSupervision for one external scenario slot. A stored value comes
        /// first and is preselected. Then the room's configured name for this slot is added, only
        /// if it is non-empty and some room scenario has an ergonomics value equal to it. No
        /// placeholder is added, so a slot with neither a stored value nor a valid configured name
        /// ends nosupervisable.
        /// </summary>
        private void BuildListLinkExternal(ModuleValueSupervision module)
        {
            try
            {
                aSupervision.Type = MainWindow.translatorManager.translatorManagerTitle.titleExternalScenarioSupervision;
                // A stored value marks the row supervisableOk before the configured name is
                // checked.
                if (module.value != null)
                {
                    observableCollection.Add(module.value);
                    aSupervision.ResultPeriphName = module.value;
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supervisableOk;
                }
                // Only the block whose slot equals modeName adds anything. A modeName that is none
                // of externalScenarioN1 to N5 leaves the stored value as the only possible choice.
                if(module.modeName == SupervisionStruct.ModuleSupervision.externalScenarioN1)
                {
                    if(MainWindow.listRoomController.room.externalScenario.scenarioName1 != "")
                    {
                        // Example: scenarioName2 is "Night" and a scenario with ergonomics "Night"
                        // exists, so "Night" is offered for slot 2. If no scenario has that
                        // ergonomics, nothing is added and the slot may end nosupervisable.
                        if(MainWindow.listRoomController.room.scenarios.FindIndex(s => s.ergonomics == MainWindow.listRoomController.room.externalScenario.scenarioName1) != -1)
                        {
                            if (!observableCollection.Contains(MainWindow.listRoomController.room.externalScenario.scenarioName1))
                            {
                                observableCollection.Add(MainWindow.listRoomController.room.externalScenario.scenarioName1);
                            }
                        }
                    }
                }
                if (module.modeName == SupervisionStruct.ModuleSupervision.externalScenarioN2)
                {
                    if (MainWindow.listRoomController.room.externalScenario.scenarioName2 != "")
                    {
                        if (MainWindow.listRoomController.room.scenarios.FindIndex(s => s.ergonomics == MainWindow.listRoomController.room.externalScenario.scenarioName2) != -1)
                        {
                            if (!observableCollection.Contains(MainWindow.listRoomController.room.externalScenario.scenarioName2))
                            {
                                observableCollection.Add(MainWindow.listRoomController.room.externalScenario.scenarioName2);
                            }
                        }
                    }
                }
                if (module.modeName == SupervisionStruct.ModuleSupervision.externalScenarioN3)
                {
                    if (MainWindow.listRoomController.room.externalScenario.scenarioName3 != "")
                    {
                        if (MainWindow.listRoomController.room.scenarios.FindIndex(s => s.ergonomics == MainWindow.listRoomController.room.externalScenario.scenarioName3) != -1)
                        {
                            if (!observableCollection.Contains(MainWindow.listRoomController.room.externalScenario.scenarioName3))
                            {
                                observableCollection.Add(MainWindow.listRoomController.room.externalScenario.scenarioName3);
                            }
                        }
                    }
                }
                if (module.modeName == SupervisionStruct.ModuleSupervision.externalScenarioN4)
                {
                    if (MainWindow.listRoomController.room.externalScenario.scenarioName4 != "")
                    {
                        if (MainWindow.listRoomController.room.scenarios.FindIndex(s => s.ergonomics == MainWindow.listRoomController.room.externalScenario.scenarioName4) != -1)
                        {
                            if (!observableCollection.Contains(MainWindow.listRoomController.room.externalScenario.scenarioName4))
                            {
                                observableCollection.Add(MainWindow.listRoomController.room.externalScenario.scenarioName4);
                            }
                        }
                    }
                }
                if (module.modeName == SupervisionStruct.ModuleSupervision.externalScenarioN5)
                {
                    if (MainWindow.listRoomController.room.externalScenario.scenarioName5 != "")
                    {
                        if (MainWindow.listRoomController.room.scenarios.FindIndex(s => s.ergonomics == MainWindow.listRoomController.room.externalScenario.scenarioName5) != -1)
                        {
                            if (!observableCollection.Contains(MainWindow.listRoomController.room.externalScenario.scenarioName5))
                            {
                                observableCollection.Add(MainWindow.listRoomController.room.externalScenario.scenarioName5);
                            }
                        }
                    }
                }
                // No choices gives nosupervisable; choices without a stored value give
                // supevisable; a stored value keeps supervisableOk.
                aSupervision.ChoiceCmd = observableCollection;
                if (observableCollection.Count == 0)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.nosupervisable;
                }
                else if (module.value == null)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supevisable;
                }
                supervisionData.Add(aSupervision);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Fills the current aSupervision for one scenario slot. The list holds the stored value
        /// and then the placeholder, or the placeholder alone, followed by scenario names from
        /// room.scenarios. Because the placeholder is always there, Count is never 0: the row ends
        /// supervisableOk with a stored value and supevisable without one.
        /// </summary>
        private void BuildListLink(ModuleValueSupervision module)
        {
            try
            {
                aSupervision.Type = MainWindow.translatorManager.translatorManagerTitle.labelTitleSupervisionScenarios;

                // The stored value comes before the placeholder so the combo box shows it as the
                // current pick.
                if (module.value != null)
                {
                    observableCollection.Add(module.value);
                    aSupervision.ResultPeriphName = module.value;
                    observableCollection.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supervisableOk;
                }
                else
                {
                    observableCollection.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                }

                foreach (Scenario scenario in MainWindow.listRoomController.room.scenarios)
                {
                    // Scenarios with indexPeripheral -4 are never offered, and a name already
                    // present, such as the stored value, is not repeated.
                    if (!observableCollection.Contains(scenario.name) && scenario.indexPeripheral != -4)
                    {
                        // When modeName contains "scenario" (scenarioN1 to N5, or set by
                        // LoadScenario) every remaining scenario is offered. Otherwise only
                        // scenarios with a peripheral index outside -1 to -4 whose peripheral is a
                        // Command, Poussoir or Interrupteur are offered.
                        if (module.modeName.ToString().Contains("scenario"))
                        {
                            observableCollection.Add(scenario.name);
                        }
                        else
                        {
                            if (scenario.indexPeripheral != -1 && scenario.indexPeripheral != -2
                                && scenario.indexPeripheral != -3 && scenario.indexPeripheral != -4)
                            {
                                // indexPeripheral is used directly as an index into peripherals.
                                // An out-of-range value throws, the catch logs it and this row is
                                // not added to supervisionData.
                                Peripheral periph = MainWindow.listRoomController.room.peripherals[scenario.indexPeripheral];

                                if (periph.type == PeripheralType.Command || periph.type == PeripheralType.Poussoir
                                    || periph.type == PeripheralType.Interrupteur)
                                {
                                    observableCollection.Add(scenario.name);
                                }
                            }
                        }
                    }
                }
                // ChoiceCmd gets the list even if a later step fails, but the row is only shown
                // once it is added below.
                aSupervision.ChoiceCmd = observableCollection;
                if (observableCollection.Count == 0)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.nosupervisable;
                }
                else if (module.value == null)
                {
                    aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supevisable;
                }
                supervisionData.Add(aSupervision);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        #region events

        /// <summary>
        /// Saves the rows into room.supervisions and the database, builds the supervision map from
        /// the rows, then switches the room tab to the menu. Save catches its own errors, so a
        /// failed save does not stop navigation. An exception in a later step is logged and leaves
        /// the steps after it undone.
        /// </summary>
        private void BT_Next_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Save();

                // Works from supervisionData, the rows with the user's picks, rather than from
                // room.supervisions.
                supervision.BulidingMapSupervision(supervisionData);

                MainWindow.curentStep = StepsInProject.menu;
                // The current step is set to menu before the menu control is built and placed in
                // the room tab.
                UC_MenuRoom uC_MenuRoom = MainWindow.listRoomController.menu.TheMenu();
                MainWindow.listRoomController.TI_Item.Content = uC_MenuRoom;
                // The same three flags are set to 1 at the end of BT_Previous_Click.
                MainWindow.listRoomController.menu.userControlIdRoom.creat1 = 1;
                MainWindow.listRoomController.menu.userControlIdRoom.creat2 = 1;
                MainWindow.listRoomController.menu.userControlIdRoom.creat3 = 1;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Saves, then returns to step 4 by validating the configuration and selecting scenarios
        /// through the room's step control. Finally it sets the same creat flags as BT_Next_Click.
        /// </summary>
        private void BT_Previous_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Save();
                MainWindow.curentStep = StepsInProject.step4;
                // Validation runs before ScenarioSelected; the step number is already set to step4
                // when both run.
                MainWindow.listRoomController.menu.stepsForARoom.validationConfig();
                MainWindow.listRoomController.menu.stepsForARoom.ScenarioSelected();
                MainWindow.listRoomController.menu.userControlIdRoom.creat1 = 1;
                MainWindow.listRoomController.menu.userControlIdRoom.creat2 = 1;
                MainWindow.listRoomController.menu.userControlIdRoom.creat3 = 1;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Updates the row bound to the combo box, taken from its DataContext, whenever the
        /// selection changes. A real choice becomes ResultPeriphName. Picking the placeholder
        /// clears the pick or marks the row nosupervisable. A null SelectedItem makes ToString
        /// throw; the catch logs it and the row is left as it was.
        /// </summary>
        private void CB_ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            try
            {
                // The row comes from the combo box's DataContext, not from supervisionData by
                // index, so the combo box must be bound to one row of the list.
                SupervisionStruct aSupervision = (SupervisionStruct)comboBox.DataContext;

                // Any item whose text differs from the localized placeholder counts as a real
                // choice.
                if (comboBox.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name)
                {
                    if (comboBox.SelectedItem.ToString() != null)
                    {
                        // For a row labelled with translatorManagerVariables.pms.name the status
                        // is kept as it was. Every other row becomes supervisableOk when a real
                        // choice is picked.
                        if (aSupervision.Label == MainWindow.translatorManager.translatorManagerVariables.pms.name)
                        {
                            aSupervision.ResultSupervisable = aSupervision.ResultSupervisable;
                        }
                        else {
                            aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supervisableOk;
                        }
                        // The picked text is what Save later stores as the mode's value.
                        aSupervision.ResultPeriphName = comboBox.SelectedItem.ToString();
                    }
                    else
                    {
                        aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.nosupervisable;
                    }
                }
                else
                {
                    // The placeholder is the only choice when Count is 1. Example: a
                    // green-sensitive row with no peripherals has just the placeholder, so it
                    // becomes nosupervisable. With two peripherals, Count is 3, so it becomes
                    // supevisable and its pick is cleared.
                    if (aSupervision.ChoiceCmd.Count != 1)
                    {
                        aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.supevisable;
                        aSupervision.ResultPeriphName = null;
                    }
                    else
                    {
                        aSupervision.ResultSupervisable = SupervisionStruct.SupervisableMode.nosupervisable;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Handles the trigger/release window's save button. It copies the chosen trigger and
        /// release events into tempModuleValueSupervision.eventTriggerRelease, each as a display
        /// name, the ids and module returned by GetTranslationStructureFromReference, and the Name
        /// of the selected location item. A placeholder selection clears the four fields. The entry
        /// is then filed as a pending edit and the window closed.
        /// </summary>
        private void BT_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The trigger combo's SelectedItem is not null-checked. With nothing selected,
                // ToString throws, the catch logs it, nothing is filed and the window stays open.
                if (wdSupervisionEventTriggerRelease.CB_EventTrigger.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name)
                {
                    tempModuleValueSupervision.eventTriggerRelease.triggerEventName = wdSupervisionEventTriggerRelease.CB_EventTrigger.SelectedItem.ToString();

                    string nameIds = "";
                    string nameModule = "";
                    // Resolves the display name into its ids and module reference; both are stored
                    // next to the name.
                    MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(tempModuleValueSupervision.eventTriggerRelease.triggerEventName, out nameIds, out nameModule);
                    tempModuleValueSupervision.eventTriggerRelease.triggerEventNameIds = nameIds;
                    tempModuleValueSupervision.eventTriggerRelease.triggerEventNameModule = nameModule;

                    // The location combo must hold UC_ListBoxLocationScenario items. A null or
                    // differently typed selection throws and abandons the save through the catch.
                    UC_ListBoxLocationScenario uC_ListBoxLocationScenario = (UC_ListBoxLocationScenario)wdSupervisionEventTriggerRelease.CB_LocationEventTrigger.SelectedItem;
                    tempModuleValueSupervision.eventTriggerRelease.triggerSelectedPosition = uC_ListBoxLocationScenario.Name;
                }
                else
                {
                    tempModuleValueSupervision.eventTriggerRelease.triggerEventName = null;
                    tempModuleValueSupervision.eventTriggerRelease.triggerEventNameIds = null;
                    tempModuleValueSupervision.eventTriggerRelease.triggerEventNameModule = null;
                    tempModuleValueSupervision.eventTriggerRelease.triggerSelectedPosition = null;
                }

                // SelectedItem is checked for null here, because the SOS variant of the window
                // empties and disables the release combo boxes.
                if (wdSupervisionEventTriggerRelease.CB_EventRelease.SelectedItem != null
                    && wdSupervisionEventTriggerRelease.CB_EventRelease.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name)
                {
                    tempModuleValueSupervision.eventTriggerRelease.releaseEventName = wdSupervisionEventTriggerRelease.CB_EventRelease.SelectedItem.ToString();
                    string nameIds = "";
                    string nameModule = "";
                    MainWindow.translatorManager.translatorManagerVariables.GetTranslationStructureFromReference(tempModuleValueSupervision.eventTriggerRelease.releaseEventName, out nameIds, out nameModule);
                    tempModuleValueSupervision.eventTriggerRelease.releaseEventNameIds = nameIds;
                    tempModuleValueSupervision.eventTriggerRelease.releaseEventNameModule = nameModule;

                    UC_ListBoxLocationScenario uC_ListBoxLocationScenario = (UC_ListBoxLocationScenario)wdSupervisionEventTriggerRelease.CB_LocationEventRelease.SelectedItem;
                    tempModuleValueSupervision.eventTriggerRelease.releaseSelectedPosition = uC_ListBoxLocationScenario.Name;
                }
                else
                {
                    tempModuleValueSupervision.eventTriggerRelease.releaseEventName = null;
                    tempModuleValueSupervision.eventTriggerRelease.releaseEventNameIds = null;
                    tempModuleValueSupervision.eventTriggerRelease.releaseEventNameModule = null;
                    tempModuleValueSupervision.eventTriggerRelease.releaseSelectedPosition = null;
                }

                // Reset to 0 on purpose: Save restores the real id by matching modeName against
                // the stored entries before choosing between create and update.
                tempModuleValueSupervision.supervisionId = 0;
                // Filed by mode name, replacing any earlier pending edit for the same mode.
                // Nothing reaches room.supervisions or the database until Save runs.
                AddOrReplaceTempModuleValueSupervision();

                // Closing comes last, so a failure above leaves the window open with the user's
                // choices.
                wdSupervisionEventTriggerRelease.CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        #endregion

        /// <summary>
        /// Resolves a row's position in supervisionData from its translated label through
        /// Supervision.GetIndexSupervion. The out value starts at -1, so an exception, logged here,
        /// leaves -1. Callers that then index supervisionData with -1 get an
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void GetIndexSupervision(string modeName, ObservableCollection<SupervisionStruct> supervisionData, out int indexSupervision)
        {
            indexSupervision = -1;
            try
            {
                supervision.GetIndexSupervion(modeName, supervisionData, out indexSupervision);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Rebuilds room.supervisions from the rows and the pending edits, then syncs it with the
        /// database. The stored entries are kept in a snapshot first; it supplies ids for updates,
        /// fallbacks for the three event-driven modes, and the set compared for deletes. An
        /// exception before the bulk calls, such as a missing MR/DND or SOS row, ends the method
        /// with room.supervisions partly rebuilt and nothing written to the database.
        /// </summary>
        public void Save()
        {
            try
            {
                int indexSupervision;
                SupervisionStruct.ModuleSupervision modeTemp;

                List<ModuleValueSupervision> listSend = new List<ModuleValueSupervision>();
                List<ModuleValueSupervision> listUpdate = new List<ModuleValueSupervision>();
                List<int> listDelete = new List<int>();
                List<ModuleValueSupervision> tempListModuleValueSupervision = new List<ModuleValueSupervision>();

                // A separate list, so the Clear below leaves the snapshot intact.
                foreach(ModuleValueSupervision module in MainWindow.listRoomController.room.supervisions)
                {
                    tempListModuleValueSupervision.Add(module);
                }

                // From here on the room list holds only what this method adds, in the order of the
                // sections below.
                MainWindow.listRoomController.room.supervisions.Clear();

                // PRESENCE
                indexSupervision = -1;
                // Simple modes: the row is found by its translated label and its ResultPeriphName
                // is stored under the mode, even when null. These modes are therefore re-added on
                // every save whenever their row is found.
                GetIndexSupervision(MainWindow.translatorManager.translatorManagerLabels.supervisionPresence, supervisionData, out indexSupervision);

                SaveModuleValueSupervision(SupervisionStruct.ModuleSupervision.presence, indexSupervision);

                // PMS
                indexSupervision = -1;
                GetIndexSupervision(MainWindow.translatorManager.translatorManagerLabels.pms, supervisionData, out indexSupervision);

                SaveModuleValueSupervision(SupervisionStruct.ModuleSupervision.pms, indexSupervision);

                // POWER CIRCUIT
                indexSupervision = -1;
                GetIndexSupervision(MainWindow.translatorManager.translatorManagerLabels.supervisionPowerCircuit, supervisionData, out indexSupervision);

                SaveModuleValueSupervision(SupervisionStruct.ModuleSupervision.powerCircuit, indexSupervision);

                // LIGHTING CIRCUIT
                indexSupervision = -1;
                GetIndexSupervision(MainWindow.translatorManager.translatorManagerLabels.supervisionLightingCircuit, supervisionData, out indexSupervision);

                SaveModuleValueSupervision(SupervisionStruct.ModuleSupervision.lightingCircuit, indexSupervision);

                // SHUTTER
                indexSupervision = -1;
                GetIndexSupervision(MainWindow.translatorManager.translatorManagerLabels.supervisionShutter, supervisionData, out indexSupervision);

                SaveModuleValueSupervision(SupervisionStruct.ModuleSupervision.shutter, indexSupervision);

                // GREEN SENSITIVE
                indexSupervision = -1;

                // Green sensitive takes the first of three sources. A pending edit is kept only if
                // it names a trigger or release event; otherwise the mode is dropped and a stored
                // id goes to the delete list. Next comes the stored entry, kept unchanged, and
                // last a default entry built from the row. Example: the user chose the placeholder
                // and the old entry had no event names, so greenSensitiveRc disappears.
                int index = listtempModuleValueSupervision.FindIndex(mod => mod.modeName == SupervisionStruct.ModuleSupervision.greenSensitiveRc);
                if (index != -1)
                {
                    if (listtempModuleValueSupervision[index].eventTriggerRelease.releaseEventName != null || listtempModuleValueSupervision[index].eventTriggerRelease.triggerEventName != null)
                    {
                        MainWindow.listRoomController.room.supervisions.Add(listtempModuleValueSupervision[index]);
                    }
                }
                else
                {
                    // Without a pending edit the stored entry is kept as it is, event settings
                    // included, whatever the row now shows.
                    index = tempListModuleValueSupervision.FindIndex(mod => mod.modeName == SupervisionStruct.ModuleSupervision.greenSensitiveRc);
                    if (index != -1)
                    {
                        MainWindow.listRoomController.room.supervisions.Add(tempListModuleValueSupervision[index]);

                    }
                    else
                    {
                        // default saving
                        GetIndexSupervision(MainWindow.translatorManager.translatorManagerLabels.supervisionGreenSensitive, supervisionData, out indexSupervision);

                        // The default entry is built from the row only when neither a pending edit
                        // nor a stored entry exists.
                        SaveModuleValueSupervision(SupervisionStruct.ModuleSupervision.greenSensitiveRc, indexSupervision);
                    }
                }

                indexSupervision = -1;
                indexSupervision = -1;

                // MR DND
                indexSupervision = -1;
                // Unlike the simple modes, this index is used directly below, so a missing MR/DND
                // row throws and ends the whole save.
                GetIndexSupervision(MainWindow.translatorManager.translatorManagerLabels.supervisionMRDND, supervisionData, out indexSupervision);

                //Search name ObjectSCS associated
                Peripheral periph = MainWindow.listRoomController.room.peripherals.Find(p => p.info == supervisionData[indexSupervision].ResultPeriphName);
                // if not fount is device
                if (periph.info == null)
                {
                    // A pick that matches no peripheral info, such as an output name or a null
                    // pick, leads to the first peripheral, which is treated as the device itself.
                    periph = MainWindow.listRoomController.room.peripherals[0];
                }

                // That peripheral's media decides the stored variant: SCS gives mrDndScs, anything
                // else mrDndRc. If the variant changes between saves, the new mode is created and
                // the old variant's id goes to the delete list.
                if (periph.media == MediaType.SCS)
                {
                    modeTemp = SupervisionStruct.ModuleSupervision.mrDndScs;
                }
                else
                {
                    modeTemp = SupervisionStruct.ModuleSupervision.mrDndRc;
                }
                    SaveModuleValueSupervision(modeTemp, indexSupervision);

                // ScsRs
                indexSupervision = -1;

                // Room service uses the same three-source order as green sensitive, keyed by
                // roomServiceScs.
                index = listtempModuleValueSupervision.FindIndex(mod => mod.modeName == SupervisionStruct.ModuleSupervision.roomServiceScs);
                if (index != -1)
                {
                    if (listtempModuleValueSupervision[index].eventTriggerRelease.releaseEventName != null || listtempModuleValueSupervision[index].eventTriggerRelease.triggerEventName != null)
                    {
                        MainWindow.listRoomController.room.supervisions.Add(listtempModuleValueSupervision[index]);
                    }
                }
                else
                {
                    index = tempListModuleValueSupervision.FindIndex(mod => mod.modeName == SupervisionStruct.ModuleSupervision.roomServiceScs);
                    if (index != -1)
                    {
                        MainWindow.listRoomController.room.supervisions.Add(tempListModuleValueSupervision[index]);

                    }
                    else
                    {
                        // default saving
                        GetIndexSupervision(MainWindow.translatorManager.translatorManagerLabels.supervisionRoomService, supervisionData, out indexSupervision);

                        SaveModuleValueSupervision(SupervisionStruct.ModuleSupervision.roomServiceScs, indexSupervision);
                    }
                }
                //END SCS RS
                indexSupervision = -1;
                // SOS alarm row; the index found here is reused if the default branch below is
                // taken. Indexing supervisionData with it on the next line throws when the row is
                // missing.
                GetIndexSupervision(MainWindow.translatorManager.translatorManagerLabels.supervisionSOSAlarm, supervisionData, out indexSupervision);

                //Search name ObjectSCS associated
                periph = MainWindow.listRoomController.room.peripherals.Find(p => p.info == supervisionData[indexSupervision].ResultPeriphName);

                // Pending and stored SOS entries are matched by the substring "alarmeSos", so any
                // variant counts; a default entry is always stored as alarmeSosScs.
                index = listtempModuleValueSupervision.FindIndex(mod => mod.modeName.ToString().Contains("alarmeSos"));
                if (index != -1)
                {
                    if (listtempModuleValueSupervision[index].eventTriggerRelease.releaseEventName != null || listtempModuleValueSupervision[index].eventTriggerRelease.triggerEventName != null)
                    {
                        MainWindow.listRoomController.room.supervisions.Add(listtempModuleValueSupervision[index]);
                    }
                }
                else
                {
                    index = tempListModuleValueSupervision.FindIndex(mod => mod.modeName.ToString().Contains("alarmeSos"));
                    if (index != -1)
                    {
                        MainWindow.listRoomController.room.supervisions.Add(tempListModuleValueSupervision[index]);

                    }
                    else
                    {
                        // default saving
                        GetIndexSupervision(MainWindow.translatorManager.translatorManagerLabels.supervisionSOSAlarm, supervisionData, out indexSupervision);

                        SaveModuleValueSupervision(SupervisionStruct.ModuleSupervision.alarmeSosScs, indexSupervision);
                    }
                }

                //SCENARIO
                indexSupervision = -1;
                // Scenario slots 1 to 5, then external slots 1 to 5, are stored in slot order.
                // CreateFileEde numbers the exported scenario objects by their position in this
                // order.
                GetIndexSupervision(MainWindow.translatorManager.translatorManagerLabels.supervisionScenarioN1, supervisionData, out indexSupervision);

                SaveModuleValueSupervision(SupervisionStruct.ModuleSupervision.scenarioN1, indexSupervision);

                indexSupervision = -1;
                GetIndexSupervision(MainWindow.translatorManager.translatorManagerLabels.supervisionScenarioN2, supervisionData, out indexSupervision);

                SaveModuleValueSupervision(SupervisionStruct.ModuleSupervision.scenarioN2, indexSupervision);

                indexSupervision = -1;
                GetIndexSupervision(MainWindow.translatorManager.translatorManagerLabels.supervisionScenarioN3, supervisionData, out indexSupervision);

                SaveModuleValueSupervision(SupervisionStruct.ModuleSupervision.scenarioN3, indexSupervision);

                indexSupervision = -1;
                GetIndexSupervision(MainWindow.translatorManager.translatorManagerLabels.supervisionScenarioN4, supervisionData, out indexSupervision);

                SaveModuleValueSupervision(SupervisionStruct.ModuleSupervision.scenarioN4, indexSupervision);

                indexSupervision = -1;
                GetIndexSupervision(MainWindow.translatorManager.translatorManagerLabels.supervisionScenarioN5, supervisionData, out indexSupervision);

                SaveModuleValueSupervision(SupervisionStruct.ModuleSupervision.scenarioN5, indexSupervision);

                // EXTERNAL SCENARIO
                indexSupervision = -1;
                // The label must be built exactly as in LoadExternalScenario, or the row is not
                // found and the slot is not stored.
                GetIndexSupervision(MainWindow.translatorManager.translatorManagerVariables.externalScenarioSupervision + " " + 1, supervisionData, out indexSupervision);

                SaveModuleValueSupervision(SupervisionStruct.ModuleSupervision.externalScenarioN1, indexSupervision);

                indexSupervision = -1;
                GetIndexSupervision(MainWindow.translatorManager.translatorManagerVariables.externalScenarioSupervision + " " + 2, supervisionData, out indexSupervision);

                SaveModuleValueSupervision(SupervisionStruct.ModuleSupervision.externalScenarioN2, indexSupervision);

                indexSupervision = -1;
                GetIndexSupervision(MainWindow.translatorManager.translatorManagerVariables.externalScenarioSupervision + " " + 3, supervisionData, out indexSupervision);

                SaveModuleValueSupervision(SupervisionStruct.ModuleSupervision.externalScenarioN3, indexSupervision);

                indexSupervision = -1;
                GetIndexSupervision(MainWindow.translatorManager.translatorManagerVariables.externalScenarioSupervision + " " + 4, supervisionData, out indexSupervision);

                SaveModuleValueSupervision(SupervisionStruct.ModuleSupervision.externalScenarioN4, indexSupervision);

                indexSupervision = -1;
                GetIndexSupervision(MainWindow.translatorManager.translatorManagerVariables.externalScenarioSupervision + " " + 5, supervisionData, out indexSupervision);

                SaveModuleValueSupervision(SupervisionStruct.ModuleSupervision.externalScenarioN5, indexSupervision);

                // ADD or UPDATE
                for (int moduleIndex = 0;moduleIndex < MainWindow.listRoomController.room.supervisions.Count();moduleIndex++)
                {
                    // Each rebuilt entry gets the room's ElementId and, when the snapshot holds
                    // the same modeName, that entry's supervisionId; the changed copy is written
                    // back at the same index. Entries with an id above 0 are updated and the
                    // others are created. Example: snapshot presence with id 12, rebuilt presence
                    // and pms: presence gets 12 and is updated, pms has 0 and is created.
                    ModuleValueSupervision tempModule = MainWindow.listRoomController.room.supervisions[moduleIndex];
                    tempModule.flowControllerId = MainWindow.listRoomController.room.ElementId;
                    // Matching is by modeName only; if the snapshot held two entries with the same
                    // mode, the first one's id is used.
                    int indexModuleValue = tempListModuleValueSupervision.FindIndex(supervis => supervis.modeName == tempModule.modeName);
                    if(indexModuleValue != -1)
                    {
                        ModuleValueSupervision tempModuleValue = tempListModuleValueSupervision[indexModuleValue];
                        tempModule.supervisionId = tempModuleValue.supervisionId;
                        tempModule.flowControllerId = MainWindow.listRoomController.room.ElementId;
                        MainWindow.listRoomController.room.supervisions[moduleIndex] = tempModule;
                    }
                    // An id of 0 (or below) means the database has no row for this entry yet.
                    if (tempModule.supervisionId > 0)
                    {
                        listUpdate.Add(tempModule);
                    }
                    else
                    {
                        listSend.Add(tempModule);
                    }
                }

                // DELETE
                for (int moduleIndex = 0; moduleIndex < tempListModuleValueSupervision.Count(); moduleIndex++)
                {
                    // A snapshot entry is deleted by id when no rebuilt entry has its modeName and
                    // it had been stored (id above 0). Since the simple modes are re-added on
                    // every save, this hits dropped event-driven entries, switched MR/DND variants
                    // and any stored mode Save does not rebuild, such as heatingMode or
                    // presenceVirtualKeycard.
                    ModuleValueSupervision tempModule = tempListModuleValueSupervision[moduleIndex];
                    if (MainWindow.listRoomController.room.supervisions.FindIndex(supervis => supervis.modeName == tempModule.modeName) == -1 && tempModule.supervisionId > 0)
                    {
                        listDelete.Add(tempModule.supervisionId);
                    }
                }

                // Creates run first, then updates, then deletes.
                DataAccessTool.CreateBulkSupervision(listSend);
                DataAccessTool.UpdateBulkSupervision(listUpdate);
                DataAccessTool.DeleteBulkSupervision(listDelete);

                // Ids of created entries are not known locally, so the room's supervisions are
                // read back and each id is copied onto the entry with the same mode name. A
                // database row whose mode is missing from the list makes FindIndex return -1 and
                // the indexer throw; the catch logs it after all database writes are done.
                if (listSend.Count > 0)
                {
                    List<ModuleValueSupervision> supervisions = DataAccessTool.GetSupervisions(MainWindow.listRoomController.room.ElementId);

                    for (int supervisionModuleIndex = 0; supervisionModuleIndex < supervisions.Count(); supervisionModuleIndex++)
                    {
                        ModuleValueSupervision supervisionModule = supervisions[supervisionModuleIndex];

                        // Modes are compared by their enum names as strings.
                        int indexSupervisionModule = MainWindow.listRoomController.room.supervisions.FindIndex(moduleSupervision => supervisionModule.modeName.ToString() == moduleSupervision.modeName.ToString());
                        ModuleValueSupervision supervisionRoomModule = MainWindow.listRoomController.room.supervisions[indexSupervisionModule];
                        supervisionRoomModule.supervisionId = supervisionModule.supervisionId;
                        MainWindow.listRoomController.room.supervisions[indexSupervisionModule] = supervisionRoomModule;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Appends a new entry for the given mode with the room's ElementId and the row's
        /// ResultPeriphName, which is null when nothing is picked. supervisionId is not set here;
        /// Save copies it from the snapshot. An index of -1 or past the end throws inside the try,
        /// is logged, and nothing is added for that mode.
        /// </summary>
        private void SaveModuleValueSupervision(SupervisionStruct.ModuleSupervision module, int i)
        {
            try
            {
                ModuleValueSupervision moduleValue = new ModuleValueSupervision();
                moduleValue.modeName = module;
                moduleValue.flowControllerId = MainWindow.listRoomController.room.ElementId;
                // A null or placeholder pick is stored as it is; CreateFileEde and IsSupervisable
                // skip such values.
                moduleValue.value = supervisionData[i].ResultPeriphName;

                MainWindow.listRoomController.room.supervisions.Add(moduleValue);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Lets the user pick a CSV target, starting in the documents folder, and writes a fresh
        /// EDE export there. An existing file at that path is deleted first, so CreateFileEde finds
        /// no file, opens it in Create mode and writes the header. CreateFileEde also runs Save
        /// before writing.
        /// </summary>
        private void BT_Print_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.InitialDirectory = ApplicationSettings.MyDocumentsDirPath;
                sfd.Filter = "CSV Files (*.csv*)|*.csv*";
                // ShowDialog returns a nullable bool; only true continues, so Cancel or closing
                // the dialog does nothing.
                bool? result = sfd.ShowDialog();
                if (result == true)
                {
                    if (sfd.FileName != "")
                    {
                        filePath = sfd.FileName;
                        // The test is case-sensitive and looks anywhere in the path. Example:
                        // "rooms" becomes "rooms.csv", "rooms.CSV" becomes "rooms.CSV.csv", and
                        // "a.csv.old" is kept unchanged.
                        if (!filePath.Contains(".csv"))
                        {
                            filePath += ".csv";
                        }

                        // Deleting ensures the export starts with a header and holds no lines from
                        // earlier exports.
                        if (File.Exists(filePath))
                        {
                            // If file found, delete it
                            File.Delete(filePath);
                        }
                        CreateFileEde(filePath);
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Writes the EDE export for the current room to filePath. Unless isTransfert is true, it
        /// first runs Save so room.supervisions matches the rows. A missing or empty file gets the
        /// header block; a file that already has content is appended to without a second header.
        /// There is no catch here: exceptions reach the caller after the finally block has disposed
        /// the writer and the stream.
        /// </summary>
        public void CreateFileEde(string filePath, bool isTransfert=false)
        {
            try
            {
                string idObject="";

                // If i'am transfering I don't save supervision nut I need the edefile to have the right instance
                if (!isTransfert)
                {
                    // Both IsSupervisable and the scenario lines read room.supervisions, so saving
                    // first makes the export follow the rows.
                    Save();
                }

                // Create file 
                if (!File.Exists(filePath))
                {
                    // Open it
                    fsLog = FileClass.TryOpen(filePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite, 1, 500);
                }
                else
                {
                    // Open it
                    fsLog = FileClass.TryOpen(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite, 1, 500);
                }

                // If file is open so
                if (fsLog != null)
                {
                    // The writer wraps the stream opened above; the finally block disposes the
                    // writer first, then the stream.
                    swLog = new StreamWriter(fsLog, Encoding.Default);

                    // Write in file if length of file is 0
                    if (fsLog.Length == 0)
                    {
                        // Header block, written only into an empty file: a marker line, the
                        // project name, reference-file and layout versions both written as 1, the
                        // export date, the current Windows account as author, then two column
                        // description lines. Every line is separated by ';'.
                        swLog.WriteLine("#Proposal_Engineering-Data-Exchange - B.I.G.-EU;");
                        swLog.WriteLine("PROJECT_NAME;" + MainWindow.listRoomController.room.infoProject.nameProject);
                        swLog.WriteLine("VERSION_OF_REFERENCEFILE;" + 1 + ";");
                        // In a custom .NET format string "/" is replaced by the current culture's
                        // date separator, so the separator in this date depends on the machine's
                        // culture.
                        swLog.WriteLine("TIMESTAMP_OF_LAST_CHANGE;" + DateTime.Now.ToString("yyyy/MM/dd") + ";");

                        WindowsIdentity wi = WindowsIdentity.GetCurrent();
                        swLog.WriteLine("AUTHOR_OF_LAST_CHANGE;" + wi.Name + ";");
                        swLog.WriteLine("VERSION_OF_LAYOUT;" + 1 + ";");

                        swLog.WriteLine("#mandatory;mandatory;mandatory;mandatory;mandatory;optional;");
                        swLog.WriteLine("#keyname;device obj.-instance;object-name;object-type;object-instance;description;");
                    }
                    // Floor part of the key. It stays empty when the project has no floor name,
                    // otherwise it becomes "@F" plus the floor name once one of the loops below
                    // runs.
                    string nameFloor = "";

                    //Write All Object of INDEX_PERIPHERIQUE
                    foreach (ObjectSCS obj in MainWindow.listRoomController.room.peripherals[0].listObjectObi)
                    {
                        // Only objects of the first peripheral whose objectName is one of these
                        // ten kinds are exported.
                        if (obj.objectName == "OBJECT_BINARY_INPUT" || obj.objectName == "OBJECT_ANALOG_INPUT" || obj.objectName == "OBJECT_BINARY_OUTPUT" || obj.objectName == "OBJECT_DEVICE" ||
                            obj.objectName == "OBJECT_ANALOG_OUTPUT" || obj.objectName == "OBJECT_ANALOG_VALUE" || obj.objectName == "OBJECT_BINARY_VALUE" || obj.objectName == "OBJECT_MULTISTATE_INPUT"
                            || obj.objectName == "OBJECT_MULTISTATE_OUTPUT" || obj.objectName == "OBJECT_MULTISTATE_VALUE")
                        {
                            foreach (Property prop in obj.listeProperties)
                            {
                                // idObject carries over between properties and objects:
                                // OBJECT_NAME uses the last OBJECT_IDENTIFIER seen. The identifier
                                // must come before the name in listeProperties to belong to the
                                // same object.
                                if (prop.name.Contains("OBJECT_IDENTIFIER"))
                                {
                                    idObject = prop.value;
                                }
                                if (prop.name.Contains("OBJECT_NAME"))
                                {
                                    // Names containing any of these prefixes are skipped. The test
                                    // is Contains, not StartsWith, so the prefix may sit anywhere
                                    // in the name.
                                    if (!prop.value.Contains("BI_") && !prop.value.Contains("BV_") && !prop.value.Contains("MSV_") && !prop.value.Contains("AI_") && !prop.value.Contains("BO_") && !prop.value.Contains("AV_") && !prop.value.Contains("AO_") && !prop.value.Contains("MSI_") && !prop.value.Contains("MSO_"))
                                    {
                                        string name = prop.value;
                                        string type = "";
                                        // type becomes the numeric value, as a decimal string, of
                                        // the ValueObject member whose name equals objectName; it
                                        // stays "" if no member matches.
                                        foreach (int s in Enum.GetValues(typeof(SupervisionStruct.ValueObject)))
                                        {
                                            if (System.Enum.GetName(typeof(SupervisionStruct.ValueObject), s) == obj.objectName)
                                            {
                                                type = s.ToString();
                                            }
                                        }

                                        // The floor test is repeated for each exported name; the
                                        // result is the same each time.
                                        if (!string.IsNullOrEmpty(MainWindow.listRoomController.room.infoProject.nameFloor))
                                        {
                                            nameFloor = "@F" + MainWindow.listRoomController.room.infoProject.nameFloor;
                                        }
                                        // Name-based filter; some names also need a stored
                                        // supervision value, see IsSupervisable.
                                        bool find = IsSupervisable(name);
                                        // The device object, named like the first peripheral's
                                        // info with spaces turned into underscores, or DEVICE_0,
                                        // uses the controller's BACnet instance as its object
                                        // instance.
                                        if (name == MainWindow.listRoomController.room.peripherals[0].info.Replace(" ", "_") || name == "DEVICE_0")
                                        {
                                            idObject = MainWindow.listRoomController.systemManagement.bacnetInstance.ToString();
                                        }
                                        // Line layout: the key "@S" project "@B" building,
                                        // optional floor, "@R" space "@D" controller, then the
                                        // device instance, object name, type, object instance and
                                        // the fixed text " @Hotel". Example: project P, building
                                        // B, no floor, space 101, controller C and instance 5 give
                                        // a line starting "@SP@BB@R101@DC;5;".
                                        if (find)
                                        {
                                            // Write object from  INDEX_PERIPHERIQUE
                                            swLog.WriteLine("@S" + MainWindow.listRoomController.room.infoProject.nameProject +
                                                "@B" + MainWindow.listRoomController.room.infoProject.nameBuilding + nameFloor +
                                                "@R" + MainWindow.listRoomController.room.infoProject.nameSpace +
                                                "@D" + MainWindow.listRoomController.room.infoProject.nameFlowController + ";" +
                                                MainWindow.listRoomController.systemManagement.bacnetInstance.ToString()
                                                + ";" + name + ";" + type + ";" + idObject + "; @Hotel");

                                        }
                                    }

                                }
                            }
                        }
                    }

                    // The object lines are flushed before the scenario lines are added.
                    swLog.Flush();
                    // Counter giving each scenario-type entry its object instance, starting at 1.
                    int ptr = 1;

                    // Write object scenario
                    foreach (ModuleValueSupervision module in MainWindow.listRoomController.room.supervisions)
                    {
                        ModuleValueSupervision temp = module;
                        // Check if supervision for scenario
                        if (temp.modeName.ToString().Contains("scenario") || temp.modeName.ToString().Contains("Scenario"))
                        {
                            // Only scenario-type entries with a real pick are written;
                            // placeholder, null and empty values are skipped. ptr still advances
                            // for every scenario-type entry, so an object's instance is its
                            // position among them. Example after a Save: scenarioN1 empty and
                            // scenarioN2 "Night" give "Night" instance 2, and the external slots
                            // follow as 6 to 10.
                            if (temp.value != MainWindow.translatorManager.translatorManagerVariables.select.name && temp.value != null && temp.value != "" && temp.value != null)
                            {
                                string type = "";
                                // Scenario objects always take the numeric value of
                                // OBJECT_BINARY_OUTPUT as their type.
                                foreach (int s in Enum.GetValues(typeof(SupervisionStruct.ValueObject)))
                                {
                                    if (System.Enum.GetName(typeof(SupervisionStruct.ValueObject), s) == "OBJECT_BINARY_OUTPUT")
                                    {
                                        type = s.ToString();
                                    }
                                }
                                if (!string.IsNullOrEmpty(MainWindow.listRoomController.room.infoProject.nameFloor))
                                {
                                    nameFloor = "@F" + MainWindow.listRoomController.room.infoProject.nameFloor;
                                }
                                swLog.WriteLine("@S" + MainWindow.listRoomController.room.infoProject.nameProject +
                                        "@B" + MainWindow.listRoomController.room.infoProject.nameBuilding + nameFloor +
                                        "@R" + MainWindow.listRoomController.room.infoProject.nameSpace +
                                        "@D" + MainWindow.listRoomController.room.infoProject.nameFlowController + ";" +
                                        MainWindow.listRoomController.systemManagement.bacnetInstance.ToString()
                                        + ";" + temp.value + ";" + type + ";" + ptr.ToString() + "; @Hotel");

                            }
                            // Incremented outside the value test on purpose, so an empty slot
                            // keeps its number unused.
                            ptr++;
                        }
                    }
                }
            }
            finally
            {
                // The writer is disposed before the stream it wraps; both may still hold objects
                // from an earlier call if this call failed before reassigning them.
                swLog?.Dispose();
                fsLog?.Dispose();
            }
        }

        /// <summary>
        /// Clears every stored supervision whose value equals name, ignoring case. The entry keeps
        /// its id and mode, its value becomes null, and all eight event fields become empty
        /// strings; the change goes to the database at once through UpdateSupervision. Other
        /// entries are kept, and room.supervisions is replaced by the rebuilt list in the same
        /// order. A null name throws at the first entry with a value; the catch logs it and the
        /// room list is left unchanged.
        /// </summary>
        public void DeleteSupervisionIfDeletePeriphOrScenario(string name)
        {
            try
            {
                List<ModuleValueSupervision> moduleValueSupervisions = new List<ModuleValueSupervision>();
                foreach (var module in MainWindow.listRoomController.room.supervisions)
                {
                    ModuleValueSupervision tempModuleSupervision = new ModuleValueSupervision();
                    // Example: name "kc1" matches an entry whose value is "KC1".
                    if (module.value != null && module.value.ToLower() == name.ToLower())
                    {
                        // FindIndex returns the first entry with this mode name, which is this
                        // entry as long as each mode appears once.
                        int index = MainWindow.listRoomController.room.supervisions.FindIndex(m => m.modeName == module.modeName);
                        tempModuleSupervision.supervisionId = MainWindow.listRoomController.room.supervisions[index].supervisionId;
                        tempModuleSupervision.modeName = MainWindow.listRoomController.room.supervisions[index].modeName;
                        tempModuleSupervision.value = null;
                        tempModuleSupervision.eventTriggerRelease.triggerEventName = "";
                        tempModuleSupervision.eventTriggerRelease.triggerEventNameIds = "";
                        tempModuleSupervision.eventTriggerRelease.triggerEventNameModule = "";
                        tempModuleSupervision.eventTriggerRelease.triggerSelectedPosition = "";
                        tempModuleSupervision.eventTriggerRelease.releaseEventName = "";
                        tempModuleSupervision.eventTriggerRelease.releaseEventNameIds = "";
                        tempModuleSupervision.eventTriggerRelease.releaseEventNameModule = "";
                        tempModuleSupervision.eventTriggerRelease.releaseSelectedPosition = "";
                        // Written to the database per entry inside the loop, so entries handled
                        // before a failure are already updated there even if the room list is not
                        // replaced.
                        DataAccessTool.UpdateSupervision(tempModuleSupervision.supervisionId, MainWindow.listRoomController.room.ElementId, tempModuleSupervision.modeName.ToString(), tempModuleSupervision.value,
                            tempModuleSupervision.eventTriggerRelease.triggerEventName, tempModuleSupervision.eventTriggerRelease.triggerEventNameIds, tempModuleSupervision.eventTriggerRelease.triggerEventNameModule,
                            tempModuleSupervision.eventTriggerRelease.triggerSelectedPosition, tempModuleSupervision.eventTriggerRelease.releaseEventName, tempModuleSupervision.eventTriggerRelease.releaseEventNameIds,
                            tempModuleSupervision.eventTriggerRelease.releaseEventNameModule, tempModuleSupervision.eventTriggerRelease.releaseSelectedPosition);
                    }
                    else
                    {
                        tempModuleSupervision = module;
                    }
                    moduleValueSupervisions.Add(tempModuleSupervision);
                }

                // The rebuilt list replaces the room's list only after every entry has been
                // handled.
                MainWindow.listRoomController.room.supervisions = moduleValueSupervisions;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Disposes the writer left from the last CreateFileEde, if any; CreateFileEde already
        /// disposes it in its finally block.
        /// </summary>
        public void Dispose()
        {
            if (swLog != null)
            {
                swLog.Dispose();
                GC.SuppressFinalize(swLog);
            }
        }

        /// <summary>
        /// When a drop-down closes on a real choice of the green-sensitive, room-service or SOS
        /// row, this opens a trigger/release window for it. The entry edited is the pending edit
        /// for that mode if one exists, else the stored entry. Closing on the placeholder for one
        /// of these rows files a pending edit with a null value instead. Other rows get no visible
        /// action here.
        /// </summary>
        private void CB_ComboBox_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                var comboBox = sender as ComboBox;
                // Like the selection handler, the row comes from the DataContext; a null
                // SelectedItem throws on ToString and is logged.
                SupervisionStruct aSupervision = (SupervisionStruct)comboBox.DataContext;

                if (comboBox.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.select.name)
                {
                    if (comboBox.SelectedItem.ToString() != null)
                    {
                        // A new window per drop-down close; it is opened only for the three
                        // event-driven rows below.
                        wdSupervisionEventTriggerRelease = new WD_SupervisionEventTriggerAcquit();
                        wdSupervisionEventTriggerRelease.LA_TitleCommand.Content = comboBox.SelectedItem.ToString();

                        tempModuleValueSupervision = new ModuleValueSupervision();
                        // change tells the window whether the pick differs from the entry's
                        // current value. Example: stored "SW1" and pick "SW2" give true.
                        bool change = false;
                        // If KeyGreenSensitive
                        if (aSupervision.Label == MainWindow.translatorManager.translatorManagerLabels.supervisionGreenSensitive && comboBox.Text != "")
                        {
                            ModuleValueSupervision module;
                            // A pending edit takes priority over the stored entry, so reopening
                            // the window starts from the last unsaved edit.
                            int index = listtempModuleValueSupervision.FindIndex(mod => mod.modeName == SupervisionStruct.ModuleSupervision.greenSensitiveRc);
                            if (index != -1)
                            {
                                module = listtempModuleValueSupervision[index];
                            }
                            else
                            {
                                module = MainWindow.listRoomController.room.supervisions.Find(mod => mod.modeName == SupervisionStruct.ModuleSupervision.greenSensitiveRc);

                            }
                            if ((string)comboBox.SelectedItem != module.value)
                            {
                                change = true;
                            }
                            wdSupervisionEventTriggerRelease.Name = SupervisionStruct.ModuleSupervision.greenSensitiveRc.ToString();
                            tempModuleValueSupervision = module;
                            // The mode is set explicitly, since the module may be an unmatched
                            // Find result.
                            tempModuleValueSupervision.modeName = SupervisionStruct.ModuleSupervision.greenSensitiveRc;
                        }
                        else if (aSupervision.Label == MainWindow.translatorManager.translatorManagerLabels.supervisionRoomService && comboBox.Text != "")
                        {
                            ModuleValueSupervision module;
                            int index = listtempModuleValueSupervision.FindIndex(mod => mod.modeName == SupervisionStruct.ModuleSupervision.roomServiceScs);
                            if (index != -1)
                            {
                                module = listtempModuleValueSupervision[index];
                            }
                            else
                            {
                                module = MainWindow.listRoomController.room.supervisions.Find(mod => mod.modeName == SupervisionStruct.ModuleSupervision.roomServiceScs);

                            }
                            if ((string)comboBox.SelectedItem != module.value)
                            {
                                change = true;
                            }
                            wdSupervisionEventTriggerRelease.Name = SupervisionStruct.ModuleSupervision.roomServiceScs.ToString();
                            tempModuleValueSupervision = module;
                            tempModuleValueSupervision.modeName = SupervisionStruct.ModuleSupervision.roomServiceScs;
                        }
                        else if (aSupervision.Label == MainWindow.translatorManager.translatorManagerLabels.supervisionSOSAlarm && comboBox.Text != "")
                        {
                            ModuleValueSupervision module;
                            int index = listtempModuleValueSupervision.FindIndex(mod => mod.modeName.ToString().Contains("alarmeSos"));
                            if (index != -1)
                            {
                                module = listtempModuleValueSupervision[index];
                            }
                            else
                            {
                                module = MainWindow.listRoomController.room.supervisions.Find(mod => mod.modeName.ToString().Contains("alarmeSos"));

                            }
                            if ((string)comboBox.SelectedItem != module.value)
                            {
                                change = true;
                            }
                            // The SOS window is named after alarmeSosScs whichever alarmeSos
                            // variant was found, and the entry switches to that mode, matching
                            // what Save stores.
                            wdSupervisionEventTriggerRelease.Name = SupervisionStruct.ModuleSupervision.alarmeSosScs.ToString();
                            tempModuleValueSupervision = module;
                            tempModuleValueSupervision.modeName = SupervisionStruct.ModuleSupervision.alarmeSosScs;
                        }

                        // Only the three event-driven modes set by the branches above open the
                        // window.
                        if (tempModuleValueSupervision.modeName == SupervisionStruct.ModuleSupervision.greenSensitiveRc || tempModuleValueSupervision.modeName == SupervisionStruct.ModuleSupervision.roomServiceScs || tempModuleValueSupervision.modeName == SupervisionStruct.ModuleSupervision.alarmeSosScs)
                        {
                            // Event settings are reset and the pick stored as the value. They are
                            // filled again only by BT_Save_Click, which alone files this entry on
                            // this path, so closing the window without saving keeps nothing.
                            tempModuleValueSupervision.eventTriggerRelease = new EventTriggerRelease();
                            tempModuleValueSupervision.value = comboBox.SelectedItem.ToString();

                            // The pending list and change flag are handed to the window along with
                            // the row label and the picked text.
                            wdSupervisionEventTriggerRelease.LoadInfoInComboBox(aSupervision.Label, comboBox.SelectedItem.ToString(), listtempModuleValueSupervision, change);
                            if(tempModuleValueSupervision.modeName == SupervisionStruct.ModuleSupervision.alarmeSosScs)
                            {
                                // SOS uses a trigger only: the release combo boxes are emptied and
                                // disabled, so BT_Save_Click finds no release selection and clears
                                // the release fields.
                                wdSupervisionEventTriggerRelease.CB_EventRelease.Items.Clear();
                                wdSupervisionEventTriggerRelease.CB_LocationEventRelease.Items.Clear();
                                wdSupervisionEventTriggerRelease.CB_EventRelease.IsEnabled = false;
                                wdSupervisionEventTriggerRelease.CB_LocationEventRelease.IsEnabled = false;
                            }
                            // The handler is attached to this new window only, so each window
                            // raises BT_Save_Click once per click.
                            wdSupervisionEventTriggerRelease.BT_Save.Click += new RoutedEventHandler(BT_Save_Click);
                            wdSupervisionEventTriggerRelease.OpenWindow();
                        }
                    }
                }
                else
                {
                    // Placeholder chosen: the stored entry is taken, its value cleared and its
                    // mode set, then filed as pending. Save keeps this pending entry only if it
                    // still has a trigger or release name; otherwise the mode is dropped.
                    if (aSupervision.Label == MainWindow.translatorManager.translatorManagerLabels.supervisionGreenSensitive)
                    {
                        ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(mod => mod.modeName == SupervisionStruct.ModuleSupervision.greenSensitiveRc);
                        tempModuleValueSupervision = module;
                        tempModuleValueSupervision.value = null;
                        tempModuleValueSupervision.modeName = SupervisionStruct.ModuleSupervision.greenSensitiveRc;
                        // Stored event names carried over from the stored entry decide whether
                        // Save keeps this pending entry.
                        AddOrReplaceTempModuleValueSupervision();
                    }
                    else if (aSupervision.Label == MainWindow.translatorManager.translatorManagerLabels.supervisionRoomService)
                    {
                        ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(mod => mod.modeName == SupervisionStruct.ModuleSupervision.roomServiceScs);
                        tempModuleValueSupervision = module;
                        tempModuleValueSupervision.value = null;
                        tempModuleValueSupervision.modeName = SupervisionStruct.ModuleSupervision.roomServiceScs;
                        AddOrReplaceTempModuleValueSupervision();
                    }
                    else if (aSupervision.Label == MainWindow.translatorManager.translatorManagerLabels.supervisionSOSAlarm)
                    {
                        ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(mod => mod.modeName.ToString().Contains("alarmeSos"));
                        tempModuleValueSupervision = module;
                        tempModuleValueSupervision.value = null;
                        tempModuleValueSupervision.modeName = SupervisionStruct.ModuleSupervision.alarmeSosScs;
                        AddOrReplaceTempModuleValueSupervision();
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Keeps at most one pending edit per modeName: an existing one is replaced in place,
        /// otherwise the edit is appended.
        /// </summary>
        private void AddOrReplaceTempModuleValueSupervision()
        {
            int index = listtempModuleValueSupervision.FindIndex(mod => mod.modeName == tempModuleValueSupervision.modeName);
            if (index == -1)
            {
                listtempModuleValueSupervision.Add(tempModuleValueSupervision);
            }
            else
            {
                listtempModuleValueSupervision[index] = tempModuleValueSupervision;
            }
        }

        /// <summary>
        /// Decides whether an exported object name goes into the EDE file. Most names qualify by
        /// their pattern alone: shutters, dimmers, actuators, heating mode, setpoints,
        /// summer/winter, fan speed, ambient temperature, power and lighting circuits, and the
        /// device itself. DND_MUR, ROOM_SERVICE, ALARME_SOS_RC, PMS and PRESENCE qualify only when
        /// the matching stored entry has a non-empty value. Tests only set result to true, so any
        /// match wins.
        /// </summary>
        private bool IsSupervisable(string nameObject)
        {
            bool result = false; ;
            try
            {
                // Shutter supervision
                if (nameObject == "SHUTTER_0" || nameObject == "SHUTTER_1")
                {
                    // SHUTTER_0 and SHUTTER_1 are included whatever the shutter row holds.
                    ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(mv => mv.modeName == SupervisionStruct.ModuleSupervision.shutter);

                    result = true;
                }
                // Dimmer supervision
                if ((nameObject.Contains("DIMMER_SCS_")) || ((nameObject.Contains("DIMMER_SCS_ON_OFF_"))) ||
                    (nameObject.Contains("DIMMER_DALI_ON_OFF_") || (nameObject.Contains("DIMMER_DALI_"))))
                {
                    ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(mv => mv.modeName == SupervisionStruct.ModuleSupervision.heatingMode);
                    result = true;
                }

                if (nameObject.Contains("HEATING_MODE"))
                {
                    ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(mv => mv.modeName == SupervisionStruct.ModuleSupervision.heatingMode);
                    result = true;
                }

                if (nameObject.Contains("TEMPERATURE_SETPOINT") || nameObject.Contains("THERMOSTAT_INT_HEATING_MINIMUM_SETPOINT")
                    || nameObject.Contains("THERMOSTAT_INT_HEATING_MAXIMUM_SETPOINT") || nameObject.Contains("THERMOSTAT_INT_COOLING_MINIMUM_SETPOINT")
                    || nameObject.Contains("THERMOSTAT_INT_COOLING_MAXIMUM_SETPOINT"))
                {
                    ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(mv => mv.modeName == SupervisionStruct.ModuleSupervision.heatingMode);
                    result = true;
                }

                if (nameObject.Contains("SUMMER_WINTER"))
                {
                    ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(mv => mv.modeName == SupervisionStruct.ModuleSupervision.summerWinter);
                    result = true;
                }

                if (nameObject.Contains("FAN_SPEED"))
                {
                    ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(mv => mv.modeName == SupervisionStruct.ModuleSupervision.thermostatFan);
                    result = true;
                }


                if ((nameObject.Contains("DIMMER_SCS_")) || ((nameObject.Contains("DIMMER_SCS_ON_OFF_"))) ||
                    (nameObject.Contains("DIMMER_DALI_ON_OFF_") || (nameObject.Contains("DIMMER_DALI_"))))
                {
                    ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(mv => mv.modeName == SupervisionStruct.ModuleSupervision.heatingMode);
                    result = true;
                }

                if (nameObject.Contains("ACTUATOR_SCS_"))
                {
                    ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(mv => mv.modeName == SupervisionStruct.ModuleSupervision.heatingMode);
                    result = true;
                }

                // MrDnd supervision
                if (nameObject == "DND_MUR")
                {
                    // Find returns the first entry of either MR/DND variant, and that entry's
                    // value decides.
                    ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(mv => mv.modeName == SupervisionStruct.ModuleSupervision.mrDndRc || mv.modeName == SupervisionStruct.ModuleSupervision.mrDndScs);
                    if (module.value != null && module.value != "")
                    {
                        result = true;
                    }
                }

                // Power Circuit
                if (nameObject.Contains("POWER_CIRCUIT"))
                {
                    // Circuit objects are exported whenever their names appear, independent of the
                    // circuit rows' picks.
                    result = true;
                }
                // Lighting Circuit
                if (nameObject.Contains("LIGHTING_CIRCUIT"))
                {
                    result = true;
                }

                // scsroom supervision
                if (nameObject == "ROOM_SERVICE")
                {
                    ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(mv => mv.modeName == SupervisionStruct.ModuleSupervision.roomServiceScs);
                    if (module.value != null && module.value != "")
                    {
                        result = true;
                    }
                }

                // Esp supervision
                if (nameObject == "ALARME_SOS_RC")
                {
                    ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(mv => mv.modeName == SupervisionStruct.ModuleSupervision.alarmeSosScs);
                    if (module.value != null && module.value != "")
                    {
                        result = true;
                    }
                }

                // PMS supervision
                if (nameObject == "PMS")
                {
                    ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(mv => mv.modeName == SupervisionStruct.ModuleSupervision.pms);
                    if (module.value != null && module.value != "")
                    {
                        result = true;
                    }
                }

                if (nameObject.Contains("TEMPERATURE_SETPOINT"))
                {
                    ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(mv => mv.modeName == SupervisionStruct.ModuleSupervision.temperatureSetpoint);
                    result = true;
                }

                if (nameObject.Contains("AMBIENT_TEMPERATURE"))
                {
                    ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(mv => mv.modeName == SupervisionStruct.ModuleSupervision.ambientTemperature);
                    result = true;
                }

                // Presence supervision
                if (nameObject == "PRESENCE")
                {
                    // The first entry of presence or presenceVirtualKeycard decides. Example:
                    // presence stored with value "KC1" exports PRESENCE; an empty or missing value
                    // does not.
                    ModuleValueSupervision module = MainWindow.listRoomController.room.supervisions.Find(mv => mv.modeName == SupervisionStruct.ModuleSupervision.presence || mv.modeName == SupervisionStruct.ModuleSupervision.presenceVirtualKeycard);
                    if (module.value != null && module.value != "")
                    {
                        result = true;
                    }
                }

                // peripherals[0] must exist; with no peripheral this throws, and the catch leaves
                // the result found so far.
                if (nameObject == MainWindow.listRoomController.room.peripherals[0].info.Replace(" ", "_") || nameObject == "DEVICE_0")
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
            // After a logged exception the result reflects only the tests that ran before it.
            return result;
        }
    }
}
