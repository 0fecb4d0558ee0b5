namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Creates a delegate for StateChange Event
    /// </summary>
    public delegate void StateChangeEventHandler(object sender, AxisStateChangedEventArgs e);
}
