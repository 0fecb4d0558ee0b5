namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Event handler for a connection error with controller
    /// </summary>
    public delegate void ConnectionErrorAlarmEventHandler();
}
