/*
 * Writes the Modbus TCP I/O configuration into an XML document whose root element is io.
 * WriteModbusNodes is the entry point: it appends one modBusTCPIO element under io, then fills it
 * through CreateClientNode and CreateServerNode. Both builders find that element again through
 * GetModbusNode rather than receiving it. Client data comes from the device list and server data
 * from the given device's server blocks, all written into the xmlDocument_ held by the base class.
 */
using System;
using System.Collections.Generic;
using Ixbeza.IEC61131.NetworkModel;
using System.Xml;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public class BasicModbusIoFileWriter : ModbusIoFileWriter
    {

        /// <summary>
        /// The writer's product version is fixed to the oldest supported firmware instead of being
        /// passed in.
        /// </summary>
        public BasicModbusIoFileWriter(XmlDocument document)
            : base(document, ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.OldestSupported)) {}

        public override void WriteModbusNodes(DeviceNode deviceNode, List<DeviceNode> nodeList)
        {
            bool serverNodes = HasServerBlocks(deviceNode);
            // No modBusTCPIO element is written when there are neither client devices nor server
            // blocks. An empty but non-null nodeList still produces the element and an empty
            // client section.
            if ((nodeList == null) &&
                (serverNodes == false))
            {
                return;
            }
            // A bare name selected from the document matches only the root element, so a root
            // other than io makes ioNode null and AppendChild throws.
            XmlNode ioNode = xmlDocument_.SelectSingleNode("io");
            ioNode.AppendChild(xmlDocument_.CreateElement("modBusTCPIO"));
            if (nodeList != null)
            {
                CreateClientNode(nodeList);
            }
            if (serverNodes)
            {
                CreateServerNode(deviceNode);
            }
        }

        protected override void CreateClientNode(List<DeviceNode> nodeList)
        {
            XmlNode modModbusNode = GetModbusNode();
            XmlNode clientNode = modModbusNode.AppendChild(xmlDocument_.CreateElement("client"));

            foreach (DeviceNode node in nodeList)
            {
                // Devices whose I/O is not Modbus are skipped, but the client element is created
                // anyway.
                if (node.Io.IoType == DeviceIo.DeviceIoType.Modbus)
                {
                    // The device's first remoteServer entry carries its network id and IDE
                    // metadata. Each data block below adds another entry with the same address and
                    // poll period but with the block's own id.
                    XmlNode remoteServerNode = CreateRemoteServerNode(clientNode, node, node.Io.NetworkIo.Id);
                    
                    XmlNode ideNode = remoteServerNode.AppendChild(xmlDocument_.CreateElement("ide"));
                    ideNode.AppendChild(xmlDocument_.CreateElement("name")).InnerText = node.Name;
                    ideNode.AppendChild(xmlDocument_.CreateElement("statusVariable")).InnerText = node.Io.NetworkIo.StatusVariable;
                    ideNode.AppendChild(xmlDocument_.CreateElement("comment")).InnerText = node.Io.NetworkIo.Comment;

                    // Register Read/Write start addresses
                    if (node.Io.HasDataBlocks())
                    {
                        IEnumerator<ModbusDataBlock> blocks = node.Io.GetDataBlocks();
                        while (blocks.MoveNext())
                        {
                            ModbusDataBlock block = blocks.Current;
                            remoteServerNode = CreateRemoteServerNode(clientNode, node, (ushort)block.Id);
                            string read_write = "";
                            // Input function codes give an input element and all other codes give
                            // an output element. Each holds the firmware data type, the start
                            // address and the item count.
                            if (block.FunctionCode.Input == true)
                            {
                                read_write = "input";
                            }
                            else
                            {
                                read_write = "output";
                            }
                            XmlNode data = remoteServerNode.AppendChild(xmlDocument_.CreateElement(read_write));
                            data.AppendChild(
                                xmlDocument_.CreateElement("dataType")).InnerText = block.FunctionCode.FirmwareName;
                            data.AppendChild(xmlDocument_.CreateElement("startAddr")).InnerText =
                                block.StartingAddress.ToString();
                            data.AppendChild(xmlDocument_.CreateElement("size")).InnerText =
                                block.NumberOfItems.ToString();

                            ideNode = remoteServerNode.AppendChild(xmlDocument_.CreateElement("ide"));
                            ideNode.AppendChild(xmlDocument_.CreateElement("ideGroup")).InnerText = block.IoGroup;
                            ideNode.AppendChild(xmlDocument_.CreateElement("comment")).InnerText = block.Comment;
                        }
                    }
                }
            }
        }

        protected override XmlNode CreateServerNode(DeviceNode node)
        {
            XmlNode modModbusNode = GetModbusNode();
            XmlNode serverNode = modModbusNode.AppendChild(xmlDocument_.CreateElement("server"));
            // Server blocks are written in this fixed order, whatever their order in
            // ModbusServerBlocks, so registers then coils come out as coils then registers. Blocks
            // with other names are left out, and several blocks with the same name each give an
            // element.
            string[] allNames = { "coils", "registers", "inputs", "inputRegisters" };

            foreach (string name in allNames)
            {
                foreach (ModbusServerBlock block in node.Io.ModbusServerBlocks)
                {
                    if (name.Equals(block.Name))
                    {
                        serverNode.AppendChild(xmlDocument_.CreateElement(block.Name)).InnerText =
                            block.Size.ToString();
                    }
                }
            }
            // When called through WriteModbusNodes this check always passes, since that method
            // only calls here when a server block exists.
            if (node.Io.ModbusServerBlocks.Count > 0)
            {
                serverNode.AppendChild(xmlDocument_.CreateElement("overlay")).InnerText = "false";
            }
            return serverNode;
        }

        protected override XmlNode CreateRemoteServerNode(XmlNode clientNode, DeviceNode node, ushort id)
        {
            XmlNode remoteServerNode = clientNode.AppendChild(xmlDocument_.CreateElement("remoteServer"));
            remoteServerNode.AppendChild(xmlDocument_.CreateElement("id")).InnerText = id.ToString();
            remoteServerNode.AppendChild(xmlDocument_.CreateElement("ipAddr")).InnerText = node.Io.NetworkIo.IpAddress.ToString();
            // The unit identifier is always written as 1.
            remoteServerNode.AppendChild(xmlDocument_.CreateElement("unit")).InnerText = "1";
            remoteServerNode.AppendChild(xmlDocument_.CreateElement("pollPeriodMs")).InnerText =
                node.Io.NetworkIo.ModbusUpdateRate.ToString();

            return remoteServerNode;
        }

        protected override bool HasServerBlocks(DeviceNode node)
        {
            return node.Io.ModbusServerBlocks.Count > 0;
        }

        protected override XmlNode GetModbusNode()
        {
            // Searches the whole document, so this returns null until WriteModbusNodes has
            // appended the element.
            return xmlDocument_.SelectSingleNode("descendant::modBusTCPIO");
        }
    }
}
