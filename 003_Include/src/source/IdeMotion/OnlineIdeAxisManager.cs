/*
 * Tracks the axes of a connected controller and streams feedback for one axis at a time.
 * ResetAxisStateHash must run first: it fills three dictionaries keyed by axis name (state
 * machine, enabled flag, latest feedback), and the other methods read them.
 * SubscribeToAxisFeedbackEvents takes a one-slot semaphore and starts a thread that registers
 * controller callbacks and then waits on an auto-reset event. UnsubscribeToAxisFeedbackEvents sets
 * that event, and the thread then removes its callbacks and gives the semaphore back. OnAxisData
 * and OnAxisStatus are those callbacks: they update the dictionaries, raise the change events and
 * wake a pending Enable.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using Ixbeza.IEC61131.RMI.Modules;

namespace Ixbeza.IEC61131.IdeMotion
{
    internal class OnlineIdeAxisManager : IdeAxisManager, IIdeAxisEvents
    {
        private Thread feedbackThread_ = null;
        /// <summary>
        /// A one-slot gate, held from a successful subscribe until the feedback thread
        /// unsubscribes, so only one axis streams feedback at a time.
        /// </summary>
        private Semaphore subscribeEventsSemaphore_;
        /// <summary>
        /// An auto-reset signal that tells the waiting feedback thread to unsubscribe; one Set
        /// wakes a single wait and then clears itself.
        /// </summary>
        private EventWaitHandle unsubscribeEventWait_;
        private Dictionary<string, OnlineAxisState> axisStateMachineHash_ = null;
        private Dictionary<string, bool> axisStatusHash_ = null;
        /// <summary>
        /// Created afresh by each Enable call; OnAxisStatus releases it when the requested axis
        /// reports enabled.
        /// </summary>
        private Semaphore axisEnabledSemaphore_ = null;
        private Dictionary<string, AxisFeedbackData> latestFeedbackHash_ = new Dictionary<string, AxisFeedbackData>();
        /// <summary>
        /// The same instance is passed when the status handler is registered and when it is
        /// removed, with the five flags set in the constructor.
        /// </summary>
        private AxisStatus mask_ = null;

        /// <summary>
        /// Name of the axis whose enable confirmation Enable is waiting for; empty when no request
        /// is pending.
        /// </summary>
        private string enableAxisRequested_ = "";

        public event FeedbackUpdatedEventHandler FeedbackUpdated = null;
        public event AxisStatusUpdatedEventHandler AxisStatusUpdated = null;
        public event SubscribeAxisEventHandler SubscribeAxisIoEvents = null;
        public event UnsubscribeAxisEventHandler UnsubscribeAxisIoEvents = null;

        public OnlineIdeAxisManager() : base()
        {
            mask_ = new AxisStatus();
            mask_.enabled = true;
            mask_.fault = true;
            mask_.warning = true;
            mask_.moving = true;
            mask_.onTarget = true;

            subscribeEventsSemaphore_ = new Semaphore(1, 1);
            unsubscribeEventWait_ = new EventWaitHandle(false, EventResetMode.AutoReset);
        }

        #region Public Member Functions

        /// <summary>
        /// An unknown name gets a new feedback object for that name, not null, so callers can read
        /// it without a null check; that object is not stored.
        /// </summary>
        public override AxisFeedbackData LatestFeedback(string axisName)
        {
            if (latestFeedbackHash_.ContainsKey(axisName))
            {
                return latestFeedbackHash_[axisName];
            }
            else
            {
                return new AxisFeedbackData(axisName);
            }
        }

        /// <summary>
        /// Waits up to 7000 ms for the gate. If it gets the gate, a new thread subscribes the axis.
        /// If not, an earlier subscription still holds the gate: a live thread is told to
        /// unsubscribe and is joined, and for a finished thread the slot is simply released. Either
        /// way this call starts no thread, so the caller has to subscribe again.
        /// </summary>
        public override void SubscribeToAxisFeedbackEvents(string axisName)
        {
            if (subscribeEventsSemaphore_.WaitOne(7000, false))
            {
                // Clears any signal left over, for example from an unsubscribe made while no
                // thread was waiting, so the new thread blocks as intended.
                unsubscribeEventWait_.Reset();
                feedbackThread_ = new Thread(() => { StartFeedback(axisName); });
                feedbackThread_.Name = "Axis Feedback Thread";
                feedbackThread_.Start();
            }
            else if (feedbackThread_ != null)
            {
                if (feedbackThread_.IsAlive)
                {
                    ReleaseUnsubscribeEventsSemaphore();
                }
                else
                {
                    ReleaseSubscribeEventsSemaphore();
                }
            }
        }

        /// <summary>
        /// Runs on the feedback thread and subscribes only if the controller currently lists this
        /// exact name. Any exception while listing or subscribing leaves axisNameFound null and is
        /// treated as not found.
        /// </summary>
        private void StartFeedback(string axisName)
        {
            string axisNameFound = null;
            try
            {
                string[] axisNames = null;
                rmiManager_.Controller.AxisManager.GetAxes(out axisNames);
                if (axisNames != null)
                {
                    foreach (var foundAxisName in axisNames)
                    {
                        if (axisName.Equals(foundAxisName))
                        {
                            SubscribeAxisEvents(axisName);
                            axisNameFound = axisName;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Not found: the gate is returned here because no unsubscribe will follow for this
            // thread.
            if (axisNameFound == null)
            {
                ReleaseSubscribeEventsSemaphore();
                return;
            }

            try
            {
                // Blocks until UnsubscribeToAxisFeedbackEvents sets the event;
                // UnsubscribeAxisEvents then removes the handlers and releases the gate.
                unsubscribeEventWait_.WaitOne();
                UnsubscribeAxisEvents(axisName);
            }
            catch
            {
            }		
        }

        /// <summary>
        /// Sets the event and joins the feedback thread for up to 45000 ms, so when the join
        /// finishes in time, the callbacks have been removed and the gate is free.
        /// </summary>
        public override void UnsubscribeToAxisFeedbackEvents()
        {
            ReleaseUnsubscribeEventsSemaphore();
        }

        /// <summary>
        /// Indexes the feedback dictionary directly, so the axis must already have an entry, which
        /// ResetAxisStateHash or SubscribeAxisEvents provides. The stored object is updated in
        /// place.
        /// </summary>
        public void OnAxisData(AxisDataEvent axisData)
        {
            latestFeedbackHash_[axisData.axis].Position = axisData.data.pos;
            latestFeedbackHash_[axisData.axis].Velocity = axisData.data.vel;
            latestFeedbackHash_[axisData.axis].Torque = axisData.data.trq;
            latestFeedbackHash_[axisData.axis].PositionError = axisData.data.posErr;
            if (FeedbackUpdated != null)
            {
                FeedbackUpdated();
            }
        }

        /// <summary>
        /// Records the enabled flag only for axes already known. When the axis that Enable is
        /// waiting on reports enabled, it clears the request and releases Enable's semaphore so
        /// Enable returns before its timeout.
        /// </summary>
        public void OnAxisStatus(AxisStatusEvent axisStatus)
        {
            if (axisStatusHash_.ContainsKey(axisStatus.axis))
            {
                axisStatusHash_[axisStatus.axis] = axisStatus.status.enabled;
            }

            if (axisStatus.status.enabled &&
                axisStatus.axis.Equals(enableAxisRequested_))
            {
                enableAxisRequested_ = "";
                ReleaseAxisEnabledSemaphore();
            }

            if (AxisStatusUpdated != null)
            {
                AxisStatusUpdated();
            }
        }

        /// <summary>
        /// While the manager is available and the axis is inert, it answers from the cached enabled
        /// flag. For any other state, or during a log operation, it answers true. An unknown axis
        /// or an exception in the lookup gives false.
        /// </summary>
        public override bool Enabled(string axisName)
        {
            if (AxisFound(axisName))
            {
                try
                {
                    if ((rmiManager_.IsAvailable()) && 
                    (axisStateMachineHash_[axisName].MotionState is InertAxisState))
                    {
                        return axisStatusHash_[axisName];
                    }
                    return true;
                }
                catch { }
            }
            return false;
        }

        public override bool CanBeEnabledDisabled(string axisName)
        {
            // Exceptions from the lookups are swallowed and lead to false.
            try {
			if (AxisFound(axisName)) {
				if ((axisStateMachineHash_[axisName].MotionState is InertAxisState)){
                // 状態がInertだった場合は有効/無効を切り替えできる
                return true;
				}
			}
            }
            catch { }
            
            // 状態がmotionだった場合はやらない
			return false;   
		}

        /// <summary>
        /// Throws ServoHasNoPowerException before any command is sent if status shows no power.
        /// After the enable command it takes a new one-slot semaphore, publishes the axis name for
        /// OnAxisStatus, and blocks up to 1000 ms on a second wait that succeeds only once
        /// OnAxisStatus releases it. The result is the cached enabled flag either way, so on a
        /// timeout it is whatever status arrived last.
        /// </summary>
        public override bool Enable(string axisName)
        {
            if (AxisFound(axisName))
            {
                if (!(rmiManager_.Controller.Axis.GetAxisStatus(axisName).power))
                {
                    throw new ServoHasNoPowerException(axisName);
                }
                try
                {
                    rmiManager_.Controller.Axis.Enable(axisName);
                    axisEnabledSemaphore_ = new Semaphore(1, 1);
                    axisEnabledSemaphore_.WaitOne();
                    enableAxisRequested_ = axisName;
                    axisEnabledSemaphore_.WaitOne(1000, true);
                    return axisStatusHash_[axisName];
                }
                catch
                {
                    // Failures are passed to the RMI manager; the online one pings the controller
                    // to choose between an error message and a communication error.
                    rmiManager_.HandleCommunicationError(CommunicationErrorMessages.EnableAxisError);
                }
            }
			return false;
        }

        /// <summary>
        /// The disable command is sent only for an inert axis; any other state returns false
        /// without a command.
        /// </summary>
        public override bool Disable(string axisName)
        {
            try {
			    if (AxisFound(axisName)) {
				    if ((axisStateMachineHash_[axisName].MotionState is InertAxisState)){
                        rmiManager_.Controller.Axis.Disable(axisName);
						return true;
				    }
			    }
            }
            catch
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.DisableAxisError);
            }
			return false;
        }

		/// <summary>
		/// The power check sits outside the try, as in Enable, so its exception and any failure to
		/// read status reach the caller and not the error handler. The encoder is initialised only
		/// while the axis is inert.
		/// </summary>
		public override bool ResetAbsoluteEncoder(string axisName)
		{
		    if (AxisFound(axisName))
            {
                if (!(rmiManager_.Controller.Axis.GetAxisStatus(axisName).power))
                {
                    throw new ServoHasNoPowerException(axisName);
                }
                try
			    {
				    if ((axisStateMachineHash_[axisName].MotionState is InertAxisState))
				    {
					    rmiManager_.Controller.Axis.InitializeAbsEncoder(axisName);
				    		return true;
				    }
			    }
                catch
                {
                    rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ResetAbsoluteEncoderError);
                }
            }
			return false;
        }

        /// <summary>
        /// Rebuilds all three dictionaries from the controller's current axis list and reads a
        /// fresh enabled flag for each axis. Without an RMI manager it throws, because the
        /// controller is reached only through it. If the controller lists no axes, the dictionaries
        /// stay empty.
        /// </summary>
        public override void ResetAxisStateHash()
        {
            if (rmiManager_ != null)
            {
                axisStateMachineHash_ = new Dictionary<string, OnlineAxisState>();
                axisStatusHash_ = new Dictionary<string, bool>();

                string[] axisNames = null;
                rmiManager_.Controller.AxisManager.GetAxes(out axisNames);

                axisStateMachineHash_.Clear();
                latestFeedbackHash_.Clear();
                if (axisNames != null)
                {
                    foreach (var axisName in axisNames)
                    {
                        axisStateMachineHash_.Add(axisName, new OnlineAxisState(axisName));
                        latestFeedbackHash_.Add(axisName, new AxisFeedbackData(axisName));
                        axisStatusHash_.Add(axisName, rmiManager_.Controller.Axis.GetAxisStatus(axisName).enabled);
                    }
                }
            }
            else
            {
                throw new Exception("Motion Manager Not Initialized");
            }
        }

        /// <summary>
        /// An axis counts as known only if it is in the state-machine dictionary, so
        /// ResetAxisStateHash has to have run first.
        /// </summary>
        public override bool AxisFound(string axisName)
        {
            return axisStateMachineHash_.ContainsKey(axisName);
        }

		public override IAxisState GetAxisStateMachine(string axisName)
        {
            if (AxisFound(axisName))
            {
                return axisStateMachineHash_[axisName];
            }
            return null;
        }

		/// <summary>
		/// Returns null if ResetAxisStateHash has not run yet, and an empty list if the controller
		/// had no axes.
		/// </summary>
		public override List<IAxisState> GetAxesStates()
        {
            List<IAxisState> axesStates = new List<IAxisState>();
            if (axisStateMachineHash_ != null)
            {
                foreach (var axisState in axisStateMachineHash_)
                {
                    axesStates.Add(axisState.Value);
                }
                return axesStates;
            }
            return null;
        }
        #endregion /Public Member Functions

        #region Private Functions

        /// <summary>
        /// Each handler is registered before the matching snapshot is read. The snapshot replaces
        /// the dictionary entry and raises FeedbackUpdated, so listeners have values before the
        /// first event arrives. IO listeners are told last.
        /// </summary>
        protected override void SubscribeAxisEvents(string axisName)
        {
            rmiManager_.Controller.Axis.AddAxisDataEventHandler(OnAxisData, axisName);

			AxisData data = rmiManager_.Controller.Axis.GetData(axisName);

            AxisFeedbackData feedback = new AxisFeedbackData(axisName);
            feedback.Position = data.pos;
            feedback.PositionError = data.posErr;
            feedback.Torque = data.trq;
            feedback.Velocity = data.vel;

            if (!latestFeedbackHash_.ContainsKey(axisName))
            {
                latestFeedbackHash_.Add(axisName, feedback);
            }
            else
            {
                latestFeedbackHash_[axisName] = feedback;
            }

            if (FeedbackUpdated != null)
            {
                FeedbackUpdated();
            }

            rmiManager_.Controller.Axis.AddAxisStatusEventHandler(OnAxisStatus, axisName, mask_);
            
			AxisStatus status = rmiManager_.Controller.Axis.GetAxisStatus(axisName);
            if (axisStatusHash_.ContainsKey(axisName))
            {
                axisStatusHash_[axisName] = status.enabled;
            }
            else
            {
                axisStatusHash_.Add(axisName, status.enabled);
            }

            if (SubscribeAxisIoEvents != null)
            {
                SubscribeAxisIoEvents(axisName);
            }
        }

        /// <summary>
        /// Removal failures are swallowed so the gate below is still released and the next
        /// subscribe can go ahead.
        /// </summary>
        protected override void UnsubscribeAxisEvents(string axisName)
        {
            try
            {
                rmiManager_.Controller.Axis.RemoveAxisDataEventHandler(OnAxisData, axisName);
                rmiManager_.Controller.Axis.RemoveAxisStatusEventHandler(OnAxisStatus, axisName, mask_);
                if (UnsubscribeAxisIoEvents != null)
                {
                    UnsubscribeAxisIoEvents(axisName);
                }
            }
            catch
            {
            }
            ReleaseSubscribeEventsSemaphore();
        }

        /// <summary>
        /// Release throws when the one-slot semaphore is already free; that exception is ignored,
        /// so extra releases from the various paths do no harm.
        /// </summary>
        private void ReleaseSubscribeEventsSemaphore()
        {
            try
            {
                subscribeEventsSemaphore_.Release();
            }
            catch { }
        }
        private void ReleaseUnsubscribeEventsSemaphore()
        {
            unsubscribeEventWait_.Set();

            if (feedbackThread_ != null)
            {
                if (feedbackThread_.IsAlive)
                {
                    feedbackThread_.Join(45000);
                }
                // Clearing the reference means a later failed subscribe attempt finds no earlier
                // thread to handle.
                feedbackThread_ = null;
            }
        }
        private void ReleaseAxisEnabledSemaphore()
        {
            // Ignores a semaphore that is missing, for example when no Enable call has created
            // one.
            try
            {
                axisEnabledSemaphore_.Release();
                axisEnabledSemaphore_ = null;
            }
            catch { }
        }
        #endregion /Private Functions
    }
}
