namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// Immutable record of one alarm occurrence. It pairs an IAlarm definition with the timestamp
    /// and source strings of that occurrence, all set once in the constructor.
    /// </summary>
    class InstanceAlarm : IInstanceAlarm
    {
        IAlarm alarm_;
        string timeStamp_;
        string source_;

        public InstanceAlarm(IAlarm alarm, string timeStamp, string source)
        {
            alarm_ = alarm;
            timeStamp_ = timeStamp;            
            source_ = source;
        }

        #region IInstanceAlarm Members

        public IAlarm Alarm
        {
            get { return alarm_; }
        }

        public string Timestamp
        {
            get { return timeStamp_; }

        }

        public string Source
        {
            get { return source_; }            
        }

        #endregion
    }
}
