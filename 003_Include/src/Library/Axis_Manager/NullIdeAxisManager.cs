/*
 * Implements the axis manager contract without any axes. Every axis is reported missing, disabled
 * and not enableable, and enable, disable and encoder reset all report failure. Subscribe calls do
 * nothing. State queries share one empty motion state, and feedback queries get a fresh all-zero
 * sample.
 */
using System.Collections.Generic;
using Ixbeza.IEC61131.RMI.Util;
using Ixbeza.IEC61131.RMI.Modules;
using System.Net.NetworkInformation;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.IdeMotion
{
	internal class NullIdeAxisManager : IdeAxisManager, IIdeAxisEvents
	{
		/// <summary>
		/// Created once in the constructor and handed out for every axis name, so all callers share
		/// the same instance.
		/// </summary>
		private NullAxisMotionState nullState_;

		public NullIdeAxisManager()
		{
			nullState_ = new NullAxisMotionState();
		}


		public override bool Enabled(string axisName)
		{
			return false;
		}

		public override bool Enable(string axisName)
		{
			return false;
		}

		public override bool Disable(string axisName)
		{
			return false;
		}

		public override bool ResetAbsoluteEncoder(string axisName)
		{
			return false;
		}

		public override bool AxisFound(string axisName)
		{
			return false;
		}

		public override IAxisState GetAxisStateMachine(string axisName)
		{
			// Ignores axisName. The cast is only an upcast to the IAxisState interface.
			return (IAxisState)nullState_;
		}

		public override bool CanBeEnabledDisabled(string axisName)
		{
			return false;
		}

		public override System.Collections.Generic.List<IAxisState> GetAxesStates()
		{
			// Returns a new empty list on each call, so callers can iterate without a null check.
			return new System.Collections.Generic.List<IAxisState>();
		}

		public override void ResetAxisStateHash()
		{
		}

		public event FeedbackUpdatedEventHandler FeedbackUpdated;

		public override void SubscribeToAxisFeedbackEvents(string axisName)
		{
		}

		public override AxisFeedbackData LatestFeedback(string axisName)
		{
			// Returns a fresh zeroed sample carrying the requested name on each call. Nothing is
			// cached.
			return new AxisFeedbackData(axisName);
		}

		public override void UnsubscribeToAxisFeedbackEvents()
		{
		}

		public event AxisStatusUpdatedEventHandler AxisStatusUpdated;

		public event SubscribeAxisEventHandler SubscribeAxisIoEvents;

		public event UnsubscribeAxisEventHandler UnsubscribeAxisIoEvents;

		protected override void SubscribeAxisEvents(string axisName)
		{
		}

		protected override void UnsubscribeAxisEvents(string axisName)
		{
		}
	}
}
