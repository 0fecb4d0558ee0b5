/*
 * Builds the list of devices for a project directory from two XML configuration files. The
 * hardware file supplies cards, servo nodes and IO nodes; the IO file supplies EtherNet/IP and
 * Modbus TCP remote servers. ReadHardwareData reads the hardware file first and then the IO file,
 * so hardware devices always come before network slaves in the result. Each hardware device gets
 * its IO group names from AddIoGroups, which loads the IO file again for every device. Modbus
 * remote servers that share an ipAddr are merged into a single DeviceData.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Ixbeza.IEC61131.RemoteProject;

namespace Ixbeza.IEC61131.IdeUtil
{
    public static class DeviceDataFactory
    {
        /// <summary>
        /// Fixed part numbers for network slaves, which have no model element of their own.
        /// </summary>
        private const string eipSlave_ = "EIP Slave";
        private const string modbusSlave_ = "Modbus Slave";

        /// <summary>
        /// Missing or malformed files are not caught here, so XmlDocument.Load and the node lookups
        /// can throw to the caller.
        /// </summary>
        public static List<DeviceData> ReadHardwareData(string path)
        {
            List<DeviceData> list = new List<DeviceData>();
            AppendFromHardwareXml(path, list);
            AppendFromIoXml(path, list);
            return list;
        }

        private static void AppendFromHardwareXml(string path, List<DeviceData> list)
        {
            string xmlPath = GetHardwarePath(path);
            XmlDocument xml = new XmlDocument();
            xml.Load(xmlPath);
            // The three node kinds are read in a fixed order, so all cards come before all servo
            // nodes, and those come before all IO nodes.
            XmlNodeList nodes = xml.SelectNodes("descendant::card");
            AddHardwareData(path, nodes, list, DeviceTypeWithTaskAssignment.Module);
            nodes = xml.SelectNodes("descendant::servoNode");
            AddHardwareData(path, nodes, list, DeviceTypeWithTaskAssignment.ServoNode);
            nodes = xml.SelectNodes("descendant::ioNode");
            AddHardwareData(path, nodes, list, DeviceTypeWithTaskAssignment.IoNode);
        }

        /// <summary>
        /// Every node must have "model" and "index" children; if one is missing, SelectSingleNode
        /// returns null and reading InnerText throws.
        /// </summary>
        private static void AddHardwareData(string path, XmlNodeList nodes, List<DeviceData> list, DeviceTypeWithTaskAssignment type)
        {
            if (nodes != null)
            {
                foreach (XmlNode node in nodes)
                {
                    DeviceData data = new DeviceData();
                    list.Add(data);
                    data.DeviceType = type;
                    data.PartNum = node.SelectSingleNode("model").InnerText;
                    data.PartName = "";
                    // The network number is always 1 here; it goes into the packed Id of servo and
                    // IO nodes and into the IO node identifier.
                    int networkNumber = 1;

                    if (type == DeviceTypeWithTaskAssignment.ServoNode || type == DeviceTypeWithTaskAssignment.IoNode)
                    {
                        // Packs the network number and the node index into one 16-bit Id, with the
                        // network number in bytes[0] and the index in bytes[1]. On a little-endian
                        // machine, index 3 gives bytes {1, 3}, which is 0x0301, or 769.
                        // Convert.ToByte throws when the index is outside 0..255.
                        byte[] bytes = new byte[2];
                        bytes[0] = (byte)networkNumber;
                        bytes[1] = Convert.ToByte(node.SelectSingleNode("index").InnerText);
                        data.Id = BitConverter.ToInt16(bytes, 0);
                    }
                    else
                    {
                        // Cards keep the plain slot index as their Id.
                        data.Id = Convert.ToInt32(node.SelectSingleNode("index").InnerText);
                    }

                    // Gets the packed Id for servo and IO nodes, so group lookups and identifiers
                    // are keyed on that value and not on the raw index.
                    data.IoGroupNames = AddIoGroups(path, data.Id, type, networkNumber);
                }
            }
        }

        private static void AppendFromIoXml(string path, List<DeviceData> list)
        {
            string xmlPath = GetIoPath(path);
            XmlDocument xml = new XmlDocument();
            xml.Load(xmlPath);
            // Either section can be absent; each one is read only when it exists.
            XmlNode parent = xml.SelectSingleNode("descendant::etherNetIPIO");
            XmlNodeList nodes;
            if (parent != null)
            {
                nodes = parent.SelectNodes("descendant::remoteServer");
                AddEipIoData(nodes, list);
            }
            parent = xml.SelectSingleNode("descendant::modBusTCPIO");
            if (parent != null)
            {
                nodes = xml.SelectSingleNode("descendant::modBusTCPIO").SelectNodes("descendant::remoteServer");
                AddModIoData(nodes, list);
            }
        }

        private static void AddEipIoData(XmlNodeList nodes, List<DeviceData> list)
        {
            if (nodes != null)
            {
                foreach (XmlNode node in nodes)
                {
                    DeviceData data = new DeviceData();
                    list.Add(data);
                    data.DeviceType = DeviceTypeWithTaskAssignment.EipSlave;
                    data.PartNum = eipSlave_;
                    // The name is searched among all descendants, while "id" must be a direct
                    // child.
                    data.PartName = node.SelectSingleNode("descendant::name").InnerText;
                    data.Id = Convert.ToInt32(node.SelectSingleNode("id").InnerText);
                    data.IoGroupNames = new List<string>();
                    // The ideGroup element is required. A server with both input and output
                    // elements gets two groups, for example "i3" and "o3" for ideGroup 3.
                    string ideGroup = node.SelectSingleNode("descendant::ideGroup").InnerText;
                    if (node.SelectSingleNode("descendant::input") != null)
                    {
                        data.IoGroupNames.Add("i" + ideGroup);
                    }
                    if (node.SelectSingleNode("descendant::output") != null)
                    {
                        data.IoGroupNames.Add("o" + ideGroup);
                    }
                }
            }
        }

        private static void AddModIoData(XmlNodeList nodes, List<DeviceData> list)
        {
            if (nodes != null)
            {
                // Keys servers by IP address, so several remoteServer entries for one device end
                // up in one DeviceData. The first entry for an IP sets the name and id.
                Dictionary<string, DeviceData> lookup = new Dictionary<string,DeviceData>();
                foreach (XmlNode node in nodes)
                {
                    string ip = node.SelectSingleNode("ipAddr").InnerText;
                    DeviceData data;
                    if (lookup.ContainsKey(ip))
                    {
                        data = lookup[ip];
                    }
                    else
                    {
                        data = new DeviceData();
                        lookup.Add(ip, data);
                        data.DeviceType = DeviceTypeWithTaskAssignment.ModbusTcpSlave;
                        data.PartNum = modbusSlave_;
                        data.PartName = node.SelectSingleNode("descendant::name").InnerText;
                        data.Id = Convert.ToInt32(node.SelectSingleNode("id").InnerText);
                        data.IoGroupNames = new List<string>();
                    }
                    // Unlike EtherNet/IP servers, a Modbus entry without an ideGroup adds no
                    // group, and each entry adds exactly one group: input if it has an input
                    // element, otherwise output.
                    XmlNode groupNode = node.SelectSingleNode("descendant::ideGroup");
                    if (groupNode != null)
                    {
                        if (node.SelectSingleNode("descendant::input") != null)
                        {
                            data.IoGroupNames.Add("i" + groupNode.InnerText);
                        }
                        else
                        {
                            data.IoGroupNames.Add("o" + groupNode.InnerText);
                        }
                    }
                }
                // Merged devices are added only after every entry has been read, in the
                // dictionary's enumeration order.
                foreach (KeyValuePair<string, DeviceData> pair in lookup)
                {
                    list.Add(pair.Value);
                }
            }
        }

        private static string GetHardwarePath(string path)
        {
            // Joins with a backslash, so the path must not already end with a separator.
            return path + @"\" + ConfigFilesConstants.HardwareXml;
        }

        private static string GetIoPath(string path)
        {
            return path + @"\" + ConfigFilesConstants.IoXml;
        }

        /// <summary>
        /// Builds the input and output IO group names for one hardware device. Modules and IO nodes
        /// get a group only when the IO file holds matching inputs or outputs. Servo nodes always
        /// get both groups. Any other type gets an empty list.
        /// </summary>
        private static List<string> AddIoGroups(string path, int id, DeviceTypeWithTaskAssignment type, int networkNumber)
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(GetIoPath(path));

            string uniqueIdentifier;

            List<string> list = new List<string>();

            switch (type)
            {
                case DeviceTypeWithTaskAssignment.Module:
                case DeviceTypeWithTaskAssignment.IoNode:
                    // Modules use a slot-only identifier; IO nodes also include the network
                    // number.
                    if (type == DeviceTypeWithTaskAssignment.Module)
                    {
                        uniqueIdentifier = IoGroupNameBuilder.BuildUniqueIdentifier("Module", id);
                    }
                    else
                    {
                        uniqueIdentifier = IoGroupNameBuilder.BuildUniqueIdentifier("Module", id, networkNumber);
                    }
                    // XPath compares slotNo with the Id as a number. For an IO node that Id is the
                    // packed value, for example 769, not the raw index.
                    if (xml.SelectNodes("descendant::logicalInput[slotNo = " + id.ToString() + "]").Count > 0 ||
                        xml.SelectNodes("descendant::analogInput[slotNo = " + id.ToString() + "]").Count > 0)
                    {

                        list.Add(IoGroupNameBuilder.BuildIoGroupName(uniqueIdentifier, ADELib.AdeIoGroupAccessType.adeIgatInput));
                    }
                    if (xml.SelectNodes("descendant::logicalOutput[slotNo = " + id.ToString() + "]").Count > 0 ||
                        xml.SelectNodes("descendant::analogOutput[slotNo = " + id.ToString() + "]").Count > 0)
                    {
                        list.Add(IoGroupNameBuilder.BuildIoGroupName(uniqueIdentifier, ADELib.AdeIoGroupAccessType.adeIgatOutput));
                    }
                    break;

                // Servo groups are added without checking the IO file.
                case DeviceTypeWithTaskAssignment.ServoNode:
                    uniqueIdentifier = IoGroupNameBuilder.BuildUniqueIdentifier("MechatrolinkServo", id);
                    list.Add(IoGroupNameBuilder.BuildIoGroupName(uniqueIdentifier, ADELib.AdeIoGroupAccessType.adeIgatInput));
                    list.Add(IoGroupNameBuilder.BuildIoGroupName(uniqueIdentifier, ADELib.AdeIoGroupAccessType.adeIgatOutput));
                    break;
            }

            return list;
        }
    }
}
