using System.Net;

namespace Product_Configuration_Tool.ClassesRessouces.Connection.Bacnet
{
    /// <summary>
    /// A room controller found by RoomControllerDiscovery, with the properties read from its device object.
    /// </summary>
    public class BacNetDeviceInformation
    {
        public BacNetDevice Device { get; set; }

        public string VendorIdentifier { get; set; }

        public string ModelName { get; set; }

        public string ObjectName { get; set; }

        public string SoftwareVersion { get; set; }

        public string SerialNumber { get; set; }
    }

    /// <summary>
    /// A BACnet device: its instance number and its address.
    /// </summary>
    public class BacNetDevice
    {
        public int Id { get; set; }

        public BacNetAddress Address { get; set; }
    }

    /// <summary>
    /// A BACnet/IP address: the 6 octets of its MAC, IPv4 address then UDP port.
    /// </summary>
    public class BacNetAddress
    {
        public byte[] Mac { get; set; }

        public IPEndPoint ConvertToIPEndPoint()
        {
            return new IPEndPoint(new IPAddress(new[] { Mac[0], Mac[1], Mac[2], Mac[3] }), (Mac[4] << 8) | Mac[5]);
        }
    }
}
