/*
 * Defines two XML-serializable payloads, Alarm and AlarmCleared, each holding an integer alarm
 * code and a source string, with no checks on either.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
    [XmlRoot]
    public class Alarm
    {
        [XmlElement("alarmCode")]
        public int alarmCode;
        [XmlElement("alarmSrc")]
        public string alarmSrc;
    }

    [XmlRoot]
    public class AlarmCleared
    {
        [XmlElement("alarmCode")]
        public int alarmCode;
        [XmlElement("alarmSrc")]
        public string alarmSrc;
    }
}
