/*
 * Defines plain XML-serializable data types for the RMI layer: axis motion samples and status
 * flags, each wrapped with an axis name in an event class, a typed property, a positive/negative
 * constraint with an enable flag, and a scale/offset pair. Every field is public so that
 * XmlSerializer maps it to the element named in its attribute. When an element is missing, numeric
 * and Boolean fields keep 0 or false.
 */
using System;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
    // **** XmlType ****
    [XmlRoot]
    public class Property
    {
        /// <summary>
        /// An integer type code paired with a value held as a string. Nothing in these classes
        /// converts between them.
        /// </summary>
        [XmlElement("type")]
        public Int32 type;

        [XmlElement("value")]
        public String value;
    }

    // **** AxisDataEvent ****
    [XmlRoot]
    public class AxisData
    {
        [XmlElement("pos")]
        public Double pos;

        [XmlElement("vel")]
        public Double vel;

        [XmlElement("posErr")]
        public Double posErr;

        [XmlElement("trq")]
        public Double trq;
    }

    // **** AxisDataEvent ****
    [XmlRoot]
    public class AxisDataEvent
    {
        [XmlElement("axis")]
        public String axis;

        /// <summary>
        /// Nested as a child element "data". It stays null when that element is absent.
        /// </summary>
        [XmlElement("data")]
        public AxisData data;
    }

    // **** AxisStatusEvent ****
    [XmlRoot]
    public class AxisStatus
    {
        [XmlElement("enabled")]
        public Boolean enabled;

        [XmlElement("fault")]
        public Boolean fault;

        [XmlElement("warning")]
        public Boolean warning;

        [XmlElement("moving")]
        public Boolean moving;

        [XmlElement("power")]
        public Boolean power;

        [XmlElement("onTarget")]
        public Boolean onTarget;

        [XmlElement("motionDone")]
        public Boolean motionDone;

        [XmlElement("latchCmp")]
        public Boolean latchCmp;

        [XmlElement("cmdReady")]
        public Boolean cmdReady;

        [XmlElement("mLock")]
        public Boolean mLock;

        [XmlElement("zPoint")]
        public Boolean zPoint;

        [XmlElement("posSet")]
        public Boolean posSet;

        [XmlElement("trqLim")]
        public Boolean trqLim;

        [XmlElement("positiveLim")]
        public Boolean positiveLim;

        [XmlElement("negativeLim")]
        public Boolean negativeLim;
    }

    // **** AxisStatusEvent ****
    [XmlRoot]
    public class AxisStatusEvent
    {
        [XmlElement("axis")]
        public String axis;

        /// <summary>
        /// Nested status flags under "status". They stay null when that element is absent, so
        /// readers should check before using them.
        /// </summary>
        [XmlElement("status")]
        public AxisStatus status;
    }

    // **** Constraint ****
    [XmlRoot]
    public class Constraint
    {
        [XmlElement("positive")]
        public Double positive;

        [XmlElement("negative")]
        public Double negative;

        [XmlElement("enabled")]
        public Boolean enabled;
    }

    // **** UnitConversion ****
    [XmlRoot]
    public class UnitConversion
    {
        [XmlElement("scale")]
        public Double scale;

        [XmlElement("offset")]
        public Double offset;
    }
}
