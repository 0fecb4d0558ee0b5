namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// EventHandler for LED state change
    /// </summary>
    public delegate void LedStateChangedEventHandler(object sender, IoStateChangeEventArgs e);
}
