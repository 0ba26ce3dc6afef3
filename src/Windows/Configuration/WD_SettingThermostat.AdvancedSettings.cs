/*
 * Builds the advanced cooling, heating and overall controls of the thermostat settings window from
 * the selected peripheral's settings list, and keeps them in step. Each Build method looks up
 * settings by their index field in thePeripheralSelect.infoThermo.settingThermo, sets slider
 * ranges, turns stored values into slider positions or radio-button states, and attaches
 * ValueChanged or Checked handlers. The handlers rewrite each slider's label and tooltip. The
 * setpoint handlers then run a verification pass that moves setpoints back into order. Heating
 * comfort and eco slider ranges come from the Thermo section of the configuration INI file, which
 * is first widened so it includes the stored values. An exception in a build method or handler is
 * sent to App.managedError at low priority, and the rest of that method is skipped.
 */
namespace Product_Configuration_Tool.Windows.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Drawing.Imaging;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using static Product_Configuration_Tool.AProject;

    /// <summary>
    /// Logique d'interaction pour WD_SettingThermostat.xaml
    /// </summary>
    public partial class WD_SettingThermostat : Window
    {
        #region Cooling
        /// <summary>
        /// Loads the cooling advanced page: the timeout and fan-delay sliders first, then three
        /// radio pairs, then change-over enablement. Each pair checks one button for a stored 0 and
        /// the other for a stored 1; any other value leaves both unchecked. A missing setting index
        /// makes FindIndex return -1, the list indexer then throws, and the catch logs it and skips
        /// every later step.
        /// </summary>
        private void BuildCoolingAdvanced()
        {
            try
            {
                BuildCoolingVentilationTimeoutSettings();
                BuildCoolingFanDelaySettings();

                // Setting 38: a stored 0 checks continuous ventilation and 1 checks automatic.
                int intValueView = GetValueForIndexSetting(thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == 38));
                RB_CoolingFancoilVentilationContinous.IsChecked = (intValueView == 0);
                RB_CoolingFancoilVentilationAuto.IsChecked = (intValueView == 1);

                // Setting 180: a stored 0 checks the Enable button and 1 checks the Disable
                // button.
                intValueView = GetValueForIndexSetting(thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == 180));
                RB_CoolingButtonFanAutoSpeedEnable.IsChecked = (intValueView == 0);
                RB_CoolingButtonFanAutoSpeedDisable.IsChecked = (intValueView == 1);

                intValueView = GetValueForIndexSetting(thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == 94));
                RB_ChangeOverEnable.IsChecked = (intValueView == 0);
                RB_ChangeOverDisable.IsChecked = (intValueView == 1);
                // Runs after the change-over radio states are set, so the enablement derived from
                // the peripheral reference is applied on top of the loaded choice.
                ChangeEnablingForChangeOverMode(EnableOrDisableChangeOverMode(thePeripheralSelect.reference));
            }
            catch (Exception ee)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ee);
            }
        }

        /// <summary>
        /// Ventilation timeout in whole minutes from 0 to 120, stored at setting 39, where 255 is
        /// carried by the Infinite checkbox instead of the slider.
        /// </summary>
        private void BuildCoolingVentilationTimeoutSettings()
        {
            // The handler is attached before Value is assigned, so loading a changed value already
            // updates the tooltip and label. The explicit label write below covers the case where
            // Value does not change and no event fires.
            UC_CoolingVentilationTimeout.SL_Setting.ValueChanged += SL_CoolingTimeout_ValueChanged;

            UC_CoolingVentilationTimeout.SL_Setting.Maximum = 120;
            UC_CoolingVentilationTimeout.SL_Setting.Minimum = 0;
            UC_CoolingVentilationTimeout.SL_Setting.TickFrequency = 1;
            UC_CoolingVentilationTimeout.SL_Setting.IsSnapToTickEnabled = true;

            int intValue = GetValueForIndexSetting(thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == 39));
            // 255 lies beyond the 120 maximum, so it is shown as 0. For example, a stored 255
            // gives slider 0, "0 min" and a checked Infinite box.
            UC_CoolingVentilationTimeout.SL_Setting.Value = intValue == 255
                ? 0
                : intValue;
            UC_CoolingVentilationTimeout.TB_ValueSetting.Text = ConvertValueToMin(UC_CoolingVentilationTimeout.SL_Setting.Value);

            CK_CoolingInfinite.IsChecked = intValue == 255;
        }

        /// <summary>
        /// Fan delay slider in seconds, 0 to 1275 in steps of 5, which is a stored 0 to 255 times
        /// 5. Snapping to ticks keeps every position a multiple of 5, so each position maps back to
        /// a whole stored value.
        /// </summary>
        private void BuildCoolingFanDelaySettings()
        {
            UC_CoolingFanDelay.SL_Setting.ValueChanged += SL_CoolingFanDelay_ValueChanged;

            UC_CoolingFanDelay.SL_Setting.Maximum = 1275;
            UC_CoolingFanDelay.SL_Setting.Minimum = 0;
            UC_CoolingFanDelay.SL_Setting.TickFrequency = 5;
            UC_CoolingFanDelay.SL_Setting.IsSnapToTickEnabled = true;

            // The slider holds seconds, the stored value times 5. For example, a stored 12 gives
            // 60 s, shown as "01:00 min".
            int intValue = GetValueForIndexSetting(thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == 26));
            UC_CoolingFanDelay.SL_Setting.Value = intValue * 5;
            UC_CoolingFanDelay.TB_ValueSetting.Text = ConvertValueToMinOrSeconds(UC_CoolingFanDelay.SL_Setting.Value);
        }
        #endregion

        #region Overall
        /// <summary>
        /// Overall page: backlight standby on or off with a level from 1 to 10, thermostat
        /// calibration, and state memory. The standby handlers are attached before the radio
        /// buttons are set, so loading the standby choice also shows or hides the level panel.
        /// </summary>
        private void BuildOverallAdvanced()
        {
            try
            {
                UC_SliderBackLightStandByLevel.SL_Setting.ValueChanged += SL_SliderBackLightStandByLevel_ValueChanged;
                UC_SliderBackLightStandByLevel.SL_Setting.Maximum = 10;
                UC_SliderBackLightStandByLevel.SL_Setting.Minimum = 1;
                UC_SliderBackLightStandByLevel.SL_Setting.IsSnapToTickEnabled = true;

                // Checked fires only when a button becomes checked; setting a button to false
                // raises nothing. For a stored value other than 0 or 1 neither button fires, and
                // the panel keeps its current visibility.
                RB_BacklightStandByLevelDisable.Checked += GN_BacklightStandByLevel_Checked;
                RB_BacklightStandByLevelEnable.Checked += GN_BacklightStandByLevel_Checked;

                int intValueView = GetValueForIndexSetting(thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == 96));
                RB_BacklightStandByLevelDisable.IsChecked = (intValueView == 0);
                RB_BacklightStandByLevelEnable.IsChecked = (intValueView == 1);

                intValueView = GetValueForIndexSetting(thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == 100));
                // The handler is already attached, so a changed Value also updates the label and
                // tooltip. The label is then written from the stored number directly, not from the
                // slider.
                UC_SliderBackLightStandByLevel.SL_Setting.Value = intValueView;
                UC_SliderBackLightStandByLevel.TB_ValueSetting.Text = intValueView.ToString();

                // Setting 103 maps the other way round from the standby pair: 1 checks Disable and
                // 0 checks Enable.
                intValueView = GetValueForIndexSetting(thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == 103));
                RB_ThermostatCalibrationDisable.IsChecked = (intValueView == 1);
                RB_ThermostatCalibrationEnable.IsChecked = (intValueView == 0);

                // Memory is read from a property of the peripheral's first OBI object rather than
                // from the settings list. An absent property reads as 0, which checks Disable.
                intValueView = GetValueForObiProperty("PROP_SCS_THERMOSTAT_INT_STATE_RECALL_ENABLE");
                RB_MemoryDisable.IsChecked = (intValueView == 0);
                RB_MemoryEnable.IsChecked = (intValueView == 1);
            }
            catch (Exception ee)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ee);
            }
        }

        /// <summary>
        /// Shared Checked handler for both standby radio buttons, told apart by control Name.
        /// Hidden, unlike Collapsed, keeps the panel's layout space, so the page does not reflow. A
        /// sender that is not a RadioButton casts to null and throws into the catch.
        /// </summary>
        private void GN_BacklightStandByLevel_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                switch ((sender as RadioButton).Name)
                {
                    case "RB_BacklightStandByLevelEnable":
                        SP_BackLightStandByLevel.Visibility = Visibility.Visible;
                        break;

                    case "RB_BacklightStandByLevelDisable":
                        SP_BackLightStandByLevel.Visibility = Visibility.Hidden;
                        break;
                }
            }
            catch (Exception ee)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ee);
            }
        }

        /// <summary>
        /// Shared ValueChanged handler for the cooling setpoint sliders. It picks the label by the
        /// slider's Name, so each Name must equal one of the case strings; an unmatched name
        /// updates only the tooltip. It always ends with verifValueCooling, which may move another
        /// slider and so re-enter this handler.
        /// </summary>
        private void SL_SettingCooling_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> ee)
        {
            try
            {
                Slider slider = (sender as Slider);

                (sender as Slider).ToolTip = ee.NewValue.ToString() + "°";

                switch (slider.Name)
                {
                    case "UC_SliderMaxCoolingSetpoint":
                        UC_SliderMaxCoolingSetpoint.TB_ValueSetting.Text = ee.NewValue.ToString() + "°";
                        break;

                    case "UC_SliderMinCoolingSetpoint":
                        UC_SliderMinCoolingSetpoint.TB_ValueSetting.Text = ee.NewValue.ToString() + "°";
                        break;

                    case "UC_SliderConfortCoolingSetpoint":
                        UC_SliderConfortCoolingSetpoint.TB_ValueSetting.Text = ee.NewValue.ToString() + "°";
                        break;

                    case "UC_SliderEcoCoolingSetpoint":
                        UC_SliderEcoCoolingSetpoint.TB_ValueSetting.Text = ee.NewValue.ToString() + "°";
                        break;

                    case "UC_SliderThermalProtectionSetpoint":
                        UC_SliderThermalProtectionSetpoint.TB_ValueSetting.Text = ee.NewValue.ToString() + "°";
                        break;
                }

                verifValueCooling();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        private void verifValueCooling()
        {
            try
            {
                // Rule 1: max may not fall below min. Max takes min's text and value.
                if (Convert.ToDouble(UC_SliderMaxCoolingSetpoint.TB_ValueSetting.Text.Replace("°", "")) < Convert.ToDouble(UC_SliderMinCoolingSetpoint.TB_ValueSetting.Text.Replace("°", "")))
                {
                    UC_SliderMaxCoolingSetpoint.TB_ValueSetting.Text = UC_SliderMinCoolingSetpoint.TB_ValueSetting.Text;
                    UC_SliderMaxCoolingSetpoint.SL_Setting.Value = Convert.ToDouble(UC_SliderMinCoolingSetpoint.TB_ValueSetting.Text.Replace("°", ""));
                }
                else if (Convert.ToDouble(UC_SliderConfortCoolingSetpoint.TB_ValueSetting.Text.Replace("°", "")) < Convert.ToDouble(UC_SliderMinCoolingSetpoint.TB_ValueSetting.Text.Replace("°", "")))
                {
                    // Rule 2: comfort below min is raised to min.
                    UC_SliderConfortCoolingSetpoint.TB_ValueSetting.Text = UC_SliderMinCoolingSetpoint.TB_ValueSetting.Text;
                    UC_SliderConfortCoolingSetpoint.SL_Setting.Value = Convert.ToDouble(UC_SliderMinCoolingSetpoint.TB_ValueSetting.Text.Replace("°", ""));
                }
                else if (Convert.ToDouble(UC_SliderConfortCoolingSetpoint.TB_ValueSetting.Text.Replace("°", "")) > Convert.ToDouble(UC_SliderMaxCoolingSetpoint.TB_ValueSetting.Text.Replace("°", "")) - 1)
                {
                    // Rule 3: comfort must stay at least one degree below max. For example, max 30
                    // and comfort 29.5 gives 29.5 > 29, so comfort becomes 29. The label is
                    // rebuilt from the slider's value, so it shows any clamping by that slider's
                    // own range.
                    UC_SliderConfortCoolingSetpoint.SL_Setting.Value = Convert.ToDouble(UC_SliderMaxCoolingSetpoint.TB_ValueSetting.Text.Replace("°", "")) - 1;
                    UC_SliderConfortCoolingSetpoint.TB_ValueSetting.Text = UC_SliderConfortCoolingSetpoint.SL_Setting.Value.ToString() + "°";
                }
                else if (Convert.ToDouble(UC_SliderConfortCoolingSetpoint.TB_ValueSetting.Text.Replace("°", "")) >= Convert.ToDouble(UC_SliderEcoCoolingSetpoint.TB_ValueSetting.Text.Replace("°", "")))
                {
                    // Rule 4: eco must be above comfort. For example, comfort 22 and eco 22 moves
                    // eco to 23.
                    UC_SliderEcoCoolingSetpoint.SL_Setting.Value = Convert.ToDouble(UC_SliderConfortCoolingSetpoint.TB_ValueSetting.Text.Replace("°", "")) + 1;
                    UC_SliderEcoCoolingSetpoint.TB_ValueSetting.Text = UC_SliderEcoCoolingSetpoint.SL_Setting.Value.ToString() + "°";
                }
                else if (Convert.ToDouble(UC_SliderEcoCoolingSetpoint.TB_ValueSetting.Text.Replace("°", "")) < Convert.ToDouble(UC_SliderMinCoolingSetpoint.TB_ValueSetting.Text.Replace("°", "")))
                {
                    // Rule 5: eco below min is raised to min.
                    UC_SliderEcoCoolingSetpoint.TB_ValueSetting.Text = UC_SliderMinCoolingSetpoint.TB_ValueSetting.Text;
                    UC_SliderEcoCoolingSetpoint.SL_Setting.Value = Convert.ToDouble(UC_SliderMinCoolingSetpoint.TB_ValueSetting.Text.Replace("°", ""));
                }
                else if (Convert.ToDouble(UC_SliderEcoCoolingSetpoint.TB_ValueSetting.Text.Replace("°", "")) > Convert.ToDouble(UC_SliderMaxCoolingSetpoint.TB_ValueSetting.Text.Replace("°", "")))
                {
                    // Rule 6: eco above max is lowered to max.
                    UC_SliderEcoCoolingSetpoint.TB_ValueSetting.Text = UC_SliderMaxCoolingSetpoint.TB_ValueSetting.Text;
                    UC_SliderEcoCoolingSetpoint.SL_Setting.Value = Convert.ToDouble(UC_SliderMaxCoolingSetpoint.TB_ValueSetting.Text.Replace("°", ""));
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion

        #region Heating
        private void BuildHeatingSetting()
        {
            try
            {
                // Must run before the comfort and eco ranges are read, so the stored values lie
                // within Minimum and Maximum. Otherwise the slider would coerce the stored value
                // into the old range and show a different number.
                CheckMinAndMaxEcoAndConfortValuesInConfigurationFileForHeating();

                int indexSettingSP_MaxHeating = thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == 1);
                // Both the control and its inner slider get the name, because
                // SL_SettingHeating_ValueChanged picks the label by the slider's Name.
                UC_SliderMaxHeatingSetpoint.Name = "UC_SliderMaxHeatingSetpoint";
                UC_SliderMaxHeatingSetpoint.SL_Setting.Name = "UC_SliderMaxHeatingSetpoint";
                UC_SliderMaxHeatingSetpoint.SL_Setting.Maximum = 40;
                UC_SliderMaxHeatingSetpoint.SL_Setting.Minimum = 10;
                UC_SliderMaxHeatingSetpoint.SL_Setting.Value = Convert.ToDouble(thePeripheralSelect.infoThermo.settingThermo[indexSettingSP_MaxHeating].value);
                UC_SliderMaxHeatingSetpoint.TB_ValueSetting.Text = UC_SliderMaxHeatingSetpoint.SL_Setting.Value.ToString() + "°";
                // The first tooltip is the bare number; the handler later writes it with "°".
                UC_SliderMaxHeatingSetpoint.SL_Setting.ToolTip = UC_SliderMaxHeatingSetpoint.SL_Setting.Value;
                UC_SliderMaxHeatingSetpoint.SL_Setting.ValueChanged += SL_SettingHeating_ValueChanged;

                int indexSettingSP_MinHeating = thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == 2);
                UC_SliderMinHeatingSetpoint.Name = "UC_SliderMinHeatingSetpoint";
                UC_SliderMinHeatingSetpoint.SL_Setting.Name = "UC_SliderMinHeatingSetpoint";
                UC_SliderMinHeatingSetpoint.SL_Setting.Maximum = 39;
                UC_SliderMinHeatingSetpoint.SL_Setting.Minimum = 0;
                UC_SliderMinHeatingSetpoint.SL_Setting.Value = Convert.ToDouble(thePeripheralSelect.infoThermo.settingThermo[indexSettingSP_MinHeating].value);
                UC_SliderMinHeatingSetpoint.TB_ValueSetting.Text = UC_SliderMinHeatingSetpoint.SL_Setting.Value.ToString() + "°";
                UC_SliderMinHeatingSetpoint.SL_Setting.ToolTip = UC_SliderMinHeatingSetpoint.SL_Setting.Value;
                UC_SliderMinHeatingSetpoint.SL_Setting.ValueChanged += SL_SettingHeating_ValueChanged;

                int indexSettingSP_ComfortHeating = thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == 3);
                UC_SliderConfortHeatingSetpoint.Name = "UC_SliderConfortHeatingSetpoint";
                UC_SliderConfortHeatingSetpoint.SL_Setting.Name = "UC_SliderConfortHeatingSetpoint";
                UC_SliderConfortHeatingSetpoint.SL_Setting.Maximum = GetConfigurationValueInThermoSection<double>("MaxHeatingComfort");
                UC_SliderConfortHeatingSetpoint.SL_Setting.Minimum = GetConfigurationValueInThermoSection<double>("MinHeatingComfort");
                UC_SliderConfortHeatingSetpoint.SL_Setting.Value = Convert.ToDouble(thePeripheralSelect.infoThermo.settingThermo[indexSettingSP_ComfortHeating].value);
                UC_SliderConfortHeatingSetpoint.TB_ValueSetting.Text = UC_SliderConfortHeatingSetpoint.SL_Setting.Value.ToString() + "°";
                UC_SliderConfortHeatingSetpoint.SL_Setting.ToolTip = UC_SliderConfortHeatingSetpoint.SL_Setting.Value;
                UC_SliderConfortHeatingSetpoint.SL_Setting.ValueChanged += SL_SettingHeating_ValueChanged;

                int indexSettingSP_EcoHeating = thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == 4);
                UC_SliderEcoHeatingSetpoint.Name = "UC_SliderEcoHeatingSetpoint";
                UC_SliderEcoHeatingSetpoint.SL_Setting.Name = "UC_SliderEcoHeatingSetpoint";
                UC_SliderEcoHeatingSetpoint.SL_Setting.Maximum = GetConfigurationValueInThermoSection<double>("MaxHeatingEco");
                UC_SliderEcoHeatingSetpoint.SL_Setting.Minimum = GetConfigurationValueInThermoSection<double>("MinHeatingEco");
                UC_SliderEcoHeatingSetpoint.SL_Setting.Value = Convert.ToDouble(thePeripheralSelect.infoThermo.settingThermo[indexSettingSP_EcoHeating].value);
                UC_SliderEcoHeatingSetpoint.TB_ValueSetting.Text = UC_SliderEcoHeatingSetpoint.SL_Setting.Value.ToString() + "°";
                UC_SliderEcoHeatingSetpoint.SL_Setting.ToolTip = UC_SliderEcoHeatingSetpoint.SL_Setting.Value;
                UC_SliderEcoHeatingSetpoint.SL_Setting.ValueChanged += SL_SettingHeating_ValueChanged;

                // When the loaded eco equals comfort, comfort is raised by one degree; for
                // example, both at 19 gives comfort 20. The comfort handler is already attached,
                // so this change updates the comfort label and runs verifValueHeating before the
                // antifreeze slider is loaded.
                if (UC_SliderEcoHeatingSetpoint.SL_Setting.Value == UC_SliderConfortHeatingSetpoint.SL_Setting.Value)
                {
                    UC_SliderConfortHeatingSetpoint.SL_Setting.Value += 1;
                    UC_SliderConfortHeatingSetpoint.SL_Setting.ValueChanged += SL_SettingHeating_ValueChanged;
                }

                int indexSettingSP_Antifreeze = thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == 5);
                UC_SliderAntifreeze.Name = "UC_SliderAntifreeze";
                UC_SliderAntifreeze.SL_Setting.Name = "UC_SliderAntifreeze";
                UC_SliderAntifreeze.SL_Setting.Maximum = 20;
                UC_SliderAntifreeze.SL_Setting.Minimum = 3;
                UC_SliderAntifreeze.SL_Setting.Value = Convert.ToDouble(thePeripheralSelect.infoThermo.settingThermo[indexSettingSP_Antifreeze].value);
                UC_SliderAntifreeze.TB_ValueSetting.Text = UC_SliderAntifreeze.SL_Setting.Value.ToString() + "°";
                UC_SliderAntifreeze.SL_Setting.ToolTip = UC_SliderAntifreeze.SL_Setting.Value;
                UC_SliderAntifreeze.SL_Setting.ValueChanged += SL_SettingHeating_ValueChanged;
            }
            catch (Exception e)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, e);
            }
        }

        /// <summary>
        /// Widens the INI ranges so the stored comfort (setting 3) and eco (setting 4) values fit.
        /// Any Min or Max key that excludes the value is set to that value. For example,
        /// MaxHeatingComfort 24 with a stored comfort of 26 sets MaxHeatingComfort to 26 and leaves
        /// the Min key alone; values already inside both bounds change nothing.
        /// </summary>
        private void CheckMinAndMaxEcoAndConfortValuesInConfigurationFileForHeating()
        {
            int indexSettingSPComfortHeating = thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == 3);
            double comfortHeatingValue = Convert.ToDouble(thePeripheralSelect.infoThermo.settingThermo[indexSettingSPComfortHeating].value);
            if (GetConfigurationValueInThermoSection<double>("MaxHeatingComfort") < comfortHeatingValue)
            {
                SetIniKeyInThermoSection("MaxHeatingComfort", comfortHeatingValue);
            }
            if (GetConfigurationValueInThermoSection<double>("MinHeatingComfort") > comfortHeatingValue)
            {
                SetIniKeyInThermoSection("MinHeatingComfort", comfortHeatingValue);
            }

            int indexSettingSPEcoHeating = thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == 4);
            double ecoHeatingValue = Convert.ToDouble(thePeripheralSelect.infoThermo.settingThermo[indexSettingSPEcoHeating].value);

            if (GetConfigurationValueInThermoSection<double>("MaxHeatingEco") < ecoHeatingValue)
            {
                SetIniKeyInThermoSection("MaxHeatingEco", ecoHeatingValue);
            }
            if (GetConfigurationValueInThermoSection<double>("MinHeatingEco") > ecoHeatingValue)
            {
                SetIniKeyInThermoSection("MinHeatingEco", ecoHeatingValue);
            }
        }

        /// <summary>
        /// Each call builds a new ConfigIniParser from ApplicationSettings.ConfigIniFilePath, reads
        /// the key from the "Thermo" section, and converts it with Convert.ChangeType. A value that
        /// cannot be converted to T throws to the caller's catch.
        /// </summary>
        private T GetConfigurationValueInThermoSection<T>(string key)
        {
            ConfigIniParser configIniParser = new ConfigIniParser(ApplicationSettings.ConfigIniFilePath);
            return (T)Convert.ChangeType(configIniParser.GetKey("Thermo", key), typeof(T));
        }

        /// <summary>
        /// Heating advanced page, laid out like the cooling one with settings 18, 150, 19 and 6 and
        /// the same 0/1 radio mapping, but with no change-over pair.
        /// </summary>
        private void BuildHeatingAdvanced()
        {
            try
            {
                BuildHeatingVentilationTimeoutSettings();
                BuildHeatingFanDelaySettings();

                int intValueView = GetValueForIndexSetting(thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == 18));
                RB_HeatingFancoilVentilationContinous.IsChecked = (intValueView == 0);
                RB_HeatingFancoilVentilationAuto.IsChecked = (intValueView == 1);

                intValueView = GetValueForIndexSetting(thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == 150));
                RB_HeatingButtonFanAutoSpeedEnable.IsChecked = (intValueView == 0);
                RB_HeatingButtonFanAutoSpeedDisable.IsChecked = (intValueView == 1);
            }
            catch (Exception ee)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ee);
            }
        }

        /// <summary>
        /// Heating ventilation timeout from setting 19, with the same 0 to 120 range and the same
        /// 255 handling through CK_HeatingInfinite as the cooling timeout.
        /// </summary>
        private void BuildHeatingVentilationTimeoutSettings()
        {
            UC_HeatingVentilationTimeout.SL_Setting.ValueChanged += SL_HeatingTimeout_ValueChanged;

            UC_HeatingVentilationTimeout.SL_Setting.Maximum = 120;
            UC_HeatingVentilationTimeout.SL_Setting.Minimum = 0;
            UC_HeatingVentilationTimeout.SL_Setting.TickFrequency = 1;
            UC_HeatingVentilationTimeout.SL_Setting.IsSnapToTickEnabled = true;

            int intValue = GetValueForIndexSetting(thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == 19));
            UC_HeatingVentilationTimeout.SL_Setting.Value = intValue == 255
                ? 0
                : intValue;
            UC_HeatingVentilationTimeout.TB_ValueSetting.Text = ConvertValueToMin(UC_HeatingVentilationTimeout.SL_Setting.Value);

            CK_HeatingInfinite.IsChecked = intValue == 255;
        }

        /// <summary>
        /// Takes a list position (the FindIndex result, not the setting's index field) and returns
        /// that setting's value as an int. A null or empty value reads as 0, non-numeric text
        /// throws FormatException, and a position of -1 throws ArgumentOutOfRangeException, all to
        /// the caller.
        /// </summary>
        private int GetValueForIndexSetting(int index)
        {
            int intValueView = 0;
            if (!string.IsNullOrEmpty(thePeripheralSelect.infoThermo.settingThermo[index].value))
            {
                intValueView = Convert.ToInt32(thePeripheralSelect.infoThermo.settingThermo[index].value);
            }

            return intValueView;
        }

        /// <summary>
        /// Looks up the property by name in the first OBI object and returns its value as an int,
        /// or 0 when no property has that name. If names repeat, the first match is used. An empty
        /// listObjectObi throws.
        /// </summary>
        private int GetValueForObiProperty(string name)
        {
            List<Property> listeProperties = thePeripheralSelect.listObjectObi[0].listeProperties;
            if (listeProperties.Any(p => p.name == name))
            {
                return Convert.ToInt32(listeProperties.First(p => p.name == name).value);
            }
            return 0;
        }

        /// <summary>
        /// Heating fan delay from setting 6, with the same times-5 scaling as cooling: a stored 30
        /// gives 150 s, shown as "02:30 min".
        /// </summary>
        private void BuildHeatingFanDelaySettings()
        {
            UC_HeatingFanDelay.SL_Setting.ValueChanged += SL_HeatingFanDelay_ValueChanged;

            UC_HeatingFanDelay.SL_Setting.Maximum = 1275;
            UC_HeatingFanDelay.SL_Setting.Minimum = 0;
            UC_HeatingFanDelay.SL_Setting.TickFrequency = 5;
            UC_HeatingFanDelay.SL_Setting.IsSnapToTickEnabled = true;

            int intValue = GetValueForIndexSetting(thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == 6));
            UC_HeatingFanDelay.SL_Setting.Value = intValue * 5;
            UC_HeatingFanDelay.TB_ValueSetting.Text = ConvertValueToMinOrSeconds(UC_HeatingFanDelay.SL_Setting.Value);
        }
        #endregion

        #region Common for Cooling and Heating
        /// <summary>
        /// Turns seconds into a label. The cast drops any fraction. A value of one minute or more
        /// gives "mm:ss min", and less gives "N sec": 125 gives "02:05 min" and 45 gives "45 sec".
        /// Only the Minutes component is used, which counts to 59; the 1275 s slider maximum stays
        /// under one hour.
        /// </summary>
        private string ConvertValueToMinOrSeconds(double value)
        {
            TimeSpan ts = new TimeSpan(0, 0, (int)value);
            if (ts.Minutes > 0)
            {
                return string.Format("{0:mm}:{1:ss} min", ts, ts);
            }
            return string.Format("{0} sec", ts.Seconds);
        }

        /// <summary>
        /// Shows the number unchanged followed by " min", so 30 gives "30 min". An infinite timeout
        /// is carried by its checkbox, not by this text.
        /// </summary>
        private string ConvertValueToMin(double value)
        {
            return string.Format("{0} min", value);
        }

        /// <summary>
        /// Heating counterpart of SL_SettingCooling_ValueChanged. It relies on the slider Names set
        /// in BuildHeatingSetting and ends with verifValueHeating.
        /// </summary>
        private void SL_SettingHeating_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> ee)
        {
            try
            {
                Slider slider = (sender as Slider);

                (sender as Slider).ToolTip = ee.NewValue.ToString() + "°";

                switch (slider.Name)
                {
                    case "UC_SliderMaxHeatingSetpoint":
                        UC_SliderMaxHeatingSetpoint.TB_ValueSetting.Text = ee.NewValue.ToString() + "°";
                        break;

                    case "UC_SliderMinHeatingSetpoint":
                        UC_SliderMinHeatingSetpoint.TB_ValueSetting.Text = ee.NewValue.ToString() + "°";
                        break;

                    case "UC_SliderConfortHeatingSetpoint":
                        UC_SliderConfortHeatingSetpoint.TB_ValueSetting.Text = ee.NewValue.ToString() + "°";
                        break;

                    case "UC_SliderEcoHeatingSetpoint":
                        UC_SliderEcoHeatingSetpoint.TB_ValueSetting.Text = ee.NewValue.ToString() + "°";
                        break;

                    case "UC_SliderAntifreeze":
                        UC_SliderAntifreeze.TB_ValueSetting.Text = ee.NewValue.ToString() + "°";
                        break;
                }

                verifValueHeating();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Convert.ToInt32 rounds to the nearest whole number, with halves going to the even
        /// neighbour, so tooltip and label always show a whole level.
        /// </summary>
        private void SL_SliderBackLightStandByLevel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> ee)
        {
            try
            {
                (sender as Slider).ToolTip = Convert.ToInt32(ee.NewValue);
                UC_SliderBackLightStandByLevel.TB_ValueSetting.Text = Convert.ToInt32(ee.NewValue).ToString();
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// The tooltip shows whole minutes and the label uses ConvertValueToMin. The Infinite
        /// checkbox is not touched here.
        /// </summary>
        private void SL_CoolingTimeout_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> ee)
        {
            try
            {
                (sender as Slider).ToolTip = Convert.ToInt32(ee.NewValue);
                UC_CoolingVentilationTimeout.TB_ValueSetting.Text = ConvertValueToMin(ee.NewValue);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Same as the cooling timeout handler, for the heating timeout slider.
        /// </summary>
        private void SL_HeatingTimeout_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> ee)
        {
            try
            {
                (sender as Slider).ToolTip = Convert.ToInt32(ee.NewValue);
                UC_HeatingVentilationTimeout.TB_ValueSetting.Text = ConvertValueToMin(ee.NewValue);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Label in seconds or minutes:seconds, from the slider's value in seconds; for example 60
        /// gives "01:00 min".
        /// </summary>
        private void SL_CoolingFanDelay_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> ee)
        {
            try
            {
                (sender as Slider).ToolTip = Convert.ToInt32(ee.NewValue);
                UC_CoolingFanDelay.TB_ValueSetting.Text = ConvertValueToMinOrSeconds(ee.NewValue);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Same as the cooling fan delay handler, for the heating fan delay slider.
        /// </summary>
        private void SL_HeatingFanDelay_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> ee)
        {
            try
            {
                (sender as Slider).ToolTip = Convert.ToInt32(ee.NewValue);
                UC_HeatingFanDelay.TB_ValueSetting.Text = ConvertValueToMinOrSeconds(ee.NewValue);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
        #endregion
    }
}
