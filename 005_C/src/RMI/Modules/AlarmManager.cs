using System;
using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
   public class AlarmManager : IAlarmManager
   {
      #region Proxied Methods
      // Clear all active alarms if possible.
      // @return: None.
      public void ClearAllAlarms ()
      {
         Ack(new CommTypes.ClearAllAlarms(), connection_.TimeOut);
      }

      // Get the list of active alarms on the controller.
      // @return: The active alarms; an empty list when the controller is alarm free.
      public Alarm[] GetAlarms ()
      {
         // Send the proper message
         object result = connection_.Send("AlarmManager", new CommTypes.GetAlarms(), typeof (CommTypes.GetAlarmsReply));

         // Check for error
         if (result is MessageError)
            throw new Exception((result as MessageError).returned);

         // Return the requested value
         Alarm[] alarms = ((CommTypes.GetAlarmsReply)result).alarm;
         return alarms ?? new Alarm[0];
      }

      // Reset alarms and set the drives to the operation state.
      // @return: None.
      public void ResetServoNet ()
      {
         ResetServoNet(connection_.TimeOut);
      }

      // Reset alarms and set the drives to the operation state, waiting up to timeout ms for the reply.
      // @param timeout: Reply timeout in milliseconds.
      // @return: None.
      public void ResetServoNet (int timeout)
      {
         Ack(new CommTypes.ResetServoNet(), timeout);
      }

      // Send a message that the controller answers with an AckReply.
      protected void Ack (object cmd, int timeout)
      {
         object result = connection_.Send("AlarmManager", cmd, typeof (AckReply), timeout);

         // Check for error
         if (result is MessageError)
            throw new Exception((result as MessageError).returned);
      }
      #endregion

      // Message context classes
      public class CommTypes
      {
         [XmlRoot("clearAllAlarms")]
         public class ClearAllAlarms
         {
         }

         [XmlRoot("getAlarms")]
         public class GetAlarms
         {
         }

         [XmlRoot("getAlarmsReply")]
         public class GetAlarmsReply
         {
            // The active alarms.
            [XmlElement("alarm")]
            public Alarm[] alarm;
         }

         [XmlRoot("resetServoNet")]
         public class ResetServoNet
         {
         }

         [XmlRoot("subscribeAlarmEvent")]
         public class SubscribeAlarmEvent
         {
            // The event subscription token
            [XmlElement("subscription")]
            public string subscription;
         }

         [XmlRoot("unsubscribeAlarmEvent")]
         public class UnsubscribeAlarmEvent
         {
            // The event subscription token
            [XmlElement("subscription")]
            public string subscription;
         }

         [XmlRoot("subscribeAlarmClearedEvent")]
         public class SubscribeAlarmClearedEvent
         {
            // The event subscription token
            [XmlElement("subscription")]
            public string subscription;
         }

         [XmlRoot("unsubscribeAlarmClearedEvent")]
         public class UnsubscribeAlarmClearedEvent
         {
            // The event subscription token
            [XmlElement("subscription")]
            public string subscription;
         }
      }

      public AlarmManager(Connection c)
      {
         connection_ = c;
         connection_.AddEventHandler(typeof(Alarm), AlarmEventOccurred);
         connection_.AddEventHandler(typeof(AlarmCleared), AlarmEventOccurred);
         alarmPublisher_.SubscriptionListNotEmpty += delegate { Ack(new CommTypes.SubscribeAlarmEvent { subscription = "alarmSubscription" }, connection_.TimeOut); };
         alarmPublisher_.SubscriptionListEmpty += delegate { Ack(new CommTypes.UnsubscribeAlarmEvent { subscription = "alarmSubscription" }, connection_.TimeOut); };
         clearedPublisher_.SubscriptionListNotEmpty += delegate { Ack(new CommTypes.SubscribeAlarmClearedEvent { subscription = "alarmClearedSubscription" }, connection_.TimeOut); };
         clearedPublisher_.SubscriptionListEmpty += delegate { Ack(new CommTypes.UnsubscribeAlarmClearedEvent { subscription = "alarmClearedSubscription" }, connection_.TimeOut); };
      }

      public void AddAlarmHandler(Subscriber<Alarm>.EventOccurred handler) { alarmPublisher_.Subscribe(handler); }
      public void RemoveAlarmHandler(Subscriber<Alarm>.EventOccurred handler) { alarmPublisher_.Unsubscribe(handler); }
      public void AddAlarmClearedHandler(Subscriber<AlarmCleared>.EventOccurred handler) { clearedPublisher_.Subscribe(handler); }
      public void RemoveAlarmClearedHandler(Subscriber<AlarmCleared>.EventOccurred handler) { clearedPublisher_.Unsubscribe(handler); }

      // Functions related to event handling

      protected void AlarmEventOccurred(object sender, Connection.RemoteEvent evt)
      {
         if (evt.evt is Alarm)
            alarmPublisher_.Publish((Alarm)evt.evt);
         else if (evt.evt is AlarmCleared)
            clearedPublisher_.Publish((AlarmCleared)evt.evt);
      }

      protected Connection connection_;
      protected Publisher<Alarm> alarmPublisher_ = new Publisher<Alarm>();
      protected Publisher<AlarmCleared> clearedPublisher_ = new Publisher<AlarmCleared>();
   }
}
