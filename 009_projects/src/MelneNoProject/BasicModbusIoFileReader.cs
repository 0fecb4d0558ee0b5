using System;
using System.Collections.Generic;
using System.Xml;
using System.Net;

using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.NetworkModel;
namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Basic Modbus Io file reader.
    /// </summary>
    public class BasicModbusIoFileReader : ModbusIoFileReader
    {
        /// <summary>
        /// Creates a new object.
        /// </summary>
        /// <param name="document">The document to edit.</param>
        public BasicModbusIoFileReader(XmlDocument document)
            : base(document, ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.OldestSupported))
        {
        }

        /// <summary>
        /// Retrieves the devices from the file.
        /// </summary>
        /// <returns>The map of addresses to modbus nodes.</returns>
        public override Dictionary<IPAddress, ModbusIoData> ReadModbusNodes()
        {
            // Keyed by IP address, so each address may define only one device; a second device
            // entry with the same address makes Add throw ArgumentException.
            Dictionary<IPAddress, ModbusIoData> map = new Dictionary<IPAddress, ModbusIoData>();

            // The descendant axis finds the first modBusTCPIO element anywhere in the document; if
            // it is absent, an empty map is returned.
            XmlNode modbusNode = xmlDocument_.SelectSingleNode("descendant::modBusTCPIO");
            if (modbusNode != null)
            {
                XmlNode clientNode = modbusNode.SelectSingleNode("client");
                if (clientNode != null)
                {
                    XmlNodeList nodelist = clientNode.SelectNodes("remoteServer");

                    foreach (XmlNode remoteNode in nodelist)
                    {
                        ushort id = GetId(remoteNode);
                        IPAddress address = GetIPAddress(remoteNode);
                        ulong interval = GetPollPeriod(remoteNode);
                        // A remoteServer with neither input nor output defines the device itself.
                        // One with input or output adds a block to a device already in the map, so
                        // the device entry must come earlier in document order, or map[address]
                        // throws KeyNotFoundException. If both input and output are present, only
                        // input is read.
                        XmlNode blockNode = remoteNode.SelectSingleNode("input");
                        if (blockNode == null)
                        {
                            blockNode = remoteNode.SelectSingleNode("output");
                            if (blockNode == null)
                            {
                                map.Add(address, GetModbusDevice(remoteNode, address, id, interval));
                            }
                            else
                            {
                                AddBlock(remoteNode, blockNode, map[address], "output", id);
                            }
                        }
                        else
                        {
                            AddBlock(remoteNode, blockNode, map[address], "input", id);
                        }
                    }
                }
            }
            return map;
        }

        /// <summary>
        /// Retrieves the poll period from the node.
        /// </summary>
        /// <param name="remoteNode">The parent node.</param>
        /// <returns>The poll period.</returns>
        private ulong GetPollPeriod(XmlNode remoteNode)
        {
            // A missing pollPeriodMs element gives 0. A non-numeric value throws FormatException,
            // and a negative value throws OverflowException.
            XmlNode pollNode = remoteNode.SelectSingleNode("pollPeriodMs");
            ulong pollPeriod = 0;
            if (pollNode != null)
            {
                pollPeriod = Convert.ToUInt64(pollNode.InnerText);
            }
            return pollPeriod;
        }

        /// <summary>
        /// Retrieves the modbus nodes from the list node.
        /// </summary>
        /// <param name="remoteNode">The parent node for the IDE data.</param>
        /// <param name="address">The IP address.</param>
        /// <param name="id">The ID.</param>
        /// <param name="interval">The poll interval</param>
        /// <returns>The modbus device.</returns>
        private ModbusIoData GetModbusDevice(XmlNode remoteNode, IPAddress address, ushort id, ulong interval)
        {
            // The ide element and its name, statusVariable and comment children must all exist, or
            // this throws NullReferenceException.
            XmlNode ideNode = remoteNode.SelectSingleNode("ide");
            string name = ideNode.SelectSingleNode("name").InnerText;
            string var = ideNode.SelectSingleNode("statusVariable").InnerText;
            string comment = ideNode.SelectSingleNode("comment").InnerText;
            return new ModbusIoData(address, id, name, var, interval, comment);
        }

        /// <summary>
        /// Adds the modbus block to the device.
        /// </summary>
        /// <param name="remoteNode">The parent node for IDE data.</param>
        /// <param name="blockNode">The block node.</param>
        /// <param name="data">The device.</param>
        /// <param name="typeText">The direction as text.</param>
        /// <param name="id">The block id.</param>
        private void AddBlock(XmlNode remoteNode, XmlNode blockNode, ModbusIoData data, string typeText, ushort id)
        {
            if (blockNode != null)
            {
                // The naming method and comment come from the remoteServer's ide element, not from
                // the block element.
                XmlNode ideNode = remoteNode.SelectSingleNode("ide");
                string namingMethod = ideNode.SelectSingleNode("ideGroup").InnerText;
                string comment = ideNode.SelectSingleNode("comment").InnerText;
                string dataType = blockNode.SelectSingleNode("dataType").InnerText;
                string address = blockNode.SelectSingleNode("startAddr").InnerText;
                string size = blockNode.SelectSingleNode("size").InnerText;
                // Size and start address must fit in 0..65535, or the conversion throws
                // OverflowException. Size is passed before address.
                data.AddBlock(typeText, Convert.ToUInt16(size), Convert.ToUInt16(address), namingMethod, dataType, comment, id);
            }
        }

        /// <summary>
        /// Retrieves the server blocks.
        /// </summary>
        /// <returns>The list of blocks.</returns>
        public override List<ModbusServerBlock> ReadServerBlocks()
        {
            // Blocks are added in the fixed order coils, registers, inputs, inputRegisters.
            // Missing ones are skipped, so the list can be shorter or empty.
            XmlNode modbusNode = xmlDocument_.SelectSingleNode("descendant::modBusTCPIO");
            List<ModbusServerBlock> blocks = new List<ModbusServerBlock>();
            if (modbusNode != null)
            {
                XmlNode serverNode = modbusNode.SelectSingleNode("server");
                if (serverNode != null)
                {
                    GetBlock("coils", serverNode, blocks);
                    GetBlock("registers", serverNode, blocks);
                    GetBlock("inputs", serverNode, blocks);
                    GetBlock("inputRegisters", serverNode, blocks);
                }
            }
            return blocks;
        }

        /// <summary>
        /// Gets the block with the name.
        /// </summary>
        /// <param name="name">The block name.</param>
        /// <param name="serverNode">The server node to search.</param>
        /// <param name="list">The list to update.</param>
        private void GetBlock(string name, XmlNode serverNode, List<ModbusServerBlock> list)
        {
            XmlNode node = serverNode.SelectSingleNode(name);
            if (node != null)
            {
                // Trim allows surrounding whitespace in the count text, but a non-integer value
                // still throws.
                list.Add(new ModbusServerBlock(name, Convert.ToInt32(node.InnerText.Trim())));
            }
        }

        /// <summary>
        /// Retrieves the retain value.
        /// </summary>
        /// <returns>Always true.</returns>
        public override bool GetRetainValue()
        {
            return true;
        }
    }
}
