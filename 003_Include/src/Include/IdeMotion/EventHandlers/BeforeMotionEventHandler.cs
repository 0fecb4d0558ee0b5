namespace Ixbeza.IEC61131.IdeMotion.TestMove
{
    /// <summary>
    /// EventHandler that is fired just before moves start as they are
    /// changed to the current state
    /// </summary>
    public delegate void BeforeMotionEventHandler(object sender, TestMoveEventArgs e);
}
