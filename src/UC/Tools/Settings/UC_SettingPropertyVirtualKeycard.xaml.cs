/*
 * Runs the WPF panel that configures a room's virtual keycard. A checkbox turns the function on or
 * off, a chain of three door-contact combo boxes and ten sensor combo boxes pick peripherals from
 * MainWindow.listRoomController.room.peripherals, and two tempo controls hold the timings. Sensors
 * are tracked by their info strings in three lists: ListSensorGlobal holds every eligible
 * peripheral, while ListSensorUsed and ListSensorNotUsed split them by whether a combo has claimed
 * them. Each sensor combo's SelectionChanged handler moves entries between these two lists, then
 * UpdateCBListSensorNotUsed rebuilds all ten combos from ListSensorNotUsed. Whenever the code sets
 * a selection itself, it detaches the matching handler first and reattaches it afterwards, so only
 * user choices run that bookkeeping.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool.UC.Tools.Settings
{
    /// <summary>
    /// Logique d'interaction pour UC_SettingPropertyVirtualKeycard.xaml
    /// </summary>
    public partial class UC_SettingPropertyVirtualKeycard : UserControl
    {
        #region Global variables
        /// <summary>
        /// Info strings of eligible sensors that some sensor combo currently shows.
        /// InitialisationListSensorUsedNotUsed fills it from the ids stored in
        /// room.VirtualKeycard.listSensor, and UpdateListSensorUsed changes it one entry at a time
        /// as selections move.
        /// </summary>
        public List<string> ListSensorUsed;
        /// <summary>
        /// Info strings of eligible sensors that no combo has claimed. This is the pool that
        /// UpdateCBListSensorNotUsed appends under each combo's own choice. Entries keep their
        /// insertion order, so a sensor that is released goes to the end of every combo's list.
        /// </summary>
        public List<string> ListSensorNotUsed;
        /// <summary>
        /// Info strings of every peripheral that passes the sensor eligibility test, in room order.
        /// InitialiseCBListSensor loads it unfiltered into all ten sensor combos. Only
        /// InitialisationListSensorUsedNotUsed rebuilds it; the selection handlers never change it.
        /// </summary>
        public List<string> ListSensorGlobal;

        /// <summary>
        /// Confirmation window created each time the checkbox is unchecked. BT_Yes_Click_VK and
        /// BT_No_Click_VK close it through this field, so it must be assigned before either button
        /// can be clicked.
        /// </summary>
        private Windows.WD_DuplicationContinue WarningVK;
        /// <summary>
        /// Object set as the DataContext at the end of the constructor. InitialisationComboBox
        /// resets its TheDoorContact and TheSensor to the select label whenever the combos are
        /// cleared.
        /// </summary>
        public Data data = new Data();
        #endregion

        #region Constructor
        /// <summary>
        /// Leaves the panel in the off state: every combo holds only the select label and both
        /// tempo controls are empty and disabled. Only CK_ActiveVirtual_Checked later fills the
        /// combos with peripherals. The sensor lists are built here from the current room, so they
        /// exist before any handler can read them.
        /// </summary>
        public UC_SettingPropertyVirtualKeycard()
        {
            // Must run first, because it creates the named elements (labels, combos, tempo
            // controls) that every later line uses.
            InitializeComponent();

            // Initialisation
            InitialisationListSensorUsedNotUsed();
            
            // Translation XAML
            LA_ActivationFunction.Text = MainWindow.translatorManager.translatorManagerLabels.activationVirtual;
            LA_TempoWithoutPresence.Text = MainWindow.translatorManager.translatorManagerLabels.tempoDoorWithoutPresence;
            LA_TempoWithPresence.Text = MainWindow.translatorManager.translatorManagerLabels.tempoDoorWithPresence;
            LA_DoorContact.Text = MainWindow.translatorManager.translatorManagerLabels.doorContact;
            LA_Sensor.Text = MainWindow.translatorManager.translatorManagerLabels.sensor;
            // The validation rule attached to the door contact field takes its error text from the
            // same translator as the labels, so it switches language with them.
            validationErrorDoorContact.ErrorMessage = MainWindow.translatorManager.translatorManagerMessages.messageErrorComboTheDoorContact;

            // Initialisation des combobox
            InitialisationComboBox();
            // Blanking the tempo fields here is what lets ActiveTextBoxTempo apply its defaults
            // later, because it only fills fields whose text is empty.
            DesactiveTextBoxTempo();

            // Binding individuel
            DataContext = data;
        }
        #endregion

        #region CheckBox
        /// <summary>
        /// Activation du virtual keycard
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CK_ActiveVirtual_Checked(object sender, RoutedEventArgs e)
        {
            // Activation proceeds in this order: reset every combo to the select label, list the
            // room's door contacts and sensor candidates, add the Bacnet choice, enable the tempo
            // fields, rebuild the three sensor lists from the stored ids, reload the sensor combos
            // with the full list and, finally, restore the stored sensor selections.
            // ActiveComboSensor must come after InitialiseCBListSensor, because it selects stored
            // sensors by item and therefore needs them present in the combos.
            try
            {
                // On initialise les combobox
                InitialisationComboBox();

                // On update en fonction des equipement rentre sur le plan de la salle
                foreach (var peripheral in MainWindow.listRoomController.room.peripherals)
                {
                    // Determine la liste de door contact qui peut etre selectionne
                    if (peripheral.reference == MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name)
                    {
                        // A door contact is any peripheral whose reference equals the singleSwitch
                        // name. It is added by its info string, and the door-contact handlers
                        // later compare on that same string.
                        CB_DoorContact.Items.Add(peripheral.info);
                    }

                    // Determine la liste de sensor qui peut etre selectionne
                    if (peripheral.type == PeripheralType.Sensor || peripheral.reference == MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name || peripheral.reference == MainWindow.translatorManager.translatorManagerVariables.singlePush.name)
                    {
                        // Uses the same eligibility test as InitialisationListSensorUsedNotUsed: a
                        // Sensor type, or a singleSwitch or singlePush reference. A single switch
                        // can therefore appear both as a door contact and as a sensor. These items
                        // only decide whether the combos are enabled, because
                        // InitialiseCBListSensor later clears CB_Sensor and refills it from
                        // ListSensorGlobal.
                        CB_Sensor.Items.Add(peripheral.info);
                    }

                    // Si comboBox sensor different de Select
                    if (CB_Sensor.Items.Count > 1)
                    {
                        // A count above 1 means at least one candidate besides the select label,
                        // and then all ten sensor combos are enabled together. The test runs
                        // inside the loop, so once it passes it stays passed. If the room has no
                        // candidate, this handler never enables them.
                        CB_Sensor.IsEnabled = true;
                        CB_Sensor1.IsEnabled = true;
                        CB_Sensor2.IsEnabled = true;
                        CB_Sensor3.IsEnabled = true;
                        CB_Sensor4.IsEnabled = true;
                        CB_Sensor5.IsEnabled = true;
                        CB_Sensor6.IsEnabled = true;
                        CB_Sensor7.IsEnabled = true;
                        CB_Sensor8.IsEnabled = true;
                        CB_Sensor9.IsEnabled = true;
                    }
                }

                // Added after the loop, so Bacnet always follows the switch peripherals in the
                // first door contact list. The door-contact handlers show a stored entry of -5 as
                // this item.
                CB_DoorContact.Items.Add("Bacnet");
                // Enabled without any test, because the Bacnet item guarantees at least one real
                // choice besides the select label.
                CB_DoorContact.IsEnabled = true;

                // On active les textbox tempo
                ActiveTextBoxTempo();

                // Pour les comboBox sensor on remet la listSensorAvailable a jour
                InitialisationListSensorUsedNotUsed();
                // Rebuilds all ten sensor combos from ListSensorGlobal. InitialisationComboBox has
                // just put each combo at index 0, which satisfies InitialiseCBListSensor's need
                // for a selected item in every combo.
                InitialiseCBListSensor();
                // Selects the sensors stored in room.VirtualKeycard.listSensor and narrows every
                // combo so that no sensor is offered twice.
                ActiveComboSensor();
            }
            catch (Exception ex)
            {
                // A failure here is logged at low priority. The checkbox stays checked, and the
                // combos keep whatever state they reached before the exception.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Desactivation du virtual keycard
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CK_ActiveVirtual_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking changes nothing by itself. It opens a confirmation window, and the actual
            // reset happens only in BT_Yes_Click_VK; BT_No_Click_VK puts the check back instead.
            try
            {
                // A new window is created on every uncheck, so the two handlers below are attached
                // to that instance's buttons only.
                WarningVK = new Windows.WD_DuplicationContinue();
                WarningVK.BT_No.Click += BT_No_Click_VK;
                WarningVK.BT_Yes.Click += BT_Yes_Click_VK;
                // The window gets the attention title and the update-type message from the
                // translator.
                WarningVK.OpenWindow(MainWindow.translatorManager.translatorManagerTitle.attention, MainWindow.translatorManager.translatorManagerMessages.messageUpdatetype);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Bt_yes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BT_Yes_Click_VK(object sender, RoutedEventArgs e)
        {
            // Confirms deactivation. It resets every combo to the select label, disables all
            // thirteen combos and clears the tempo fields. It does not touch room.VirtualKeycard
            // or the three sensor lists; the next activation rebuilds those from the room.
            try
            {
                // The window is closed first, so it goes away even if a later step throws into the
                // catch.
                WarningVK.CloseWindow();

                // On re-initialise a null les combo box
                InitialisationComboBox();

                // On disable les combobox vk
                CB_DoorContact.IsEnabled = false;
                // The second and third door contact combos are disabled as well. Only the
                // door-contact selection handlers re-enable them, and only when they find
                // candidates.
                CB_DoorContact1.IsEnabled = false;
                CB_DoorContact2.IsEnabled = false;
                // The sensor combos are disabled one by one here; CK_ActiveVirtual_Checked
                // re-enables them together when the room has a candidate.
                CB_Sensor.IsEnabled = false;
                CB_Sensor1.IsEnabled = false;
                CB_Sensor2.IsEnabled = false;
                CB_Sensor3.IsEnabled = false;
                CB_Sensor4.IsEnabled = false;
                CB_Sensor5.IsEnabled = false;
                CB_Sensor6.IsEnabled = false;
                CB_Sensor7.IsEnabled = false;
                CB_Sensor8.IsEnabled = false;
                CB_Sensor9.IsEnabled = false;

                // On desactive les textbox tempo
                DesactiveTextBoxTempo();
            }
            catch (Exception ex)
            {
                // Failures in the Yes and No handlers are logged at Normal priority, while the
                // rest of the class logs at Low.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Bt_No
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BT_No_Click_VK(object sender, RoutedEventArgs e)
        {
            // Cancels deactivation by putting the check back without rerunning the activation
            // logic, so the combos and tempo fields keep their current choices.
            try
            {
                // Without this detach, IsChecked = true would raise Checked, and
                // CK_ActiveVirtual_Checked would reset every combo and lose the current
                // selections.
                CK_ActiveVirtual.Checked -= CK_ActiveVirtual_Checked;
                CK_ActiveVirtual.IsChecked = true;
                // Reattached so that later user checks still run the activation code.
                CK_ActiveVirtual.Checked += CK_ActiveVirtual_Checked;
                WarningVK.CloseWindow();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        #region Comsboboxes
        /// <summary>
        /// On active les sensors de la virtual keycard deja present dans les variables listSensor
        /// </summary>
        private void ActiveComboSensor()
        {
            // Restores the stored sensor selections. Slot i of room.VirtualKeycard.listSensor goes
            // to the i-th sensor combo: index 0 to CB_Sensor and index N to CB_SensorN, up to
            // index 9. For example, three stored ids fill CB_Sensor, CB_Sensor1 and CB_Sensor2,
            // and CB_Sensor3 to CB_Sensor9 are set to select. Each stored sensor's info is moved
            // from the not-used list to the used list before the final rebuild, so other combos
            // stop offering it. If listSensor is null, the first Count read throws and the method
            // ends in the catch.
            try
            {
                // Cached once and used for every empty slot. After InitialiseCBListSensor, this
                // label is item 0 of each combo, so selecting it is the same as selecting index 0.
                string select = MainWindow.translatorManager.translatorManagerVariables.select.name;

                // Parcours de la List Sensor
                if (MainWindow.listRoomController.room.VirtualKeycard.listSensor.Count != 0)
                {
                    // Stored entries are peripheral ids, but the combos hold info strings, so the
                    // id is turned into an info string by looking up the room's peripherals.
                    AProject.Peripheral temp = MainWindow.listRoomController.room.peripherals.Find(p => p.peripheralId == MainWindow.listRoomController.room.VirtualKeycard.listSensor[0]);

                    // on update la listSensorUsed et la listSensorNotUsed
                    UpdateListSensorNotUsed(temp.info, 0);
                    // Together with the preceding removal, this marks the sensor as taken, so
                    // UpdateCBListSensorNotUsed at the end leaves it out of the other combos.
                    UpdateListSensorUsed(temp.info, 1);

                    // On le met en selectionner
                    CB_Sensor.SelectionChanged -= CB_Sensor_SelectionChanged;
                    // The combos still hold the full ListSensorGlobal at this point, so the stored
                    // sensor's info is present to be selected. The handler is detached around this
                    // line because CB_Sensor_SelectionChanged would move the lists a second time.
                    CB_Sensor.SelectedItem = temp.info;
                    CB_Sensor.SelectionChanged += CB_Sensor_SelectionChanged;
                }
                else
                {
                    // An empty slot resets the combo to the select label, again with the handler
                    // detached so no list changes happen.
                    CB_Sensor.SelectionChanged -= CB_Sensor_SelectionChanged;
                    CB_Sensor.SelectedItem = select;
                    CB_Sensor.SelectionChanged += CB_Sensor_SelectionChanged;
                }

                // Slot 1 exists only when at least two ids are stored. Each following block raises
                // the threshold by one for the next combo.
                if (MainWindow.listRoomController.room.VirtualKeycard.listSensor.Count > 1)
                {
                    // Second stored id, resolved to the peripheral's info string for CB_Sensor1.
                    AProject.Peripheral temp = MainWindow.listRoomController.room.peripherals.Find(p => p.peripheralId == MainWindow.listRoomController.room.VirtualKeycard.listSensor[1]);

                    // on update la listSensorUsed et la listSensorNotUsed
                    UpdateListSensorNotUsed(temp.info, 0);
                    UpdateListSensorUsed(temp.info, 1);

                    // The detach, set and reattach pattern keeps CB_Sensor1_SelectionChanged from
                    // running on this programmatic change.
                    CB_Sensor1.SelectionChanged -= CB_Sensor1_SelectionChanged;
                    CB_Sensor1.SelectedItem = temp.info;
                    CB_Sensor1.SelectionChanged += CB_Sensor1_SelectionChanged;
                }
                else
                {
                    // No second stored id, so CB_Sensor1 shows the select label.
                    CB_Sensor1.SelectionChanged -= CB_Sensor1_SelectionChanged;
                    CB_Sensor1.SelectedItem = select;
                    CB_Sensor1.SelectionChanged += CB_Sensor1_SelectionChanged;
                }

                // Third slot, filled only when at least three ids are stored, and handled like the
                // first two.
                if (MainWindow.listRoomController.room.VirtualKeycard.listSensor.Count > 2)
                {
                    // Converts the third stored id to an info string for CB_Sensor2.
                    AProject.Peripheral temp = MainWindow.listRoomController.room.peripherals.Find(p => p.peripheralId == MainWindow.listRoomController.room.VirtualKeycard.listSensor[2]);

                    // on update la listSensorUsed et la listSensorNotUsed
                    UpdateListSensorNotUsed(temp.info, 0);
                    UpdateListSensorUsed(temp.info, 1);

                    // Selects it in CB_Sensor2 with that combo's handler detached.
                    CB_Sensor2.SelectionChanged -= CB_Sensor2_SelectionChanged;
                    CB_Sensor2.SelectedItem = temp.info;
                    CB_Sensor2.SelectionChanged += CB_Sensor2_SelectionChanged;
                }
                else
                {
                    CB_Sensor2.SelectionChanged -= CB_Sensor2_SelectionChanged;
                    CB_Sensor2.SelectedItem = select;
                    CB_Sensor2.SelectionChanged += CB_Sensor2_SelectionChanged;
                }

                // Fourth slot, for CB_Sensor3, needs at least four stored ids.
                if (MainWindow.listRoomController.room.VirtualKeycard.listSensor.Count > 3)
                {
                    // The info of the peripheral whose id is in slot 3 becomes CB_Sensor3's
                    // choice.
                    AProject.Peripheral temp = MainWindow.listRoomController.room.peripherals.Find(p => p.peripheralId == MainWindow.listRoomController.room.VirtualKeycard.listSensor[3]);

                    // on update la listSensorUsed et la listSensorNotUsed
                    UpdateListSensorNotUsed(temp.info, 0);
                    UpdateListSensorUsed(temp.info, 1);

                    CB_Sensor3.SelectionChanged -= CB_Sensor3_SelectionChanged;
                    CB_Sensor3.SelectedItem = temp.info;
                    CB_Sensor3.SelectionChanged += CB_Sensor3_SelectionChanged;
                }
                else
                {
                    CB_Sensor3.SelectionChanged -= CB_Sensor3_SelectionChanged;
                    CB_Sensor3.SelectedItem = select;
                    CB_Sensor3.SelectionChanged += CB_Sensor3_SelectionChanged;
                }

                // Fifth slot, for CB_Sensor4, needs at least five stored ids.
                if (MainWindow.listRoomController.room.VirtualKeycard.listSensor.Count > 4)
                {
                    // Looks up the peripheral stored in slot 4 by its id.
                    AProject.Peripheral temp = MainWindow.listRoomController.room.peripherals.Find(p => p.peripheralId == MainWindow.listRoomController.room.VirtualKeycard.listSensor[4]);

                    // on update la listSensorUsed et la listSensorNotUsed
                    UpdateListSensorNotUsed(temp.info, 0);
                    UpdateListSensorUsed(temp.info, 1);

                    CB_Sensor4.SelectionChanged -= CB_Sensor4_SelectionChanged;
                    CB_Sensor4.SelectedItem = temp.info;
                    CB_Sensor4.SelectionChanged += CB_Sensor4_SelectionChanged;
                }
                else
                {
                    CB_Sensor4.SelectionChanged -= CB_Sensor4_SelectionChanged;
                    CB_Sensor4.SelectedItem = select;
                    CB_Sensor4.SelectionChanged += CB_Sensor4_SelectionChanged;
                }

                // Sixth slot, for CB_Sensor5, needs at least six stored ids.
                if (MainWindow.listRoomController.room.VirtualKeycard.listSensor.Count > 5)
                {
                    // Resolves the slot 5 id to an info string.
                    AProject.Peripheral temp = MainWindow.listRoomController.room.peripherals.Find(p => p.peripheralId == MainWindow.listRoomController.room.VirtualKeycard.listSensor[5]);

                    // on update la listSensorUsed et la listSensorNotUsed
                    UpdateListSensorNotUsed(temp.info, 0);
                    UpdateListSensorUsed(temp.info, 1);

                    CB_Sensor5.SelectionChanged -= CB_Sensor5_SelectionChanged;
                    CB_Sensor5.SelectedItem = temp.info;
                    CB_Sensor5.SelectionChanged += CB_Sensor5_SelectionChanged;
                }
                else
                {
                    CB_Sensor5.SelectionChanged -= CB_Sensor5_SelectionChanged;
                    CB_Sensor5.SelectedItem = select;
                    CB_Sensor5.SelectionChanged += CB_Sensor5_SelectionChanged;
                }

                // Seventh slot, for CB_Sensor6, needs at least seven stored ids.
                if (MainWindow.listRoomController.room.VirtualKeycard.listSensor.Count > 6)
                {
                    // Resolves the slot 6 id to an info string.
                    AProject.Peripheral temp = MainWindow.listRoomController.room.peripherals.Find(p => p.peripheralId == MainWindow.listRoomController.room.VirtualKeycard.listSensor[6]);

                    // on update la listSensorUsed et la listSensorNotUsed
                    UpdateListSensorNotUsed(temp.info, 0);
                    UpdateListSensorUsed(temp.info, 1);

                    CB_Sensor6.SelectionChanged -= CB_Sensor6_SelectionChanged;
                    CB_Sensor6.SelectedItem = temp.info;
                    CB_Sensor6.SelectionChanged += CB_Sensor6_SelectionChanged;
                }
                else
                {
                    CB_Sensor6.SelectionChanged -= CB_Sensor6_SelectionChanged;
                    CB_Sensor6.SelectedItem = select;
                    CB_Sensor6.SelectionChanged += CB_Sensor6_SelectionChanged;
                }

                // Eighth slot, for CB_Sensor7, needs at least eight stored ids.
                if (MainWindow.listRoomController.room.VirtualKeycard.listSensor.Count > 7)
                {
                    // Resolves the slot 7 id to an info string.
                    AProject.Peripheral temp = MainWindow.listRoomController.room.peripherals.Find(p => p.peripheralId == MainWindow.listRoomController.room.VirtualKeycard.listSensor[7]);

                    // on update la listSensorUsed et la listSensorNotUsed
                    UpdateListSensorNotUsed(temp.info, 0);
                    UpdateListSensorUsed(temp.info, 1);

                    CB_Sensor7.SelectionChanged -= CB_Sensor7_SelectionChanged;
                    CB_Sensor7.SelectedItem = temp.info;
                    CB_Sensor7.SelectionChanged += CB_Sensor7_SelectionChanged;
                }
                else
                {
                    CB_Sensor7.SelectionChanged -= CB_Sensor7_SelectionChanged;
                    CB_Sensor7.SelectedItem = select;
                    CB_Sensor7.SelectionChanged += CB_Sensor7_SelectionChanged;
                }

                // Ninth slot, for CB_Sensor8, needs at least nine stored ids.
                if (MainWindow.listRoomController.room.VirtualKeycard.listSensor.Count > 8)
                {
                    // Resolves the slot 8 id to an info string.
                    AProject.Peripheral temp = MainWindow.listRoomController.room.peripherals.Find(p => p.peripheralId == MainWindow.listRoomController.room.VirtualKeycard.listSensor[8]);

                    // on update la listSensorUsed et la listSensorNotUsed
                    UpdateListSensorNotUsed(temp.info, 0);
                    UpdateListSensorUsed(temp.info, 1);

                    CB_Sensor8.SelectionChanged -= CB_Sensor8_SelectionChanged;
                    CB_Sensor8.SelectedItem = temp.info;
                    CB_Sensor8.SelectionChanged += CB_Sensor8_SelectionChanged;
                }
                else
                {
                    CB_Sensor8.SelectionChanged -= CB_Sensor8_SelectionChanged;
                    CB_Sensor8.SelectedItem = select;
                    CB_Sensor8.SelectionChanged += CB_Sensor8_SelectionChanged;
                }

                // Tenth and last slot, for CB_Sensor9. Stored ids past index 9 have no combo and
                // are not read here.
                if (MainWindow.listRoomController.room.VirtualKeycard.listSensor.Count > 9)
                {
                    // Resolves the slot 9 id to an info string.
                    AProject.Peripheral temp = MainWindow.listRoomController.room.peripherals.Find(p => p.peripheralId == MainWindow.listRoomController.room.VirtualKeycard.listSensor[9]);

                    // on update la listSensorUsed et la listSensorNotUsed
                    UpdateListSensorNotUsed(temp.info, 0);
                    UpdateListSensorUsed(temp.info, 1);

                    CB_Sensor9.SelectionChanged -= CB_Sensor9_SelectionChanged;
                    CB_Sensor9.SelectedItem = temp.info;
                    CB_Sensor9.SelectionChanged += CB_Sensor9_SelectionChanged;
                }
                else
                {
                    CB_Sensor9.SelectionChanged -= CB_Sensor9_SelectionChanged;
                    CB_Sensor9.SelectedItem = select;
                    CB_Sensor9.SelectionChanged += CB_Sensor9_SelectionChanged;
                }

                // With every combo pointing at its stored sensor or at select, each combo is
                // rebuilt as its own choice followed by the remaining pool.
                UpdateCBListSensorNotUsed();
            }
            catch (Exception ex)
            {
                // An exception in any slot skips the remaining slots and the final rebuild, so the
                // combos can be left holding the full global list.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// On initialise la list tous les sensor
        /// </summary>
        private void InitialisationListSensorUsedNotUsed()
        {
            // All three lists are replaced on every call, which discards any earlier bookkeeping.
            // They are created before the try, so the fields are never null after this method,
            // even if the loop throws. Example: for peripherals A (Sensor, id 4), B (singlePush,
            // id 7) and C (other type), with listSensor = [7], the result is Used = [B], NotUsed =
            // [A], Global = [A, B].
            ListSensorUsed = new List<string>();
            ListSensorNotUsed = new List<string>();
            ListSensorGlobal = new List<string>();
            bool used;

            try
            {
                foreach (var peripheral in MainWindow.listRoomController.room.peripherals)
                {
                    // Reset for each peripheral, so a match found for one peripheral does not
                    // carry over to the next.
                    used = false;
                    // This eligibility test must match the one in CK_ActiveVirtual_Checked, so the
                    // lists and the combos describe the same set of peripherals.
                    if (peripheral.type == PeripheralType.Sensor || peripheral.reference == MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name || peripheral.reference == MainWindow.translatorManager.translatorManagerVariables.singlePush.name)
                    {
                        // A null listSensor is treated as "nothing stored", which puts every
                        // eligible peripheral into the not-used list.
                        if (MainWindow.listRoomController.room.VirtualKeycard.listSensor != null)
                        {
                            for (int i = 0; i < MainWindow.listRoomController.room.VirtualKeycard.listSensor.Count; i++)
                            {
                                // Matching is by peripheralId, while the lists below hold info
                                // strings.
                                if (peripheral.peripheralId == MainWindow.listRoomController.room.VirtualKeycard.listSensor[i])
                                {
                                    used = true;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            used = false;
                        }

                        if (used)
                        {
                            ListSensorUsed.Add(peripheral.info);
                        }
                        else
                        {
                            ListSensorNotUsed.Add(peripheral.info);
                        }

                        // Every eligible peripheral goes into the global list, whether or not it
                        // is used, so that list always equals Used plus NotUsed by content.
                        ListSensorGlobal.Add(peripheral.info);
                    }
                }

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

        }

        /// <summary>
        /// Initialisation des confiburations des ComboBox
        /// </summary>
        private void InitialisationComboBox()
        {
            // Resets every combo to a single select item at index 0. Handlers are detached around
            // the reset so that clearing and reselecting run no selection logic. Only the sensor
            // combos, CB_DoorContact and CB_DoorContact1 have handlers; CB_DoorContact2 is simply
            // reset. Enabled states are left as they are.
            try
            {
                // Combobox door contact
                CB_DoorContact.SelectionChanged -= CB_DoorContact_SelectionChanged;
                // Clearing removes any Bacnet or peripheral items left from an earlier activation.
                CB_DoorContact.Items.Clear();
                CB_DoorContact.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                CB_DoorContact.SelectedIndex = 0;
                // Keeps the DataContext value in step with the combo, which now shows the select
                // label.
                data.TheDoorContact = MainWindow.translatorManager.translatorManagerVariables.select.name;
                CB_DoorContact.SelectionChanged += CB_DoorContact_SelectionChanged;

                // Combobox door contact first
                CB_DoorContact1.SelectionChanged -= CB_DoorContact1_SelectionChanged;
                // The second door contact is emptied to the select label;
                // CB_DoorContact_SelectionChanged fills it again when the first choice changes.
                CB_DoorContact1.Items.Clear();
                CB_DoorContact1.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                CB_DoorContact1.SelectedIndex = 0;
                CB_DoorContact1.SelectionChanged += CB_DoorContact1_SelectionChanged;

                // Combobox door contact second
                CB_DoorContact2.Items.Clear();
                // The third door contact is reset without touching any handler;
                // CB_DoorContact1_SelectionChanged refills it.
                CB_DoorContact2.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                CB_DoorContact2.SelectedIndex = 0;

                // Combobox sensor
                CB_Sensor.SelectionChanged -= CB_Sensor_SelectionChanged;
                CB_Sensor.Items.Clear();
                CB_Sensor.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                CB_Sensor.SelectedIndex = 0;
                // Keeps the DataContext sensor value in step with CB_Sensor's select label.
                data.TheSensor = MainWindow.translatorManager.translatorManagerVariables.select.name;
                CB_Sensor.SelectionChanged += CB_Sensor_SelectionChanged;

                // Combobox sensor first
                CB_Sensor1.SelectionChanged -= CB_Sensor1_SelectionChanged;
                // CB_Sensor1 through CB_Sensor9 get the same reset as CB_Sensor.
                // InitialiseCBListSensor later relies on each of them having index 0 selected.
                CB_Sensor1.Items.Clear();
                CB_Sensor1.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                CB_Sensor1.SelectedIndex = 0;
                CB_Sensor1.SelectionChanged += CB_Sensor1_SelectionChanged;

                // Combobox sensor second
                CB_Sensor2.SelectionChanged -= CB_Sensor2_SelectionChanged;
                CB_Sensor2.Items.Clear();
                CB_Sensor2.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                CB_Sensor2.SelectedIndex = 0;
                CB_Sensor2.SelectionChanged += CB_Sensor2_SelectionChanged;

                // Combobox sensor third
                CB_Sensor3.SelectionChanged -= CB_Sensor3_SelectionChanged;
                CB_Sensor3.Items.Clear();
                CB_Sensor3.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                CB_Sensor3.SelectedIndex = 0;
                CB_Sensor3.SelectionChanged += CB_Sensor3_SelectionChanged;

                // Combobox sensor four
                CB_Sensor4.SelectionChanged -= CB_Sensor4_SelectionChanged;
                CB_Sensor4.Items.Clear();
                CB_Sensor4.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                CB_Sensor4.SelectedIndex = 0;
                CB_Sensor4.SelectionChanged += CB_Sensor4_SelectionChanged;

                // Combobox sensor five
                CB_Sensor5.SelectionChanged -= CB_Sensor5_SelectionChanged;
                CB_Sensor5.Items.Clear();
                CB_Sensor5.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                CB_Sensor5.SelectedIndex = 0;
                CB_Sensor5.SelectionChanged += CB_Sensor5_SelectionChanged;

                // Combobox sensor six
                CB_Sensor6.SelectionChanged -= CB_Sensor6_SelectionChanged;
                CB_Sensor6.Items.Clear();
                CB_Sensor6.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                CB_Sensor6.SelectedIndex = 0;
                CB_Sensor6.SelectionChanged += CB_Sensor6_SelectionChanged;

                // Combobox sensor seven
                CB_Sensor7.SelectionChanged -= CB_Sensor7_SelectionChanged;
                CB_Sensor7.Items.Clear();
                CB_Sensor7.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                CB_Sensor7.SelectedIndex = 0;
                CB_Sensor7.SelectionChanged += CB_Sensor7_SelectionChanged;

                // Combobox sensor height
                CB_Sensor8.SelectionChanged -= CB_Sensor8_SelectionChanged;
                CB_Sensor8.Items.Clear();
                CB_Sensor8.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                CB_Sensor8.SelectedIndex = 0;
                CB_Sensor8.SelectionChanged += CB_Sensor8_SelectionChanged;

                // Combobox sensor nine
                CB_Sensor9.SelectionChanged -= CB_Sensor9_SelectionChanged;
                CB_Sensor9.Items.Clear();
                CB_Sensor9.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
                CB_Sensor9.SelectedIndex = 0;
                CB_Sensor9.SelectionChanged += CB_Sensor9_SelectionChanged;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        #region Textbox
        /// <summary>
        /// On Active les textbox de tempo
        /// </summary>
        private void ActiveTextBoxTempo()
        {
            // Enables both tempo controls and fills in defaults. The without-presence control
            // keeps hours disabled and always has its minutes reset to 0, so its delay is given in
            // seconds. The with-presence control enables all three fields. Starting from the blank
            // state left by DesactiveTextBoxTempo, activation gives 0 min 30 s without presence
            // and 0 h 1 min 0 s with presence.
            try
            {
                // Tempo without presence
                UC_TempoWithoutPresence.TB_Hour.IsEnabled = false;
                UC_TempoWithoutPresence.TB_Minutes.IsEnabled = true;
                UC_TempoWithoutPresence.TB_Secondes.IsEnabled = true;
                // Only an empty seconds field gets the 30 default, so a value already typed is
                // kept.
                if (UC_TempoWithoutPresence.TB_Secondes.Text == "")
                {
                    UC_TempoWithoutPresence.TB_Secondes.Text = "30";
                }
                // Runs on every activation, so any minutes typed earlier in the without-presence
                // control are replaced by 0.
                UC_TempoWithoutPresence.TB_Minutes.Text = "0";

                // Tempo with presence
                UC_TempoWithPresence.TB_Hour.IsEnabled = true;
                UC_TempoWithPresence.TB_Minutes.IsEnabled = true;
                UC_TempoWithPresence.TB_Secondes.IsEnabled = true;
                // Defaults apply only when both seconds and minutes are empty. A control with just
                // one of them filled keeps its fields as they are, and the hour field is not
                // checked.
                if (UC_TempoWithPresence.TB_Secondes.Text == "" && UC_TempoWithPresence.TB_Minutes.Text == "")
                {
                    UC_TempoWithPresence.TB_Hour.Text = "0";
                    UC_TempoWithPresence.TB_Minutes.Text = "1";
                    UC_TempoWithPresence.TB_Secondes.Text = "0";
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// On Desactive les textbox de tempo
        /// </summary>
        private void DesactiveTextBoxTempo()
        {
            // Disables and blanks all six tempo fields. The blank text is what makes
            // ActiveTextBoxTempo apply its defaults on the next activation.
            try
            {
                // Tempo without presence
                UC_TempoWithoutPresence.TB_Hour.IsEnabled = false;
                UC_TempoWithoutPresence.TB_Hour.Text = "";
                UC_TempoWithoutPresence.TB_Minutes.IsEnabled = false;
                UC_TempoWithoutPresence.TB_Minutes.Text = "";
                UC_TempoWithoutPresence.TB_Secondes.IsEnabled = false;
                UC_TempoWithoutPresence.TB_Secondes.Text = "";

                // Tempo with presence
                UC_TempoWithPresence.TB_Hour.IsEnabled = false;
                UC_TempoWithPresence.TB_Hour.Text = "";
                UC_TempoWithPresence.TB_Minutes.IsEnabled = false;
                UC_TempoWithPresence.TB_Minutes.Text = "";
                UC_TempoWithPresence.TB_Secondes.IsEnabled = false;
                UC_TempoWithPresence.TB_Secondes.Text = "";
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        #region Event changement comboBox contact
        /// <summary>
        /// CB_DoorContact
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_DoorContact_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Rebuilds CB_DoorContact1 whenever the first door contact changes. Its candidates are
            // every switch peripheral except the one now chosen first, plus Bacnet unless the
            // first choice is Bacnet. The stored second contact, listDoorContact[1], is then
            // reselected. A select in the first combo forces the second and third to select and
            // disables them.
            try
            {
                // On initialise a null le combobox
                CB_DoorContact1.SelectionChanged -= CB_DoorContact1_SelectionChanged;
                // The handler stays detached while the items are replaced, and is reattached in
                // both branches below. In the stored-contact branch it is reattached before the
                // selection is set, so CB_DoorContact1_SelectionChanged runs and refills the third
                // combo. In the other branch it is reattached after index 0 is set, so nothing
                // runs.
                CB_DoorContact1.Items.Clear();
                CB_DoorContact1.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);

                // Ensures Bacnet is added once, even though the test for it sits inside the
                // peripheral loop.
                bool added = false;

                // On update les peripheriques de la salle
                foreach (var peripheral in MainWindow.listRoomController.room.peripherals)
                {
                    // Si le peripherique est de la refernece door contact et qu'il n'a pas déjà été selectionner par le door contact 0
                    if (peripheral.reference == MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name && peripheral.info != CB_DoorContact.SelectedItem.ToString())
                    {
                        // on l'ajoute a la combobox
                        CB_DoorContact1.Items.Add(peripheral.info);
                    }

                    // Si une sensor doit etre selectionner le combobox se met sur active
                    if (CB_DoorContact1.Items.Count > 1)
                    {
                        // The test runs for each peripheral and comes before the Bacnet step of
                        // the same pass, so the combo is enabled once an earlier pass has added a
                        // switch or Bacnet. Example: with peripherals [switch S1, sensor X, switch
                        // S2] and S2 chosen first, the items become select, S1, Bacnet, and the
                        // combo is enabled.
                        CB_DoorContact1.IsEnabled = true;
                    }

                    // On ajouter la comboBox dans le cas ou elle est differente du select
                    if (CB_DoorContact.SelectedItem.ToString() != "Bacnet" && !added)
                    {
                        // Added during the first pass of the loop, so Bacnet lands right after the
                        // first peripheral's entry when that peripheral was a switch. Because of
                        // this exclusion, Bacnet can be chosen in only one door contact combo.
                        CB_DoorContact1.Items.Add("Bacnet");
                        added = true;
                    }
                }

                // Makes sure the list exists before its Count is read here.
                // CB_DoorContact1_SelectionChanged, which this method can trigger, reads the same
                // list without a null check.
                if(MainWindow.listRoomController.room.VirtualKeycard.listDoorContact == null)
                {
                    // An empty list means no stored second contact, so the else branch selects
                    // index 0.
                    MainWindow.listRoomController.room.VirtualKeycard.listDoorContact = new List<int>();
                }

                // Port mise a jour
                if (MainWindow.listRoomController.room.VirtualKeycard.listDoorContact.Count > 1)
                {
                    // Reattached before the selection is set on purpose, so the CB_DoorContact1
                    // handler runs and rebuilds CB_DoorContact2 for the restored value.
                    CB_DoorContact1.SelectionChanged += CB_DoorContact1_SelectionChanged;

                    // On regarde si la comboBox contient le selecte
                    if (MainWindow.listRoomController.room.VirtualKeycard.listDoorContact[1] == -5)
                    {
                        // A stored entry of -5 is shown as the Bacnet item rather than looked up
                        // as a peripheral.
                        CB_DoorContact1.SelectedItem = "Bacnet";
                    }
                    else
                    {
                        // Any other stored entry is a peripheral id, resolved to the info string
                        // that the combo holds.
                        AProject.Peripheral temp = MainWindow.listRoomController.room.peripherals.Find(p => p.peripheralId == MainWindow.listRoomController.room.VirtualKeycard.listDoorContact[1]);

                        CB_DoorContact1.SelectedItem = temp.info;
                    }
                }
                else
                {
                    // Set while the handler is still detached, so CB_DoorContact2 is not rebuilt
                    // from this change.
                    CB_DoorContact1.SelectedIndex = 0;
                    CB_DoorContact1.SelectionChanged += CB_DoorContact1_SelectionChanged;
                }

                // Si l'utilisateur a mis select dans un comboBox les suivant rentrer aussi
                if (CB_DoorContact.SelectedIndex == 0)
                {
                    // Selecting the select label in the first combo blanks and disables the
                    // second, even if a stored contact was just restored there.
                    CB_DoorContact1.SelectedIndex = 0;
                    CB_DoorContact1.IsEnabled = false;
                }

                // The same rule applies one step further down the chain: an unset second contact
                // blanks and disables the third.
                if(CB_DoorContact1.SelectedIndex == 0)
                {
                    // CB_DoorContact2 has no handler in this class, so this change triggers
                    // nothing more.
                    CB_DoorContact2.SelectedIndex = 0;
                    CB_DoorContact2.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// CB_DoorContact1
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_DoorContact1_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Rebuilds CB_DoorContact2 from the switch peripherals not already chosen in either
            // earlier combo. Bacnet is added only when neither earlier combo holds it. The stored
            // third contact, listDoorContact[2], is then restored, with -5 shown as Bacnet. This
            // relies on listDoorContact being non-null, which CB_DoorContact_SelectionChanged
            // ensures before it triggers this handler.
            try
            {
                // On initialise a null le combobox
                bool added = false;
                // The third combo is rebuilt from scratch on every change to the second, so a
                // stale choice cannot survive.
                CB_DoorContact2.Items.Clear();
                CB_DoorContact2.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);

                // On update les peripheriques de la salle
                foreach (var peripheral in MainWindow.listRoomController.room.peripherals)
                {
                    // Si le peripherique est de la refernece door contact et qu'il n'a pas déjà été selectionner par le door contact 0
                    if (peripheral.reference == MainWindow.translatorManager.translatorManagerVariables.singleSwitch.name && peripheral.info != CB_DoorContact.SelectedItem.ToString() && peripheral.info != CB_DoorContact1.SelectedItem.ToString())
                    {
                        // on l'ajoute a la combobox
                        CB_DoorContact2.Items.Add(peripheral.info);
                    }

                    // Si une sensor doit etre selectionner le combobox se met sur active
                    if (CB_DoorContact2.Items.Count > 1)
                    {
                        // As in the first door-contact handler, the enable test runs inside the
                        // loop before that pass's Bacnet step.
                        CB_DoorContact2.IsEnabled = true;
                    }


                    // On ajouter la comboBox dans le cas ou elle est differente du select
                    if (CB_DoorContact.SelectedItem.ToString() != "Bacnet" && CB_DoorContact1.SelectedItem.ToString() != "Bacnet" && !added)
                    {
                        // Both earlier choices are checked, so Bacnet appears in at most one of
                        // the three door contact combos.
                        CB_DoorContact2.Items.Add("Bacnet");
                        added = true;
                    }
                }

                // Port mise a jour
                if (MainWindow.listRoomController.room.VirtualKeycard.listDoorContact.Count > 2)
                {
                    // On regarde si la comboBox contient le selecte
                    if (MainWindow.listRoomController.room.VirtualKeycard.listDoorContact[2] == -5)
                    {
                        // Index 2 of the stored list belongs to the third combo; -5 selects the
                        // Bacnet item.
                        CB_DoorContact2.SelectedItem = "Bacnet";
                    }
                    else
                    {
                        // Resolves a stored peripheral id to the info string shown in
                        // CB_DoorContact2.
                        AProject.Peripheral temp = MainWindow.listRoomController.room.peripherals.Find(p => p.peripheralId == MainWindow.listRoomController.room.VirtualKeycard.listDoorContact[2]);

                        CB_DoorContact2.SelectedItem = temp.info;
                    }
                }
                else
                {
                    // With no stored third contact, the combo falls back to the select label.
                    CB_DoorContact2.SelectedIndex = 0;
                }


                // Si l'utilisateur a mis select dans un comboBox les suivant rentrer aussi
                if (CB_DoorContact1.SelectedIndex == 0)
                {
                    // An unset second contact leaves the third blank and disabled, whatever was
                    // restored above.
                    CB_DoorContact2.SelectedIndex = 0;
                    CB_DoorContact2.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        #region Event changement comboBox sensor

        /// <summary>
        /// CB_Sensor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_Sensor_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The handler treats CB_Sensor.Text as the value shown before the change and
            // SelectedItem as the new value. A changed value returns the old sensor to the pool,
            // unless the old value was select, and claims the new sensor, unless the new value is
            // select. Then all ten combos are rebuilt. Example: moving from S1 to S2 appends S1 to
            // ListSensorNotUsed, removes S2 from it, and swaps S1 for S2 in ListSensorUsed. The
            // other combos then offer S1 and stop offering S2.
            try
            {
                // A null item, for instance after a rebuild left nothing matching, is replaced by
                // the previous text. This raises the event again with a non-null item.
                if (CB_Sensor.SelectedItem == null)
                {
                    CB_Sensor.SelectedItem = CB_Sensor.Text;
                }
                else if (CB_Sensor.Text != CB_Sensor.SelectedItem.ToString())
                {
                    // Choosing select only releases the old sensor; the select label itself never
                    // enters either list.
                    if (CB_Sensor.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        UpdateListSensorNotUsed(CB_Sensor.Text, 1);
                        UpdateListSensorUsed(CB_Sensor.Text, 0);
                        // Keeps the select label at index 0 as the combo's choice.
                        CB_Sensor.SelectedIndex = 0;
                    }
                    else
                    {
                        // Skips the release when the previous value was select, since there was no
                        // sensor to give back.
                        if (CB_Sensor.Text != MainWindow.translatorManager.translatorManagerVariables.select.name)
                        {
                            UpdateListSensorNotUsed(CB_Sensor.Text, 1);
                            UpdateListSensorUsed(CB_Sensor.Text, 0);
                        }

                        // The new sensor leaves the pool and is marked used, so the rebuild hides
                        // it from every other combo.
                        UpdateListSensorNotUsed(CB_Sensor.SelectedItem.ToString(), 0);
                        UpdateListSensorUsed(CB_Sensor.SelectedItem.ToString(), 1);
                    }

                    // All ten combos are rebuilt, not just this one, because the change to the
                    // pool affects each of them.
                    UpdateCBListSensorNotUsed();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// CB_Sensor1
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_Sensor1_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Same bookkeeping as CB_Sensor_SelectionChanged, for the second sensor slot. Text
            // holds the old value and SelectedItem the new one.
            try
            {
                // A null selection is put back to the previous text, which re-raises this handler.
                if (CB_Sensor1.SelectedItem == null)
                {
                    CB_Sensor1.SelectedItem = CB_Sensor1.Text;
                }
                else if (CB_Sensor1.Text != CB_Sensor1.SelectedItem.ToString())
                {
                    // A switch back to select returns the old sensor to the pool.
                    if (CB_Sensor1.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        UpdateListSensorNotUsed(CB_Sensor1.Text, 1);
                        UpdateListSensorUsed(CB_Sensor1.Text, 0);
                        CB_Sensor1.SelectedIndex = 0;
                    }
                    else
                    {
                        // The old value is released only if it was a real sensor.
                        if (CB_Sensor1.Text != MainWindow.translatorManager.translatorManagerVariables.select.name)
                        {
                            UpdateListSensorNotUsed(CB_Sensor1.Text, 1);
                            UpdateListSensorUsed(CB_Sensor1.Text, 0);
                        }

                        UpdateListSensorNotUsed(CB_Sensor1.SelectedItem.ToString(), 0);
                        UpdateListSensorUsed(CB_Sensor1.SelectedItem.ToString(), 1);
                    }

                    // Rebuilds every sensor combo so the pool change shows up everywhere.
                    UpdateCBListSensorNotUsed();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// CB_Sensor2
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_Sensor2_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Third sensor slot; it moves sensors between the used and not-used lists exactly as
            // the first slot does.
            try
            {
                // Restores the previous text when the selection has become null.
                if (CB_Sensor2.SelectedItem == null)
                {
                    CB_Sensor2.SelectedItem = CB_Sensor2.Text;
                }
                else if (CB_Sensor2.Text != CB_Sensor2.SelectedItem.ToString())
                {
                    // Choosing select releases the previously shown sensor.
                    if (CB_Sensor2.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        UpdateListSensorNotUsed(CB_Sensor2.Text, 1);
                        UpdateListSensorUsed(CB_Sensor2.Text, 0);
                        CB_Sensor2.SelectedIndex = 0;
                    }
                    else
                    {
                        if (CB_Sensor2.Text != MainWindow.translatorManager.translatorManagerVariables.select.name)
                        {
                            UpdateListSensorNotUsed(CB_Sensor2.Text, 1);
                            UpdateListSensorUsed(CB_Sensor2.Text, 0);
                        }

                        // Claims the new sensor so that no other combo offers it after the
                        // rebuild.
                        UpdateListSensorNotUsed(CB_Sensor2.SelectedItem.ToString(), 0);
                        UpdateListSensorUsed(CB_Sensor2.SelectedItem.ToString(), 1);
                    }

                    // Refreshes all ten combos from the updated pool.
                    UpdateCBListSensorNotUsed();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// CB_Sensor3
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_Sensor3_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Fourth sensor slot, with the same release-then-claim sequence driven by the
            // difference between Text and SelectedItem.
            try
            {
                // A null selection is replaced by the previous text.
                if (CB_Sensor3.SelectedItem == null)
                {
                    CB_Sensor3.SelectedItem = CB_Sensor3.Text;
                }
                else if (CB_Sensor3.Text != CB_Sensor3.SelectedItem.ToString())
                {
                    if (CB_Sensor3.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        UpdateListSensorNotUsed(CB_Sensor3.Text, 1);
                        UpdateListSensorUsed(CB_Sensor3.Text, 0);
                        CB_Sensor3.SelectedIndex = 0;
                    }
                    else
                    {
                        // Select as the previous value means nothing was claimed, so nothing is
                        // released.
                        if (CB_Sensor3.Text != MainWindow.translatorManager.translatorManagerVariables.select.name)
                        {
                            UpdateListSensorNotUsed(CB_Sensor3.Text, 1);
                            UpdateListSensorUsed(CB_Sensor3.Text, 0);
                        }

                        UpdateListSensorNotUsed(CB_Sensor3.SelectedItem.ToString(), 0);
                        UpdateListSensorUsed(CB_Sensor3.SelectedItem.ToString(), 1);
                    }

                    // Propagates the pool change to every combo.
                    UpdateCBListSensorNotUsed();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// CB_Sensor4
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_Sensor4_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Fifth sensor slot. When the new value equals the old, nothing changes and no rebuild
            // happens.
            try
            {
                // Reselects the previous text when the selection has become null.
                if (CB_Sensor4.SelectedItem == null)
                {
                    CB_Sensor4.SelectedItem = CB_Sensor4.Text;
                }
                else if (CB_Sensor4.Text != CB_Sensor4.SelectedItem.ToString())
                {
                    if (CB_Sensor4.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        UpdateListSensorNotUsed(CB_Sensor4.Text, 1);
                        UpdateListSensorUsed(CB_Sensor4.Text, 0);
                        CB_Sensor4.SelectedIndex = 0;
                    }
                    else
                    {
                        if (CB_Sensor4.Text != MainWindow.translatorManager.translatorManagerVariables.select.name)
                        {
                            UpdateListSensorNotUsed(CB_Sensor4.Text, 1);
                            UpdateListSensorUsed(CB_Sensor4.Text, 0);
                        }

                        // Removes the new sensor from the pool and records it as used.
                        UpdateListSensorNotUsed(CB_Sensor4.SelectedItem.ToString(), 0);
                        UpdateListSensorUsed(CB_Sensor4.SelectedItem.ToString(), 1);
                    }

                    // Rebuilds every combo after the pool change.
                    UpdateCBListSensorNotUsed();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// CB_Sensor5
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_Sensor5_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Sixth sensor slot, following the same rules as CB_Sensor_SelectionChanged.
            try
            {
                // Recovers from a null selection by reselecting the previous text.
                if (CB_Sensor5.SelectedItem == null)
                {
                    CB_Sensor5.SelectedItem = CB_Sensor5.Text;
                }
                else if (CB_Sensor5.Text != CB_Sensor5.SelectedItem.ToString())
                {
                    // Going back to select frees the sensor this slot held.
                    if (CB_Sensor5.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        UpdateListSensorNotUsed(CB_Sensor5.Text, 1);
                        UpdateListSensorUsed(CB_Sensor5.Text, 0);
                        CB_Sensor5.SelectedIndex = 0;
                    }
                    else
                    {
                        if (CB_Sensor5.Text != MainWindow.translatorManager.translatorManagerVariables.select.name)
                        {
                            UpdateListSensorNotUsed(CB_Sensor5.Text, 1);
                            UpdateListSensorUsed(CB_Sensor5.Text, 0);
                        }

                        UpdateListSensorNotUsed(CB_Sensor5.SelectedItem.ToString(), 0);
                        UpdateListSensorUsed(CB_Sensor5.SelectedItem.ToString(), 1);
                    }

                    // Refreshes all combos from the pool.
                    UpdateCBListSensorNotUsed();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// CB_Sensor6
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_Sensor6_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Seventh sensor slot, keeping the used and not-used lists in step with its choice.
            try
            {
                // A null selection is replaced by the text shown before the change.
                if (CB_Sensor6.SelectedItem == null)
                {
                    CB_Sensor6.SelectedItem = CB_Sensor6.Text;
                }
                else if (CB_Sensor6.Text != CB_Sensor6.SelectedItem.ToString())
                {
                    if (CB_Sensor6.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        UpdateListSensorNotUsed(CB_Sensor6.Text, 1);
                        UpdateListSensorUsed(CB_Sensor6.Text, 0);
                        CB_Sensor6.SelectedIndex = 0;
                    }
                    else
                    {
                        if (CB_Sensor6.Text != MainWindow.translatorManager.translatorManagerVariables.select.name)
                        {
                            UpdateListSensorNotUsed(CB_Sensor6.Text, 1);
                            UpdateListSensorUsed(CB_Sensor6.Text, 0);
                        }

                        // Claims the new choice so it disappears from the other combos.
                        UpdateListSensorNotUsed(CB_Sensor6.SelectedItem.ToString(), 0);
                        UpdateListSensorUsed(CB_Sensor6.SelectedItem.ToString(), 1);
                    }

                    // Rebuilds every sensor combo.
                    UpdateCBListSensorNotUsed();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }


        /// <summary>
        /// CB_Sensor7
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_Sensor7_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Eighth sensor slot, where the pool update is the same as in the other slots.
            try
            {
                // Puts the previous text back when nothing is selected.
                if (CB_Sensor7.SelectedItem == null)
                {
                    CB_Sensor7.SelectedItem = CB_Sensor7.Text;
                }
                else if (CB_Sensor7.Text != CB_Sensor7.SelectedItem.ToString())
                {
                    if (CB_Sensor7.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        UpdateListSensorNotUsed(CB_Sensor7.Text, 1);
                        UpdateListSensorUsed(CB_Sensor7.Text, 0);
                        CB_Sensor7.SelectedIndex = 0;
                    }
                    else
                    {
                        // Releases the old sensor only when it was not the select label.
                        if (CB_Sensor7.Text != MainWindow.translatorManager.translatorManagerVariables.select.name)
                        {
                            UpdateListSensorNotUsed(CB_Sensor7.Text, 1);
                            UpdateListSensorUsed(CB_Sensor7.Text, 0);
                        }

                        UpdateListSensorNotUsed(CB_Sensor7.SelectedItem.ToString(), 0);
                        UpdateListSensorUsed(CB_Sensor7.SelectedItem.ToString(), 1);
                    }

                    // Applies the new pool to all ten combos.
                    UpdateCBListSensorNotUsed();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// CB_Sensor8
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_Sensor8_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Ninth sensor slot, with the same release-then-claim sequence.
            try
            {
                // Recovers a null selection from the previous text.
                if (CB_Sensor8.SelectedItem == null)
                {
                    CB_Sensor8.SelectedItem = CB_Sensor8.Text;
                }
                else if (CB_Sensor8.Text != CB_Sensor8.SelectedItem.ToString())
                {
                    if (CB_Sensor8.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        UpdateListSensorNotUsed(CB_Sensor8.Text, 1);
                        UpdateListSensorUsed(CB_Sensor8.Text, 0);
                        CB_Sensor8.SelectedIndex = 0;
                    }
                    else
                    {
                        if (CB_Sensor8.Text != MainWindow.translatorManager.translatorManagerVariables.select.name)
                        {
                            UpdateListSensorNotUsed(CB_Sensor8.Text, 1);
                            UpdateListSensorUsed(CB_Sensor8.Text, 0);
                        }

                        // Moves the newly chosen sensor out of the pool and into the used list.
                        UpdateListSensorNotUsed(CB_Sensor8.SelectedItem.ToString(), 0);
                        UpdateListSensorUsed(CB_Sensor8.SelectedItem.ToString(), 1);
                    }

                    // Refreshes every combo from the updated pool.
                    UpdateCBListSensorNotUsed();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// CB_Sensor9
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CB_Sensor9_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Tenth and last sensor slot, which updates the lists like the others.
            try
            {
                // A null selection is reset to the previous text.
                if (CB_Sensor9.SelectedItem == null)
                {
                    CB_Sensor9.SelectedItem = CB_Sensor9.Text;
                }
                else if (CB_Sensor9.Text != CB_Sensor9.SelectedItem.ToString())
                {
                    if (CB_Sensor9.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.select.name)
                    {
                        UpdateListSensorNotUsed(CB_Sensor9.Text, 1);
                        UpdateListSensorUsed(CB_Sensor9.Text, 0);
                        CB_Sensor9.SelectedIndex = 0;
                    }
                    else
                    {
                        if (CB_Sensor9.Text != MainWindow.translatorManager.translatorManagerVariables.select.name)
                        {
                            UpdateListSensorNotUsed(CB_Sensor9.Text, 1);
                            UpdateListSensorUsed(CB_Sensor9.Text, 0);
                        }

                        // Claims the new sensor for this slot.
                        UpdateListSensorNotUsed(CB_Sensor9.SelectedItem.ToString(), 0);
                        UpdateListSensorUsed(CB_Sensor9.SelectedItem.ToString(), 1);
                    }

                    // Rebuilds all combos so that none of the others offers this sensor.
                    UpdateCBListSensorNotUsed();
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        #region Method LisSensor
        /// <summary>
        /// Methode qui verifie si le sensor est used or not
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private bool SensorUsed(string p)
        {
            // Searches ListSensorUsed linearly for an exact string match. It returns false when
            // there is no match and also when the search throws, since the result starts as false.
            bool case_result = false;

            try
            {
                for (int i = 0; i < ListSensorUsed.Count; i++)
                {
                    // Si on a trouver le peripheriques recherche
                    if (p == ListSensorUsed[i])
                    {
                        case_result = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

            return case_result;
        }

        /// <summary>
        /// Methode qui renvoie le peripherique dont l'info correspond au texte de la comboBox
        /// </summary>
        /// <param name="CB_SensorText"></param>
        /// <returns></returns>
        private AProject.Peripheral FindSensorINListSensorUsedNotUsed(string CB_SensorText)
        {
            // Returns the first room peripheral, of any type, whose info equals the given text.
            // When several share that info, the earliest in room order wins. With no match, the
            // result stays at the type's default.
            AProject.Peripheral result = default(AProject.Peripheral);

            try
            {
                foreach (var peripheral in MainWindow.listRoomController.room.peripherals)
                {
                    // Si le peripheral et le meme
                    if (peripheral.info == CB_SensorText)
                    {
                        result = peripheral;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

            // Also returned unchanged when the loop throws, because the assignment above happens
            // only on a match.
            return result;
        }

        /// <summary>
        /// On supprime un sensor used (mode = 0) / On ajoute un sensor used (mode = 1) pour permettre de le remetre dans les availables
        /// </summary>
        /// <param name="sensor"></param>
        private void UpdateListSensorUsed(string sensor, int mode)
        {
            // Mode 0 removes only the first matching entry and stops. Mode 1 appends without
            // checking for an existing copy. Any other mode does nothing. Example: Used = [A, B];
            // UpdateListSensorUsed("A", 0) gives [B], then UpdateListSensorUsed("C", 1) gives [B,
            // C].
            try
            {
                if (mode == 0)
                {
                    for (int i = 0; i < ListSensorUsed.Count; i++)
                    {
                        // Si le sensor se trouve dans la liste sensorUsed on le supprime
                        if (sensor == ListSensorUsed[i])
                        {
                            // Breaking right after RemoveAt keeps the loop index valid and limits
                            // the removal to a single entry.
                            ListSensorUsed.RemoveAt(i);
                            break;
                        }
                    }
                }
                // on update la valeur dans la list
                else if (mode == 1)
                {
                    // Appended entries go to the end, so ListSensorUsed reflects the order of
                    // claims rather than room order.
                    ListSensorUsed.Add(sensor);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// On supprime un sensor not used (mode = 0) / On ajoute un sensor not used (mode = 1) pour permettre de le remetre dans les availables
        /// </summary>
        /// <param name="sensor"></param>
        private void UpdateListSensorNotUsed(string sensor, int mode)
        {
            // Works like UpdateListSensorUsed on the not-used pool. Mode 0 removes the first
            // match, mode 1 appends, and any other mode does nothing. Because released sensors are
            // appended, the order of the pool decides where they appear in the rebuilt combos:
            // with NotUsed = [A, B], releasing S1 gives [A, B, S1], so S1 is listed last.
            try
            {
                if (mode == 0)
                {
                    for (int i = 0; i < ListSensorNotUsed.Count; i++)
                    {
                        // Si le sensor se trouve dans la liste sensorNotUsed on le supprime
                        if (sensor == ListSensorNotUsed[i])
                        {
                            // Only one copy is removed per call, and the loop stops right after so
                            // the index stays valid.
                            ListSensorNotUsed.RemoveAt(i);
                            break;
                        }
                    }
                }
                // on update la valeur dans la list
                else if (mode == 1)
                {
                    // The released sensor goes to the end of the pool; the next
                    // UpdateCBListSensorNotUsed offers it again in every combo.
                    ListSensorNotUsed.Add(sensor);
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Initialisation de la comboBox avec tous les sensors possibles
        /// </summary>
        private void InitialiseCBListSensor()
        {
            // Loads every sensor combo with its first item followed by the whole of
            // ListSensorGlobal, with all handlers detached, and leaves each at index 0. It ignores
            // which sensors are used. ActiveComboSensor and UpdateCBListSensorNotUsed narrow the
            // lists afterwards.
            try
            {
                // on bloque l'event de selection de comboBox
                string valueSelected = "";
                // GetItemAt with a SelectedIndex of -1 would throw and end the method in the
                // catch, so every sensor combo must have a selection when this runs. After
                // InitialisationComboBox, each is at index 0.
                string CBselected = (string)CB_Sensor.Items.GetItemAt(CB_Sensor.SelectedIndex);
                string CB1selected = (string)CB_Sensor1.Items.GetItemAt(CB_Sensor1.SelectedIndex);
                string CB2selected = (string)CB_Sensor2.Items.GetItemAt(CB_Sensor2.SelectedIndex);
                string CB3selected = (string)CB_Sensor3.Items.GetItemAt(CB_Sensor3.SelectedIndex);
                string CB4selected = (string)CB_Sensor4.Items.GetItemAt(CB_Sensor4.SelectedIndex);
                string CB5selected = (string)CB_Sensor5.Items.GetItemAt(CB_Sensor5.SelectedIndex);
                string CB6selected = (string)CB_Sensor6.Items.GetItemAt(CB_Sensor6.SelectedIndex);
                string CB7selected = (string)CB_Sensor7.Items.GetItemAt(CB_Sensor7.SelectedIndex);
                string CB8selected = (string)CB_Sensor8.Items.GetItemAt(CB_Sensor8.SelectedIndex);
                string CB9selected = (string)CB_Sensor9.Items.GetItemAt(CB_Sensor9.SelectedIndex);

                // Item 0 of CB_Sensor, normally the select label, is reused as the first item of
                // all ten combos.
                valueSelected = (string)CB_Sensor.Items.GetItemAt(0);

                // All ten handlers are detached before Clear, so emptying and reselecting the
                // combos moves nothing between the sensor lists.
                CB_Sensor.SelectionChanged -= CB_Sensor_SelectionChanged;
                CB_Sensor1.SelectionChanged -= CB_Sensor1_SelectionChanged;
                CB_Sensor2.SelectionChanged -= CB_Sensor2_SelectionChanged;
                CB_Sensor3.SelectionChanged -= CB_Sensor3_SelectionChanged;
                CB_Sensor4.SelectionChanged -= CB_Sensor4_SelectionChanged;
                CB_Sensor5.SelectionChanged -= CB_Sensor5_SelectionChanged;
                CB_Sensor6.SelectionChanged -= CB_Sensor6_SelectionChanged;
                CB_Sensor7.SelectionChanged -= CB_Sensor7_SelectionChanged;
                CB_Sensor8.SelectionChanged -= CB_Sensor8_SelectionChanged;
                CB_Sensor9.SelectionChanged -= CB_Sensor9_SelectionChanged;

                // On supprime tous les element des comboBox
                CB_Sensor.Items.Clear();
                // Every combo is emptied, including any sensors a user had picked, which is why
                // the stored choices must be reapplied afterwards.
                CB_Sensor1.Items.Clear();
                CB_Sensor2.Items.Clear();
                CB_Sensor3.Items.Clear();
                CB_Sensor4.Items.Clear();
                CB_Sensor5.Items.Clear();
                CB_Sensor6.Items.Clear();
                CB_Sensor7.Items.Clear();
                CB_Sensor8.Items.Clear();
                CB_Sensor9.Items.Clear();

                // On ajoutes par default Select qui est la valeur minimal
                CB_Sensor.Items.Add(valueSelected);
                // The label is put back first in every combo, so index 0 always means "no sensor".
                CB_Sensor1.Items.Add(valueSelected);
                CB_Sensor2.Items.Add(valueSelected);
                CB_Sensor3.Items.Add(valueSelected);
                CB_Sensor4.Items.Add(valueSelected);
                CB_Sensor5.Items.Add(valueSelected);
                CB_Sensor6.Items.Add(valueSelected);
                CB_Sensor7.Items.Add(valueSelected);
                CB_Sensor8.Items.Add(valueSelected);
                CB_Sensor9.Items.Add(valueSelected);

                // On ajoutes tous les sensors de la salle
                for (int i = 0; i < ListSensorGlobal.Count; i++)
                {
                    // Every eligible sensor is offered in every combo at this stage, including
                    // ones that another combo will claim.
                    CB_Sensor.Items.Add(ListSensorGlobal[i]);
                    CB_Sensor1.Items.Add(ListSensorGlobal[i]);
                    CB_Sensor2.Items.Add(ListSensorGlobal[i]);
                    CB_Sensor3.Items.Add(ListSensorGlobal[i]);
                    CB_Sensor4.Items.Add(ListSensorGlobal[i]);
                    CB_Sensor5.Items.Add(ListSensorGlobal[i]);
                    CB_Sensor6.Items.Add(ListSensorGlobal[i]);
                    CB_Sensor7.Items.Add(ListSensorGlobal[i]);
                    CB_Sensor8.Items.Add(ListSensorGlobal[i]);
                    CB_Sensor9.Items.Add(ListSensorGlobal[i]);
                }

                // All ten combos start at the select label; stored sensors are selected later by
                // ActiveComboSensor.
                CB_Sensor.SelectedIndex = 0;
                CB_Sensor1.SelectedIndex = 0;
                CB_Sensor2.SelectedIndex = 0;
                CB_Sensor3.SelectedIndex = 0;
                CB_Sensor4.SelectedIndex = 0;
                CB_Sensor5.SelectedIndex = 0;
                CB_Sensor6.SelectedIndex = 0;
                CB_Sensor7.SelectedIndex = 0;
                CB_Sensor8.SelectedIndex = 0;
                CB_Sensor9.SelectedIndex = 0;

                // Reattached only after every combo is consistent, so user changes from now on run
                // the bookkeeping.
                CB_Sensor.SelectionChanged += CB_Sensor_SelectionChanged;
                CB_Sensor1.SelectionChanged += CB_Sensor1_SelectionChanged;
                CB_Sensor2.SelectionChanged += CB_Sensor2_SelectionChanged;
                CB_Sensor3.SelectionChanged += CB_Sensor3_SelectionChanged;
                CB_Sensor4.SelectionChanged += CB_Sensor4_SelectionChanged;
                CB_Sensor5.SelectionChanged += CB_Sensor5_SelectionChanged;
                CB_Sensor6.SelectionChanged += CB_Sensor6_SelectionChanged;
                CB_Sensor7.SelectionChanged += CB_Sensor7_SelectionChanged;
                CB_Sensor8.SelectionChanged += CB_Sensor8_SelectionChanged;
                CB_Sensor9.SelectionChanged += CB_Sensor9_SelectionChanged;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// On repace les sensorUsed a leur place dans la liste sensor available
        /// </summary>
        private void UpdateCBListSensorNotUsed()
        {
            // Rebuilds each sensor combo as [item 0, its current choice, then ListSensorNotUsed],
            // or just [item 0, pool] when the choice is item 0. Example: with items [Select, S2,
            // A], S2 chosen and pool [A, S1], the combo becomes [Select, S2, A, S1] at index 1.
            // With Select chosen, it becomes [Select, A, S1] at index 0. A combo with no selection
            // (index -1) is skipped.
            try
            {
                // CB : CB_Sensor
                if (CB_Sensor.SelectedIndex >= 0)
                {
                    // The current choice and item 0 are read before Clear, because Clear discards
                    // both.
                    string CBselected = (string)CB_Sensor.Items.GetItemAt(CB_Sensor.SelectedIndex);
                    // Item 0 is kept as the first entry across rebuilds, so the select label never
                    // moves.
                    string valueSelected = (string)CB_Sensor.Items.GetItemAt(0);

                    // on block l'event de selection de comboBox
                    CB_Sensor.SelectionChanged -= CB_Sensor_SelectionChanged;

                    // on supprime la liste de la comboBox
                    CB_Sensor.Items.Clear();

                    // On ajoute select ou le premier elemnet toujours a 0
                    if (valueSelected != CBselected)
                    {
                        // Skipped when the choice is item 0 itself, which avoids listing the
                        // select label twice.
                        CB_Sensor.Items.Add(valueSelected);
                    }

                    // On ajoute l'element qui a etait enlever par force
                    CB_Sensor.Items.Add(CBselected);

                    // on ajoute ensuite les autres elements restants
                    for (int i = 0; i < ListSensorNotUsed.Count; i++)
                    {
                        // The pool holds the sensors no combo has claimed, so the choices of other
                        // combos are left out.
                        CB_Sensor.Items.Add(ListSensorNotUsed[i]);
                    }

                    CB_Sensor.SelectionChanged -= CB_Sensor_SelectionChanged;

                    // On met l'index sur la valeur selectionne par l'utilisateur
                    if (valueSelected == CBselected)
                    {
                        // The combo's choice was item 0, which is again at index 0.
                        CB_Sensor.SelectedIndex = 0;
                    }
                    else
                    {
                        // Index 1 is where the current choice was placed, so the combo keeps
                        // showing what the user picked.
                        CB_Sensor.SelectedIndex = 1;
                    }

                    // on debloque les events de la comoboBox
                    CB_Sensor.SelectionChanged += CB_Sensor_SelectionChanged;

                }

                // CB : CB_Sensor1
                if (CB_Sensor1.SelectedIndex >= 0)
                {
                    // CB_Sensor1 is rebuilt from its own choice and the pool, in the same layout
                    // as CB_Sensor.
                    string CBselected = (string)CB_Sensor1.Items.GetItemAt(CB_Sensor1.SelectedIndex);
                    // Its first item is taken from this combo itself, not from CB_Sensor.
                    string valueSelected = (string)CB_Sensor1.Items.GetItemAt(0);

                    // on block l'event de selection de comboBox
                    CB_Sensor1.SelectionChanged -= CB_Sensor1_SelectionChanged;

                    // on supprime la liste de la comboBox
                    CB_Sensor1.Items.Clear();

                    // On ajoute select ou le premier elemnet toujours a 0
                    if (valueSelected != CBselected)
                    {
                        CB_Sensor1.Items.Add(valueSelected);
                    }

                    // On ajoute l'element qui a etait enlever par force
                    CB_Sensor1.Items.Add(CBselected);

                    // on ajoute ensuite les autres elements restants
                    for (int i = 0; i < ListSensorNotUsed.Count; i++)
                    {
                        CB_Sensor1.Items.Add(ListSensorNotUsed[i]);
                    }

                    CB_Sensor1.SelectionChanged -= CB_Sensor1_SelectionChanged;

                    // On met l'index sur la valeur selectionne par l'utilisateur
                    if (valueSelected == CBselected)
                    {
                        // The choice stays at index 0 or 1, so the next rebuild reads it back from
                        // the same position.
                        CB_Sensor1.SelectedIndex = 0;
                    }
                    else
                    {
                        CB_Sensor1.SelectedIndex = 1;
                    }

                    // on debloque les events de la comoboBox
                    CB_Sensor1.SelectionChanged += CB_Sensor1_SelectionChanged;
                }

                // CB : CB_Sensor2
                if (CB_Sensor2.SelectedIndex >= 0)
                {
                    // CB_Sensor2 gets the same rebuild: its first item, its current choice, then
                    // the unclaimed sensors.
                    string CBselected = (string)CB_Sensor2.Items.GetItemAt(CB_Sensor2.SelectedIndex);
                    string valueSelected = (string)CB_Sensor2.Items.GetItemAt(0);

                    // on block l'event de selection de comboBox
                    CB_Sensor2.SelectionChanged -= CB_Sensor2_SelectionChanged;

                    // on supprime la liste de la comboBox
                    CB_Sensor2.Items.Clear();

                    // On ajoute select ou le premier elemnet toujours a 0
                    if (valueSelected != CBselected)
                    {
                        CB_Sensor2.Items.Add(valueSelected);
                    }

                    // On ajoute l'element qui a etait enlever par force
                    CB_Sensor2.Items.Add(CBselected);

                    // on ajoute ensuite les autres elements restants
                    for (int i = 0; i < ListSensorNotUsed.Count; i++)
                    {
                        // Only unclaimed sensors follow the current choice.
                        CB_Sensor2.Items.Add(ListSensorNotUsed[i]);
                    }

                    CB_Sensor2.SelectionChanged -= CB_Sensor2_SelectionChanged;

                    // On met l'index sur la valeur selectionne par l'utilisateur
                    if (valueSelected == CBselected)
                    {
                        CB_Sensor2.SelectedIndex = 0;
                    }
                    else
                    {
                        CB_Sensor2.SelectedIndex = 1;
                    }

                    // on debloque les events de la comoboBox
                    CB_Sensor2.SelectionChanged += CB_Sensor2_SelectionChanged;
                }

                // CB : CB_Sensor3
                if (CB_Sensor3.SelectedIndex >= 0)
                {
                    // CB_Sensor3 is rebuilt from its current choice and the shared pool.
                    string CBselected = (string)CB_Sensor3.Items.GetItemAt(CB_Sensor3.SelectedIndex);
                    string valueSelected = (string)CB_Sensor3.Items.GetItemAt(0);

                    // on block l'event de selection de comboBox
                    CB_Sensor3.SelectionChanged -= CB_Sensor3_SelectionChanged;

                    // on supprime la liste de la comboBox
                    CB_Sensor3.Items.Clear();

                    // On ajoute select ou le premier elemnet toujours a 0
                    if (valueSelected != CBselected)
                    {
                        CB_Sensor3.Items.Add(valueSelected);
                    }

                    // On ajoute l'element qui a etait enlever par force
                    CB_Sensor3.Items.Add(CBselected);

                    // on ajoute ensuite les autres elements restants
                    for (int i = 0; i < ListSensorNotUsed.Count; i++)
                    {
                        // The same pool content is appended to every combo, so each one offers the
                        // same unclaimed sensors.
                        CB_Sensor3.Items.Add(ListSensorNotUsed[i]);
                    }

                    CB_Sensor3.SelectionChanged -= CB_Sensor3_SelectionChanged;

                    // On met l'index sur la valeur selectionne par l'utilisateur
                    if (valueSelected == CBselected)
                    {
                        CB_Sensor3.SelectedIndex = 0;
                    }
                    else
                    {
                        CB_Sensor3.SelectedIndex = 1;
                    }

                    // on debloque les events de la comoboBox
                    CB_Sensor3.SelectionChanged += CB_Sensor3_SelectionChanged;
                }

                // CB : CB_Sensor4
                if (CB_Sensor4.SelectedIndex >= 0)
                {
                    // CB_Sensor4 is rebuilt while its handler is detached.
                    string CBselected = (string)CB_Sensor4.Items.GetItemAt(CB_Sensor4.SelectedIndex);
                    string valueSelected = (string)CB_Sensor4.Items.GetItemAt(0);

                    // on block l'event de selection de comboBox
                    CB_Sensor4.SelectionChanged -= CB_Sensor4_SelectionChanged;

                    // on supprime la liste de la comboBox
                    CB_Sensor4.Items.Clear();

                    // On ajoute select ou le premier elemnet toujours a 0
                    if (valueSelected != CBselected)
                    {
                        CB_Sensor4.Items.Add(valueSelected);
                    }

                    // On ajoute l'element qui a etait enlever par force
                    CB_Sensor4.Items.Add(CBselected);

                    // on ajoute ensuite les autres elements restants
                    for (int i = 0; i < ListSensorNotUsed.Count; i++)
                    {
                        // Sensors released by any combo appear here at the end of the list.
                        CB_Sensor4.Items.Add(ListSensorNotUsed[i]);
                    }

                    CB_Sensor4.SelectionChanged -= CB_Sensor4_SelectionChanged;

                    // On met l'index sur la valeur selectionne par l'utilisateur
                    if (valueSelected == CBselected)
                    {
                        CB_Sensor4.SelectedIndex = 0;
                    }
                    else
                    {
                        CB_Sensor4.SelectedIndex = 1;
                    }

                    // on debloque les events de la comoboBox
                    CB_Sensor4.SelectionChanged += CB_Sensor4_SelectionChanged;
                }

                // CB : CB_Sensor5
                if (CB_Sensor5.SelectedIndex >= 0)
                {
                    // CB_Sensor5 is rebuilt with its choice kept at index 0 or 1.
                    string CBselected = (string)CB_Sensor5.Items.GetItemAt(CB_Sensor5.SelectedIndex);
                    string valueSelected = (string)CB_Sensor5.Items.GetItemAt(0);

                    // on block l'event de selection de comboBox
                    CB_Sensor5.SelectionChanged -= CB_Sensor5_SelectionChanged;

                    // on supprime la liste de la comboBox
                    CB_Sensor5.Items.Clear();

                    // On ajoute select ou le premier elemnet toujours a 0
                    if (valueSelected != CBselected)
                    {
                        CB_Sensor5.Items.Add(valueSelected);
                    }

                    // On ajoute l'element qui a etait enlever par force
                    CB_Sensor5.Items.Add(CBselected);

                    // on ajoute ensuite les autres elements restants
                    for (int i = 0; i < ListSensorNotUsed.Count; i++)
                    {
                        // Appends the unclaimed sensors after the choice.
                        CB_Sensor5.Items.Add(ListSensorNotUsed[i]);
                    }

                    CB_Sensor5.SelectionChanged -= CB_Sensor5_SelectionChanged;

                    // On met l'index sur la valeur selectionne par l'utilisateur
                    if (valueSelected == CBselected)
                    {
                        CB_Sensor5.SelectedIndex = 0;
                    }
                    else
                    {
                        CB_Sensor5.SelectedIndex = 1;
                    }

                    // on debloque les events de la comoboBox
                    CB_Sensor5.SelectionChanged += CB_Sensor5_SelectionChanged;
                }

                // CB : CB_Sensor6
                if (CB_Sensor6.SelectedIndex >= 0)
                {
                    // CB_Sensor6 is rebuilt from its current choice and the shared pool.
                    string CBselected = (string)CB_Sensor6.Items.GetItemAt(CB_Sensor6.SelectedIndex);
                    string valueSelected = (string)CB_Sensor6.Items.GetItemAt(0);

                    // on block l'event de selection de comboBox
                    CB_Sensor6.SelectionChanged -= CB_Sensor6_SelectionChanged;

                    // on supprime la liste de la comboBox
                    CB_Sensor6.Items.Clear();

                    // On ajoute select ou le premier elemnet toujours a 0
                    if (valueSelected != CBselected)
                    {
                        CB_Sensor6.Items.Add(valueSelected);
                    }

                    // On ajoute l'element qui a etait enlever par force
                    CB_Sensor6.Items.Add(CBselected);

                    // on ajoute ensuite les autres elements restants
                    for (int i = 0; i < ListSensorNotUsed.Count; i++)
                    {
                        // The choices of the other combos are absent from this pool.
                        CB_Sensor6.Items.Add(ListSensorNotUsed[i]);
                    }

                    CB_Sensor6.SelectionChanged -= CB_Sensor6_SelectionChanged;

                    // On met l'index sur la valeur selectionne par l'utilisateur
                    if (valueSelected == CBselected)
                    {
                        CB_Sensor6.SelectedIndex = 0;
                    }
                    else
                    {
                        CB_Sensor6.SelectedIndex = 1;
                    }

                    // on debloque les events de la comoboBox
                    CB_Sensor6.SelectionChanged += CB_Sensor6_SelectionChanged;
                }

                // CB : CB_Sensor7
                if (CB_Sensor7.SelectedIndex >= 0)
                {
                    // CB_Sensor7 is rebuilt with the same layout.
                    string CBselected = (string)CB_Sensor7.Items.GetItemAt(CB_Sensor7.SelectedIndex);
                    string valueSelected = (string)CB_Sensor7.Items.GetItemAt(0);

                    // on block l'event de selection de comboBox
                    CB_Sensor7.SelectionChanged -= CB_Sensor7_SelectionChanged;

                    // on supprime la liste de la comboBox
                    CB_Sensor7.Items.Clear();

                    // On ajoute select ou le premier elemnet toujours a 0
                    if (valueSelected != CBselected)
                    {
                        CB_Sensor7.Items.Add(valueSelected);
                    }

                    // On ajoute l'element qui a etait enlever par force
                    CB_Sensor7.Items.Add(CBselected);

                    // on ajoute ensuite les autres elements restants
                    for (int i = 0; i < ListSensorNotUsed.Count; i++)
                    {
                        // Appends the current pool.
                        CB_Sensor7.Items.Add(ListSensorNotUsed[i]);
                    }

                    CB_Sensor7.SelectionChanged -= CB_Sensor7_SelectionChanged;

                    // On met l'index sur la valeur selectionne par l'utilisateur
                    if (valueSelected == CBselected)
                    {
                        CB_Sensor7.SelectedIndex = 0;
                    }
                    else
                    {
                        CB_Sensor7.SelectedIndex = 1;
                    }

                    // on debloque les events de la comoboBox
                    CB_Sensor7.SelectionChanged += CB_Sensor7_SelectionChanged;
                }

                // CB : CB_Sensor8
                if (CB_Sensor8.SelectedIndex >= 0)
                {
                    // CB_Sensor8 is rebuilt with the same layout.
                    string CBselected = (string)CB_Sensor8.Items.GetItemAt(CB_Sensor8.SelectedIndex);
                    string valueSelected = (string)CB_Sensor8.Items.GetItemAt(0);

                    // on block l'event de selection de comboBox
                    CB_Sensor8.SelectionChanged -= CB_Sensor8_SelectionChanged;

                    // on supprime la liste de la comboBox
                    CB_Sensor8.Items.Clear();

                    // On ajoute select ou le premier elemnet toujours a 0
                    if (valueSelected != CBselected)
                    {
                        CB_Sensor8.Items.Add(valueSelected);
                    }

                    // On ajoute l'element qui a etait enlever par force
                    CB_Sensor8.Items.Add(CBselected);

                    // on ajoute ensuite les autres elements restants
                    for (int i = 0; i < ListSensorNotUsed.Count; i++)
                    {
                        // Appends the current pool.
                        CB_Sensor8.Items.Add(ListSensorNotUsed[i]);
                    }

                    CB_Sensor8.SelectionChanged -= CB_Sensor8_SelectionChanged;

                    // On met l'index sur la valeur selectionne par l'utilisateur
                    if (valueSelected == CBselected)
                    {
                        CB_Sensor8.SelectedIndex = 0;
                    }
                    else
                    {
                        CB_Sensor8.SelectedIndex = 1;
                    }

                    // on debloque les events de la comoboBox
                    CB_Sensor8.SelectionChanged += CB_Sensor8_SelectionChanged;
                }

                // CB : CB_Sensor9
                if (CB_Sensor9.SelectedIndex >= 0)
                {
                    // CB_Sensor9, the last combo, is rebuilt with the same layout.
                    string CBselected = (string)CB_Sensor9.Items.GetItemAt(CB_Sensor9.SelectedIndex);
                    string valueSelected = (string)CB_Sensor9.Items.GetItemAt(0);

                    // on block l'event de selection de comboBox
                    CB_Sensor9.SelectionChanged -= CB_Sensor9_SelectionChanged;

                    // on supprime la liste de la comboBox
                    CB_Sensor9.Items.Clear();

                    // On ajoute select ou le premier elemnet toujours a 0
                    if (valueSelected != CBselected)
                    {
                        CB_Sensor9.Items.Add(valueSelected);
                    }

                    // On ajoute l'element qui a etait enlever par force
                    CB_Sensor9.Items.Add(CBselected);

                    // on ajoute ensuite les autres elements restants
                    for (int i = 0; i < ListSensorNotUsed.Count; i++)
                    {
                        // Appends the current pool.
                        CB_Sensor9.Items.Add(ListSensorNotUsed[i]);
                    }

                    CB_Sensor9.SelectionChanged -= CB_Sensor9_SelectionChanged;

                    // On met l'index sur la valeur selectionne par l'utilisateur
                    if (valueSelected == CBselected)
                    {
                        CB_Sensor9.SelectedIndex = 0;
                    }
                    else
                    {
                        CB_Sensor9.SelectedIndex = 1;
                    }

                    // on debloque les events de la comoboBox
                    CB_Sensor9.SelectionChanged += CB_Sensor9_SelectionChanged;
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Methode qui recherhce l'index d'une valeur dans la liste sensorNotUsed
        /// </summary>
        /// <param name="sensorSelected"></param>
        /// <returns></returns>
        private int returnIndexListSensorNotUsed(string sensorSelected)
        {
            // Returns the position of a sensor in ListSensorNotUsed plus one, which matches a list
            // with one leading item before the pool. A missing sensor returns 0. Example: with
            // pool [A, B], "B" gives 2 and "C" gives 0.
            int index = 0;

            try
            {
                for (int i = 0; i < ListSensorNotUsed.Count; i++)
                {
                    // Si le sensor se trouve dans la liste sensorNotUsed on renvoie sa position
                    if (sensorSelected == ListSensorNotUsed[i])
                    {
                        // The +1 skips the leading item. The loop breaks on the first match, so a
                        // duplicated entry reports its earliest position.
                        index = i + 1;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }

            // Also returns 0 when the loop throws, because the index starts at 0.
            return index;
        }
        #endregion
    }
}
