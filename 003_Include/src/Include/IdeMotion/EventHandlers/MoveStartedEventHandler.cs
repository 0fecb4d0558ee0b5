namespace Ixbeza.IEC61131.IdeMotion.TestMove
{
    /// <summary>
    /// Event handler for a test move start 
    /// </summary>
    public delegate void MoveStartedEventHandler(object sender, TestMoveEventArgs e);
}
