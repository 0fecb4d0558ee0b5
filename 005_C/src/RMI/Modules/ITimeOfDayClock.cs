using System;

namespace Ixbeza.IEC61131.RMI.Modules
{

/// TimeOfDayClock Interface.
public interface ITimeOfDayClock {
  /// <summary>
  /// Set the time of day clock
  /// <param name="time">is of the form hh:mm:ss:xxx where xxx is milliseconds</param>
  /// </summary>
  void SetTime(SystemTime time);

  /// <summary>
  /// Get the the time of day clock
  /// <return>Returned time is of the form hh:mm:ss:xxx where xxx is milliseconds</return>
  /// </summary>
  SystemTime GetTime();

  /// <summary>
  /// Set the date
  /// <param name="date">Date in the form dd/mm/yyyy</param>
  /// </summary>
  void SetDate(SystemDate date);

  /// <summary>
  /// Get the date
  /// <return>Returned date is in the form dd/mm/yyyy</return>
  /// </summary>
  SystemDate GetDate();

  /// <summary>
  /// Set the time zone offset
  /// <param name="offset">Time zone in hours relative to UTC. Range: -12 to 13</param>
  /// </summary>
  void SetZone(Int32 offset);

  /// <summary>
  /// Get the time zone offset
  /// <return>Time zone offset in hours relative to UTC.</return>
  /// </summary>
  Int32 GetZone();
}
}
