namespace Ixbeza.IEC61131.IdeMotion.Communication
{
    /// <summary>
    /// EventHandler for UpdateDeviceFailure event
    /// </summary>
    public delegate void ControllerUpdateDeviceFailureEventHandler(
    object sender, CommunicationErrorEventArgs e);
}
