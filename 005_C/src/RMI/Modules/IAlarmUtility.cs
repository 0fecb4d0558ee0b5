using System;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// AlarmUtility interface.
public interface IAlarmUtility {

  /// <summary>
  /// Retrieve the alarm history file from the controller
  /// </summary>
  /// <returns>Array of alarm records read from the controller.</returns>
  AlarmRecord[] GetAlarmHistory();

  /// <summary>
  /// Retrieve the axis alarm history file from the controller
  /// </summary>
  /// <param name="axis">Axis ID string</param>
  /// <returns>Array of alarm records read from the controller.</returns>
  AlarmRecord[] GetAlarmHistory(string axis);

  /// <summary>
  /// Retrieve a list of axis alarms
  /// </summary>
  /// <param name="axis">Axis ID string</param>
  /// <returns>alarms on this axis</returns>
  Alarm[] GetAxisAlarms(string axis);
}
}
