using System;
using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
   public class LogicalInput : ILogicalInput
   {
      #region Proxied Methods
      // Read the given input.
      // @param id: The id of the input to read.
      // @return: The state of the requested input.
      public ulong Read (ulong id)
      {
         // Send the proper message
         CommTypes.Read cmd = new CommTypes.Read();
         cmd.id = id;
         object result = connection_.Send("LogicalInput", cmd, typeof (CommTypes.ReadReply));

         // Check for error
         if (result is MessageError)
            throw new Exception((result as MessageError).returned);

         // Return the requested value
         CommTypes.ReadReply data = (CommTypes.ReadReply)result;
         return data.val;
      }

      // subscribeInputEvent / unsubscribeInputEvent
      // @param cmd: The (un)subscription message carrying id, mask and token.
      // @return: None.
      protected void SendSubscription (CommTypes.SubscribeInputEvent cmd)
      {
         object result = connection_.Send("LogicalInput", cmd, typeof (AckReply));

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
            // The id of the input to read.
            [XmlElement("id")]
            public ulong id;
         }

         [XmlRoot("readReply")]
         public class ReadReply
         {
            // The state of the requested input.
            [XmlElement("val")]
            public ulong val;
         }

         [XmlRoot("subscribeInputEvent")]
         public class SubscribeInputEvent
         {
            // The id of the input to which to subscribe
            [XmlElement("id")]
            public ulong id;

            // Field indicating the bit index or set of bit indices to which to subscribe [LSB = 0]
            [XmlElement("mask")]
            public ulong mask;

            // The event subscription token
            [XmlElement("sub")]
            public string sub;
         }

         [XmlRoot("unsubscribeInputEvent")]
         public class UnsubscribeInputEvent : SubscribeInputEvent
         {
         }
      }

      public LogicalInput(Connection c)
      {
         connection_ = c;
         connection_.AddEventHandler(typeof(InputEvent), InputEventOccurred);
         publisher_ = new CompositeMaskedPublisher<InputEvent,ulong,ulong>(composer_, 0);
         // The publisher combines the masks of all handlers per id. When the combined mask for an
         // id changes, the old subscription is withdrawn before the new one is sent under the same
         // token. For example, id 5 uses "li5Subscription". A zero mask is never sent.
         publisher_.CompositeMaskChanged += delegate(object source, CompositeMaskedPublisher<InputEvent,ulong,ulong>.CompositeMaskedEvent evt)
         {
            if (evt.oldMask != 0)
               SendSubscription(new CommTypes.UnsubscribeInputEvent { id = evt.key, mask = evt.oldMask, sub = "li" + evt.key + "Subscription" });
            if (evt.newMask != 0)
               SendSubscription(new CommTypes.SubscribeInputEvent { id = evt.key, mask = evt.newMask, sub = "li" + evt.key + "Subscription" });
         };
      }
      public void AddInputEventHandler(Subscriber<InputEvent>.EventOccurred handler, ulong id, ulong mask)
      {
         // The publisher takes the mask before the id, which is the reverse of this method's
         // parameter order.
         publisher_.Subscribe(handler, mask, id);
      }
      public void RemoveInputEventHandler(Subscriber<InputEvent>.EventOccurred handler, ulong id, ulong mask)
      {
         publisher_.Unsubscribe(handler, mask, id);
      }

      // Functions related to event handling

      protected void InputEventOccurred(object sender, Connection.RemoteEvent evt)
      {
         if (evt.evt is InputEvent)
         {
            InputEvent data = (InputEvent)evt.evt;
            publisher_.Publish(data, data.mask, data.id);
         }
      }

      protected Connection connection_;
      protected CompositeMaskedPublisher<InputEvent,ulong,ulong> publisher_;

      protected class MaskComposer : MaskedPublisher<InputEvent, ulong>.IComposer
      {
         /// <summary>
         /// Combined masks are the bitwise OR, so 0x1 and 0x4 give 0x5. Two masks overlap when they
         /// share at least one bit.
         /// </summary>
         public ulong Compose(ulong m1, ulong m2) {return m1|m2;}
         public bool Equals(ulong m1, ulong m2) {return m1 == m2;}
         public bool Overlaps(ulong m1, ulong m2) {return ((m1 & m2) != 0);}
      };
      protected MaskComposer composer_ = new MaskComposer();
   }
}
