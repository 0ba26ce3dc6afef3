/*
 * Makes sure the configuration ini file exists and holds the expected keys. A missing file is
 * written from scratch with defaults for the Configuration, Expert, Bacnet, Thermo and Device
 * sections. An existing file only gets the keys it lacks, added through ConfigIniParser, so values
 * already set are kept. Any exception is logged through App.managedError at normal priority and
 * not rethrown.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;

namespace Product_Configuration_Tool
{
    public static class FileConfigIni
    {
        public static void CheckIsExistingFileConfigIni()
        {
            try
            {
                var configurationFile = ApplicationSettings.ConfigIniFilePath;
                if (!File.Exists(configurationFile))
                {
                    // We create configuration file if it doesn't exist
                    StreamWriter sw = new StreamWriter(configurationFile);
                    sw.WriteLine("[Configuration]");
                    sw.WriteLine("Language=french");
                    sw.WriteLine("InterfaceReseaux=");
                    sw.WriteLine("UseLocalIpForBacnetReceiver=False");
                    sw.WriteLine("UseIpAddressForBacnetReceiver=");
                    sw.WriteLine("[Expert]");
                    sw.WriteLine("ExpertMode=False");
                    sw.WriteLine("[Bacnet]");
                    sw.WriteLine("TimeOutGlobal=60000");
                    sw.WriteLine("TimeOutBetweenTwoIAm=3000");
                    sw.WriteLine("[Thermo]");
                    // Thermo defaults come as Min/Max pairs for each cooling or heating mode; for
                    // example, heating eco runs from 10 to 20.
                    sw.WriteLine("MinCoolingEco=20");
                    sw.WriteLine("MaxCoolingEco=35");
                    sw.WriteLine("MinCoolingComfort=3");
                    sw.WriteLine("MaxCoolingComfort=34");
                    sw.WriteLine("MinHeatingEco=10");
                    sw.WriteLine("MaxHeatingEco=20");
                    sw.WriteLine("MinHeatingComfort=11");
                    sw.WriteLine("MaxHeatingComfort=40");
                    sw.WriteLine("[Device]");
                    sw.WriteLine("Login=admin");
                    sw.WriteLine("Password=password");
                    sw.Dispose();
                }
                else
                {
                    ConfigIniParser configIniParser = new ConfigIniParser(configurationFile);

                    // The order of these calls does not matter because each one only adds a key
                    // that is absent. Language and InterfaceReseaux are not added here, so an
                    // existing file that lacks them stays without them.
                    SetIniKey(configIniParser, "Expert", "ExpertMode", "False");
                    SetIniKey(configIniParser, "Configuration", "UseLocalIpForBacnetReceiver", "False");
                    SetIniKey(configIniParser, "Configuration", "UseIpAddressForBacnetReceiver", "");
                    SetIniKey(configIniParser, "Bacnet", "TimeOutGlobal", "60000");
                    SetIniKey(configIniParser, "Bacnet", "TimeOutBetweenTwoIAm", "3000");
                    // These two keys are added under Bacnet as well as under Configuration, while
                    // a newly created file holds them only under Configuration.
                    SetIniKey(configIniParser, "Bacnet", "UseLocalIpForBacnetReceiver", "False");
                    SetIniKey(configIniParser, "Bacnet", "UseIpAddressForBacnetReceiver", "");
                    SetIniKey(configIniParser, "Thermo", "MinCoolingEco", "20");
                    SetIniKey(configIniParser, "Thermo", "MinCoolingComfort", "3");
                    SetIniKey(configIniParser, "Thermo", "MaxCoolingEco", "35");
                    SetIniKey(configIniParser, "Thermo", "MaxCoolingComfort", "34");
                    SetIniKey(configIniParser, "Thermo", "MinHeatingEco", "10");
                    SetIniKey(configIniParser, "Thermo", "MinHeatingComfort", "11");
                    SetIniKey(configIniParser, "Thermo", "MaxHeatingEco", "20");
                    SetIniKey(configIniParser, "Thermo", "MaxHeatingComfort", "40");
                    SetIniKey(configIniParser, "Device", "Login", "admin");
                    SetIniKey(configIniParser, "Device", "Password", "password");
                }
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Normal, ManagedError.Code_error.CodeErreurGenerale, ex, null);
            }


        }

        /// <summary>
        /// Writes the value only when GetKey returns null for that group and key, and calls
        /// SaveSettings after each added key; keys already present are left untouched.
        /// </summary>
        private static void SetIniKey(ConfigIniParser configIniParser, string group, string key, string value)
        {
            if (configIniParser.GetKey(group, key) == null)
            {
                configIniParser.SetKey(group, key, value);
                configIniParser.SaveSettings();
            }
        }
    }
}
