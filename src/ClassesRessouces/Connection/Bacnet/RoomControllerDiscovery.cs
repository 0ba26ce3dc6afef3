using System;
using System.Collections.Generic;
using System.IO.BACnet;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Product_Configuration_Tool.ClassesRessouces.Connection.Bacnet
{
    /// <summary>
    /// Finds the room controllers with a BACnet/IP Who-Is sent from the chosen adapter, then reads
    /// the identity of each device that answered with an I-Am.
    /// </summary>
    public class RoomControllerDiscovery
    {
        private const int BACNET_PORT = 47808;
        private const int READ_TIMEOUT = 3000;
        private const uint OBJECT_DEVICE = 8;

        private readonly int globalTimeout;
        private readonly int timeoutWhoIs;
        private readonly string ipReceiver;
        private readonly string macFilter;
        private readonly string version;
        private UdpClient udp;
        private byte invokeId;

        /// <summary>
        /// Raised once, with the MAC filter, when every device found has been reported.
        /// </summary>
        public event Action<string> DiscoveryEnded;

        public event Action<BacNetDeviceInformation> DeviceInformationReceived;

        /// <param name="globalTimeout">Longest time to wait for I-Am answers, in ms.</param>
        /// <param name="timeoutWhoIs">The collection ends when no I-Am came for this time, in ms.</param>
        /// <param name="ipReceiver">Local address to receive on; empty: every address.</param>
        /// <param name="macFilter">Empty, or a MAC ending with the two octets that give the device instance.</param>
        /// <param name="version">Software version of a simulated device, whose serial number holds its MAC.</param>
        public RoomControllerDiscovery(int globalTimeout, int timeoutWhoIs, string ipReceiver, string macFilter, string version)
        {
            this.globalTimeout = globalTimeout;
            this.timeoutWhoIs = timeoutWhoIs;
            this.ipReceiver = ipReceiver;
            this.macFilter = macFilter;
            this.version = version;
        }

        /// <summary>
        /// The receiver address set in the [Bacnet] section of the ini file: the local adapter's
        /// address, the given one, or empty.
        /// </summary>
        public static string GetIpAddressReceiverIfConfigurated()
        {
            ConfigIniParser configIni = new ConfigIniParser(ApplicationSettings.ConfigIniFilePath);
            bool useLocalIp;
            if (bool.TryParse(configIni.GetKey("Bacnet", "UseLocalIpForBacnetReceiver"), out useLocalIp) && useLocalIp)
            {
                return BacnetTool.ipAddress;
            }
            return configIni.GetKey("Bacnet", "UseIpAddressForBacnetReceiver");
        }

        /// <summary>
        /// Sends the Who-Is and returns; the devices come through the events.
        /// </summary>
        public void Discover()
        {
            try
            {
                bool anyAddress = string.IsNullOrEmpty(ipReceiver);
                IPAddress local = IPAddress.Parse(anyAddress ? BacnetTool.ipAddress : ipReceiver);
                IPAddress broadcast = GetBroadcastAddress(local);
                udp = new UdpClient();
                // Other BACnet programs of the PC may hold the port too.
                udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                udp.Client.Bind(new IPEndPoint(anyAddress ? IPAddress.Any : local, BACNET_PORT));
                udp.EnableBroadcast = true;

                List<byte> whoIs = new List<byte> { 0x10, 0x08 };
                if (!string.IsNullOrEmpty(macFilter))
                {
                    uint instance = FilterInstance();
                    AddContextUnsigned(whoIs, 0, instance);
                    AddContextUnsigned(whoIs, 1, instance);
                }
                Send(new IPEndPoint(broadcast, BACNET_PORT), 0x0B, 0x00, whoIs);
            }
            catch (Exception ex)
            {
                if (udp != null) udp.Close();
                throw new RoomControllerDiscoveryException(ex);
            }
            new Thread(Collect) { IsBackground = true }.Start();
        }

        private void Collect()
        {
            List<BacNetDevice> devices = new List<BacNetDevice>();
            try
            {
                int start = Environment.TickCount;
                int last = start;
                while (Environment.TickCount - last < timeoutWhoIs && Environment.TickCount - start < globalTimeout)
                {
                    IPEndPoint from;
                    byte[] apdu = Receive(timeoutWhoIs - (Environment.TickCount - last), out from);
                    // I-Am: unconfirmed request 0, its first value the device object identifier.
                    if (apdu == null || apdu.Length < 7 || apdu[0] != 0x10 || apdu[1] != 0x00 || apdu[2] != 0xC4) continue;
                    int id = (apdu[4] & 0x3F) << 16 | apdu[5] << 8 | apdu[6];
                    if (!string.IsNullOrEmpty(macFilter) && id != FilterInstance()) continue;
                    if (devices.Any(d => d.Id == id)) continue;
                    byte[] mac = from.Address.GetAddressBytes().Concat(new[] { (byte)(from.Port >> 8), (byte)from.Port }).ToArray();
                    devices.Add(new BacNetDevice { Id = id, Address = new BacNetAddress { Mac = mac } });
                    last = Environment.TickCount;
                }

                foreach (BacNetDevice device in devices)
                {
                    BacNetDeviceInformation information = new BacNetDeviceInformation
                    {
                        Device = device,
                        VendorIdentifier = ReadProperty(device, BacnetPropertyId.PROP_VENDOR_IDENTIFIER),
                        ModelName = ReadProperty(device, BacnetPropertyId.PROP_MODEL_NAME),
                        ObjectName = ReadProperty(device, BacnetPropertyId.PROP_OBJECT_NAME),
                        SoftwareVersion = ReadProperty(device, BacnetPropertyId.PROP_SOFTWARE_VERSION)
                    };
                    if (information.SoftwareVersion.Contains(version))
                    {
                        information.SerialNumber = ReadProperty(device, BacnetPropertyId.PROP_SERIAL_NUMBER);
                    }
                    Raise(DeviceInformationReceived, information);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Room controller discovery: " + ex.Message);
            }
            finally
            {
                udp.Close();
                Raise(DiscoveryEnded, macFilter);
            }
        }

        /// <summary>
        /// Runs the handlers on this thread; a handler's exception is logged here, since one
        /// escaping this thread would end the program.
        /// </summary>
        private static void Raise<T>(Action<T> handler, T value)
        {
            try
            {
                handler?.Invoke(value);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Room controller discovery handler: " + ex);
            }
        }

        /// <summary>
        /// Device instance of the filter: its last two MAC octets, as for the room controllers.
        /// </summary>
        private uint FilterInstance()
        {
            return Convert.ToUInt32(macFilter.Substring(macFilter.Length - 5).Replace(":", ""), 16);
        }

        /// <summary>
        /// ReadProperty on the device object; the value as text, empty when the device gives none.
        /// </summary>
        private string ReadProperty(BacNetDevice device, BacnetPropertyId property)
        {
            byte id = invokeId++;
            uint objectId = OBJECT_DEVICE << 22 | (uint)device.Id;
            List<byte> request = new List<byte> { 0x00, 0x05, id, 0x0C, 0x0C, (byte)(objectId >> 24), (byte)(objectId >> 16), (byte)(objectId >> 8), (byte)objectId };
            AddContextUnsigned(request, 1, (uint)property);
            Send(device.Address.ConvertToIPEndPoint(), 0x0A, 0x04, request);

            int start = Environment.TickCount;
            while (Environment.TickCount - start < READ_TIMEOUT)
            {
                IPEndPoint from;
                byte[] apdu = Receive(READ_TIMEOUT - (Environment.TickCount - start), out from);
                // Complex-ACK (3), Error (5), Reject (6) or Abort (7) of this request.
                if (apdu == null || apdu.Length < 2 || apdu[0] >> 4 < 3 || apdu[1] != id) continue;
                if (apdu[0] >> 4 != 3) return "";
                // Skip the object identifier, the property identifier, an array index and the opening tag 3.
                int pos = 3 + 5;
                pos += 1 + (apdu[pos] & 0x07);
                if (apdu[pos] >> 4 == 2 && (apdu[pos] & 0x07) < 5) pos += 1 + (apdu[pos] & 0x07);
                pos++;
                int tag = apdu[pos] >> 4;
                int length = apdu[pos++] & 0x07;
                if (length == 5)
                {
                    length = apdu[pos++];
                    if (length == 254)
                    {
                        length = apdu[pos] << 8 | apdu[pos + 1];
                        pos += 2;
                    }
                }
                // Character string: a character set octet, then the text.
                if (tag == 7) return Encoding.UTF8.GetString(apdu, pos + 1, length - 1);
                ulong value = 0;
                for (int i = 0; i < length; i++) value = value << 8 | apdu[pos + i];
                return value.ToString();
            }
            return "";
        }

        /// <summary>
        /// The next BACnet/IP frame's APDU, after the BVLC and NPDU headers; null after the timeout.
        /// </summary>
        private byte[] Receive(int timeout, out IPEndPoint from)
        {
            from = null;
            try
            {
                udp.Client.ReceiveTimeout = Math.Max(1, timeout);
                byte[] data = udp.Receive(ref from);
                if (data.Length < 6 || data[0] != 0x81) return null;
                int control = data[5];
                // A network layer message carries no APDU.
                if ((control & 0x80) != 0) return null;
                int pos = 6;
                if ((control & 0x20) != 0) pos += 3 + data[pos + 2];
                if ((control & 0x08) != 0) pos += 3 + data[pos + 2];
                if ((control & 0x20) != 0) pos++;
                return data.Skip(pos).ToArray();
            }
            catch (SocketException)
            {
                return null;
            }
        }

        private void Send(IPEndPoint to, byte function, byte control, List<byte> apdu)
        {
            List<byte> frame = new List<byte> { 0x81, function, 0, 0, 0x01, control };
            frame.AddRange(apdu);
            frame[2] = (byte)(frame.Count >> 8);
            frame[3] = (byte)frame.Count;
            udp.Send(frame.ToArray(), frame.Count, to);
        }

        private static void AddContextUnsigned(List<byte> apdu, int tagNumber, uint value)
        {
            int length = value < 0x100 ? 1 : value < 0x10000 ? 2 : value < 0x1000000 ? 3 : 4;
            apdu.Add((byte)(tagNumber << 4 | 0x08 | length));
            for (int i = length - 1; i >= 0; i--) apdu.Add((byte)(value >> 8 * i));
        }

        /// <summary>
        /// The broadcast address of the adapter holding the given local address.
        /// </summary>
        private static IPAddress GetBroadcastAddress(IPAddress local)
        {
            try
            {
                UnicastIPAddressInformation address = NetworkInterface.GetAllNetworkInterfaces()
                    .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                    .First(a => a.Address.Equals(local));
                byte[] bytes = local.GetAddressBytes();
                byte[] mask = address.IPv4Mask.GetAddressBytes();
                for (int i = 0; i < 4; i++) bytes[i] |= (byte)~mask[i];
                return new IPAddress(bytes);
            }
            catch (Exception ex)
            {
                throw new NetworkDiscoveryException(ex);
            }
        }
    }
}
