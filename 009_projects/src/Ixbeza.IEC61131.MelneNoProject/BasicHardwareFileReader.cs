/*
 * Reads servo network, servo, IO node, card and controller data out of a parsed hardware.xml held
 * in the inherited xmlDocument_. Each Read method runs its own XPath queries against that shared
 * document and builds a fresh list, so the methods can be called in any order and more than once.
 * Servo and IO nodes are read only when a cpu/servoNet/model element exists; otherwise an empty
 * list is returned. Cards come from the last controller element in document order, and controller
 * data is handed off to ConfigFileUtilities.
 */
using System;
using System.Collections.Generic;
using Ixbeza.IEC61131.IdeUtil;
using System.Xml;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Class to read hardware.xml for Disco processing.  This "Basic" version supports
    /// data in v1.1.2.3 and before
    /// </summary>
    public class BasicHardwareFileReader : HardwareFileReader
    {
        public BasicHardwareFileReader(string fileName)
            : base(fileName)
        {
            // Tags this reader with the oldest supported firmware version through the inherited
            // version_ field.
            version_ = ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.OldestSupported);
        }

        public override ControllerData ReadControllerData()
        {
            return ConfigFileUtilities.ReadControllerData( xmlDocument_ );
        }

        public override string ReadServoNetworkName()
        {
            XmlNode servoNetNode = xmlDocument_.SelectSingleNode("descendant::cpu/servoNet/model");
            // Assumes a servoNet model exists under some cpu element; if none exists, servoNetNode
            // is null and reading InnerText throws a NullReferenceException.
            return servoNetNode.InnerText;
        }

        public override List<MLinkIoData> ReadMLinkIONodes()
        {
            XmlNode xmlNode, version;
            XmlNode cpu = xmlDocument_.SelectSingleNode( "descendant::cpu" );
            xmlNode = cpu != null ? cpu.SelectSingleNode( "servoNet" ) : null;
            // Each step is guarded, so a missing cpu or servoNet element yields null here instead
            // of throwing. The model element decides whether any nodes are read.
            version = xmlNode != null ? xmlNode.SelectSingleNode("model") : null;
            List<MLinkIoData> ioNodes = new List<MLinkIoData>();

            if (version != null)
            {
                XmlNodeList servoNodeList = xmlNode.SelectNodes("ioNode");
                string index, mlink, partNumber;
                foreach (XmlNode node in servoNodeList)
                {
                    // example:
                    /* <ioNode>
                     *      <index>1</index>
                     *      <model>E84H16</model>
                     * </ioNode>
                     */
                    index = node.SelectSingleNode("index").InnerText;
                    partNumber = node.SelectSingleNode("model").InnerText;
                    // The link number is fixed at "1" for every IO node read from this layout.
                    mlink = "1";

                    ioNodes.Add(new MLinkIoData( mlink, index, partNumber ));
                }
            }
            return ioNodes;
        }

        public override List<HardwareServoData> ReadServoNodes()
        {
            // Servo Node Entries
            XmlNode xmlNode, version;
            XmlNode cpu = xmlDocument_.SelectSingleNode( "descendant::cpu" );
            xmlNode = cpu != null ? cpu.SelectSingleNode( "servoNet" ) : null; // version node
            version = xmlNode != null ? xmlNode.SelectSingleNode("model") : null;

            List<HardwareServoData> servoList = new List<HardwareServoData>();

            if (version != null)
            {
                XmlNodeList servoNodeList = xmlNode.SelectNodes("servoNode");
                string axisNum, mlink, motorNum, servoFirm, servoVers;
                foreach (XmlNode node in servoNodeList)
                {
                    axisNum = node.SelectSingleNode("index").InnerText;
                    // The axis name is AxisConstants.Axis followed by the index text, so index "2"
                    // gives that prefix plus "2".
                    string axisName = AxisConstants.Axis + axisNum.ToString();
                    // The motor model sits one level deeper, under the servo node's motor element.
                    motorNum = node.SelectSingleNode("motor").SelectSingleNode("model").InnerText;
                    mlink = "1";
                    servoFirm = node.SelectSingleNode("model").InnerText;
                    servoVers = node.SelectSingleNode("version").InnerText;

                    servoList.Add( new HardwareServoData( motorNum, mlink, axisNum, servoFirm, servoVers, axisName ) );
                }
            }
            return servoList;
        }

        public override List<CardData> ReadCards()
        {
            // get the last controller node to have knowledge about expansion cards reachable
            // through the built in cpu STBnodes
            // this requires the STB nodes to be written out in-order
            XmlNodeList controllers = xmlDocument_.SelectNodes("descendant::controller");
            XmlNode controller = null;
            if ( controllers.Count > 0 )
            {
                // With three controller elements, Item(2) picks the last one, and only its card
                // children are read.
                controller = controllers.Item( controllers.Count - 1 );
            }

            XmlNodeList embedNode = controller != null ? controller.SelectNodes("card") : null;
            List<CardData> embeddedList = new List<CardData>();

            if (embedNode != null)
            {
                int slot;
                foreach (XmlNode node in embedNode)
                {
                    // The slot text must parse as an integer, otherwise Convert.ToInt32 throws a
                    // FormatException.
                    slot = Convert.ToInt32(node.SelectSingleNode("index").InnerText);
                    embeddedList.Add( new CardData( slot, node.SelectSingleNode("model").InnerText ) );
                }
            }
            return embeddedList;
        }
    }
}
