/*
 * Tracks one axis's motion state by switching between two state objects: an inert one and a
 * test-move executing one. A move request sent to the inert state raises MotionRequested, which
 * queues the move on the executing state and makes it current. When the executing state reports
 * MotionComplete, the axis returns to inert. Each switch raises StateChange with this axis's name
 * and this object, so listeners can read the new MotionState.
 */
using System;
using Ixbeza.IEC61131.IdeMotion.TestMove;

namespace Ixbeza.IEC61131.IdeMotion
{
    class OnlineAxisState : IAxisState
    {
        InertAxisState inertAxis_;
        ExecutingTestMoveAxisState testMoveExecutingAxis_;
        IAxisMotionState currentState_;
        string axisName_;

        public OnlineAxisState(string axisName)
        {
            inertAxis_ = new InertAxisState();
            inertAxis_.MotionRequested += OnMotionRequested;
            testMoveExecutingAxis_ = new ExecutingTestMoveAxisState();
            testMoveExecutingAxis_.MotionComplete += OnMotionComplete;
            currentState_ = inertAxis_;
            axisName_ = axisName;
        }

        private void OnMotionComplete(object sender, EventArgs e)
        {
            currentState_ = inertAxis_;
            if (StateChange != null)
            {
                StateChange(this, new AxisStateChangedEventArgs(axisName_, this));
            }
        }

        /// <summary>
        /// The move is queued before the state switch and the event, so a StateChange handler
        /// already sees MotionState holding at least one move.
        /// </summary>
        private void OnMotionRequested(object sender, MotionEventArgs e)
        {
            testMoveExecutingAxis_.AddMoveRequest(e.Data);
            currentState_ = testMoveExecutingAxis_;
            if (StateChange != null)
            {
                StateChange(this, new AxisStateChangedEventArgs(axisName_, this));
            }
        }

        public IAxisMotionState MotionState
        {
            get { return currentState_; }
        }

        public string AxisName
        {
            get { return axisName_; }
        }

        public event StateChangeEventHandler StateChange;
    }
}
