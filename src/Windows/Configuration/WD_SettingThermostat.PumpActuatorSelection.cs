/*
 * Manages the pump rows and actuator rows of the thermostat settings window. Each row after the
 * first child of SP_Pump or SP_Actuator pairs an actuator combo with a function combo and is
 * backed by the entry at row index minus one in listTempPump or listTempActuator. The Build
 * methods copy those stored entries into the combos. The two SelectionChanged handlers work the
 * other way: they compute a new ActuatorPumpSetting for the row that changed and keep each
 * actuator's occupied and free output counts in listInfoActuatorThermo in step, giving outputs
 * back to the old actuator and taking them on the new one through TakeOutputsOrResetFunction. Pump
 * rows cost one output each, while actuator rows cost a number that depends on their function;
 * handlers detach themselves while they set combos from code. After each change the change-over
 * mode enabling is refreshed, and actuator changes also show or hide the F430R3V10 output-count
 * choice.
 */
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.UC.Tools.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Logique d'interaction pour WD_SettingThermostat.xaml
    /// </summary>
    public partial class WD_SettingThermostat : Window
    {
        #region Function define !
        /// <summary>
        /// Build the select index combobox pump
        /// </summary>
        public void BuildSelectIndexComboBoxPump()
        {
            // Any exception is logged at low priority and the method stops there, so rows after
            // the failing one keep their previous selection.
            try
            {
                // With no stored pump list, every row falls back to its first entry.
                if (listTempPump != null)
                {
                    // Child 0 of the panel is skipped, and child i shows listTempPump[i - 1]; for
                    // example the third child (i = 2) shows listTempPump[1], so the list needs one
                    // entry per row.
                    for (int i = 1; i < SP_Pump.Children.Count; i++)
                    {
                        UC_SettingPropertyThermo currentChildrenThermostat = (UC_SettingPropertyThermo)SP_Pump.Children[i - 0];
                        // An actuatorId of -1 marks a row with no actuator chosen.
                        if (listTempPump[i - 0 - 1].actuatorId != -1)
                        {
                            // The stored setting keeps only the peripheral id, while the combo
                            // lists peripheral info texts, so the id is resolved to its peripheral
                            // and that peripheral's info is selected.
                            int indexResultRoomPeripheral = MainWindow.listRoomController.room.peripherals.FindIndex(p => p.peripheralId == listTempPump[i - 0 - 1].actuatorId);
                            currentChildrenThermostat.CB_Actionneur.SelectedItem = MainWindow.listRoomController.room.peripherals[indexResultRoomPeripheral].info;
                        }
                        else currentChildrenThermostat.CB_Actionneur.SelectedIndex = 0;
                        // Pump actuator combos are usable only when the cooling type or the
                        // heating type has something other than its first entry selected; with
                        // both at index 0 the row is locked.
                        if(CB_CoolingType.SelectedIndex == 0 && CB_HeatingType.SelectedIndex == 0)
                            currentChildrenThermostat.CB_Actionneur.IsEnabled = false;
                        else currentChildrenThermostat.CB_Actionneur.IsEnabled = true;
                    }
                }
                else
                {
                    // Same reset as the stored-list case, but every row goes to index 0 because
                    // there is nothing to restore.
                    for (int i = 1; i < SP_Pump.Children.Count; i++)
                    {
                        UC_SettingPropertyThermo currentChildrenThermostat = (UC_SettingPropertyThermo)SP_Pump.Children[i - 0];
                        currentChildrenThermostat.CB_Actionneur.SelectedIndex = 0;
                        if (CB_CoolingType.SelectedIndex == 0 && CB_HeatingType.SelectedIndex == 0)
                            currentChildrenThermostat.CB_Actionneur.IsEnabled = false;
                        else currentChildrenThermostat.CB_Actionneur.IsEnabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        /// <summary>
        /// Refreshes actuator combos first and then pump combos inside one try, so an exception
        /// escaping the actuator step skips the pump step.
        /// </summary>
        private void BuildSelectIndexComboBoxPumpAndActuator()
        {
            try
            {
                BuildSelectIndexComboBoxActuator();
                BuildSelectIndexComboBoxPump();
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Restores the function combos of both panels from the stored lists. An actuator row's
        /// function combo is enabled only once its actuator combo is past index 0, while a pump
        /// row's follows the heating and cooling types as in BuildSelectIndexComboBoxPump.
        /// </summary>
        private void BuildSelectIndexComboBoxPumpFunctionAndActuatorFunction()
        {
            try
            {
                if (listTempActuator != null)
                {
                    for (int i = 1; i < SP_Actuator.Children.Count; i++)
                    {
                        UC_SettingPropertyThermo currentChildrenThermostat = (UC_SettingPropertyThermo)SP_Actuator.Children[i - 0];
                        // An empty nameFunction means no function stored, so the row shows its
                        // first entry; otherwise the stored name is selected by its text.
                        if (listTempActuator[i - 0 - 1].nameFunction != "")
                            currentChildrenThermostat.CB_Function.SelectedItem = listTempActuator[i - 0 - 1].nameFunction;
                        else currentChildrenThermostat.CB_Function.SelectedIndex = 0;
                        if (currentChildrenThermostat.CB_Actionneur.SelectedIndex == 0)
                            currentChildrenThermostat.CB_Function.IsEnabled = false;
                        else currentChildrenThermostat.CB_Function.IsEnabled = true;
                    }
                }
                else
                {
                    for (int i = 1; i < SP_Actuator.Children.Count; i++)
                    {
                        UC_SettingPropertyThermo currentChildrenThermostat = (UC_SettingPropertyThermo)SP_Actuator.Children[i - 0];
                        currentChildrenThermostat.CB_Function.SelectedIndex = 0;
                        if (currentChildrenThermostat.CB_Actionneur.SelectedIndex == 0)
                            currentChildrenThermostat.CB_Function.IsEnabled = false;
                        else currentChildrenThermostat.CB_Function.IsEnabled = true;
                    }
                }
                // Pump rows are handled the same way, but enabling depends on the heating and
                // cooling type combos rather than on the row's own actuator.
                if (listTempPump != null)
                {
                    for (int i = 1; i < SP_Pump.Children.Count; i++)
                    {
                        UC_SettingPropertyThermo currentChildrenThermostat = (UC_SettingPropertyThermo)SP_Pump.Children[i - 0];
                        if (listTempPump[i - 0 - 1].nameFunction != "")
                            currentChildrenThermostat.CB_Function.SelectedItem = listTempPump[i - 0 - 1].nameFunction;
                        else currentChildrenThermostat.CB_Function.SelectedIndex = 0;
                        if (CB_CoolingType.SelectedIndex == 0 && CB_HeatingType.SelectedIndex == 0)
                            currentChildrenThermostat.CB_Function.IsEnabled = false;
                        else currentChildrenThermostat.CB_Function.IsEnabled = true;
                    }
                }
                else
                {
                    for (int i = 1; i < SP_Pump.Children.Count; i++)
                    {
                        UC_SettingPropertyThermo currentChildrenThermostat = (UC_SettingPropertyThermo)SP_Pump.Children[i - 0];
                        currentChildrenThermostat.CB_Function.SelectedIndex = 0;
                        if (CB_CoolingType.SelectedIndex == 0 && CB_HeatingType.SelectedIndex == 0)
                            currentChildrenThermostat.CB_Function.IsEnabled = false;
                        else currentChildrenThermostat.CB_Function.IsEnabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Recomputes the pump setting for the row whose combo raised the event, adjusts output
        /// counts on the actuators involved and rewrites every row of listTempPump.
        /// </summary>
        private void CB_Pump_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The row number is the suffix of the combo name, e.g. "CB_FunctionPump2" gives 2,
                // which matches loop row i = 3 and listTempPump[2]; a name with neither prefix
                // leaves -1 so no row is recomputed.
                ComboBox test = sender as ComboBox;
                int index = -1;
                if (test.Name.Contains("CB_ActionneurPump"))
                {
                    index = Convert.ToInt32(test.Name.Replace("CB_ActionneurPump", ""));
                }
                if (test.Name.Contains("CB_FunctionPump"))
                {
                    index = Convert.ToInt32(test.Name.Replace("CB_FunctionPump", ""));
                }

                // Every row is visited, but only the row matching index is recomputed; the others
                // are written back unchanged.
                for (int i = 1; i < SP_Pump.Children.Count; i++)
                {
                    int indexInfo = -1;
                    // A pump row always occupies a single actuator output.
                    int nbOutputUse = 1;
                    ActuatorPumpSetting newActuate = new ActuatorPumpSetting();
                    UC_SettingPropertyThermo currentChildrenThermostat = (UC_SettingPropertyThermo)SP_Pump.Children[i - 0];
                    // The selected actuator text is matched against peripheral info; a text
                    // matching no peripheral gives -1.
                    int indexResultRoomPeripheral = MainWindow.listRoomController.room.peripherals.FindIndex(p => p.info == currentChildrenThermostat.CB_Actionneur.SelectedItem.ToString());
                    if (index == i - 1)
                    {
                        // indexInfo stays -1 when the selected text matches no peripheral.
                        if (indexResultRoomPeripheral != -1)
                            indexInfo = listInfoActuatorThermo.FindIndex(info => info.idActuator == MainWindow.listRoomController.room.peripherals[indexResultRoomPeripheral].peripheralId);
                        // First case: the row was empty (no actuator, no function) and both combos
                        // now hold real choices, so one output of the chosen actuator is taken.
                        if (listTempPump[i - 1].actuatorId == -1 && currentChildrenThermostat.CB_Actionneur.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.selectActuator && listTempPump[i - 1].nameFunction == "" && currentChildrenThermostat.CB_Function.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.selectFunction
                            && currentChildrenThermostat.CB_Function.SelectedItem.ToString() != null)
                        {
                            FindIfHaveEnoughOutputDispoPump(listInfoActuatorThermo[indexInfo].nbDispo, nbOutputUse, i, indexInfo, indexResultRoomPeripheral, currentChildrenThermostat.CB_Function.SelectedItem.ToString(), currentChildrenThermostat, out newActuate);
                        }
                        else if (listTempPump[i - 1].actuatorId != -1 && listTempPump[i - 1].nameFunction != "")
                        {
                            // One of the combos went back to its placeholder, so the row is
                            // cleared and its output returned.
                            if (currentChildrenThermostat.CB_Actionneur.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.selectActuator || currentChildrenThermostat.CB_Function.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.selectFunction)
                            {
                                // Starts from the setting saved on the selected peripheral at this
                                // row and clears it to actuatorId -1 and an empty function.
                                newActuate = thePeripheralSelect.infoThermo.listPumpSetting[i - 1];
                                if (currentChildrenThermostat.CB_Actionneur.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.selectActuator || currentChildrenThermostat.CB_Function.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.selectFunction)
                                {
                                    newActuate.actuatorId = -1;
                                    newActuate.nameFunction = "";
                                }
                                // Detaching first keeps the SelectedIndex resets below from
                                // raising this handler again in the middle of the update; it is
                                // reattached right after.
                                currentChildrenThermostat.CB_Function.SelectionChanged -= CB_Pump_SelectionChanged;
                                currentChildrenThermostat.CB_Actionneur.SelectionChanged -= CB_Pump_SelectionChanged;
                                int nbOutputUseRemove = 1;

                                // The output is returned to the actuator stored for the row, e.g.
                                // nbOccuped 2 and nbDispo 0 become 1 and 1.
                                indexInfo = listInfoActuatorThermo.FindIndex(info => info.idActuator == listTempPump[i - 1].actuatorId);
                                InfoActuatorThermo elementReplace = listInfoActuatorThermo[indexInfo];
                                elementReplace.nbOccuped = listInfoActuatorThermo[indexInfo].nbOccuped - nbOutputUseRemove;
                                elementReplace.nbDispo = listInfoActuatorThermo[indexInfo].nbDispo + nbOutputUseRemove;
                                // Removing and reinserting at the same index writes the updated
                                // element back without changing the order of the list.
                                listInfoActuatorThermo.RemoveAt(indexInfo);
                                listInfoActuatorThermo.Insert(indexInfo, elementReplace);
                                currentChildrenThermostat.CB_Function.SelectedIndex = 0;
                                currentChildrenThermostat.CB_Actionneur.SelectedIndex = 0;
                                currentChildrenThermostat.CB_Function.SelectionChanged += CB_Pump_SelectionChanged;
                                currentChildrenThermostat.CB_Actionneur.SelectionChanged += CB_Pump_SelectionChanged;
                            }

                            // The actuator is still real but the function differs from the stored
                            // one: the old actuator gets its output back, then the actuator now
                            // selected tries to take one.
                            if (currentChildrenThermostat.CB_Actionneur.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.selectActuator && listTempPump[i - 1].nameFunction != currentChildrenThermostat.CB_Function.SelectedItem.ToString())
                            {
                                int nbOutputUseRemove = 1;

                                indexInfo = listInfoActuatorThermo.FindIndex(info => info.idActuator == listTempPump[i - 1].actuatorId);
                                InfoActuatorThermo elementReplace = listInfoActuatorThermo[indexInfo];
                                elementReplace.nbOccuped = listInfoActuatorThermo[indexInfo].nbOccuped - nbOutputUseRemove;
                                elementReplace.nbDispo = listInfoActuatorThermo[indexInfo].nbDispo + nbOutputUseRemove;
                                listInfoActuatorThermo.RemoveAt(indexInfo);
                                listInfoActuatorThermo.Insert(indexInfo, elementReplace);


                                // indexInfo is looked up again for the actuator now selected,
                                // since the release above pointed it at the old one.
                                indexInfo = listInfoActuatorThermo.FindIndex(info => info.idActuator == MainWindow.listRoomController.room.peripherals[indexResultRoomPeripheral].peripheralId);
                                FindIfHaveEnoughOutputDispoPump(listInfoActuatorThermo[indexInfo].nbDispo, nbOutputUse, i, indexInfo, indexResultRoomPeripheral, currentChildrenThermostat.CB_Function.SelectedItem.ToString(), currentChildrenThermostat, out newActuate);
                            }

                            // The stored actuator is compared with the entry at indexInfo, which
                            // holds whichever lookup ran last above.
                            if (currentChildrenThermostat.CB_Function.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.selectFunction && listTempPump[i - 1].actuatorId != listInfoActuatorThermo[indexInfo].idActuator)
                            {
                                int nbOutputUseRemove = 1;

                                indexInfo = listInfoActuatorThermo.FindIndex(info => info.idActuator == listTempPump[i - 1].actuatorId);
                                InfoActuatorThermo elementReplace = listInfoActuatorThermo[indexInfo];
                                elementReplace.nbOccuped = listInfoActuatorThermo[indexInfo].nbOccuped - nbOutputUseRemove;
                                elementReplace.nbDispo = listInfoActuatorThermo[indexInfo].nbDispo + nbOutputUseRemove;
                                listInfoActuatorThermo.RemoveAt(indexInfo);
                                listInfoActuatorThermo.Insert(indexInfo, elementReplace);

                                indexInfo = listInfoActuatorThermo.FindIndex(info => info.idActuator == MainWindow.listRoomController.room.peripherals[indexResultRoomPeripheral].peripheralId);
                                FindIfHaveEnoughOutputDispoPump(listInfoActuatorThermo[indexInfo].nbDispo, nbOutputUse, i, indexInfo, indexResultRoomPeripheral, currentChildrenThermostat.CB_Function.SelectedItem.ToString(), currentChildrenThermostat, out newActuate);
                            }
                        }
                        else
                        {
                            // A stored row that was only partly set is kept as it was.
                            newActuate = listTempPump[i - 1];
                        }
                    }
                    else newActuate = listTempPump[i - 1];

                    // An existing entry for this row is replaced in place; when the list is
                    // shorter than the panel, the setting is appended, so the list grows to one
                    // entry per row.
                    if (listTempPump.Count >= i)
                    {
                        listTempPump.RemoveAt(i - 1);
                        listTempPump.Insert(i - 1, newActuate);
                    }
                    else listTempPump.Add(newActuate);
                }
                // Change-over mode enabling is recalculated from the selected peripheral's
                // reference after every pump change.
                ChangeEnablingForChangeOverMode(EnableOrDisableChangeOverMode(thePeripheralSelect.reference));

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Recomputes the actuator setting for the row whose combo raised the event. The number of
        /// outputs used depends on the row's function. Besides updating listTempActuator and the
        /// output counts, it rebuilds the row's function list to match the chosen actuator.
        /// </summary>
        private void CB_Actuator_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Row number from the name suffix: "CB_Actionneur0" gives 0, which matches loop
                // row i = 1 and listTempActuator[0].
                ComboBox test = sender as ComboBox;
                int index = -1;
                if (test.Name.Contains("CB_Actionneur"))
                {
                    index = Convert.ToInt32(test.Name.Replace("CB_Actionneur", ""));
                }
                if (test.Name.Contains("CB_Function"))
                {
                    index = Convert.ToInt32(test.Name.Replace("CB_Function", ""));
                }
                for (int i = 1; i < SP_Actuator.Children.Count; i++)
                {
                    int indexInfo = -1;
                    // Outputs needed by the current function; it stays 0 for the placeholder or
                    // any other text, and a cost of 0 always fits in TakeOutputsOrResetFunction.
                    int nbOutputUse = 0;
                    ActuatorPumpSetting newActuate = new ActuatorPumpSetting();
                    UC_SettingPropertyThermo currentChildrenThermostat = (UC_SettingPropertyThermo)SP_Actuator.Children[i - 0];
                    int indexResultRoomPeripheral = MainWindow.listRoomController.room.peripherals.FindIndex(p => p.info == currentChildrenThermostat.CB_Actionneur.SelectedItem.ToString());

                    if (currentChildrenThermostat.CB_Function.SelectedItem.ToString() != null)
                    {
                        // The combined heating-and-cooling function costs the heating count, e.g.
                        // nbUniteForHeatingType = 2 means it needs two free outputs.
                        if (currentChildrenThermostat.CB_Function.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.cooling.name)
                        {
                            nbOutputUse = nbUniteForCoolingType;
                        }
                        if (currentChildrenThermostat.CB_Function.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.heating.name)
                        {
                            nbOutputUse = nbUniteForHeatingType;
                        }
                        if (currentChildrenThermostat.CB_Function.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.heatingandcooling.name)
                        {
                            nbOutputUse = nbUniteForHeatingType;
                        }
                    }


                    if (index == i - 1)
                    {
                        if (indexResultRoomPeripheral != -1)
                            indexInfo = listInfoActuatorThermo.FindIndex(info => info.idActuator == MainWindow.listRoomController.room.peripherals[indexResultRoomPeripheral].peripheralId);
                        // First case: an empty row now has both a real actuator and a real
                        // function, so the cost computed above is taken from the chosen actuator.
                        if (listTempActuator[i - 1].actuatorId == -1 && currentChildrenThermostat.CB_Actionneur.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.selectActuator && listTempActuator[i - 1].nameFunction == "" && currentChildrenThermostat.CB_Function.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.selectFunction
                            && currentChildrenThermostat.CB_Function.SelectedItem.ToString() != null)
                        {
                            FindIfHaveEnoughOutputDispo(listInfoActuatorThermo[indexInfo].nbDispo, nbOutputUse, i, indexInfo, indexResultRoomPeripheral, currentChildrenThermostat.CB_Function.SelectedItem.ToString(), currentChildrenThermostat, out newActuate);
                        }
                        else if (listTempActuator[i - 1].actuatorId != -1 && listTempActuator[i - 1].nameFunction != "")
                        {
                            // One combo went back to its placeholder: the row is cleared, its
                            // outputs are returned and its function combo is locked.
                            if (currentChildrenThermostat.CB_Actionneur.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.selectActuator || currentChildrenThermostat.CB_Function.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.selectFunction)
                            {
                                newActuate = thePeripheralSelect.infoThermo.listActuatorSetting[i - 1];
                                if (currentChildrenThermostat.CB_Actionneur.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.selectActuator || currentChildrenThermostat.CB_Function.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.selectFunction)
                                {
                                    newActuate.actuatorId = -1;
                                    newActuate.nameFunction = "";
                                }

                                // Handlers are detached so that the resets further down do not
                                // call this method again.
                                currentChildrenThermostat.CB_Function.SelectionChanged -= CB_Actuator_SelectionChanged;
                                currentChildrenThermostat.CB_Actionneur.SelectionChanged -= CB_Actuator_SelectionChanged;
                                int nbOutputUseRemove = 0;

                                indexInfo = listInfoActuatorThermo.FindIndex(info => info.idActuator == listTempActuator[i - 1].actuatorId);
                                // The amount given back follows the stored function rather than
                                // the current one, so it equals what the row took; e.g. stored
                                // cooling with nbUniteForCoolingType = 1 returns one output.
                                if (listTempActuator[i - 1].nameFunction == MainWindow.translatorManager.translatorManagerVariables.cooling.name)
                                {
                                    nbOutputUseRemove = nbUniteForCoolingType;
                                }
                                if (listTempActuator[i - 1].nameFunction == MainWindow.translatorManager.translatorManagerVariables.heating.name)
                                {
                                    nbOutputUseRemove = nbUniteForHeatingType;
                                }
                                if (listTempActuator[i - 1].nameFunction == MainWindow.translatorManager.translatorManagerVariables.heatingandcooling.name)
                                {
                                    nbOutputUseRemove = nbUniteForHeatingType;
                                }
                                // The updated counts are written back at the same index, so the
                                // order of the list stays the same.
                                InfoActuatorThermo elementReplace = listInfoActuatorThermo[indexInfo];
                                elementReplace.nbOccuped = listInfoActuatorThermo[indexInfo].nbOccuped - nbOutputUseRemove;
                                elementReplace.nbDispo = listInfoActuatorThermo[indexInfo].nbDispo + nbOutputUseRemove;
                                listInfoActuatorThermo.RemoveAt(indexInfo);
                                listInfoActuatorThermo.Insert(indexInfo, elementReplace);
                                currentChildrenThermostat.CB_Function.SelectedIndex = 0;
                                currentChildrenThermostat.CB_Actionneur.SelectedIndex = 0;
                                // Without an actuator the function combo is disabled until a new
                                // actuator is picked.
                                currentChildrenThermostat.CB_Function.IsEnabled = false;
                                currentChildrenThermostat.CB_Function.SelectionChanged += CB_Actuator_SelectionChanged;
                                currentChildrenThermostat.CB_Actionneur.SelectionChanged += CB_Actuator_SelectionChanged;
                            }
                            
                            // Same actuator, different function: release the old cost, then take
                            // the new one; e.g. stored heating at 2 on an actuator with nbDispo 0
                            // frees 2, so a cooling cost up to 2 then fits.
                            if(currentChildrenThermostat.CB_Actionneur.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.selectActuator && listTempActuator[i - 1].nameFunction != currentChildrenThermostat.CB_Function.SelectedItem.ToString())
                            {
                                int nbOutputUseRemove = 0;

                                indexInfo = listInfoActuatorThermo.FindIndex(info => info.idActuator == listTempActuator[i - 1].actuatorId);
                                if (listTempActuator[i - 1].nameFunction == MainWindow.translatorManager.translatorManagerVariables.cooling.name)
                                {
                                    nbOutputUseRemove = nbUniteForCoolingType;
                                }
                                if (listTempActuator[i - 1].nameFunction == MainWindow.translatorManager.translatorManagerVariables.heating.name)
                                {
                                    nbOutputUseRemove = nbUniteForHeatingType;
                                }
                                if (listTempActuator[i - 1].nameFunction == MainWindow.translatorManager.translatorManagerVariables.heatingandcooling.name)
                                {
                                    nbOutputUseRemove = nbUniteForHeatingType;
                                }
                                InfoActuatorThermo elementReplace = listInfoActuatorThermo[indexInfo];
                                elementReplace.nbOccuped = listInfoActuatorThermo[indexInfo].nbOccuped - nbOutputUseRemove;
                                elementReplace.nbDispo = listInfoActuatorThermo[indexInfo].nbDispo + nbOutputUseRemove;
                                listInfoActuatorThermo.RemoveAt(indexInfo);
                                listInfoActuatorThermo.Insert(indexInfo, elementReplace);

                                // indexInfo moves to the actuator now selected only when its text
                                // matched a peripheral.
                                if (indexResultRoomPeripheral != -1)
                                    indexInfo = listInfoActuatorThermo.FindIndex(info => info.idActuator == MainWindow.listRoomController.room.peripherals[indexResultRoomPeripheral].peripheralId);
                                FindIfHaveEnoughOutputDispo(listInfoActuatorThermo[indexInfo].nbDispo, nbOutputUse, i, indexInfo, indexResultRoomPeripheral, currentChildrenThermostat.CB_Function.SelectedItem.ToString(), currentChildrenThermostat, out newActuate);
                            }

                            // The actuator changed. The old actuator gets its outputs back, the
                            // row is cleared to actuatorId -1 and an empty function, and the function
                            // list is rebuilt for the new actuator with the placeholder selected.
                            if(currentChildrenThermostat.CB_Function.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.selectFunction && listTempActuator[i - 1].actuatorId != listInfoActuatorThermo[indexInfo].idActuator)
                            {
                                int nbOutputUseRemove = 0;

                                // Outputs go back to the actuator stored for the row, with the
                                // amount set by its stored function.
                                indexInfo = listInfoActuatorThermo.FindIndex(info => info.idActuator == listTempActuator[i - 1].actuatorId);
                                if (listTempActuator[i - 1].nameFunction == MainWindow.translatorManager.translatorManagerVariables.cooling.name)
                                {
                                    nbOutputUseRemove = nbUniteForCoolingType;
                                }
                                if (listTempActuator[i - 1].nameFunction == MainWindow.translatorManager.translatorManagerVariables.heating.name)
                                {
                                    nbOutputUseRemove = nbUniteForHeatingType;
                                }
                                if (listTempActuator[i - 1].nameFunction == MainWindow.translatorManager.translatorManagerVariables.heatingandcooling.name)
                                {
                                    nbOutputUseRemove = nbUniteForHeatingType;
                                }
                                InfoActuatorThermo elementReplace = listInfoActuatorThermo[indexInfo];
                                elementReplace.nbOccuped = listInfoActuatorThermo[indexInfo].nbOccuped - nbOutputUseRemove;
                                elementReplace.nbDispo = listInfoActuatorThermo[indexInfo].nbDispo + nbOutputUseRemove;
                                listInfoActuatorThermo.RemoveAt(indexInfo);
                                listInfoActuatorThermo.Insert(indexInfo, elementReplace);

                                // The row is stored as cleared even though an actuator is now
                                // selected; the user must pick a function again to take outputs.
                                newActuate = thePeripheralSelect.infoThermo.listActuatorSetting[i - 1];
                                newActuate.actuatorId = -1;
                                newActuate.nameFunction = "";
                                if (currentChildrenThermostat.CB_Actionneur.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.selectActuator || currentChildrenThermostat.CB_Function.SelectedItem.ToString() == MainWindow.translatorManager.translatorManagerVariables.selectFunction)
                                {
                                    newActuate.actuatorId = -1;
                                    newActuate.nameFunction = "";
                                }


                                // Handlers stay detached while the function list is rebuilt and
                                // reselected.
                                currentChildrenThermostat.CB_Actionneur.SelectionChanged -= CB_Actuator_SelectionChanged;
                                currentChildrenThermostat.CB_Function.SelectionChanged -= CB_Actuator_SelectionChanged;
                                currentChildrenThermostat.CB_Function.IsEnabled = true;
                                if (currentChildrenThermostat.CB_Function.Items.Count != 0)
                                {
                                    currentChildrenThermostat.CB_Function.Items.Clear();
                                }

                                bool actuatorF411R12VIsOCompatible = false;
                                bool actuatorF411R12VIsHeatingCompatible = false;
                                bool actuatorF411R12VIsCoolingCompatible = false;
                                // The placeholder is added first, so index 0 of the function list
                                // is always the placeholder.
                                currentChildrenThermostat.CB_Function.Items.Add(MainWindow.translatorManager.translatorManagerVariables.selectFunction);
                                // The flags say whether the chosen peripheral can serve the plain
                                // case, heating and cooling; only the heating and cooling flags
                                // are used here.
                                FindIfActuatorCompatibleToHeatingOrCoolingType(MainWindow.listRoomController.room.peripherals[indexResultRoomPeripheral], out actuatorF411R12VIsOCompatible, out actuatorF411R12VIsHeatingCompatible, out actuatorF411R12VIsCoolingCompatible);

                                // Heating is offered only when a heating type is chosen and the
                                // actuator supports heating; cooling follows the same rule below.
                                if (CB_HeatingType.SelectedIndex != 0)
                                {
                                    if (actuatorF411R12VIsHeatingCompatible)
                                    {
                                        currentChildrenThermostat.CB_Function.Items.Add(MainWindow.translatorManager.translatorManagerVariables.heating.name);
                                    }
                                }
                                if (CB_CoolingType.SelectedIndex != 0)
                                {
                                    if (actuatorF411R12VIsCoolingCompatible)
                                    {
                                        currentChildrenThermostat.CB_Function.Items.Add(MainWindow.translatorManager.translatorManagerVariables.cooling.name);
                                    }
                                }

                                // The combined function is offered only when both type combos show
                                // the same text and the actuator supports both heating and
                                // cooling.
                                if (CB_HeatingType.SelectedItem.ToString() == CB_CoolingType.SelectedItem.ToString())
                                {
                                    if (actuatorF411R12VIsHeatingCompatible)
                                    {
                                        if (actuatorF411R12VIsCoolingCompatible)
                                        {
                                            currentChildrenThermostat.CB_Function.Items.Add(MainWindow.translatorManager.translatorManagerVariables.heatingandcooling.name);
                                        }
                                    }
                                }

                                // The placeholder is selected with handlers detached, so the row
                                // waits for the next function pick, which then goes through the
                                // first case.
                                currentChildrenThermostat.CB_Function.SelectedIndex = 0;
                                currentChildrenThermostat.CB_Actionneur.SelectionChanged += CB_Actuator_SelectionChanged;
                                currentChildrenThermostat.CB_Function.SelectionChanged += CB_Actuator_SelectionChanged;
                            }
                        }
                        else
                        {
                            // Neither case matched, e.g. a real actuator was picked on an empty
                            // row while its function is still the placeholder: the stored setting
                            // is kept and only the function list is rebuilt.
                            newActuate = listTempActuator[i - 1];
                            currentChildrenThermostat.CB_Actionneur.SelectionChanged -= CB_Actuator_SelectionChanged;
                            currentChildrenThermostat.CB_Function.SelectionChanged -= CB_Actuator_SelectionChanged;
                            // With a real actuator, the function list is filled to match it; with
                            // the placeholder, the function combo is simply disabled.
                            if (currentChildrenThermostat.CB_Actionneur.SelectedItem.ToString() != MainWindow.translatorManager.translatorManagerVariables.selectActuator)
                            {
                                currentChildrenThermostat.CB_Function.IsEnabled = true;
                                if (currentChildrenThermostat.CB_Function.Items.Count != 0)
                                {
                                    currentChildrenThermostat.CB_Function.Items.Clear();
                                }

                                bool actuatorF411R12VIsOCompatible = false;
                                bool actuatorF411R12VIsHeatingCompatible = false;
                                bool actuatorF411R12VIsCoolingCompatible = false;
                                currentChildrenThermostat.CB_Function.Items.Add(MainWindow.translatorManager.translatorManagerVariables.selectFunction);
                                // The actuator text must name a peripheral here, because it is
                                // used to index the peripheral list directly.
                                FindIfActuatorCompatibleToHeatingOrCoolingType(MainWindow.listRoomController.room.peripherals[indexResultRoomPeripheral], out actuatorF411R12VIsOCompatible, out actuatorF411R12VIsHeatingCompatible, out actuatorF411R12VIsCoolingCompatible);

                                if (CB_HeatingType.SelectedIndex != 0)
                                {
                                    if (actuatorF411R12VIsHeatingCompatible)
                                    {
                                        currentChildrenThermostat.CB_Function.Items.Add(MainWindow.translatorManager.translatorManagerVariables.heating.name);
                                    }
                                }
                                if (CB_CoolingType.SelectedIndex != 0)
                                {
                                    if (actuatorF411R12VIsCoolingCompatible)
                                    {
                                        currentChildrenThermostat.CB_Function.Items.Add(MainWindow.translatorManager.translatorManagerVariables.cooling.name);
                                    }
                                }

                                if (CB_HeatingType.SelectedItem.ToString() == CB_CoolingType.SelectedItem.ToString())
                                {
                                    if (actuatorF411R12VIsHeatingCompatible)
                                    {
                                        if (actuatorF411R12VIsCoolingCompatible)
                                        {
                                            currentChildrenThermostat.CB_Function.Items.Add(MainWindow.translatorManager.translatorManagerVariables.heatingandcooling.name);
                                        }
                                    }
                                }
                            }
                            else { currentChildrenThermostat.CB_Function.IsEnabled = false; }
                            // Whichever way the list was set up, it is reset to its first entry
                            // while handlers are detached.
                            currentChildrenThermostat.CB_Function.SelectedIndex = 0;

                            currentChildrenThermostat.CB_Actionneur.SelectionChanged += CB_Actuator_SelectionChanged;
                            currentChildrenThermostat.CB_Function.SelectionChanged += CB_Actuator_SelectionChanged;
                        }
                    }
                    else newActuate = listTempActuator[i - 1];

                    // Each row's result is written back at row index minus one, or appended when
                    // the list is shorter than the panel.
                    if (listTempActuator.Count >= i)
                    {
                        listTempActuator.RemoveAt(i - 1);
                        listTempActuator.Insert(i - 1, newActuate);
                    }
                    else listTempActuator.Add(newActuate);
                }

                // The combo that raised the event decides whether the F430R3V10 output-count
                // choice is shown, based on its selected text.
                DeterminateIfNumberOutputsUsedOnF430R3V10ActuatorParameterIsVisible(test);

                // Change-over mode enabling is refreshed after every actuator change, as in the
                // pump handler.
                ChangeEnablingForChangeOverMode(EnableOrDisableChangeOverMode(thePeripheralSelect.reference));
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Shows the output-count choice and returns true only for a heating-and-cooling plant
        /// whose heating and cooling types are both pipes4fancoilactuatorwith010vspeed and whose
        /// combo names an F430R3V10 peripheral. With those types but another actuator, visibility
        /// is left unchanged and false is returned; any other plant or type hides the choice.
        /// </summary>
        private bool DeterminateIfNumberOutputsUsedOnF430R3V10ActuatorParameterIsVisible(ComboBox cb)
        {
            if (CB_PlantType.Text == MainWindow.translatorManager.translatorManagerVariables.heatingandcooling.name)
            {
                if (CB_HeatingType.Text == MainWindow.translatorManager.translatorManagerVariables.pipes4fancoilactuatorwith010vspeed.name &&
                    CB_CoolingType.Text == MainWindow.translatorManager.translatorManagerVariables.pipes4fancoilactuatorwith010vspeed.name)
                {
                    if (IsF430R3V10Actuator(cb.SelectedItem.ToString()))
                    {
                        ChangeVisibilityOfChoiceOfNumberOutputUsedOnActuator(Visibility.Visible);
                        return true;
                    }
                }
                else
                {
                    ChangeVisibilityOfChoiceOfNumberOutputUsedOnActuator(Visibility.Collapsed);
                }
            }
            else
            {
                ChangeVisibilityOfChoiceOfNumberOutputUsedOnActuator(Visibility.Collapsed);
            }
            return false;
        }

        private static bool IsF430R3V10Actuator(string actuatorName)
        {
            // Matches peripherals by their info text; only the first match is checked by
            // IsF430R3V10Reference.
            return IsF430R3V10Reference(MainWindow.listRoomController.room.peripherals.Where(p => p.info == actuatorName));
        }

        private static bool IsF430R3V10Reference(IEnumerable<Peripheral> actuators)
        {
            // An empty sequence gives false; otherwise only the reference of the first peripheral
            // is compared with "F430R3V10".
            return actuators.Any() && actuators.First().reference == "F430R3V10";
        }

        private static bool IsF430R3V10Actuator(int idActuator)
        {
            // Same check, but the peripheral is looked up by its id.
            return IsF430R3V10Reference(MainWindow.listRoomController.room.peripherals.Where(p => p.peripheralId == idActuator));
        }

        /// <summary>
        /// The label and the combo always change visibility together. Showing them resets the
        /// choices, while hiding leaves the items in place.
        /// </summary>
        private void ChangeVisibilityOfChoiceOfNumberOutputUsedOnActuator(Visibility visibility)
        {
            LA_NumberOfOutputOnActuator.Visibility = visibility;
            CB_NumberOfOutputOnActuator.Visibility = visibility;
            if (visibility == Visibility.Visible)
            {
                InitValuesForNumberOutputUsedOnF430R3V10();
            }
        }

        /// <summary>
        /// Offers one or two outputs and selects "1", so any earlier choice is lost each time the
        /// control is shown.
        /// </summary>
        private void InitValuesForNumberOutputUsedOnF430R3V10()
        {
            CB_NumberOfOutputOnActuator.Items.Clear();
            CB_NumberOfOutputOnActuator.Items.Add("1");
            CB_NumberOfOutputOnActuator.Items.Add("2");
            CB_NumberOfOutputOnActuator.SelectedIndex = 0;
        }

        /// <summary>
        /// For actuator rows, starts from the setting saved on the selected peripheral at this row
        /// and passes the actuator handler, so a reset detaches the right handler.
        /// </summary>
        private void FindIfHaveEnoughOutputDispo(int nbDispo, int nbOutputUse, int i, int indexInfo, int indexResultRoomPeripheral, string function, UC_SettingPropertyThermo row, out ActuatorPumpSetting newActuate)
        {
            newActuate = TakeOutputsOrResetFunction(thePeripheralSelect.infoThermo.listActuatorSetting[i - 1], nbDispo, nbOutputUse, indexInfo, indexResultRoomPeripheral, function, row, CB_Actuator_SelectionChanged);
        }

        /// <summary>
        /// For pump rows, starts from the peripheral's pump setting at this row and passes the pump
        /// handler for the same reason.
        /// </summary>
        private void FindIfHaveEnoughOutputDispoPump(int nbDispo, int nbOutputUse, int i, int indexInfo, int indexResultRoomPeripheral, string function, UC_SettingPropertyThermo row, out ActuatorPumpSetting newActuate)
        {
            newActuate = TakeOutputsOrResetFunction(thePeripheralSelect.infoThermo.listPumpSetting[i - 1], nbDispo, nbOutputUse, indexInfo, indexResultRoomPeripheral, function, row, CB_Pump_SelectionChanged);
        }

        /// <summary>
        /// The row takes nbOutputUse free outputs of its actuator; when fewer are free, its function goes back to the placeholder and the row stays unset.
        /// </summary>
        private ActuatorPumpSetting TakeOutputsOrResetFunction(ActuatorPumpSetting setting, int nbDispo, int nbOutputUse, int indexInfo, int indexResultRoomPeripheral, string function, UC_SettingPropertyThermo row, SelectionChangedEventHandler handler)
        {
            // The request fits when enough outputs are free, e.g. nbDispo 2 and nbOutputUse 2
            // succeed and leave nbDispo 0, while nbDispo 1 and nbOutputUse 2 reset the function.
            if (nbDispo >= nbOutputUse)
            {
                // indexInfo must point at the chosen actuator's entry; the changed counts are then
                // stored back at that index.
                InfoActuatorThermo info = listInfoActuatorThermo[indexInfo];
                info.nbOccuped += nbOutputUse;
                info.nbDispo -= nbOutputUse;
                listInfoActuatorThermo[indexInfo] = info;
                // The row records the peripheral's id, not its info text, together with the chosen
                // function name.
                setting.actuatorId = MainWindow.listRoomController.room.peripherals[indexResultRoomPeripheral].peripheralId;
                setting.nameFunction = function;
                return setting;
            }
            // Only the function combo goes back to its placeholder, and the actuator choice stays;
            // the handler is detached so this reset does not raise the handler again.
            row.CB_Function.SelectionChanged -= handler;
            row.CB_Function.SelectedIndex = 0;
            row.CB_Function.SelectionChanged += handler;
            // A row that could not be placed is stored as unset, with actuatorId -1 and an empty
            // function.
            setting.actuatorId = -1;
            setting.nameFunction = "";
            return setting;
        }
        #endregion Function define !
    }
}
