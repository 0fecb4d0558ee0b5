/*
 * Wraps a remote "Diagnostics" module that is reached over a connection. Each query builds a
 * request object from CommTypes and sends it along with the reply type it expects. It then either
 * throws with the text of a MessageError or returns the single ulong field of the reply. Memory
 * events that arrive on the connection pass through MemoryEventOccurred into a publisher, whose
 * local handlers are added and removed through AddMemoryEventHandler and RemoveMemoryEventHandler.
 * The publisher's SubscriptionListNotEmpty and SubscriptionListEmpty events send subscribe and
 * unsubscribe requests under one fixed subscription name, so the remote subscription follows the
 * local handler list.
 */
using System;
using System.Xml.Serialization;

namespace Ixbeza.IEC61131.RMI.Modules
{
    // **** Referenced Classes ****

    // Ixbeza.IEC61131.RMI.Util.Subscriber

    /// <summary>
    /// Diagnostics Controller API
    /// </summary>
    public class Diagnostics : IDiagnostics
    {
        // **** Fields ****
        protected Ixbeza.IEC61131.RMI.Util.Connection connection_;
        /// <summary>
        /// One publisher per instance, shared by the handler registration methods and
        /// MemoryEventOccurred.
        /// </summary>
        protected Ixbeza.IEC61131.RMI.Util.Publisher<MemoryEvent> publisher_ = new Ixbeza.IEC61131.RMI.Util.Publisher<MemoryEvent>();

        /// <summary>
        /// Constructor
        /// </summary>
        public Diagnostics(Ixbeza.IEC61131.RMI.Util.Connection c)
        {
            // **** Construction ****
            connection_ = c;
            // Connection events of type MemoryEvent are routed to MemoryEventOccurred, which is
            // the only way they reach publisher_.
            connection_.AddEventHandler(
                typeof(MemoryEvent),
                this.MemoryEventOccurred);


            // **** Publisher Setup ****
            publisher_.SubscriptionListNotEmpty += (sender, empty) => { this.SubscribeMemoryEvent("diagSubscription"); };
            // Both handlers use the same literal subscription name, so subscribe and unsubscribe
            // always act on one remote subscription. A MessageError reply throws from inside these
            // handlers, so the exception surfaces in whatever code raised the publisher event.
            publisher_.SubscriptionListEmpty += (sender, empty) => { this.UnsubscribeMemoryEvent("diagSubscription"); };
        }

        // **** Communication Types ****
        // Class: Diagnostics
        public class CommTypes
        {
            // **** GetBytesFree ****
            [XmlRoot("getBytesFree")]
            public class GetBytesFree
            {
            }

            /// <summary>
            /// Each root and element name must match the XML that the remote module produces, or
            /// the reply fields stay at their defaults. The request classes with no fields
            /// serialize to an empty root element.
            /// </summary>
            [XmlRoot("getBytesFreeReply")]
            public class GetBytesFreeReply
            {
                [XmlElement("bytesFree")]
                public ulong bytesFree;
            }

            // **** getMaxBlockSize ****
            [XmlRoot("getMaxBlockSize")]
            public class GetMaxBlockSize
            {
            }

            [XmlRoot("getMaxBlockSizeReply")]
            public class GetMaxBlockSizeReply
            {
                [XmlElement("maxBlockSize")]
                public ulong maxBlockSize;
            }

            // **** getTotalMemorySize ****
            [XmlRoot("getTotalMemorySize")]
            public class GetTotalMemorySize
            {
            }

            [XmlRoot("getTotalMemorySizeReply")]
            public class GetTotalMemorySizeReply
            {
                [XmlElement("totalMemory")]
                public ulong totalMemory;
            }

            // **** getFSTotalMemory ****
            [XmlRoot("getFSTotalMemory")]
            public class GetFSTotalMemory
            {
                /// <summary>
                /// Passed to the remote module unchanged. XmlSerializer leaves out the element when
                /// fsName is null.
                /// </summary>
                [XmlElement("fsName")]
                public string fsName;
            }

            [XmlRoot("getFSTotalMemoryReply")]
            public class GetFSTotalMemoryReply
            {
                [XmlElement("totalMemory")]
                public ulong totalMemory;
            }

            // **** getFSBytesFree ****
            [XmlRoot("getFSBytesFree")]
            public class GetFSBytesFree
            {
                [XmlElement("fsName")]
                public string fsName;
            }

            [XmlRoot("getFSBytesFreeReply")]
            public class GetFSBytesFreeReply
            {
                [XmlElement("bytesFree")]
                public ulong bytesFree;
            }

            // **** subscribeMemoryEvent ****
            [XmlRoot("subscribeMemoryEvent")]
            public class SubscribeMemoryEvent
            {
                /// <summary>
                /// Carries the name that SubscribeMemoryEvent receives, which the constructor fixes
                /// as "diagSubscription".
                /// </summary>
                [XmlElement("subscription")]
                public string subscription;
            }

            // **** unsubscribeMemoryEvent ****
            [XmlRoot("unsubscribeMemoryEvent")]
            public class UnsubscribeMemoryEvent
            {
                [XmlElement("subscription")]
                public string subscription;
            }
        }

        // **** Event Handlers ****
        public void AddMemoryEventHandler(Ixbeza.IEC61131.RMI.Util.Subscriber<MemoryEvent>.EventOccurred handler) { publisher_.Subscribe(handler); }
        /// <summary>
        /// Only changes the local list. Any remote subscribe or unsubscribe comes from the
        /// publisher events wired in the constructor.
        /// </summary>
        public void RemoveMemoryEventHandler(Ixbeza.IEC61131.RMI.Util.Subscriber<MemoryEvent>.EventOccurred handler) { publisher_.Unsubscribe(handler); }

        // **** CommHandlers ****
        protected void MemoryEventOccurred(object sender, Ixbeza.IEC61131.RMI.Util.Connection.RemoteEvent evt)
        {
            // The type test guards the cast below. A payload that is not a MemoryEvent is dropped
            // without notice.
            if (evt.evt is MemoryEvent)
            {
                MemoryEvent memory_event = (MemoryEvent)evt.evt;
                // Hands the event to every handler that was registered through
                // AddMemoryEventHandler.
                publisher_.Publish(memory_event);
            }
        }
        // **** Methods ****

        // **** getBytesFree ****
        public ulong GetBytesFree()
        {
            var transmit = new CommTypes.GetBytesFree
            {
            };
            // Send returns either a MessageError or an object of the requested reply type, and the
            // branch below tells the two apart.
            var result = connection_.Send("Diagnostics", transmit, typeof(CommTypes.GetBytesFreeReply));
            if (result is MessageError)
            {
                // The exception message is the error's returned text, so callers see only a
                // general Exception carrying the remote message.
                throw new Exception(((MessageError)result).returned);
            }
            else
            {
                // If the result is some other type this cast throws InvalidCastException. If the
                // result is null, the cast succeeds and the field access throws
                // NullReferenceException.
                var response = (CommTypes.GetBytesFreeReply)result;
                return response.bytesFree;
            }
        }

        // **** getMaxBlockSize ****
        public ulong GetMaxBlockSize()
        {
            var transmit = new CommTypes.GetMaxBlockSize
            {
            };
            // Same request and reply pattern as GetBytesFree, differing only in the message types
            // and the field that is read.
            var result = connection_.Send("Diagnostics", transmit, typeof(CommTypes.GetMaxBlockSizeReply));
            if (result is MessageError)
            {
                throw new Exception(((MessageError)result).returned);
            }
            else
            {
                var response = (CommTypes.GetMaxBlockSizeReply)result;
                return response.maxBlockSize;
            }
        }

        // **** getTotalMemorySize ****
        public ulong GetTotalMemorySize()
        {
            var transmit = new CommTypes.GetTotalMemorySize
            {
            };
            // Same pattern again, reading totalMemory from the reply.
            var result = connection_.Send("Diagnostics", transmit, typeof(CommTypes.GetTotalMemorySizeReply));
            if (result is MessageError)
            {
                throw new Exception(((MessageError)result).returned);
            }
            else
            {
                var response = (CommTypes.GetTotalMemorySizeReply)result;
                return response.totalMemory;
            }
        }

        // **** getFSTotalMemory ****
        /// <summary>
        /// Returns the number of bytes on a file system
        /// </summary>
        public ulong GetFSTotalMemory(string fsName)
        {
            var transmit = new CommTypes.GetFSTotalMemory
            {
                fsName = fsName
            };
            // Sends the caller's fsName. Its validity is decided only by the remote side, and a
            // rejection comes back as a MessageError.
            var result = connection_.Send("Diagnostics", transmit, typeof(CommTypes.GetFSTotalMemoryReply));
            if (result is MessageError)
            {
                throw new Exception(((MessageError)result).returned);
            }
            else
            {
                var response = (CommTypes.GetFSTotalMemoryReply)result;
                return response.totalMemory;
            }
        }


        // **** getFSBytesFree ****
        /// <summary>
        /// Returns the number of bytes remaining on a file system
        /// </summary>
        public ulong GetFSBytesFree(string fsName)
        {
            var transmit = new CommTypes.GetFSBytesFree
            {
                fsName = fsName
            };
            // Mirrors GetFSTotalMemory but expects a reply carrying bytesFree.
            var result = connection_.Send("Diagnostics", transmit, typeof(CommTypes.GetFSBytesFreeReply));
            if (result is MessageError)
            {
                throw new Exception(((MessageError)result).returned);
            }
            else
            {
                var response = (CommTypes.GetFSBytesFreeReply)result;
                return response.bytesFree;
            }
        }

        // **** subscribeMemoryEvent ****
        protected void SubscribeMemoryEvent(string subscription)
        {
            var transmit = new CommTypes.SubscribeMemoryEvent
            {
                subscription = subscription
            };
            // Expects a plain AckReply. On success nothing is read from it, so the method just
            // returns.
            var result = connection_.Send(
                "Diagnostics",
                transmit,
                typeof(AckReply));
            if (result is MessageError)
            {
                throw new Exception(((MessageError)result).returned);
            }
        }

        // **** unsubscribeMemoryEvent ****
        protected void UnsubscribeMemoryEvent(string subscription)
        {
            var transmit = new CommTypes.UnsubscribeMemoryEvent
            {
                subscription = subscription
            };
            // Same acknowledgement handling as SubscribeMemoryEvent, for the matching unsubscribe
            // message.
            var result = connection_.Send(
                "Diagnostics",
                transmit,
                typeof(AckReply));
            if (result is MessageError)
            {
                throw new Exception(((MessageError)result).returned);
            }
        }
    } // Class Diagnostics
}
