/*
 * Sets up the cooling and heating setpoint sliders of the thermostat settings window, and rescales
 * all of them when the user switches between Celsius and Fahrenheit. BuildCoolingSetting first
 * calls CheckMinAndMaxEcoAndConfortValuesInConfigurationFileForCooling, which widens the comfort
 * and eco cooling bounds in the Thermo section of the INI file through SetIniKeyInThermoSection,
 * and then uses those bounds as slider limits. The two unit handlers repeat one pattern for each
 * slider: read its current value, detach the shared ValueChanged handler, convert the bounds and
 * the value, write them back along with the label text, then attach the handler again.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Logique d'interaction pour WD_SettingThermostat.xaml
    /// </summary>
    public partial class WD_SettingThermostat : Window
    {
        /// <summary>
        /// Converts the five cooling sliders and the five heating sliders from Celsius to
        /// Fahrenheit. The current slider values are taken to be Celsius. The new bounds come from
        /// fixed Celsius literals, not from the bounds the slider currently has. So the comfort and
        /// eco cooling limits that BuildCoolingSetting read from the INI file are replaced here by
        /// 34/3 and 35/25 before conversion.
        /// </summary>
        private void RB_Fahrenheit_Checked(object sender, RoutedEventArgs e)
        {

            // Scratch values reused for every slider: valx receives the converted maximum, valy
            // the converted minimum and saveValue the converted current value.
            double valx = 0;
            double valy = 0;
            double saveValue = 0;

            // All five cooling values are read before any slider is changed, so each conversion
            // starts from the value the slider held in Celsius.
            double maxCoolingPreviousValue = this.UC_SliderMaxCoolingSetpoint.SL_Setting.Value;
            double minCoolingPreviousValue = this.UC_SliderMinCoolingSetpoint.SL_Setting.Value;
            double confortCoolingPreviousValue = this.UC_SliderConfortCoolingSetpoint.SL_Setting.Value;
            double ecoCoolingPreviousValue = this.UC_SliderEcoCoolingSetpoint.SL_Setting.Value;
            double thermalProtectionPreviousValue = this.UC_SliderThermalProtectionSetpoint.SL_Setting.Value;
            // The shared handler is detached so that the writes to Maximum, Minimum and Value
            // below do not raise SL_SettingCooling_ValueChanged while the sliders still hold a mix
            // of Celsius and Fahrenheit numbers.
            this.UC_SliderMaxCoolingSetpoint.SL_Setting.ValueChanged -= this.SL_SettingCooling_ValueChanged;
            this.UC_SliderMinCoolingSetpoint.SL_Setting.ValueChanged -= this.SL_SettingCooling_ValueChanged;
            this.UC_SliderConfortCoolingSetpoint.SL_Setting.ValueChanged -= this.SL_SettingCooling_ValueChanged;
            this.UC_SliderEcoCoolingSetpoint.SL_Setting.ValueChanged -= this.SL_SettingCooling_ValueChanged;
            this.UC_SliderThermalProtectionSetpoint.SL_Setting.ValueChanged -= this.SL_SettingCooling_ValueChanged;
            // With the usual F = C × 9/5 + 32, 40 gives 104 and 4 gives 39.2. These are the same
            // Fahrenheit literals that RB_Celsius_Checked converts back for this slider.
            Degree.ConvertCelsiusToFarenheit(40, out valx);
            Degree.ConvertCelsiusToFarenheit(4, out valy);
            // Worked example: a maximum cooling setpoint of 26 becomes 78.8 under the same
            // formula.
            Degree.ConvertCelsiusToFarenheit(maxCoolingPreviousValue, out saveValue);
            this.UC_SliderMaxCoolingSetpoint.SL_Setting.Maximum = valx;
            this.UC_SliderMaxCoolingSetpoint.SL_Setting.Minimum = valy;
            this.UC_SliderMaxCoolingSetpoint.SL_Setting.Value = saveValue;
            // The label is built from the slider's Value after assignment, so it shows what the
            // slider holds once WPF has coerced it into [Minimum, Maximum]. It uses
            // double.ToString in the current culture, followed by a degree sign with no unit
            // letter.
            this.UC_SliderMaxCoolingSetpoint.TB_ValueSetting.Text = this.UC_SliderMaxCoolingSetpoint.SL_Setting.Value.ToString() + "°";
            // Only a reset between sliders; the next out call overwrites saveValue anyway.
            saveValue = 0;
            Degree.ConvertCelsiusToFarenheit(35, out valx);
            Degree.ConvertCelsiusToFarenheit(5, out valy);
            Degree.ConvertCelsiusToFarenheit(minCoolingPreviousValue, out saveValue);
            this.UC_SliderMinCoolingSetpoint.SL_Setting.Maximum = valx;
            this.UC_SliderMinCoolingSetpoint.SL_Setting.Minimum = valy;
            this.UC_SliderMinCoolingSetpoint.SL_Setting.Value = saveValue;
            this.UC_SliderMinCoolingSetpoint.TB_ValueSetting.Text = this.UC_SliderMinCoolingSetpoint.SL_Setting.Value.ToString() + "°";
            saveValue = 0;
            Degree.ConvertCelsiusToFarenheit(34, out valx);
            Degree.ConvertCelsiusToFarenheit(3, out valy);
            Degree.ConvertCelsiusToFarenheit(confortCoolingPreviousValue, out saveValue);
            this.UC_SliderConfortCoolingSetpoint.SL_Setting.Maximum = valx;
            this.UC_SliderConfortCoolingSetpoint.SL_Setting.Minimum = valy;
            this.UC_SliderConfortCoolingSetpoint.SL_Setting.Value = saveValue;
            this.UC_SliderConfortCoolingSetpoint.TB_ValueSetting.Text = this.UC_SliderConfortCoolingSetpoint.SL_Setting.Value.ToString() + "°";
            saveValue = 0;
            Degree.ConvertCelsiusToFarenheit(35, out valx);
            Degree.ConvertCelsiusToFarenheit(25, out valy);
            Degree.ConvertCelsiusToFarenheit(ecoCoolingPreviousValue, out saveValue);
            this.UC_SliderEcoCoolingSetpoint.SL_Setting.Maximum = valx;
            this.UC_SliderEcoCoolingSetpoint.SL_Setting.Minimum = valy;
            this.UC_SliderEcoCoolingSetpoint.SL_Setting.Value = saveValue;
            this.UC_SliderEcoCoolingSetpoint.TB_ValueSetting.Text = this.UC_SliderEcoCoolingSetpoint.SL_Setting.Value.ToString() + "°";
            saveValue = 0;
            // The overheat slider runs from 25 to 40 in Celsius, the same range
            // BuildCoolingSetting gives it, converted here to Fahrenheit bounds.
            Degree.ConvertCelsiusToFarenheit(40, out valx);
            Degree.ConvertCelsiusToFarenheit(25, out valy);
            Degree.ConvertCelsiusToFarenheit(thermalProtectionPreviousValue, out saveValue);
            this.UC_SliderThermalProtectionSetpoint.SL_Setting.Maximum = valx;
            this.UC_SliderThermalProtectionSetpoint.SL_Setting.Minimum = valy;
            this.UC_SliderThermalProtectionSetpoint.SL_Setting.Value = saveValue;
            this.UC_SliderThermalProtectionSetpoint.TB_ValueSetting.Text = this.UC_SliderThermalProtectionSetpoint.SL_Setting.Value.ToString() + "°";
            // The handler is attached again only after all five cooling sliders are converted, so
            // any later user change sees a consistent set of Fahrenheit values.
            this.UC_SliderMaxCoolingSetpoint.SL_Setting.ValueChanged += this.SL_SettingCooling_ValueChanged;
            this.UC_SliderMinCoolingSetpoint.SL_Setting.ValueChanged += this.SL_SettingCooling_ValueChanged;
            this.UC_SliderConfortCoolingSetpoint.SL_Setting.ValueChanged += this.SL_SettingCooling_ValueChanged;
            this.UC_SliderEcoCoolingSetpoint.SL_Setting.ValueChanged += this.SL_SettingCooling_ValueChanged;
            this.UC_SliderThermalProtectionSetpoint.SL_Setting.ValueChanged += this.SL_SettingCooling_ValueChanged;
            saveValue = 0;

            // The heating block repeats the cooling pattern with its own handler,
            // SL_SettingHeating_ValueChanged, and its own Celsius bounds for each slider.
            double maxHeatingPreviousValue = 0;

            maxHeatingPreviousValue = this.UC_SliderMaxHeatingSetpoint.SL_Setting.Value;
            double minHeatingPreviousValue = this.UC_SliderMinHeatingSetpoint.SL_Setting.Value;
            double confortHeatingPreviousValue = this.UC_SliderConfortHeatingSetpoint.SL_Setting.Value;
            double ecoHeatingPreviousValue = this.UC_SliderEcoHeatingSetpoint.SL_Setting.Value;
            double antifreezeHeatingPreviousValue = this.UC_SliderAntifreeze.SL_Setting.Value;
            // Detaching here keeps the heating handler quiet while the heating bounds and values
            // are rewritten. Without it, the handler would run once per programmatic change.
            this.UC_SliderMaxHeatingSetpoint.SL_Setting.ValueChanged -= this.SL_SettingHeating_ValueChanged;
            this.UC_SliderMinHeatingSetpoint.SL_Setting.ValueChanged -= this.SL_SettingHeating_ValueChanged;
            this.UC_SliderConfortHeatingSetpoint.SL_Setting.ValueChanged -= this.SL_SettingHeating_ValueChanged;
            this.UC_SliderEcoHeatingSetpoint.SL_Setting.ValueChanged -= this.SL_SettingHeating_ValueChanged;
            this.UC_SliderAntifreeze.SL_Setting.ValueChanged -= this.SL_SettingHeating_ValueChanged;
            Degree.ConvertCelsiusToFarenheit(40, out valx);
            Degree.ConvertCelsiusToFarenheit(10, out valy);
            Degree.ConvertCelsiusToFarenheit(maxHeatingPreviousValue, out saveValue);
            this.UC_SliderMaxHeatingSetpoint.SL_Setting.Value = saveValue;
            this.UC_SliderMaxHeatingSetpoint.SL_Setting.Maximum = valx;
            this.UC_SliderMaxHeatingSetpoint.SL_Setting.Minimum = valy;
            this.UC_SliderMaxHeatingSetpoint.TB_ValueSetting.Text = this.UC_SliderMaxHeatingSetpoint.SL_Setting.Value.ToString() + "°";
            saveValue = 0;
            // With the usual formula, 39 gives 102.2 and 0 gives 32, the literals the Celsius
            // handler uses for this slider.
            Degree.ConvertCelsiusToFarenheit(39, out valx);
            Degree.ConvertCelsiusToFarenheit(0, out valy);
            Degree.ConvertCelsiusToFarenheit(minHeatingPreviousValue, out saveValue);
            this.UC_SliderMinHeatingSetpoint.SL_Setting.Maximum = valx;
            this.UC_SliderMinHeatingSetpoint.SL_Setting.Minimum = valy;
            this.UC_SliderMinHeatingSetpoint.SL_Setting.Value = saveValue;
            this.UC_SliderMinHeatingSetpoint.TB_ValueSetting.Text = this.UC_SliderMinHeatingSetpoint.SL_Setting.Value.ToString() + "°";
            saveValue = 0;
            Degree.ConvertCelsiusToFarenheit(40, out valx);
            Degree.ConvertCelsiusToFarenheit(11, out valy);
            Degree.ConvertCelsiusToFarenheit(confortHeatingPreviousValue, out saveValue);
            this.UC_SliderConfortHeatingSetpoint.SL_Setting.Maximum = valx;
            this.UC_SliderConfortHeatingSetpoint.SL_Setting.Minimum = valy;
            this.UC_SliderConfortHeatingSetpoint.SL_Setting.Value = saveValue;
            this.UC_SliderConfortHeatingSetpoint.TB_ValueSetting.Text = this.UC_SliderConfortHeatingSetpoint.SL_Setting.Value.ToString() + "°";
            saveValue = 0;
            // With the usual formula, the eco heating bounds 20 and 10 become 68 and 50.
            Degree.ConvertCelsiusToFarenheit(20, out valx);
            Degree.ConvertCelsiusToFarenheit(10, out valy);
            Degree.ConvertCelsiusToFarenheit(ecoHeatingPreviousValue, out saveValue);
            this.UC_SliderEcoHeatingSetpoint.SL_Setting.Maximum = valx;
            this.UC_SliderEcoHeatingSetpoint.SL_Setting.Minimum = valy;
            this.UC_SliderEcoHeatingSetpoint.SL_Setting.Value = saveValue;
            this.UC_SliderEcoHeatingSetpoint.TB_ValueSetting.Text = this.UC_SliderEcoHeatingSetpoint.SL_Setting.Value.ToString() + "°";
            saveValue = 0;
            // The antifreeze bounds 20 and 3 become 68 and 37.4 with the usual formula, matching
            // the literals in RB_Celsius_Checked.
            Degree.ConvertCelsiusToFarenheit(20, out valx);
            Degree.ConvertCelsiusToFarenheit(3, out valy);
            Degree.ConvertCelsiusToFarenheit(antifreezeHeatingPreviousValue, out saveValue);
            this.UC_SliderAntifreeze.SL_Setting.Maximum = valx;
            this.UC_SliderAntifreeze.SL_Setting.Minimum = valy;
            this.UC_SliderAntifreeze.SL_Setting.Value = saveValue;
            this.UC_SliderAntifreeze.TB_ValueSetting.Text = this.UC_SliderAntifreeze.SL_Setting.Value.ToString() + "°";
            // The five heating handlers are attached again last, mirroring the cooling block.
            this.UC_SliderMaxHeatingSetpoint.SL_Setting.ValueChanged += this.SL_SettingHeating_ValueChanged;
            this.UC_SliderMinHeatingSetpoint.SL_Setting.ValueChanged += this.SL_SettingHeating_ValueChanged;
            this.UC_SliderConfortHeatingSetpoint.SL_Setting.ValueChanged += this.SL_SettingHeating_ValueChanged;
            this.UC_SliderEcoHeatingSetpoint.SL_Setting.ValueChanged += this.SL_SettingHeating_ValueChanged;
            this.UC_SliderAntifreeze.SL_Setting.ValueChanged += this.SL_SettingHeating_ValueChanged;
        }

        /// <summary>
        /// Inverse of RB_Fahrenheit_Checked. It takes every current slider value to be Fahrenheit
        /// and converts the values and the fixed Fahrenheit bounds back to Celsius. Unlike the
        /// Fahrenheit handler, the whole body runs inside a try, so an exception ends the
        /// conversion at that point and is reported through App.managedError instead of
        /// propagating.
        /// </summary>
        private void RB_Celsius_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // valx, valy and saveValue hold the converted maximum, minimum and current value
                // of the slider being processed, and are reused for each slider.
                double valx = 0;
                double valy = 0;
                double saveValue = 0;
                double maxCoolingPreviousValue = 0;
                double minCoolingPreviousValue = 0;
                double confortCoolingPreviousValue = 0;
                double ecoCoolingPreviousValue = 0;
                double thermalProtectionPreviousValue = 0;
                double maxHeatingPreviousValue = 0;
                double minHeatingPreviousValue = 0;
                double confortHeatingPreviousValue = 0;
                double ecoHeatingPreviousValue = 0;
                double antifreezeHeatingPreviousValue = 0;

                // The cooling values are captured before their handlers are detached and before
                // any slider is rewritten.
                maxCoolingPreviousValue = this.UC_SliderMaxCoolingSetpoint.SL_Setting.Value;
                minCoolingPreviousValue = this.UC_SliderMinCoolingSetpoint.SL_Setting.Value;
                confortCoolingPreviousValue = this.UC_SliderConfortCoolingSetpoint.SL_Setting.Value;
                ecoCoolingPreviousValue = this.UC_SliderEcoCoolingSetpoint.SL_Setting.Value;
                thermalProtectionPreviousValue = this.UC_SliderThermalProtectionSetpoint.SL_Setting.Value;
                this.UC_SliderMaxCoolingSetpoint.SL_Setting.ValueChanged -= this.SL_SettingCooling_ValueChanged;
                this.UC_SliderMinCoolingSetpoint.SL_Setting.ValueChanged -= this.SL_SettingCooling_ValueChanged;
                this.UC_SliderConfortCoolingSetpoint.SL_Setting.ValueChanged -= this.SL_SettingCooling_ValueChanged;
                this.UC_SliderEcoCoolingSetpoint.SL_Setting.ValueChanged -= this.SL_SettingCooling_ValueChanged;
                this.UC_SliderThermalProtectionSetpoint.SL_Setting.ValueChanged -= this.SL_SettingCooling_ValueChanged;

                // 104°F is 40°C and 39.2°F is 4°C, the bounds BuildCoolingSetting gives the
                // maximum cooling slider. Example: a value of 78.8 converts back to 26.
                Degree.ConvertFarenheitToCelsius(104, out valx);
                Degree.ConvertFarenheitToCelsius(39.2, out valy);
                Degree.ConvertFarenheitToCelsius(maxCoolingPreviousValue, out saveValue);
                this.UC_SliderMaxCoolingSetpoint.SL_Setting.Minimum = valy;
                this.UC_SliderMaxCoolingSetpoint.SL_Setting.Maximum = valx;
                this.UC_SliderMaxCoolingSetpoint.SL_Setting.Value = saveValue;
                this.UC_SliderMaxCoolingSetpoint.TB_ValueSetting.Text = this.UC_SliderMaxCoolingSetpoint.SL_Setting.Value.ToString() + "°";
                saveValue = 0;
                // 95°F is 35°C and 41°F is 5°C, matching the Celsius literals for this slider in
                // RB_Fahrenheit_Checked.
                Degree.ConvertFarenheitToCelsius(95, out valx);
                Degree.ConvertFarenheitToCelsius(41, out valy);
                Degree.ConvertFarenheitToCelsius(minCoolingPreviousValue, out saveValue);
                this.UC_SliderMinCoolingSetpoint.SL_Setting.Maximum = valx;
                this.UC_SliderMinCoolingSetpoint.SL_Setting.Minimum = valy;
                this.UC_SliderMinCoolingSetpoint.SL_Setting.Value = saveValue;
                this.UC_SliderMinCoolingSetpoint.TB_ValueSetting.Text = this.UC_SliderMinCoolingSetpoint.SL_Setting.Value.ToString() + "°";
                saveValue = 0;
                Degree.ConvertFarenheitToCelsius(92.2, out valx);
                Degree.ConvertFarenheitToCelsius(37.4, out valy);
                Degree.ConvertFarenheitToCelsius(confortCoolingPreviousValue, out saveValue);
                this.UC_SliderConfortCoolingSetpoint.SL_Setting.Maximum = valx;
                this.UC_SliderConfortCoolingSetpoint.SL_Setting.Minimum = valy;
                this.UC_SliderConfortCoolingSetpoint.SL_Setting.Value = saveValue;
                this.UC_SliderConfortCoolingSetpoint.TB_ValueSetting.Text = this.UC_SliderConfortCoolingSetpoint.SL_Setting.Value.ToString() + "°";
                saveValue = 0;
                // 95°F and 77°F convert to 35 and 25, the eco cooling bounds used by
                // RB_Fahrenheit_Checked.
                Degree.ConvertFarenheitToCelsius(95, out valx);
                Degree.ConvertFarenheitToCelsius(77, out valy);
                Degree.ConvertFarenheitToCelsius(ecoCoolingPreviousValue, out saveValue);
                this.UC_SliderEcoCoolingSetpoint.SL_Setting.Maximum = valx;
                this.UC_SliderEcoCoolingSetpoint.SL_Setting.Minimum = valy;
                this.UC_SliderEcoCoolingSetpoint.SL_Setting.Value = saveValue;
                this.UC_SliderEcoCoolingSetpoint.TB_ValueSetting.Text = this.UC_SliderEcoCoolingSetpoint.SL_Setting.Value.ToString() + "°";
                saveValue = 0;
                // 104°F and 77°F convert to 40 and 25, the same overheat range BuildCoolingSetting
                // applies.
                Degree.ConvertFarenheitToCelsius(104, out valx);
                Degree.ConvertFarenheitToCelsius(77, out valy);
                Degree.ConvertFarenheitToCelsius(thermalProtectionPreviousValue, out saveValue);
                this.UC_SliderThermalProtectionSetpoint.SL_Setting.Maximum = valx;
                this.UC_SliderThermalProtectionSetpoint.SL_Setting.Minimum = valy;
                this.UC_SliderThermalProtectionSetpoint.SL_Setting.Value = saveValue;
                this.UC_SliderThermalProtectionSetpoint.TB_ValueSetting.Text = this.UC_SliderThermalProtectionSetpoint.SL_Setting.Value.ToString() + "°";
                // The cooling handler is attached again only after all five cooling sliders hold
                // Celsius values.
                this.UC_SliderMaxCoolingSetpoint.SL_Setting.ValueChanged += this.SL_SettingCooling_ValueChanged;
                this.UC_SliderMinCoolingSetpoint.SL_Setting.ValueChanged += this.SL_SettingCooling_ValueChanged;
                this.UC_SliderConfortCoolingSetpoint.SL_Setting.ValueChanged += this.SL_SettingCooling_ValueChanged;
                this.UC_SliderEcoCoolingSetpoint.SL_Setting.ValueChanged += this.SL_SettingCooling_ValueChanged;
                this.UC_SliderThermalProtectionSetpoint.SL_Setting.ValueChanged += this.SL_SettingCooling_ValueChanged;
                saveValue = 0;

                // The heating values are read just before their own conversion, since the cooling
                // block above does not touch the heating sliders.
                maxHeatingPreviousValue = this.UC_SliderMaxHeatingSetpoint.SL_Setting.Value;
                minHeatingPreviousValue = this.UC_SliderMinHeatingSetpoint.SL_Setting.Value;
                confortHeatingPreviousValue = this.UC_SliderConfortHeatingSetpoint.SL_Setting.Value;
                ecoHeatingPreviousValue = this.UC_SliderEcoHeatingSetpoint.SL_Setting.Value;
                antifreezeHeatingPreviousValue = this.UC_SliderAntifreeze.SL_Setting.Value;
                this.UC_SliderMaxHeatingSetpoint.SL_Setting.ValueChanged -= this.SL_SettingHeating_ValueChanged;
                this.UC_SliderMinHeatingSetpoint.SL_Setting.ValueChanged -= this.SL_SettingHeating_ValueChanged;
                this.UC_SliderConfortHeatingSetpoint.SL_Setting.ValueChanged -= this.SL_SettingHeating_ValueChanged;
                this.UC_SliderEcoHeatingSetpoint.SL_Setting.ValueChanged -= this.SL_SettingHeating_ValueChanged;
                this.UC_SliderAntifreeze.SL_Setting.ValueChanged -= this.SL_SettingHeating_ValueChanged;
               
                // 104°F is 40°C and 50°F is 10°C, the Celsius bounds of the maximum heating slider
                // in RB_Fahrenheit_Checked.
                Degree.ConvertFarenheitToCelsius(104, out valx);
                Degree.ConvertFarenheitToCelsius(50, out valy);
                Degree.ConvertFarenheitToCelsius(maxHeatingPreviousValue, out saveValue);
                this.UC_SliderMaxHeatingSetpoint.SL_Setting.Minimum = valy;
                this.UC_SliderMaxHeatingSetpoint.SL_Setting.Maximum = valx;
                this.UC_SliderMaxHeatingSetpoint.SL_Setting.Value = saveValue;
                this.UC_SliderMaxHeatingSetpoint.TB_ValueSetting.Text = this.UC_SliderMaxHeatingSetpoint.SL_Setting.Value.ToString() + "°";
                saveValue = 0;
                // 102.2°F is 39°C and 32°F is 0°C.
                Degree.ConvertFarenheitToCelsius(102.2, out valx);
                Degree.ConvertFarenheitToCelsius(32, out valy);
                Degree.ConvertFarenheitToCelsius(minHeatingPreviousValue, out saveValue);
                this.UC_SliderMinHeatingSetpoint.SL_Setting.Maximum = valx;
                this.UC_SliderMinHeatingSetpoint.SL_Setting.Minimum = valy;
                this.UC_SliderMinHeatingSetpoint.SL_Setting.Value = saveValue;
                this.UC_SliderMinHeatingSetpoint.TB_ValueSetting.Text = this.UC_SliderMinHeatingSetpoint.SL_Setting.Value.ToString() + "°";
                saveValue = 0;
                Degree.ConvertFarenheitToCelsius(104, out valx);
                Degree.ConvertFarenheitToCelsius(51.8, out valy);
                Degree.ConvertFarenheitToCelsius(confortHeatingPreviousValue, out saveValue);
                this.UC_SliderConfortHeatingSetpoint.SL_Setting.Maximum = valx;
                this.UC_SliderConfortHeatingSetpoint.SL_Setting.Minimum = valy;
                this.UC_SliderConfortHeatingSetpoint.SL_Setting.Value = saveValue;
                this.UC_SliderConfortHeatingSetpoint.TB_ValueSetting.Text = this.UC_SliderConfortHeatingSetpoint.SL_Setting.Value.ToString() + "°";
                saveValue = 0;
                // 68°F is 20°C and 50°F is 10°C, the eco heating bounds.
                Degree.ConvertFarenheitToCelsius(68, out valx);
                Degree.ConvertFarenheitToCelsius(50, out valy);
                Degree.ConvertFarenheitToCelsius(ecoHeatingPreviousValue, out saveValue);
                this.UC_SliderEcoHeatingSetpoint.SL_Setting.Maximum = valx;
                this.UC_SliderEcoHeatingSetpoint.SL_Setting.Minimum = valy;
                this.UC_SliderEcoHeatingSetpoint.SL_Setting.Value = saveValue;
                this.UC_SliderEcoHeatingSetpoint.TB_ValueSetting.Text = this.UC_SliderEcoHeatingSetpoint.SL_Setting.Value.ToString() + "°";
                saveValue = 0;
                // 68°F is 20°C and 37.4°F is 3°C, the antifreeze bounds.
                Degree.ConvertFarenheitToCelsius(68, out valx);
                Degree.ConvertFarenheitToCelsius(37.4, out valy);
                Degree.ConvertFarenheitToCelsius(antifreezeHeatingPreviousValue, out saveValue);
                this.UC_SliderAntifreeze.SL_Setting.Maximum = valx;
                this.UC_SliderAntifreeze.SL_Setting.Minimum = valy;
                this.UC_SliderAntifreeze.SL_Setting.Value = saveValue;
                this.UC_SliderAntifreeze.TB_ValueSetting.Text = this.UC_SliderAntifreeze.SL_Setting.Value.ToString() + "°";
                this.UC_SliderMaxHeatingSetpoint.SL_Setting.ValueChanged += this.SL_SettingHeating_ValueChanged;
                this.UC_SliderMinHeatingSetpoint.SL_Setting.ValueChanged += this.SL_SettingHeating_ValueChanged;
                this.UC_SliderConfortHeatingSetpoint.SL_Setting.ValueChanged += this.SL_SettingHeating_ValueChanged;
                this.UC_SliderEcoHeatingSetpoint.SL_Setting.ValueChanged += this.SL_SettingHeating_ValueChanged;
                this.UC_SliderAntifreeze.SL_Setting.ValueChanged += this.SL_SettingHeating_ValueChanged;
            }
            catch (Exception exc)
            {
                // Any exception from the block above is logged as a low-priority general error and
                // swallowed, so the unit switch itself never throws to the caller.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exc, null);
            }

        }


        /// <summary>
        /// Fills the four cooling setpoint sliders and the overheat slider with the values stored
        /// on the selected peripheral. The maximum and minimum cooling sliders and the overheat
        /// slider get fixed bounds in the same units as the Celsius handler's results. The comfort
        /// and eco sliders take their bounds from the INI file.
        /// </summary>
        private void BuildCoolingSetting()
        {
            try
            {
                // This must run first. It widens the comfort and eco bounds in the INI file so
                // they contain the device's stored values. Otherwise the slider below could
                // receive a Maximum or Minimum that excludes the device value, and WPF would
                // coerce that value into the narrower range.
                CheckMinAndMaxEcoAndConfortValuesInConfigurationFileForCooling();
                // FindIndex returns -1 when the peripheral has no entry with this setting index.
                // The list indexer below then throws, and the catch at the end logs it, leaving
                // every later slider unbuilt.
                int index = thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == (int)EnumSettingThermo.SETTING_THERMO.ThermoMaxCoolingSetpoint);
                // The user control and its inner slider are given the same Name, one per setpoint.
                this.UC_SliderMaxCoolingSetpoint.Name = "UC_SliderMaxCoolingSetpoint";
                this.UC_SliderMaxCoolingSetpoint.SL_Setting.Name = "UC_SliderMaxCoolingSetpoint";
                this.UC_SliderMaxCoolingSetpoint.SL_Setting.Maximum = 40;
                this.UC_SliderMaxCoolingSetpoint.SL_Setting.Minimum = 4;
                this.UC_SliderMaxCoolingSetpoint.SL_Setting.Value = Convert.ToDouble(thePeripheralSelect.infoThermo.settingThermo[index].value);
                this.UC_SliderMaxCoolingSetpoint.TB_ValueSetting.Text = this.UC_SliderMaxCoolingSetpoint.SL_Setting.Value.ToString() + "°";
                // The tooltip receives the number once, as it is at build time; later slider moves
                // are not written to it here.
                this.UC_SliderMaxCoolingSetpoint.SL_Setting.ToolTip = this.UC_SliderMaxCoolingSetpoint.SL_Setting.Value;
                // The handler is attached only after the initial Value is assigned, so loading the
                // stored value does not itself raise SL_SettingCooling_ValueChanged.
                this.UC_SliderMaxCoolingSetpoint.SL_Setting.ValueChanged += this.SL_SettingCooling_ValueChanged;

                index = thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == (int)EnumSettingThermo.SETTING_THERMO.ThermoMinCoolingSetpoint);
                this.UC_SliderMinCoolingSetpoint.Name = "UC_SliderMinCoolingSetpoint";
                this.UC_SliderMinCoolingSetpoint.SL_Setting.Name = "UC_SliderMinCoolingSetpoint";
                // The minimum cooling slider gets 35/3 here, while the unit handlers use 35/5 for
                // it.
                this.UC_SliderMinCoolingSetpoint.SL_Setting.Maximum = 35;
                this.UC_SliderMinCoolingSetpoint.SL_Setting.Minimum = 3;
                this.UC_SliderMinCoolingSetpoint.SL_Setting.Value = Convert.ToDouble(thePeripheralSelect.infoThermo.settingThermo[index].value);
                this.UC_SliderMinCoolingSetpoint.TB_ValueSetting.Text = this.UC_SliderMinCoolingSetpoint.SL_Setting.Value.ToString() + "°";
                this.UC_SliderMinCoolingSetpoint.SL_Setting.ToolTip = this.UC_SliderMinCoolingSetpoint.SL_Setting.Value;
                this.UC_SliderMinCoolingSetpoint.SL_Setting.ValueChanged += this.SL_SettingCooling_ValueChanged;

                index = thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == (int)EnumSettingThermo.SETTING_THERMO.ThermoComfortCoolingSetpoint);
                this.UC_SliderConfortCoolingSetpoint.Name = "UC_SliderConfortCoolingSetpoint";
                this.UC_SliderConfortCoolingSetpoint.SL_Setting.Name = "UC_SliderConfortCoolingSetpoint";
                // These INI bounds have already been widened by the check method. Example: with
                // MaxCoolingComfort at 28 in the file and a device comfort value of 30, the key
                // now holds 30, so the slider accepts 30.
                this.UC_SliderConfortCoolingSetpoint.SL_Setting.Maximum = GetConfigurationValueInThermoSection<double>("MaxCoolingComfort");
                this.UC_SliderConfortCoolingSetpoint.SL_Setting.Minimum = GetConfigurationValueInThermoSection<double>("MinCoolingComfort");
                this.UC_SliderConfortCoolingSetpoint.SL_Setting.Value = Convert.ToDouble(thePeripheralSelect.infoThermo.settingThermo[index].value);
                this.UC_SliderConfortCoolingSetpoint.TB_ValueSetting.Text = this.UC_SliderConfortCoolingSetpoint.SL_Setting.Value.ToString() + "°";
                this.UC_SliderConfortCoolingSetpoint.SL_Setting.ToolTip = this.UC_SliderConfortCoolingSetpoint.SL_Setting.Value;
                this.UC_SliderConfortCoolingSetpoint.SL_Setting.ValueChanged += this.SL_SettingCooling_ValueChanged;

                index = thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == (int)EnumSettingThermo.SETTING_THERMO.ThermoEcoCoolingSetpoint);
                this.UC_SliderEcoCoolingSetpoint.Name = "UC_SliderEcoCoolingSetpoint";
                this.UC_SliderEcoCoolingSetpoint.SL_Setting.Name = "UC_SliderEcoCoolingSetpoint";
                // Same widening applies to the eco bounds read from MaxCoolingEco and
                // MinCoolingEco.
                this.UC_SliderEcoCoolingSetpoint.SL_Setting.Maximum = GetConfigurationValueInThermoSection<double>("MaxCoolingEco");
                this.UC_SliderEcoCoolingSetpoint.SL_Setting.Minimum = GetConfigurationValueInThermoSection<double>("MinCoolingEco");
                this.UC_SliderEcoCoolingSetpoint.SL_Setting.Value = Convert.ToDouble(thePeripheralSelect.infoThermo.settingThermo[index].value);
                this.UC_SliderEcoCoolingSetpoint.TB_ValueSetting.Text = this.UC_SliderEcoCoolingSetpoint.SL_Setting.Value.ToString() + "°";
                this.UC_SliderEcoCoolingSetpoint.SL_Setting.ToolTip = this.UC_SliderEcoCoolingSetpoint.SL_Setting.Value;
                this.UC_SliderEcoCoolingSetpoint.SL_Setting.ValueChanged += this.SL_SettingCooling_ValueChanged;
                // When the comfort and eco cooling setpoints are equal, comfort is lowered by one
                // degree. Example: 26 and 26 leave comfort at 25. Because the handler was attached
                // to the comfort slider earlier, this assignment raises it. WPF coerces the result
                // up to the slider's Minimum if it would fall below it.
                if (this.UC_SliderConfortCoolingSetpoint.SL_Setting.Value == this.UC_SliderEcoCoolingSetpoint.SL_Setting.Value)
                {
                    this.UC_SliderConfortCoolingSetpoint.SL_Setting.Value = this.UC_SliderConfortCoolingSetpoint.SL_Setting.Value - 1;
                    this.UC_SliderConfortCoolingSetpoint.SL_Setting.ValueChanged += this.SL_SettingCooling_ValueChanged;
                }

                // The overheat value is shown on a slider fixed between 25 and 40.
                index = thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == (int)EnumSettingThermo.SETTING_THERMO.ThermoOverheatValue);
                this.UC_SliderThermalProtectionSetpoint.Name = "UC_SliderThermalProtectionSetpoint";
                this.UC_SliderThermalProtectionSetpoint.SL_Setting.Name = "UC_SliderThermalProtectionSetpoint";
                this.UC_SliderThermalProtectionSetpoint.SL_Setting.Maximum = 40;
                this.UC_SliderThermalProtectionSetpoint.SL_Setting.Minimum = 25;
                this.UC_SliderThermalProtectionSetpoint.SL_Setting.Value = Convert.ToDouble(thePeripheralSelect.infoThermo.settingThermo[index].value);
                this.UC_SliderThermalProtectionSetpoint.TB_ValueSetting.Text = this.UC_SliderThermalProtectionSetpoint.SL_Setting.Value.ToString() + "°";
                this.UC_SliderThermalProtectionSetpoint.SL_Setting.ToolTip = this.UC_SliderThermalProtectionSetpoint.SL_Setting.Value;
                this.UC_SliderThermalProtectionSetpoint.SL_Setting.ValueChanged += this.SL_SettingCooling_ValueChanged;
            }
            catch (Exception exc)
            {
                // Any failure during the build is logged at low priority, including a missing
                // setting, an unconvertible value, or an exception from the INI check. It is not
                // rethrown, so the window stays open with whatever sliders were set up before the
                // failure.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, exc, null);
            }
        }

        /// <summary>
        /// Makes sure the Thermo section bounds for comfort and eco cooling contain the device's
        /// current setpoints, extending a bound only when the device value lies outside it and
        /// never narrowing it. It has no try of its own, so a missing setting or unconvertible
        /// value propagates to BuildCoolingSetting's catch.
        /// </summary>
        private void CheckMinAndMaxEcoAndConfortValuesInConfigurationFileForCooling()
        {
            int index = thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == (int)EnumSettingThermo.SETTING_THERMO.ThermoComfortCoolingSetpoint);
            // This is the same lookup and conversion BuildCoolingSetting performs for the comfort
            // slider, so both see the same number.
            double confortCoolingSetpointValue = Convert.ToDouble(thePeripheralSelect.infoThermo.settingThermo[index].value);

            // Example: MaxCoolingComfort = 28 and a device value of 30 gives 28 < 30, so 30 is
            // written. With a device value of 27 the key stays unchanged.
            if (GetConfigurationValueInThermoSection<double>("MaxCoolingComfort") < confortCoolingSetpointValue)
            {
                SetIniKeyInThermoSection("MaxCoolingComfort", confortCoolingSetpointValue);
            }

            // Example: MinCoolingComfort = 20 and a device value of 18 gives 20 > 18, so 18 is
            // written. A value equal to the bound changes nothing.
            if (GetConfigurationValueInThermoSection<double>("MinCoolingComfort") > confortCoolingSetpointValue)
            {
                SetIniKeyInThermoSection("MinCoolingComfort", confortCoolingSetpointValue);
            }

            index = thePeripheralSelect.infoThermo.settingThermo.FindIndex(th => th.index == (int)EnumSettingThermo.SETTING_THERMO.ThermoEcoCoolingSetpoint);
            double ecoCoolingSetpointValue = Convert.ToDouble(thePeripheralSelect.infoThermo.settingThermo[index].value);

            // The eco bounds follow the same rule: raise MaxCoolingEco or lower MinCoolingEco only
            // when the eco setpoint lies outside them.
            if (GetConfigurationValueInThermoSection<double>("MaxCoolingEco") < ecoCoolingSetpointValue)
            {
                SetIniKeyInThermoSection("MaxCoolingEco", ecoCoolingSetpointValue);
            }

            if (GetConfigurationValueInThermoSection<double>("MinCoolingEco") > ecoCoolingSetpointValue)
            {
                SetIniKeyInThermoSection("MinCoolingEco", ecoCoolingSetpointValue);
            }
        }

        /// <summary>
        /// Writes one key in the Thermo section of the INI file and saves at once. Each call
        /// creates its own parser from ApplicationSettings.ConfigIniFilePath, so each of the up to
        /// four writes from the check method is persisted separately. The number is stored with
        /// double.ToString in the current culture.
        /// </summary>
        private void SetIniKeyInThermoSection(string key, double value)
        {
            ConfigIniParser parser = new ConfigIniParser(ApplicationSettings.ConfigIniFilePath);
            parser.SetKey("Thermo", key, value.ToString());
            parser.SaveSettings();
        }

    }
}
