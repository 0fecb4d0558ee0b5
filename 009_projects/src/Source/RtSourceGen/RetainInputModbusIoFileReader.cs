using System;
using System.Xml;

namespace Ixbeza.IEC61131.MelneNoProject
{
  /// <summary>
  /// Modbus io file reader that reads the server retain setting.
  /// </summary>
  public class RetainInputModbusIoFileReader : BasicModbusIoFileReader
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="RetainInputModbusIoFileReader"/> class.
    /// </summary>
    /// <param name="document">The Io.xml file.</param>
    public RetainInputModbusIoFileReader(XmlDocument document) : base(document)
    {
    }

    /// <summary>
    /// Gets the retain value.
    /// </summary>
    /// <returns><c>false</c> if the modbus server retain is set to false; <c>true</c> otherwise.</returns>
    public override bool GetRetainValue()
    {
      XmlNode modbusNode = xmlDocument_.SelectSingleNode("descendant::modBusTCPIO");
      if (modbusNode != null)
      {
        XmlNode serverNode = modbusNode.SelectSingleNode("server");
        if (serverNode != null)
        {
          XmlNode retainNode = serverNode.SelectSingleNode("retain");
          if (retainNode != null && "false".Equals(retainNode.InnerText))
          {
            return false;
          }
        }
      }
      return true;
    }
  }
}
