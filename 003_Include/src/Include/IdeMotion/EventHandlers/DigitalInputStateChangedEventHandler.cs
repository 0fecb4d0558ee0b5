namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// EventHandler for Digital Input state change
    /// </summary>
    public delegate void DigitalInputStateChangedEventHandler(
    object sender, IoStateChangeEventArgs e);
}
