/*
 * Builds the peripheral-settings panels of the window for four kinds of output. Each builder
 * creates a fresh property control, puts it into uc_setting.CA_Content, adds nameHeader to the
 * control names, and fills the fields from fixed indices of the window's list field, starting at
 * index 5. Slider changes are mirrored into the slider's text box and tooltip. On the Dali panel,
 * the minimum, maximum and physical-minimum sliders push each other's values to keep them ordered.
 * Any exception stops the builder and is reported through App.managedError at low priority, so a
 * tab can end up only partly filled.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Product_Configuration_Tool.UC.Tools.Configuration;
using System.Globalization;

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Interaction logic for WD_settingPeripheral.xaml
    /// </summary>
    public partial class WD_SettingPeripheral : Window
    {
        /// <summary>
        /// Fills a new Dali property control from list[5] to list[12]. Each slider's range is set
        /// before its stored value, and its ValueChanged handler is attached only after that value
        /// is loaded. Because of this, loading never triggers the cross-slider checks.
        /// </summary>
        private void buildSettingForDimmerDali(UC_TabItemSettingPeripheral uc_setting, string nameHeader)
        {
            // A failed conversion anywhere below skips every later step. The controls already set
            // up stay in place with their default values.
            try
            {
                // UC_SettingPropertyDali
                {
                    // A new control is created on every call. It replaces whatever CA_Content held
                    // before, so earlier handlers go away with the old control.
                    uc_setting.UC_PropertyDali = new UC_SettingPropertyDali();
                    uc_setting.CA_Content.Content = uc_setting.UC_PropertyDali;

                    uc_setting.LA_Apply.Visibility = Visibility.Hidden;
                    uc_setting.UC_PropertyDali.Visibility = Visibility.Visible;

                    // The nameHeader suffix keeps element names distinct when several tabs are
                    // built with this method.
                    uc_setting.UC_PropertyDali.Name = "UC_PropertyDali" + nameHeader;

                    /// RB_Disable and RB_Enable
                    {
                        uc_setting.UC_PropertyDali.RB_Disable.Name = "RB_Disable" + nameHeader;
                        // Both buttons share one group name per header. They are mutually
                        // exclusive within a tab, and pairs built for other headers form separate
                        // groups.
                        uc_setting.UC_PropertyDali.RB_Disable.GroupName = "GroupName" + nameHeader;

                        uc_setting.UC_PropertyDali.RB_Enable.Name = "RB_Enable" + nameHeader;
                        uc_setting.UC_PropertyDali.RB_Enable.GroupName = "GroupName" + nameHeader;

                        // Only the exact string "0" selects Disable. Any other value, including an
                        // empty string, selects Enable.
                        if (list[5].value == "0")
                        {
                            uc_setting.UC_PropertyDali.RB_Disable.IsChecked = true;
                        }
                        else
                        {
                            uc_setting.UC_PropertyDali.RB_Enable.IsChecked = true;
                        }
                    }

                    // UC_SliderMinLevel
                    {
                        uc_setting.UC_PropertyDali.UC_SliderMinLevel.Name = "UC_SliderMinLevel" + nameHeader;

                        // Maximum is set before Minimum and Value. The WPF slider coerces Value
                        // into 1..100, so a stored "0" becomes 1.
                        uc_setting.UC_PropertyDali.UC_SliderMinLevel.SL_Setting.Maximum = 100;
                        uc_setting.UC_PropertyDali.UC_SliderMinLevel.SL_Setting.Minimum = 1;
                        uc_setting.UC_PropertyDali.UC_SliderMinLevel.SL_Setting.Value = Convert.ToDouble(list[6].value);
                        // The text is built from the slider's coerced value, not the raw string. A
                        // stored 0 therefore shows as 1 followed by POURCENT.
                        uc_setting.UC_PropertyDali.UC_SliderMinLevel.TB_ValueSetting.Text = uc_setting.UC_PropertyDali.UC_SliderMinLevel.SL_Setting.Value.ToString() + POURCENT;
                        uc_setting.UC_PropertyDali.UC_SliderMinLevel.SL_Setting.ToolTip = uc_setting.UC_PropertyDali.UC_SliderMinLevel.SL_Setting.Value;


                        // Keeps the minimum level at or below the maximum level, using the
                        // maximum's text box as the source of its current value.
                        uc_setting.UC_PropertyDali.UC_SliderMinLevel.SL_Setting.ValueChanged += (sender1, ee) =>
                        {
                            (sender1 as Slider).ToolTip = ee.NewValue.ToString();
                            uc_setting.UC_PropertyDali.UC_SliderMinLevel.TB_ValueSetting.Text = ee.NewValue.ToString() + POURCENT;

                            //On vérifie que la valeur max est plus grande  que la valeur min
                            if (Convert.ToDouble(ee.NewValue.ToString().Replace(POURCENT, "")) > Convert.ToDouble(uc_setting.UC_PropertyDali.UC_SliderMaxLevel.TB_ValueSetting.Text.Replace(POURCENT, "")))
                            {
                                uc_setting.UC_PropertyDali.UC_SliderMinLevel.TB_ValueSetting.Text = uc_setting.UC_PropertyDali.UC_SliderMaxLevel.TB_ValueSetting.Text + POURCENT;
                                // Setting Value here re-enters this handler with 60. The text is
                                // then rewritten from the new value, and the comparison fails, so
                                // the recursion stops after one level.
                                uc_setting.UC_PropertyDali.UC_SliderMinLevel.SL_Setting.Value = Convert.ToDouble(uc_setting.UC_PropertyDali.UC_SliderMaxLevel.TB_ValueSetting.Text.Replace(POURCENT, ""));
                            }
                        };
                    }

                    // UC_SliderMaxLevel
                    {
                        uc_setting.UC_PropertyDali.UC_SliderMaxLevel.Name = "UC_SliderMaxLevel" + nameHeader;

                        uc_setting.UC_PropertyDali.UC_SliderMaxLevel.SL_Setting.Maximum = 100;
                        uc_setting.UC_PropertyDali.UC_SliderMaxLevel.SL_Setting.Minimum = 1;
                        // The maximum level is loaded from list[7] while the minimum handler is
                        // already attached. This does not trigger that handler, because it listens
                        // only on the minimum slider.
                        uc_setting.UC_PropertyDali.UC_SliderMaxLevel.SL_Setting.Value = Convert.ToDouble(list[7].value);
                        uc_setting.UC_PropertyDali.UC_SliderMaxLevel.TB_ValueSetting.Text = uc_setting.UC_PropertyDali.UC_SliderMaxLevel.SL_Setting.Value.ToString() + POURCENT;
                        uc_setting.UC_PropertyDali.UC_SliderMaxLevel.SL_Setting.ToolTip = uc_setting.UC_PropertyDali.UC_SliderMaxLevel.SL_Setting.Value;

                        // Mirror of the minimum handler: a maximum dragged below the current
                        // minimum snaps back to the minimum.
                        uc_setting.UC_PropertyDali.UC_SliderMaxLevel.SL_Setting.ValueChanged += (sender1, ee) =>
                        {
                            (sender1 as Slider).ToolTip = ee.NewValue.ToString();
                            uc_setting.UC_PropertyDali.UC_SliderMaxLevel.TB_ValueSetting.Text = ee.NewValue.ToString() + POURCENT;

                            //On vérifie que la valeur max est plus grande que la valeur min
                            if (Convert.ToDouble(ee.NewValue.ToString().Replace("%", "")) < Convert.ToDouble(uc_setting.UC_PropertyDali.UC_SliderMinLevel.TB_ValueSetting.Text.Replace("%", "")))
                            {
                                uc_setting.UC_PropertyDali.UC_SliderMaxLevel.TB_ValueSetting.Text = uc_setting.UC_PropertyDali.UC_SliderMinLevel.TB_ValueSetting.Text + "%";
                                uc_setting.UC_PropertyDali.UC_SliderMaxLevel.SL_Setting.Value = Convert.ToDouble(uc_setting.UC_PropertyDali.UC_SliderMinLevel.TB_ValueSetting.Text.Replace("%", ""));
                            }
                        };
                    }

                    //UC_SliderFadeRateOnOff
                    {
                        uc_setting.UC_PropertyDali.UC_SliderFadeRateOnOff.Name = "UC_SliderFadeRateOnOff" + nameHeader;

                        uc_setting.UC_PropertyDali.UC_SliderFadeRateOnOff.SL_Setting.Maximum = 100;
                        uc_setting.UC_PropertyDali.UC_SliderFadeRateOnOff.SL_Setting.Minimum = 1;


                        // The stored fade rate keeps all characters but the last, chosen by
                        // length. "205" gives 20, "1005" gives 100, and any other length keeps
                        // only the first character, so "55" gives 5.
                        if (list[8].value.Count() == 3)
                        {
                            uc_setting.UC_PropertyDali.UC_SliderFadeRateOnOff.SL_Setting.Value = Convert.ToDouble(list[8].value.Substring(0, 2));
                            uc_setting.UC_PropertyDali.UC_SliderFadeRateOnOff.TB_ValueSetting.Text = list[8].value.Substring(0, 2) + POURCENTTOSECOND;
                        }
                        else if (list[8].value.Count() == 4)
                        {
                            uc_setting.UC_PropertyDali.UC_SliderFadeRateOnOff.SL_Setting.Value = Convert.ToDouble(list[8].value.Substring(0, 3));
                            uc_setting.UC_PropertyDali.UC_SliderFadeRateOnOff.TB_ValueSetting.Text = list[8].value.Substring(0, 3) + POURCENTTOSECOND;
                        }
                        else
                        {
                            // For a one-character value, Substring(0, 1) takes the whole string.
                            // An empty string makes Substring throw, and the builder stops in the
                            // catch block.
                            uc_setting.UC_PropertyDali.UC_SliderFadeRateOnOff.SL_Setting.Value = Convert.ToDouble(list[8].value.Substring(0, 1));
                            uc_setting.UC_PropertyDali.UC_SliderFadeRateOnOff.TB_ValueSetting.Text = list[8].value.Substring(0, 1) + POURCENTTOSECOND;
                        }


                        // Until the user moves the slider, the tooltip holds the double value.
                        // After that, the handler replaces it with a string.
                        uc_setting.UC_PropertyDali.UC_SliderFadeRateOnOff.SL_Setting.ToolTip = uc_setting.UC_PropertyDali.UC_SliderFadeRateOnOff.SL_Setting.Value;

                        uc_setting.UC_PropertyDali.UC_SliderFadeRateOnOff.SL_Setting.ValueChanged += (sender1, ee) =>
                        {
                            (sender1 as Slider).ToolTip = ee.NewValue.ToString();
                            uc_setting.UC_PropertyDali.UC_SliderFadeRateOnOff.TB_ValueSetting.Text = ee.NewValue.ToString() + POURCENTTOSECOND;
                        };
                    }

                    char decimalSeparator = Convert.ToChar(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

                    //UC_SliderFadeRateDim
                    {
                        uc_setting.UC_PropertyDali.UC_SliderFadeRateDim.Name = "UC_SliderFadeRateDim" + nameHeader;

                        uc_setting.UC_PropertyDali.UC_SliderFadeRateDim.SL_Setting.Maximum = 100;

                        uc_setting.UC_PropertyDali.UC_SliderFadeRateDim.SL_Setting.Minimum = 1;

                        //Convertir en double
                        if (list[9].value.Count() == 3)
                        {
                            // The text box is built from the same assembled string, not from the
                            // slider's coerced value.
                            uc_setting.UC_PropertyDali.UC_SliderFadeRateDim.SL_Setting.Value = Convert.ToDouble(list[9].value.Substring(0, 2) + decimalSeparator.ToString() + list[9].value.Substring(2, 1));
                            uc_setting.UC_PropertyDali.UC_SliderFadeRateDim.TB_ValueSetting.Text = list[9].value.Substring(0, 2) + decimalSeparator.ToString() + list[9].value.Substring(2, 1) + POURCENTTOSECOND;
                        }
                        else if (list[9].value.Count() == 4)
                        {
                            uc_setting.UC_PropertyDali.UC_SliderFadeRateDim.SL_Setting.Value = Convert.ToDouble(list[9].value.Substring(0, 3) + decimalSeparator.ToString() + list[9].value.Substring(3, 1));
                            uc_setting.UC_PropertyDali.UC_SliderFadeRateDim.TB_ValueSetting.Text = list[9].value.Substring(0, 3) + decimalSeparator.ToString() + list[9].value.Substring(3, 1) + POURCENTTOSECOND;
                        }
                        else
                        {


                            // A two-character value such as "55" becomes 5.5. Other lengths, such
                            // as "7", are parsed whole without an inserted separator.
                            if (list[9].value.Length == 2)
                            {
                                uc_setting.UC_PropertyDali.UC_SliderFadeRateDim.SL_Setting.Value = Convert.ToDouble(list[9].value.Substring(0, 1) + decimalSeparator.ToString() + list[9].value.Substring(1, 1));
                                uc_setting.UC_PropertyDali.UC_SliderFadeRateDim.TB_ValueSetting.Text = list[9].value.Substring(0, 1) + decimalSeparator.ToString() + list[9].value.Substring(1, 1) + POURCENTTOSECOND;
                            }
                            else
                            {
                                uc_setting.UC_PropertyDali.UC_SliderFadeRateDim.SL_Setting.Value = Convert.ToDouble(list[9].value);
                                uc_setting.UC_PropertyDali.UC_SliderFadeRateDim.TB_ValueSetting.Text = list[9].value + POURCENTTOSECOND;
                            }

                        }

                        uc_setting.UC_PropertyDali.UC_SliderFadeRateDim.SL_Setting.ToolTip = uc_setting.UC_PropertyDali.UC_SliderFadeRateDim.SL_Setting.Value;

                        // Unlike the load path, the handler writes NewValue as the slider reports
                        // it, with no fixed number of decimals.
                        uc_setting.UC_PropertyDali.UC_SliderFadeRateDim.SL_Setting.ValueChanged += (sender1, ee) =>
                        {
                            (sender1 as Slider).ToolTip = ee.NewValue.ToString();
                            uc_setting.UC_PropertyDali.UC_SliderFadeRateDim.TB_ValueSetting.Text = ee.NewValue.ToString() + POURCENTTOSECOND;
                        };
                    }

                    //UC_SliderFadeRateLevel
                    {
                        uc_setting.UC_PropertyDali.UC_SliderFadeRateLevel.Name = "UC_SliderFadeRateLevel" + nameHeader;

                        uc_setting.UC_PropertyDali.UC_SliderFadeRateLevel.SL_Setting.Maximum = 100;
                        uc_setting.UC_PropertyDali.UC_SliderFadeRateLevel.SL_Setting.Minimum = 1;

                        // Same length-based truncation as the on/off fade rate, applied to
                        // list[10]. For example, "305" shows 30.
                        if (list[10].value.Count() == 3)
                        {
                            uc_setting.UC_PropertyDali.UC_SliderFadeRateLevel.SL_Setting.Value = Convert.ToDouble(list[10].value.Substring(0, 2));
                            uc_setting.UC_PropertyDali.UC_SliderFadeRateLevel.TB_ValueSetting.Text = list[10].value.Substring(0, 2) + POURCENTTOSECOND;
                        }
                        else if (list[10].value.Count() == 4)
                        {
                            uc_setting.UC_PropertyDali.UC_SliderFadeRateLevel.SL_Setting.Value = Convert.ToDouble(list[10].value.Substring(0, 3));
                            uc_setting.UC_PropertyDali.UC_SliderFadeRateLevel.TB_ValueSetting.Text = list[10].value.Substring(0, 3) + POURCENTTOSECOND;
                        }
                        else
                        {
                            uc_setting.UC_PropertyDali.UC_SliderFadeRateLevel.SL_Setting.Value = Convert.ToDouble(list[10].value.Substring(0, 1));
                            uc_setting.UC_PropertyDali.UC_SliderFadeRateLevel.TB_ValueSetting.Text = list[10].value.Substring(0, 1) + POURCENTTOSECOND;
                        }


                        uc_setting.UC_PropertyDali.UC_SliderFadeRateLevel.SL_Setting.ToolTip = uc_setting.UC_PropertyDali.UC_SliderFadeRateLevel.SL_Setting.Value;

                        uc_setting.UC_PropertyDali.UC_SliderFadeRateLevel.SL_Setting.ValueChanged += (sender1, ee) =>
                        {
                            (sender1 as Slider).ToolTip = ee.NewValue.ToString();
                            uc_setting.UC_PropertyDali.UC_SliderFadeRateLevel.TB_ValueSetting.Text = ee.NewValue.ToString() + POURCENTTOSECOND;
                        };
                    }

                    // UC_PhysicalMinLevel
                    {
                        uc_setting.UC_PropertyDali.UC_PhysicalMinLevel.Name = "UC_PhysicalMinLevel" + nameHeader;

                        // The physical minimum has a narrower range, 1..30, than the level
                        // sliders.
                        uc_setting.UC_PropertyDali.UC_PhysicalMinLevel.SL_Setting.Maximum = 30;
                        uc_setting.UC_PropertyDali.UC_PhysicalMinLevel.SL_Setting.Minimum = 1;
                        uc_setting.UC_PropertyDali.UC_PhysicalMinLevel.SL_Setting.Value = Convert.ToDouble((!string.IsNullOrEmpty(list[11].value)) ? list[11].value : "0");
                        uc_setting.UC_PropertyDali.UC_PhysicalMinLevel.TB_ValueSetting.Text = uc_setting.UC_PropertyDali.UC_PhysicalMinLevel.SL_Setting.Value.ToString() + POURCENT;
                        uc_setting.UC_PropertyDali.UC_PhysicalMinLevel.SL_Setting.ToolTip = uc_setting.UC_PropertyDali.UC_PhysicalMinLevel.SL_Setting.Value;

                        // When the physical minimum rises above the minimum level, the minimum
                        // level is raised to match. This check runs only on changes, so values
                        // loaded out of order stay as loaded until the slider moves.
                        uc_setting.UC_PropertyDali.UC_PhysicalMinLevel.SL_Setting.ValueChanged += (sender1, valueChanged) =>
                        {
                            (sender1 as Slider).ToolTip = valueChanged.NewValue.ToString();
                            uc_setting.UC_PropertyDali.UC_PhysicalMinLevel.TB_ValueSetting.Text = valueChanged.NewValue.ToString() + POURCENT;
                            //On vérifie que la valeur du slider physical min est plus petit que le slider level min
                            if (Convert.ToDouble(uc_setting.UC_PropertyDali.UC_SliderMinLevel.TB_ValueSetting.Text.Replace(POURCENT, "")) < valueChanged.NewValue)
                            {
                                // Example: the physical minimum is moved to 25 while the minimum
                                // level shows 10. The minimum level becomes 25. Setting its Value
                                // fires the minimum-level handler, which then checks it against
                                // the maximum.
                                uc_setting.UC_PropertyDali.UC_SliderMinLevel.TB_ValueSetting.Text = valueChanged.NewValue.ToString() + POURCENT;
                                uc_setting.UC_PropertyDali.UC_SliderMinLevel.SL_Setting.Value = valueChanged.NewValue;
                            }
                        };
                    }
                                           
                    // RB_Broadcast and RB_GroupAdd
                    {
                        uc_setting.UC_PropertyDali.RB_Broadcast.Name = "RB_Broadcast" + nameHeader;
                        // A second group name, GroupName1 plus the header, keeps this pair
                        // separate from the enable/disable pair of the same tab.
                        uc_setting.UC_PropertyDali.RB_Broadcast.GroupName = "GroupName1" + nameHeader;

                        uc_setting.UC_PropertyDali.RB_GroupAdd.Name = "RB_GroupAdd" + nameHeader;
                        uc_setting.UC_PropertyDali.RB_GroupAdd.GroupName = "GroupName1" + nameHeader;

                        
                        // Only the exact string "254" selects Broadcast. Any other value selects
                        // group addressing.
                        if (list[12].value == "254")
                        {
                            uc_setting.UC_PropertyDali.RB_Broadcast.IsChecked = true;
                            // The loaded choice is stored in the window field isBroadcastOld. A
                            // later call on another tab overwrites it.
                            isBroadcastOld = true;
                        }
                        else
                        {
                            uc_setting.UC_PropertyDali.RB_GroupAdd.IsChecked = true;
                            isBroadcastOld = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and the method returns normally, so the caller cannot
                // tell that the panel is incomplete.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Builds the simplest panel: a new SCS shutter control with only the enable/disable pair
        /// read from list[5]. Unlike the Dali and key-card builders, it does not change LA_Apply
        /// visibility.
        /// </summary>
        private void buildSettingForShutterScs(UC_TabItemSettingPeripheral uc_setting, string nameHeader)
        {
            try
            {
                // UC_SettingPropertyShutterScs
                {
                    uc_setting.UC_PropertyShutterScs = new UC_SettingPropertyShutterScs();
                    uc_setting.CA_Content.Content = uc_setting.UC_PropertyShutterScs;

                    uc_setting.UC_PropertyShutterScs.Name = "UC_PropertyShutterScs" + nameHeader;

                    /// RB_Disable and RB_Enable
                    {
                        // Same naming and grouping scheme as the Dali panel, so each tab's pair
                        // stays independent.
                        uc_setting.UC_PropertyShutterScs.RB_Disable.Name = "RB_Disable" + nameHeader;
                        uc_setting.UC_PropertyShutterScs.RB_Disable.GroupName = "GroupName" + nameHeader;

                        uc_setting.UC_PropertyShutterScs.RB_Enable.Name = "RB_Enable" + nameHeader;
                        uc_setting.UC_PropertyShutterScs.RB_Enable.GroupName = "GroupName" + nameHeader;

                        // Any value other than "0" checks Enable.
                        if (list[5].value == "0")
                        {
                            uc_setting.UC_PropertyShutterScs.RB_Disable.IsChecked = true;
                        }
                        else
                        {
                            uc_setting.UC_PropertyShutterScs.RB_Enable.IsChecked = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Builds the RC shutter panel from list[5] to list[8]. The output argument is used only to
        /// pick the service-mode layout at the end.
        /// </summary>
        private void buildSettingForShutterRC(UC_TabItemSettingPeripheral uc_setting, string nameHeader, AProject.Output output)
        {
            try
            {
                // UC_SettingPropertyShutterRC
                {
                    uc_setting.UC_PropertyShutterRC = new UC_SettingPropertyShutterRC();
                    uc_setting.CA_Content.Content = uc_setting.UC_PropertyShutterRC;

                    uc_setting.UC_PropertyShutterRC.Visibility = Visibility.Visible;

                    uc_setting.UC_PropertyShutterRC.Name = "UC_PropertyShutterRC" + nameHeader;

                    /// RB_Disable and RB_Enable
                    {
                        uc_setting.UC_PropertyShutterRC.RB_Disable.Name = "RB_Disable" + nameHeader;
                        uc_setting.UC_PropertyShutterRC.RB_Disable.GroupName = "GroupName" + nameHeader;

                        uc_setting.UC_PropertyShutterRC.RB_Enable.Name = "RB_Enable" + nameHeader;
                        uc_setting.UC_PropertyShutterRC.RB_Enable.GroupName = "GroupName" + nameHeader;

                        if (list[5].value == "0")
                        {
                            uc_setting.UC_PropertyShutterRC.RB_Disable.IsChecked = true;
                        }
                        else
                        {
                            uc_setting.UC_PropertyShutterRC.RB_Enable.IsChecked = true;
                        }
                    }

                    // UC_SliderTimeDelay
                    {
                        // The time delay allows 0..255, unlike the other sliders, which start at
                        // 1.
                        uc_setting.UC_PropertyShutterRC.UC_SliderTimeDelay.SL_Setting.Maximum = 255;
                        uc_setting.UC_PropertyShutterRC.UC_SliderTimeDelay.SL_Setting.Minimum = 0;
                        uc_setting.UC_PropertyShutterRC.UC_SliderTimeDelay.SL_Setting.Value = Convert.ToDouble(list[6].value);
                        // The text is built from the raw stored string rather than the slider
                        // value. If the value is outside 0..255, the text and the slider can
                        // disagree.
                        uc_setting.UC_PropertyShutterRC.UC_SliderTimeDelay.TB_ValueSetting.Text = list[6].value + SECOND;
                        uc_setting.UC_PropertyShutterRC.UC_SliderTimeDelay.SL_Setting.ToolTip =  uc_setting.UC_PropertyShutterRC.UC_SliderTimeDelay.SL_Setting.Value;


                        uc_setting.UC_PropertyShutterRC.UC_SliderTimeDelay.SL_Setting.ValueChanged += (sender1, ee) =>
                        {
                            (sender1 as Slider).ToolTip = ee.NewValue.ToString();
                            uc_setting.UC_PropertyShutterRC.UC_SliderTimeDelay.TB_ValueSetting.Text = ee.NewValue.ToString() + SECOND;

                        };
                    }

                    //UC_SliderStepSlat
                    {
                        // The step duration in list[7] uses 1..1000 with the MILISECOND suffix,
                        // and the period in list[8] below uses the same range and suffix.
                        uc_setting.UC_PropertyShutterRC.UC_SliderStepSlat.SL_Setting.Maximum = 1000;
                        uc_setting.UC_PropertyShutterRC.UC_SliderStepSlat.SL_Setting.Minimum = 1;

                        uc_setting.UC_PropertyShutterRC.UC_SliderStepSlat.SL_Setting.Value = Convert.ToDouble(list[7].value);
                        uc_setting.UC_PropertyShutterRC.UC_SliderStepSlat.TB_ValueSetting.Text =  list[7].value + MILISECOND;
                        uc_setting.UC_PropertyShutterRC.UC_SliderStepSlat.SL_Setting.ToolTip = uc_setting.UC_PropertyShutterRC.UC_SliderStepSlat.SL_Setting.Value;


                        uc_setting.UC_PropertyShutterRC.UC_SliderStepSlat.SL_Setting.ValueChanged += (sender1, ee) =>
                        {
                            (sender1 as Slider).ToolTip = ee.NewValue.ToString();
                            uc_setting.UC_PropertyShutterRC.UC_SliderStepSlat.TB_ValueSetting.Text = ee.NewValue.ToString() + MILISECOND;

                        };
                    }

                    //UC_SliderPeriodSlat
                    {
                        uc_setting.UC_PropertyShutterRC.UC_SliderPeriodSlat.SL_Setting.Maximum = 1000;
                        uc_setting.UC_PropertyShutterRC.UC_SliderPeriodSlat.SL_Setting.Minimum = 1;

                        uc_setting.UC_PropertyShutterRC.UC_SliderPeriodSlat.SL_Setting.Value = Convert.ToDouble(list[8].value);
                        uc_setting.UC_PropertyShutterRC.UC_SliderPeriodSlat.TB_ValueSetting.Text = list[8].value + MILISECOND;
                        uc_setting.UC_PropertyShutterRC.UC_SliderPeriodSlat.SL_Setting.ToolTip = uc_setting.UC_PropertyShutterRC.UC_SliderPeriodSlat.SL_Setting.Value;


                        uc_setting.UC_PropertyShutterRC.UC_SliderPeriodSlat.SL_Setting.ValueChanged += (sender1, ee) =>
                        {
                            (sender1 as Slider).ToolTip = ee.NewValue.ToString();
                            uc_setting.UC_PropertyShutterRC.UC_SliderPeriodSlat.TB_ValueSetting.Text = ee.NewValue.ToString() + MILISECOND;

                        };
                    }

                    // Exact, case-sensitive match on the mode string. Any other mode keeps all
                    // three sliders visible with their loaded values.
                    if (output.choiceOfModeOfUse == "Service")
                    {
                        uc_setting.UC_PropertyShutterRC.UC_SliderTimeDelay.SL_Setting.Value = 0;
                        uc_setting.UC_PropertyShutterRC.UC_SliderTimeDelay.TB_ValueSetting.Text = "0 s";

                        // Hidden rather than Collapsed keeps the space these controls occupy, so
                        // the layout of the panel does not shift.
                        uc_setting.UC_PropertyShutterRC.UC_SliderTimeDelay.Visibility = Visibility.Hidden;
                        uc_setting.UC_PropertyShutterRC.UC_SliderStepSlat.Visibility = Visibility.Hidden;
                        uc_setting.UC_PropertyShutterRC.UC_SliderPeriodSlat.Visibility = Visibility.Hidden;

                        uc_setting.UC_PropertyShutterRC.LA_TimeDelay.Visibility = Visibility.Hidden;
                        uc_setting.UC_PropertyShutterRC.LA_StepSlat.Visibility = Visibility.Hidden;
                        uc_setting.UC_PropertyShutterRC.LA_PeriodSlat.Visibility = Visibility.Hidden;
                    }
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        /// <summary>
        /// Builds the key-card panel. It takes no nameHeader, so its controls keep their default
        /// names.
        /// </summary>
        private void buildSettingForKeycardScs(UC_TabItemSettingPeripheral uc_setting)
        {
            try
            {
                // UC_SettingPropertyKeycard
                {
                    uc_setting.UC_PropertyKeyCard = new UC_SettingPropertyKeyCard();
                    uc_setting.CA_Content.Content = uc_setting.UC_PropertyKeyCard;

                    uc_setting.LA_Apply.Visibility = Visibility.Hidden;

                    // The negative top margin pulls the key-card control 60 units up inside the
                    // content area.
                    uc_setting.UC_PropertyKeyCard.Margin = new Thickness(0, -60, 0, 0);
                    uc_setting.UC_PropertyKeyCard.Visibility = Visibility.Visible;

                    // UC_InsertTime
                    {
                        int hour = 0;
                        int minute = 0;
                        int second = 0;

                        // list[6] holds a total number of seconds. It is split into hour, minute
                        // and second values, which are stored as strings in the insert-time
                        // control's data. A non-numeric or empty value makes Convert.ToInt32
                        // throw, so neither time is filled in.
                        Time.ConvertSecondToHourMinuteSecond(Convert.ToInt32(list[6].value), out hour, out minute, out second);
                        uc_setting.UC_PropertyKeyCard.UC_InsertTime.data.TheHour = hour.ToString();
                        uc_setting.UC_PropertyKeyCard.UC_InsertTime.data.TheMinutes = minute.ToString();
                        uc_setting.UC_PropertyKeyCard.UC_InsertTime.data.TheSecondes = second.ToString();

                        hour = 0;
                        minute = 0;
                        second = 0;

                        // The same split is applied to list[7] for the remove-time control.
                        Time.ConvertSecondToHourMinuteSecond(Convert.ToInt32(list[7].value), out hour, out minute, out second);
                        uc_setting.UC_PropertyKeyCard.UC_RemoveTime.data.TheHour = hour.ToString();
                        uc_setting.UC_PropertyKeyCard.UC_RemoveTime.data.TheMinutes = minute.ToString();
                        uc_setting.UC_PropertyKeyCard.UC_RemoveTime.data.TheSecondes = second.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Same handling as the other builders: the error is reported at low priority and
                // the method returns.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }


    }
}
