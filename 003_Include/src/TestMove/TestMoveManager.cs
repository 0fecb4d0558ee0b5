/*
 * Runs test moves for axes. Moves are queued on an axis's motion state, and once the axis state
 * machine reports ExecutingTestMoveAxisState the manager registers a segment handler and starts
 * the first queued move. Each segment event of type -1 or 3 then starts the next queued move, or
 * raises MoveComplete when the queue is empty, so the moves run one after another.
 * MoveCollectionSetup must be called for an axis before its queue will start. StopMove aborts the
 * axis, detaches both handlers and clears its queue, and a derived manager sends non-linear moves
 * as rotary moves.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Ixbeza.IEC61131.RMI;
using Ixbeza.IEC61131.RMI.Modules;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.IdeMotion.TestMove
{
    /// <summary>
    /// Base contract; every member of the online implementation reaches the controller through
    /// rmiManager_, which SetRmiManager must supply first.
    /// </summary>
    public abstract class TestMoveManager
    {
        protected IIdeRmiManager rmiManager_;
        public abstract bool EnqueueMove(MoveData data, string axisName);
        public abstract bool StopMove(string axisName);
        public abstract void MoveCollectionSetup(string axisName);
        public abstract void StopAllMotion();
        public abstract int MovesEnqueued(string axisName);
        internal virtual void SetRmiManager(IIdeRmiManager rmiManager)
        {
            rmiManager_ = rmiManager;
        }
    }
    public class OnlineTestMoveManager : TestMoveManager, ITestMoveEvents
    {
        public event MoveCompleteEventHandler MoveComplete;
        /// <summary>
        /// The manager appends the controller id of each move it starts here.
        /// </summary>
        protected List<UInt64> executingMoves_;
        /// <summary>
        /// Kept as one delegate instance so the -= in StopMove removes exactly the handler that
        /// MoveCollectionSetup added.
        /// </summary>
        private StateChangeEventHandler stateHandler_;
        public event MoveStoppedEventHandler MoveStopped;
        public event MoveStartedEventHandler MoveStarted;
        public OnlineTestMoveManager()
            : base()
        {
            executingMoves_ = new List<ulong>();
            stateHandler_ = new StateChangeEventHandler(OnAxisStateChange);
        }
        /// <summary>
        /// Returns false without queueing when the axis is not enabled. Queueing alone does not
        /// start motion; motion begins on the state change handled by OnAxisStateChange.
        /// </summary>
        public override bool EnqueueMove(MoveData data, string axisName)
        {
            IAxisState axisState = rmiManager_.GetAxisManager().GetAxisStateMachine(axisName);

            if (!rmiManager_.GetAxisManager().Enabled(axisName))
            {
                return false;
            }

            axisState.MotionState.AddMoveRequest(data);
            return true;
        }
        /// <summary>
        /// Each call attaches the handler again, so calling this twice for one axis makes every
        /// state change pull and start two queued moves.
        /// </summary>
        public override void MoveCollectionSetup(string axisName)
        {
            IAxisState axisState = rmiManager_.GetAxisManager().GetAxisStateMachine(axisName);

            axisState.StateChange += stateHandler_;
        }
        /// <summary>
        /// Stops only the axes whose motion state reports moving; a null list is ignored.
        /// </summary>
        public override void StopAllMotion()
        {
            List<IAxisState> axes = rmiManager_.GetAxisManager().GetAxesStates();
            if (axes != null)
                foreach (IAxisState axis in axes)
                {
                    if (axis.MotionState.IsMoving()) StopMove(axis.AxisName);
                }
        }
        /// <summary>
        /// Returns false only when Abort or detaching the state handler throws. A failure removing
        /// the segment handler is ignored, and the finally block clears the queue in every case.
        /// </summary>
        public override bool StopMove(string axisName)
        {
            bool aborted = true;
            IAxisState axisState = rmiManager_.GetAxisManager().GetAxisStateMachine(axisName);
            
            try
            {                
                rmiManager_.Controller.AxisGroup.Abort(axisName);

                axisState.StateChange -= stateHandler_;
            }
            catch
            {
                aborted = false;
            }
            try
            {
                rmiManager_.Controller.AxisGroup.RemoveSegmentEventHandler(OnSegment, axisName);
            }
            catch { }
            finally
            {
                rmiManager_.GetAxisManager().GetAxisStateMachine(axisName).MotionState.ClearMoves();
            }
            return aborted;
        }
        
        private void OnAxisStateChange(object sender, AxisStateChangedEventArgs e)
        {
            // Hack to get around a bug in the current RMI driver(08/06/12)
            // The reason that the controller could be null at this point is that we lost connection and our custom
            // handlers for axisChange events are still registered and are processed
            if (rmiManager_.Controller != null)
            {
                // Reacting to the executing state is what starts the queue: the segment handler is
                // registered here so that each finished segment pulls the next move.
                if (e.AxisState.MotionState is ExecutingTestMoveAxisState)
                {
                    rmiManager_.Controller.AxisGroup.RemoveSegmentEventHandler(OnSegment, e.AxisName); // once per axis, not once per batch of moves
                    rmiManager_.Controller.AxisGroup.AddSegmentEventHandler(OnSegment, e.AxisName);

                    // Start the loop that causes move requests in the motion queue get executed
                    MoveData mdata = e.AxisState.MotionState.NextMoveRequest();

                    if (mdata != null)
                    {
                        ExecuteMove(mdata, e.AxisName);
                    }
                    if (MoveStarted != null)
                    {
                        MoveStarted(this, new TestMoveEventArgs(e.AxisName));
                    }
                }
                else if (e.AxisState.MotionState is InertAxisState)
                {
                    // This is to catch a stop of a motion when it is state is still in ExectutingMotion
                    if (MoveStopped != null)
                    {
                        MoveStopped(this, new TestMoveEventArgs(e.AxisName));
                    }
                }
            }
        }
        /// <summary>
        /// The event's axisGroup is used as the axis name. Only event types -1 and 3 advance the
        /// queue; all other types are ignored.
        /// </summary>
        private void OnSegment(SegmentEvent segmentEvent)
        {
            IAxisState axisState = rmiManager_.GetAxisManager().GetAxisStateMachine(segmentEvent.axisGroup);
            switch (segmentEvent.eventType)
            {                
                case -1:
                case 3:
                    {
                        MoveData mdata = axisState.MotionState.NextMoveRequest();
                        if (mdata != null)
                        {
                            ExecuteMove(mdata, segmentEvent.axisGroup);
                        }
                        else if (MoveComplete != null)
                        {
                            MoveComplete(this, new TestMoveEventArgs(segmentEvent.axisGroup));
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// The delay sleeps on the thread that delivered the state or segment event, before the
        /// move command is sent. The single target position goes out as a one-element array, and
        /// Acceleration is passed for both acceleration arguments.
        /// </summary>
        protected virtual void ExecuteMove(MoveData data, string axisName)
        {
            try
            {
                //Execute a Move
                if (data.DelayTime > 0)
                {
                    Thread.Sleep(data.DelayTime);
                }
                UInt64 linmoveId = rmiManager_.Controller.LinearMove.MoveLinear(axisName,
                    new double[1] { data.Position }, data.Speed, data.Acceleration, data.Acceleration);
                executingMoves_.Add(linmoveId);
            }
            catch (Exception exc)
            {
                HandleExecuteMoveException(exc, axisName);
            }
        }
        /// <summary>
        /// Raises MoveStopped and empties the axis queue first. When the message matches exactly,
        /// it then throws AxisInUseException, which propagates out to the event handler that called
        /// ExecuteMove; otherwise it reports a test move failure.
        /// </summary>
        protected void HandleExecuteMoveException(Exception exc, string axisName)
        {
            if (MoveStopped != null)
            {
                MoveStopped(this, new TestMoveEventArgs(axisName));
            }
            rmiManager_.GetAxisManager().GetAxisStateMachine(axisName).MotionState.ClearMoves();
            if (exc.Message.Equals("One or more axes are in use by another group"))
            {
                throw new AxisInUseException(axisName, exc.Message);
            }
            else
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.TestMoveFailed);
            }
        }
        public override int MovesEnqueued(string axisName)
        {
            return rmiManager_.GetAxisManager().GetAxisStateMachine(axisName).MotionState.MovesEnqueued();
        }
    }
    //derived class in order to deal with some of the hacks in the way we currently handle rotary diagnostics and testmoves
    public class OnlineTestMoveManagerWithRotary : OnlineTestMoveManager
    {
        /// <summary>
        /// Linear moves use the base path. For rotary moves the count of whole cycles is Distance /
        /// MachineCycle truncated toward zero, and the remainder is Position minus that many
        /// cycles: with Distance 750, Position 750 and MachineCycle 360 the count is 2 and the
        /// remainder is 30. The count is sent as its absolute value, and the sign travels in
        /// direction, which is 2 for a positive move and 3 otherwise.
        /// </summary>
        protected override void ExecuteMove(MoveData data, string axisName) 
        {
            if (data.IsLinear)
            {
                base.ExecuteMove(data, axisName);
            }
            else 
            {
                try 
                {
                    if (data.DelayTime > 0)
                    {
                        System.Threading.Thread.Sleep(data.DelayTime);
                    }
                    short direction = (short)(data.IsPositive ? 2 : 3);
                    int distToCover = (int)(data.Distance / data.MachineCycle);
                    float remDistToCover = (float)(data.Position - (distToCover * data.MachineCycle));
                    UInt64 rotaryMoveId = rmiManager_.Controller.RotaryMove.MoveRotary(axisName, direction, Math.Abs(distToCover),
                        remDistToCover, data.Speed, data.Acceleration, data.Acceleration);
                    executingMoves_.Add(rotaryMoveId);
                }
                catch (Exception exc) 
                {
                    HandleExecuteMoveException(exc, axisName);
                }
            }
        }
    }
}
