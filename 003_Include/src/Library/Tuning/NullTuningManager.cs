/*
 * Stands in for a tuning manager without controller logging: InitializeLogging reports failure,
 * every move-log lookup returns null, and ProcessLog does nothing.
 */
namespace Ixbeza.IEC61131.IdeMotion
{
	internal class NullTuningManager : TuningManager, ITuningEvents
	{
		public override bool InitializeLogging(string axisName)
		{
			return false;
		}

		public override MoveLog UninitializeLogging(string axisName)
		{
			return null;
		}

		public event BufferFullEventHandler BufferFull;

		public event SaveLogEventHandler ExecuteSaveLog;

		public override MoveLog GetMoveLog()
		{
			return null;
		}

		public override MoveLog LastMoveLog
		{
			get
			{
				return null;
			}
		}

		public override void ProcessLog()
		{
		}
	}
}
