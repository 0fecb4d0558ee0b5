namespace Ixbeza.IEC61131.IdeMotion.Communication
{
    /// <summary>
    /// Interface exposing all controller system events.
    /// </summary>
    public interface IControllerSystemEvents
    {
        /// <summary>
        /// Event mirroring the controller subscribe diagnostics response
        /// </summary>
        event DiagnosticsChangedEventHandler DiagnosticsChanged;
    }
}
