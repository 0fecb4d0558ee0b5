/*
 * Fills a hardware XML document from a device network model. The controller's ServoNet networks
 * become servoNode and ioNode entries under cpu/servoNet, modules become card entries under
 * controller, and controller parameters fill the model, firmware and CPU fields. WriteDocument
 * drives the sequence. Each device writer first prunes stale elements through
 * RemoveNonExistentNodesFromFile, then finds or creates the element for each device by its index.
 * All work edits the inherited xmlDocument_ in place, so the elements it selects, such as
 * cpu/servoNet and the model children, must already exist in it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Class to write out hardware.xml
    /// </summary>
    public class BasicHardwareFileWriter : HardwareFileWriter
    {
        public BasicHardwareFileWriter(string fileName)
            : base(fileName)
        {
            // Marks this writer, through the base version_ field, as the one for the oldest
            // supported firmware.
            version_ = ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.OldestSupported );
        }

        protected override void WriteDocument( DeviceNode node )
        {
            DeviceNode controllerNode;
            // Only the first controller node found is used; the list must hold at least one entry,
            // or the index throws.
            List<DeviceNode> controllers = node.FindNodesByType("ControllerNodeType");
            controllerNode = controllers[0];

            List<DeviceNode> servoNetNetworks = controllerNode.FindNodesByType("ServoNetNetworkNodeType");
            // One cpu/servoNet element is shared by every ServoNet network in the loop below, so
            // each network's servo and IO entries land in the same element.
            XmlNode servoNetNode = xmlDocument_.SelectSingleNode("descendant::cpu/servoNet");
            foreach ( DeviceNode servoNetNetwork in servoNetNetworks)
            {
                // Servo Node Entries
                WriteServoNodes(servoNetNetwork, servoNetNode);
                WriteMLinkIONodes(servoNetNetwork, servoNetNode);
            }

            /*---------For Cards and ControllerModelData-----------*/

            XmlNode xmlfileController = xmlDocument_.SelectSingleNode("descendant::controller");
            // Cards are collected from the whole model passed in, not only from under the
            // controller node.
            List<DeviceNode> cards = node.FindNodesByType( "ModuleNodeType" );

            // remove counters :
            // permit counters to be filtered out from being written out to the config file
            List<DeviceNode> counters = node.FindNodesByType( "CounterNodeType" );
            if ( (cards != null) && (counters != null) )
            {
                foreach ( DeviceNode counter in counters )
                {
                    // List.Remove deletes only the first matching entry and does nothing when the
                    // counter is not in the card list, so counters are filtered out of the cards
                    // written.
                    cards.Remove(counter);
                }
            }

            WriteCardNodes(cards, xmlfileController);

            // Controller fields take their values from the first controller node, not from the
            // root node passed to WriteDocument.
            WriteControllerModelData(controllerNode);
        }

        protected virtual void WriteControllerModelData( DeviceNode node )
        {
            XmlNode hardwareProfile = xmlDocument_.SelectSingleNode("descendant::hardwareProfile");
            if ( hardwareProfile != null )
            {
                // Each SelectSingleNode("model") in this method expects that child to exist; a
                // missing child makes the InnerText assignment throw.
                hardwareProfile.SelectSingleNode( "model" ).InnerText = node.GetInstanceParameterAsString( ParameterNumbers.HardwareProfileModel );
            }
            
            XmlNode controller = xmlDocument_.SelectSingleNode("descendant::controller");
            if (controller != null)
            {
                // The controller model is the controller node's part number, unlike the other
                // fields here, which come from instance parameters.
                controller.SelectSingleNode("model").InnerText = node.NodePart.PartNumber;
            }
            // Without a controller element there is nothing under it to fill, so the firmware,
            // servoNet and cpu fields are skipped.
            if (controller == null)
            {
                return;
            }

            XmlNode firmware = controller.SelectSingleNode("firmware");
            if ( firmware != null )
            {
                firmware.SelectSingleNode( "model" ).InnerText = node.GetInstanceParameterAsString( ParameterNumbers.ControllerFirmwareModel );
                firmware.SelectSingleNode( "version" ).InnerText = node.GetInstanceParameterAsString( ParameterNumbers.ControllerFirmwareVersion );
            }

            // This is the same cpu/servoNet element that WriteDocument passes to the servo and IO
            // writers.
            XmlNode servoNetNode = controller.SelectSingleNode("cpu/servoNet");
            if (servoNetNode != null)
            {                                             
                servoNetNode.SelectSingleNode("model").InnerText = node.GetInstanceParameterAsString(ParameterNumbers.ServoNetModel);
            }

            XmlNode cpu = controller.SelectSingleNode("cpu");
            if (cpu != null)
            {
                cpu.SelectSingleNode("model").InnerText = node.GetInstanceParameterAsString(ParameterNumbers.CPUModel);
            }
        }    

        /// <summary>
        /// Prunes servoNode elements whose index matches no axis, then finds or creates
        /// servoNode[index=N] for each non-virtual axis, where N is its NodeNumber parameter, and
        /// refreshes its model, version and motor/model children. For example, axes numbered 1 and
        /// 3 with existing elements 2 and 3 leave element 3 updated and element 1 appended.
        /// </summary>
        protected override void WriteServoNodes( DeviceNode mlinkNode, XmlNode servoNetNode )
        {
            // now that names/axes are on nodes, get them from there
            List<DeviceNode> axisNodes = mlinkNode.FindNodesByType( "AxisNodeType" );

            // if there were no servo nodes then remove them from servoNetNode
            RemoveNonExistentNodesFromFile( servoNetNode, "servoNode", axisNodes );

            // A null axis list has already had every servoNode element removed by the prune step.
            if( axisNodes == null )
            {
                return;
            }

            foreach( DeviceNode axisNode in axisNodes )
            {
                // Virtual axes still count in the prune step, so their servoNode elements are kept
                // but not updated.
                if ( axisNode.NodeType is VirtualAxisNodeType )
                {
                    // virtual axis don't have servo information
                    continue;
                }
                else
                {
                    AxisNodeType axisType = (AxisNodeType)axisNode.NodeType;
                    // The axis number is the NodeNumber parameter, looked up through the node's
                    // part definition and converted to int.
                    int axis = Convert.ToInt32( axisNode.GetInstanceParameter( axisNode.NodePart[ParameterNumbers.NodeNumber] ).ParameterValue );

                    // The XPath predicate matches a servoNode whose index child text equals the
                    // number, so an existing entry is updated rather than duplicated.
                    XmlNode servoNode = servoNetNode.SelectSingleNode( "servoNode[index=" + axis.ToString() + "]" ); 
                    if (servoNode == null)
                    {
                        // A new element is appended at the end with only an index child; model,
                        // version and motor are added by the steps below.
                        servoNode = servoNetNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "servoNode", ""));
                        servoNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "index", "")).InnerText = axis.ToString();
                    }

                    // it is possible that these nodes are empty
                    XmlNode xmlServoNode = servoNode.SelectSingleNode("model");
                    // Each child is created only when missing, so an existing element keeps its
                    // other children and their order.
                    if (xmlServoNode == null)
                    {
                        xmlServoNode = servoNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "model", ""));
                    }
                    xmlServoNode.InnerText = axisNode.GetInstanceParameterAsString( ParameterNumbers.AmplifierModel );

                    XmlNode xmlVersionNode = servoNode.SelectSingleNode("version");
                    if (xmlVersionNode == null)
                    {
                        xmlVersionNode = servoNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "version", ""));
                    }
                    xmlVersionNode.InnerText = axisNode.GetInstanceParameterAsString(ParameterNumbers.Version);

                    XmlNode motorNode = servoNode.SelectSingleNode("motor");
                    if (motorNode == null)
                    {
                        motorNode = servoNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "motor", ""));
                    }
                    // xmlServoNode is reused here for the motor's own model child.
                    xmlServoNode = motorNode.SelectSingleNode("model");
                    if (xmlServoNode == null)
                    {
                        xmlServoNode = motorNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "model", ""));
                    }
                    xmlServoNode.InnerText = axisNode.GetInstanceParameterAsString( ParameterNumbers.MotorPartNumber );
                }
            }
        }

        /// <summary>
        /// With a null device list every matching element is removed. Otherwise an element survives
        /// only if its index text equals some device's NodeNumber string; the comparison is on
        /// text, not numbers. For example, devices numbered 1 and 3 turn elements indexed 1, 2 and
        /// 3 into 1 and 3.
        /// </summary>
        protected override void RemoveNonExistentNodesFromFile( XmlNode servoNetNode, string node, List<DeviceNode> nodes )
        {
            XmlNodeList nodeList = servoNetNode.SelectNodes( node );
            if ( nodeList != null )
            {
                // if there are existing servo nodes in this file node, compare *all* of them against axisNodes
                // and remove whichever is not in axisNodes
                if ( nodes == null )
                {
                    // perform all hail mary and just remove everything
                    foreach ( XmlNode file in nodeList )
                    {
                        servoNetNode.RemoveChild( file );
                    }
                }
                else
                {
                    string index;
                    bool exists;

                    foreach ( XmlNode file in nodeList )
                    {
                        // Every matched element must have an index child, or reading InnerText
                        // throws.
                        index = file.SelectSingleNode( "index" ).InnerText;
                        exists = false;

                        // I don't trust FindNodesByTypeAndAxis anymore, plus I need a complete list anyway to iterate on...
                        foreach ( DeviceNode deviceNode in nodes )
                        {
                            // The scan continues after a match; the outcome depends only on
                            // whether any device matched.
                            if ( index.Equals( deviceNode.GetInstanceParameterAsString( ParameterNumbers.NodeNumber ) ) )
                            {
                                exists = true;
                            }
                        }

                        if ( !exists )
                        {
                            servoNetNode.RemoveChild( file );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same prune-then-update pattern as WriteServoNodes for ioNode elements. The
        /// model is set to the device's part number, and only nodes from GetChildNodes whose type
        /// is MLinkIoNodeType are written, while pruning uses FindNodesByType.
        /// </summary>
        protected override void WriteMLinkIONodes( DeviceNode mlinkNode, XmlNode servoNetNode )
        {
            List<DeviceNode> mlinkIoNodes = mlinkNode.FindNodesByType( "MLinkIoNodeType" );

            // if there were no mlink ionode nodes then remove them from servoNetNode
            RemoveNonExistentNodesFromFile( servoNetNode, "ioNode", mlinkIoNodes );

            IEnumerator<DeviceNode> childNodes = mlinkNode.GetChildNodes();

            while (childNodes.MoveNext())
            {
                if (childNodes.Current.NodeType is MLinkIoNodeType)
                {
                    // The ioNode index is the device's NodeNumber parameter, read the same way as
                    // the axis number.
                    int io = Convert.ToInt32(childNodes.Current.GetInstanceParameter(childNodes.Current.NodePart[ParameterNumbers.NodeNumber]).ParameterValue);

                    XmlNode ioNode = servoNetNode.SelectSingleNode("ioNode[index=" + io.ToString() + "]");
                    if (ioNode == null)
                    {
                        ioNode = servoNetNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "ioNode", ""));
                        ioNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "index", "")).InnerText = io.ToString();
                    }

                    // it is possible that these nodes are empty
                    XmlNode xmlServoNode = ioNode.SelectSingleNode("model");
                    if (xmlServoNode == null)
                    {
                        xmlServoNode = ioNode.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "model", ""));
                    }
                    xmlServoNode.InnerText = childNodes.Current.NodePart.PartNumber;
                }
            }
        }

        /// <summary>
        /// Rebuilds the card list from scratch: every existing card element is removed first, then
        /// one is appended per written module. A null target element leaves the document unchanged.
        /// </summary>
        protected override void WriteCardNodes(List<DeviceNode> list, XmlNode node)
        {
            if (node == null)
            {
                return;
            }

            XmlNodeList controlNodes = node.SelectNodes("card");
            if (controlNodes != null)
            {
                foreach (XmlNode xmlNode in controlNodes)
                {
                    node.RemoveChild(xmlNode);
                }
            }

            // A null list still leaves the card elements cleared.
            if (list == null)
            {
                // if there are no list entries, we are done!
                return;
            }

            ModuleNodeType moduleType;

            XmlNode card;
            foreach (DeviceNode item in list)
            {
                // Every entry must carry a ModuleNodeType, or the cast throws.
                moduleType = (ModuleNodeType)item.NodeType;

                // if the module is in a bridge, we don't want to write it out to the list
                if ( moduleType.SlotNumber > 0 )
                {
                    // Only modules with SlotNumber above zero are written. For example, a module
                    // in slot 3 becomes a card element with index 3 and model set to its part
                    // number.
                    card = node.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "card", ""));

                    card.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "index", "")).InnerText = moduleType.SlotNumber.ToString();

                    card.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element, "model", "")).InnerText = item.NodePart.PartNumber;
                }
            }
        }
    }
}
