namespace Ixbeza.IEC61131.RMI.Modules
{
/// Velocity Move Module
public interface IVelocityMove {

  /// <summary>
  /// Accelerates to a given velocity (vel), rotating indefinitely, until a new velocity (vel) is commanded or controller is halted.
  ///
  /// This command cannot combine with any other motion type in the same servo cycle.
  /// </summary>
  /// <param name="axisGroup">Axis group name.</param>
  /// <param name="vel">An array of velocity commands.</param>
  /// <param name="tLimit">An array of torque limits.</param>
  ulong MoveVelocity(string axisGroup, double[] vel, double[] tLimit);
}
}
