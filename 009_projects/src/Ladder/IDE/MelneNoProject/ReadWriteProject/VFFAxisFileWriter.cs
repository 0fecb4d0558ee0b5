/*
 * Writes axis configuration files for the velocity feed-forward firmware level. The constructor
 * overwrites the product version set by the base with that level. SaveSingleNode sends servo axes
 * (AxisNodeType) through ServoNodeWithVffWriter and then writes their drive parameter file;
 * virtual axes and any other types use the base handling. The nested writer runs the base node
 * output and then may insert a features/directPositionControl block. That block carries properties
 * 1310 and 1311, each written only when its value differs from the default.
 */
using System;
using System.Xml;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Writes axis configuration files including the velocity feed forward settings.
    /// </summary>
    public class VFFAxisFileWriter : VirtualAxisAxisFileWriter
    {
        const string uintType_ = "uint16";
        const string nodeText1310_ = "1310: Enable Controller Feed Forward Velocity (0,1)";
        const string nodeText1311_ = "1311: Drive Motion Command OPTION ACCFIL Value (0,1,2)";

        public VFFAxisFileWriter(string fileName, List<string> axisList)
            : base(fileName, axisList)
        {
            // This runs after the base constructor, so it replaces whatever version the base
            // assigned.
            version_ = ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.VelocityFeedForward);
        }

        /// <summary>
        /// Save single axis node
        /// </summary>
        protected override void SaveSingleNode(DeviceNode axisNode)
        {
            // Only the AxisNodeType branch uses the VFF writer. Virtual axes and unrecognized
            // types both fall back to the base implementation.
            if (axisNode.NodeType is VirtualAxisNodeType)
            {
                base.SaveSingleNode(axisNode);
            }
            else if (axisNode.NodeType is AxisNodeType)
            {
                ServoNodeWithVffWriter nodeWriter = new ServoNodeWithVffWriter(xmlDocument_);
                nodeWriter.WriteNode(axisNode);
                CreateDriveParamFile(axisNode);
            }
            else { base.SaveSingleNode(axisNode); }
        }

        protected class ServoNodeWithVffWriter : ServoNodeWriter
        {
            public ServoNodeWithVffWriter(XmlDocument doc) : base(doc) { }

            /// <summary>
            /// Write single axis node
            /// </summary>
            public override XmlNode WriteNode(DeviceNode axisNode)
            {
                // Calls the base output first so the anchor elements that WriteVFF searches for
                // already exist.
                XmlNode xmlAxisNode = base.WriteNode(axisNode);
                WriteVFF(axisNode, xmlAxisNode);
                return xmlAxisNode;
            }

            /// <summary>
            /// Write servo node VFF parameter
            /// </summary>
            protected override void WriteVFF(DeviceNode axisNode, XmlNode xmlAxisNode)
            {
                // Original VFF parameters
                base.WriteVFF(axisNode, xmlAxisNode);

                // Directly controlled VFF parameters
                const int defaultProperty = 0;
                // The parameter is converted to an integer and then to a boolean, so any nonzero
                // value means enabled. For example, "1" gives true and "0" gives false.
                bool vffEnabled = Convert.ToBoolean(Convert.ToInt32(axisNode.GetInstanceParameter(ParameterNumbers.VFFEnabled).ParameterValue));
                int accfilValue = Convert.ToInt32(axisNode.GetInstanceParameter(ParameterNumbers.ACCFILValue).ParameterValue);

                // The default state is VFF enabled with ACCFIL 0, and that state writes nothing.
                // For example, enabled with ACCFIL 2 produces a block holding only property 1311.
                if (!(vffEnabled && accfilValue == defaultProperty))
                {
                    // No need to write to file unless one of these parameters is not at its default
                    XmlNode filterNode = xmlAxisNode.SelectSingleNode("filterList");
                    // Anchors are tried in the order filterList, continuousWrap, softLimits, and
                    // features is inserted right after the first one found. If none exists, no VFF
                    // properties are written.
                    if (filterNode == null)
                    {
                        filterNode = xmlAxisNode.SelectSingleNode("continuousWrap");
                    }
                    if (filterNode == null)
                    {
                        filterNode = xmlAxisNode.SelectSingleNode("softLimits");
                    }
                    if (filterNode != null)
                    {
                        XmlNode featuresNode = filterNode.ParentNode.InsertAfter(document_.CreateNode(XmlNodeType.Element, "features", ""), filterNode);
                        XmlNode directPositionControlNode = featuresNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "directPositionControl", ""));

                        // A disabled VFF is recorded as property 1310 with value 0.
                        if (!vffEnabled)
                        {
                            XmlNode propertyNode = directPositionControlNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "property", ""));
                            propertyNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "id", "")).InnerText = nodeText1310_;
                            propertyNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "type", "")).InnerText = uintType_;
                            propertyNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "value", "")).InnerText = defaultProperty.ToString();
                        }

                        if (accfilValue != defaultProperty)
                        {
                            XmlNode propertyNode2 = directPositionControlNode.AppendChild(document_.CreateNode(XmlNodeType.Element, "property", ""));
                            propertyNode2.AppendChild(document_.CreateNode(XmlNodeType.Element, "id", "")).InnerText = nodeText1311_;
                            propertyNode2.AppendChild(document_.CreateNode(XmlNodeType.Element, "type", "")).InnerText = uintType_;
                            // The value written is the parameter's string form, not the converted
                            // accfilValue.
                            propertyNode2.AppendChild(document_.CreateNode(XmlNodeType.Element, "value", "")).InnerText = axisNode.GetInstanceParameterAsString(ParameterNumbers.ACCFILValue);
                        }
                    }
                }
            }
        }
    }
}
