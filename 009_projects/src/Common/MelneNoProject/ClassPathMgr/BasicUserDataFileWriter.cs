/*
 * Writes a user data XML document from a device node tree; BasicUserDataFileReader reads the same
 * elements back. SaveDocument first runs WriteDocument, which changes the loaded xmlDocument_ in
 * place and only then serializes it to the new file. WriteDocument finds the single controller,
 * sets its machine name, then writes TCP/IP settings, axis unit conversions, the last I/O device
 * id, firmware versions and the IDE version. Every Save method edits that same shared document, so
 * nothing reaches disk until SaveDocument writes it.
 */
using System;
using System.Reflection;
using System.Xml;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;
using System.IO;
using System.Text;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public class BasicUserDataFileWriter : UserDataFileWriter
    {
        /// <summary>
        /// Id searched for under the controller to find the node whose IP, subnet and gateway
        /// parameters SaveTcpIPSettings copies.
        /// </summary>
        private const int tcpIpNodeId_ = 3;

        public BasicUserDataFileWriter(string fileName) :
            base(fileName)
        {
            // The writer's version is fixed at the oldest supported firmware, whatever the loaded
            // file contains.
            version_ = ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.OldestSupported);
        }

        /// <summary>
        /// Updates the document from the node tree and writes it to the new file
        /// as UTF-8 without a byte order mark.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="newFileName"></param>
        public override void SaveDocument(DeviceNode node, string newFileName)
        {
            // Must run before saving; without it the new file would be an unchanged copy of the
            // loaded document.
            WriteDocument(node);
            StreamWriter writer = new StreamWriter(newFileName, false, new UTF8Encoding(false)); // do not write BOM
            xmlDocument_.Save(writer);
            writer.Close();
        }

        /// <summary>
        /// Called from derived versions of the UserDataFileWriter before the file is saved.
        /// </summary>
        /// <param name="node"></param>
        protected virtual void WriteDocument(DeviceNode node)
        {
            System.Collections.Generic.List<DeviceNode> controllerList = node.FindNodesByType("ControllerNodeType");
            // Null from the type search means no controller was found, and the document is left as
            // loaded.
            if (controllerList == null)
            {
                return;
            }
            // Requires exactly one controller whose NodeType is a ControllerNodeType; zero or
            // several controllers write nothing.
            if (controllerList.Count.Equals(1) && controllerList[0].NodeType is ControllerNodeType)
            {
                XmlNode controllerConfig;
                DeviceNode controller, tcpNode;
                controller = controllerList[0];

                //Write the controller machine name
                controllerConfig = xmlDocument_.SelectSingleNode("controllerConfig");
                XmlNode machineName = controllerConfig.SelectSingleNode("machineName");
                // If reading the machine name throws, the same placeholder the reader uses as its
                // default is written instead.
                try
                {
                    machineName.InnerText = ((ControllerNodeType)controller.NodeType).MachineName.ToString();
                }
                catch
                {
                    machineName.InnerText = "User Chosen Machine Name";
                }

                // If no node has this id, tcpNode is null and SaveTcpIPSettings falls into its
                // catch, writing default subnet and gateway.
                tcpNode = controller.FindFirstNodeWithId(tcpIpNodeId_);
                SaveTcpIPSettings(tcpNode);
                // Gets the root node, not the controller, because SaveUserUnitData searches for
                // the controller itself.
                SaveUserUnitData(node);
                SaveIoDeviceId(controller);
                SaveFirmwareVersion(controller);
				
                //Write the current IDE version to the user data file.
                SaveUpdatedGearRatioIdeVersion();
            }
        }

        /// <summary>
        /// Saves the required and actualFirmwareVersions to the file.
        /// </summary>
        /// <param name="controllerNode"></param>
        public override void SaveFirmwareVersion(DeviceNode controllerNode)
        {
            // Writes the node tree's minimum required firmware, the actual firmware parsed from
            // the controller's firmware parameter string, and the executing assembly's version.
            ConfigFileUtilities.UpdateUserDataVersions(xmlDocument_, controllerNode.GetMinimumRequiredFirmware(),
                IdeUtil.ProductVersionFactory.GetProductVersion(controllerNode.GetInstanceParameterAsString(
                                    ParameterNumbers.ControllerFirmwareVersion)), Assembly.GetExecutingAssembly().GetName().Version.ToString());
        }

        /// <summary>
        /// Writes tcp settings to the file.
        /// </summary>
        /// <param name="tcpNode"></param>
        public override void SaveTcpIPSettings(DeviceNode tcpNode)
        {
            // Each of the three elements is appended to controllerConfig if missing, so the
            // assignments below always have a target.
            XmlNode config = xmlDocument_.SelectSingleNode("controllerConfig");
            XmlNode ip = config.SelectSingleNode("ipAddress");
            if (ip == null) 
            {
                ip = config.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "ipAddress", ""));
            }
            XmlNode subnet = config.SelectSingleNode("subnetMask");
            if (subnet == null)
            {
                subnet = config.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "subnetMask", ""));
            }
            XmlNode gateway = config.SelectSingleNode("gateway");
            if (gateway == null)
            {
                gateway = config.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "gateway", ""));
            }
            try
            {
                ip.InnerText = tcpNode.GetInstanceParameterAsString(ParameterNumbers.IpAddress);
                subnet.InnerText = tcpNode.GetInstanceParameterAsString(ParameterNumbers.SubnetMask);
                gateway.InnerText = tcpNode.GetInstanceParameterAsString(ParameterNumbers.DefaultGateway);
            }
            catch
            {
                // If an exception occurs write defaults.
                subnet.InnerText = "255.255.255.0";
                // Only subnet and gateway get defaults, which match the reader's fallbacks; the IP
                // keeps its old text, or its new value if a later lookup threw.
                gateway.InnerText = "192.168.1.253";
            }
        }

        /// <summary>
        /// Writes IoDeviceId to file.
        /// </summary>
        /// <param name="node"></param>
        public override void SaveIoDeviceId(DeviceNode node)
        {
            XmlNode config = xmlDocument_.SelectSingleNode("controllerConfig");
            XmlNode ioDeviceId = config.SelectSingleNode("lastIoDeviceId");
            if (ioDeviceId == null)
            {
                ioDeviceId = xmlDocument_.CreateNode(XmlNodeType.Element, "lastIoDeviceId", "");
                config.AppendChild(ioDeviceId);
            }
            // The reader parses this text as a ushort and returns 0 if that fails.
            ioDeviceId.InnerText = node.ControllerUtilities.IdManager.GetCurrentId().ToString();
        }

        /// <summary>
        /// Writes user unit information to the file.
        /// </summary>
        /// <param name="node"></param>
        public override void SaveUserUnitData(DeviceNode node)
        {
            XmlNode driveConversion, controllerConfig, axis, axisN;
            System.Collections.Generic.List<DeviceNode> nodeList, counterList;
            IFeedbackReceiver fbNode;
            DeviceNode controller, servoNet;

            driveConversion = xmlDocument_.SelectSingleNode("descendant::driveConversion");
            if (driveConversion != null)
            {
                // The whole section is rebuilt on each save; if no axis or counter nodes exist it
                // stays removed.
                driveConversion.ParentNode.RemoveChild(driveConversion);
            }            
            // Uses the first controller and its first ServoNet network node; both lists are
            // indexed without a count check.
            controller = node.FindNodesByType("ControllerNodeType")[0];
            servoNet = controller.FindNodesByType("ServoNetNetworkNodeType")[0];
            // Axes come from the ServoNet network and counters from the controller; either search
            // may return null.
            nodeList = servoNet.FindNodesByType("AxisNodeType");
            if (nodeList == null)
            {
                nodeList = new System.Collections.Generic.List<DeviceNode>();
            }
            counterList = controller.FindNodesByType("CounterNodeType");
            if (counterList != null)
            {
                nodeList.AddRange(counterList);
            }
            if (nodeList.Count == 0)
            {
                return;
            }

            controllerConfig = xmlDocument_.SelectSingleNode("descendant::controllerConfig");
            if (controllerConfig == null)
            {
                return;
            }
            driveConversion = controllerConfig.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "driveConversion", ""));

            foreach (DeviceNode localNode in nodeList)
            {
                // Every axis and counter node type is cast to IFeedbackReceiver for its position
                // scale; a type without it makes the cast throw.
                fbNode = (IFeedbackReceiver)localNode.NodeType;
                axis = driveConversion.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "axis", ""));

                axisN = axis.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "axisNumber", ""));
                axisN.InnerText = localNode.GetInstanceParameterAsString(ParameterNumbers.AxisNumber);

                axisN = axis.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "feedConstant", ""));
                // Invariant culture keeps '.' as the decimal separator, so 2.5 is written as "2.5"
                // and not "2,5", matching the reader's InvariantCulture parse.
                axisN.InnerText = Convert.ToString(localNode.GetInstanceParameter(ParameterNumbers.FeedConstant).ParameterValue, System.Globalization.CultureInfo.InvariantCulture);

                axisN = axis.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "machineCycle", ""));
                axisN.InnerText = Convert.ToString(localNode.GetInstanceParameter(ParameterNumbers.MachineCycle).ParameterValue, System.Globalization.CultureInfo.InvariantCulture);

                axisN = axis.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "inputRatio", ""));
                axisN.InnerText = Convert.ToString(localNode.GetInstanceParameter(ParameterNumbers.InputRatio).ParameterValue, System.Globalization.CultureInfo.InvariantCulture);

                axisN = axis.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "outputRatio", ""));
                axisN.InnerText = Convert.ToString(localNode.GetInstanceParameter(ParameterNumbers.OutputRatio).ParameterValue, System.Globalization.CultureInfo.InvariantCulture);

                axisN = axis.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "userUnits", ""));
                axisN.InnerText = localNode.GetInstanceParameter(ParameterNumbers.UserUnits).ProjectValue.GetValue().ToString();

                axisN = axis.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "loadType", ""));
                // Unlike the other parameters, the load type number is first mapped through the
                // node's NodePart.
                axisN.InnerText = localNode.GetInstanceParameter(localNode.NodePart[ParameterNumbers.LoadType]).ProjectValue.GetValue().ToString();

                axisN = axis.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "positionScale", ""));
                // positionScale is written but BasicUserDataFileReader.ReadUserUnitData does not
                // read it.
                axisN.InnerText = fbNode.PositionScale.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Saves the gear ratio update version if it is not present yet, and always saves the current IDE version.
        /// </summary>
        private void SaveUpdatedGearRatioIdeVersion()
        {
            string updatedGrTag = "updatedGearRatio";
            XmlNode versions = xmlDocument_.SelectSingleNode("descendant::versions");
            if (versions == null)
            {
                versions = CreateVersionsNode();
            }
            XmlNode updatedGrNode;
            updatedGrNode = versions.SelectSingleNode(updatedGrTag);

            System.Version curVer = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            // updatedGearRatio is set only when absent, so it keeps the version of the first save
            // that created it.
            if (updatedGrNode == null)
            {
                updatedGrNode = versions.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, updatedGrTag, ""));
                updatedGrNode.InnerText = curVer.Major + "." + curVer.Minor + "." + curVer.Build + "." + curVer.Revision;
            }
            XmlNode ideNode = versions.SelectSingleNode("ide");
            if (ideNode == null)
            {
                ideNode = versions.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "ide", ""));
            }
            // The ide element is overwritten on every save; ReadIdeVersion returns this text, or
            // "" when it is absent.
            ideNode.InnerText = curVer.ToString();
        }

        /// <summary>
        /// Appends a new versions element under the first controllerConfig found.
        /// </summary>
        private XmlNode CreateVersionsNode()
        {
            XmlNode config,result;
            config = xmlDocument_.SelectSingleNode("descendant::controllerConfig");
            result = config.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "versions", ""));
            return result;
        }
    }
}
