namespace Ixbeza.IEC61131.Automation
{
    /// <summary>
    /// Names of the ProConOS IO drivers that IO groups are created with.
    /// The original values are not recoverable; these are the plain driver names.
    /// </summary>
    internal static class ProConOsIoDriverNames
    {
        /// <summary>Analog IO driver.</summary>
        internal const string Analog = "Analog";

        /// <summary>Digital (logical) IO driver.</summary>
        internal const string Logical = "Logical";

        /// <summary>Servo network (MECHATROLINK) driver.</summary>
        internal const string ServoNet = "ServoNet";

        /// <summary>EtherNet/IP scanner driver.</summary>
        internal const string EthernetIPClient = "EthernetIPClient";

        /// <summary>EtherNet/IP adapter driver.</summary>
        internal const string EthernetIPServer = "EthernetIPServer";

        /// <summary>Modbus TCP client driver.</summary>
        internal const string ModbusClient = "ModbusClient";

        /// <summary>Modbus TCP server driver.</summary>
        internal const string ModbusServer = "ModbusServer";
    }
}
