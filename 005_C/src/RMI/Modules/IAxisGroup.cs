using System;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{

/// <summary>
/// Most getters return arrays through out parameters rather than return values. PlayMoves only
/// applies while single step mode is enabled. The feed override runs from 0 to 300, where 100 is
/// the nominal rate, so 150 means 1.5 times and 0 means no feed. Segment info is only kept for the
/// most recent 9 segments. An older segment ID may no longer return data.
/// </summary>
public interface IAxisGroup {
  /// <summary>
  /// Return the axes associated with an axis group.
  /// </summary>
  /// <param name="groupName">Axis Group name</param>
  /// <param name="axisName">Axis name array</param>
  void GetAxesInGroup(string groupName, out string[] axisName);

  /// <summary>
  /// Return the frame information of the axis group.
  /// </summary>
  /// <param name="groupName">Axis Group name</param>
  /// <param name="frame">Available frame array</param>
  void GetFrameInfo(string groupName, out AxisGroupFrameInfo[] frame);

  /// <summary>
  /// Gets a position feedback on all frames available for this axis group.
  /// </summary>
  /// <param name="axisGroup">Axis Group name</param>
  void GetFeedbackData(string axisGroup, out AxisGroupData[] data);

  /// <summary>
  /// Flush the motion queue, abort all the remaining segments followed by notifying all the axes
  /// of this axis group to flush the motion queue to stops the axes instantly.
  /// </summary>
  /// <param name="axisGroup">Axis Group name</param>
  void Abort(string axisGroup);

  /// <summary>
  /// Stop motion at the end of the current segment.
  /// </summary>
  /// <param name="axisGroup">Axis Group name</param>
  void Hold(string axisGroup);

  /// <summary>
  /// Pause motion at the moment of request.
  /// </summary>
  /// <param name="axisGroup">Axis Group name</param>
  void Pause(string axisGroup);

  /// <summary>
  /// Resume queued segments
  /// </summary>
  /// <param name="axisGroup">Axis Group name</param>
  void Resume(string axisGroup);

  /// <summary>
  /// For an axis group in Single Step Mode, play n motion segments
  /// </summary>
  /// <param name="axisGroup">Axis Group name</param>
  /// <param name="n">Number of moves to play</param>
  void PlayMoves(string axisGroup, Int32 n);

  /// <summary>Gets information for a motion segment.
  /// NOTE: In the current version of the controller software, the amount of segment data stored is minimal, to recover runtime resources.
  /// The controller can store data for up the most recent 9 segments, including the current executing segment.
  /// The data currently includes the segment type, state, and target position and velocity. At the current time, start position, start velocity, element segments (for composite moves), and all original parameters are not saved.
  /// </summary>
  /// <param name="axisGroup">Axis Group name</param>
  /// <param name="segID">Segment Id</param>
  /// <param name="segInfo">Segment Information</param>
  void GetSegmentInfo(string axisGroup, ulong segID, out SegmentInfo segInfo);

  /// <summary>
  /// Gets information for the currently executing segment. 
  /// NOTE: In the current version of the controller software, the amount of segment data stored is minimal, to conserve system resources.
  /// The controller can store data for up the most recent 9 segments, including the current executing segment.
  /// The data currently includes the segment type, state, and target position and velocity. At the current time, start position, start velocity, element segments (for composite moves), and all original parameters are not saved.
  /// </summary>
  /// <param name="axisGroup">Axis Group name</param>
  /// <param name="segInfo">Segment Information</param>
  void GetCurrentSegmentInfo(string axisGroup, out SegmentInfo segInfo);

  /// <summary>
  ///  Gets information for up to 10 segments, including the current executing segment.
  /// NOTE: In the current version of the controller software, the amount of segment data stored is minimal, to recover runtime resources.
  /// The current version of the controller can store data for up the most recent 9 segments, including the current executing segment.
  /// The data currently includes a the segment type, state, and target position and velocity. At the current time, start position, start velocity, element segments (for composite moves), and all original parameters are not saved.
  /// </summary>
  /// <param name="axisGroup">Axis Group name</param>
  /// <param name="segInfo">Segment Information</param>
  void GetAllSegmentInfo(string axisGroup, out SegmentInfo[] segInfo);

  /// <summary>
  /// Get queue size of an axisGroup
  /// </summary>
  /// <param name="axisGroup">Axis Group name</param>
  /// <return>Size of the segment queue</return>
  Int32 GetQueueSize(string axisGroup);

  /// <summary>
  /// Gets a position command on all frames available for this axis group.
  /// </summary>
  /// <param name="axisGroup">Axis Group name</param>
  /// <param name="pos">position</param>
  /// <param name="vel">velocity</param>
  /// <param name="trq">torque</param>
  void GetCommandState(string groupName, out double[] pos, out double[] vel, out double[] trq);

  /// <summary>
  /// Gets a position feedback on all frames available for this axis group.
  /// </summary>
  /// <param name="axisGroup">axisGroup name</param>
  /// <param name="pos">position</param>
  /// <param name="vel">velocity</param>
  /// <param name="trq">torque</param>
  void GetFeedbackState(string groupName, out double[] pos, out double[] vel, out double[] trq);

  /// <summary>
  /// Gets the axis group status
  /// </summary>
  /// <param name="axisGroup">axisGroup name</param>
  /// <return>Group status</return>"
  GroupStatus GetGroupStatus(string groupName);

  /// <summary>
  /// Sets the feed override value. The range of the feed override is from 0-300.
  /// </summary>
  /// <param name="axisGroup">axisGroup name</param>
  /// <param name="over_ride">Feed over ride value, from 0-300, where 100 is 100% feed rate.</param>
  void SetFeedOverride(string groupName, double over_ride);

  /// <summary>
  /// Gets the feed override value. The range of the feed override is from 0-300.
  /// </summary>
  /// <param name="axisGroup">axisGroup name</param>
  /// <return>Feed over ride value, from 0-300</return>
  double GetFeedOverride(string groupName);

  /// <summary>
  /// Enable Axis Group Single Step Mode.  
  /// Single Step Mode stops the axis group after each move is completed (queue goes empty). 
  /// The axis group will not automatically start the next move in the queue. 
  /// A signal or request to the controller must come in to play the next move.
  /// </summary>
  /// <param name="axisGroup">axisGroup name</param>
  void EnableSingleStepMode(string groupName);

  /// <summary>
  /// Disable Axis Group Single Step Mode. 
  /// This does not start remaining motion in the queue.
  /// </summary>
  /// <param name="axisGroup">axisGroup name</param>
  void DisableSingleStepMode(string groupName);

  /// <summary>
  /// Segment events for the named group carry the segment ID returned by the move calls. This lets
  /// a caller match events to the commands it issued.
  /// </summary>
  void AddSegmentEventHandler(Subscriber<SegmentEvent>.EventOccurred handler, string axisGroup);
  /// <summary>
  /// Removal takes the same delegate and group name that were used when adding.
  /// </summary>
  void RemoveSegmentEventHandler(Subscriber<SegmentEvent>.EventOccurred handler, string axisGroup);

  /// <summary>
  /// Group data events deliver an AxisGroupData per available frame, in the same shape that
  /// GetFeedbackData returns.
  /// </summary>
  void AddAxisGroupDataEventHandler(Subscriber<AxisGroupDataEvent>.EventOccurred handler, string axisGroup);
  /// <summary>
  /// Removal takes the same delegate and group name that were used when adding.
  /// </summary>
  void RemoveAxisGroupDataEventHandler(Subscriber<AxisGroupDataEvent>.EventOccurred handler, string axisGroup);
}
}
