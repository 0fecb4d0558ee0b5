using System;
using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
   public class Logger : ILogger
   {
      #region Proxied Methods
      // Configure the description and content of a log.
      // @param logInfo: Log information.
      // @param logItem: The items to log.
      // @return: The ID of the new log.
      public ulong SetupLog (LogInfo logInfo, LogItem[] logItem)
      {
         // Send the proper message
         CommTypes.SetupLog cmd = new CommTypes.SetupLog();
         cmd.logInfo = logInfo;
         cmd.logItem = logItem;
         object result = connection_.Send("Logger", cmd, typeof (CommTypes.SetupLogReply));

         // Check for error
         if (result is MessageError)
            throw new Exception((result as MessageError).returned);

         // Return the requested value
         return ((CommTypes.SetupLogReply)result).logID;
      }

      // Start the collection of data for a log.
      // @param logID: Log ID.
      public void StartLogging (ulong logID)
      {
         Ack(new CommTypes.StartLogging { logID = logID }, connection_.TimeOut);
      }

      // Stop the collection of data for a log.
      // @param logID: Log ID.
      public void StopLogging (ulong logID)
      {
         Ack(new CommTypes.StopLogging { logID = logID }, connection_.TimeOut);
      }

      // Save a log to a file on the controller.
      // @param logID: Log ID.
      // @param logFile: Log file.
      public void SaveLog (ulong logID, string logFile)
      {
         SaveLog(logID, logFile, connection_.TimeOut);
      }

      // Save a log to a file on the controller, waiting up to timeout ms for the reply.
      // @param logID: Log ID.
      // @param logFile: Log file.
      // @param timeout: Reply timeout in milliseconds.
      public void SaveLog (ulong logID, string logFile, int timeout)
      {
         Ack(new CommTypes.SaveLog { logID = logID, logFile = logFile }, timeout);
      }

      // Delete a log on the controller.
      // @param logID: Log ID.
      public void DeleteLog (ulong logID)
      {
         Ack(new CommTypes.DeleteLog { logID = logID }, connection_.TimeOut);
      }

      // Send a message that the controller answers with an AckReply.
      protected void Ack (object cmd, int timeout)
      {
         object result = connection_.Send("Logger", cmd, typeof (AckReply), timeout);

         // Check for error
         if (result is MessageError)
            throw new Exception((result as MessageError).returned);
      }
      #endregion

      // Message context classes
      public class CommTypes
      {
         [XmlRoot("setupLog")]
         public class SetupLog
         {
            [XmlElement("logInfo")]
            public LogInfo logInfo;

            [XmlElement("logItem")]
            public LogItem[] logItem;
         }

         [XmlRoot("setupLogReply")]
         public class SetupLogReply
         {
            [XmlElement("logID")]
            public ulong logID;
         }

         [XmlRoot("startLogging")]
         public class StartLogging
         {
            [XmlElement("logID")]
            public ulong logID;
         }

         [XmlRoot("stopLogging")]
         public class StopLogging
         {
            [XmlElement("logID")]
            public ulong logID;
         }

         [XmlRoot("saveLog")]
         public class SaveLog
         {
            [XmlElement("logID")]
            public ulong logID;

            [XmlElement("logFile")]
            public string logFile;
         }

         [XmlRoot("deleteLog")]
         public class DeleteLog
         {
            [XmlElement("logID")]
            public ulong logID;
         }

         [XmlRoot("subscribeLogEvent")]
         public class SubscribeLogEvent
         {
            [XmlElement("logID")]
            public ulong logID;

            // The event subscription token
            [XmlElement("subscription")]
            public string subscription;
         }

         [XmlRoot("unsubscribeLogEvent")]
         public class UnsubscribeLogEvent
         {
            [XmlElement("logID")]
            public ulong logID;

            // The event subscription token
            [XmlElement("subscription")]
            public string subscription;
         }
      }

      public Logger(Connection c)
      {
         connection_ = c;
         connection_.AddEventHandler(typeof(LogEvent), LogEventOccurred);
         publisher_.SubscriptionListNotEmpty += delegate(object sender, CompositePublisher<LogEvent, ulong>.CompositePublisherEvent evt)
         { Ack(new CommTypes.SubscribeLogEvent { logID = evt.key, subscription = "log" + evt.key + "Subscription" }, connection_.TimeOut); };
         publisher_.SubscriptionListEmpty += delegate(object sender, CompositePublisher<LogEvent, ulong>.CompositePublisherEvent evt)
         { Ack(new CommTypes.UnsubscribeLogEvent { logID = evt.key, subscription = "log" + evt.key + "Subscription" }, connection_.TimeOut); };
      }

      public void AddLogEventHandler(Subscriber<LogEvent>.EventOccurred handler, ulong logID) { publisher_.Subscribe(handler, logID); }
      public void RemoveLogEventHandler(Subscriber<LogEvent>.EventOccurred handler, ulong logID) { publisher_.Unsubscribe(handler, logID); }

      // Functions related to event handling

      protected void LogEventOccurred(object sender, Connection.RemoteEvent evt)
      {
         if (evt.evt is LogEvent)
            publisher_.Publish((LogEvent)evt.evt, ((LogEvent)evt.evt).logID);
      }

      protected Connection connection_;
      protected CompositePublisher<LogEvent, ulong> publisher_ = new CompositePublisher<LogEvent, ulong>();
   }
}
