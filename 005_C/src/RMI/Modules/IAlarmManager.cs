using System;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
/// <summary>
/// Use the alarm manager module to query active alarms on the controller.
/// Alarm and ClearedAlarm events are provided as well.
/// </summary>
public interface IAlarmManager {
  /// <summary>
  /// Clears all active alarms if possible.  Some hardware and software alarms cannot be cleared without a cold/cycle start of the controller.
  /// </summary>
  void ClearAllAlarms();

  /// <summary>
  /// Get a list of active alarms on the controller.
  /// An empty list indicates the controller is alarm free.
  /// </summary>
  /// <returns>Array of alarm objects</returns>
  Alarm[] GetAlarms();

  /// <summary>
  /// Resets alarms and sets the drives to the operation state.
  /// </summary>
  void ResetServoNet();

  /// <summary>
  /// The Alarm handler is registered with no filter. Removing it takes the same delegate instance.
  /// </summary>
  void AddAlarmHandler(Subscriber<Alarm>.EventOccurred handler);
  void RemoveAlarmHandler(Subscriber<Alarm>.EventOccurred handler);

  /// <summary>
  /// Alarm-cleared events use their own subscription list. Removing an alarm handler does not
  /// remove this one.
  /// </summary>
  void AddAlarmClearedHandler(Subscriber<AlarmCleared>.EventOccurred handler);
  void RemoveAlarmClearedHandler(Subscriber<AlarmCleared>.EventOccurred handler);
}
}
