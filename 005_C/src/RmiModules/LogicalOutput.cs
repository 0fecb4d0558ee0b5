using System;
using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
   /// <summary>
   /// Sends "LogicalOutput" messages over the connection. Output events are fanned out to local
   /// handlers, which share one controller subscription per output id.
   /// </summary>
   public class LogicalOutput : ILogicalOutput
   {
      #region Proxied Methods
      // Read the given output.
      // @param id: The id of the output to read.
      // @return: The state of the requested output.
      public ulong Read (ulong id)
      {
         // Send the proper message
         CommTypes.Read cmd = new CommTypes.Read();
         cmd.id = id;
         // A MessageError reply becomes an Exception carrying its returned text. Any other reply
         // type makes the cast below throw InvalidCastException.
         object result = connection_.Send("LogicalOutput", cmd, typeof (CommTypes.ReadReply));
         
         // Check for error
         if (result is MessageError)
            throw new Exception((result as MessageError).returned);
            
         // Return the requested value
         CommTypes.ReadReply data = (CommTypes.ReadReply)result;
         return data.val;
      }
     
      
    
      // Write the given output.
      // @param id: The id of the output to write
      // @param val: New value of the output.
      // @param mask: Field indicating which bit values to change. A '1' indicates that that bit should be changed.
      // @return: None.
      public void Write (ulong id, ulong val, ulong mask)
      {
         // Send the proper message
         CommTypes.Write cmd = new CommTypes.Write();
         cmd.id = id;
         cmd.val = val;
         cmd.mask = mask;
         // Only bits set in mask take their value from val. For example, val=0b0100 and
         // mask=0b0110 set bit 2, clear bit 1 and leave the other bits alone.
         object result = connection_.Send("LogicalOutput", cmd, typeof (AckReply));
         
         // Check for error
         if (result is MessageError)
            throw new Exception((result as MessageError).returned);
            
      }
     
      
    
      // subscribeOutputEvent
      // @param id: The id of the output to which to subscribe
      // @param mask: Field indicating the bit index or set of bit indices to which to subscribe [LSB = 0]
      // @param sub: The event subscription token
      // @return: None.
      protected void SubscribeOutputEvent (ulong id, ulong mask, string sub)
      {
         // Send the proper message
         CommTypes.SubscribeOutputEvent cmd = new CommTypes.SubscribeOutputEvent();
         cmd.id = id;
         cmd.mask = mask;
         cmd.sub = sub;
         object result = connection_.Send("LogicalOutput", cmd, typeof (AckReply));
         
         // Check for error
         if (result is MessageError)
            throw new Exception((result as MessageError).returned);
            
      }
     
      
    
      // unsubscribeOutputEvent
      // @param id: The id of the output to which the client wishes to unsubscribe
      // @param mask: Field indicating the bit index or set of bit indices to which to unsubscribe [LSB = 0]
      // @param sub: The event subscription token [LSB = 0]
      // @return: None.
      protected void UnsubscribeOutputEvent (ulong id, ulong mask, string sub)
      {
         // Send the proper message
         CommTypes.UnsubscribeOutputEvent cmd = new CommTypes.UnsubscribeOutputEvent();
         cmd.id = id;
         cmd.mask = mask;
         cmd.sub = sub;
         object result = connection_.Send("LogicalOutput", cmd, typeof (AckReply));
         
         // Check for error
         if (result is MessageError)
            throw new Exception((result as MessageError).returned);
            
      }
     
      
      #endregion
      // Message context classes
      public class CommTypes
      {
            
         [XmlRoot("read")]
         public class Read
         {
            // The id of the output to read.
            [XmlElement("id")]
            public ulong id;
         }
         
          
         [XmlRoot("readReply")]
         public class ReadReply
         {
            // The state of the requested output.
            [XmlElement("val")]
            public ulong val;
         }
         
            
         [XmlRoot("write")]
         public class Write
         {
            // The id of the output to write
            [XmlElement("id")]
            public ulong id;
           
            // New value of the output.
            [XmlElement("val")]
            public ulong val;
           
            // Field indicating which bit values to change. A '1' indicates that that bit should be changed.
            [XmlElement("mask")]
            public ulong mask;
         }
            
            
         [XmlRoot("subscribeOutputEvent")]
         public class SubscribeOutputEvent
         {
            // The id of the output to which to subscribe
            [XmlElement("id")]
            public ulong id;
           
            // Field indicating the bit index or set of bit indices to which to subscribe [LSB = 0]
            [XmlElement("mask")]
            public ulong mask;
           
            // The event subscription token
            [XmlElement("sub")]
            public string sub;
         }
         
            
         [XmlRoot("unsubscribeOutputEvent")]
         public class UnsubscribeOutputEvent
         {
            // The id of the output to which the client wishes to unsubscribe
            [XmlElement("id")]
            public ulong id;
           
            // Field indicating the bit index or set of bit indices to which to unsubscribe [LSB = 0]
            [XmlElement("mask")]
            public ulong mask;
           
            // The event subscription token [LSB = 0]
            [XmlElement("sub")]
            public string sub;
         }
           
      }
      
      public LogicalOutput(Connection c) 
      {
         connection_ = c;
         // Receives every OutputEvent from the connection. Routing by id and mask is done by
         // publisher_.
         connection_.AddEventHandler(typeof(OutputEvent), OutputEventOccurred);
         // Field initializers run before the constructor body, so composer_ is already set here. A
         // composite mask of 0 means no bits are subscribed.
         publisher_ = new CompositeMaskedPublisher<OutputEvent,ulong,ulong>(composer_, 0);
         // Whenever an id's composite mask changes, the old controller subscription is dropped and
         // the new one is sent, and a zero mask skips its call. The token is the same for both
         // calls, e.g. id 7 gives "lo7Subscription". Because masks compose by OR, handlers on 0x1
         // and 0x4 give 0x5, and adding 0x2 unsubscribes 0x5 and then subscribes 0x7.
         publisher_.CompositeMaskChanged += delegate(object source, CompositeMaskedPublisher<OutputEvent,ulong,ulong>.CompositeMaskedEvent evt)
         {
            if (evt.oldMask != 0)
               UnsubscribeOutputEvent(evt.key, evt.oldMask, "lo" + evt.key + "Subscription");
            if (evt.newMask != 0)
               SubscribeOutputEvent(evt.key, evt.newMask, "lo" + evt.key + "Subscription");
         };
         
      }
      public void AddOutputEventHandler(Subscriber<OutputEvent>.EventOccurred handler, ulong id, ulong mask)
      {
         // The publisher takes mask before id, which is the reverse of this method's parameters.
         publisher_.Subscribe(handler, mask, id);
         
      }
      public void RemoveOutputEventHandler(Subscriber<OutputEvent>.EventOccurred handler, ulong id, ulong mask)
      {
         publisher_.Unsubscribe(handler, mask, id);
      }
      
      // Functions related to event handling
      
      protected void OutputEventOccurred(object sender, Connection.RemoteEvent evt)
      {
         // Events of any other type are ignored.
         if (evt.evt is OutputEvent)
         {
            OutputEvent data = (OutputEvent)evt.evt as OutputEvent;
            publisher_.Publish(data, data.mask, data.id);
         }
      }
   
	  protected Connection connection_;
      protected CompositeMaskedPublisher<OutputEvent,ulong,ulong> publisher_;
      
      /// <summary>
      /// Compose is bitwise OR. Overlaps counts masks that share at least one bit as matching, so
      /// 0x6 and 0x3 match on bit 1, while 0x4 and 0x3 do not.
      /// </summary>
      protected class MaskComposer : MaskedPublisher<OutputEvent, ulong>.IComposer
      {
         public ulong Compose(ulong m1, ulong m2) {return m1|m2;}
         public bool Equals(ulong m1, ulong m2) {return m1 == m2;}
         public bool Overlaps(ulong m1, ulong m2) {return ((m1 & m2) != 0);}
      };
      protected MaskComposer composer_ = new MaskComposer();
   }
}
