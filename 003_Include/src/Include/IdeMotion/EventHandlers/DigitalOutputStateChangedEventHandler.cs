namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// EventHandler for Digital Output state change
    /// </summary>
    public delegate void DigitalOutputStateChangedEventHandler(
    object sender, IoStateChangeEventArgs e);
}
