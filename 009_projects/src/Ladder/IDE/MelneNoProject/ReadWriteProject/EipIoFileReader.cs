using System.Collections.Generic;
using Ixbeza.IEC61131.NetworkModel;
using System.Xml;
using System;
using System.Net;
using System.Text;

using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public class BasicEipIoFileReader : EipIoFileReader
    {
        /// <summary>
        /// The prefix lets the EtherNet/IP node be found at any depth.
        /// </summary>
        private const string descendant_ = "descendant::";
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="document">Document to read from.</param>
        public BasicEipIoFileReader(XmlDocument document)
            : base(document, ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.OldestSupported))
        {
        }

        /// <summary>
        /// Returns null when etherNetIPIO, client or timeoutMult is missing. Otherwise it returns
        /// the text after the last underscore: "eip_tmo_4" gives "4".
        /// </summary>
        public override string ReadEipTimeoutMultiplier()
        {
            string timeoutMult = null;

            XmlNode eipNode = xmlDocument_.SelectSingleNode(descendant_ + "etherNetIPIO");
            if (eipNode != null)
            {
                XmlNode clientNode = eipNode.SelectSingleNode("client");
                if (clientNode != null)
                {
                    XmlNode timeoutNode = clientNode.SelectSingleNode("timeoutMult");
                    if (timeoutNode != null)
                    {
                        timeoutMult = timeoutNode.InnerText;

                        // Strip "eip_tmo_" if it exists
                        if (timeoutMult.Length > 0)
                        {
                            int index = timeoutMult.LastIndexOf('_');
                            // Text without an underscore is returned unchanged, and text ending in
                            // '_' gives "".
                            if (index > -1)
                            {
                                timeoutMult = timeoutMult.Substring(index + 1);
                            }
                        }
                    }
                }
            }
            return timeoutMult;
        }

        /// <summary>
        /// Adds EIP nodes to the network tree and populates them with the correct properties.
        /// </summary>
        /// <returns>List of nodes added to the DeviceTree.</returns>
        public override List<EipIoData> ReadEipNodes()
        {
            List<EipIoData> eipIoList = new List<EipIoData>();

            // grab each eip node from the xml
            XmlNode eipNode = xmlDocument_.SelectSingleNode(descendant_ + "etherNetIPIO");
            if (eipNode != null)
            {
                XmlNode clientNode = eipNode.SelectSingleNode("client");
                if (clientNode != null)
                {
                    // One entry per remoteServer, in document order.
                    XmlNodeList remoteServerNodes = clientNode.SelectNodes("remoteServer");

                    foreach (XmlNode remoteServer in remoteServerNodes)
                    {
                        // Get device id and ip address
                        ushort deviceId = GetId(remoteServer);
                        IPAddress deviceAddress = GetIPAddress(remoteServer);
                        // A missing input, output or config element gives a null instance, which
                        // is passed on into the EipIoData.
                        EipIoInstanceData inputInstance = GetIoAssemblyInstance(remoteServer, "Input");
                        EipIoInstanceData outputInstance = GetIoAssemblyInstance(remoteServer, "Output");
                        EipConfigInstanceData configInstance = GetConfigAssemblyInstance(remoteServer, "Config");

                        EipIoData devNode = GetEipIoData(  remoteServer, inputInstance,
                                                        outputInstance, configInstance, 
                                                        deviceAddress, deviceId);
                        eipIoList.Add(devNode);
                    }
                }
            }
            return eipIoList;
        }

        public override List<int> ReadServerInstances()
        {
            List<int> serverInstances = new List<int>();
            XmlNode eipNode = xmlDocument_.SelectSingleNode(descendant_ + "etherNetIPIO");
            if (eipNode != null)
            {
                XmlNode serverNode = eipNode.SelectSingleNode("server");
                if (serverNode != null)
                {
                    // Every child of server is treated as an entry and must have an instance
                    // descendant holding an integer. A comment node or a child without one throws
                    // to the caller.
                    XmlNodeList serverNodes = serverNode.ChildNodes;
                    foreach (XmlNode server in serverNodes)
                    {
                        serverInstances.Add(Convert.ToInt32(server.SelectSingleNode(descendant_ + "instance").InnerText));
                    }
                }
            }
            return serverInstances;
        }

        /// <summary>
        /// Removes "eip_tmo_" from the time out multiplier and returns it
        /// </summary>
        /// <param name="timeoutNode">timeout node</param>
        private string GetTimeoutMultiplier(XmlNode timeoutNode)
        {
            if (timeoutNode != null)
            {
               // "remove" Eip_tmo_ from string no. This is necessary in order to read the old projects
               string timeout = timeoutNode.InnerText;
               if (timeout.Length > 0)
               {
                    int index = timeout.LastIndexOf('_');
                    timeout = timeout.Substring(index + 1);
                    return timeout;
               }
            }
            return null;
        }

        /// <summary>
        /// Gets the config assembly information from a remote server node
        /// </summary>
        /// <param name="remoteNode">Remote server node</param>
        /// <param name="type">type of the assembly, e.g. "Config"</param>
        /// <returns>config assembly information, or null if the node is missing</returns>
        private EipConfigInstanceData GetConfigAssemblyInstance(XmlNode remoteNode, string type)
        {
            // Get instance information
            ushort dataSize = 0;
            ushort instance = 0;
            StringBuilder optionalData = new StringBuilder();

            // The element name is the lowercased type: "Config" reads the config element.
            XmlNode instanceNode = remoteNode.SelectSingleNode(type.ToLower());
            if (instanceNode != null)
            {
                XmlNode element = instanceNode.SelectSingleNode("instance");
                if (element != null)
                {
                    instance = Convert.ToUInt16(element.InnerText);
                }

                element = instanceNode.SelectSingleNode("dataSz");
                if (element != null)
                {
                    dataSize = Convert.ToUInt16(element.InnerText);
                }

                element = instanceNode.SelectSingleNode("data");
                if (element != null)
                {
                    XmlNodeList dataNodes = element.ChildNodes;
                    // Each child is expected as "0x" plus hex digits. The first two characters are
                    // dropped, and a child shorter than two characters throws
                    // ArgumentOutOfRangeException.
                    foreach (XmlNode dataNode in dataNodes)
                    {
                        // each byte prefixed with 0x
                        optionalData.Append(dataNode.InnerText.Substring(2));
                    }

                    // Leading '0' characters are removed: 0x00, 0x0A, 0x1F gives "000A1F", then
                    // "A1F". An all-zero string such as "0000" keeps every character, because
                    // index stays -1.
                    int index = -1;
                    for (int i = 0; i < optionalData.ToString().Length; i++)
                    {
                        if (optionalData.ToString().Substring(i, 1) != "0")
                        {
                            index = i;
                            break;
                        }
                    }
                    if (index > 0)
                        optionalData.Remove(0, index);
                }

                // Create new eipoIO instance
                return new EipConfigInstanceData(type, instance, dataSize, optionalData.ToString());
            }
            return null;
        }

        /// <summary>
        /// Gets the input or output assembly information from a remote server node.
        /// </summary>
        /// <param name="remoteNode">Remote server node.</param>
        /// <param name="type">type is either "Input" or "Output" - Should be a const type  string.</param>
        /// <returns>eip instance information.</returns>
        private EipIoInstanceData GetIoAssemblyInstance(XmlNode remoteNode, string type)
        {
            // Get instance information
            ushort dataSize = 0;
            // Fields missing from the element keep these defaults: empty strings and zero.
            string ownership = "";
            string priority = "";
            string connectionType = "";
            bool useRunIdle = false;
            ulong rpi = 0;

            ushort instance = 0;

            XmlNode instanceNode = remoteNode.SelectSingleNode(type.ToLower());
            if (instanceNode != null)
            {
                XmlNode element = instanceNode.SelectSingleNode("instance");
                if (element != null)
                {
                    instance = Convert.ToUInt16(element.InnerText);
                }

                element = instanceNode.SelectSingleNode("dataSz");
                if (element != null)
                {
                    dataSize = Convert.ToUInt16(element.InnerText);
                }

                element = instanceNode.SelectSingleNode("rpi");
                if (element != null)
                {
                    rpi = Convert.ToUInt64(element.InnerText);
                }

                element = instanceNode.SelectSingleNode("ownership");
                if (element != null)
                {
                    ownership = element.InnerText;
                }

                // Backward compatibility: we renamed internal "listenOnly" ownership type to "exclusive"
                if (ownership == "listenOnly")
                {
                    ownership = "exclusive";
                }

                element = instanceNode.SelectSingleNode("priority");
                if (element != null)
                {
                    priority = element.InnerText;
                }

                element = instanceNode.SelectSingleNode("type");
                if (element != null)
                {
                    connectionType = element.InnerText;
                }

                element = instanceNode.SelectSingleNode("useRunIdle");
                if (element != null)
                {
                    // Convert.ToBoolean accepts only "true" or "false", ignoring case; text such
                    // as "1" throws FormatException.
                    useRunIdle = Convert.ToBoolean(element.InnerText);
                }
                else
                {
                    // Set default if missing
                    if (type == "Input") { useRunIdle = false; }
                    else if (type == "Output") { useRunIdle = true; }
                }
            
                // Create new eipIO instance
                return new EipIoInstanceData(type, instance, dataSize, rpi, ownership, priority, connectionType, useRunIdle);
            }
            return null;
        }

        /// <summary>
        /// Gets the EipIoData from a remote server node
        /// </summary>
        /// <param name="remoteNode">Remote server node</param>
        /// <param name="input">input EIP assembly instance</param>
        /// <param name="output">output EIP assembly instance</param>
        /// <param name="config">config EIP assembly instance</param>
        /// <param name="address">Ip address of device node</param>
        /// <param name="id">node id of device node</param>
        /// <returns>EipIoData</returns>
        private EipIoData GetEipIoData(XmlNode remoteNode, EipIoInstanceData input, EipIoInstanceData output, EipConfigInstanceData config, IPAddress address, ushort id)
        {
            // IDE fields that are missing are stored as empty strings.
            string ideGroup = "";
            string name = "";
            string statusVariable = "";
            string comment = "";

            // IDE fields
            XmlNode ideNode = remoteNode.SelectSingleNode("ide");
            if (ideNode != null)
            {
                XmlNode fieldNode = ideNode.SelectSingleNode("ideGroup");
                if (fieldNode != null)
                {
                    ideGroup = fieldNode.InnerText;
                }

                fieldNode = ideNode.SelectSingleNode("name");
                if (fieldNode != null)
                {
                    name = fieldNode.InnerText;
                }

                fieldNode = ideNode.SelectSingleNode("statusVariable");
                if (fieldNode != null)
                {
                    statusVariable = fieldNode.InnerText;
                }

                fieldNode = ideNode.SelectSingleNode("comment");
                if (fieldNode != null)
                {
                    comment = fieldNode.InnerText;
                }
            }

            return new EipIoData(id, address, statusVariable, comment, ideGroup, name, input, output, config);
        }
    }
}
