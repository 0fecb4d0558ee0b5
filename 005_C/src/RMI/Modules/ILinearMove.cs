namespace Ixbeza.IEC61131.RMI.Modules
{
/// <summary>
/// Each variant comes in two forms. One takes single aggregate vel, accel and decel values, and the
/// WithConstraints form takes one array entry per axis. The ByFrame variants interpret pos in the
/// named frame and treat the motion values as angular. Every call returns a segment ID. That ID
/// matches SegmentEvent.segID and can be passed to GetSegmentInfo. The controller may clamp the
/// requested motion to its configured operational limits.
/// </summary>
public interface ILinearMove {
  /// <summary>
  /// The controller will generate a blended path between the current and new motions, following the smoothing 
  /// rule set by the developer.
  /// The controller will use operational limits as defined from Motion Architect and limit the motion accordingly.
  /// </summary>
  /// <param name="axisGroup">Axis group name.</param>
  /// <param name="pos">An array of axis positions.</param>
  /// <param name="vel">Linear aggregate velocity.</param>
  /// <param name="accel">Linear aggregate acceleration.</param>
  /// <param name="decel">Aggregate deceleration.</param>
  /// <return>Segment ID to track the path command.</return>
  ulong MoveLinear(string axisGroup, double[] pos, double vel, double accel, double decel);

  /// <summary>
  /// The controller will generate a blended path between the current and new motions, following the smoothing 
  /// rule set by the developer.
  /// The controller will use operational limits as defined from Motion Architect and limit the motion accordingly.
  /// </summary>
  /// <param name="axisGroup">Axis group name.</param>
  /// <param name="pos">An array of axis positions.</param>
  /// <param name="vel">Per axis velocity array.</param>
  /// <param name="accel">Per axis acceleration array.</param>
  /// <param name="decel">PEr axis deceleration array.</param>
  /// <return>Segment ID to track the path command.</return>
  ulong MoveLinearWithConstraints(string axisGroup, double[] pos, double[] vel, double[] accel, double[] decel);

  /// <summary>
  /// The controller will generate a blended path between the current and new motions, following the smoothing 
  /// rule set by the developer.
  /// The controller will use operational limits as defined from Motion Architect and limit the motion accordingly.
  /// </summary>
  /// <param name="axisGroup">Axis group name.</param>
  /// <param name="frame">Name of the frame the position is defined in.</param>
  /// <param name="pos">An array of axis positions.</param>
  /// <param name="vel">Angular velocity.</param>
  /// <param name="accel">Angular acceleration.</param>
  /// <param name="decel">decel Angular deceleration.</param>
  /// <return>Segment ID to track the path command.</return>
  ulong MoveLinearByFrame(string axisGroup, string frame, double[] pos, double vel, double accel, double decel);

  /// <summary>
  /// The controller will generate a blended path between the current and new motions, following the smoothing 
  /// rule set by the developer.
  /// The controller will use operational limits as defined from Motion Architect and limit the motion accordingly.
  /// </summary>
  /// <param name="axisGroup">Axis group name.</param>
  /// <param name="frame">Name of the frame the position is defined in.</param>
  /// <param name="pos">An array of axis positions.</param>
  /// <param name="vel">Per axis angular velocity array.</param>
  /// <param name="accel">Per axis angular acceleration.</param>
  /// <param name="decel">Per axis angular deceleration.</param>
  /// <return>Segment ID to track the path command.</return>
  ulong MoveLinearByFrameWithConstraints(string axisGroup, string frame, double[] pos, double[] vel, double[] accel, double[] decel);
}
}
