using System;
using System.Net;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// A factory for creating modbus device nodes.  Also retrieves
    /// a ModbusFunctionCode based on its code or description
    /// </summary>
    public class ModbusDeviceNodeFactory
    {
        /// <summary>
        /// The generic part that every node created by this factory is built from.
        /// </summary>
        private IPart genericModbusPart_;
        private DeviceNodeFactory deviceNodeFactory_;
        /// <summary>
        /// The part id passed to CreateDeviceNode for every new node. The constructor always
        /// overwrites the initial -1.
        /// </summary>
        private int modbusNodeId_ = -1;

        /// <summary>
        /// This constructor sets up the basic modbus settings
        /// for creating a DeviceNode
        /// </summary>
        /// <param name="deviceFactory">Used for creating a model Device,
        /// which appears as a DeviceNode to the user application</param>
        /// <param name="modBusPart">A generic model part for creating
        /// the model Device</param>
        /// <param name="modbusNodeId">The part id for the model Part</param>
        public ModbusDeviceNodeFactory(
            DeviceNodeFactory deviceFactory,
            IPart modBusPart,
            int modbusNodeId)
        {
            deviceNodeFactory_ = deviceFactory;
            genericModbusPart_ = modBusPart;
            modbusNodeId_ = modbusNodeId;
        }

        /// <summary>
        /// Creates a new modbus device node
        /// </summary>
        /// <param name="address">The IP address of the modbus device</param>
        /// <param name="statusVariable">The variable to show the state.</param>
        /// <param name="name">The name of the node.</param>
        /// <param name="comment">The comment for this node.</param>
        /// <param name="updateInterval">The number of miiliseconds between 
        /// polling update cycles.</param>
        /// <param name="parent">The parent of this node.</param>
        /// <returns>The new DeviceNode representing a modbus node.</returns>
        public DeviceNode GetModbusNode(
            IPAddress address,
            String statusVariable,
            String name,
            String comment,
            UInt64 updateInterval,
            DeviceNode parent)
        {
            // Only ControllerUtilities is read from parent here. A null parent throws
            // NullReferenceException before any node is created.
            DeviceNode newNode = deviceNodeFactory_.CreateDeviceNode
                (modbusNodeId_, genericModbusPart_, name,
                false, false, "ModbusTCPDevice", true, parent.ControllerUtilities, 0);
            // A new id is drawn from the IdManager on every call. Use the overload that takes an
            // id to keep a known one.
            return GetModbusNode(newNode, address, statusVariable,
                comment, updateInterval,
                newNode.ControllerUtilities.IdManager.GetNextId());
        }

        /// <summary>
        /// Creates a new modbus device node
        /// </summary>
        /// <param name="node">The node to turn into a modbus node</param>
        /// <param name="address">The IP address of the modbus device</param>
        /// <param name="statusVariable">The variable to show the state.</param>
        /// <param name="name">The name of the node.</param>
        /// <param name="comment">The comment for this node.</param>
        /// <param name="updateInterval">The number of miiliseconds between 
        /// polling update cycles.</param>
        /// <returns>The modified DeviceNode representing a modbus node.</returns>
        public DeviceNode GetModbusNode(DeviceNode node,IPAddress address,
            String statusVariable,
            String name,
            String comment,
            UInt64 updateInterval)
        {
            // The name is assigned and the IdManager is read before the private overload checks
            // for null, so a null node throws here instead of being returned.
            node.Name = name;
            return GetModbusNode(node, address, statusVariable, comment,
                updateInterval, node.ControllerUtilities.IdManager.GetNextId());
        }

        /// <summary>
        /// Creates a new modbus device node
        /// </summary>
        /// <param name="address">The IP address of the modbus device</param>
        /// <param name="statusVariable">The variable to show the state.</param>
        /// <param name="name">The name of the node.</param>
        /// <param name="comment">The comment for this node.</param>
        /// <param name="updateInterval">The number of miiliseconds between 
        /// polling update cycles.</param>
        /// <param name="id">The id of this Modbus node.</param>
        /// <param name="parent">The parent of this node.</param>
        /// <returns>The new DeviceNode representing a modbus node.</returns>
        public DeviceNode GetModbusNode(
            IPAddress address,
            String statusVariable,
            String name,
            String comment,
            UInt64 updateInterval,
            UInt16 id,
            DeviceNode parent)
        {
            // Same as the overload above, except the caller's id is used and the IdManager is not
            // touched.
            DeviceNode newNode = deviceNodeFactory_.CreateDeviceNode
                (modbusNodeId_, genericModbusPart_, name,
                false, false, "ModbusTCPDevice", true, parent.ControllerUtilities, 0);
            // Unlike the other public overloads, this path never dereferences newNode, so a null
            // result from CreateDeviceNode reaches the null check below and is returned as null.
            return GetModbusNode(newNode, address, statusVariable,
                comment, updateInterval, id);
        }
        
        /// <summary>
        /// Creates a new modbus device node
        /// </summary>
        /// <param name="node">The node to make modbus</param>
        /// <param name="address">The IP address of the modbus device</param>
        /// <param name="statusVariable">The variable to show the state.</param>
        /// <param name="comment">The comment for this node.</param>
        /// <param name="updateInterval">The number of miiliseconds between 
        /// polling update cycles.</param>
        /// <param name="id">The id of this Modbus node.</param>
        /// <returns>The modified DeviceNode representing a modbus node.</returns>
        private DeviceNode GetModbusNode(DeviceNode node, IPAddress address,
            String statusVariable,
            String comment,
            UInt64 updateInterval,
            UInt16 id)
        { 
                // Any NetworkIo already on the node is replaced by a new one, so earlier network
                // settings are discarded.
                if (node != null)
                {
                    //set up device portion of the node
                    node.Io.NetworkIo = new DeviceNetworkIo();
                    node.Io.NetworkIo.Id = id;
                    node.Io.NetworkIo.IpAddress = address;
                    node.Io.NetworkIo.StatusVariable = statusVariable;
                    node.Io.NetworkIo.Comment = comment;
                    // Interval is in milliseconds between polling cycles.
                    node.Io.NetworkIo.ModbusUpdateRate = updateInterval;

                }
            return node;
        }

        ///<summary>This returns a modbus function code object given
        ///it's code</summary>
        public ModbusFunctionCode GetFunctionCode(int code)
        {
            // Codes 1 and 2 allow up to 2000 bits per request, and codes 3 and 4 allow up to 125
            // registers, matching the Modbus per-request quantity limits. Codes 5 and 6 write a
            // single item. Code 16 uses the constructor with an extra argument.
            switch (code)
            {
                case 1:
                        return new ModbusFunctionCode(1, "coils", 2000, true);
                case 2:
                        return new ModbusFunctionCode(2, "inputs", 2000, true);
                case 3:
                        return new ModbusFunctionCode(3, "registers", 125, true);
                case 4:
                        return new ModbusFunctionCode(4, "inputRegisters",
                            125, true);
                case 5:
                        return new ModbusFunctionCode(5, "coils", 1, false);
                case 6:
                         return new ModbusFunctionCode(6, "registers", 1, false);
                case 16:
                        return new ModbusFunctionCode(16, "registers", 2,
                            100, false);
                // Any other code throws, including 15, the Modbus multiple-coil write.
                default:
                    throw new NotSupportedException("Function Code not Supported");
            }
        }

        /// <summary>
        /// This returns a modbus function code object 
        /// given description.  The description is of
        /// form [read,write],[coils,inputs,registers,inputRegisters]
        /// </summary>
        /// <param name="codeText">The code to return</param>
        /// <param name="input">True if the desription is input type, false if output</param>
        /// <param name="size">The size of the function, in the
        /// most key situation this is the number of registers being
        /// addressed</param>
        /// <returns>ModbusFunctionCode object</returns>
        /// <exception cref="System.ArgumentException">If the data is still
        /// not an input or output</exception>
        public ModbusFunctionCode GetFunctionCode(String codeText, bool input, int size)
        {
            // The match is case-sensitive on the bare table name only. The read or write direction
            // comes from input, not from the text.
            switch (codeText)
            {
                case "coils":
                    if (input)
                    {
                        return new ModbusFunctionCode(1, "coils", 2000, input);
                    }
                    else
                    {
                        // Coil writes always map to the single-coil code 5, whatever size is.
                        return new ModbusFunctionCode(5, "coils", 1, input);
                    }
                 case "inputs":
                    if (input)
                    {
                        return new ModbusFunctionCode(2, "inputs", 2000, input);
                    }
                    // Discrete inputs are read-only in Modbus, so asking for output throws.
                    throw new ArgumentException("This combination is not possible." +
                        "  A function code cannot be both inputs and output");
                case "registers":
                    if (input)
                    {
                        return new ModbusFunctionCode(3, "registers", 125, input);
                    }
                    else if (size == 1)
                    {
                        return new ModbusFunctionCode(6, "registers", 1, input);
                    }
                     return new ModbusFunctionCode(16, "registers", 2,
                         100, input);
                case "inputRegisters":
                    if (input)
                    {
                        return new ModbusFunctionCode(4, "inputRegisters", 125, input);
                    }
                    // Input registers are read-only in Modbus, so asking for output throws.
                    throw new ArgumentException("This combination is not possible." +
                        "  A function code cannot be both inputRegisters and output");
                default:
                    // Unknown text returns null instead of throwing, unlike the integer overload,
                    // so callers must check for null.
                    return null;
            }
        }

    }
}
