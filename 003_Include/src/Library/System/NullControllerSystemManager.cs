/*
 * Implements the controller system manager with no effect. Info and TCP/IP reads return null, an
 * address change reports failure, and the date, subscribe and restart calls do nothing.
 */
using System;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.IdeMotion.Communication
{
	public class NullControllerSystemManager : ControllerSystemManager, IControllerSystemEvents
	{
		public override IControllerSystemInfo GetSystemInfo()
		{
			return null;
		}

		public override void SetDateTime(System.DateTime dateTime)
		{
		}

		public event DiagnosticsChangedEventHandler DiagnosticsChanged;

		public override void SubscribeToEvents()
		{
		}

		public override void UnsubscribeToEvents()
		{
		}

		public override void Restart()
		{
		}

		public override bool ChangeAddressOnController(TcpIpSettings settings)
		{
			return false;
		}

		public override TcpIpSettings ReadTcpIpSettings()
		{
			// Callers must check for null before reading any settings.
			return null;
		}
	}
}
