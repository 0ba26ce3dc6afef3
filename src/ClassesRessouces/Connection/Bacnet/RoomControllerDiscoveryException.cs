/*
 * Wraps a failure to discover a room controller in one exception, keeping the cause as
 * InnerException.
 */
using System;
using System.Runtime.Serialization;

namespace Product_Configuration_Tool.ClassesRessouces.Connection.Bacnet {
    public class RoomControllerDiscoveryException : Exception {
        protected RoomControllerDiscoveryException (SerializationInfo info, StreamingContext ctx) : base (info, ctx) { }
        /// <summary>
        /// The message is fixed, so failure details stay only in ex.
        /// </summary>
        public RoomControllerDiscoveryException (Exception ex) : base ("Unable to discover room controller", ex) {}
    }
}
