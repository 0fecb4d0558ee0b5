namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Creates EventHandler for non-fatal errors that get passed on
    /// from RMI but that on't throw a CommunicationError
    /// </summary>
    public delegate void ErrorReceivedEventHandler(string message);
}
