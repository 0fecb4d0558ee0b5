/*
 * Records one axis log per test move through the controller's logger, reached via the RMI manager.
 * InitializeLogging sets up a log and stores its id. When a move starts, OnMoveStarted subscribes
 * OnLogger, starts logging and creates the current MoveLog. Logger events with code 1 or 2 start a
 * save thread that raises ExecuteSaveLog (and BufferFull for code 2) and then clears the id, axis
 * name and current log. UninitializeLogging keeps the current log as the last complete one and
 * stops logging. ProcessLog saves the controller log into the MoveLog's file and deletes it from
 * the controller.
 */
using System;
using System.Threading;
using Ixbeza.IEC61131.RMI.Modules;
using Ixbeza.IEC61131.RMI.Util;
using Ixbeza.IEC61131.IdeMotion.TestMove;

namespace Ixbeza.IEC61131.IdeMotion
{
	internal class OnlineTuningManager : TuningManager, ITuningEvents
	{
		#region Private members

		/// <summary>
		/// Zero means no log is set up, so OnMoveStarted and SaveLog return early on it; SaveLog
		/// resets it to zero.
		/// </summary>
		private ulong currentLogId_ = 0;
		private string currentAxisName_ = "";
		private MoveStartedEventHandler startedEventHandler_;
		private event BufferFullEventHandler onBufferFull_;
		private event SaveLogEventHandler onSaveLogEvent_;
		private Thread saveLogThread_;
		private MoveLog currentMoveLog_ = null;
		private MoveLog lastCompleteMoveLog_ = null;

		#endregion Private members

		public event BufferFullEventHandler BufferFull
		{
			add
			{
				onBufferFull_ += value;
			}
			remove
			{
				onBufferFull_ -= value;
			}
		}

		public event SaveLogEventHandler ExecuteSaveLog
		{
			add
			{
				onSaveLogEvent_ += value;
			}
			remove
			{
				onSaveLogEvent_ -= value;
			}
		}

		#region Public methods

		public OnlineTuningManager()
		{
			
			startedEventHandler_ = new MoveStartedEventHandler(OnMoveStarted);
		}

		public override MoveLog LastMoveLog
		{
			get
			{
				return lastCompleteMoveLog_;
			}
		}

		internal override void SetRmiManager(IIdeRmiManager manager)
		{
			base.SetRmiManager(manager);
			if (rmiManager_ != null)
			{
				// Removing before adding means calling this again with the same manager leaves a
				// single subscription.
				rmiManager_.GetTestMoveEvents().MoveStarted -= startedEventHandler_;
				rmiManager_.GetTestMoveEvents().MoveStarted += startedEventHandler_;
			}
		}

		private void OnMoveStarted(object sender, TestMoveEventArgs e)
		{
			if (currentLogId_ == 0)
			{
				return;
			}

			rmiManager_.Controller.Logger.AddLogEventHandler(
				new Subscriber<LogEvent>.EventOccurred(OnLogger), currentLogId_);
			rmiManager_.Controller.Logger.StartLogging(currentLogId_);

			currentMoveLog_ = new MoveLog(e.AxisName);
		}

		public override bool InitializeLogging(string axisName)
		{
			// A non-null current log means a move is being recorded, so a new setup is refused
			// until SaveLog clears it.
			if (currentMoveLog_ != null)
			{
				return false;
			}

			currentAxisName_ = axisName;
			LogInfo info = new LogInfo();
			info.circular = false;
			info.startTrigger = "Move Start";
			info.endTrigger = "Buffer full";
			// 10000 records at a period of 0.01 span 10000 × 0.01 = 100 of the period's units
			// before the buffer-full end trigger.
			info.nRecords = 10000;
			info.period = 0.01;
			LogItem[] items = new LogItem[1];
			items[0] = new LogItem();
			items[0].source = axisName;
			items[0].format = "fpcpepfvevcvft";

			// Any setup failure is swallowed and reported as false, which leaves currentLogId_
			// unchanged.
			try
			{
				currentLogId_ = rmiManager_.Controller.Logger.SetupLog(info, items);
				return true;
			}
			catch
			{

			}
			return false;
		}

		public override MoveLog UninitializeLogging(string axisName)
		{
			if (currentMoveLog_ == null)
			{
				return lastCompleteMoveLog_;
			}

			lastCompleteMoveLog_ = currentMoveLog_;

			try
			{
				if (currentLogId_ != 0)
				{
					rmiManager_.Controller.Logger.StopLogging(currentLogId_);
				}
			}
			catch
			{
			}

			return lastCompleteMoveLog_;
		}

		#endregion Public methods

		#region Protected methods

		private void OnLogger(LogEvent logEvent)
		{
			if (currentLogId_ == logEvent.logID)
			{
				switch (logEvent.evtCode)
				{
					case 1:
						StartSaveLogThread(logEvent.evtCode);
						break;
					case 2:
						StartSaveLogThread(logEvent.evtCode);
						break;
				}
			}
		}

		private void StartSaveLogThread(ulong code)
		{
			// Only one save thread runs at a time, so an earlier one is aborted before the new one
			// is created.
			if (saveLogThread_ != null)
			{
				saveLogThread_.Abort();
				saveLogThread_ = null;
			}

			if (code == 1)
			{
				// Save the log normally
				saveLogThread_ = new Thread(
					new ThreadStart(SaveLog));
			}
			else if (code == 2)
			{
				// Log is done, save the buffer
				saveLogThread_ = new Thread(
					new ThreadStart(SaveLogBufferFull));
			}

			if (saveLogThread_ != null)
			{
				saveLogThread_.Name = "Save Log Thread";
				saveLogThread_.Start();
			}
		}

		private void SaveLog()
		{
			if (currentMoveLog_ != null)
			{

				if (currentLogId_ == 0)
				{
					return;
				}

				// If the tuning move has finished executing, get.
				TestMoveEventArgs e = new TestMoveEventArgs(currentAxisName_);

				if (onSaveLogEvent_ != null)
				{
					onSaveLogEvent_(this, e);
				}

				currentMoveLog_ = null;
				currentAxisName_ = "";
				currentLogId_ = 0;
			}
		}

		private void SaveLogBufferFull()
		{
			SaveLog();

			if (onBufferFull_ != null)
			{
				onBufferFull_(this);
			}
		}

		public override void ProcessLog()
		{
			// OnLogger is unsubscribed first so that no further events for this id start save
			// threads; the log is then saved with the argument 30000 and deleted on the
			// controller.
			rmiManager_.Controller.Logger.RemoveLogEventHandler(
				new Subscriber<LogEvent>.EventOccurred(OnLogger), currentLogId_);
			(rmiManager_.Controller.Logger as Logger).SaveLog(currentLogId_, currentMoveLog_.LogFile, 30000);
			rmiManager_.Controller.Logger.DeleteLog(currentLogId_);
		}

		public override MoveLog GetMoveLog()
		{
			return currentMoveLog_;
		}

		#endregion Protected methods
	}
}
