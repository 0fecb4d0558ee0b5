namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Interface containing Tuning events.
    /// </summary>
    public interface ITuningEvents
    {
        /// <summary>
        /// Event occurs when buffer is full.
        /// </summary>
        event BufferFullEventHandler BufferFull;

        /// <summary>
        /// Event occurs when a log is written in Tuning Mode
        /// </summary>
        event SaveLogEventHandler ExecuteSaveLog;
    }
}
