namespace Ixbeza.IEC61131.IdeMotion.TestMove
{
    /// <summary>
    /// Event handler for a testmove completion
    /// </summary>
    public delegate void MoveCompleteEventHandler(object sender, TestMoveEventArgs e);
}
