/*
 * Holds one set of values in a single mutable object: room controller identity, scenario settings,
 * input and output mappings, network addresses, a time of day, luminosity bounds, door contact and
 * sensor settings, five external scenarios, and event trigger and release data. Each member is a
 * private field with a public property whose getter returns the field and whose setter stores the
 * given value unchanged. Nothing is computed from other fields, so callers may set properties in
 * any order, and a value is only as valid as whatever the caller assigned.
 */
using Product_Configuration_Tool.UC.Tools.Configuration;

namespace Product_Configuration_Tool
{
    /// <summary>
    /// There is no explicit constructor, so a new instance starts with every field null, and any
    /// reader must handle null until a caller has assigned a value.
    /// </summary>
    public class Data
    {
        /// <summary>
        /// Backs TheIdRoomController and is kept apart from the three numbered Mac fields, so
        /// setting one never changes the others.
        /// </summary>
        private string idRoomController;
        private string theInformation;
        private string theRef;
        private string theNote;
        private string theNameScenario;
        private string theTypology;
        /// <summary>
        /// These two fields hold references to UC_ListBoxLocationScenario objects rather than text.
        /// The setter stores the reference itself, so two Data instances given the same object
        /// share it.
        /// </summary>
        private UC_ListBoxLocationScenario theLocation;
        private UC_ListBoxLocationScenario theLocationSelected;
        private string theTroc;
        private string thePriority;
        private string theValue;
        /// <summary>
        /// Input and output each keep a name, property and instance as separate strings, and
        /// nothing links the input triple to the output triple.
        /// </summary>
        private string theNameInput;
        private string thePropertyInput;
        private string theInstanceInput;
        private string theNameOutput;
        private string thePropertyOutput;
        private string theInstanceOutput;
        private string theExternal;
        private string theId;
        /// <summary>
        /// Held as text with no parsing or range check, so any numeric limit must be enforced by
        /// the code that sets it.
        /// </summary>
        private string theBacnetInstanceNumber;
        /// <summary>
        /// Three numbered slots alongside idRoomController. All four are stored and returned
        /// independently.
        /// </summary>
        private string idRoomControllerMac1;
        private string idRoomControllerMac2;
        private string idRoomControllerMac3;
        private string nameRoom;
        private string theNameRC;
        private string ipAdd;
        private string ipAdd1;
        private string ipAdd2;
        private string ipAdd3;
        private string ipMaskAdd;
        private string ipMaskAdd1;
        private string ipMaskAdd2;
        private string ipMaskAdd3;
        private string ipGateway;
        private string ipGateway1;
        private string ipGateway2;
        private string ipGateway3;
        private string dnsAdd;
        private string dnsAdd1;
        private string dnsAdd2;
        private string dnsAdd3;
        /// <summary>
        /// The time parts are plain strings with no range or carry, so a minutes value of "75"
        /// stays "75" and nothing is added to hour.
        /// </summary>
        private string hour;
        private string minutes;
        private string secondes;
        private string doorContact;
        private string sensor;
        /// <summary>
        /// Minimum and maximum are not compared, so a minimum of "80" with a maximum of "20" is
        /// accepted as set.
        /// </summary>
        private string luminosityMinLevel;
        private string luminosityMaxLevel;
        /// <summary>
        /// Exactly five fixed external scenario slots. A sixth would need its own field and
        /// property, because they are not a collection.
        /// </summary>
        private string externalScenario1;
        private string externalScenario2;
        private string externalScenario3;
        private string externalScenario4;
        private string externalScenario5;
        /// <summary>
        /// Trigger and release are each paired with a location string. Unlike theLocation, these
        /// locations are plain text, not list box references.
        /// </summary>
        private string theEventTrigger;
        private string theLocationEventTrigger;
        private string theEventRelease;
        private string theLocationEventRelease;

        /// <summary>
        /// Like every property below, the getter returns its field and the setter assigns the value
        /// unchanged. The class raises no change notification, so a display showing these values is
        /// not refreshed by a set.
        /// </summary>
        public string TheIdRoomController
        {
            get { return this.idRoomController; }
            set { this.idRoomController = value; }
        }
        public string TheIdRoomControllerMac1
        {
            get { return this.idRoomControllerMac1; }
            set { this.idRoomControllerMac1 = value; }
        }
        public string TheIdRoomControllerMac2
        {
            get { return this.idRoomControllerMac2; }
            set { this.idRoomControllerMac2 = value; }
        }
        public string TheIdRoomControllerMac3
        {
            get { return this.idRoomControllerMac3; }
            set { this.idRoomControllerMac3 = value; }
        }
        public string TheNameRoom
        {
            get { return this.nameRoom; }
            set { this.nameRoom = value; }
        }


        public string TheInformation
        {
            get { return this.theInformation; }
            set { this.theInformation = value; }
        }
        public string TheRef
        {
            get { return this.theRef; }
            set { this.theRef = value; }
        }
        public string TheNote
        {
            get { return this.theNote; }
            set { this.theNote = value; }
        }

        public string TheNameScenario
        {
            get { return this.theNameScenario; }
            set { this.theNameScenario = value; }
        }
        public string TheTypology
        {
            get { return this.theTypology; }
            set { this.theTypology = value; }
        }
        /// <summary>
        /// Returns the stored reference, so changes made through the returned object are seen by
        /// every holder of that reference.
        /// </summary>
        public UC_ListBoxLocationScenario TheLocation
        {
            get { return this.theLocation; }
            set { this.theLocation = value; }
        }
        /// <summary>
        /// Independent of TheLocation; assigning one does not update the other.
        /// </summary>
        public UC_ListBoxLocationScenario TheLocationSelected
        {
            get { return this.theLocationSelected; }
            set { this.theLocationSelected = value; }
        }
        public string ThePriority
        {
            get { return this.thePriority; }
            set { this.thePriority = value; }
        }
        public string TheTroc
        {
            get { return this.theTroc; }
            set { this.theTroc = value; }
        }
        public string TheValue
        {
            get { return this.theValue; }
            set { this.theValue = value; }
        }

        public string ThePropertyInput
        {
            get { return this.thePropertyInput; }
            set { this.thePropertyInput = value; }
        }
        public string TheNameInput
        {
            get { return this.theNameInput; }
            set { this.theNameInput = value; }
        }
        public string TheInstanceInput
        {
            get { return this.theInstanceInput; }
            set { this.theInstanceInput = value; }
        }
        public string ThePropertyOutput
        {
            get { return this.thePropertyOutput; }
            set { this.thePropertyOutput = value; }
        }
        public string TheNameOutput
        {
            get { return this.theNameOutput; }
            set { this.theNameOutput = value; }
        }
        public string TheInstanceOutput
        {
            get { return this.theInstanceOutput; }
            set { this.theInstanceOutput = value; }
        }

        public string TheExternal
        {
            get { return this.theExternal; }
            set { this.theExternal = value; }
        }

        public string TheId
        {
            get { return this.theId; }
            set { this.theId = value; }
        }

        /// <summary>
        /// Accepts any string, including empty or non-numeric text, and returns it exactly as
        /// assigned.
        /// </summary>
        public string TheBacnetInstanceNumber
        {
            get { return this.theBacnetInstanceNumber; }
            set { this.theBacnetInstanceNumber = value; }
        }
        /// <summary>
        /// Backed by theNameRC; the property name's casing differs from the field's, so searches by
        /// one spelling miss the other.
        /// </summary>
        public string TheNameRc
        {
            get { return this.theNameRC; }
            set { this.theNameRC = value; }
        }
        /// <summary>
        /// Returns only the unsuffixed address field; the numbered parts must be read through
        /// TheIpAdd1 to TheIpAdd3.
        /// </summary>
        public string TheIpAdd
        {
            get { return this.ipAdd; }
            set { this.ipAdd = value; }
        }
        public string TheIpAdd1
        {
            get { return this.ipAdd1; }
            set { this.ipAdd1 = value; }
        }
        public string TheIpAdd2
        {
            get { return this.ipAdd2; }
            set { this.ipAdd2 = value; }
        }
        public string TheIpAdd3
        {
            get { return this.ipAdd3; }
            set { this.ipAdd3 = value; }
        }
        /// <summary>
        /// The mask is stored as text with no check that it forms a valid mask or matches the
        /// address fields.
        /// </summary>
        public string TheIpMaskAdd
        {
            get { return this.ipMaskAdd; }
            set { this.ipMaskAdd = value; }
        }
        public string TheIpMaskAdd1
        {
            get { return this.ipMaskAdd1; }
            set { this.ipMaskAdd1 = value; }
        }
        public string TheIpMaskAdd2
        {
            get { return this.ipMaskAdd2; }
            set { this.ipMaskAdd2 = value; }
        }
        public string TheIpMaskAdd3
        {
            get { return this.ipMaskAdd3; }
            set { this.ipMaskAdd3 = value; }
        }
        public string TheIpGateway
        {
            get { return this.ipGateway; }
            set { this.ipGateway = value; }
        }
        public string TheIpGateway1
        {
            get { return this.ipGateway1; }
            set { this.ipGateway1 = value; }
        }
        public string TheIpGateway2
        {
            get { return this.ipGateway2; }
            set { this.ipGateway2 = value; }
        }
        public string TheIpGateway3
        {
            get { return this.ipGateway3; }
            set { this.ipGateway3 = value; }
        }
        /// <summary>
        /// Stored independently of the gateway and address values, so all of them may be set to the
        /// same text.
        /// </summary>
        public string TheDnsAdd
        {
            get { return this.dnsAdd; }
            set { this.dnsAdd = value; }
        }
        public string TheDnsAdd1
        {
            get { return this.dnsAdd1; }
            set { this.dnsAdd1 = value; }
        }
        public string TheDnsAdd2
        {
            get { return this.dnsAdd2; }
            set { this.dnsAdd2 = value; }
        }
        public string TheDnsAdd3
        {
            get { return this.dnsAdd3; }
            set { this.dnsAdd3 = value; }
        }

        public string TheHour
        {
            get { return this.hour; }
            set { this.hour = value; }
        }
        public string TheMinutes
        {
            get { return this.minutes; }
            set { this.minutes = value; }
        }
        /// <summary>
        /// The spelling TheSecondes is the public name callers use, so renaming it breaks every
        /// reference.
        /// </summary>
        public string TheSecondes
        {
            get { return this.secondes; }
            set { this.secondes = value; }
        }

        /// <summary>
        /// Unlike most properties, this name and LuminosityMaxLevel have no "The" prefix, and
        /// callers must use them exactly as declared.
        /// </summary>
        public string LuminosityMinLevel
        {
            get { return this.luminosityMinLevel; }
            set { this.luminosityMinLevel = value; }
        }
        public string LuminosityMaxLevel
        {
            get { return this.luminosityMaxLevel; }
            set { this.luminosityMaxLevel = value; }
        }

        /// <summary>
        /// Door contact and sensor are independent strings with no relation enforced between them.
        /// </summary>
        public string TheDoorContact
        {
            get { return this.doorContact; }
            set { this.doorContact = value; }
        }
        public string TheSensor
        {
            get { return this.sensor; }
            set { this.sensor = value; }
        }
        /// <summary>
        /// TheExternalScenario1 to TheExternalScenario5 each map one to one onto their numbered
        /// field, so values are never shifted between slots.
        /// </summary>
        public string TheExternalScenario1
        {
            get { return this.externalScenario1; }
            set { this.externalScenario1 = value; }
        }
        public string TheExternalScenario2
        {
            get { return this.externalScenario2; }
            set { this.externalScenario2 = value; }
        }
        public string TheExternalScenario3
        {
            get { return this.externalScenario3; }
            set { this.externalScenario3 = value; }
        }
        public string TheExternalScenario4
        {
            get { return this.externalScenario4; }
            set { this.externalScenario4 = value; }
        }
        public string TheExternalScenario5
        {
            get { return this.externalScenario5; }
            set { this.externalScenario5 = value; }
        }

        /// <summary>
        /// The trigger text is kept separate from its location, and either may be null while the
        /// other is set.
        /// </summary>
        public string TheEventTrigger
        {
            get { return this.theEventTrigger; }
            set { this.theEventTrigger = value; }
        }
        public string TheLocationEventTrigger
        {
            get { return this.theLocationEventTrigger; }
            set { this.theLocationEventTrigger = value; }
        }
        public string TheEventRelease
        {
            get { return this.theEventRelease; }
            set { this.theEventRelease = value; }
        }
        /// <summary>
        /// Last of the trigger and release pairs. Like the rest, it returns null until assigned.
        /// </summary>
        public string TheLocationEventRelease
        {
            get { return this.theLocationEventRelease; }
            set { this.theLocationEventRelease = value; }
        }

    }
}
