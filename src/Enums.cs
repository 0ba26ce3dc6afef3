using System.ComponentModel;

namespace Product_Configuration_Tool
{
    // Les noms sont stockes en base (type_Descriptor, Element.ElementType) : ne pas renommer.
    // Le premier membre est le type d'un Peripheral par defaut (Find sans resultat : carte virtuelle,
    // PMS), que WD_AddScenario et Scenarios ne veulent ni Sensor ni IndicatorMrDndRfid.
    public enum PeripheralType
    {
        Command, Sensor, Keycard, Actuator, Dimmer, Shutter, IndicatorMrDnd, Thermostat, ActuatorThermostat,
        IndicatorMrDndRfid, Luminosity, Probe, UserInterface, ThermostatSlave, ReferenceFolder, RoomController,
        Interrupteur, Poussoir, InputAlimented, RelayControlBox
    }

    // Noms de media_Descriptor et de MediaType.Name.
    public enum MediaType
    {
        MECHANICAL, ROOMCONTROLLER, SCS, BUS, PERIPHERIQUE, BOUTON, MMI
    }

    // Noms de type.type_In et de Element.Type.
    public enum TypeInOut
    {
        In, Out, InOut
    }

    // Noms de OutputModeOfUse ; ActuatorPumpSetting.TypeActuatorPump garde le numero (1 actionneur, 4 pompe).
    public enum ModeOfUse
    {
        Actuator = 1, Shutter, Service, Pump = 4, Dimmer, Thermostat, AUXINPUT
    }

    public enum RoomControllerReference
    {
        [Description("048412")]
        RCIP_12,
        [Description("048408")]
        RCIP_8
    }

    public enum StepsInProject
    {
        menu, mainwindow, step1, step2, step3, step4, step5, diagnostic, expert, parameter
    }

    // Noms de ContainerType.Name.
    public enum ContainerType
    {
        Building, BuildingStorey, Space
    }

    // Priorites de commande BACnet (8 = Manual Operator, priorite par defaut).
    public enum Priority
    {
        Override = 1,
        Derogation = 5,
        ManualOperator = 8,
        Lowpriority = 16
    }

    public enum DatabaseTransactionPolicy
    {
        // Hors import : une connexion et une transaction par ecriture.
        OneTransactionForEachWrite,
        // Import : une seule transaction (cmdOnce), validee a la fin.
        SingleTransactionAtTheEnd,
        DBTransactionPerCommand = OneTransactionForEachWrite
    }

    public enum OutputNumber
    {
        A, B, C, D, E, F
    }

    // Entrees auxiliaires du RC : numero d'instance BACnet de l'objet 501.
    public enum InstanceRcInput
    {
        G1, G2, G3, G4, G5, G6, G7, G8, H1, H2, H3, H4, H5, H6, H7, H8
    }

    // Valeur stockee dans listDoorContact a la place d'un peripheralId.
    public enum VKActivationMode
    {
        BacNet = -5
    }

    public enum EnumThread
    {
        IN_EXECUTION, THREAD_ENDED, THREAD_ERROR
    }

    public enum CURRENT_STEP
    {
        SaveAndContinu, SaveAndClose
    }

    public class EnumSettingThermo
    {
        // Index des parametres du thermostat (ThermoSetting.index) ; 1 a 5 pour le chaud.
        public enum SETTING_THERMO
        {
            ThermoMaxCoolingSetpoint = 21,
            ThermoMinCoolingSetpoint = 22,
            ThermoComfortCoolingSetpoint = 23,
            ThermoEcoCoolingSetpoint = 24,
            ThermoOverheatValue = 25
        }
    }

    // Identifiants de proprietes BACnet de l'objet Device.
    public enum ObjectProperty
    {
        // Application_Software_Version : UC_RcScan et WD_Report lisent la version sous la cle 12.
        Firmware = 12,
        Max_Apdu_Length_Accepted = 62,
        Model_Name = 70,
        System_Status = 112,
        Vendor_Id = 120,
        Macaddr = 423
    }

    public enum BACNET_ENGINEERING_UNITS
    {
        UNITS_DEGREES_CELSIUS = 62,
        UNITS_DEGREES_FAHRENHEIT = 64,
        UNITS_NO_UNITS = 95,
        UNITS_PERCENT = 98
    }

    // Bits des jours, sommes par FilesObiRc.BuildingDayValue.
    public enum WEEK
    {
        MONDAY = 1, TUESDAY = 2, WEDNESDAY = 4, THURSDAY = 8, FRIDAY = 16, SATURDAY = 32, SUNDAY = 64
    }

    // Bits des mois, sommes par FilesObiRc.BuildingMonthValue.
    public enum MONTH
    {
        JANUARY = 1, FEBRUARY = 2, MARCH = 4, APRIL = 8, MAY = 16, JUNE = 32,
        JULY = 64, AUGUST = 128, SEPTEMBER = 256, OCTOBER = 512, NOVEMBER = 1024, DECEMBER = 2048
    }
}
