namespace Ixbeza.IEC61131.RemoteProject
{
    /// <summary>
    /// The kinds of device that carry a task assignment.
    /// The value is stored by name in the deviceType element of taskdata.xml
    /// and read back with Enum.Parse, so the enum holds both spellings in use:
    /// the configuration tool writes the UPPER_SNAKE names (009 BasicTaskFileWriter),
    /// the IDE's own task file generator writes the PascalCase names (004 DeviceDataFactory).
    /// The two spellings are separate members, so each writer's ToString() gives the name it wrote.
    /// Pairs of the same kind: MODULE = Module, MECHATROLINK_II_AXIS = ServoNode,
    /// MECHATROLINK_II_IO = IoNode, EIP_IO_SLAVE = EipSlave, MODBUS_TCP_SLAVE = ModbusTcpSlave.
    /// </summary>
    public enum DeviceTypeWithTaskAssignment
    {
        /// <summary>
        /// The device has no task assignment.
        /// </summary>
        UNDEFINED,

        /// <summary>
        /// A MECHATROLINK-II servo axis (written by the configuration tool).
        /// </summary>
        MECHATROLINK_II_AXIS,

        /// <summary>
        /// A MECHATROLINK-II IO node (written by the configuration tool).
        /// </summary>
        MECHATROLINK_II_IO,

        /// <summary>
        /// An EtherNet/IP IO slave (written by the configuration tool).
        /// </summary>
        EIP_IO_SLAVE,

        /// <summary>
        /// The controller's EtherNet/IP server (written by the configuration tool).
        /// </summary>
        EIP_SERVER,

        /// <summary>
        /// A Modbus TCP slave (written by the configuration tool).
        /// </summary>
        MODBUS_TCP_SLAVE,

        /// <summary>
        /// The controller's Modbus TCP server (written by the configuration tool).
        /// </summary>
        MODBUS_TCP_SERVER,

        /// <summary>
        /// A module in a controller slot (written by the configuration tool).
        /// </summary>
        MODULE,

        /// <summary>
        /// A module in a controller slot (written by the IDE).
        /// </summary>
        Module,

        /// <summary>
        /// A MECHATROLINK-II servo axis (written by the IDE).
        /// </summary>
        ServoNode,

        /// <summary>
        /// A MECHATROLINK-II IO node (written by the IDE).
        /// </summary>
        IoNode,

        /// <summary>
        /// An EtherNet/IP IO slave (written by the IDE).
        /// </summary>
        EipSlave,

        /// <summary>
        /// A Modbus TCP slave (written by the IDE).
        /// </summary>
        ModbusTcpSlave
    }
}
