using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Basic axis file writer.
    /// </summary>
    public partial class BasicAxisFileWriter : AxisFileWriter
    {
        private List<string> axesToWriteXml_;

        /// <summary>
        /// Creates a new object.
        /// </summary>
        /// <param name="fileName">The file to read from.</param>
        /// <param name="axesToWriteXml">The axis files to write for the data.</param>
        public BasicAxisFileWriter(string fileName, List<string> axesToWriteXml)
            : base(fileName)
        {
            axesToWriteXml_ = axesToWriteXml;
            axesToWriteXml_.Sort();
            version_ = ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.OldestSupported);
        }

        /// <summary>
        /// Writes the document.
        /// </summary>
        /// <param name="node">The root node.</param>
        protected override void WriteDocument(DeviceNode node)
        {
            XmlNode axisListNode = SetupEmptyAxisList();
            SaveAxisNodes(node, axisListNode);
            SaveCounterNodes(node, axisListNode);
        }

        /// <summary>
        /// Saves the axes to a file.
        /// </summary>
        /// <param name="node">The node to save.</param>
        /// <param name="axisListNode">The axis list.</param>
        protected override void SaveAxisNodes(DeviceNode node, XmlNode axisListNode)
        {
            List<DeviceNode> nodes = node.FindNodesByType("AxisNodeType");
        	if (nodes == null)
        	{
        		return;
        	}
            foreach (DeviceNode axis in nodes)
            {
                SaveSingleNode(axis);
            }
        }

        /// <summary>
        /// Saves a single node to a file.
        /// </summary>
        /// <param name="axisNode">The node to save</param>
        protected virtual void SaveSingleNode(DeviceNode axisNode)
        {
            if (axisNode.NodeType is VirtualAxisNodeType)
            {
                return;
            }
            else if (axisNode.NodeType is AxisNodeType)
            {
                XmlNode xmlAxisNode = new ServoNodeWriter(xmlDocument_).WriteNode(axisNode);
                CreateDriveParamFile(axisNode);
            }
            else if (axisNode.NodeType is CounterNodeType)
            {
                XmlNode xmlAxisNode = new ExternalAxisNodeWriter(xmlDocument_).WriteNode(axisNode);
            }
        }
 
        /// <summary>
        /// Saves the counter feature to a file.
        /// </summary>
        /// <param name="node">The node to save.</param>
        /// <param name="axisListNode">The axis list.</param>
        protected override void SaveCounterNodes(DeviceNode node, XmlNode axisListNode)
        {
            List<DeviceNode> nodes = node.FindNodesByType("CounterNodeType");
            if (nodes != null)
            {
                foreach (DeviceNode axis in nodes)
                {
                    SaveSingleNode(axis);
                }
            }
        }

        /// <summary>
        /// Nothing to write here.
        /// </summary>
        /// <param name="axisNode">The axis node.</param>
        /// <param name="xmlAxisNode">The axis xml object.</param>
        protected override void WriteVFF(DeviceNode axisNode, XmlNode xmlAxisNode)
        {
        }

        /// <summary>
        /// Determines whether the file needs to be written for the given axis.
        /// </summary>
        /// <param name="axisName">The axis name</param>
        /// <returns>true if so.</returns>
        private bool NeedToWriteDrivePnXml(string axisName)
        {
            return axesToWriteXml_.BinarySearch(axisName) > -1;
        }

        /// <summary>
        /// Creates the axis node.
        /// </summary>
        /// <returns>The axis node.</returns>
        protected virtual XmlNode SetupEmptyAxisList()
        {
            XmlNode axisListNode = xmlDocument_.SelectSingleNode("axisInfo/axisList");
            if (axisListNode != null)
            {
                axisListNode.ParentNode.RemoveChild(axisListNode);
            }
            axisListNode = xmlDocument_.SelectSingleNode("axisInfo")
                            .AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "axisList", ""));
            return axisListNode;
        }

        /// <summary>
        /// Removes the xml node to match the given axis.
        /// </summary>
        /// <param name="axisNode">The axis node.</param>
        /// <param name="doc">The xml document to update.</param>
        protected static void RemoveXmlAxisNode(DeviceNode axisNode, XmlDocument doc)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("axisInfo/axisList/axis[number='");
            sb.Append(axisNode.GetInstanceParameterAsString(ParameterNumbers.AxisNumber));
            sb.Append("']");

            XmlNode removeNode = doc.SelectSingleNode(sb.ToString());
            if (removeNode != null)
            {
                removeNode.ParentNode.RemoveChild(removeNode);
            }
        }

        /// <summary>
        /// Creates the drivePn.xml file.
        /// </summary>
        /// <param name="axisNode">The node.</param>
        protected virtual void CreateDriveParamFile(DeviceNode axisNode)
        {
            if (axesToWriteXml_ == null)
            {
                return;
            }
            string name = axisNode.GetInstanceParameterAsString(ParameterNumbers.AxisName);
            if (NeedToWriteDrivePnXml(name))
            {
                string path = ConfigFileUtilities.GetAxisFileName(name, directory_);
                PnFileWriter writer = SerializationManagerFactory.GetAxisPnWriter(version_, path);
                writer.SaveDocument(axisNode, path);
            }
        }
    
        /// <summary>
        /// Abstract base for axis node writers.
        /// </summary>
        protected abstract class AxisNodeWriter
        {
            /// <summary>
            /// The xml document to access.
            /// </summary>
            protected XmlDocument document_;
            /// <summary>
            /// Creates a new writer.
            /// </summary>
            /// <param name="doc">The document to update.</param>
            public AxisNodeWriter(XmlDocument doc)
            {
                document_ = doc;
            }

            /// <summary>
            /// Writes the xml node.
            /// </summary>
            /// <param name="axisNode">The axis node.</param>
            /// <returns>The created node.</returns>
            public abstract XmlNode WriteNode(DeviceNode axisNode);

            /// <summary>
            /// Creates the xml node for the given device node.
            /// </summary>
            /// <param name="deviceNode">The device node to watch.</param>
            /// <returns>The xml node.</returns>
            protected abstract XmlNode CreateFeedbackNode(DeviceNode deviceNode);

            /// <summary>
            /// Creates the axis entry and inserts it into the file.
            /// </summary>
            /// <param name="eleName">The element name.</param>
            /// <param name="deviceNode">The device node to create the entry from.</param>
            /// <returns>The xml node that was created.</returns>
            protected virtual XmlNode CreateAxisListEntry(string eleName, DeviceNode deviceNode)
            {
                XmlNode xmlAxisNode = document_.CreateNode(XmlNodeType.Element, eleName, "");
                document_.SelectSingleNode("axisInfo/axisList").AppendChild(xmlAxisNode);
                xmlAxisNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "name", ""))
                    .InnerText = deviceNode.GetInstanceParameterAsString(ParameterNumbers.AxisName);
                xmlAxisNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "number", ""))
                    .InnerText = deviceNode.GetInstanceParameterAsString(ParameterNumbers.AxisNumber);
                return xmlAxisNode;
            }

            /// <summary>
            /// Appends the position scale data to the given node.
            /// </summary>
            /// <param name="node">The xml node to update.</param>
            /// <param name="posScale">The scale.</param>
            protected virtual void AppendPositionScaleData(XmlNode node, string posScale)
            {
                XmlNode umNode = node.AppendChild(document_.CreateNode(XmlNodeType.Element, 
                    "driveConversion", ""));
                umNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "posScale", ""))
                    .InnerText = posScale;
                umNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "posOffset", ""))
                    .InnerText = "0.0";
            }

            /// <summary>
            /// Appends the soft limits node to the given axis node.
            /// </summary>
            /// <param name="xmlAxisNode">The soft limits node to update.</param>
            /// <param name="axisNode">The axis node.</param>
            /// <returns>The soft limits node.</returns>
            protected virtual XmlNode AppendSoftLimits(XmlNode xmlAxisNode, DeviceNode axisNode)
            {
                XmlNode limitsNode = xmlAxisNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "softLimits", ""));
                limitsNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "pos", ""))
                    .AppendChild(document_.CreateNode(XmlNodeType.Element, "enabled", "")).InnerText = "true";
                limitsNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "vel", ""))
                    .AppendChild(document_.CreateNode(XmlNodeType.Element, "enabled", "")).InnerText = "true";
                limitsNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "accel", ""))
                    .AppendChild(document_.CreateNode(XmlNodeType.Element, "enabled", "")).InnerText = "true";
                limitsNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "decel", ""))
                    .AppendChild(document_.CreateNode(XmlNodeType.Element, "enabled", "")).InnerText = "true";
                limitsNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "torque", ""))
                    .AppendChild(document_.CreateNode(XmlNodeType.Element, "enabled", "")).InnerText = "true";

                XmlNode xmlPosNode = limitsNode.SelectSingleNode("descendant::pos");
                XmlNode asymNode = xmlPosNode.PrependChild(document_.CreateNode(XmlNodeType.Element, "asymmetric", ""));
                asymNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "min", ""))
                    .InnerText = axisNode.GetInstanceParameterAsString(ParameterNumbers.ReversePositionLimit);
                asymNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "max", ""))
                    .InnerText = axisNode.GetInstanceParameterAsString(ParameterNumbers.ForwardPositionLimit);
                return limitsNode;
            }

            /// <summary>
            /// Adds the wrap range if needed.
            /// </summary>
            /// <param name="axisNode">The axis node.</param>
            /// <param name="xmlAxisNode">The xml axis node.</param>
            protected virtual void AddWrapRange(DeviceNode axisNode, XmlNode xmlAxisNode)
            {
                if ("1".Equals(axisNode.GetInstanceParameterAsString(ParameterNumbers.LoadType)))
                {
                    XmlNode contWrap = xmlAxisNode.SelectSingleNode("continuousWrap");
                    if (contWrap == null)
                    {
                        contWrap = xmlAxisNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "continuousWrap", ""));
                        XmlNode rangeNode = contWrap.AppendChild(document_.CreateNode(XmlNodeType.Element, "range", ""));
                        XmlNode asymNode = rangeNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "asymmetric", ""));
                        asymNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "min", ""))
                            .InnerText = "0";

                        string cycle = axisNode.GetInstanceParameterAsString(ParameterNumbers.MachineCycle);
                        if ("0".Equals(cycle))
                        {
                            cycle = "1";
                            axisNode.GetInstanceParameter(ParameterNumbers.MachineCycle).SetValue(cycle);
                        }

                        asymNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "max", ""))
                            .InnerText = cycle;
                    }
                }
            }

            /// <summary>
            /// Adds the moving average filter to the project if applicable.
            /// </summary>
            /// <param name="axisNode">The axis node.</param>
            /// <param name="xmlAxisNode">The xml axis node.</param>
            protected virtual void AddMAVFilter(DeviceNode axisNode, XmlNode xmlAxisNode)
            {
                if ("1".Equals(axisNode.GetInstanceParameterAsString(ParameterNumbers.MAVFilterEnable)))
                {
                    XmlNode contWrap = xmlAxisNode.SelectSingleNode("continuousWrap");
                    if (contWrap == null)
                    {
                        contWrap = xmlAxisNode.SelectSingleNode("softLimits");
                    }
                    XmlNode filterListNode = xmlAxisNode.InsertAfter(document_.CreateNode(XmlNodeType.Element, "filterList", ""), contWrap);
                    XmlNode filterNode = filterListNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "filter", ""));
                    XmlNode movingNode = filterNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "movingAverageFilter", ""));
                    movingNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "timeConstant", ""))
                        .InnerText = axisNode.GetInstanceParameterAsString(ParameterNumbers.MAVFilterTimeConst);
                    movingNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "source", ""))
                        .InnerText = "position";
                }
            }

            /// <summary>
            /// Adds the VFF features.
            /// </summary>
            /// <param name="axisNode">The axis node.</param>
            /// <param name="xmlAxisNode">The xml axis node.</param>
            protected virtual void AddVffFeature(DeviceNode axisNode, XmlNode xmlAxisNode)
            {
            }
        }

        /// <summary>
        /// Writes the axis node XML for the servo nodes.
        /// </summary>
        protected class ServoNodeWriter : AxisNodeWriter
        {
            /// <summary>
            /// Creates a new object.
            /// </summary>
            /// <param name="doc">The document to update.</param>
            public ServoNodeWriter(XmlDocument doc) : base(doc)
            {
            }

            /// <summary>
            /// Writes the xml node.
            /// </summary>
            /// <param name="axisNode">The axis node.</param>
            /// <returns>The written node.</returns>
            public override XmlNode WriteNode(DeviceNode axisNode)
            {
                XmlNode xmlAxisNode = CreateFeedbackNode(axisNode);

                AppendSoftLimits(xmlAxisNode, axisNode);
                AddWrapRange(axisNode, xmlAxisNode);
                AddMAVFilter(axisNode, xmlAxisNode);

                return xmlAxisNode;
            }

            /// <summary>
            /// Creates the xml node for the given device node.
            /// </summary>
            /// <param name="deviceNode">The device node to watch.</param>
            /// <returns>The xml node.</returns>
            protected override XmlNode CreateFeedbackNode(DeviceNode deviceNode)
            {
                XmlNode xmlAxisNode = CreateAxisListEntry("axis", deviceNode);

                xmlAxisNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "node", ""))
                    .InnerText = deviceNode.GetInstanceParameterAsString(ParameterNumbers.NodeNumber);

                IFeedbackReceiver ifeed = (IFeedbackReceiver)deviceNode.NodeType;
                AppendPositionScaleData(xmlAxisNode, ifeed.PositionScale.ToString(System.Globalization.CultureInfo.InvariantCulture));

                return xmlAxisNode;
            }

            /// <summary>
            /// Removes the features node. Only applicable to feedback nodes.
            /// </summary>
            /// <param name="axisNode">The axis node</param>
            /// <param name="xmlAxisNode">The XML axis node.</param>
            protected virtual void WriteVFF(DeviceNode axisNode, XmlNode xmlAxisNode)
            {
                XmlNode featuresNode = document_.SelectSingleNode("features");
                if (featuresNode != null)
                {
                    document_.RemoveChild(featuresNode);
                }
            }
        }

        /// <summary>
        /// Writes the axis node XML for the external nodes.
        /// </summary>
        protected partial class ExternalAxisNodeWriter : AxisNodeWriter
        {
            /// <summary>
            /// Creates a new object.
            /// </summary>
            /// <param name="doc">The document to update.</param>
            public ExternalAxisNodeWriter(XmlDocument doc) : base(doc)
            {
            }

            /// <summary>
            /// Writes the xml node.
            /// </summary>
            /// <param name="axisNode">The axis node.</param>
            /// <returns>The written node.</returns>
            public override XmlNode WriteNode(DeviceNode axisNode)
            {
                XmlNode xmlAxisNode = CreateFeedbackNode(axisNode);

                XmlNode resolutionNode = xmlAxisNode.SelectSingleNode("descendant::resolution");
                resolutionNode.InnerText = axisNode.GetInstanceParameterAsString(ParameterNumbers.EncoderResolution);

                AddWrapRange(axisNode, xmlAxisNode);

                return xmlAxisNode;
            }

            /// <summary>
            /// Appends the ext encoder data.
            /// </summary>
            /// <param name="node">The node to append to.</param>
            /// <param name="slotNumber">The slot number.</param>
            protected virtual void AppendExtEncoderData(XmlNode node, int slotNumber)
            {
                XmlNode lioExtNode = document_.CreateNode(XmlNodeType.Element, "lioExtEncoder", "");
                node.AppendChild(lioExtNode);
                lioExtNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "unit", ""))
                    .InnerText = (slotNumber - 1).ToString();
                lioExtNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "resolution", ""))
                    .InnerText = "8192";

                lioExtNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "invertPhaseA", ""))
                    .InnerText = "false";
                lioExtNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "invertPhaseB", ""))
                    .InnerText = "false";
                lioExtNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "invertIndexPulse", ""))
                    .InnerText = "false";
            }
        }
    }
}
