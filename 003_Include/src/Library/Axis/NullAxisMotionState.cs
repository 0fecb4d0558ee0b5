/*
 * Provides an axis state that holds no moves. Moves added to it are dropped, the queue always
 * reads empty, the axis never moves, and MotionState returns this same object.
 */
namespace Ixbeza.IEC61131.IdeMotion
{
    class NullAxisMotionState : IAxisMotionState, IAxisState
    {
        public string AxisName { get { return ""; } }

        public IAxisMotionState MotionState { get { return this; } }

        /// <summary>
        /// Handlers are discarded, so subscribers never receive state changes.
        /// </summary>
        public event StateChangeEventHandler StateChange { add { } remove { } }

        public void AddMoveRequest(MoveData move)
        {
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
