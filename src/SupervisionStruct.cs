/*
 * Holds one bindable supervision row: a label, command choices, a type, a resulting peripheral
 * name and a supervisable mode, of which only the mode raises a change notification. Nested enums
 * list the supervision modules, return status codes, supervisable modes and BACnet object types.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace Product_Configuration_Tool
{
    public class SupervisionStruct : INotifyPropertyChanged
    {
        /// <summary>
        /// Private backing store for ResultSupervisable; setting it directly bypasses the
        /// notification.
        /// </summary>
        private SupervisableMode resultSupervisable { get; set; }
        public string ResultPeriphName { get; set; }

        public string Label { get; set; }
        public ObservableCollection<string> ChoiceCmd { get; set; }

        public string Type { get; set; }


        public SupervisableMode ResultSupervisable
        {
            get { return resultSupervisable; }
            set
            {
                // Raises the event on every assignment, including when the value is unchanged.
                this.resultSupervisable = value;
                this.OnPropertyChanged("ResultSupervisable");
            }
        }

        /// <summary>
        /// The values are implicit, 0 to 32 in declaration order, so scenarioN1 is 21 and
        /// thermostatFan is 32; inserting a member shifts every later value.
        /// </summary>
        public enum ModuleSupervision
        {
            presence,
            presenceVirtualKeycard,
            pms,
            powerCircuit,
            lightingCircuit,
            shutter,
            consumption,
            greenSensitiveRc,
            greenSensitiveReset,
            razConsumption,
            heatingMode,
            celsiusFahrenheitUnit,
            ambientTemperature,
            temperatureSetpoint,
            summerWinter,
            mrDndScs,
            mrDndRc,
            roomServiceScs,
            roomServiceRc,
            alarmeSosScs,
            alarmeSosRC,
            scenarioN1,
            scenarioN2,
            scenarioN3,
            scenarioN4,
            scenarioN5,
            externalScenarioN1,
            externalScenarioN2,
            externalScenarioN3,
            externalScenarioN4,
            externalScenarioN5,
            sumEnergy,
            thermostatFan

        }

        public enum ReturnStatutSupervision
        {
            /// <summary>
            /// The six status codes take 0 to 5 in order: cmdDndMrScs is 0 and rcDndMrRc is 5.
            /// </summary>
            cmdDndMrScs,
            indDndMrScs,
            rcDndMrScs,
            cmdDndMrRc,
            indDndMrRc,
            rcDndMrRc,
            // Compared with a peripheral index: values that no index takes.
            badPeriph = -2,
            multiDetecNoused = -3,
            communicationDisable = -4
        }

        /// <summary>
        /// Implicit values: supervisableOk is 0, supevisable 1, nosupervisable 2.
        /// </summary>
        public enum SupervisableMode
        {
            supervisableOk,
            supevisable,
            nosupervisable
        }

        /// <summary>
        /// The numbers are the standard BACnet object type codes, which is why they skip 6, 7 and 9
        /// to 12.
        /// </summary>
        public enum ValueObject
        {
            OBJECT_ANALOG_INPUT = 0,
            OBJECT_ANALOG_OUTPUT = 1,
            OBJECT_ANALOG_VALUE = 2,
            OBJECT_BINARY_INPUT = 3,
            OBJECT_BINARY_OUTPUT = 4,
            OBJECT_BINARY_VALUE = 5,
            OBJECT_DEVICE = 8,
            OBJECT_MULTISTATE_INPUT = 13,
            OBJECT_MULTISTATE_OUTPUT = 14,
            OBJECT_MULTISTATE_VALUE = 19
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public, so outside code can raise a notification for any property name; nothing happens
        /// when no handler is attached.
        /// </summary>
        public void OnPropertyChanged(string prop)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
    }

}
