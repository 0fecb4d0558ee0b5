using System;

namespace Ixbeza.IEC61131.RMI.Modules
{

/// <summary>
/// The type argument takes the RotaryType ordinal as an Int16, for example shortest = 0 and
/// negative = 3. Unlike the linear moves, pos here is a single value.
/// </summary>
public interface IRotaryMove {
  /// <summary>
  /// The axis moves from the current position to the commanded position (pos) after completing a certain number of revolutions 
  /// If two or more axis groups are represented in one motion command, then the total number of 
  /// revolutions for all axes must agree to within one part in 1000.
  /// </summary>
  /// <param name="axisGroup">Axis group name.</param>
  /// <param name="type">Rotary Move Types, either shortest, longest, positive or negative path</param>
  /// <param name="nRevs">Number of Revs, number of revolutions to complete motion.</param>
  /// <param name="pos">An array of position commands</param>
  /// <param name="vel">Aggregate velocity.</param>
  /// <param name="accel">Aggregate acceleration.</param>
  /// <param name="decel">Aggregate deceleration.</param>
  ulong MoveRotary(string axisGroup, Int16 type, Int32 nRevs, double pos, double vel, double accel, double decel);
}
}
