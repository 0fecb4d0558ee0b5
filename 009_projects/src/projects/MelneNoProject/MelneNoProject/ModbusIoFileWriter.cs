/*
 * Abstract writer for the Modbus part of the I/O document held by the base class; WriteModbusNodes
 * receives the Modbus network node and its device nodes, and the protected hooks build client,
 * server and remote-server elements.
 */
using System.Collections.Generic;
using Ixbeza.IEC61131.NetworkModel;
using System.Xml;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public abstract class ModbusIoFileWriter : NetworkIoFileWriter
    {
        public ModbusIoFileWriter(XmlDocument document, ProductVersion version) : base(document, version) { }

        public abstract void WriteModbusNodes(DeviceNode deviceNode, List<DeviceNode> nodeList);

        protected abstract XmlNode CreateRemoteServerNode(XmlNode clientNode, DeviceNode node, ushort id);

        protected abstract XmlNode CreateServerNode(DeviceNode node);

        protected abstract void CreateClientNode(List<DeviceNode> nodeList);

        protected abstract bool HasServerBlocks(DeviceNode node);

        protected abstract XmlNode GetModbusNode();
        
    }
}
