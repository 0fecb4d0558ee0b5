namespace Ixbeza.IEC61131.IdeMotion.TestMove
{
    /// <summary>
    /// EventHandler that is fired after motion has stopped and just before
    /// the MoveComplete or MoveStopped events
    /// </summary>
    /// <param name="e">TestMoveEventArgs e</param>
    public delegate void AfterMotionEventHandler(object sender, TestMoveEventArgs e);
}
