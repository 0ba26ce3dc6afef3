/*
 * Builds the probe-temperature panel and the luminosity panel inside a peripheral settings tab,
 * and keeps the probe's two temperature sliders consistent. The probe panel loads its min and max
 * from stored values in tenths of a degree. It wires Celsius and Fahrenheit radio buttons that
 * rescale both sliders, and wires value-change handlers that pull one slider onto the other when
 * min would pass max. The unit handlers detach the value-change handlers while they rewrite ranges
 * and values, then reattach them. The luminosity panel instead receives its two stored levels
 * through a DataContext object. Each method logs exceptions to the application's error manager at
 * low priority and does not rethrow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Product_Configuration_Tool.UC.Tools.Configuration;
using Product_Configuration_Tool.UC.Tools.Settings;

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Logique d'interaction pour WD_SettingPeripheral.xaml
    /// </summary>
    public partial class WD_SettingPeripheral : Window
    {
        /// <summary>
        /// Replaces the tab's content with a new probe panel. The radio-button handlers are
        /// attached before RB_Celsius is checked, so checking it runs RB_Celsius_Checked at once if
        /// the button was not already checked. That run happens before any range or stored value is
        /// loaded, and the statements that follow set the 0–50 range and the stored values over
        /// whatever it left.
        /// </summary>
        private void buildSettingForPhobe(UC_TabItemSettingPeripheral uc_setting, string p)
        {
            try
            {
                uc_setting.UC_SettingPropertyPhobe = new UC_SettingPropertyPhobe();
                uc_setting.UC_SettingPropertyPhobe.Margin = new Thickness(0, -60, 0, 0);
                uc_setting.UC_SettingPropertyPhobe.RB_Celsius.Checked += RB_Celsius_Checked;
                uc_setting.UC_SettingPropertyPhobe.RB_Fahrenheit.Checked += RB_Fahrenheit_Checked;
                uc_setting.UC_SettingPropertyPhobe.RB_Celsius.IsChecked = true;
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.Maximum = 50;
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.Minimum = 0;

                uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.Value = Convert.ToDouble(list[8].value)/ 10;
                // The text is taken back from the slider rather than from the parsed number, so it
                // shows the coerced value.
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.TB_ValueSetting.Text = uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.Value.ToString() +"°";
                // ToolTip receives the double here, while the change handlers store a string.
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.ToolTip = uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.Value;
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.ValueChanged += SL_SettingMax_ValueChanged;

                uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.Maximum = 50;
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.Minimum = 0;

                uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.Value = Convert.ToDouble(list[7].value)/10;
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.TB_ValueSetting.Text = uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.Value.ToString() +"°";
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.ToolTip = uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.Value;
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.ValueChanged += SL_SettingMin_ValueChanged;

                uc_setting.CA_Content.Content = uc_setting.UC_SettingPropertyPhobe;
            }
            catch (Exception ex)
            {
                // A failure is logged and swallowed, for example an out-of-range index in list or
                // a non-numeric stored value. The content is assigned last, so after such a
                // failure the new panel is never shown in the tab.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Mirrors the min slider into its text box and tooltip, then sets min back to max when min
        /// passes it. Example: max shows "30°" and min is dragged to 40. The condition holds, so
        /// the min slider is set to 30. That raises ValueChanged again with 30, and the re-entered
        /// call rewrites the text to "30°" and stops, because 30 is not greater than 30.
        /// </summary>
        private void SL_SettingMin_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> ee)
        {
            try
            {
                (sender as Slider).ToolTip = ee.NewValue.ToString();
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.TB_ValueSetting.Text = ee.NewValue.ToString() + "°";
                // Max is read from its text box rather than its slider. The clamp applies while
                // max sits inside the min slider's range, bounds included.
                if (Convert.ToDouble(ee.NewValue.ToString().Replace("°","")) > Convert.ToDouble(uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.TB_ValueSetting.Text.Replace("°", "")) 
                    && Convert.ToDouble(uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.TB_ValueSetting.Text.Replace("°", "")) <= uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.Maximum
                    && Convert.ToDouble(uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.TB_ValueSetting.Text.Replace("°", "")) >= uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.Minimum)
                {
                    uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.TB_ValueSetting.Text = uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.TB_ValueSetting.Text+"°";
                    // Assigning Value re-enters this handler, which overwrites the text set just
                    // above with the single-degree form.
                    uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.Value = Convert.ToDouble(uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.TB_ValueSetting.Text.Replace("°", ""));
                }
                    
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Counterpart of the min handler for the max slider. Example: min shows "20°" and max is
        /// dragged to 10. The max slider is set to 20, the re-entered call writes "20°", and it
        /// stops because 20 is not less than 20.
        /// </summary>
        private void SL_SettingMax_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> ee)
        {
            try
            {
                (sender as Slider).ToolTip = ee.NewValue.ToString();
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.TB_ValueSetting.Text = ee.NewValue.ToString() + "°";
                // The clamp applies while min sits inside the max slider's range, bounds included.
                if (Convert.ToDouble(ee.NewValue.ToString().Replace("°", "")) < Convert.ToDouble(uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.TB_ValueSetting.Text.Replace("°", ""))
                    && Convert.ToDouble(uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.TB_ValueSetting.Text.Replace("°", "")) <= uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.Maximum
                    && Convert.ToDouble(uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.TB_ValueSetting.Text.Replace("°", "")) >= uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.Minimum)
                {
                    uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.TB_ValueSetting.Text = uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.TB_ValueSetting.Text + "°";
                    uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.Value = Convert.ToDouble(uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.TB_ValueSetting.Text.Replace("°", ""));
                }

            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Rescales both sliders from Celsius to Fahrenheit. The current values are read before any
        /// range changes, because changing Minimum or Maximum coerces Value. A value of 20 read
        /// after Minimum became the converted 0 could already be lifted to that bound. The change
        /// handlers are detached so their min/max check never compares text boxes that hold a mix
        /// of old and new units.
        /// </summary>
        private void RB_Fahrenheit_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                double MaxValue =50;
                double MinValue = 0;
                double Celsius =0;
                double valueMax = uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.Value;
                double valueMin = uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.Value;
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.ValueChanged -= SL_SettingMax_ValueChanged;
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.ValueChanged -= SL_SettingMin_ValueChanged; 

                // Both sliders share the range obtained by converting the Celsius bounds 50 and 0.
                Degree.ConvertCelsiusToFarenheit(50, out MaxValue);
                Degree.ConvertCelsiusToFarenheit(0, out MinValue);
                Degree.ConvertCelsiusToFarenheit(valueMax, out Celsius);
                
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.Maximum = MaxValue;
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.Minimum = MinValue;

                uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.Value = Celsius;
                // Rewritten from the slider after the assignment so the text shows the value the
                // slider actually kept.
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.TB_ValueSetting.Text = uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.Value.ToString() + "°";

                Degree.ConvertCelsiusToFarenheit(valueMin, out Celsius);
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.Maximum = MaxValue;
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.Minimum = MinValue;
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.Value = Celsius;
                
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.TB_ValueSetting.Text = uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.Value.ToString() + "°";

                // Reattached only after both sliders hold their converted values and texts. The
                // matching detach at the top of this method keeps the subscription count unchanged
                // across a toggle.
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.ValueChanged += SL_SettingMax_ValueChanged;
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.ValueChanged += SL_SettingMin_ValueChanged;
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Reverse of RB_Fahrenheit_Checked, using the same sequence: read both values, detach,
        /// convert, set the range, set the value and text, reattach. The variables Farenheitmax and
        /// Farenheitmin receive the converted bounds used as the new Maximum and Minimum. During
        /// the initial check from buildSettingForPhobe, this converts whatever the fresh sliders
        /// hold, and those results are then replaced.
        /// </summary>
        private void RB_Celsius_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                double Farenheitmax = 50;
                double Farenheitmin = 0;
                double Celsius = 0;
                double valueMax = uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.Value;
                double valueMin = uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.Value;
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.ValueChanged -= SL_SettingMax_ValueChanged;
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.ValueChanged -= SL_SettingMin_ValueChanged; 

                // The fixed bounds 122 and 32 are converted instead of the sliders' current
                // Maximum and Minimum, so the new range is the same however the sliders were
                // ranged before.
                Degree.ConvertFarenheitToCelsius(122,out Farenheitmax);
                Degree.ConvertFarenheitToCelsius(32, out Farenheitmin);
                Degree.ConvertFarenheitToCelsius(valueMax, out Celsius);

                uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.Maximum = Farenheitmax;
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.Minimum = Farenheitmin;

                uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.Value = Celsius;
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.TB_ValueSetting.Text = uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.Value.ToString() + "°";

                Degree.ConvertFarenheitToCelsius(valueMin, out Celsius);
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.Maximum = Farenheitmax;
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.Minimum = Farenheitmin;
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.Value = Celsius;
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.TB_ValueSetting.Text = uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.Value.ToString() + "°";

                uc_setting.UC_SettingPropertyPhobe.UC_SliderMaxTemperatureLevel.SL_Setting.ValueChanged += SL_SettingMax_ValueChanged;
                uc_setting.UC_SettingPropertyPhobe.UC_SliderMinTemperatureLevel.SL_Setting.ValueChanged += SL_SettingMin_ValueChanged; 
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Builds the luminosity panel in the tab's content area and hides the tab's LA_Apply label
        /// for it.
        /// </summary>
        private void buildSettingForLuminosity(UC_TabItemSettingPeripheral uc_setting, string nameHeader)
        {
            try
            {
                uc_setting.UC_PropertyLuminosity = new UC_SettingPropertyLuminosity();
                uc_setting.UC_PropertyLuminosity.Margin = new Thickness(0, -60, 0, 0);
                uc_setting.CA_Content.Content = uc_setting.UC_PropertyLuminosity;
                uc_setting.LA_Apply.Visibility = Visibility.Hidden;
                uc_setting.UC_PropertyLuminosity.Visibility = Visibility.Visible;

                // The raw entries at index 4 (max) and index 3 (min) are passed unscaled, unlike
                // the probe values that are divided by 10. The panel receives them through its
                // DataContext rather than through assignments to its child controls.
                Data data = new Data();
                data.LuminosityMaxLevel = list[4].value;
                data.LuminosityMinLevel = list[3].value;
                uc_setting.UC_PropertyLuminosity.DataContext = data;
            }
            catch (Exception ex)
            {
                // As in the other builders, a failure here is logged at low priority and
                // swallowed. Because the content is assigned before the data, the panel may
                // already be visible without a DataContext.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
    }
}
