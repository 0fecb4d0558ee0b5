/*
 * Adjusts each Modbus server element built by the basic writer so that its retain child follows
 * the node's ModbusRetainInputs flag.
 */
using System.Xml;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public class RetainInputsModbusIoFileWriter : BasicModbusIoFileWriter
    {
        public RetainInputsModbusIoFileWriter(XmlDocument document, ProductVersion version) : base(document) { }

        protected override XmlNode CreateServerNode(DeviceNode node)
        {
            XmlNode serverNode = base.CreateServerNode(node);

            XmlNode overlayNode = serverNode.SelectSingleNode("overlay");
            // Only servers with an overlay child are changed; afterwards a retain element holding
            // false exists exactly when ModbusRetainInputs is false, and when it is true any
            // retain element is removed.
            if (overlayNode != null)
            {
                XmlNode retainNode = serverNode.SelectSingleNode("retain");
                if (retainNode != null)
                {
                    if (node.Io.ModbusRetainInputs == true)
                    {
                        serverNode.RemoveChild(retainNode);
                    }
                    else
                    {
                        retainNode.InnerText = "false";
                    }
                }
                else if (node.Io.ModbusRetainInputs == false)
                {
                    // The new element goes directly after overlay and has no namespace.
                    retainNode = serverNode.InsertAfter(xmlDocument_.CreateNode(XmlNodeType.Element, "retain", ""), overlayNode);
                    retainNode.InnerText = "false";
                }
            }
            return serverNode;
        }
    }
}
