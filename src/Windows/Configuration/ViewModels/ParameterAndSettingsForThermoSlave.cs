/*
 * Holds the data behind one thermostat-slave parameter row: the stored slave setting, its base
 * parameter definition, its value type, a translated description and an optional list of value
 * mappings. Only the reset tooltip is computed, and it reads the translator's current text on
 * every get instead of storing it.
 */
using static Product_Configuration_Tool.AProject;
using GalaSoft.MvvmLight;
using Product_Configuration_Tool.ClassesRessouces.Helpers;
using Product_Configuration_Tool.Database.Class;
using Product_Configuration_Tool.Database.Enums;
using System.Collections.Generic;

namespace Product_Configuration_Tool.Windows.Configuration.ViewModels
{
    public class ParameterAndSettingsForThermoSlave
    {
        public ThermoSlaveSetting ThermoSettings { get; set; }
        public ParameterBase BaseSettings { get; set; }
        public TypeParameterEnum Type { get; set; }
        public string ToolTip_ResetDefault_Translate => MainWindow.translatorManager.translatorManagerToolTip.ToolTipResetDefaultValueUserSettings;
        public string Description_Parameter_Translate { get; set; }
        public List<MappingValueTranslation> MappingValues { get; set; }
    }
}
