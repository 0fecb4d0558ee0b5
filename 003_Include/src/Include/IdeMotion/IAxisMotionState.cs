namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Interface defining motion request methods.  This class is 
    /// used in OperationalState and MovingState to retrieve move 
    /// request objects and check moves state.
    /// </summary>
    public interface IAxisMotionState
    {
        /// <summary>
        /// Adds a motion request to its move queue.
        /// </summary>
        /// <param name="move">A MoveData object containing all
        /// move parameters</param>
        void AddMoveRequest(MoveData move);

        /// <summary>
        /// Return the next motion request
        /// </summary>
        /// <returns>MoveData object</returns>
        MoveData NextMoveRequest();

        /// <summary>
        /// Clears moves from the queue.
        /// </summary>
        /// <returns>True on success, false on failure to clear the queue.</returns>
        bool ClearMoves();

        /// <summary>
        /// Gets the number of queued moves.
        /// </summary>
        /// <returns>Int of number of queued moves.</returns>
        int MovesEnqueued();

        /// <summary>
        /// Checks if any moves are being processed.
        /// </summary>
        /// <returns>Boolean value of busy</returns>
        bool IsMoving();
    }
}
