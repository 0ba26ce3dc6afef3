/*
 * Holds the per-instance state for this part of FilesObiRc: a private set of numbered object
 * kinds, one ObjectSCS list per kind, a product list and several integer counters with fixed
 * starting values. Every field gets its initial value where it is declared, so each list starts
 * empty rather than null and can be added to without further setup. The enum, the per-kind lists
 * and the special-shutter counter are private. The product and device lists and the address
 * counters are public, so other classes can read and change them directly.
 */
using System.Collections.Generic;
using static Product_Configuration_Tool.AProject;

namespace Product_Configuration_Tool
{
    public partial class FilesObiRc
    {
        /// <summary>
        /// Each member has an explicit value from 0 to 33 with no gaps. A value therefore does not
        /// depend on the member's position, and a new kind needs the next free number, 34.
        /// </summary>
        private enum NAME_OF_OBJECT
        {
            OBJECT_AUX_INPUT = 0,
            OBJECT_RELAY = 1,
            OBJECT_ENERGY = 2,
            OBJECT_LOGIC_GATE = 3,
            OBJECT_COMPARATOR = 4,
            OBJECT_INPUT_CENTRALIZATION_SCS = 5,
            OBJECT_OUTPUT_ACTUATOR_SCS = 6,
            OBJECT_OUTPUT_DIMMER_SCS = 7,
            OBJECT_OUTPUT_SHUTTER_SCS = 8,
            OBJECT_BINARY_INPUT = 9,
            OBJECT_ANALOG_INPUT = 10,
            OBJECT_BINARY_OUTPUT = 11,
            OBJECT_DEVICE = 12,
            OBJECT_KEYCARD_SCS = 13,
            OBJECT_INPUT_DETECTION_SCS = 14,
            OBJECT_FSM = 15,
            OBJECT_SPECIAL_SHUTTER = 16,
            OBJECT_OUTPUT_DIMMER_DALI = 17,
            OBJECT_THERMOSTAT = 18,
            OBJECT_FAN = 19,
            OBJECT_INPUT_TEMP_PROBE_SCS = 20,
            OBJECT_ANALOG_OUTPUT = 21,
            OBJECT_ROOT = 22,
            OBJECT_SCHEDULER = 23,
            OBJECT_ANALOG_VALUE = 24,
            OBJECT_BINARY_VALUE = 25,
            OBJECT_MULTISTATE_INPUT = 26,
            OBJECT_MULTISTATE_OUTPUT = 27,
            OBJECT_MULTISTATE_VALUE = 28,
            OBJECT_INPUT_LUMINOSITY_SCS = 29,
            OBJECT_DND_MUR_CDE_SCS = 30,
            OBJECT_DND_MUR_IND_SCS = 31,
            OBJECT_THERMOSTAT_INTERFACE_SCS = 32,
            OBJECT_ARITHMETIC = 33,
        }

        /// <summary>
        /// One list per object kind follows. The list names do not always repeat the enum names,
        /// for example ListObjectAux against OBJECT_AUX_INPUT and ListObjectDimmer against
        /// OBJECT_OUTPUT_DIMMER_SCS.
        /// </summary>
        private List<ObjectSCS> ListObjectAux = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectRelay = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectEnergy = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectLogicGate = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectComparator = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectInputCentralizationScs = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectOutputActuatorScs = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectDimmer = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectShutter = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectBinaryInput = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectAnalogInput = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectBinaryOutput = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectKeyCardScs = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectInputDetection = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectFsm = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectSpecialShutter = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectDimmerDali = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectThermostat = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectFan = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectInputTempProbe = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectAnalogOutput = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectRoot = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectScheduler = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectAnalogValue = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectBinaryValue = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectMultistateInput = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectMultistateOutput = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectMultistateValue = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectInputLuminosityScs = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectDndMurCdeScs = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectDndMurIndScs = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectThermostatInterfaceScs = new List<ObjectSCS>();
        private List<ObjectSCS> ListObjectArithmetic = new List<ObjectSCS>();
        /// <summary>
        /// Unlike the lists above, this one has no NAME_OF_OBJECT member with a matching name.
        /// </summary>
        private List<ObjectSCS> ListObjectClock = new List<ObjectSCS>();

        /// <summary>
        /// Starts at 1 rather than 0, and is the only counter in this part that is private.
        /// </summary>
        private int nbInstanceObjetSpecialShutter = 1;

        /// <summary>
        /// Public, and starts empty like every list here.
        /// </summary>
        public List<productSCS> listProduct = new List<productSCS>();
        /// <summary>
        /// Public, unlike the other per-kind lists, and declared apart from them although
        /// OBJECT_DEVICE is in the enum.
        /// </summary>
        public List<ObjectSCS> ListObjectDevice = new List<ObjectSCS>();

        /// <summary>
        /// The counters from here down are public and start at fixed values. Three start above
        /// 0x1000, while adressKeyCard starts at 0x01.
        /// </summary>
        public int ADDR = 1;
        public int adress = 0x1001;
        public int adressKeyCard = 0x01;
        public int adressAccessCode = 0x78C8;
        public int adressProbe = 0x3101;
    }
}
