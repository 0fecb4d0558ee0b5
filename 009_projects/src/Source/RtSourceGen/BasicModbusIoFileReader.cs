using System.Xml;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.MelneNoProject
{
  /// <summary>
  /// Reads a basic modbus io file.
  /// </summary>
  public abstract partial class BasicModbusIoFileReader : IoFileReader
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="BasicModbusIoFileReader"/> class.
    /// </summary>
    /// <param name="document">The Io.xml file.</param>
    public BasicModbusIoFileReader(XmlDocument document)
    {
      xmlDocument_ = document;
    }
  }
}
