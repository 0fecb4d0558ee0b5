/*
 * Test move manager whose overrides do nothing. EnqueueMove and StopMove return false,
 * MovesEnqueued returns 0, and StopAllMotion and MoveCollectionSetup have empty bodies. It
 * declares the ITestMoveEvents events so it can be used where that interface is required.
 */
using Ixbeza.IEC61131.IdeMotion.TestMove;

namespace Ixbeza.IEC61131.IdeMotion.TestMove
{
    class NullTestMoveManager : TestMoveManager, ITestMoveEvents
    {
        public event MoveCompleteEventHandler MoveComplete;
        public event MoveStoppedEventHandler MoveStopped;
        public event MoveStartedEventHandler MoveStarted;

        public override bool EnqueueMove(MoveData data, string axisName)
        {
            return false;
        }

        public override bool StopMove(string axisName)
        {
            return false;
        }

        public override void StopAllMotion()
        {
        }

        public override int MovesEnqueued(string axisName)
        {
            return 0;
        }

        public override void MoveCollectionSetup(string axisName)
        {
        }
    }
}
