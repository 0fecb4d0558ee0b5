using System;
using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
   public class AnalogOutput : IAnalogOutput
   {
      #region Proxied Methods
      // Read the given output.
      // @param id: The id of the output to read.
      // @return: The state of the requested output.
      public double ReadAnalogOutput (ulong id)
      {
         // Send the proper message
         CommTypes.ReadAnalogOutput cmd = new CommTypes.ReadAnalogOutput();
         cmd.id = id;
         object result = connection_.Send("AnalogOutput", cmd, typeof (CommTypes.ReadAnalogOutputReply));
         
         // Check for error
         if (result is MessageError)
            throw new Exception((result as MessageError).returned);
            
         // Return the requested value
         CommTypes.ReadAnalogOutputReply data = (CommTypes.ReadAnalogOutputReply)result;
         return data.val;
      }
     
      
    
      // Write the given output.
      // @param id: The id of the output to write
      // @param val: New value of the output.
      // @return: None.
      public void WriteAnalogOutput (ulong id, double val)
      {
         // Send the proper message
         CommTypes.WriteAnalogOutput cmd = new CommTypes.WriteAnalogOutput();
         cmd.id = id;
         cmd.val = val;
         object result = connection_.Send("AnalogOutput", cmd, typeof (AckReply));
         
         // Check for error
         if (result is MessageError)
            throw new Exception((result as MessageError).returned);
            
      }
     
      
    
      // subscribeAnalogOutputEvent
      // @param id: The id of the output to which to subscribe
      // @param sub: The event subscription token
      // @return: None.
      protected void SubscribeAnalogOutputEvent (ulong id, string sub)
      {
         // Send the proper message
         CommTypes.SubscribeAnalogOutputEvent cmd = new CommTypes.SubscribeAnalogOutputEvent();
         cmd.id = id;
         cmd.sub = sub;
         object result = connection_.Send("AnalogOutput", cmd, typeof (AckReply));
         
         // Check for error
         if (result is MessageError)
            throw new Exception((result as MessageError).returned);
            
      }
     
      
    
      // unsubscribeAnalogOutputEvent
      // @param id: The id of the output to which the client wishes to unsubscribe
      // @param sub: The event subscription token
      // @return: None.
      protected void UnsubscribeAnalogOutputEvent (ulong id, string sub)
      {
         // Send the proper message
         CommTypes.UnsubscribeAnalogOutputEvent cmd = new CommTypes.UnsubscribeAnalogOutputEvent();
         cmd.id = id;
         cmd.sub = sub;
         object result = connection_.Send("AnalogOutput", cmd, typeof (AckReply));
         
         // Check for error
         if (result is MessageError)
            throw new Exception((result as MessageError).returned);
            
      }
     
      
      #endregion
      // Message context classes
      public class CommTypes
      {
            
         [XmlRoot("readAnalogOutput")]
         public class ReadAnalogOutput
         {
            // The id of the output to read.
            [XmlElement("id")]
            public ulong id;
         }
         
          
         [XmlRoot("readAnalogOutputReply")]
         public class ReadAnalogOutputReply
         {
            // The state of the requested output.
            [XmlElement("val")]
            public double val;
         }
         
            
         [XmlRoot("writeAnalogOutput")]
         public class WriteAnalogOutput
         {
            // The id of the output to write
            [XmlElement("id")]
            public ulong id;
           
            // New value of the output.
            [XmlElement("val")]
            public double val;
         }
            
            
         [XmlRoot("subscribeAnalogOutputEvent")]
         public class SubscribeAnalogOutputEvent
         {
            // The id of the output to which to subscribe
            [XmlElement("id")]
            public ulong id;
           
            // The event subscription token
            [XmlElement("sub")]
            public string sub;
         }
         
            
         [XmlRoot("unsubscribeAnalogOutputEvent")]
         public class UnsubscribeAnalogOutputEvent
         {
            // The id of the output to which the client wishes to unsubscribe
            [XmlElement("id")]
            public ulong id;
           
            // The event subscription token
            [XmlElement("sub")]
            public string sub;
         }
           
      }
      
      public AnalogOutput(Connection c) 
      {
         connection_ = c;
         connection_.AddEventHandler(typeof(AnalogOutputEvent), AnalogOutputEventOccurred);
         
         publisher_.SubscriptionListNotEmpty += delegate(object sender, CompositePublisher<AnalogOutputEvent,ulong>.CompositePublisherEvent evt)
            {SubscribeAnalogOutputEvent(evt.key, "ao" + evt.key + "Subscription");};
         publisher_.SubscriptionListEmpty += delegate(object sender, CompositePublisher<AnalogOutputEvent,ulong>.CompositePublisherEvent evt)
            {UnsubscribeAnalogOutputEvent(evt.key, "ao" + evt.key + "Subscription");};
      }
      public void AddAnalogOutputEventHandler(Subscriber<AnalogOutputEvent>.EventOccurred handler, ulong id)
      {
         publisher_.Subscribe(handler, id);
         
      }
      public void RemoveAnalogOutputEventHandler(Subscriber<AnalogOutputEvent>.EventOccurred handler, ulong id)
      {
         publisher_.Unsubscribe(handler, id);
      }
      
      // Functions related to event handling
      
      protected void AnalogOutputEventOccurred(object sender, Connection.RemoteEvent evt)
      {
         if (evt.evt is AnalogOutputEvent)
         {
            AnalogOutputEvent data = (AnalogOutputEvent)evt.evt as AnalogOutputEvent;
            publisher_.Publish(data, data.id);
         }
      }
   
	  protected Connection connection_;
      protected CompositePublisher<AnalogOutputEvent,ulong> publisher_ = new CompositePublisher<AnalogOutputEvent,ulong>();
   }
}
