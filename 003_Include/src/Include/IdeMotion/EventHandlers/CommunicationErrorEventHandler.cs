namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Creates EventHandler for Communication Errors (RMI error)
    /// </summary>
    public delegate void CommmunicationErrorEventHandler(string message);
}
