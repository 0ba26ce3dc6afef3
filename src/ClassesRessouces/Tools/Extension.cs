/*
 * Tests a PeripheralType against named groups of types. TelNetEvents uses the master-or-slave test
 * so its thermostat name search covers both kinds.
 */
using Product_Configuration_Tool.Classes;

namespace Product_Configuration_Tool.ClassesRessouces.Tools
{
    public static class Extension
    {
        /// <summary>
        /// True for Thermostat and ThermostatSlave, false for every other type.
        /// </summary>
        public static bool IsThermostatSlaveOrMaster(this PeripheralType type)
        {
            return type == PeripheralType.Thermostat
                   || type == PeripheralType.ThermostatSlave;
        }


        public static bool IsThermostatSlave(this PeripheralType type)
        {
            return type == PeripheralType.ThermostatSlave;
        }


        public static bool IsThermostatMaster(this PeripheralType type)
        {
            return type == PeripheralType.Thermostat;
        }


        public static bool IsIndicator(this PeripheralType type)
        {
            return type == PeripheralType.IndicatorMrDnd;
        }
    }
}
