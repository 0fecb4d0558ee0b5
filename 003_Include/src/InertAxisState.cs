/*
 * Axis state used when no motion is under way. It queues nothing: it reports no moves, no motion
 * and a successful clear. It passes each move request out through the MotionRequested event, so
 * the owner can switch to an executing state.
 */
namespace Ixbeza.IEC61131.IdeMotion
{
    class InertAxisState : IAxisMotionState
    {
        public event MotionRequestedEventHandler MotionRequested;

        public InertAxisState()
        {
        }

        /// <summary>
        /// With no subscriber the move is dropped silently.
        /// </summary>
        public void AddMoveRequest(MoveData move)
        {
            if (MotionRequested != null)
            {
                MotionRequested(this, new MotionEventArgs(move));
            }
        }

        public MoveData NextMoveRequest()
        {
            return null;
        }

        public bool ClearMoves()
        {
            return true;
        }

        public int MovesEnqueued()
        {
            return 0;
        }

        public bool IsMoving()
        {
            return false;
        }
    }
}
