namespace Ixbeza.IEC61131.IdeMotion.TestMove
{
    /// <summary>
    /// Test move event interface.
    /// </summary>
    public interface ITestMoveEvents
    {
        /// <summary>
        /// Event is called when a move is completed
        /// </summary>
        event MoveCompleteEventHandler MoveComplete;

        /// <summary>
        /// Event is called when a move is stopped during movement
        /// </summary>
        event MoveStoppedEventHandler MoveStopped;

        /// <summary>
        /// Event is called when a move starts
        /// </summary>
        event MoveStartedEventHandler MoveStarted;
    }
}
