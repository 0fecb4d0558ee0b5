namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Interface class containing IO events.
    /// </summary>
    public interface IIoEvents
    {
        /// <summary>
        /// Event is called when a digital input state has been changed
        /// automatically using the FeedbackThread.
        /// </summary>
        event DigitalInputStateChangedEventHandler DigitalInputStateChanged;
        /// <summary>
        /// Event is called when a digital output state has been changed
        /// using the SetDigitalOutput method
        /// </summary>
        event DigitalOutputStateChangedEventHandler DigitalOutputStateChanged;

        /// <summary>
        /// Event is called when a Led State has changed
        /// </summary>
        event LedStateChangedEventHandler LedStateChanged;
    }
}
