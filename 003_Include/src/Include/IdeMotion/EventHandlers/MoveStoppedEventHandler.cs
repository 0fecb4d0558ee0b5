namespace Ixbeza.IEC61131.IdeMotion.TestMove
{
    /// <summary>
    /// Event handler for a testmove being stopped during movement
    /// </summary>
    public delegate void MoveStoppedEventHandler(object sender, TestMoveEventArgs e);
}
