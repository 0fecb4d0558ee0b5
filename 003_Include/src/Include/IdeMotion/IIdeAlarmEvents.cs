namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Interface class containing all alarm events.
    /// </summary>
    public interface IIdeAlarmEvents
    {
        /// <summary>
        /// Event is called when current alarms of the MPiE have changed
        /// </summary>
        event AlarmsChangedEventHandler AlarmsChanged;

        /// <summary>
        /// Event is called when all alarms of the MPiE are cleared
        /// </summary>
        event AlarmsClearedEventHandler AlarmsCleared;

        /// <summary>
        /// Event is called when a new axis alarm occurs.
        /// </summary>
        event NewAxisAlarmEventHandler NewAxisAlarm;
        /// <summary>
        /// Event handler for connection error to the controller.
        /// </summary>
        event ConnectionErrorAlarmEventHandler ConnectionErrorAlarm;
    }
}
