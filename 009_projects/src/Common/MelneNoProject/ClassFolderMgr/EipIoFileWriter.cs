using System.Collections.Generic;
using System.Xml;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Abstract class defining common behavior between file reader and writer v1.4
    /// Master Slave EIP schemas
    /// </summary>
    public abstract class EipIoFileWriter : NetworkIoFileReader
    {
        public abstract void WriteEipNodes(DeviceNode node, List<DeviceNode> nodeList);

        protected abstract XmlNode CreateEipNode(DeviceNode node);

        public EipIoFileWriter(XmlDocument document, ProductVersion version) :
            base(document, version)
        {
        }
    }
}
