using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
   //  Value events are published periodically by some directory
   //  clients at the messageResponse list rate, which is 2 Hz by default.
   //  The following classes contain the data in each event.
   [XmlRoot]
   public class AnalogInputEvent
   {
      // The id of the analog input
      [XmlElement("id")]
      public ulong id;
      
      // The new value of the analog
      [XmlElement("val")]
      public double val;
   }
}
