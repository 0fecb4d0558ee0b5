namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Interface class containing IO events for Axis.
    /// </summary>
    public interface IIdeAxisEvents
    {
        /// <summary>
        /// Event is called after axis feedback has been updated
        /// </summary>
        event FeedbackUpdatedEventHandler FeedbackUpdated;

        /// <summary>
        /// This event is only called after a call to AxisManager.SubscribeToStatusUpdates
        /// </summary>
        event AxisStatusUpdatedEventHandler AxisStatusUpdated;

        /// <summary>
        /// Event is called when subscribe axis IO events is being performed from the primary
        /// HMI
        /// </summary>
        event SubscribeAxisEventHandler SubscribeAxisIoEvents;

        /// <summary>
        /// Event is called when unsubscribe axis IO events is being performed from the primary
        /// HMI
        /// </summary>
        event UnsubscribeAxisEventHandler UnsubscribeAxisIoEvents;
    }
}
