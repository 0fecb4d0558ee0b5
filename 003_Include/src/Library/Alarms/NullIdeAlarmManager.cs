/*
 * Implements the alarm manager contract with no effect. Every query reports no alarms, the list
 * getters return null, and the clear, subscribe, unsubscribe and reset calls do nothing.
 */
using System.Collections.Generic;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.IdeMotion
{
	public class NullIdeAlarmManager : IdeAlarmManager, IIdeAlarmEvents
	{
		/// <summary>
		/// Returns null rather than an empty list, so callers must check for null before iterating.
		/// </summary>
		public override List<IInstanceAlarm> GetAlarms(string axisName)
		{
			return null;
		}

		public event AlarmsChangedEventHandler AlarmsChanged;

		public event AlarmsClearedEventHandler AlarmsCleared;

		public event NewAxisAlarmEventHandler NewAxisAlarm;

		public event ConnectionErrorAlarmEventHandler ConnectionErrorAlarm;

		/// <summary>
		/// Always false, which matches GetAlarms yielding no list for any axis.
		/// </summary>
		public override bool HasAlarms(string axisName)
		{
			return false;
		}

		public override void ClearAlarms()
		{
		}

		public override void ClearAlarmHistory()
		{
		}

		public override List<IInstanceAlarm> GetHistory(string axisName)
		{
			return null;
		}

		public override List<IInstanceAlarm> GetAlarms()
		{
			return null;
		}

		public override void SubscribeToAlarmEvents()
		{
		}

		public override List<IInstanceAlarm> GetControllerAlarms()
		{
			return null;
		}

		public override bool ControllerHasAlarms()
		{
			return false;
		}

		public override List<IInstanceAlarm> GetControllerHistory()
		{
			return null;
		}

		public override void UnsubscribeToAlarmEvents()
		{
		}

		public override void ResetServoNet()
		{
		}
	}
}
