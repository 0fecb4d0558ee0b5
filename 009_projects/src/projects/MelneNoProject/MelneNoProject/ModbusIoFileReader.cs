/*
 * Abstract reader for the Modbus part of an I/O document, returning remote devices keyed by IP
 * address, the server blocks and the retain setting, working on the document and version held by
 * the base.
 */
using System.Collections.Generic;
using System.Xml;
using Ixbeza.IEC61131.NetworkModel;
using System.Net;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public abstract class ModbusIoFileReader : NetworkIoFileReader
    {
        public abstract Dictionary<IPAddress, ModbusIoData> ReadModbusNodes();

        public abstract List<ModbusServerBlock> ReadServerBlocks();

        public abstract bool GetRetainValue();

        public ModbusIoFileReader(XmlDocument document, ProductVersion version) : base(document, version) { }
    }
}
