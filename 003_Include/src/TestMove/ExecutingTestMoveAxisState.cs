/*
 * Axis state used while test moves run. It keeps a FIFO queue of requested moves and hands them
 * out one at a time. Asking for the next move on an empty queue, or clearing the queue, raises
 * MotionComplete. The owning axis state uses that event to switch back to inert, and IsMoving
 * reports true throughout.
 */
using System;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.IdeMotion.TestMove
{
    class ExecutingTestMoveAxisState : IAxisMotionState
    {
        public event MotionCompleteEventHandler MotionComplete;
        public Queue<MoveData> moveQueue_;

        public ExecutingTestMoveAxisState()
        {
            moveQueue_ = new Queue<MoveData>();
        }

        public void AddMoveRequest(MoveData move)
        {
            moveQueue_.Enqueue(move);
            Console.WriteLine("Move Request Added...");
        }

        /// <summary>
        /// An empty queue both returns null and raises MotionComplete, so the call that finds
        /// nothing left also ends the executing state.
        /// </summary>
        public MoveData NextMoveRequest()
        {
            if (moveQueue_.Count == 0)
            {
                if (MotionComplete != null)
                {
                    MotionComplete(this, new EventArgs());
                }
                return null;
            }
            else
            {
                return moveQueue_.Dequeue();
            }
        }

        /// <summary>
        /// Clearing always raises MotionComplete, even when the queue was already empty.
        /// </summary>
        public bool ClearMoves()
        {
            moveQueue_.Clear();
            if (MotionComplete != null)
            {
                MotionComplete(this, new EventArgs());
            }
            Console.WriteLine("Move Queue Cleared...");
            return true;
        }

        public int MovesEnqueued()
        {
            return moveQueue_.Count;
        }

        public bool IsMoving()
        {
            return true;
        }
    }
}
