using System;
using System.Collections.Generic;
using Ixbeza.IEC61131.NetworkModel;
using System.Xml;
using Ixbeza.IEC61131.IdeUtil;
using System.Net;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Read IO.txt file for a project
    /// </summary>
    public abstract class IoFileReader : ConfigFileAccessor
    {
        #region Members
        protected EipIoFileReader eipReader_;
        protected ModbusIoFileReader modbusReader_;
        #endregion Members

        #region Constructor(s)
        /// <summary>
        /// Base constructor
        /// </summary>
        /// <param name="fileName">file to read</param>
        public IoFileReader(string fileName)
            : base(fileName, false)
        {
        }
        #endregion Constructor(s)

        #region Secondary Methods

        /// <summary>
        /// Reads the CPU Led IO from the document
        /// 
        /// Returns a KeyValuePair with ID on the key and mask on the value 
        /// </summary>
        /// <returns></returns>
        public abstract KeyValuePair<ulong, ulong> ReadCpuLed();

        /// <summary>
        /// Reads the remote I/O node IO from the document
        /// </summary>
        public abstract List<IoData> ReadCardIo();

        /// <summary>
        /// Reads the axis IO from the document
        /// </summary>
        /// <returns></returns>
        public abstract List<IoData> ReadAxisIo();

        /// <summary>
        /// Reads generic fields found in the configured io
        /// </summary>
        /// <param name="currentNode">node to use to extract generic
        /// IO data</param>
        /// <param name="nodeId">specific node Id</param>
        /// <param name="slotNumber">specific slot number if any</param>
        /// <returns></returns>
        protected abstract IoData ReadIoGeneric(XmlNode currentNode,
            int nodeId, int slotNumber);

        /// <summary>
        /// Reads the ModbusTCP nodes and returns a
        /// dictionary of IP address to ModbusIoData
        /// </summary>
        /// <returns></returns>
        public Dictionary<IPAddress, ModbusIoData> ReadModbusNodes()
        {
            return modbusReader_.ReadModbusNodes();
        }

        /// <summary>
        /// Reads the EthernetIP nodes and returns a
        /// list of EipIoData
        /// </summary>
        /// <returns></returns>
        public List<EipIoData> ReadEipNodes()
        {
            return eipReader_.ReadEipNodes();
        }

        /// <summary>
        /// Reads the ModbusTCP server and returns a
        /// list of Modbus server blocks
        /// </summary>
        /// <returns></returns>
        public List<ModbusServerBlock> ReadModbusServer()
        {
            return modbusReader_.ReadServerBlocks();
        }

        /// <summary>
        /// Reads the EthernetIP server and returns a
        /// list of Eip server blocks
        /// </summary>
        /// <returns></returns>
        public List<Int32> ReadEipServer()
        {
            return eipReader_.ReadServerInstances();
        }
		
        /// <summary>
        /// Reads the EthernetIP timeout multiplier in io.txt
        /// </summary>
        /// <returns></returns>
        public string ReadEipTimeoutMultiplier()
        {
			return eipReader_.ReadEipTimeoutMultiplier();
        }

        /// <summary>
        /// Reads the remote IO retain value
        /// </summary>
        /// <returns>true, if IO will be retained,
        /// false, otherwise
        /// </returns>
        public bool ReadRetainInputs()
        {
            return modbusReader_.GetRetainValue();
        }
        #endregion Secondary Methods
    }

    /// <summary>
    /// Reads NX/MP 1.x io.txt file for the project
    /// </summary>
    public class BasicIoFileReader : IoFileReader
    {
        #region Constructor(s)
        /// <summary>
        /// Concrete constructor
        /// </summary>
        /// <param name="fileName">file path to read</param>
        public BasicIoFileReader(string fileName)
            : base(fileName)
        {            
            eipReader_ = new BasicEipIoFileReader(this.xmlDocument_);
            modbusReader_ = new BasicModbusIoFileReader(this.xmlDocument_);                        
            version_ = ProductVersionFactory.GetProductVersion(
                VersionNumbers.Firmware.OldestSupported);
        }
        #endregion Constructor(s)

        #region Overridden Methods

        /// <summary>
        /// Reads the CPU Led IO from the document
        /// 
        /// Returns a KeyValuePair with ID on the key and mask on the value 
        /// </summary>
        /// <returns></returns>
        public override KeyValuePair<ulong, ulong> ReadCpuLed()
        {
            XmlNodeList nodes = xmlDocument_.SelectNodes("descendant::logicalInput/cpuIO");
            XmlNode cpuNode = null;
            if (nodes.Count > 0)
            {
                cpuNode = nodes.Item(nodes.Count - 1);
            }
            if (cpuNode != null)
            {
                XmlNode parentNode = cpuNode.ParentNode;
                XmlNode idNode = parentNode.SelectSingleNode("id");
                ulong id = Convert.ToUInt64(idNode.InnerText);
                XmlNode maskNode = parentNode.SelectSingleNode("mask");
                ulong mask = Convert.ToUInt64(maskNode.InnerText);
                return new KeyValuePair<ulong, ulong>(id, mask);
            }
            else
            {
                return new KeyValuePair<ulong, ulong>(0, 0XF);
            }
            
        }

        /// <summary>
        /// Reads the remote I/O card IO from the document
        /// </summary>
        public override List<IoData> ReadCardIo()
        {
            XmlNodeList nodes = xmlDocument_.SelectNodes("descendant::cardIO");
            int count = 0;
            XmlNode currentNode;
            List<IoData> result = new List<IoData>();
            while (count < nodes.Count)
            {
                currentNode = nodes.Item(count);
                int slotNumber = Convert.ToInt32(
                    currentNode.SelectSingleNode("slotNo").InnerText);
                IoData data = ReadIoGeneric(currentNode, -1, slotNumber+1);
                if (data != null)
                {
                    result.Add(data);
                }
                count++;
            }

            return result;
        }

        /// <summary>
        /// Reads the Mlink IO from the document
        /// </summary>
        /// <returns></returns>
        public override List<IoData> ReadAxisIo()
        {
            XmlNodeList nodes = xmlDocument_.SelectNodes("descendant::networkIO");
            int count = 0;
            XmlNode currentNode;
            List<IoData> result = new List<IoData>();
            while (count < nodes.Count)
            {
                currentNode = nodes.Item(count);
                int nodeId = Convert.ToInt32(
                    currentNode.SelectSingleNode("nodeID").InnerText);
                IoData data = ReadIoGeneric(currentNode, nodeId, -1);
                if (data != null)
                {
                    result.Add(data);
                }
                count++;
            }

            return result;

        }

        /// <summary>
        /// Method that reads generic fields found in the configured
        /// io
        /// </summary>
        /// <param name="currentNode">node to use to extract generic
        /// IO data</param>
        /// <param name="nodeId">specific node Id</param>
        /// <param name="slotNumber">specific slot number if any</param>
        /// <returns></returns>
        protected override IoData ReadIoGeneric(XmlNode currentNode,
            int nodeId, int slotNumber)
        {
            String wordIndexText = currentNode.SelectSingleNode(
                    "wordIndex").InnerText;
            int wordIndex = Convert.ToInt32(wordIndexText);
            if (wordIndex >= 0)
            {
                XmlNode parentNode = currentNode.ParentNode;
                ulong id = Convert.ToUInt64(parentNode.SelectSingleNode(
                        "id").InnerText);
                ulong mask = Convert.ToUInt64(parentNode.SelectSingleNode(
                        "mask").InnerText);
                bool input = false;
                if ("logicalInput".Equals(parentNode.Name) ||
                    "analogInput".Equals(parentNode.Name))
                {
                    input = true;
                }
                if (parentNode.Name.Contains("analog"))
                {
                    return new IoData(mask, id, input, nodeId, slotNumber,
                        wordIndex, -10.0, 10.0);
                }
                else
                {
                    return new IoData(mask, id, input, nodeId, slotNumber,
                        wordIndex);
                }
            }
            else
            {
                return null;
            }
        }
        #endregion Overridden Methods
    }
}
