/*
 * Rewrites an existing I/O configuration file from a device node tree: SaveDocument runs
 * WriteDocument on the loaded XML, then saves it to newFileName as UTF-8 without a byte-order
 * mark. The Eip and Modbus sections go through two helper writers that a subclass must assign
 * before saving.
 */
using System.Xml;
using System.IO;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public abstract class IoFileWriter : ConfigFileAccessor, IConfigFileWriter
    {
        protected EipIoFileWriter eipWriter_;
        protected ModbusIoFileWriter modbusWriter_;

        public IoFileWriter(string fileName) : base(fileName, false) { }

        public void SaveDocument(DeviceNode node, string newFileName)
        {
            WriteDocument(node);
            StreamWriter sw = new StreamWriter(newFileName, false, new System.Text.UTF8Encoding(false));
            xmlDocument_.Save(sw);
            sw.Close();
        }

        protected virtual void WriteDocument(DeviceNode node)
        {
            WriteIoManager(node);
            ClearModbusAndEipNodes();

            // Each network lookup takes element 0, so the tree must hold at least one Ethernet and
            // one Modbus network node or the indexing throws.
            eipWriter_.WriteEipNodes(
                node.FindNodesByType("EthernetNetworkNodeType")[0],
                node.FindNodesByType("EipNodeType"));
            modbusWriter_.WriteModbusNodes(
                node.FindNodesByType("ModbusNetworkNodeType")[0],
                node.FindNodesByType("ModbusNodeType"));
        }

        internal XmlDocument IoDocument
        {
            get { return xmlDocument_; }
        }

        protected abstract void ClearModbusAndEipNodes();

        protected abstract void WriteIoManager(DeviceNode node);
    }
}
