/*
 * Defines XML-serializable message types and a client that manages axes through a Connection. Each
 * AxisManager method fills a request object from the nested CommTypes classes. It passes that
 * request to Send under the target name "AxisManager", together with the reply class it expects. A
 * MessageError reply becomes an Exception carrying its returned text. Any other reply is cast to
 * the expected class, and its field is handed back; calls that only need an acknowledgement
 * discard the reply.
 */
namespace Ixbeza.IEC61131.RMI.Modules {
using Ixbeza.IEC61131.RMI.Util;
using System;
using System.Xml.Serialization;
using Axis = System.UInt64;
using Axes = System.UInt64;
using BitMask = System.UInt64;
using IOId = System.UInt64;
using IOType = System.UInt16;
using OutputValue = System.UInt64;
using OutputEventId = System.UInt64;
using OutputMask = System.UInt64;
using Bool = System.Boolean;
using Byte = System.Byte;
using Char = System.Char;
using ULInt = System.UInt64;
using UDInt = System.UInt32;
using UInt = System.UInt32;
using UIntArray = System.UInt32[];
using UINT = System.UInt16;
using USInt = System.Byte;
using LInt = System.Int64;
using DInt = System.Int32;
using Int = System.Int32;
using IntArray = System.Int32[];
using SInt = System.SByte;
using INT = System.Int16;
using REAL = System.Single;
using Real = System.Single;
using RealArray = System.Single[];
using LReal = System.Double;
using STRING = System.String;
using StringArray = System.String[];
using WSTRING = System.String;
using WString = System.String;
using WStringArray = System.String[];
using STRING80 = System.String;
using TIME_OF_DAY = System.TimeSpan;
using Date = System.DateTime;
using Day = System.Int32;
using DateAndTime = System.DateTime;



/// <summary>
/// XmlRoot gives no name here, so the root element takes the class name; id, val and mask become
/// child elements, each a 64-bit unsigned value through the aliases above.
/// </summary>
[XmlRoot]
public class OutputEvent
{
    [XmlElement("id")]
    public OutputEventId id;
    
    [XmlElement("val")]
    public OutputValue val;
    
    [XmlElement("mask")]
    public OutputMask mask;
}

/// <summary>
/// Same layout as OutputEvent, except that type is a 16-bit unsigned value while id and mask stay
/// 64-bit.
/// </summary>
[XmlRoot]
public class IODescriptor
{
    [XmlElement("id")]
    public IOId id;
    
    [XmlElement("type")]
    public IOType type;
    
    [XmlElement("mask")]
    public BitMask mask;
}



public class AxisManager : IAxisManager
{
    /// <summary>
    /// This is the only state the manager keeps, and every call shares it; no setup call is needed
    /// before the methods are used.
    /// </summary>
    protected Connection connection_;

    public AxisManager(Connection c)
    {
        this.connection_ = c;
    }

    public void GetAxes(out StringArray axisName)
    {
        CommTypes.GetAxes req = new CommTypes.GetAxes();

        // The third argument names the reply class; a reply that is neither MessageError nor
        // GetAxesReply makes the cast below throw InvalidCastException.
        object reply = connection_.Send("AxisManager", req, typeof(CommTypes.GetAxesReply));
        if (reply is MessageError)
        {
            throw new Exception(((MessageError)reply).returned);
        }
        CommTypes.GetAxesReply reply2 = (CommTypes.GetAxesReply)reply;
        axisName = reply2.axisName;

    }

    public void GetAxisGroups(out StringArray groupName)
    {
        CommTypes.GetAxisGroups req = new CommTypes.GetAxisGroups();

        object reply = connection_.Send("AxisManager", req, typeof(CommTypes.GetAxisGroupsReply));
        if (reply is MessageError)
        {
            throw new Exception(((MessageError)reply).returned);
        }
        CommTypes.GetAxisGroupsReply reply2 = (CommTypes.GetAxisGroupsReply)reply;
        groupName = reply2.groupName;

    }

    public void GroupAxes(StringArray axes, String groupName)
    {
        CommTypes.GroupAxes req = new CommTypes.GroupAxes();
                req.axes = axes;
                req.groupName = groupName;

        // AckReply carries nothing the caller needs, so success is signalled only by returning
        // without an exception.
        object reply = connection_.Send("AxisManager", req, typeof(AckReply));
        if (reply is MessageError)
        {
            throw new Exception(((MessageError)reply).returned);
        }

    }

    public void UngroupAxes(String groupName)
    {
        CommTypes.UngroupAxes req = new CommTypes.UngroupAxes();
                req.groupName = groupName;

        object reply = connection_.Send("AxisManager", req, typeof(AckReply));
        if (reply is MessageError)
        {
            throw new Exception(((MessageError)reply).returned);
        }

    }

    public UDInt GetMaxAxisCount()
    {
        CommTypes.GetMaxAxisCount req = new CommTypes.GetMaxAxisCount();

        object reply = connection_.Send("AxisManager", req, typeof(CommTypes.GetMaxAxisCountReply));
        if (reply is MessageError)
        {
            throw new Exception(((MessageError)reply).returned);
        }
        CommTypes.GetMaxAxisCountReply reply2 = (CommTypes.GetMaxAxisCountReply)reply;
        // The count is a 32-bit unsigned value copied straight from the reply.
        return reply2.count;

    }

    /// <summary>
    /// The root and element names here form the XML that is sent and parsed, so renaming them
    /// changes what the other side sees.
    /// </summary>
    public class CommTypes 
    {
        /// <summary>
        /// Having no fields, this request serializes to a bare getAxes root element with no
        /// children.
        /// </summary>
        [XmlRoot("getAxes")]
        public class GetAxes
        {
        }

        [XmlRoot("getAxesReply")]
        public class GetAxesReply
        {
            /// <summary>
            /// XmlElement on an array writes each name as its own repeated axisName element with no
            /// wrapper element, and reads it back the same way.
            /// </summary>
            [XmlElement("axisName")]
            public StringArray axisName;
        }

        [XmlRoot("getAxisGroups")]
        public class GetAxisGroups
        {
        }

        [XmlRoot("getAxisGroupsReply")]
        public class GetAxisGroupsReply
        {
            [XmlElement("groupName")]
            public StringArray groupName;
        }

        [XmlRoot("groupAxes")]
        public class GroupAxes
        {
            [XmlElement("axes")]
            public StringArray axes;
            
            [XmlElement("groupName")]
            public String groupName;
        }

        [XmlRoot("ungroupAxes")]
        public class UngroupAxes
        {
            [XmlElement("groupName")]
            public String groupName;
        }

        [XmlRoot("getMaxAxisCount")]
        public class GetMaxAxisCount
        {
        }

        [XmlRoot("getMaxAxisCountReply")]
        public class GetMaxAxisCountReply
        {
            [XmlElement("count")]
            public UDInt count;
        }
    }
}


}
