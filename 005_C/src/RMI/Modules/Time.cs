/*
 * Defines two XML-serializable payloads, a time of day and a calendar date, stored as plain
 * integer fields with no range checks.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
    [XmlRoot]
    public class SystemTime
    {
        [XmlElement("hour")]
        public int hour;
        [XmlElement("minute")]
        public int minute;
        [XmlElement("second")]
        public int second;
    }

    [XmlRoot]
    public class SystemDate
    {
        [XmlElement("year")]
        public int year;
        [XmlElement("month")]
        public int month;
        [XmlElement("day")]
        public int day;
    }
}
