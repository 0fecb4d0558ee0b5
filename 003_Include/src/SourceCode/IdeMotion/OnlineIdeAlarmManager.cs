using System;
using System.Collections.Generic;
using Ixbeza.IEC61131.RMI;
using Ixbeza.IEC61131.RMI.Util;
using Ixbeza.IEC61131.RMI.Modules;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;
using Alarm = Ixbeza.IEC61131.RMI.Modules.Alarm;

namespace Ixbeza.IEC61131.IdeMotion
{
    public class OnlineIdeAlarmManager : IdeAlarmManager, IIdeAlarmEvents
    {
        private class AlarmHashKey
        {
            private string source_;
            private int code_;
            public AlarmHashKey(string source, int code)
            {
                source_ = source;
                if (source_ == null) source_ = "";
                code_ = code;
            }
            public string Source { get { return source_; } }
            public int Code { get { return code_; } }
            public override int GetHashCode()
            {
                return 29 + 17 * code_.GetHashCode() + 17 * source_.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                if (!(obj is AlarmHashKey)) return false;
                AlarmHashKey key = (AlarmHashKey) obj; 
                return source_.Equals(key.Source) && code_.Equals(key.Code);
            }
        }
        Dictionary<string, Dictionary<AlarmHashKey, IInstanceAlarm>> alarmsHash_ = new Dictionary<string, Dictionary<AlarmHashKey, IInstanceAlarm>>();
        private string[] axes_ = null;

        // since we get a lot of messages from the controller; we only want to send a message
        // after a timeout; this timeout will be reset every time we get another message
        // so that is why this is a timer.  Note- when this fires we do not know which controller.

        private System.Threading.Timer alarmClearedTimer_;
        private System.Threading.Timer newAlarmTimer_;
        #region Events
        private event AlarmsChangedEventHandler _alarmsChanged;
        public event AlarmsChangedEventHandler AlarmsChanged
        {
            add
            {
                _alarmsChanged += value;
            }
            remove
            {
                _alarmsChanged -= value;
            }
        }
        private event AlarmsClearedEventHandler _alarmsCleared;
        public event AlarmsClearedEventHandler AlarmsCleared
        {
            add
            {
                _alarmsCleared += value;
            }
            remove
            {
                _alarmsCleared -= value;
            }
        }
        private event NewAxisAlarmEventHandler _axisAlarm;
        public event NewAxisAlarmEventHandler NewAxisAlarm
        {
            add
            {
                _axisAlarm += value;
            }
            remove
            {
                _axisAlarm -= value;
            }
        }
        private ConnectionErrorAlarmEventHandler _connectionError;
        public event ConnectionErrorAlarmEventHandler ConnectionErrorAlarm
        {
            add
            {
                _connectionError += value;
            }
            remove
            {
                _connectionError -= value;
            }
        }
        #endregion
        public OnlineIdeAlarmManager()
        {
            newAlarmTimer_ = new System.Threading.Timer(new System.Threading.TimerCallback(PostAlarmEvent), null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            alarmClearedTimer_ = new System.Threading.Timer(new System.Threading.TimerCallback(PostClearedEvent), null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
        }

        public override void SubscribeToAlarmEvents()
        {
            // don't bother adding our handlers if this is called and we are not connected to a controller
            if (rmiManager_.Controller != null)
            {
                //all alarms info
                GetAllAlarms();

                // add handlers that will process real  time passed alarms
                // this adds the passed handler to the alarmManagers list of handlers so it will be invoked
                // when the event is raised
                rmiManager_.Controller.AlarmManager.AddAlarmHandler(OnAlarm);
                rmiManager_.Controller.AlarmManager.AddAlarmClearedHandler(OnAlarmsCleared);
            }
        }

        private void GetAllAlarms()
        {
            axes_ = null;
            rmiManager_.Controller.AxisManager.GetAxes(out axes_);
            alarmsHash_.Clear();
            
            // Get all the controller alarms first
            GetAlarms();

            // Then get all the axis alarms
            if (axes_ != null)
            {
                foreach (string axisName in axes_)
                {
                    GetAlarms(axisName);
                }
            }
        }

        public override void UnsubscribeToAlarmEvents()
        {
            if (rmiManager_.Controller != null)
            {
                // Remove this object from the RMI subscriber list.
                try { rmiManager_.Controller.AlarmManager.RemoveAlarmHandler(OnAlarm); }
                catch (Exception) { }
                try { rmiManager_.Controller.AlarmManager.RemoveAlarmClearedHandler(OnAlarmsCleared); }
                catch (Exception) { }
            }
            alarmsHash_.Clear();
            if (_alarmsCleared != null)
            {
                _alarmsCleared(this, new EventArgs());
            }
        }

        //get alarms for a given axis
        public override List<IInstanceAlarm> GetAlarms(string axisName)
        {
            Alarm[] cmds = rmiManager_.Controller.AlarmUtility.GetAxisAlarms(axisName);
            // this call updates the hash as a side effect
            return GetAlarmsList(SetAlarmHash(cmds, axisName));
        }

        private Dictionary<AlarmHashKey, IInstanceAlarm> BuildAlarmHash(Alarm[] alarms)
        {
            if (alarms == null || alarms.Length == 0) return new Dictionary<AlarmHashKey, IInstanceAlarm>();
            
            // build alarm descriptor hash
            Dictionary<AlarmHashKey, IInstanceAlarm> newHash = new Dictionary<AlarmHashKey, IInstanceAlarm>();
            AlarmHashKey key;
            foreach (Alarm alarm in alarms)
            {
                key = new AlarmHashKey(alarm.alarmSrc, alarm.alarmCode);
                if (!newHash.ContainsKey(key))
                {
                    // if an alarm node is in the pre-parsed list then get the instance version from it
                    // otherwise this alarm is not in our controller network and we create a default alarm node

                    newHash.Add(key, AlarmFactory.GetInstanceAlarm(alarm.alarmCode, alarm.alarmSrc));
                }
            }
            return newHash;
        }

        private List<IInstanceAlarm> BuildAlarmList(AlarmRecord[] alarms)
        {

            if (alarms == null || alarms.Length == 0) return new List<IInstanceAlarm>();
            
            // build alarm descriptor hash
            List<IInstanceAlarm> newHash = new List<IInstanceAlarm>();
            foreach (AlarmRecord alarm in alarms)
            {

                // if an alarm node is in the pre-parsed list then get the instance version from it
                // otherwise this alarm is not in our controller network and we create a default alarm node

                newHash.Add(AlarmFactory.GetInstanceAlarm(alarm.alarmCode, alarm.alarmSrc, alarm.timestamp));

            }
            return newHash;
        }

        private Dictionary<AlarmHashKey, IInstanceAlarm> SetAlarmHash(Alarm[] alarms, string source)
        {
            if (alarms == null)
            {
                alarms = new Alarm[0];
            }
            if (!alarmsHash_.ContainsKey(source))
            {
                // build alarm descriptor hash
                alarmsHash_.Add(source, BuildAlarmHash(alarms));
            }
            else
            {
                // build alarm descriptor hash
                alarmsHash_[source] = BuildAlarmHash(alarms);
            }
            return alarmsHash_[source];
        }


        //get alarms for a controller
        public override List<IInstanceAlarm> GetAlarms()
        {
            Alarm[] alarms = rmiManager_.Controller.AlarmManager.GetAlarms();
            // this call updates the hash as a side effect
            return GetAlarmsList(SetAlarmHash(alarms, ""));
        }

        private List<IInstanceAlarm> GetAlarmsList(Dictionary<AlarmHashKey, IInstanceAlarm> hash)
        {
            try
            {
                List<IInstanceAlarm> alarms = new List<IInstanceAlarm>();
                foreach (KeyValuePair<AlarmHashKey, IInstanceAlarm> keyValue in hash)
                {
                    alarms.Add(keyValue.Value);
                }
                return alarms;
            }
            catch 
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ReadAlarmError);
            }
            return new List<IInstanceAlarm>();
        }

        private void OnAlarm(Alarm alarm)
        {
            if (alarm != null)
            {
                string axisName = FindAlarmDevice(alarm.alarmSrc);

                // if this is a new device axis then trigger that event
                if (!axisName.Equals(""))
                {
                    if (_axisAlarm != null)
                    {
                        // a new axis connection
                        _axisAlarm(alarm.alarmSrc);
                    }
                }
                if (alarm.alarmCode == 1)
                {
                    if (_connectionError != null)
                    {
                        _connectionError();
                    }
                }
   
                if (alarmsHash_.ContainsKey(axisName))
                {
                    AlarmHashKey key = new AlarmHashKey(alarm.alarmSrc, alarm.alarmCode);
                    if (!(alarmsHash_[axisName]).ContainsKey(key))
                    {
                        (alarmsHash_[axisName]).Add(key, AlarmFactory.GetInstanceAlarm(alarm.alarmCode, alarm.alarmSrc));
                    }
                }
                else
                {
                    Dictionary<AlarmHashKey, IInstanceAlarm> newAxis = new Dictionary<AlarmHashKey, IInstanceAlarm>();
                    newAxis.Add(new AlarmHashKey(alarm.alarmSrc, alarm.alarmCode), AlarmFactory.GetInstanceAlarm(alarm.alarmCode, alarm.alarmSrc));
                    alarmsHash_.Add(axisName, newAxis);
                }
                // Do not give alarm change events out more than every two seconds
                newAlarmTimer_.Change(2000, System.Threading.Timeout.Infinite);
            }
        }

        private void PostAlarmEvent(object state)
        {
            newAlarmTimer_.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            if (_alarmsChanged != null)
            {
                _alarmsChanged(this, new EventArgs());
            }
        }

        private void OnAlarmsCleared(AlarmCleared alarmEvent)
        {
            string axisName = FindAlarmDevice(alarmEvent.alarmSrc);
            if (alarmsHash_.ContainsKey(axisName) &&
                (alarmsHash_[axisName]).ContainsKey(new AlarmHashKey(alarmEvent.alarmSrc, alarmEvent.alarmCode)))
            {
                (alarmsHash_[axisName]).Remove(new AlarmHashKey(alarmEvent.alarmSrc, alarmEvent.alarmCode));
            }
            alarmClearedTimer_.Change(2000, System.Threading.Timeout.Infinite);
        }

        private void PostClearedEvent(object state)
        {
            alarmClearedTimer_.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            if (_alarmsCleared != null)
            {
                _alarmsCleared(this, new EventArgs());
            }
        }

        private string FindAlarmDevice(string alarmSource)
        {
            List<string> axes = new List<string>(axes_ ?? new string[0]);

            if (axes.Contains(alarmSource))
            {
                return alarmSource;
            }
            return "";
        }

        public override void ClearAlarms()
        {
            try
            {
                rmiManager_.Controller.AlarmManager.ClearAllAlarms();

                // clearing the axis alarms does not stop the alarm about telling us why drive timed out
                // so we clear those alarms and manually update our internal hash here
                GetAlarms();
                if (axes_ == null) return;

                foreach (string axisName in axes_)
                {
                    GetAlarms(axisName);
                }
            }
            catch
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ClearAlarmError);
            }
        }

        public override void ClearAlarmHistory()
        {
        }

        public override bool HasAlarms(string axisName)
        {
            try
            {
                if (alarmsHash_.ContainsKey(axisName))
                {
                    return alarmsHash_[axisName].Count > 0;
                }
            }
            catch
            {
                // do nothing - false indicates we don't have an alarm hash or there are no alarms
            }
            return false;
        }


        public override List<IInstanceAlarm> GetHistory(string axisName)
        {
            try
            {
                return BuildAlarmList(rmiManager_.Controller.AlarmUtility.GetAlarmHistory(axisName));
            }
            catch
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ReadHistoryAlarmError);
            }
            // default
            return new List<IInstanceAlarm>();
        }

        public override List<IInstanceAlarm> GetControllerAlarms()
        {
            Alarm[] alarms = rmiManager_.Controller.AlarmManager.GetAlarms();
            if (alarms == null)
            {
                return new List<IInstanceAlarm>();
            }
            List<Alarm> cmds = new List<Alarm>();
            foreach (Alarm alarm in alarms)
            {
                cmds.Add(alarm);
            }
            // NOTE - the hash is not updated here.
            return GetAlarmsList(BuildAlarmHash(cmds.ToArray()));
        }

        public override bool ControllerHasAlarms()
        {
            if (alarmsHash_.ContainsKey("") && alarmsHash_[""].Count > 0)
            {
                return true;
            }
            return false;
        }

        public override List<IInstanceAlarm> GetControllerHistory()
        {
            try
            {
                AlarmRecord[] alarms = rmiManager_.Controller.AlarmUtility.GetAlarmHistory();
                if (alarms == null)
                {
                    return new List<IInstanceAlarm>();
                }
                List<AlarmRecord> cmds = new List<AlarmRecord>();
                foreach (AlarmRecord alarm in alarms)
                {
                    cmds.Add(alarm);
                }
                return BuildAlarmList(cmds.ToArray());
            }
            catch
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ReadHistoryAlarmError);
            }
            // default
            return new List<IInstanceAlarm>();
        }

        public override void ResetServoNet()
        {
            try
            {
                ((AlarmManager)rmiManager_.Controller.AlarmManager).ResetServoNet(30000); // Maximum wait time  30 seconds
            }
            catch
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ServoNetError);
            }
        }

    }
}
