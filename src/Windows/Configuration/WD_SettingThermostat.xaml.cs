/*
 * Prepares the thermostat settings window: the constructor builds the XAML controls, wires the
 * Cancel and Update buttons, fills every label, radio button, checkbox and tab header with text
 * from MainWindow.translatorManager, and seeds the pump, actuator, heating-type and cooling-type
 * combo boxes with their "select" entries. The fields are per-window state for the other handlers
 * of this partial class: the selected peripheral and its index, the settings user control, the
 * thermostat actuator lists, and scratch lists. Field initializers read
 * MainWindow.translatorManager, so it must be populated before the window is constructed.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Media;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;


using Microsoft.Win32;

using Product_Configuration_Tool.UC.Tools.Settings;

using Product_Configuration_Tool.UC.Tools;

#endregion

namespace Product_Configuration_Tool.Windows.Configuration
{
    /// <summary>
    /// Interaction logic for WD_SettingThermostat.xaml
    /// </summary>
    public partial class WD_SettingThermostat : Window
    {
        /// <summary>
        /// Holds a peripheral plus an int index beside it; nothing in the constructor assigns
        /// either, so both keep their defaults (null and 0) until another member sets them.
        /// </summary>
        AProject.Peripheral thePeripheralSelect;
        int indexthePeripheralSelect;

        /// <summary>
        /// Left null by the constructor; it must be assigned before anything dereferences it.
        /// </summary>
        UC_SettingPropertyThermo ucSettingPropertyThermo;

        /// <summary>
        /// Unlike the lists further down, these two have no initializer, so they stay null until
        /// assigned elsewhere.
        /// </summary>
        List<AProject.Peripheral> listActuatorThermo;
        List<AProject.InfoActuatorThermo> listInfoActuatorThermo;

        /// <summary>
        /// Starts false and is not touched in the constructor.
        /// </summary>
        private bool ALT_F4 = false;
        /// <summary>
        /// Starts at 0 and is not touched in the constructor.
        /// </summary>
        private int Thermostat_Mermory_temp_value = 0;

        /// <summary>
        /// Built by a field initializer, which runs before the constructor body. A null
        /// MainWindow.translatorManager or a missing variable therefore throws before
        /// InitializeComponent. It holds four translated type names, so it matches text in the
        /// current language, not fixed keys.
        /// </summary>
        string[] TypesWith4Pipes = new string[] { MainWindow.translatorManager.translatorManagerVariables.pipes4fancoilactuatorwith010vvalves.name,
                                                    MainWindow.translatorManager.translatorManagerVariables.pipes4fancoilactuatorwith010vspeed.name,
                                                    MainWindow.translatorManager.translatorManagerVariables.temperaturecontrol4pipesfancoilactuator.name,
                                                    MainWindow.translatorManager.translatorManagerVariables.temperaturecontrol4pipesfancoilactuatoronoff.name};

        /* ************************************************************
         * Variable Brush Converter
         * ************************************************************/

        private BrushConverter bc = new BrushConverter();

        /// <summary>
        /// All four counters start at -1, a value no list count can take, and the constructor
        /// leaves them at -1.
        /// </summary>
        private int oldNbUniteForCoolingType = -1;
        private int oldNbUniteForHeatingType = -1;
        private int nbUniteForCoolingType = -1;
        private int nbUniteForHeatingType = -1;

        /// <summary>
        /// These three lists are created empty when the window is constructed, so they are never
        /// null and code can add to them right away.
        /// </summary>
        private List<AProject.Peripheral> listInitialPeriph = new List<AProject.Peripheral>();
        private List<AProject.ActuatorPumpSetting> listTempActuator = new List<AProject.ActuatorPumpSetting>();
        private List<AProject.ActuatorPumpSetting> listTempPump = new List<AProject.ActuatorPumpSetting>();

        /* ************************************************************
        * Constructor WD_SettingThermostat
        * ************************************************************/
        public WD_SettingThermostat()
        {
            // Must run first: the named controls used below are only created here, and touching
            // them earlier would hit null references.
            InitializeComponent();

            // The Update button is wired to BT_Save_Click, so the handler name and the button name
            // differ. Both handlers are attached in code rather than only in XAML.
            BT_Cancel.Click += BT_Cancel_Click;
            BT_Update.Click += BT_Save_Click;

            ///Traduction - Label bottum
            LA_LibBtnCancel.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelCancel;
            // Button captions for the Update and Cancel buttons come from the label translations.
            LA_LibBtnUpdate.Content = MainWindow.translatorManager.translatorManagerLabels.nameBtnLabelSave;
            // The General header gets a space on both sides and the other two tabs only a trailing
            // space, so header widths differ slightly from the raw translated text.
            TI_General.Header = " " + MainWindow.translatorManager.translatorManagerTitle.titleTabItemGeneralThermo + " " ;
            TI_Setting.Header = MainWindow.translatorManager.translatorManagerTitle.titleTabItemSettingThermo + " ";
            TI_Advanced.Header = MainWindow.translatorManager.translatorManagerTitle.titleTabItemAdvancedThermo + " ";

            // Labels for the plant type section of the General tab.
            LA_PlantType.Content = MainWindow.translatorManager.translatorManagerLabels.plantType;
            LA_HeatingType.Content = MainWindow.translatorManager.translatorManagerLabels.heatingType;
            LA_CoolingType.Content = MainWindow.translatorManager.translatorManagerLabels.coolingType;
            // This control is set through Text, not Content like its neighbours, so it is a text
            // element and not a content control.
            LA_NumberOfOutputOnActuator.Text = MainWindow.translatorManager.translatorManagerLabels.numberOfOutputUsedOnActuator;

            // Titles for the actuator and pump sections reuse the title translations, not the
            // label translations.
            LA_Actuator.Content = MainWindow.translatorManager.translatorManagerTitle.titleActuators;
            LA_Pump.Content = MainWindow.translatorManager.translatorManagerTitle.titlePumps;

            // Both temperature radio buttons only get captions here; which one is checked comes
            // from XAML or other code.
            LA_TemperatureFormat.Content = MainWindow.translatorManager.translatorManagerLabels.temperatureFormat;
            LA_TemperatureChoice.Content = MainWindow.translatorManager.translatorManagerLabels.temperatureChoice;
            RB_Ambient.Content = MainWindow.translatorManager.translatorManagerLabels.ambient;
            RB_Setpoint.Content = MainWindow.translatorManager.translatorManagerLabels.setpoint;

            // Caption texts for the heating setpoint fields, from maximum down to antifreeze.
            LA_Heating.Content = MainWindow.translatorManager.translatorManagerLabels.heating;
            LA_MaxHeatingSetpoint.Content = MainWindow.translatorManager.translatorManagerLabels.maxHeating;
            LA_MinHeatingSetpoint.Content = MainWindow.translatorManager.translatorManagerLabels.minHeating;
            LA_ConfortHeatingSetpoint.Content = MainWindow.translatorManager.translatorManagerLabels.confortHeating;
            LA_EcoHeatingSetpoint.Content = MainWindow.translatorManager.translatorManagerLabels.ecoHeating;
            LA_Antifreeze.Content = MainWindow.translatorManager.translatorManagerLabels.antifreeze;

            // Caption texts for the cooling setpoint fields, ending with thermal protection.
            LA_Cooling.Content = MainWindow.translatorManager.translatorManagerLabels.cooling;
            LA_MaxCoolingSetpoint.Content = MainWindow.translatorManager.translatorManagerLabels.maxCooling;
            LA_MinCoolingSetpoint.Content = MainWindow.translatorManager.translatorManagerLabels.minCooling;
            LA_ConfortCoolingSetpoint.Content = MainWindow.translatorManager.translatorManagerLabels.confortCooling;
            LA_EcoCoolingSetpoint.Content = MainWindow.translatorManager.translatorManagerLabels.ecoCooling;
            LA_ThermalProtectionSetpoint.Content = MainWindow.translatorManager.translatorManagerLabels.thermalProtection;


            // The pump and actuator function combo boxes are seeded from the translated
            // selectFunction variable. Heating and cooling type each get the translated "select"
            // name as the first item this constructor adds.
            BuildComboBoxPumpFunctionAndActuatorFunction(MainWindow.translatorManager.translatorManagerVariables.selectFunction);
            CB_HeatingType.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
            CB_CoolingType.Items.Add(MainWindow.translatorManager.translatorManagerVariables.select.name);
            BuildSelectComboboxPump();
            BuildSelectComboboxActuator();

            // Subscribed only after InitializeComponent, so a Celsius or Fahrenheit IsChecked
            // value set in XAML does not raise these handlers at load; they fire only for later
            // changes.
            RB_Celsius.Checked += RB_Celsius_Checked;
            RB_Fahrenheit.Checked += RB_Fahrenheit_Checked;

            // Backlight texts for the standby level; the enable and disable captions reuse the
            // same shared translations as the other enable/disable pairs below.
            LA_BacklightSetting.Content = MainWindow.translatorManager.translatorManagerLabels.backLightSetting;
            LA_BacklightStandByLevelDisplay.Content = MainWindow.translatorManager.translatorManagerLabels.backLightSettingDisplay;
            RB_BacklightStandByLevelEnable.Content = MainWindow.translatorManager.translatorManagerLabels.enableChoice;
            RB_BacklightStandByLevelDisable.Content = MainWindow.translatorManager.translatorManagerLabels.disableChoice;
            LA_BackLightStandByLevel.Content = MainWindow.translatorManager.translatorManagerLabels.backLightStandByLevel;

            // Advanced tab heating block: ventilation mode (continuous or auto) and the fan
            // auto-speed pushbutton option.
            LA_AdvancedHeating.Content = MainWindow.translatorManager.translatorManagerLabels.heating;
            LA_HeatingFancoilVentilation.Content = MainWindow.translatorManager.translatorManagerLabels.heatingFancoilVentilation;
            RB_HeatingFancoilVentilationContinous.Content = MainWindow.translatorManager.translatorManagerLabels.continousChoice;
            RB_HeatingFancoilVentilationAuto.Content = MainWindow.translatorManager.translatorManagerLabels.autoChoice;
            RB_HeatingButtonFanAutoSpeedEnable.Content = MainWindow.translatorManager.translatorManagerLabels.enableChoice;
            RB_HeatingButtonFanAutoSpeedDisable.Content = MainWindow.translatorManager.translatorManagerLabels.disableChoice;
            LA_HeatingButtonFanAutoSpeed.Content = MainWindow.translatorManager.translatorManagerLabels.pushbuttonHeatingFancoilAutoSpeed;
            // The cooling block mirrors the heating block with the same choice translations; only
            // the section and option labels differ.
            LA_AdvancedCooling.Content = MainWindow.translatorManager.translatorManagerLabels.cooling;
            LA_CoolingFancoilVentilation.Content = MainWindow.translatorManager.translatorManagerLabels.coolingFancoilVentilation;
            LA_CoolingButtonFanAutoSpeed.Content = MainWindow.translatorManager.translatorManagerLabels.pushbuttonCoolingFancoilAutoSpeed;
            RB_CoolingFancoilVentilationContinous.Content = MainWindow.translatorManager.translatorManagerLabels.continousChoice;
            RB_CoolingFancoilVentilationAuto.Content = MainWindow.translatorManager.translatorManagerLabels.autoChoice;
            RB_CoolingButtonFanAutoSpeedEnable.Content = MainWindow.translatorManager.translatorManagerLabels.enableChoice;
            RB_CoolingButtonFanAutoSpeedDisable.Content = MainWindow.translatorManager.translatorManagerLabels.disableChoice;
            // Miscellaneous options: calibration, change-over and memory. The change-over and
            // memory labels are set through Text, like the output-count label above.
            LA_Miscellaneous.Content = MainWindow.translatorManager.translatorManagerLabels.miscellaneous;
            LA_ThermostatCalibration.Content = MainWindow.translatorManager.translatorManagerLabels.thermostatCalibration;
            RB_ThermostatCalibrationEnable.Content = MainWindow.translatorManager.translatorManagerLabels.enableChoice;
            RB_ThermostatCalibrationDisable.Content = MainWindow.translatorManager.translatorManagerLabels.disableChoice;
            LA_ChangeOver.Text = MainWindow.translatorManager.translatorManagerLabels.thermostatChangeOver;
            RB_ChangeOverEnable.Content = MainWindow.translatorManager.translatorManagerLabels.enableChoice;
            RB_ChangeOverDisable.Content = MainWindow.translatorManager.translatorManagerLabels.disableChoice;
            LA_Memory.Text = MainWindow.translatorManager.translatorManagerLabels.thermostatMemory;
            RB_MemoryEnable.Content = MainWindow.translatorManager.translatorManagerLabels.enableChoice;
            RB_MemoryDisable.Content = MainWindow.translatorManager.translatorManagerLabels.disableChoice;

            // Heating and cooling share the same translations for the timeout,
            // infinite-ventilation checkbox and fan-delay captions, so changing one key changes
            // both sides.
            LA_HeatingVentilationTimeout.Content = MainWindow.translatorManager.translatorManagerLabels.DelayAfterSwitchOffVentilation;
            LA_CoolingVentilationTimeout.Content = MainWindow.translatorManager.translatorManagerLabels.DelayAfterSwitchOffVentilation;
            CK_HeatingInfinite.Content = MainWindow.translatorManager.translatorManagerLabels.InfiniteVentilation;
            CK_CoolingInfinite.Content = MainWindow.translatorManager.translatorManagerLabels.InfiniteVentilation;
            LA_HeatingFanDelay.Content = MainWindow.translatorManager.translatorManagerLabels.FanDelayVentilation;
            LA_CoolingFanDelay.Content = MainWindow.translatorManager.translatorManagerLabels.FanDelayVentilation;


        }
    }
}
