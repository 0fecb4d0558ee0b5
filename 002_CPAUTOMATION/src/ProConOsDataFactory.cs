/*
 * Turns a network-model device node into the ProConOs I/O driver entries that describe it, and
 * also builds driver entries for Ethernet/IP and Modbus server instances. GetData switches on the
 * part's device type string. Modules get a logical entry addressed by rack and slot, plus one
 * analog entry spanning their analog blocks. Mechatrolink nodes get servo-network entries keyed by
 * node number, and Ethernet/IP and Modbus TCP devices get client entries keyed by their network
 * I/O id. The private helpers scan the node's I/O blocks and return null when nothing matches, so
 * callers add only non-null results. GetDeviceId uses the same device type switch to build a short
 * identifier string.
 */
using System;
using System.Collections.Generic;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.Automation
{
    /// <summary>
    /// Generates a ProConOs data representation for a specific device node.
    /// </summary>
    public static class ProConOsDataFactory
    {
        /// <summary>
        /// Added to the unique id, then followed by the lowest analog block id, to name an analog
        /// entry; e.g. unique id "M3" with lowest block 5 gives "M3A5".
        /// </summary>
        private const string analogPostfix_ = "A";
        /// <summary>
        /// Empty, so a module's logical entry is named by the unique id alone.
        /// </summary>
        private const string digitalPostfix_ = "";

        /// <summary>
        /// Adds up the point counts of every analog block in the requested direction and takes the
        /// lowest such block id as the start. For example, analog input blocks with ids 7 and 4
        /// holding 8 and 16 points give start 4 and size 24. Returns null when the enumerator is
        /// null or no matching analog block exists.
        /// </summary>
        private static ProConOsData GetAnalogDataHelper(DeviceNode deviceNode,
                                                        bool isInput,
                                                        string uniqueId,
                                                        int ioSelection)
        {
            // Keeps the value 1 only when the node has no blocks at all; size then stays 0 and
            // null is returned.
            int startId = 1;
            int size = 0;

            IEnumerator<DeviceIoBlock> iter = deviceNode.Io.GetIOBlocks();
            if (iter == null)
            {
                return null;
            }

            if (iter.MoveNext())
            {
                // Set to the maximum so that the first matching block always lowers it to its own
                // id.
                startId = int.MaxValue;

                do
                {
                    if ((iter.Current.IsInput == isInput) && (iter.Current.IoDescription.Analog))
                    {
                        if(startId > (int)iter.Current.Id)
                        {
                            startId = (int)iter.Current.Id;
                        }
                        size += iter.Current.IoDescription.NumberOfPoints;
                    }
                } while (iter.MoveNext());
            }

            // A size of zero means there are no analog points in this direction, so no entry is
            // made.
            if (size > 0)
            {
                return new ProConOsData(ProConOsIoDriverNames.Analog,
                    uniqueId + analogPostfix_ + startId, ioSelection, startId, size);
            }

            return null;
        }

        /// <summary>
        /// Returns one logical-driver entry, addressed by the module's rack and slot numbers, as
        /// soon as it finds a digital block in the requested direction; the block's own size is not
        /// used. Returns null if no such block exists.
        /// </summary>
        private static ProConOsData GetModuleDigitalDataHelper(DeviceNode deviceNode,
                                                               bool isInput,
                                                               string uniqueId,
                                                               int ioSelection)
        {
            // This is a direct cast, so a node whose type is not a module node type throws
            // InvalidCastException here.
            ModuleNodeType moduleNode = (ModuleNodeType)deviceNode.NodeType;

            IEnumerator<DeviceIoBlock> iter = deviceNode.Io.GetIOBlocks();
            if (iter == null)
            {
                return null;
            }

            // The loop stops at the first match, so a module with several digital blocks still
            // gives only one entry.
            while (iter.MoveNext())
            {
                if ((iter.Current.IsInput == isInput) && (!iter.Current.IoDescription.Analog))
                {
                    return new ProConOsData(ProConOsIoDriverNames.Logical,
                        uniqueId + digitalPostfix_,           // Since only one config, can use module name
                        ioSelection,
                        moduleNode.RackNumber,
                        moduleNode.SlotNumber);
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieves a ProConOs Data reference for the input node.
        /// </summary>
        /// <param name="deviceNode">A node in the network model.</param>
        /// <param name="isInput">Whether or not it is an input set.</param>
        /// <returns>The ProConOs reference, or null for not applicable.</returns>
        public static List<ProConOsData> GetData(DeviceNode deviceNode,
                                                 bool isInput)
        {
            List<ProConOsData> dataList = new List<ProConOsData>();
            ProConOsData data;
            // The driver selection code passed to every entry: 1 for inputs and 2 for outputs.
            int ioSelection = isInput ? 1 : 2;
            string uniqueId = DeviceNodeUtilities.GetUniqueId(deviceNode);

            if(deviceNode == null)
            {
                throw new ArgumentNullException();
            }

            if(deviceNode.NodeType == null)
            {
                throw new ArgumentNullException();
            }

            // Device type strings not listed here match no case, and an empty list is returned.
            switch (deviceNode.NodePart.DeviceType)
            {
                case "Module":

                    // For modules, we have one logical id but in the future there
                    // could be multiple analog ids, for now we also need to create
                    // logical objects for the Analog Id's.

                    data = GetModuleDigitalDataHelper(deviceNode, isInput, uniqueId, ioSelection);
                    if (data != null)
                    {
                        dataList.Add(data);
                    }

                    // Added after the logical entry, so a module's list holds the logical entry
                    // first and then the analog entry.
                    data = GetAnalogDataHelper(deviceNode, isInput, uniqueId, ioSelection);
                    if (data != null)
                    {
                        dataList.Add(data);
                    }
                    break;

                case "MechatrolinkServo":
                    {
                        // Convert.ToInt32 throws if the node number parameter value cannot be
                        // converted to an integer.
                        int nodeNumber = Convert.ToInt32(deviceNode.GetInstanceParameter(ParameterNumbers.NodeNumber).ParameterValue);
                        data = new ProConOsData(ProConOsIoDriverNames.ServoNet, uniqueId, ioSelection, 0, nodeNumber);

                        if (!dataList.Contains(data))
                        {
                            dataList.Add(data);
                        }
                    }
                    break;

                case "MechatrolinkIO":
                    // Mechatrolink I/O nodes get an analog entry first, then at most one
                    // servo-network entry for their digital blocks.
                    data = GetAnalogDataHelper(deviceNode, isInput, uniqueId, ioSelection);
                    if(data != null)
                    {
                        dataList.Add(data);
                    }

                    int nodeNumber2 = Convert.ToInt32(deviceNode.GetInstanceParameterAsString(ParameterNumbers.NodeNumber));
                    IEnumerator<DeviceIoBlock> iter = deviceNode.Io.GetIOBlocks();

                    if (iter == null)
                    {
                        break;
                    }

                    // Any non-analog block, in either direction, gives the node a servo-network
                    // entry carrying 0 and the node number as its last two values; the loop ends
                    // at the first such block.
                    while (iter.MoveNext())
                    {
                        if (!iter.Current.IoDescription.Analog)
                        {
                            data = new ProConOsData(ProConOsIoDriverNames.ServoNet, uniqueId, ioSelection, 0, nodeNumber2); 
                            break; 
                        }
                    }

                    // If no digital block was found, data still holds the analog result or null.
                    // The Contains check stops an entry equal to one already in the list from
                    // being added a second time.
                    if (data != null && !dataList.Contains(data))
                    {
                        dataList.Add(data);
                    }
                    break;

                case "EIPDevice":
                    {
                        // Ethernet/IP clients are keyed by the network I/O id and take no offset
                        // or size values.
                        data = new ProConOsData(ProConOsIoDriverNames.EthernetIPClient,
                                                                        uniqueId,
                                                                        (int)deviceNode.Io.NetworkIo.Id);
                        if (!dataList.Contains(data))
                        {
                            dataList.Add(data);
                        }
                        break;
                    }
                case "ModBusTCP":
                    // Modbus TCP clients likewise pass only the network I/O id, converted to an
                    // int.
                    data = new ProConOsData(ProConOsIoDriverNames.ModbusClient, uniqueId, Convert.ToInt32((deviceNode.Io.NetworkIo.Id)));
                    if (!dataList.Contains(data))
                    {
                        dataList.Add(data);
                    }
                    break;
            }
            return dataList;
        }

        /// <summary>
        /// Retrieves a ProConOs Data reference for an ethernet IP Server
        /// </summary>
        /// <param name="instanceNum">The driver number</param>
        /// <returns>The data reference.</returns>
        public static ProConOsData GetEipServerData(int instanceNum)
        {

            // For example, instance 2 is named "EIP2"; the same number is also passed as the
            // driver number.
            string driverinstanceNum = "EIP" + instanceNum.ToString();

            return new ProConOsData(ProConOsIoDriverNames.EthernetIPServer, driverinstanceNum, instanceNum);
        }

        /// <summary>
        /// Retrieves a ProConOs Data reference for an Modbus Server
        /// </summary>
        /// <param name="driverNumber">The driver number</param>
        /// <param name="offset">The start offset</param>
        /// <param name="size">The size</param>
        /// <returns>The data reference.</returns>
        public static ProConOsData GetModbusServerData(int driverNumber, int offset , int size)
        {
            // For example, driver 3 with any offset and size is named "MOD3".
            string uniqueId = "MOD" + driverNumber.ToString();

            return new ProConOsData(ProConOsIoDriverNames.ModbusServer, uniqueId, driverNumber, offset, size);
        }

        /// <summary>
        /// Gets the scope for this device node.
        /// </summary>
        /// <param name="deviceNode">The desired device node.</param>
        /// <returns>The scope of a device node.</returns>
        public static string GetDeviceId(DeviceNode deviceNode)
        {
            // Stays empty for any device type the switch does not list.
            String id = "";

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
                        ModuleNodeType node1 = deviceNode.NodeType as ModuleNodeType;

                        // Modules are identified by their slot number alone.
                        id = node1.SlotNumber.ToString();
                        break;
                    
                case "MechatrolinkServo":
                        AxisNodeType node2 = deviceNode.NodeType as AxisNodeType;

                        id = deviceNode.GetInstanceParameterAsString(ParameterNumbers.NodeNumber);

                        break;

                case "MechatrolinkIO":
                    MLinkIoNodeType node3 = deviceNode.NodeType as MLinkIoNodeType;

                    // Joins the network and node numbers with a colon; e.g. network 1 and node 5
                    // give "1:5".
                    id = deviceNode.GetInstanceParameterAsString(ParameterNumbers.NetworkNumber) + ":" +
                              deviceNode.GetInstanceParameterAsString(ParameterNumbers.NodeNumber);

                    break;

                case "EIPDevice":
                        EipNodeType node4 = deviceNode.NodeType as EipNodeType;

                        // Ethernet/IP devices, and Modbus devices below, use their node type's Id.
                        id = node4.Id.ToString();

                        break;

                case "ModBusTCP":
                        ModbusNodeType node5 = deviceNode.NodeType as ModbusNodeType;

                        id = node5.Id.ToString();

                    break;
            }

                return id;
        }


    }
}
