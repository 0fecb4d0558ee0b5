using System.Collections.Generic;
using System.Xml;

using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// An axis file writer that supports virtual axes.
    /// </summary>
    public class VirtualAxisAxisFileWriter : VersionSpecificAxisFileWriter
    {
        /// <summary>
        /// Creates a new object.
        /// </summary>
        /// <param name="fileName">The file to read from.</param>
        /// <param name="axisList">The axis files to read for the data.</param>
        public VirtualAxisAxisFileWriter(string fileName, List<string> axisList)
            : base(fileName, axisList)
        {
        }

        /// <summary>
        /// Saves a single node to a file.
        /// </summary>
        /// <param name="axisNode">The node to save</param>
        protected override void SaveSingleNode(DeviceNode axisNode)
        {
            // Virtual axes and counters are handled here before falling back to the base writer.
            // Every other node type keeps the base behaviour.
            if (axisNode.NodeType is VirtualAxisNodeType)
            {
                XmlNode xmlNode = new VirtualAxisNodeWriter(xmlDocument_).WriteNode(axisNode);
            }
            else if (axisNode.NodeType is CounterNodeType)
            {
                // Counters use the external encoder node writer rather than the base axis path.
                XmlNode xmlAxisNode = new ExternalAxisNodeWriterWithoutTag(xmlDocument_).WriteNode(axisNode);
            }
            else
            {
                base.SaveSingleNode(axisNode);
            }
        }

        /// <summary>
        /// Writes a VFF file. There is none for a counter.
        /// </summary>
        /// <param name="axisNode">The axis node.</param>
        /// <param name="xmlAxisNode">The xml axis node.</param>
        protected override void WriteVFF(DeviceNode axisNode, XmlNode xmlAxisNode)
        {
        }

        /// <summary>
        /// Writes the axis node XML for the virtual axis nodes.
        /// </summary>
        protected class VirtualAxisNodeWriter : AxisNodeWriter
        {
            /// <summary>
            /// Creates a new object.
            /// </summary>
            /// <param name="doc">The document to update.</param>
            public VirtualAxisNodeWriter(XmlDocument doc)
                : base(doc)
            {
            }

            /// <summary>
            /// Writes the xml node.
            /// </summary>
            /// <param name="axisNode">The axis node.</param>
            /// <returns>The written node.</returns>
            public override XmlNode WriteNode(DeviceNode axisNode)
            {
                // Only the feedback entry is built; nothing else is added for a virtual axis.
                return CreateFeedbackNode(axisNode);
            }

            /// <summary>
            /// Creates the xml node for the given device node.
            /// </summary>
            /// <param name="deviceNode">The device node to watch.</param>
            /// <returns>The xml node.</returns>
            protected override XmlNode CreateFeedbackNode(DeviceNode deviceNode)
            {
                XmlNode xmlAxisNode = CreateAxisListEntry("axis", deviceNode);
                // The empty virtualAxis element, in no namespace, marks the entry as a virtual
                // axis. No encoder data is appended, unlike the external writer.
                xmlAxisNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "virtualAxis", ""));


                IFeedbackReceiver ifeed = (IFeedbackReceiver)deviceNode.NodeType;
                // Invariant culture keeps the position scale independent of the machine's locale.
                AppendPositionScaleData(xmlAxisNode, ifeed.PositionScale.ToString(System.Globalization.CultureInfo.InvariantCulture));

                // Soft limits, wrap range and MAV filter follow the position scale in the written
                // entry.
                AppendSoftLimits(xmlAxisNode, deviceNode);
                AddWrapRange(deviceNode, xmlAxisNode);
                AddMAVFilter(deviceNode, xmlAxisNode);

                return xmlAxisNode;
            }
        }

        /// <summary>
        /// Writes the axis node XML for the external nodes.
        /// </summary>
        protected class ExternalAxisNodeWriterWithoutTag : ExternalAxisNodeWriter
        {
            /// <summary>
            /// Creates a new object.
            /// </summary>
            /// <param name="doc">The document to update.</param>
            public ExternalAxisNodeWriterWithoutTag(XmlDocument doc)
                : base(doc)
            {
            }
        }
    }
}
