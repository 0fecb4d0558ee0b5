namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Event handler for a new axis alarm event, return the
    /// name of the axis in error
    /// </summary>
    public delegate void NewAxisAlarmEventHandler(string axisName);
}
