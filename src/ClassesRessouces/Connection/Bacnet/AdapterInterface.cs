/*
 * Holds one IP address paired with a free-text description string.
 */
using System.Net;

namespace Product_Configuration_Tool.ClassesRessouces.Connection.Bacnet
{
    public class AdapterInterface
    {
        public IPAddress IpAddress { get; set; }

        public string Description { get; set; }
    }
}
