using System;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
   // Data Type declerations
   [XmlRoot]
   public class MoveStatus
   {
      // Move has started
      [XmlElement("started")]
      public bool started;
      
      // Move has completed (in position OR aborted)
      [XmlElement("completed")]
      public bool completed;
      
      // Move was aborted before completion
      [XmlElement("aborted")]
      public bool aborted;
      
      // Move has reached commanded position
      [XmlElement("inPosition")]
      public bool inPosition;
      
      // Move has reached commanded velocity
      [XmlElement("inVelocity")]
      public bool inVelocity;
   }
}
