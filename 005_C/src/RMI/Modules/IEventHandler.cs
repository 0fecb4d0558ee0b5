using System;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{

/// <summary>
/// Only the bits set in mask belong to this event. For example, a mask of 0x5 means bits 0 and 2
/// changed, and the other bits of val should be ignored.
/// </summary>
[XmlRoot]
public class InputEvent {
  /// Id number of the event
  [XmlElement("id")]
  public UInt64 id;
  /// New value of the input
  [XmlElement("val")]
  public UInt64 val;
  /// Mask of the old and new values.  Bit corresponding to one means that bit is part of this event.
  [XmlElement("mask")]
  public UInt64 mask;
}

/// <summary>
/// The timestamp stays a string and is never parsed here. It arrives in the form
/// YYYY-MM-DDTHH:MM:SS with no zone part.
/// </summary>
[XmlRoot("alarmRecord")]
public class AlarmRecord {
  [XmlElement("code")]
  public string alarmCode; /// Alarm code for error
  [XmlElement("source")]
  public string alarmSrc; /// Source of error
  [XmlElement("timestamp")]
  public string timestamp; /// Date and time of error formatted as  YYYY-MM-DDTHH:MM:SS.
}

/// <summary>
/// One instance describes one frame. The axis array holds command or feedback values depending on
/// which call produced it.
/// </summary>
[XmlRoot]
public class AxisGroupData {
  /// Available motion frame for this axis group with the given position data.
  [XmlElement("frame")]
  public string frame;
  /// Axis-specific information for the axis group.
  [XmlElement("axis")]
  public Axis[] axis;

  /// <summary>
  /// The index field gives this entry's position within the group's axis array. Consumers should
  /// use the index rather than the array order.
  /// </summary>
  [XmlRoot]
  public class Axis {
    /// Axis index within the AxisGroupData.axis struct array that this data belongs to.
    [XmlElement("index")]
    public Int32 index;
    /// In the case of a command, a command position. In the case of feedback, a feedback position.
    [XmlElement("pos")]
    public double pos;
    /// In the case of a command, a command velocity.  In the case of feedback, a feedback velocity.
    [XmlElement("vel")]
    public double vel;
    /// Feedback acceleration
    [XmlElement("accel")]
    public double accel;
    /// In the case of a command, a command torque.  In the case of feedback, a feedback torque.
    [XmlElement("trq")]
    public double trq;
  };
}

/// Event data to provide available frames for an axis group.
[XmlRoot]
public class AxisGroupFrameInfo {
  [XmlElement("name")]
  public string name; /// Frame information for this frame name.
  [XmlElement("axis")]
  public string[] axis; /// Axes that participate in using this frame.  Each string in the array is individual axis name.
}

/// Event data to provide position information for an axis group.
[XmlRoot]
public class AxisGroupDataEvent {
  /// Axis Group name
  [XmlElement("groupName")]
  public string groupName;
  /// Command and feedback information in all of the frames available for an axis group.
  [XmlElement("data")]
  public AxisGroupData[] data;
}

/// Segment event information
[XmlRoot]
public class SegmentEvent {
  /// <summary>
  /// The eventType field holds the ordinal of this enum as an Int16, from added = 0 through
  /// changedMaxSpeed = 11. Reordering or inserting members shifts every value after the change.
  /// </summary>
  public enum EventType {
    added, /// Segment was added to the queue
    removed, /// Segment was removed from the queue
    started, /// Segment was started
    completed, /// Segment has completed
    aborted, /// Segment has been aborted (e.g. alarm or hard stop)
    paused, /// Segment has been paused
    resumed, /// Segment has been resumed after being paused
    queueEmpty, /// The segment queue is empty
    atTarget, /// The segment has reached it's target
    stopped, /// Segment has been stopped
    overridden, /// Current segment is overridden
    changedMaxSpeed /// Segment changed max speed
  };

  /// Event Type
  [XmlElement("eventType")]
  public Int16 eventType;
  /// Segment ID of the segment
  [XmlElement("segID")]
  public UInt64 segID;
  /// Axis group name
  [XmlElement("axisGroup")]
  public string axisGroup;
}

/// Segment information
[XmlRoot]
public class SegmentInfo {
  /// <summary>
  /// The segType field holds this ordinal as an Int16, for example linear = 1 and torque = 5. The
  /// member order must stay fixed.
  /// </summary>
  public enum SegType {
    /// other type of segment
    other,
    /// linear segment type
    linear,
    /// circular segment type
    circular,
    /// helical segment type
    helical,
    /// velocity segment type
    velocity,
    /// torque segment type
    torque
  };

  /// <summary>
  /// The state field holds this ordinal as an Int16, for example queued = 1 and completed = 4.
  /// </summary>
  public enum State {
    /// segment state is unknown
    unknown,
    /// segment state is queued
    queued,
    /// segment is in progress
    inProgress,
    /// segment is paused
    paused,
    /// segment is completed
    completed,
    /// segment is unattached
    unattached
  };

  /// Segment ID
  [XmlElement("segID")]
  public UInt64 segID;
  /// Segment type
  [XmlElement("segType")]
  public Int16 segType;
  /// Segment state
  [XmlElement("state")]
  public Int16 state;

  /// <summary>
  /// The target data holds one value per axis in the group frame's units.
  /// </summary>
  [XmlElement("targetPos")]
  public TargetPos targetPos;

  [XmlRoot]
  /// Target position
  public class TargetPos {
    /// Position of each axis in current frame units, referenced to the axis group frame
    [XmlElement("data")]
    public double[] data;
  }

  [XmlElement("targetVel")]
  public TargetVel targetVel;

  /// Target velocity
  [XmlRoot]
  public class TargetVel {
    /// Velocity of each axis in current frame units, referenced to the axis group frame
    [XmlElement("data")]
    public double[] data;
  }
}

/// <summary>
/// When active is false, no segments are queued. This is not the same as the group being disabled.
/// </summary>
[XmlRoot]
public class GroupStatus {
  [XmlElement("active")]
  public bool active; //Boolean indicating whether or not there are motion segments queued for exectuion.
  [XmlElement("singleStep")]
  public bool singleStep; //Boolean indicating whether or not the axis group is in Single-Step mode.
}

/// <summary>
/// A MemoryEvent delivers the same two figures that GetBytesFree and GetMaxBlockSize return.
/// </summary>
[XmlRoot]
public class MemoryEvent {
  /// Total bytes free on controller
  [XmlElement("bytesFree")]
  public UInt64 bytesFree;
  /// Maximum block size available on the controller
  [XmlElement("maxBlockSize")]
  public UInt64 maxBlockSize;
}

/// <summary>
/// Unlike InputEvent, this event has no mask, and val is a double.
/// </summary>
[XmlRoot]
public class AnalogOutputEvent {
  /// Id number of the event
  [XmlElement("id")]
  public UInt64 id;
  /// New value of the output
  [XmlElement("val")]
  public double val;
}
}
