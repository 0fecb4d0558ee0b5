namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Event handler for the buffer receiving new data
    /// </summary>
    public delegate void BufferFullEventHandler(object sender);
}
