namespace Ixbeza.IEC61131.RMI.Modules
{
/// SystemManager interface
public interface ISystemManager {
  /// <summary>
  /// Return a string containing the server software version
  /// </summary>
  /// <return>Ixbeza version string</return>
  string GetVersion();

  /// <summary>
  /// Restart the controller.  This is a cold boot.  All initialization routines will run.
  /// </summary>
  void Reboot();

  /// <summary>
  /// Send a network ping-pong message
  /// </summary>
  /// <return>Network response</return>
  string Ping();
}
}
