namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// AxisState inplements StateChange delegates and handles all
    /// axes state changes
    /// </summary>
    public interface IAxisState
    {
        /// <summary>
        /// Gets the name of the axis which the state belongs to.
        /// </summary>
        string AxisName { get; }

        /// <summary>
        /// Gets the class used to add motion requests to the queue.
        /// </summary>
        IAxisMotionState MotionState { get; }

        /// <summary>
        /// Creates delegate for StateChange event.  This event is 
        /// fired by any state method that starts a thread (by request)
        /// for testmove processing.
        /// </summary>
        event StateChangeEventHandler StateChange;
    }
}
