using System.Xml;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
   // DataType Definitions
   
   [XmlRoot]
   public class LogItem
   {
      // The source of the item to be logged; in the form <subsystem>/<name>, ex. "axis/J2" or "motoman/applicationMode"
      [XmlElement("source")]
      public string source;
      
      // The format of the data samples to be logged, ex. "double", or "array of f64".
      [XmlElement("format")]
      public string format;
   }
   
   [XmlRoot]
   public class LogInfo
   {
      // The period, in s, of motion at which the data should be logged (actually samples at T_ipr or integer multiples of that time period).
      [XmlElement("period")]
      public double period;
      
      // Number of data samples to log. If circular = false, logging stops when this number of samples is exceeded.
      [XmlElement("nRecords")]
      public ulong nRecords;
      
      // Behavior of log buffer when nRecords exceeds limit. If circular = true, logging of new data continues by overwriting oldest data.
      [XmlElement("circular")]
      public bool circular;
      
      // Event which triggers the log to start recording data. May be null to indiciate immediate triggering.
      [XmlElement("startTrigger")]
      public string startTrigger;
      
      // Event which triggers the log to stop recording data. May be null to indicate no triggering of log end.
      [XmlElement("endTrigger")]
      public string endTrigger;
   }

   [XmlRoot]
   public class LogEvent
   {
      // ID of log to which to apply
      [XmlElement("logID")]
      public ulong logID;
      
      // Event which applies to log
      [XmlElement("evtCode")]
      public ulong evtCode;
   }
}
