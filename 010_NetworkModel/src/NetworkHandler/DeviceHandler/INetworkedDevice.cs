using System;
using System.Collections;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// This interface extends the generic IDevice interface and defines
    /// an interface that has all the necessaary properties and methods to support
    /// a networked node.
    /// <ref name="protocolversion"></ref>
    /// </summary>
    public interface INetworkedDevice : IDevice
    {
        /// <summary>
        /// This defines whether the node will do an initial io transaction, if the
        /// node does not support initial transaction, an ProtocolNotSupportedException is raised
        /// </summary>
        [ProtocolVersion("ModbusTCP.1.11.0.0")]
        bool InitialTransactionOnOff
        {
            get;
            set;
        }

        /// <summary>
        /// Sets the minimum delay time after an open, returns 
        /// whether or not the node supports changing of this Minimuim delay after open
        /// if not, warns the user application, and uses the older version
        /// </summary>
        [ProtocolVersion("ModbusTCP.1.11.0.0")]
        UInt64 MinimumDelayAfterOpen
        {
            get;
            set;
        }

        /// <summary>
        /// This flags indicates whether to enable vendor tagname references.
        /// If this flag is set, the user may define tagnames in the controller
        /// project, that will be downloaded containing offsets.
        /// </summary>
        [ProtocolVersion("ModbusTCP.1.5.0.0")]
        bool IoLinkFlag
        {
            get;
            set;
        }

        /// <summary>This is the IP address for this device</summary>
        [ProtocolVersion("ModbusTCP.1.5.0.0")]
        System.Net.IPAddress IpAddress
        {
            get;
            set;
        }

        /// <summary>
        /// This property returns the collection ModbusNetworkIoBlocks.  ModbusNetworkIoBlocks in
        /// this context are Modbus requests. A NetworkIoBlock represents a
        /// set of reads or writes to a specific part of memory, which once mapped
        /// into a tag, allows a user to reference it in a ladder program.  
        /// <ref name="protocolversion"></ref>
        /// </summary>
        /// <exception cref="System.NotSupportException">If ModbusNetworkIoBlocks is not supported,
        /// an exception is raised</exception>
        [ProtocolVersion("ModbusTCP.1.5.0.0")]
        IList<INetworkIoBlock> ModbusNetworkIoBlocks
        {
            get;
        }

        /// <summary>
        /// An id referencing this networked device
        /// </summary>
        [ProtocolVersion("ModbusTCP.1.5.0.0")]
        UInt32 NetworkId
        {
            get;
            set;
        }

        /// <summary>This is the inactivity timer for this device</summary>
        [ProtocolVersion("ModbusTCP.1.5.0.0")]
        UInt64 NetworkInactivityTimer
        {
            get;
            set;
        }

        /// <summary>
        /// This property allows you to signal to the user program
        /// the status of this node.  For instance, this could be an
        /// AI point representing the operational status of the node.
        /// </summary>
        [ProtocolVersion("ModbusTCP.1.5.0.0")]
        String NetworkStatusVariable
        {
            get;
            set;
        }

        /// <summary>
        /// This is the number of Msec between a poll and update request.
        /// </summary>
        [ProtocolVersion("ModbusTCP.1.5.0.0")]
        UInt64 UpdateInterval
        {
            get;
            set;
        }

        /// <summary>
        /// A comment, for the modbus node...
        /// </summary>
        [ProtocolVersion("ModbusTCP.1.5.0.0")]
        String NetworkIoComment
        {
            get;
            set;
        }

        /// <summary>
        /// This flag indicates that this node belongs to a network, and therefore
        /// should possibly be addressed in a global context
        /// </summary>
        [ProtocolVersion("ModbusTCP.1.6.0.0")]
        bool NetworkNode
        {
            get;
        }
    }
}
