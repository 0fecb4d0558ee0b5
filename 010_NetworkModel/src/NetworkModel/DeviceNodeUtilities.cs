/*
 * Derives identifiers for a device node from its part's device type string, reading the slot
 * number, the network and node numbers, or a network id from the matching node type or instance
 * parameters. Each switch casts NodeType to the class that goes with the device type, so a node
 * whose type does not match its part throws InvalidCastException. Device types not listed yield ""
 * or -1.
 */
using System;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.NetworkModel
{
    public static class DeviceNodeUtilities
    {
        /// <summary>
        /// Gets a unique ID for the device with its type.
        /// </summary>
        public static string GetUniqueId(DeviceNode node)
        {
            string id;

            // Prefixed id per device type: a module in slot 3 gives "MO3", an axis with node
            // number 5 gives "AX5", and Mechatrolink I/O on network 1, node 5 gives "ML15" with no
            // separator.
            switch (node.NodePart.DeviceType)
            {
                case "Module":
                    ModuleNodeType moduleNodeType = (ModuleNodeType)node.NodeType;
                    id = "MO" + moduleNodeType.SlotNumber;
                    break;
                case "MechatrolinkServo":
                    AxisNodeType axisNodeType = (AxisNodeType)node.NodeType;
                    // An unreadable node number comes back as null, which concatenates as empty,
                    // leaving just "AX".
                    id = "AX" + node.GetInstanceParameterAsString(ParameterNumbers.NodeNumber);
                    break;
                case "MechatrolinkIO":
                    MLinkIoNodeType mlinkIoNodeType = (MLinkIoNodeType)node.NodeType;
                    id = "ML" + node.GetInstanceParameterAsString(ParameterNumbers.NetworkNumber) + node.GetInstanceParameterAsString(ParameterNumbers.NodeNumber);
                    break;
                case "EIPDevice":
                    EipNodeType eipNodeType = (EipNodeType)node.NodeType;
                    id = "EIP" + eipNodeType.Id;
                    break;
                case "ModBusTCP":
                    ModbusNodeType modbusNodeType = (ModbusNodeType)node.NodeType;
                    id = "MB" + modbusNodeType.Id;
                    break;
                default:
                    id = "";
                    break;
            }
            

            return id;
        }

        /// <summary>
        /// Gets the device type specific id for each device on the network.
        /// </summary>
        public static int GetDeviceTypeSpecificId(DeviceNode node)
        {
            int id;
            switch (node.NodePart.DeviceType)
            {
                case "Module":
                    ModuleNodeType moduleNodeType = (ModuleNodeType)node.NodeType;
                    id = moduleNodeType.SlotNumber;
                    break;
                case "MechatrolinkServo":
                case "MechatrolinkIO":
                    // Packs the network number into the first byte and the node number into the
                    // second; on a little-endian machine network 1, node 2 gives bytes [1, 2] and
                    // id 0x0201 = 513. Convert.ToByte throws OverflowException for values above
                    // 255.
                    byte[] mlinkBytes = new byte[2];
                    mlinkBytes[0] = Convert.ToByte(node.GetInstanceParameter(ParameterNumbers.NetworkNumber).ParameterValue);
                    mlinkBytes[1] = Convert.ToByte(node.GetInstanceParameter(ParameterNumbers.NodeNumber).ParameterValue);
                    id = BitConverter.ToInt16(mlinkBytes, 0);
                    break;
                case "EIPDevice":
                case "ModBusTCP":
                    // Both of these device types use the id of their network I/O.
                    id = node.Io.NetworkIo.Id;
                    break;
                case "Controller":
                    // The controller number is already defined to be 0.
                    return 0;
                default:
                    id = -1;
                    break;
            }

            return id;
        }

        public static string GetDeviceId(DeviceNode deviceNode)
        {
            string deviceId = "";

            // Unlike the other methods here, a null node or node type is rejected with
            // ArgumentNullException; a null NodePart still fails with NullReferenceException in
            // the switch.
            if (deviceNode == null)
            {
                throw new ArgumentNullException();
            }
            if (deviceNode.NodeType == null)
            {
                throw new ArgumentNullException();
            }
            switch (deviceNode.NodePart.DeviceType)
            {
                case "Module":
                    ModuleNodeType moduleNodeType = (ModuleNodeType)deviceNode.NodeType;
                    deviceId = "" + moduleNodeType.SlotNumber;
                    break;
                case "MechatrolinkServo":
                    AxisNodeType axisNodeType = (AxisNodeType)deviceNode.NodeType;
                    deviceId = deviceNode.GetInstanceParameterAsString(ParameterNumbers.NodeNumber);
                    break;
                case "MechatrolinkIO":
                    MLinkIoNodeType mlinkIoNodeType = (MLinkIoNodeType)deviceNode.NodeType;
                    // Same values as GetUniqueId without prefixes; Mechatrolink I/O separates
                    // network and node with a colon, such as "1:5".
                    deviceId = deviceNode.GetInstanceParameterAsString(ParameterNumbers.NetworkNumber) + ":" + deviceNode.GetInstanceParameterAsString(ParameterNumbers.NodeNumber);
                    break;
                case "EIPDevice":
                    EipNodeType eipNodeType = (EipNodeType)deviceNode.NodeType;
                    deviceId = "" + eipNodeType.Id;
                    break;
                case "ModBusTCP":
                    ModbusNodeType modbusNodeType = (ModbusNodeType)deviceNode.NodeType;
                    deviceId = "" + modbusNodeType.Id;
                    break;
                default:
                    deviceId = "";
                    break;
            }

            return deviceId;
        }

        public static int GetTcpIpSettingsNodeId(DeviceNode controllerNode)
        {
            // Only controller nodes are searched; returns the NodeId of the first child whose name
            // contains "TCP/IP" (ordinal, case-sensitive), or 0 when there is none.
            if (controllerNode.NodeType is ControllerNodeType)
            {
                foreach (DeviceNode deviceNode in controllerNode.ChildNodes)
                {

                    if (deviceNode.Name.Contains("TCP/IP"))
                    {
                        return deviceNode.NodeId;
                    }
                }
            }

            return 0;
        }
    }
}
