// Stand-in for the outside BACnet stack library (namespace System.IO.BACnet; no registry serves it):
// only the property identifiers the program names, with their standard BACnet numbers.
namespace System.IO.BACnet
{
    public enum BacnetPropertyId
    {
        PROP_SOFTWARE_VERSION = 12,
        PROP_MODEL_NAME = 70,
        PROP_OBJECT_NAME = 77,
        PROP_VENDOR_IDENTIFIER = 120,
        PROP_SERIAL_NUMBER = 372
    }

    public enum PropertyIdentifier
    {
        PROP_APPLICATION_SOFTWARE_VERSION = 12
    }
}
