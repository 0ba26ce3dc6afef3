/*
 * Loads, edits and saves the thermostat settings of one room peripheral in a dimmed, non-modal
 * window. LoadListParam picks the peripheral by its position in the room's peripheral list and
 * keeps both in fields. BT_Save_Click later uses those fields to rebuild the settings from the
 * controls, put the peripheral back at the same position, and write the thermostat, its
 * state-recall property and any changed actuator outputs to the database. TranslateErgonomie and
 * TranslateErgoThermo map between ko table descriptions and their display names, while
 * GetValueToType and GetValueToActuatorType turn display names into the numeric codes stored in
 * settings. OpenWindow and CloseWindow form a pair: the first dims and disables the main window,
 * the second restores it.
 */
using static Product_Configuration_Tool.AProject;
using Product_Configuration_Tool.DataAccess;
using Product_Configuration_Tool.UC;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Product_Configuration_Tool.Windows.Configuration
{
    public partial class WD_SettingThermostat : Window
    {
        #region EVENTS

        #region EVENTS - USER CONTROL - COMBO - APPLICATION
        /// <summary>
        /// Works in a fixed order: header fields and the recall property, the rebuilt settings
        /// list, the per-actuator output-count settings, the room list, the database, then output
        /// occupancy, and only then closes the window. Any exception, such as from an empty combo
        /// selection or a non-numeric slider text, is logged and leaves the window open. Database
        /// writes made before the failure are not undone.
        /// </summary>
        private void BT_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Peripheral thePeriph = new Peripheral();
                // thePeriph is set to the peripheral chosen in LoadListParam, so the edits below
                // apply to that peripheral.
                thePeriph = thePeripheralSelect;
                // SelectedItem.ToString() throws when a combo has no selection, which ends the
                // save through the catch below.
                thePeriph.infoThermo.heatingType = CB_HeatingType.SelectedItem.ToString();
                thePeriph.infoThermo.coolingType = CB_CoolingType.SelectedItem.ToString();
                thePeriph.infoThermo.plantType = CB_PlantType.SelectedItem.ToString();
                // The actuator and pump lists are stored as they stand. Settings 40-48 and 70-78
                // are read from the same lists below, so both lists need at least nine entries
                // whenever those indices are present.
                thePeriph.infoThermo.listActuatorSetting = listTempActuator;
                thePeriph.infoThermo.listPumpSetting = listTempPump;

                // The thermostat's properties sit on its first OBI object.
                // EnsureMemoryPropertyExists adds the state-recall property there at load time, so
                // the lookup below has an entry to find.
                var listeProperties = thePeriph.listObjectObi[0].listeProperties;

                // FindIndex returns -1 when the property is absent, and the update is then
                // skipped.
                int idx = listeProperties.FindIndex(p => p.name == "PROP_SCS_THERMOSTAT_INT_STATE_RECALL_ENABLE");
                if (idx >= 0)
                {
                    var prop = listeProperties[idx];
                    // A checked memory radio stores "1", otherwise "0". The element is written
                    // back into the list, so the change holds whether Property is a class or a
                    // struct.
                    prop.value = (RB_MemoryEnable.IsChecked == true) ? "1" : "0";
                    listeProperties[idx] = prop;
                }

                // The new list is filled from the loaded settings in their order. Settings below
                // index 1000 are copied with a value read from the controls; settings at 1000 and
                // above go to the else branch.
                thePeriph.infoThermo.settingThermo = new List<ThermoSetting>();
                foreach (ThermoSetting setting in thePeripheralSelect.infoThermo.settingThermo)
                {
                    if (setting.index < 1000)
                    {
                        ThermoSetting settingTemp = new ThermoSetting();
                        settingTemp.idThermo = setting.idThermo;
                        settingTemp.idThermoSetting = setting.idThermoSetting;
                        settingTemp.index = setting.index;

                        // Each case reads one control for one setting index. For example, index 44
                        // takes the function name of the fifth entry of listTempActuator, and
                        // GetValueToType turns it into "1", "2", "3" or "0".
                        switch (settingTemp.index)
                        {
                            case 40: GetValueToType(listTempActuator[0].nameFunction, out settingTemp.value); break;
                            case 41: GetValueToType(listTempActuator[1].nameFunction, out settingTemp.value); break;
                            case 42: GetValueToType(listTempActuator[2].nameFunction, out settingTemp.value); break;
                            case 43: GetValueToType(listTempActuator[3].nameFunction, out settingTemp.value); break;
                            case 44: GetValueToType(listTempActuator[4].nameFunction, out settingTemp.value); break;
                            case 45: GetValueToType(listTempActuator[5].nameFunction, out settingTemp.value); break;
                            case 46: GetValueToType(listTempActuator[6].nameFunction, out settingTemp.value); break;
                            case 47: GetValueToType(listTempActuator[7].nameFunction, out settingTemp.value); break;
                            case 48: GetValueToType(listTempActuator[8].nameFunction, out settingTemp.value); break;

                            // Indices 67 and 68 store the code of the heating and cooling actuator
                            // types chosen in the combos, through GetValueToActuatorType.
                            case 67: GetValueToActuatorType(CB_HeatingType.SelectedItem.ToString(), out settingTemp.value); break;
                            case 68: GetValueToActuatorType(CB_CoolingType.SelectedItem.ToString(), out settingTemp.value); break;

                            // Indices 70 to 78 map to pump entries 0 to 8 in the same way that 40
                            // to 48 map to actuator entries.
                            case 70: GetValueToType(listTempPump[0].nameFunction, out settingTemp.value); break;
                            case 71: GetValueToType(listTempPump[1].nameFunction, out settingTemp.value); break;
                            case 72: GetValueToType(listTempPump[2].nameFunction, out settingTemp.value); break;
                            case 73: GetValueToType(listTempPump[3].nameFunction, out settingTemp.value); break;
                            case 74: GetValueToType(listTempPump[4].nameFunction, out settingTemp.value); break;
                            case 75: GetValueToType(listTempPump[5].nameFunction, out settingTemp.value); break;
                            case 76: GetValueToType(listTempPump[6].nameFunction, out settingTemp.value); break;
                            case 77: GetValueToType(listTempPump[7].nameFunction, out settingTemp.value); break;
                            case 78: GetValueToType(listTempPump[8].nameFunction, out settingTemp.value); break;

                            // Radio pairs store "0" for the first option and "1" for the other.
                            // For example, index 92 is "0" for Celsius and "1" for Fahrenheit, and
                            // index 97 is "0" for ambient.
                            case 92: settingTemp.value = (RB_Celsius.IsChecked == true) ? "0" : "1"; break;

                            case 94: settingTemp.value = (RB_ChangeOverEnable.IsChecked == true) ? "0" : "1"; break;

                            case 97: settingTemp.value = (RB_Ambient.IsChecked == true) ? "0" : "1"; break;

                            case 1:
                                {
                                    // Setpoint sliders show text such as "21°"; the degree sign is
                                    // removed and the number is stored as text. In Fahrenheit mode
                                    // the number is first parsed as an integer and converted, so
                                    // these setpoints are stored in Celsius. A text with a decimal
                                    // part makes Convert.ToInt32 throw and stops the save.
                                    string value = UC_SliderMaxHeatingSetpoint.TB_ValueSetting.Text.Replace("°", "");
                                    if (RB_Fahrenheit.IsChecked == true)
                                    {
                                        double temp;
                                        Degree.ConvertFarenheitToCelsius(Convert.ToInt32(value), out temp);
                                        value = temp.ToString();
                                    }
                                    settingTemp.value = value;
                                    break;
                                }
                            case 2:
                                {
                                    string value = UC_SliderMinHeatingSetpoint.TB_ValueSetting.Text.Replace("°", "");
                                    if (RB_Fahrenheit.IsChecked == true)
                                    {
                                        double temp;
                                        Degree.ConvertFarenheitToCelsius(Convert.ToInt32(value), out temp);
                                        value = temp.ToString();
                                    }
                                    settingTemp.value = value;
                                    break;
                                }
                            case 3:
                                {
                                    string value = UC_SliderConfortHeatingSetpoint.TB_ValueSetting.Text.Replace("°", "");
                                    if (RB_Fahrenheit.IsChecked == true)
                                    {
                                        double temp;
                                        Degree.ConvertFarenheitToCelsius(Convert.ToInt32(value), out temp);
                                        value = temp.ToString();
                                    }
                                    settingTemp.value = value;
                                    break;
                                }
                            case 4:
                                {
                                    string value = UC_SliderEcoHeatingSetpoint.TB_ValueSetting.Text.Replace("°", "");
                                    if (RB_Fahrenheit.IsChecked == true)
                                    {
                                        double temp;
                                        Degree.ConvertFarenheitToCelsius(Convert.ToInt32(value), out temp);
                                        value = temp.ToString();
                                    }
                                    settingTemp.value = value;
                                    break;
                                }
                            case 5:
                                {
                                    string value = UC_SliderAntifreeze.TB_ValueSetting.Text.Replace("°", "");
                                    if (RB_Fahrenheit.IsChecked == true)
                                    {
                                        double temp;
                                        Degree.ConvertFarenheitToCelsius(Convert.ToInt32(value), out temp);
                                        value = temp.ToString();
                                    }
                                    settingTemp.value = value;
                                    break;
                                }

                            // Continuous fan coil ventilation stores "0", the other choice "1".
                            case 18: settingTemp.value = (RB_HeatingFancoilVentilationContinous.IsChecked == true) ? "0" : "1"; break;
                            case 19:
                                {
                                    // When the infinite box is checked, the timeout is stored as
                                    // "255" instead of the slider value.
                                    string value = CK_HeatingInfinite.IsChecked == true ? "255" : UC_HeatingVentilationTimeout.SL_Setting.Value.ToString();
                                    settingTemp.value = value;
                                    break;
                                }

                            // The cooling setpoints and the overheat value use the same
                            // strip-and-convert steps as indices 1 to 5, with their indices taken
                            // from EnumSettingThermo.
                            case (int)EnumSettingThermo.SETTING_THERMO.ThermoMaxCoolingSetpoint:
                                {
                                    string value = UC_SliderMaxCoolingSetpoint.TB_ValueSetting.Text.Replace("°", "");
                                    if (RB_Fahrenheit.IsChecked == true)
                                    {
                                        double temp;
                                        Degree.ConvertFarenheitToCelsius(Convert.ToInt32(value), out temp);
                                        value = temp.ToString();
                                    }
                                    settingTemp.value = value;
                                    break;
                                }
                            case (int)EnumSettingThermo.SETTING_THERMO.ThermoMinCoolingSetpoint:
                                {
                                    string value = UC_SliderMinCoolingSetpoint.TB_ValueSetting.Text.Replace("°", "");
                                    if (RB_Fahrenheit.IsChecked == true)
                                    {
                                        double temp;
                                        Degree.ConvertFarenheitToCelsius(Convert.ToInt32(value), out temp);
                                        value = temp.ToString();
                                    }
                                    settingTemp.value = value;
                                    break;
                                }
                            case (int)EnumSettingThermo.SETTING_THERMO.ThermoComfortCoolingSetpoint:
                                {
                                    string value = UC_SliderConfortCoolingSetpoint.TB_ValueSetting.Text.Replace("°", "");
                                    if (RB_Fahrenheit.IsChecked == true)
                                    {
                                        double temp;
                                        Degree.ConvertFarenheitToCelsius(Convert.ToInt32(value), out temp);
                                        value = temp.ToString();
                                    }
                                    settingTemp.value = value;
                                    break;
                                }
                            case (int)EnumSettingThermo.SETTING_THERMO.ThermoEcoCoolingSetpoint:
                                {
                                    string value = UC_SliderEcoCoolingSetpoint.TB_ValueSetting.Text.Replace("°", "");
                                    if (RB_Fahrenheit.IsChecked == true)
                                    {
                                        double temp;
                                        Degree.ConvertFarenheitToCelsius(Convert.ToInt32(value), out temp);
                                        value = temp.ToString();
                                    }
                                    settingTemp.value = value;
                                    break;
                                }
                            case (int)EnumSettingThermo.SETTING_THERMO.ThermoOverheatValue:
                                {
                                    string value = UC_SliderThermalProtectionSetpoint.TB_ValueSetting.Text.Replace("°", "");
                                    if (RB_Fahrenheit.IsChecked == true)
                                    {
                                        double temp;
                                        Degree.ConvertFarenheitToCelsius(Convert.ToInt32(value), out temp);
                                        value = temp.ToString();
                                    }
                                    settingTemp.value = value;
                                    break;
                                }

                            case 38: settingTemp.value = (RB_CoolingFancoilVentilationContinous.IsChecked == true) ? "0" : "1"; break;
                            case 39:
                                {
                                    string value = CK_CoolingInfinite.IsChecked == true ? "255" : UC_CoolingVentilationTimeout.SL_Setting.Value.ToString();
                                    settingTemp.value = value;
                                    break;
                                }

                            case 96: settingTemp.value = (RB_BacklightStandByLevelDisable.IsChecked == true) ? "0" : "1"; break;

                            // The backlight stand-by level is the slider value as text, with no
                            // conversion.
                            case 100: settingTemp.value = UC_SliderBackLightStandByLevel.SL_Setting.Value.ToString();
                                break;

                            case 103: settingTemp.value = (RB_ThermostatCalibrationEnable.IsChecked == true) ? "0" : "1"; break;

                            case 150: settingTemp.value = (RB_HeatingButtonFanAutoSpeedEnable.IsChecked == true) ? "0" : "1"; break;

                            case 180: settingTemp.value = (RB_CoolingButtonFanAutoSpeedEnable.IsChecked == true) ? "0" : "1"; break;

                            case 6:
                                {
                                    // The fan delay slider value is divided by 5 before storing,
                                    // so a slider at 30 is saved as "6".
                                    string value = UC_HeatingFanDelay.SL_Setting.Value / 5 + "";
                                    settingTemp.value = value;
                                    break;
                                }
                            case 26:
                                {
                                    string value = UC_CoolingFanDelay.SL_Setting.Value / 5 + "";
                                    settingTemp.value = value;
                                    break;
                                }
                        }
                        // Each setting below 1000 is added in the order it was loaded.
                        thePeriph.infoThermo.settingThermo.Add(settingTemp);
                    }
                    else
                    {
                        // Settings at index 1000 or above hold the number of outputs used on an
                        // F430R3V10 actuator, one per actuator, with index = 1000 * idActuator.
                        // Such a setting is not copied as it is: it is rebuilt for its own actuator
                        // when that actuator is an F430R3V10 in the list, using the value now
                        // chosen in CB_NumberOfOutputOnActuator.
                        foreach (InfoActuatorThermo infoAct in listInfoActuatorThermo)
                        {
                            // When no listed actuator matches the setting's index, the setting is
                            // not carried into the new list; the block after the loop covers that
                            // case.
                            if (IsF430R3V10Actuator(infoAct.idActuator) && setting.index == 1000 * infoAct.idActuator)
                            {
                                ThermoSetting newSetting = CreateNewSettingForNumberOfOutputUsedOnF430R3V10(setting.idThermo, setting.idThermoSetting, infoAct.idActuator, CB_NumberOfOutputOnActuator.SelectedItem.ToString());
                                thePeriph.infoThermo.settingThermo.Add(newSetting);
                            }
                        }
                    }
                }

                // When no output-count setting survived the loop, one is created in the database
                // for each actuator for which IsF430R3V10Actuator is true, provided the count
                // combo has a selection. A returned id of 0 adds nothing to the list.
                if (!thePeriph.infoThermo.settingThermo.Any(s => s.index >= 1000))
                {
                    foreach (InfoActuatorThermo infoAct in listInfoActuatorThermo)
                    {
                        if (IsF430R3V10Actuator(infoAct.idActuator) && CB_NumberOfOutputOnActuator.SelectedItem != null)
                        {
                            // The new setting's index is 1000 times the actuator id, so actuator
                            // 12 gets index 12000.
                            // CreateNewSettingForNumberOfOutputUsedOnF430R3V10 applies the same
                            // rule.
                            int idThermoSetting = DataAccessTool.CreateThermoSetting(thePeripheralSelect.infoThermo.idThermo, 1000 * infoAct.idActuator, CB_NumberOfOutputOnActuator.SelectedItem.ToString());
                            if (idThermoSetting != 0)
                            {
                                ThermoSetting newSetting = CreateNewSettingForNumberOfOutputUsedOnF430R3V10(thePeripheralSelect.infoThermo.idThermo, idThermoSetting, infoAct.idActuator, CB_NumberOfOutputOnActuator.SelectedItem.ToString());
                                thePeriph.infoThermo.settingThermo.Add(newSetting);
                            }
                        }
                    }
                }
                else
                {
                    // Otherwise the first setting at index 1000 or above takes the value now
                    // chosen in the count combo.
                    ThermoSetting setting = thePeriph.infoThermo.settingThermo.First<ThermoSetting>(s => s.index >= 1000);
                    setting.value = CB_NumberOfOutputOnActuator.SelectedItem.ToString();
                }

                // The edited peripheral replaces the entry at the position recorded by
                // LoadListParam, so the room list keeps its order.
                MainWindow.listRoomController.room.peripherals.RemoveAt(indexthePeripheralSelect);
                MainWindow.listRoomController.room.peripherals.Insert(indexthePeripheralSelect, thePeriph);

                DataAccessTool.UpdateThermo(thePeriph.infoThermo);

                // The recall property is found by name for each argument;
                // EnsureMemoryPropertyExists makes sure at load time that there is one to find.
                DataAccessTool.UpdateObjectObiProperty(
                    thePeriph.listObjectObi[0].listeProperties.Find(p => p.name == "PROP_SCS_THERMOSTAT_INT_STATE_RECALL_ENABLE").propertyId,
                    thePeriph.listObjectObi[0].listeProperties.Find(p => p.name == "PROP_SCS_THERMOSTAT_INT_STATE_RECALL_ENABLE").name,
                    thePeriph.listObjectObi[0].listeProperties.Find(p => p.name == "PROP_SCS_THERMOSTAT_INT_STATE_RECALL_ENABLE").value,
                    thePeriph.listObjectObi[0].listeProperties.Find(p => p.name == "PROP_SCS_THERMOSTAT_INT_STATE_RECALL_ENABLE").objectObiId,
                    false);

                // Each actuator whose available-output count changed during editing has outputs
                // marked free or occupied to match. delta is the initial count minus the current
                // one, so a negative delta means outputs were released.
                foreach (var theinfoAct in listInfoActuatorThermo)
                {
                    if (theinfoAct.nbDispoInit != theinfoAct.nbDispo)
                    {
                        // Example: nbDispoInit 2 and nbDispo 5 give delta -3, so three occupied
                        // outputs are freed, starting from the end of the list. nbDispoInit 5 and
                        // nbDispo 3 give delta 2, so the first two free outputs become occupied.
                        int delta = theinfoAct.nbDispoInit - theinfoAct.nbDispo;
                        // FindIndex returns -1 when the actuator is not in the room; the indexer
                        // then throws, which ends the save in the catch.
                        int idxAct = MainWindow.listRoomController.room.peripherals.FindIndex(p => p.peripheralId == theinfoAct.idActuator);
                        var liste = MainWindow.listRoomController.room.peripherals[idxAct].listOutput;

                        if (delta < 0)
                        {
                            // nb is the absolute value of delta, taken by dropping the minus sign
                            // from its text.
                            int nb = Convert.ToInt32(delta.ToString().Replace("-", ""));
                            // Walking backwards frees the last occupied outputs first. The loop
                            // runs to the start but changes nothing once nb reaches 0; if fewer
                            // outputs are occupied than nb, only those are freed.
                            for (int i = liste.Count - 1; i >= 0; i--)
                            {
                                if (liste[i].instance.isOccupied && nb > 0)
                                {
                                    var out_ = liste[i];
                                    var inst = liste[i].instance;
                                    inst.isOccupied = false;
                                    out_.instance = inst;
                                    // Output and instance are copied out, changed and written
                                    // back, so the change holds whether they are classes or
                                    // structs. Each changed output is written to the database at
                                    // once.
                                    liste[i] = out_;
                                    nb--;
                                    DataAccessTool.UpdateOutputInstance(out_);
                                }
                            }
                        }
                        else if (delta > 0)
                        {
                            // Walking forwards occupies the first free outputs. If fewer free
                            // outputs exist than delta, only those are occupied.
                            for (int i = 0; i < liste.Count; i++)
                            {
                                if (!liste[i].instance.isOccupied && delta > 0)
                                {
                                    var out_ = liste[i];
                                    var inst = liste[i].instance;
                                    inst.isOccupied = true;
                                    out_.instance = inst;
                                    liste[i] = out_;
                                    delta--;
                                    DataAccessTool.UpdateOutputInstance(out_);
                                }
                            }
                        }
                    }
                }

                // CloseWindow runs only when every step above succeeded, and it re-enables the
                // main window.
                CloseWindow();
            }
            catch (Exception ex)
            {
                // Errors are logged at low priority and not rethrown, so the user stays in the
                // window with the edits made before the failure already applied.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Builds an output-count setting whose index is 1000 times the actuator id, for example
        /// actuator 3 gives 3000. Indices at or above 1000 are how BT_Save_Click and LoadListParam
        /// recognise these settings.
        /// </summary>
        private ThermoSetting CreateNewSettingForNumberOfOutputUsedOnF430R3V10(int idThermo, int idThermoSetting, int idActuator, string value)
        {
            return new ThermoSetting
            {
                idThermo = idThermo,
                idThermoSetting = idThermoSetting,
                index = 1000 * idActuator,
                value = value
            };
        }

        private void BT_Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CloseWindow();
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Turns a display function name into a code by comparing it with the translator's names
        /// for heating, cooling and both, giving "1", "2" or "3". Any other name gives "0". The
        /// value starts as "" so that it is still set if reading the translator throws.
        /// </summary>
        void GetValueToType(string name, out string value)
        {
            value = "";
            try
            {
                if (name == MainWindow.translatorManager.translatorManagerVariables.heating.name)
                {
                    value = "1";
                }
                else if (name == MainWindow.translatorManager.translatorManagerVariables.cooling.name)
                {
                    value = "2";
                }
                else if (name == MainWindow.translatorManager.translatorManagerVariables.heatingandcooling.name)
                {
                    value = "3";
                }
                else
                {
                    value = "0";
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Turns a display actuator type name into the code stored at indices 67 and 68. Names are
        /// tested in order and the first match wins. Some types share a code: open-close and
        /// 3-points valve both give "1", and 2-pipe with 3-point valve and 2-pipe with 0-10V valves
        /// both give "6". Unknown names give "0", the same as the on/off actuator.
        /// </summary>
        void GetValueToActuatorType(string name, out string value)
        {
            value = "";
            try
            {
                if (name == MainWindow.translatorManager.translatorManagerVariables.thermoonoffactuator.name)
                {
                    value = "0";
                }
                else if (name == MainWindow.translatorManager.translatorManagerVariables.opencloseactuator.name)
                {
                    value = "1";
                }
                else if (name == MainWindow.translatorManager.translatorManagerVariables.pipes2fancoilactuatoronoff.name)
                {
                    value = "2";
                }
                else if (name == MainWindow.translatorManager.translatorManagerVariables.thermo3pointsvalveactuator.name)
                {
                    value = "1";
                }
                else if (name == MainWindow.translatorManager.translatorManagerVariables.temperaturecontrol2pipesfancoilactuator.name)
                {
                    value = "6";
                }
                else if (name == MainWindow.translatorManager.translatorManagerVariables.temperaturecontrol4pipesfancoilactuatoronoff.name)
                {
                    value = "7";
                }
                else if (name == MainWindow.translatorManager.translatorManagerVariables.temperaturecontrol4pipesfancoilactuator.name)
                {
                    value = "8";
                }
                else if (name == MainWindow.translatorManager.translatorManagerVariables.pipes2fancoilactuatorwith010vvalves.name)
                {
                    value = "6";
                }
                else if (name == MainWindow.translatorManager.translatorManagerVariables.pipes2fancoilactuatorwith010vspeed.name)
                {
                    value = "11";
                }
                else if (name == MainWindow.translatorManager.translatorManagerVariables.pipes4fancoilactuatorwith010vvalves.name)
                {
                    value = "8";
                }
                else if (name == MainWindow.translatorManager.translatorManagerVariables.pipes4fancoilactuatorwith010vspeed.name)
                {
                    value = "12";
                }
                else if (name == MainWindow.translatorManager.translatorManagerVariables.thermo010VValveActuator.name)
                {
                    value = "9";
                }
                else
                {
                    value = "0";
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        #endregion

        #endregion

        #region METHOD

        #region METHOD - USER CONTROL - TRANSLATE
        /// <summary>
        /// Maps a ko table description, matched exactly and case-sensitively, to its display name
        /// from the translator. A description with no case keeps the fallback "TR-" followed by
        /// itself, so "abc" becomes "TR-abc". That fallback also stays when reading the translator
        /// throws.
        /// </summary>
        public void TranslateErgonomie(string ergonomie, out string ergonomieTranslate)
        {
            ergonomieTranslate = "TR-" + ergonomie;
            try
            {
                switch (ergonomie)
                {
                    case ("Thermo On/Off actuator"):
                        ergonomieTranslate = MainWindow.translatorManager.translatorManagerVariables.thermoonoffactuator.name;
                        break;
                    case ("Thermo Open Close actuator"):
                        ergonomieTranslate = MainWindow.translatorManager.translatorManagerVariables.opencloseactuator.name;
                        break;
                    case ("2 pipes fan coil actuator with ON-OFF valve"):
                        ergonomieTranslate = MainWindow.translatorManager.translatorManagerVariables.pipes2fancoilactuatoronoff.name;
                        break;
                    // The pump actuator has a display name here but no code in
                    // GetValueToActuatorType, where it falls to "0".
                    case ("Thermo pump actuator"):
                        ergonomieTranslate = MainWindow.translatorManager.translatorManagerVariables.thermopumpactuator.name;
                        break;
                    case ("Thermo 3 points valve actuator"):
                        ergonomieTranslate = MainWindow.translatorManager.translatorManagerVariables.thermo3pointsvalveactuator.name;
                        break;
                    case ("Temperature Control 2 pipes fan coil actuator with 3 points valve"):
                        ergonomieTranslate = MainWindow.translatorManager.translatorManagerVariables.temperaturecontrol2pipesfancoilactuator.name;
                        break;
                    case ("Temperature Control 4 pipes fan coil actuator with ON/OFF valves"):
                        ergonomieTranslate = MainWindow.translatorManager.translatorManagerVariables.temperaturecontrol4pipesfancoilactuatoronoff.name;
                        break;
                    case ("Temperature Control 4 pipes fan coil actuator with 3 points valve"):
                        ergonomieTranslate = MainWindow.translatorManager.translatorManagerVariables.temperaturecontrol4pipesfancoilactuator.name;
                        break;
                    case ("Temperature Control 2 pipes fan coil actuator with 0-10V valve"):
                        ergonomieTranslate = MainWindow.translatorManager.translatorManagerVariables.pipes2fancoilactuatorwith010vvalves.name;
                        break;
                    case ("Temperature Control 2 pipes fan coil actuator with 0-10V speed"):
                        ergonomieTranslate = MainWindow.translatorManager.translatorManagerVariables.pipes2fancoilactuatorwith010vspeed.name;
                        break;
                    case ("Temperature Control 4 pipes fan coil actuator with 0-10V valves"):
                        ergonomieTranslate = MainWindow.translatorManager.translatorManagerVariables.pipes4fancoilactuatorwith010vvalves.name;
                        break;
                    case ("Temperature Control 4 pipes fan coil actuator with 0-10V speed"):
                        ergonomieTranslate = MainWindow.translatorManager.translatorManagerVariables.pipes4fancoilactuatorwith010vspeed.name;
                        break;
                    case ("Thermo 0-10V Valve Actuator"):
                        ergonomieTranslate = MainWindow.translatorManager.translatorManagerVariables.thermo010VValveActuator.name;
                        break;
                }
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Reverse of TranslateErgonomie: the ko description whose translation is ergonomieTranslate, or "" when none has it.
        /// </summary>
        public void TranslateErgoThermo(string ergonomieTranslate, out string ergonomie)
        {
            ergonomie = "";
            try
            {
                // Every ko description is translated with TranslateErgonomie and compared with the
                // given name. The first match stops the scan, so a name shared by several
                // descriptions resolves to the first one the query returns.
                System.Data.SQLite.SQLiteDataReader reader = MainWindow.bddProducts.Command("Select description From ko");
                while (reader.Read())
                {
                    string translate;
                    TranslateErgonomie(reader["description"].ToString(), out translate);
                    if (translate == ergonomieTranslate)
                    {
                        ergonomie = reader["description"].ToString();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion
        
        #region METHOD - USER CONTROL - DATABASE
        /// <summary>
        /// Finds the NbUnite count for an actuator type given by its display name. The name is
        /// first mapped back to its ko description, then that description is queried. nbUnite stays
        /// 0 when nothing matches, and when several rows match, the last one read wins.
        /// </summary>
        public void GetNbUniteByType(string type, out int nbUnite)
        {
            nbUnite = 0;
            try
            {
                string translate = "";
                TranslateErgoThermo(type, out translate);
                // Single quotes are doubled so that a description containing one stays inside the
                // SQL string literal, for example a'b becomes a''b.
                string translateEscaped = (translate ?? "").Replace("'", "''");
                System.Data.SQLite.SQLiteDataReader sqlite_datareader = MainWindow.bddProducts.Command("Select NbUnite From ko WHERE description='" + translateEscaped + "'");
                if (sqlite_datareader.HasRows)
                {
                    while (sqlite_datareader.Read())
                    {
                        // Convert.ToInt32 throws on a non-numeric NbUnite; the error is logged and
                        // nbUnite keeps its last set value.
                        nbUnite = Convert.ToInt32(sqlite_datareader["NbUnite"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        #region METHOD - USER CONTROL - METHOD
        //Methode pour afficher la fenetre
        public void OpenWindow()
        {
            try
            {
                // The window is owned by the window holding the room controller. That owner gets a
                // black background at 0.6 opacity to dim it while this window is open.
                Owner = Window.GetWindow(MainWindow.listRoomController);
                Owner.Background = (Brush)bc.ConvertFrom("#000000");
                Owner.Opacity = 0.6;

                // The process's main window is disabled through its native handle, so input goes
                // only to this window even though Show opens it non-modally. CloseWindow must be
                // called to enable the main window again.
                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);

                Show();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        //Methode pour fermer la fenetre
        public void CloseWindow()
        {
            try
            {
                // Reverses OpenWindow: the owner goes back to a white background at full opacity,
                // and the main window is enabled before this one closes. If OpenWindow never set
                // Owner, the first line throws and the error is logged without closing.
                Owner.Background = (Brush)bc.ConvertFrom("#FFFFFF");
                Owner.Opacity = 1;

                MouseUtilities.SetWindowEnabled(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, true);

                Close();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Loads the peripheral at position i of the room list into the window. The peripheral and
        /// its position are kept in fields that BT_Save_Click relies on, so this must run before
        /// saving. An index outside the list throws and is only logged, which leaves the window
        /// unfilled.
        /// </summary>
        public void LoadListParam(int i)
        {
            try
            {
                Peripheral thermostat = MainWindow.listRoomController.room.peripherals[i];
                thePeripheralSelect = thermostat;
                indexthePeripheralSelect = i;

                LoadActuator();

                // Runs before the combos and settings are built, so the recall property exists
                // both in the database and in memory for the rest of the window's life.
                EnsureMemoryPropertyExists(thePeripheralSelect);

                LoadPump();
                InitialiseListTempActPump();

                GetInfoActuatorThermo();
                // The plant type handler is detached while the combos are filled, so selections
                // set from code do not fire CB_PlantType_SelectionChanged.
                CB_PlantType.SelectionChanged -= CB_PlantType_SelectionChanged;
                InitialiseConboPlantType(thermostat.infoThermo.plantType);
                InitialiseComboCoolingTypeAndHeatingType();
                BuildSelectIndexComboBoxPumpAndActuator();
                BuildSelectIndexComboBoxPumpFunctionAndActuatorFunction();
                CreateEventComboActuatorAndPump();
                // The handler is reattached only after all combos are filled. If an earlier call
                // throws, the catch skips this line and the handler stays detached.
                CB_PlantType.SelectionChanged += CB_PlantType_SelectionChanged;

                BuildInfoThermoSetting();

                AllowOrNotTheBacklightParameter();

                // For each actuator property control whose actuator combo makes the output-count
                // parameter visible, the count combo is set to the value of the first setting at
                // index 1000 or above. With no such setting, the combo keeps its current
                // selection.
                foreach (var elem in SP_Actuator.Children)
                {
                    if ((elem is UC.Tools.Settings.UC_SettingPropertyThermo) && DeterminateIfNumberOutputsUsedOnF430R3V10ActuatorParameterIsVisible(((UC.Tools.Settings.UC_SettingPropertyThermo)elem).CB_Actionneur))
                    {
                        IEnumerable<ThermoSetting> listSetting = thePeripheralSelect.infoThermo.settingThermo.Where(s => s.index.CompareTo(1000) >= 0);
                        if (listSetting.Any())
                        {
                            CB_NumberOfOutputOnActuator.SelectedItem = listSetting.First().value;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }


        /// <summary>
        /// Makes sure the thermostat's first OBI object has the state-recall property that
        /// BT_Save_Click reads and writes. When it is missing, it is created in the database with
        /// value "0" on the object id taken from the object-identifier property. A matching entry
        /// is also added to the in-memory list, so the save finds it without reloading.
        /// </summary>
        private void EnsureMemoryPropertyExists(Peripheral thermostat)
        {
            var listeProperties = thermostat.listObjectObi[0].listeProperties;
            if (!listeProperties.Any(p => p.name == "PROP_SCS_THERMOSTAT_INT_STATE_RECALL_ENABLE"))
            {
                int idObj = thermostat.listObjectObi[0].listeProperties.Find(p => p.name == "PROP_SCS_THERMOSTAT_INT_OBJECT_IDENTIFIER").objectObiId;
                DataAccessTool.CreateObjectObiProperty("PROP_SCS_THERMOSTAT_INT_STATE_RECALL_ENABLE", "0", idObj, false);
                Property nouvelleProp = new Property();
                nouvelleProp.name = "PROP_SCS_THERMOSTAT_INT_STATE_RECALL_ENABLE";
                nouvelleProp.value = "0";
                nouvelleProp.objectObiId = idObj;
                listeProperties.Add(nouvelleProp);
            }
        }

        /// <summary>
        /// Hides the backlight stand-by settings for the thermostat references that have none.
        /// </summary>
        private void AllowOrNotTheBacklightParameter()
        {
            // The helper decides from the peripheral's reference. When it refuses, the labels,
            // both radio buttons and the level slider panel are collapsed, so they take no space
            // in the layout.
            if (!new ClassesRessouces.Helpers.ReferenceProductWithoutBacklightLuminosityInThermostatAdvancedParameters().AllowChangeBacklightLuminosityInAdvancedParameters(thePeripheralSelect.reference))
            {
                LA_BacklightSetting.Visibility = LA_BacklightStandByLevelDisplay.Visibility = Visibility.Collapsed;
                RB_BacklightStandByLevelEnable.Visibility = RB_BacklightStandByLevelDisable.Visibility = SP_BackLightStandByLevel.Visibility = Visibility.Collapsed;
            }
        }



        /// <summary>
        /// Fills the heating, cooling and general controls from the loaded settings, then sets the
        /// unit and display radios.
        /// </summary>
        private void BuildInfoThermoSetting()
        {
            try
            {
                BuildHeatingSetting();

                BuildHeatingAdvanced();

                BuildCoolingSetting();

                BuildCoolingAdvanced();

                BuildOverallAdvanced();

                // The temperature unit is read from the 31st entry of the list by position, not by
                // its index field; "1" selects Fahrenheit and anything else Celsius. With fewer
                // than 31 settings the indexer throws, which is logged and leaves the index 97
                // radios unset.
                if (thePeripheralSelect.infoThermo.settingThermo[30].value == "1")
                {
                    RB_Fahrenheit.IsChecked = true;
                }
                else
                {
                    RB_Celsius.IsChecked = true;
                }

                // The display mode is read from the setting with index 97: "1" selects setpoint
                // and any other value selects ambient. This matches the save, which writes "0"
                // when ambient is checked. With no such setting, neither radio is set here.
                IEnumerable<ThermoSetting> retour = thePeripheralSelect.infoThermo.settingThermo.Where(s => s.index.CompareTo(97) == 0);
                if (retour.Any())
                {
                    if (retour.First<ThermoSetting>().value == "1")
                    {
                        RB_Setpoint.IsChecked = true;
                    }
                    else
                    {
                        RB_Ambient.IsChecked = true;
                    }
                }
            }
            catch(Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        #endregion
    }
}
