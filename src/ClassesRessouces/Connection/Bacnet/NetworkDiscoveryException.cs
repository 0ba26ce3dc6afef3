/*
 * Wraps a failure to discover network interfaces in one exception, keeping the cause as
 * InnerException.
 */
using System;
using System.Runtime.Serialization;

namespace Product_Configuration_Tool.ClassesRessouces.Connection.Bacnet {
    public class NetworkDiscoveryException : Exception {
        /// <summary>
        /// Serialization uses this constructor to rebuild the exception.
        /// </summary>
        protected NetworkDiscoveryException (SerializationInfo info, StreamingContext ctx) : base (info, ctx) { }
        public NetworkDiscoveryException (Exception ex) : base ("Unable to discover network interfaces", ex) {}
    }
}
