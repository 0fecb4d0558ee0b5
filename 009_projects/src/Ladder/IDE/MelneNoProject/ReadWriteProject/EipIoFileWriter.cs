/*
 * Builds the EtherNet/IP I/O section of an XML project document in the inherited xmlDocument_.
 * WriteEipNodes is the entry point. It calls CreateEipNode to add an etherNetIPIO element under
 * the root io element, with a client element and a server list of t2o instances (101–106) and o2t
 * instances (111–116). When the node list is null it stops there. Otherwise it fills the client
 * element with an optional timeout multiplier and one remoteServer per Eip-type device, each
 * holding assembly elements and IDE metadata. HasServerAssemblies scans the same two instance
 * ranges as CreateEipNode.
 */
using System.Collections.Generic;
using System.Xml;
using Ixbeza.IEC61131.NetworkModel;

using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Writes a DeviceNode for ethernet IP
    /// </summary>
    public class BasicEipIoFileWriter : EipIoFileWriter
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="document">Document to write to.</param>
        public BasicEipIoFileWriter(XmlDocument document)
            : base(document, ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.OldestSupported))
        {
        }

        #region Methods
        /// <summary>
        /// Creates eip node.
        /// </summary>
        /// <param name="eipDevice">ip node.</param>
        /// <returns>Pointer to root eip node.</returns>
        protected override XmlNode CreateEipNode(DeviceNode eipDevice)
        {
            // The document must already have a root element named io, because the new section is
            // appended beneath it.
            XmlNode ioNode = xmlDocument_.SelectSingleNode("io");
            XmlNode eipRootNode = ioNode.AppendChild(xmlDocument_.CreateElement("etherNetIPIO"));

            XmlElement clientNode = xmlDocument_.CreateElement("client");
            // Setting IsEmpty to false makes the element serialize as an open and close tag pair
            // rather than a self-closing tag. This holds even when no remote servers are added,
            // such as when nodeList is null or has no Eip devices.
            clientNode.IsEmpty = false;
            eipRootNode.AppendChild(clientNode);

            XmlNode serverNode = eipRootNode.AppendChild(xmlDocument_.CreateElement("server"));
            XmlNode node;

            string IOType = "t2o";

            // The do-while loop makes two passes. Pass 0 scans instances 101–106 and writes them
            // as t2o; pass 1 scans 111–116 and writes them as o2t.
            int start = 101;
            int stop = 106;
            int pass = 0;
            do
            {
            for (int i = start; i <= stop; i++)
            {
                if (eipDevice.Io.ServerAssemblyInstances.Contains(i))
                {
                    node = serverNode.AppendChild(xmlDocument_.CreateElement(IOType));
                    node.AppendChild(xmlDocument_.CreateElement("instance")).InnerText = i.ToString();
                    // Instance parity picks the size. For example, 102 and 116 get 256, while 101
                    // and 111 get 128.
                    if (i % 2 == 0) // even number assemblies have 256 size
                    {
                        node.AppendChild(xmlDocument_.CreateElement("dataSz")).InnerText = "256";
                    }
                    else
                    {
                        node.AppendChild(xmlDocument_.CreateElement("dataSz")).InnerText = "128";
                    }
                }
            }
                // After the first pass, the range and element name switch to the o2t set. The loop
                // ends once pass reaches 2.
                ++pass;
                start = 111;
                stop = 116;
                IOType= "o2t";
            } while (pass < 2);
            
            return eipRootNode;
        }

        /// <summary>
        /// Writes an EIP node to the Xml Document.
        /// </summary>
        /// <param name="node">Single node.</param>
        /// <param name="nodeList">List of nodes (if null, this means that this node was set to FIRST)</param>
        public override void WriteEipNodes(DeviceNode node, List<DeviceNode> nodeList)
        {
            // With a null list and no server instances in either range, nothing at all is written.
            // With a non-null list, the etherNetIPIO element is written even when the device has
            // no server instances.
            if (nodeList == null && !HasServerAssemblies(node)) { return; }

            XmlNode eipRootNode = CreateEipNode(node);
            // A null list ends the work after the server section, so the client element stays
            // empty.
            if (nodeList == null) { return; }

            XmlNode clientNode = eipRootNode.SelectSingleNode("client");

            if (node != null && node.Io.TimeoutData != null)
            {
                // The multiplier is the string form of TimeoutData with a prefix. For example, a
                // value of 4 becomes "eip_tmo_4".
                clientNode.AppendChild(xmlDocument_.CreateElement("timeoutMult")).InnerText = "eip_tmo_" + node.Io.TimeoutData;
            }

            // only buildController has server IO, so only build remote servers.
            foreach (DeviceNode eipRemoteNode in nodeList)
            {
                // Devices whose IoType is not Eip get no remoteServer entry.
                if (eipRemoteNode.Io.IoType == DeviceIo.DeviceIoType.Eip)
                { 
                    XmlNode remoteServerNode = (XmlNode)clientNode.AppendChild(xmlDocument_.CreateElement("remoteServer"));
                    remoteServerNode.AppendChild(xmlDocument_.CreateElement("id")).InnerText = eipRemoteNode.Io.NetworkIo.Id.ToString();
                    remoteServerNode.AppendChild(xmlDocument_.CreateElement("ipAddr")).InnerText = eipRemoteNode.Io.NetworkIo.IpAddress.ToString();
                    // When a device has no input assembly, a placeholder input element is written:
                    // instance 1, size 0, rpi 10000, exclusive ownership. Output and config
                    // elements are written only when those assemblies exist.
                    if (eipRemoteNode.Io.InputAssembly == null)
                    {
                        AppendIoAssemblyInstance(remoteServerNode);
                    }
                    else
                    {
                        AppendIoAssemblyInstance(remoteServerNode, eipRemoteNode.Io.InputAssembly);
                    }
                    if (eipRemoteNode.Io.OutputAssembly != null)
                    {
                        AppendIoAssemblyInstance(remoteServerNode, eipRemoteNode.Io.OutputAssembly);
                    }
                    if (eipRemoteNode.Io.ConfigAssembly != null)
                    {
                        AppendConfigAssemblyInstance(remoteServerNode, eipRemoteNode.Io.ConfigAssembly);
                    }
                    // IDE fields
                    AppendIdeData(remoteServerNode, eipRemoteNode, eipRemoteNode.Name);
                }
            }
        }

        private bool HasServerAssemblies(DeviceNode eipDevice)
        {
            // Checks i in 101–106 and i + 10 in 111–116 in the same iteration. For example, i =
            // 103 tests 103 and 113.
            int outputBaseNumber = 101;
            const int portBump = 10;
            for (int i = outputBaseNumber; i <= (outputBaseNumber + 5); ++i)
            {
                if(eipDevice.Io.ServerAssemblyInstances.Contains(i)) { return true; }
                if (eipDevice.Io.ServerAssemblyInstances.Contains(i + portBump)) { return true; }
            }
            return false;
        }

        private void AppendIoAssemblyInstance(XmlNode remoteServer)
        {
            XmlNode inputNode = remoteServer.AppendChild(xmlDocument_.CreateElement("input"));
            inputNode.AppendChild(xmlDocument_.CreateElement("instance")).InnerText = "1";
            inputNode.AppendChild(xmlDocument_.CreateElement("dataSz")).InnerText = "0";
            inputNode.AppendChild(xmlDocument_.CreateElement("rpi")).InnerText = "10000";
            inputNode.AppendChild(xmlDocument_.CreateElement("ownership")).InnerText = "exclusive";
            return;
        }
        /// <summary>
        /// The element name is the assembly type in lower case, so "Input" becomes input and
        /// "Output" becomes output. Ownership, priority and type are left out when their strings
        /// are empty.
        /// </summary>
        private void AppendIoAssemblyInstance(XmlNode remoteServer, EipAssemblyInstance instance)
        {
            XmlNode node = remoteServer.AppendChild(xmlDocument_.CreateElement(instance.AssemblyType.ToLower()));
            node.AppendChild(xmlDocument_.CreateElement("instance")).InnerText = instance.InstanceNum.ToString();
            node.AppendChild(xmlDocument_.CreateElement("dataSz")).InnerText = instance.Size.ToString();
            node.AppendChild(xmlDocument_.CreateElement("rpi")).InnerText = instance.UpdateRate.ToString();
            if (instance.Ownership.Length > 0)
            {
                node.AppendChild(xmlDocument_.CreateElement("ownership")).InnerText = instance.Ownership;
            }
            if (instance.Priority.Length > 0)
            {
                node.AppendChild(xmlDocument_.CreateElement("priority")).InnerText = instance.Priority;
            }
            if (instance.ConnectionType.Length > 0)
            {
                node.AppendChild(xmlDocument_.CreateElement("type")).InnerText = instance.ConnectionType;
            }
            // Because Input true==Run, false==Idle; Output true==Idle, false==Run            
            if ((instance.AssemblyType == "Input" && instance.UseRunIdle == true) ||
                (instance.AssemblyType == "Output" && instance.UseRunIdle == false))
            {
                node.AppendChild(xmlDocument_.CreateElement("useRunIdle")).InnerText = instance.UseRunIdle.ToString().ToLower();
            }
            return;
        }

        /// <summary>
        /// Adds an ide child holding the display name, status variable, group and comment. These
        /// are taken from the device's network I/O and I/O settings.
        /// </summary>
        private void AppendIdeData(XmlNode remoteServer, DeviceNode device, string name)
        {
            XmlNode node = remoteServer.AppendChild(xmlDocument_.CreateElement("ide"));
            node.AppendChild(xmlDocument_.CreateElement("name")).InnerText = name;
            node.AppendChild(xmlDocument_.CreateElement("statusVariable")).InnerText = device.Io.NetworkIo.StatusVariable;
            node.AppendChild(xmlDocument_.CreateElement("ideGroup")).InnerText = device.Io.EipIoGroup;
            node.AppendChild(xmlDocument_.CreateElement("comment")).InnerText = device.Io.NetworkIo.Comment;
            return;
        }

        private void AppendConfigAssemblyInstance(XmlNode remoteServer, EipAssemblyInstance instance)
        {
            // Any exception in this block is swallowed. A config element that was partly built
            // before the failure stays in the document.
            try
            {
                XmlNode node = remoteServer.AppendChild(xmlDocument_.CreateElement(instance.AssemblyType.ToLower()));
                node.AppendChild(xmlDocument_.CreateElement("instance")).InnerText = instance.InstanceNum.ToString();
                node.AppendChild(xmlDocument_.CreateElement("dataSz")).InnerText = instance.Size.ToString();
                XmlNode dataNode = node.AppendChild(xmlDocument_.CreateElement("data"));

                if (instance.OptionalData.Length > 0)
                {
                    string optionalData = instance.OptionalData;
                    // The hex string is left-padded with zeros to a multiple of 4 characters. For
                    // example, "12345" (length 5, padding 1) becomes "00012345" and yields bytes
                    // 0x00, 0x01, 0x23 and 0x45.
                    int padding = optionalData.Length % 4;
                    if (padding > 0)
                    {
                        optionalData = optionalData.PadLeft(optionalData.Length + 4 - padding, '0');
                    }

                    // The file format stores each byte of the config data separately,
                    // so parse it apart

                    while (optionalData.Length > 0)
                    {
                        // Because the padded length is always even, each Substring(0, 2) has two
                        // characters available.
                        dataNode.AppendChild(xmlDocument_.CreateElement("byte")).InnerText = "0x" + optionalData.Substring(0, 2);
                        // Once the last pair has been taken, the remainder is set to empty, which
                        // ends the loop.
                        if (optionalData.Length > 2)
                        {
                            optionalData = optionalData.Substring(2);
                        }
                        else
                        {
                            optionalData = "";
                        }
                    }
                }
            }
            catch
            { 
                // Don't care
            }
        }
       #endregion Methods
    }
}
