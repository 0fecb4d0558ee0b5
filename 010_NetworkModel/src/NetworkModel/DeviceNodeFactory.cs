/*
 * Turns part data into DeviceNode objects. CreateCompositeRootNode makes the project root.
 * CreateDeviceNode picks a composite or single node, maps the node-type string to an IO type and a
 * NodeType, and sets its flags. GenerateIoForDevice then fills the node's IO from the part's
 * blocks, plus extra configuration-only blocks. Node-type strings are matched case-sensitively,
 * and the two mapping methods do not accept the same set of strings.
 */
using System;

using System.Collections.Generic;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.NetworkModel {
    public class DeviceNodeFactory {
        public DeviceNode CreateCompositeRootNode(string projectName) {
            // The root gets no IO type and no ControllerUtilities.
            DeviceNode root = new ComponentDeviceNode(Ixbeza.IEC61131.NetworkModel.DeviceIo.DeviceIoType.None, null);
            root.DefaultName = projectName;
            root.Name = projectName;
            return root;
        }

        public DeviceNode CreateDeviceNode(int nodeId, IPart part, string name, bool hasChildren, 
			bool isRoot, string nodeType, bool isRemovable, ControllerUtilities utilities, int nodeIndex) {
            DeviceNode node = null;
            // A node that may have children must be a ComponentDeviceNode, because
            // SingleDeviceNode rejects AddChildNode.
            if (hasChildren) {
                node = new ComponentDeviceNode(GetIoType(nodeType), utilities);
            } else {
                node = new SingleDeviceNode(GetIoType(nodeType), utilities);
            }
            node.NodeId = nodeId;
            node.Io.SetDeviceNode(node);
            node.NodePart = part;
            node.DefaultName = name;
            // This must follow the NodePart and DefaultName assignments, because GetNodeType reads
            // node.NodePart and, for "Slot", parses DefaultName.
            node.NodeType = GetNodeType(node, nodeType);
			node.NodeIndex = nodeIndex;
            // Only a root gets Name here; other nodes keep just DefaultName.
            if (isRoot) {
                node.Name = name;
            }
            node.Removable = isRemovable;
            SetCanModifyOnline(node, nodeType);
            // This runs after NodeType is set, because the type test reads it.
            if (node.NodeType is Ixbeza.IEC61131.NetworkModel.ControllerNodeType) {
                node.ControllerUtilities.InitializeAxisStates();
            }
            return node;
        }

        public static void GenerateIoForDevice(DeviceNode node) {
            IEnumerator<IPartIoBlock> ioEnumerator = node.NodePart.IoBlockEnumerator;
            ulong ptr;
            List<int> inputList = new List<int>();
            List<int> outputList = new List<int>();
            while (ioEnumerator.MoveNext()) {
                // Every part block gets a fresh id, and analog blocks also start with the default
                // min and max. Word indexes are recorded per direction so that the extra blocks
                // below avoid them.
                ptr = node.ControllerUtilities.IoIdGenerator.GenerateValidId(ioEnumerator.Current);
                if (ioEnumerator.Current.Analog) {
                    node.Io.AddIo(ptr, ioEnumerator.Current.Mask, ioEnumerator.Current, ioEnumerator.Current.Input, AnalogIoConstants.DefaultMin, AnalogIoConstants.DefaultMax);
                }
                else {
                    node.Io.AddIo(ptr, ioEnumerator.Current.Mask, ioEnumerator.Current, ioEnumerator.Current.Input);
                }
                if (ioEnumerator.Current.Input) {
                    inputList.Add(ioEnumerator.Current.WordIndex);
                }
                else {
                    outputList.Add(ioEnumerator.Current.WordIndex);
                }
            }            
            // Starting from -1 makes each search begin at word 0. i is never advanced, but each
            // pick is added to the list, so successive picks still differ. With inputs at words 0
            // and 2 and two extra blocks, the extra blocks get words 1 and 3.
            int i = -1;
            for (int ctr = 0; ctr < node.NodePart.Io.AdditionalConfiguredInputBlocks; ctr++) {
                // The mask sets the low InBlockSize bits; for example, a block size of 16 gives
                // 65535.
                node.Io.AddConfigOnlyBlock(new ConfiguredIoBlock(node.ControllerUtilities.IoIdGenerator.GenerateValidId(true, false),NextIndexHelper(inputList, i),true, (ulong)(Math.Pow(2d, node.NodePart.Io.InBlockSize) - 1d)));
            }
            i = -1;
            for (int ctr = 0; ctr < node.NodePart.Io.AdditionalConfiguredOutputBlocks; ctr++) {
                node.Io.AddConfigOnlyBlock(new ConfiguredIoBlock(node.ControllerUtilities.IoIdGenerator.GenerateValidId(false, false),NextIndexHelper(outputList, i), false, (ulong)(Math.Pow(2d, node.NodePart.Io.OutBlockSize) - 1d)));
            }
        }

        /// <summary>
        /// Returns the smallest integer above lastUsed that is not in list, and adds it to list, so
        /// the caller's list changes.
        /// </summary>
        private static int NextIndexHelper(List<int> list, int lastUsed) {
            do {
                lastUsed++;
            } while (list.Contains(lastUsed));
            list.Add(lastUsed);
            return lastUsed;
        }

        private void SetCanModifyOnline(DeviceNode node, string nodeType) {
            // Only these four strings allow child nodes to be changed while online. Any other
            // string, including null, gives false.
            switch (nodeType) {
				case "Ethernet":
				case "EtherNetIP":
				case "ModbusTCP":
				case "ModbusTCPDevice":
                    node.CanModifyChildNodesOnline = true;
                    break;
                default:
                    node.CanModifyChildNodesOnline = false;
                    break;
            }
        }

        private DeviceIo.DeviceIoType GetIoType(string nodeType) {
            // Strings not listed here, such as "TcpIp", "Mlink" and "Slot", fall to None rather
            // than throwing.
            switch (nodeType) {
                case "Controller":
					return DeviceIo.DeviceIoType.CPU;
                case "Card":
					return DeviceIo.DeviceIoType.Module;
				case "Counter":
				case "VirtualAxis":
					return DeviceIo.DeviceIoType.None;
				case "Axis":
				case "MLinkIO":
					return DeviceIo.DeviceIoType.MLink;
				case "Ethernet":
					return DeviceIo.DeviceIoType.EipServer;
				case "EtherNetIP":
					return DeviceIo.DeviceIoType.Eip;
				case "ModbusTCPDevice":
					return DeviceIo.DeviceIoType.Modbus;
				case "ModbusTCP":
					return DeviceIo.DeviceIoType.ModbusServer;
                default:
                    return DeviceIo.DeviceIoType.None;
            }
        }

        /// <summary>
        /// Unlike GetIoType, this throws ArgumentException for an unknown string.
        /// </summary>
        private Ixbeza.IEC61131.NetworkModel.NodeType GetNodeType(DeviceNode node, string nodeType) {            
            IEnumerator<IPartIoBlock> x = node.NodePart.IoBlockEnumerator;
            if ("Controller".Equals(nodeType)) {
                return new ControllerNodeType(node);
            } else if ("Card".Equals(nodeType)) {				
				return new ModuleNodeType(node);
			} else if ("Counter".Equals(nodeType)) {
				return new CounterNodeType(node);
			} else if ("Axis".Equals(nodeType)) {
				return new AxisNodeType(node);
			} else if ("VirtualAxis".Equals(nodeType)) {
				return new VirtualAxisNodeType(node);
			} else if ("Ethernet".Equals(nodeType)) {
				return new EthernetNetworkNodeType(node, nodeType,1);
			} else if ("TcpIp".Equals(nodeType)) {
				return new TcpNetworkNodeType(node, nodeType,1);
			} else if ("Mlink".Equals(nodeType)) {
				return new ServoNetNetworkNodeType(node, nodeType,1);
			} else if ("ModbusTCP".Equals(nodeType)) {
				return new ModbusNetworkNodeType(node, nodeType,1);
			} else if ("EtherNetIP".Equals(nodeType)) {
                return new EipNodeType(node);
			} else if ("ModbusTCPDevice".Equals(nodeType)) {
				return new ModbusNodeType(node);
			} else if ("Slot".Equals(nodeType)) {
				// The slot number is DefaultName without its first six characters and its last
				// one: "Slot (3)" gives Substring(6, 1) = "3". A non-numeric middle throws
				// FormatException, and a name shorter than seven characters throws
				// ArgumentOutOfRangeException.
				return new EmptySlotNodeType(Convert.ToInt32(node.DefaultName.Substring(6, node.DefaultName.Length - 7)),node);
			} else if ("MLinkIO".Equals(nodeType)) {
				return new MLinkIoNodeType(node);
            } else {                
                throw new ArgumentException("Node Type Name Unrecognized.");
            }            
        }
    }
}
