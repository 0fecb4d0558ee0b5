namespace Ixbeza.IEC61131.RMI.Modules
{
/// MotionManager interface
public interface IMotionManager {
  /// <summary>
  /// Abort all the motions and flush the motion queue.
  /// </summary>
  void AbortAllMotion();
}
}
