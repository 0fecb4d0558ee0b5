/*
 * Wraps remote analog input operations over a shared connection. ReadAnalogInput sends a
 * readAnalogInput request and returns the reply's value. Event handlers are registered per input
 * id in a composite publisher, whose SubscriptionListNotEmpty and SubscriptionListEmpty events
 * send subscribe and unsubscribe requests to the remote side. Events arriving from the connection
 * are passed back through the publisher, keyed by their id. Any remote call that returns a
 * MessageError is raised as an Exception.
 */
using System;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
    /// <summary>
    /// Analog Input Module API
    /// </summary>
    public class AnalogInput : IAnalogInput
    {
        // **** Fields ****
        protected Ixbeza.IEC61131.RMI.Util.Connection connection_;
        /// <summary>
        /// Keyed by analog input id, so each id has its own set of handlers and its own remote
        /// subscription.
        /// </summary>
        protected Ixbeza.IEC61131.RMI.Util.CompositePublisher<AnalogInputEvent, ulong> publisher_ = new Ixbeza.IEC61131.RMI.Util.CompositePublisher<AnalogInputEvent, ulong>();

        /// <summary>
        /// Constructor
        /// </summary>
        public AnalogInput(Ixbeza.IEC61131.RMI.Util.Connection c)
        {
            // **** Construction ****
            connection_ = c;
            // The connection hands every AnalogInputEvent to this object, and the object then
            // dispatches it through the publisher.
            connection_.AddEventHandler(
                typeof(AnalogInputEvent),
                this.AnalogInputEventOccurred);


            // **** Publisher Setup ****
            publisher_.SubscriptionListNotEmpty += (sender, evt) => { this.SubscribeAnalogInputEvent(evt.key, "ai" + evt.key + "Subscription"); };
            // The subscription name is built the same way for subscribe and unsubscribe, so both
            // requests refer to one remote subscription; for id 3 it is "ai3Subscription".
            publisher_.SubscriptionListEmpty += (sender, evt) => { this.UnsubscribeAnalogInputEvent(evt.key, "ai" + evt.key + "Subscription"); };
        }

        /// <summary>
        /// XML-serialized request and reply shapes; the XmlRoot and XmlElement names are the
        /// element names sent to and read from the remote side.
        /// </summary>
        public class CommTypes
        {
            // **** readAnalogInput ****
            [XmlRoot("readAnalogInput")]
            public class ReadAnalogInput
            {
                [XmlElement("id")]
                public ulong id;
            }

            [XmlRoot("readAnalogInputReply")]
            public class ReadAnalogInputReply
            {
                [XmlElement("val")]
                public double val;
            }

            // **** subscribeAnalogInputEvent ****
            [XmlRoot("subscribeAnalogInputEvent")]
            public class SubscribeAnalogInputEvent
            {
                [XmlElement("id")]
                public ulong id;
                [XmlElement("sub")]
                public string sub;
            }

            // **** unsubscribeAnalogInputEvent ****
            [XmlRoot("unsubscribeAnalogInputEvent")]
            public class UnsubscribeAnalogInputEvent
            {
                [XmlElement("id")]
                public ulong id;
                [XmlElement("sub")]
                public string sub;
            }
        }

        // **** Event Handlers ****
        public void AddAnalogInputEventHandler(Ixbeza.IEC61131.RMI.Util.Subscriber<AnalogInputEvent>.EventOccurred handler, ulong id) { publisher_.Subscribe(handler, id); }
        public void RemoveAnalogInputEventHandler(Ixbeza.IEC61131.RMI.Util.Subscriber<AnalogInputEvent>.EventOccurred handler, ulong id) { publisher_.Unsubscribe(handler, id); }

        // **** Comm Handlers ****
        protected void AnalogInputEventOccurred(object sender, Ixbeza.IEC61131.RMI.Util.Connection.RemoteEvent evt)
        {
            // The type test guards the cast below.
            if (evt.evt is AnalogInputEvent)
            {
                AnalogInputEvent analogInputEvent = (AnalogInputEvent)evt.evt;
                // Published under the event's own id, so it reaches the handlers that were added
                // for that id.
                publisher_.Publish(analogInputEvent, analogInputEvent.id);
            }
        }

        // **** readAnalogInput ****
        public double ReadAnalogInput(ulong id)
        {
            var transmit = new CommTypes.ReadAnalogInput
            {
                id = id,
            };
            // The reply type tells the connection what to deserialize into; the result is either a
            // MessageError or a ReadAnalogInputReply.
            var result = connection_.Send("AnalogInput", transmit, typeof(CommTypes.ReadAnalogInputReply));
            if (result is MessageError)
            {
                // The remote error text becomes the exception message, so the caller gets no
                // value.
                throw new Exception(((MessageError)result).returned);
            }
            else
            {
                var response = (CommTypes.ReadAnalogInputReply)result;
                return response.val;
            }
        }

        // **** subscribeAnalogInputEvent ****
        protected void SubscribeAnalogInputEvent(ulong id, string sub)
        {
            var transmit = new CommTypes.SubscribeAnalogInputEvent
            {
                id = id,
                sub = sub,
            };
            var result = connection_.Send(
                "AnalogInput",
                transmit,
                typeof(AckReply));
            // The AckReply content is not inspected; only a MessageError result changes the
            // outcome.
            if (result is MessageError)
            {
                throw new Exception(((MessageError)result).returned);
            }
        }

        // **** unsubscribeAnalogInputEvent ****
        protected void UnsubscribeAnalogInputEvent(ulong id, string sub)
        {
            var transmit = new CommTypes.UnsubscribeAnalogInputEvent
            {
                id = id,
                sub = sub,
            };
            var result = connection_.Send(
                "AnalogInput",
                transmit,
                typeof(AckReply));
            // As in subscribe, only a MessageError result is acted on, and it is thrown.
            if (result is MessageError)
            {
                throw new Exception(((MessageError)result).returned);
            }
        }
    } // Class AnalogInput
}
