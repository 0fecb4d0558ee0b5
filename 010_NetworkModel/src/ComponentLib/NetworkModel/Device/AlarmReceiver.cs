/*
 * Describes one alarm occurrence as the alarm itself plus its source and timestamp, both as text.
 */
namespace Ixbeza.IEC61131.NetworkModel {
    public interface IInstanceAlarm {
        IAlarm Alarm { get; }
        string Source { get; }
        string Timestamp { get; }
    }
}
