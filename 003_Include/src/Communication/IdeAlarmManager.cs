/*
 * Base for alarm queries and actions, both per axis and controller-wide. It covers checking and
 * listing active alarms, reading history, clearing alarms or history, subscribing to alarm events
 * and resetting the servo network. All of these are abstract. Implementations talk to the
 * controller through rmiManager_, which must be supplied through SetRmiManager before any call.
 */
using System.Collections.Generic;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.RMI.Modules;

namespace Ixbeza.IEC61131.IdeMotion
{
    public abstract class IdeAlarmManager 
    {
        protected IIdeRmiManager rmiManager_;

        public abstract bool HasAlarms(string axisName);
        public abstract List<IInstanceAlarm> GetAlarms(string axisName);
        public abstract List<IInstanceAlarm> GetAlarms();

        public abstract void ClearAlarms();

        public abstract void ClearAlarmHistory();
        
        public abstract List<IInstanceAlarm> GetHistory(string axisName);

        public abstract void SubscribeToAlarmEvents();
        public abstract void UnsubscribeToAlarmEvents();

        public abstract List<IInstanceAlarm> GetControllerAlarms();

        public abstract bool ControllerHasAlarms();

        public abstract List<IInstanceAlarm> GetControllerHistory();

        public abstract void ResetServoNet();

        internal void SetRmiManager(IIdeRmiManager rmiManager)
        {
            rmiManager_ = rmiManager;
        }
    }
}
