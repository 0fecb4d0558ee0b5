namespace Ixbeza.IEC61131.RMI.Modules
{
/// Torque Move Module.
public interface ITorqueMove {

  /// <summary>
  /// Applies torque from the current position until the segment is stopped, paused, or aborted.
  ///
  /// This command cannot combine with any other motion type in the same servo cycle.
  /// </summary>
  /// <param name="axisGroup">Axis group name.</param>
  /// <param name="trq">An array of desired torque set points</param>
  /// <param name="vLimit">An array of velocity limits</param>
  ulong MoveTorque(string axisGroup, double[] trq, double[] vLimit);
}
}
