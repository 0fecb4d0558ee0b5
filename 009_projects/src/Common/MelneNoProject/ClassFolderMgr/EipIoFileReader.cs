using System.Collections.Generic;
using System.Xml;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Abstract class defining common behavior between file reader and writer v1.4
    /// Master Slave EIP schemas.
    /// </summary>
    public abstract class EipIoFileReader : NetworkIoFileReader
    {
        public EipIoFileReader(XmlDocument document, ProductVersion version) :
            base(document, version)
        {
        }

        public abstract List<EipIoData> ReadEipNodes();
        
        public abstract List<int> ReadServerInstances();
        
        public abstract string ReadEipTimeoutMultiplier();
    }
}
