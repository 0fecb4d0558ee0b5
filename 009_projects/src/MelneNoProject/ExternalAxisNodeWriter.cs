using System.Xml;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public partial class BasicAxisFileWriter
    {
        protected partial class ExternalAxisNodeWriter
        {
            /// <summary>
            /// Creates the xml node for the given external encoder node: the axis entry with its
            /// position scale and the encoder on the card slot that the counter sits in.
            /// </summary>
            /// <param name="deviceNode">The device node to watch.</param>
            /// <returns>The xml node.</returns>
            protected override XmlNode CreateFeedbackNode(DeviceNode deviceNode)
            {
                XmlNode xmlAxisNode = CreateAxisListEntry("axis", deviceNode);

                // The node type must implement IFeedbackReceiver, or this cast throws
                // InvalidCastException.
                IFeedbackReceiver ifeed = (IFeedbackReceiver)deviceNode.NodeType;
                // Invariant culture keeps '.' as the decimal separator in the written file.
                AppendPositionScaleData(xmlAxisNode, ifeed.PositionScale.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // The node type must also be a ModuleNodeType to supply the slot number.
                AppendExtEncoderData(xmlAxisNode, ((ModuleNodeType)deviceNode.NodeType).SlotNumber);

                return xmlAxisNode;
            }
        }
    }
}
