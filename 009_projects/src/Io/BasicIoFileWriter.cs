using System;
using System.Collections.Generic;
using System.Xml;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Outputs IO.txt files data for 1.0 IO Engine based controllers
    /// </summary>
    public class BasicIoFileWriter : IoFileWriter
    {
        #region Constructor(s)
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileName">file name of the io.txt file</param>
        public BasicIoFileWriter(String fileName) : base(fileName)
        {
            eipWriter_ = new BasicEipIoFileWriter(this.xmlDocument_);
            modbusWriter_ = new BasicModbusIoFileWriter(this.xmlDocument_);            
            version_ = ProductVersionFactory.GetProductVersion(
                VersionNumbers.Firmware.OldestSupported);
        }
        #endregion Constructor(s)

        #region Methods

        #region Overridden Methods

        /// <summary>
        /// Clear out the modbus and eip text from io.txt so none will
        /// exists
        /// </summary>
        protected override void ClearModbusAndEipNodes()
        {
            // clear out the eip and modbus IO so none will exists.
            XmlNode xmlNode =
                    this.xmlDocument_.SelectSingleNode(
                    "descendant::etherNetIPIO");
            
            if (xmlNode != null)
            {
                xmlNode.ParentNode.RemoveChild(xmlNode);
            }

            xmlNode =
                    this.xmlDocument_.SelectSingleNode(
                    "descendant::modBusTCPIO");
            if (xmlNode != null)
            {
                xmlNode.ParentNode.RemoveChild(xmlNode);
            }

        }

        /// <summary>
        /// Write the io manager for the CPU, Remote I/O nodes, and
        /// axis nodes
        /// </summary>
        /// <param name="node"></param>
        protected override void WriteIoManager(DeviceNode node)
        {            
            List<DeviceNode> nodes = node.ListNodes();            
            List<XmlNode> logicalInputs = new List<XmlNode>();
            List<XmlNode> logicalOutputs = new List<XmlNode>();
            List<XmlNode> analogInputs = new List<XmlNode>();
            List<XmlNode> analogOutputs = new List<XmlNode>();
            foreach (DeviceNode deviceNode in nodes)
            {                                
                if (deviceNode.Io.IoType == 
                    DeviceIo.DeviceIoType.CPU)
                {                    
                    AppendCpuIo(logicalInputs, deviceNode);
                }
                IEnumerator<DeviceIoBlock> ioBlocks = deviceNode.Io.GetIOBlocks();
                while (ioBlocks.MoveNext())
                {
                    DeviceIoBlock block = ioBlocks.Current;
                    IoElementWriter writer =
                        IoElementWriterFactory.GetIoElementWriter(
                          this.xmlDocument_, deviceNode, block,
                          logicalInputs, logicalOutputs, analogInputs,
                          analogOutputs);
                    if (writer != null)
                    {
                        writer.AddXmlNodeToList(this.xmlDocument_,
                            deviceNode, block);
                    }
                }
                
                IEnumerator<ConfiguredIoBlock> configuredBlocks =
                    deviceNode.Io.GetConfigureOnlyBlocks();
                while (configuredBlocks.MoveNext())
                {
                    ConfiguredIoBlock block = configuredBlocks.Current;
                    IoElementWriter writer =
                        IoElementWriterFactory.GetIoElementWriter(
                          this.xmlDocument_, deviceNode, block,
                          logicalInputs, logicalOutputs);
                    if (writer != null)
                    {
                        writer.AddXmlNodeToList(this.xmlDocument_,
                            deviceNode, block);
                    }
                }
            }

            XmlNode ioRoot = xmlDocument_.SelectSingleNode("io");
            if (ioRoot == null)
            {
                ioRoot = xmlDocument_.AppendChild(xmlDocument_.CreateNode(
                    XmlNodeType.Element, "io", String.Empty));
            }
            XmlNode ioManager = ioRoot.SelectSingleNode("ioManager");
            if (ioManager != null)
            {
                ioRoot.RemoveChild(ioManager);
            }
            ioManager = ioRoot.AppendChild(xmlDocument_.CreateNode(XmlNodeType.Element,
                                                "ioManager",
                                                String.Empty)); 
            AppendNodesFromList(logicalInputs, ioManager);
            AppendNodesFromList(logicalOutputs, ioManager);
            AppendNodesFromList(analogInputs, ioManager);
            AppendNodesFromList(analogOutputs, ioManager);
            AppendNodesIoScan(ioManager);
        }

        #endregion Overridden Methods

        #region Virtual Methods

        /// <summary>
        /// Append the local data for the CPU to a list
        /// </summary>
        /// <param name="list">list to append local CPU data</param>
        /// <param name="controllerNode">controller node</param>
        protected virtual void AppendCpuIo(List<XmlNode> list,
            DeviceNode controllerNode)
        {
            XmlNode logicalInput = xmlDocument_.CreateNode(XmlNodeType.Element,
                "logicalInput", string.Empty);
            XmlNode id = logicalInput.AppendChild(
                xmlDocument_.CreateNode(XmlNodeType.Element, 
                    "id", string.Empty));
            id.InnerText = controllerNode.Io.LedId.ToString();
            XmlNode mask = logicalInput.AppendChild(xmlDocument_.CreateNode(
                XmlNodeType.Element, "mask", string.Empty));
            mask.InnerText = controllerNode.Io.LedMask.ToString();
            logicalInput.AppendChild(
                new CpuIoSourceWriter().GetIoSource(xmlDocument_,
                    controllerNode, (DeviceIoBlock)null));
            list.Add(logicalInput);
        }

        /// <summary>
        /// Append the CPU io_scan node to the io_manager
        /// </summary>
        /// <param name="ioManager">io_manager node to append io_scan 
        /// to</param>
        protected virtual void AppendNodesIoScan(XmlNode ioManager)
        {                        
            XmlNode ioScan = ioManager.AppendChild(
                xmlDocument_.CreateNode(XmlNodeType.Element, 
                    "ioScan", string.Empty));
            XmlNode temp = ioScan.AppendChild(xmlDocument_.CreateNode(
                XmlNodeType.Element, "triggerMultiple", 
                    string.Empty));
            temp.InnerText = "1";
            temp = ioScan.AppendChild(xmlDocument_.CreateNode(
                XmlNodeType.Element, "offset", string.Empty));
            temp.InnerText = "0";
            temp = ioScan.AppendChild(xmlDocument_.CreateNode(
                XmlNodeType.Element, "maxDuration", string.Empty));
            temp.InnerText = "0.0";
        }

        /// <summary>
        /// Append ever element in a list to the ioManager
        /// </summary>
        /// <param name="list">list of elements to be appended</param>
        /// <param name="ioManager">io_manager node to append the
        /// elements to</param>
        protected virtual void AppendNodesFromList(List<XmlNode> list,
                                 XmlNode ioManager)
        {            
            foreach (XmlNode node in list)
            {
                ioManager.AppendChild(node);
            }
        }
        #endregion Virtual Methods
        #endregion Methods


        #region Classes

        #region ClassType = IoElementWriter
        /// <summary>
        /// Generic writer of an Io element
        /// </summary>
        protected abstract class IoElementWriter
        {
            protected IIoSourceWriter sourceWriter_;
            protected List<XmlNode> list_;

            /// <summary>
            /// Add an xml node based off a block for a node to the list of
            /// xml nodes that will be appended to the io_manager node
            /// </summary>
            /// <param name="xmlDocument">xml document to create the xml node
            /// for</param>
            /// <param name="node">device node that is configured with the
            /// block</param>
            /// <param name="block">block that the xml element will be
            /// created for</param>
            public abstract void AddXmlNodeToList(XmlDocument xmlDocument,
                DeviceNode node, DeviceIoBlock block);

            public abstract void AddXmlNodeToList(XmlDocument xmlDocument,
               DeviceNode node, ConfiguredIoBlock block);

            public IoElementWriter(IIoSourceWriter sourceWriter, List<XmlNode> list)
            {
                sourceWriter_ = sourceWriter;
                list_ = list;
            }

            /// <summary>
            /// Generic method to create an xml node of the provided name
            /// with the id and mask
            /// </summary>
            /// <param name="xmlDocument">xml document used to create the xml
            /// nodes</param>
            /// <param name="elementName">name of the node</param>
            /// <param name="id">id of the io element</param>
            /// <param name="mask">mask of the io element</param>
            protected XmlNode GetGenericXmlNode(XmlDocument xmlDocument,
                String elementName, ulong id, ulong mask)
            {
                XmlNode ioNode = xmlDocument.CreateNode(XmlNodeType.Element,
                    elementName, String.Empty);
                XmlNode idNode = ioNode.AppendChild(xmlDocument.CreateNode(
                    XmlNodeType.Element, "id", String.Empty));
                idNode.InnerText = id.ToString();
                XmlNode maskNode = ioNode.AppendChild(xmlDocument.CreateNode(
                    XmlNodeType.Element, "mask", String.Empty));
                maskNode.InnerText = mask.ToString();
                return ioNode;
            }
        }
        #endregion ClassType = IoElementWriter

        #region ClassType = LogicalInputElementWriter
        /// <summary>
        /// Concrete class that outputs XML for logical inputs
        /// </summary>
        protected class LogicalInputElementWriter : IoElementWriter
        {
            public LogicalInputElementWriter(IIoSourceWriter sourceWriter,
                List<XmlNode> list) : base(sourceWriter, list)
            {
            }

            public override void AddXmlNodeToList(XmlDocument xmlDocument,
                DeviceNode node, DeviceIoBlock block)
            {
                XmlNode xmlNode = GetGenericXmlNode(xmlDocument,
                    "logicalInput", block.Id, block.Mask);
                xmlNode.AppendChild(sourceWriter_.GetIoSource(xmlDocument,
                    node, block));
                list_.Add(xmlNode);
            }

            public override void AddXmlNodeToList(XmlDocument xmlDocument,
                DeviceNode node, ConfiguredIoBlock block)
            {
                XmlNode xmlNode = GetGenericXmlNode(xmlDocument,
                    "logicalInput", block.Id, block.Mask);
                xmlNode.AppendChild(sourceWriter_.GetIoSource(xmlDocument,
                    node, block));
                list_.Add(xmlNode);
            }
        }
        #endregion ClassType = LogicalInputElementWriter

        #region ClassType = LogicalOutputElementWriter
        /// <summary>
        /// Concrete class that outputs XML for logical outputs
        /// </summary>
        protected class LogicalOutputElementWriter : IoElementWriter
        {
            public LogicalOutputElementWriter(IIoSourceWriter sourceWriter,
                List<XmlNode> list) : base(sourceWriter, list)
            {
            }

            public override void AddXmlNodeToList(XmlDocument xmlDocument,
                DeviceNode node, DeviceIoBlock block)
            {
                XmlNode xmlNode = GetGenericXmlNode(xmlDocument,
                    "logicalOutput", block.Id, block.Mask);
                xmlNode.AppendChild(sourceWriter_.GetIoSource(xmlDocument,
                    node, block));
                list_.Add(xmlNode);
            }

            public override void AddXmlNodeToList(XmlDocument xmlDocument,
                DeviceNode node, ConfiguredIoBlock block)
            {
                XmlNode xmlNode = GetGenericXmlNode(xmlDocument,
                    "logicalOutput", block.Id, block.Mask);
                xmlNode.AppendChild(sourceWriter_.GetIoSource(xmlDocument,
                    node, block));
                list_.Add(xmlNode);
            }
        }
        #endregion ClassType = LogicalOutputElementWriter

        #region ClassType = AnalogInputElementWriter
        /// <summary>
        /// Concrete class that outputs XML for analog inputs
        /// </summary>
        protected class AnalogInputElementWriter : IoElementWriter
        {
            public AnalogInputElementWriter(IIoSourceWriter sourceWriter,
                 List<XmlNode> list) : base(sourceWriter, list)
            {
            }

            public override void AddXmlNodeToList(XmlDocument xmlDocument,
                DeviceNode node, DeviceIoBlock block)
            {
                XmlNode xmlNode = GetGenericXmlNode(xmlDocument,
                    "analogInput", block.Id, block.Mask);
                xmlNode.AppendChild(sourceWriter_.GetIoSource(xmlDocument,
                    node, block));
                list_.Add(xmlNode);
            }

            public override void AddXmlNodeToList(XmlDocument xmlDocument,
              DeviceNode node, ConfiguredIoBlock block)
            {
                throw new NotSupportedException(
                    "ConfiguredIoBlocks only supported for Digital I/O");
            }
        }
        #endregion ClassType = AnalogInputElementWriter

        #region ClassType = AnalogOutputElementWriter
        /// <summary>
        /// Concrete class that outputs XML for analog outputs
        /// </summary>
        protected class AnalogOutputElementWriter : IoElementWriter
        {
            public AnalogOutputElementWriter(IIoSourceWriter sourceWriter,
                List<XmlNode> list) : base(sourceWriter, list)
            {
            }
            public override void AddXmlNodeToList(XmlDocument xmlDocument,
                DeviceNode node, DeviceIoBlock block)
            {
                XmlNode xmlNode = GetGenericXmlNode(xmlDocument,
                    "analogOutput", block.Id, block.Mask);
                xmlNode.AppendChild(sourceWriter_.GetIoSource(xmlDocument,
                    node, block));
                list_.Add(xmlNode);
            }

            public override void AddXmlNodeToList(XmlDocument xmlDocument,
              DeviceNode node, ConfiguredIoBlock block)
            {
                throw new NotSupportedException(
                    "ConfiguredIoBlocks only supported for Digital I/O");
            }
        }
        #endregion ClassType = AnalogOutputElementWriter

        #region Interface
        protected interface IIoSourceWriter
        {
            /// <summary>
            /// Returns a source node for a device node based off a block
            /// </summary>
            /// <param name="xmlDocument">xml document containing the source
            /// node</param>
            /// <param name="node">node that the source represents</param>
            /// <param name="block">block that the source data will be based
            /// off of</param>
            /// <returns></returns>
            XmlNode GetIoSource(XmlDocument xmlDocument,
                DeviceNode node, DeviceIoBlock block);

            XmlNode GetIoSource(XmlDocument xmlDocument,
                DeviceNode node, ConfiguredIoBlock block);
        }
        #endregion Interface

        #region ClassType= CpuIoSourceWriter
        /// <summary>
        /// Concrete class that returns the source node for a CPU node based
        /// off data from a block.
        /// </summary>
        protected class CpuIoSourceWriter : IIoSourceWriter
        {
            public CpuIoSourceWriter()
            {
            }

            public XmlNode GetIoSource(XmlDocument xmlDocument,
                DeviceNode node, DeviceIoBlock block)
            {
                XmlNode sourceNode = xmlDocument.CreateNode(XmlNodeType.Element,
                    "cpuIO", String.Empty);
                XmlNode wordIndex = sourceNode.AppendChild(
                    xmlDocument.CreateNode(XmlNodeType.Element, "wordIndex",
                    String.Empty));
                wordIndex.InnerText = "1";
                return sourceNode;
            }

            public XmlNode GetIoSource(XmlDocument xmlDocument,
              DeviceNode node, ConfiguredIoBlock block)
            {
                return GetIoSource(xmlDocument, node, (DeviceIoBlock)null);
            }
        }
        #endregion ClassType= CpuIoSourceWriter

        #region ClassType = CardIoSourceWriter
        /// <summary>
        /// Concrete class that returns the source node for a remote I/O node based
        /// off data a node's block and parameter data.
        /// 
        /// 
        /// It is assumed that all remote I/O cards are module nodes.
        /// </summary>
        protected class CardIoSourceWriter : IIoSourceWriter
        {           
            public CardIoSourceWriter()
            {
            }

            public XmlNode GetIoSource(XmlDocument xmlDocument,
                DeviceNode node, DeviceIoBlock block)
            {
                return GetIoSourceNode(xmlDocument, node,
                    block.IoDescription.WordIndex);
            }

            public XmlNode GetIoSource(XmlDocument xmlDocument,
              DeviceNode node, ConfiguredIoBlock block)
            {
                return GetIoSourceNode(xmlDocument, node, block.WordIndex);
            }

            private XmlNode GetIoSourceNode(XmlDocument xmlDocument,
                DeviceNode node, int wordIndex)
            {
                ModuleNodeType moduleNodeType = (ModuleNodeType)(object)node.NodeType;
                XmlNode sourceNode = xmlDocument.CreateNode(XmlNodeType.Element,
                    "cardIO", String.Empty);
                XmlNode wordIndexNode = sourceNode.AppendChild(
                    xmlDocument.CreateNode(XmlNodeType.Element,
                        "wordIndex", String.Empty));                
                wordIndexNode.InnerText = wordIndex.ToString();
                XmlNode slotNumber = sourceNode.AppendChild(
                     xmlDocument.CreateNode(XmlNodeType.Element,
                         "slotNo", String.Empty));
                slotNumber.InnerText =
                    (moduleNodeType.SlotNumber - 1).ToString();
                return sourceNode;
            }
        }
        #endregion ClassType = CardIoSourceWriter

        #region ClassType = MLinkIoSourceWriter
        /// <summary>
        /// Concrete class that returns the source node for an axis node based
        /// off data a node's block and parameter data.
        /// 
        /// 
        /// It is assumed that all axis cards are axis nodes.
        /// </summary>
        protected class MLinkIoSourceWriter : IIoSourceWriter
        {            
            public MLinkIoSourceWriter()
            {
            }

            public XmlNode GetIoSource(XmlDocument xmlDocument,
                DeviceNode node, DeviceIoBlock block)
            {
                return GetIoSourceNode(xmlDocument, node,
                    block.IoDescription.WordIndex);
            }

            public XmlNode GetIoSource(XmlDocument xmlDocument,
               DeviceNode node, ConfiguredIoBlock block)
            {
                return GetIoSourceNode(xmlDocument, node, block.WordIndex);
            }

            private XmlNode GetIoSourceNode(XmlDocument xmlDocument,
                DeviceNode node, int wordIndex)
            {
                XmlNode sourceNode = xmlDocument.CreateNode(XmlNodeType.Element,
                    "networkIO", String.Empty);
                XmlNode wordIndexNode = sourceNode.AppendChild(
                    xmlDocument.CreateNode(XmlNodeType.Element,
                        "wordIndex", String.Empty));
                wordIndexNode.InnerText = wordIndex.ToString();
                XmlNode nodeId = sourceNode.AppendChild(
                     xmlDocument.CreateNode(XmlNodeType.Element,
                         "nodeID", String.Empty));
                nodeId.InnerText = node.GetInstanceParameterAsString(
                    ParameterNumbers.NodeNumber);
                return sourceNode;
            }
        }
        #endregion ClassType = MLinkIoSourceWriter

        #region ClassType = IoElementWriterFactory
        /// <summary>
        /// Static factory class that returns a valid IoElementWriter based off
        /// a Device Node's device IO Type and its block.
        /// </summary>
        protected static class IoElementWriterFactory
        {
            /// <summary>
            /// Returns a valid IoElementWriter based off the Device Node's
            /// device IO Type and the block.
            /// </summary>
            /// <param name="xmlDocument">xml document that will be used to
            /// create IO elements</param>
            /// <param name="node">node with the device IO node associated
            /// with it</param>
            /// <param name="block">block that an IO element is wanted for</param>
            /// <param name="logicalInputs">List of logical nodes to append
            /// inputs</param>
            /// <param name="logicalOutputs">List of logical nodes to append
            /// outputs</param>
            /// <param name="analogInputs">List of analog inputs nodes to append
            /// inputs</param>
            /// <param name="analogOutputs">List of analog outputs nodes to append
            /// outputs</param>
            /// <returns></returns>
            public static IoElementWriter GetIoElementWriter(XmlDocument xmlDocument,
                DeviceNode node, DeviceIoBlock block,
                List<XmlNode> logicalInputs, List<XmlNode> logicalOutputs,
                List<XmlNode> analogInputs, List<XmlNode> analogOutputs)
            {
                IIoSourceWriter sourceWriter = GetSourceWriter(
                    xmlDocument, node);
                if (sourceWriter == null)
                {
                    return null;
                }

                if (block.IsInput)
                {
                    if (block.IoDescription.Analog)
                    {
                        return new AnalogInputElementWriter(sourceWriter,
                            analogInputs);
                    }
                    else
                    {
                        return new LogicalInputElementWriter(sourceWriter,
                            logicalInputs);
                    }
                }
                else
                {
                    if (block.IoDescription.Analog)
                    {
                        return new AnalogOutputElementWriter(sourceWriter,
                            analogOutputs);
                    }
                    else
                    {
                        return new LogicalOutputElementWriter(sourceWriter,
                            logicalOutputs);
                    }
                }

            }

            public static IoElementWriter GetIoElementWriter(XmlDocument xmlDocument,
									 DeviceNode node, 
									 ConfiguredIoBlock block,
									 List<XmlNode> logicalInputs, 
									 List<XmlNode> logicalOutputs)
            {
                IIoSourceWriter sourceWriter = GetSourceWriter(
									   xmlDocument, node);

                if (sourceWriter == null)
                {
                    return null;
                }
                if (block.Input)
                {
                    return new LogicalInputElementWriter(sourceWriter,
                        logicalInputs);
                }
                else
                {
                    return new LogicalOutputElementWriter(sourceWriter,
                        logicalOutputs);
                }

            }

            /// <summary>
            /// Resolves source writer based on device IO type
            /// </summary>
            /// <param name="xmlDocument"></param>
            /// <param name="node"></param>
            /// <returns></returns>
            private static IIoSourceWriter GetSourceWriter(
                XmlDocument xmlDocument, DeviceNode node)
            {
                switch (node.Io.IoType)
                {                    
                    case DeviceIo.DeviceIoType.CPU:                        
                        return new CpuIoSourceWriter();
                    case DeviceIo.DeviceIoType.Module:
                        return new CardIoSourceWriter();                        
                    case DeviceIo.DeviceIoType.MLink:
                        return new MLinkIoSourceWriter();                        
                    default:
                        return null;
                }
            }
        }

        #endregion ClassType = IoElementWriterFactory
        #endregion Classes
    }
}
