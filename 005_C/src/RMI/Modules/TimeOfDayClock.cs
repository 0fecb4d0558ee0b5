using System;
using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
   public class TimeOfDayClock : ITimeOfDayClock
   {
      #region Proxied Methods
      // Set the time of day clock.
      // @param time: The new time.
      public void SetTime (SystemTime time)
      {
         Send(new CommTypes.SetTime { time = time }, typeof(AckReply));
      }

      // Get the time of day clock.
      // @return: The controller's time.
      public SystemTime GetTime ()
      {
         return ((CommTypes.GetTimeReply)Send(new CommTypes.GetTime(), typeof(CommTypes.GetTimeReply))).time;
      }

      // Set the date.
      // @param date: The new date.
      public void SetDate (SystemDate date)
      {
         Send(new CommTypes.SetDate { date = date }, typeof(AckReply));
      }

      // Get the date.
      // @return: The controller's date.
      public SystemDate GetDate ()
      {
         return ((CommTypes.GetDateReply)Send(new CommTypes.GetDate(), typeof(CommTypes.GetDateReply))).date;
      }

      // Set the time zone offset.
      // @param offset: Time zone in hours relative to UTC.
      public void SetZone (int offset)
      {
         Send(new CommTypes.SetZone { offset = offset }, typeof(AckReply));
      }

      // Get the time zone offset.
      // @return: Time zone offset in hours relative to UTC.
      public int GetZone ()
      {
         return ((CommTypes.GetZoneReply)Send(new CommTypes.GetZone(), typeof(CommTypes.GetZoneReply))).offset;
      }

      // Send a message and check the reply for an error.
      protected object Send (object cmd, Type replyType)
      {
         object result = connection_.Send("TimeOfDayClock", cmd, replyType);

         // Check for error
         if (result is MessageError)
            throw new Exception((result as MessageError).returned);
         return result;
      }
      #endregion

      // Message context classes
      public class CommTypes
      {
         [XmlRoot("setTime")]
         public class SetTime
         {
            [XmlElement("time")]
            public SystemTime time;
         }

         [XmlRoot("getTime")]
         public class GetTime
         {
         }

         [XmlRoot("getTimeReply")]
         public class GetTimeReply
         {
            [XmlElement("time")]
            public SystemTime time;
         }

         [XmlRoot("setDate")]
         public class SetDate
         {
            [XmlElement("date")]
            public SystemDate date;
         }

         [XmlRoot("getDate")]
         public class GetDate
         {
         }

         [XmlRoot("getDateReply")]
         public class GetDateReply
         {
            [XmlElement("date")]
            public SystemDate date;
         }

         [XmlRoot("setZone")]
         public class SetZone
         {
            [XmlElement("offset")]
            public int offset;
         }

         [XmlRoot("getZone")]
         public class GetZone
         {
         }

         [XmlRoot("getZoneReply")]
         public class GetZoneReply
         {
            [XmlElement("offset")]
            public int offset;
         }
      }

      public TimeOfDayClock(Connection c)
      {
         connection_ = c;
      }

      protected Connection connection_;
   }
}
