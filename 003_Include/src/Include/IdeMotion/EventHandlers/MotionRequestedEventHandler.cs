namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// EventHandler for when a move is requested by the user.
    /// This is used as a notification, the motion will be performed
    /// after a call to runMove
    /// </summary>
    public delegate void MotionRequestedEventHandler(
    object sender, MotionEventArgs e);
}
