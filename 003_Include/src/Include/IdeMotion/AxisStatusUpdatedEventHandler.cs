namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Event handler for terminal and op status updates
    /// </summary>
    public delegate void AxisStatusUpdatedEventHandler();
}
