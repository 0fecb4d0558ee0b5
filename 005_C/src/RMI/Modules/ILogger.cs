using System;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{

/// <summary>
/// The log ID returned by SetupLog is the key for every later call. Start, stop, save and delete
/// all take it, and so does the event subscription.
/// </summary>
public interface ILogger {
  /// <summary>
  /// This function is used to configure the description and content of the log.
  /// </summary>
  /// <param name="logInfo">Log information</param>
  /// <param name="logItems">Log items</param>
  /// <return>Log ID</return>
  UInt64 SetupLog(LogInfo logInfo, LogItem[] logItem);

  /// <summary>
  /// Starts the collection of data for this setup log. 
  /// </summary>
  /// <param name="logID">Log ID</param>
  void StartLogging(UInt64 logID);

  /// <summary>
  /// This function is used to stop the collection of data for the given setup log.
  /// </summary>
  /// <param name="logID">Log ID</param>
  void StopLogging(UInt64 logID);

  /// <summary>
  /// This function is used to save a setup log to a file on the controller permanent storage device.
  /// </summary>
  /// <param name="logID">Log ID</param>
  /// <param name="logFile">Log file</param>
  void SaveLog(UInt64 logID, string logFile);

  /// <summary>
  /// This function is used to delete a setup log on the controller.
  /// </summary>
  /// <param name="logID">Log ID</param>
  void DeleteLog(UInt64 logID);

  /// <summary>
  /// Log events are subscribed per log ID. Removal takes the same delegate and log ID that were
  /// used when adding.
  /// </summary>
  void AddLogEventHandler(Subscriber<LogEvent>.EventOccurred handler, UInt64 logID);
  void RemoveLogEventHandler(Subscriber<LogEvent>.EventOccurred handler, UInt64 logID);
}
}
