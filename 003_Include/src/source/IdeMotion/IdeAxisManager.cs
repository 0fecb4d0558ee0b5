/*
 * Defines the abstract contract for per-axis control in the IDE: enabling and disabling axes,
 * resetting absolute encoders, looking up axis state machines, and subscribing to axis feedback.
 * Subclasses reach the controller through the protected RMI manager field. Only internal code can
 * set that field, through SetRmiManager, and it has to be set before any axis call that touches
 * the controller.
 */
using System.Collections.Generic;
using Ixbeza.IEC61131.RMI.Modules;

namespace Ixbeza.IEC61131.IdeMotion
{
    public abstract class IdeAxisManager
    {
        protected IIdeRmiManager rmiManager_;
        internal void SetRmiManager(IIdeRmiManager rmiManager)
        {
            rmiManager_ = rmiManager;
        }
		
		public abstract bool Enabled(string axisName);
		public abstract bool Enable(string axisName);
		public abstract bool Disable(string axisName);

		public abstract bool ResetAbsoluteEncoder(string axisName);
		
        public abstract bool AxisFound(string axisName);
		public abstract bool CanBeEnabledDisabled(string axisName);

		public abstract IAxisState GetAxisStateMachine(string axisName);
        public abstract List<IAxisState> GetAxesStates();
        public abstract void ResetAxisStateHash();

		public abstract void SubscribeToAxisFeedbackEvents(string axisName);
		public abstract void UnsubscribeToAxisFeedbackEvents();
		public abstract AxisFeedbackData LatestFeedback(string axisName);
        protected abstract void SubscribeAxisEvents(string axisName);
        protected abstract void UnsubscribeAxisEvents(string axisName);
    }
}
