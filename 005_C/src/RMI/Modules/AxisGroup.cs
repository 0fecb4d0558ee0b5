/*
 * Gives a client typed remote access to axis-group commands and queries through a Connection, and
 * routes incoming segment and group-data events to local handlers keyed by group name. Each
 * request method fills a nested CommTypes object and passes it to Connection.Send with the literal
 * "AxisGroup" and the reply type it expects. A MessageError reply becomes an Exception carrying
 * its returned text; any other reply is cast to the expected type. Events arrive through one
 * handler registered on the connection in the constructor, which picks one of two
 * CompositePublisher instances by the payload's runtime type. Those publishers'
 * SubscriptionListNotEmpty and SubscriptionListEmpty events drive the protected methods that send
 * remote subscribe and unsubscribe requests, so remote subscriptions track local handler
 * registration per group.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
    public class AxisGroup : IAxisGroup
    {
        /// <summary>
        /// Used by every request and by event registration. It is set only in the constructor,
        /// which does not check for null, so a null connection throws NullReferenceException at the
        /// first AddEventHandler call.
        /// </summary>
        protected Connection connection_;

        /// <summary>
        /// Local SegmentEvent handlers, grouped by key; AxisGroupEventOccurred publishes here using
        /// the event's axisGroup field as the key.
        /// </summary>
        protected CompositePublisher<SegmentEvent, string> segmentPublisher_ = new CompositePublisher<SegmentEvent, string>();
        /// <summary>
        /// Local AxisGroupDataEvent handlers, grouped by key; these events are keyed by their
        /// groupName field, not by an axisGroup field.
        /// </summary>
        protected CompositePublisher<AxisGroupDataEvent, string> dataPublisher_ = new CompositePublisher<AxisGroupDataEvent, string>();

        /// <summary>
        /// Both event types are registered here, before the publisher events are wired, and the
        /// connection handlers are registered only once. Subscription names are built from the key:
        /// key "G1" gives "agSegG1Subscription" for segments and "agDataG1Subscription" for data.
        /// </summary>
        public AxisGroup(Connection c)
        {
            connection_ = c;
            // Both event types go to the same method, which tells them apart by type.
            connection_.AddEventHandler(typeof(SegmentEvent), AxisGroupEventOccurred);
            connection_.AddEventHandler(typeof(AxisGroupDataEvent), AxisGroupEventOccurred);

            // The request is sent synchronously inside this delegate, so an error reply throws
            // from here into whatever code raised the publisher event.
            segmentPublisher_.SubscriptionListNotEmpty += delegate(object sender, CompositePublisher<SegmentEvent, string>.CompositePublisherEvent evt)
            { SubscribeSegmentEvent(evt.key, "agSeg" + evt.key + "Subscription"); };
            // The same format string as the subscribe delegate is rebuilt here, so the unsubscribe
            // request names the subscription created above; the two strings must be changed
            // together.
            segmentPublisher_.SubscriptionListEmpty += delegate(object sender, CompositePublisher<SegmentEvent, string>.CompositePublisherEvent evt)
            { UnsubscribeSegmentEvent(evt.key, "agSeg" + evt.key + "Subscription"); };

            // Same pattern for data events; the "agData" prefix keeps a group's data subscription
            // name distinct from its segment subscription name.
            dataPublisher_.SubscriptionListNotEmpty += delegate(object sender, CompositePublisher<AxisGroupDataEvent, string>.CompositePublisherEvent evt)
            { SubscribeAxisGroupDataEvent(evt.key, "agData" + evt.key + "Subscription"); };
            dataPublisher_.SubscriptionListEmpty += delegate(object sender, CompositePublisher<AxisGroupDataEvent, string>.CompositePublisherEvent evt)
            { UnsubscribeAxisGroupDataEvent(evt.key, "agData" + evt.key + "Subscription"); };
        }

        /// <summary>
        /// This only adds the handler locally. Any remote subscribe request comes from the
        /// SubscriptionListNotEmpty delegate wired in the constructor.
        /// </summary>
        public void AddSegmentEventHandler(Subscriber<SegmentEvent>.EventOccurred handler, string axisGroup)
        {
            segmentPublisher_.Subscribe(handler, axisGroup);
        }
        /// <summary>
        /// Any remote unsubscribe request comes from the SubscriptionListEmpty delegate, not from
        /// this method directly.
        /// </summary>
        public void RemoveSegmentEventHandler(Subscriber<SegmentEvent>.EventOccurred handler, string axisGroup)
        {
            segmentPublisher_.Unsubscribe(handler, axisGroup);
        }

        /// <summary>
        /// The key must match the groupName that data events carry, because that field selects the
        /// handlers at publish time.
        /// </summary>
        public void AddAxisGroupDataEventHandler(Subscriber<AxisGroupDataEvent>.EventOccurred handler, string axisGroup)
        {
            dataPublisher_.Subscribe(handler, axisGroup);
        }
        public void RemoveAxisGroupDataEventHandler(Subscriber<AxisGroupDataEvent>.EventOccurred handler, string axisGroup)
        {
            dataPublisher_.Unsubscribe(handler, axisGroup);
        }

        /// <summary>
        /// Called by the connection for both registered event types, with the payload in evt.evt. A
        /// payload of any other type matches neither branch and is dropped.
        /// </summary>
        protected void AxisGroupEventOccurred(object sender, Connection.RemoteEvent evt)
        {
            if (evt.evt is SegmentEvent)
            {
                SegmentEvent seg_evt = (SegmentEvent)evt.evt;
                // The key is the event's axisGroup, matching the key passed to
                // AddSegmentEventHandler.
                segmentPublisher_.Publish(seg_evt, seg_evt.axisGroup);
            }
            else if (evt.evt is AxisGroupDataEvent)
            {
                AxisGroupDataEvent data_evt = (AxisGroupDataEvent)evt.evt;
                // Data events are routed by groupName, so handlers are matched only if the sender
                // fills that field.
                dataPublisher_.Publish(data_evt, data_evt.groupName);
            }
        }

        /// <summary>
        /// Every request method below follows this shape: build the request, call Send with the
        /// expected reply type, throw on MessageError, then cast. A reply that is neither a
        /// MessageError nor the expected type makes the cast throw InvalidCastException. A null
        /// reply passes both steps and then throws NullReferenceException when its field is read.
        /// </summary>
        public void GetAxesInGroup(string groupName, out string[] axisName)
        {
            AxisGroup.CommTypes.GetAxesInGroup send = new AxisGroup.CommTypes.GetAxesInGroup();
            send.groupName = groupName;

            object rtn = connection_.Send("AxisGroup", send, typeof(AxisGroup.CommTypes.GetAxesInGroupReply));
            // Only the MessageError's returned text is kept, as the plain Exception's message; no
            // other detail from the reply is passed on.
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

            AxisGroup.CommTypes.GetAxesInGroupReply reply = (AxisGroup.CommTypes.GetAxesInGroupReply)rtn;
            // The array is passed out as received. With XmlElement on an array field, each name is
            // a separate sibling axisName element with no wrapper element.
            axisName = reply.axisName;
        }
        /// <summary>
        /// Same request shape as GetAxesInGroup; the request element is groupName and the reply
        /// carries AxisGroupFrameInfo entries as repeated frame elements.
        /// </summary>
        public void GetFrameInfo(string groupName, out AxisGroupFrameInfo[] frame)
        {
            AxisGroup.CommTypes.GetFrameInfo send = new AxisGroup.CommTypes.GetFrameInfo();
            send.groupName = groupName;

            object rtn = connection_.Send("AxisGroup", send, typeof(AxisGroup.CommTypes.GetFrameInfoReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

            AxisGroup.CommTypes.GetFrameInfoReply reply = (AxisGroup.CommTypes.GetFrameInfoReply)rtn;
            frame = reply.frame;
        }
        /// <summary>
        /// This request uses an axisGroup element where some others use groupName. The XML element
        /// name follows each class's attribute, so the two spellings cannot be swapped between
        /// request classes.
        /// </summary>
        public void GetFeedbackData(string axisGroup, out AxisGroupData[] data)
        {
            AxisGroup.CommTypes.GetFeedbackData send = new AxisGroup.CommTypes.GetFeedbackData();
            send.axisGroup = axisGroup;

            object rtn = connection_.Send("AxisGroup", send, typeof(AxisGroup.CommTypes.GetFeedbackDataReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

            AxisGroup.CommTypes.GetFeedbackDataReply reply = (AxisGroup.CommTypes.GetFeedbackDataReply)rtn;
            data = reply.data;
        }
        /// <summary>
        /// Acknowledge-only commands pass AckReply as the expected type and discard the reply; a
        /// MessageError reply is the only failure they report. Hold, Pause, Resume, PlayMoves,
        /// SetFeedOverride and the single-step and subscription methods have the same shape.
        /// </summary>
        public void Abort(string axisGroup)
        {
            AxisGroup.CommTypes.Abort send = new AxisGroup.CommTypes.Abort();
            send.axisGroup = axisGroup;

            object rtn = connection_.Send("AxisGroup", send, typeof(AckReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

        }
        public void Hold(string axisGroup)
        {
            AxisGroup.CommTypes.Hold send = new AxisGroup.CommTypes.Hold();
            send.axisGroup = axisGroup;

            object rtn = connection_.Send("AxisGroup", send, typeof(AckReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

        }
        public void Pause(string axisGroup)
        {
            AxisGroup.CommTypes.Pause send = new AxisGroup.CommTypes.Pause();
            send.axisGroup = axisGroup;

            object rtn = connection_.Send("AxisGroup", send, typeof(AckReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

        }
        public void Resume(string axisGroup)
        {
            AxisGroup.CommTypes.Resume send = new AxisGroup.CommTypes.Resume();
            send.axisGroup = axisGroup;

            object rtn = connection_.Send("AxisGroup", send, typeof(AckReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

        }
        /// <summary>
        /// n is sent unchanged; zero or negative values are not rejected here and reach the peer as
        /// given.
        /// </summary>
        public void PlayMoves(string axisGroup, int n)
        {
            AxisGroup.CommTypes.PlayMoves send = new AxisGroup.CommTypes.PlayMoves();
            send.axisGroup = axisGroup;
            send.n = n;

            object rtn = connection_.Send("AxisGroup", send, typeof(AckReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

        }
        /// <summary>
        /// segID is a ulong, so values above long.MaxValue are allowed and serialize as their
        /// decimal text.
        /// </summary>
        public void GetSegmentInfo(string axisGroup, ulong segID, out SegmentInfo segInfo)
        {
            AxisGroup.CommTypes.GetSegmentInfo send = new AxisGroup.CommTypes.GetSegmentInfo();
            send.axisGroup = axisGroup;
            send.segID = segID;

            object rtn = connection_.Send("AxisGroup", send, typeof(AxisGroup.CommTypes.GetSegmentInfoReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

            AxisGroup.CommTypes.GetSegmentInfoReply reply = (AxisGroup.CommTypes.GetSegmentInfoReply)rtn;
            segInfo = reply.segInfo;
        }
        /// <summary>
        /// Unlike GetSegmentInfo, the request carries no segment ID; only the group is sent.
        /// </summary>
        public void GetCurrentSegmentInfo(string axisGroup, out SegmentInfo segInfo)
        {
            AxisGroup.CommTypes.GetCurrentSegmentInfo send = new AxisGroup.CommTypes.GetCurrentSegmentInfo();
            send.axisGroup = axisGroup;

            object rtn = connection_.Send("AxisGroup", send, typeof(AxisGroup.CommTypes.GetCurrentSegmentInfoReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

            AxisGroup.CommTypes.GetCurrentSegmentInfoReply reply = (AxisGroup.CommTypes.GetCurrentSegmentInfoReply)rtn;
            segInfo = reply.segInfo;
        }
        /// <summary>
        /// The reply holds zero or more SegmentInfo entries as repeated segInfo elements, returned
        /// unchanged.
        /// </summary>
        public void GetAllSegmentInfo(string axisGroup, out SegmentInfo[] segInfo)
        {
            AxisGroup.CommTypes.GetAllSegmentInfo send = new AxisGroup.CommTypes.GetAllSegmentInfo();
            send.axisGroup = axisGroup;

            object rtn = connection_.Send("AxisGroup", send, typeof(AxisGroup.CommTypes.GetAllSegmentInfoReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

            AxisGroup.CommTypes.GetAllSegmentInfoReply reply = (AxisGroup.CommTypes.GetAllSegmentInfoReply)rtn;
            segInfo = reply.segInfo;
        }
        /// <summary>
        /// The reply's int is returned directly. If the reply has no queueSize element, the
        /// deserialized field keeps its default of 0.
        /// </summary>
        public int GetQueueSize(string axisGroup)
        {
            AxisGroup.CommTypes.GetQueueSize send = new AxisGroup.CommTypes.GetQueueSize();
            send.axisGroup = axisGroup;

            object rtn = connection_.Send("AxisGroup", send, typeof(AxisGroup.CommTypes.GetQueueSizeReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

            AxisGroup.CommTypes.GetQueueSizeReply reply = (AxisGroup.CommTypes.GetQueueSizeReply)rtn;
            return reply.queueSize;
        }
        /// <summary>
        /// The three arrays come from one reply and are passed out separately. Their lengths are
        /// not compared, so callers should not assume they match.
        /// </summary>
        public void GetCommandState(string groupName, out double[] pos, out double[] vel, out double[] trq)
        {
            AxisGroup.CommTypes.GetCommandState send = new AxisGroup.CommTypes.GetCommandState();
            send.groupName = groupName;

            object rtn = connection_.Send("AxisGroup", send, typeof(AxisGroup.CommTypes.GetCommandStateReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

            AxisGroup.CommTypes.GetCommandStateReply reply = (AxisGroup.CommTypes.GetCommandStateReply)rtn;
            pos = reply.pos;
            vel = reply.vel;
            trq = reply.trq;
        }
        /// <summary>
        /// The reply has the same shape as GetCommandState, but the request has a different root
        /// element, so the peer tells feedback state from commanded state only by that root name.
        /// </summary>
        public void GetFeedbackState(string groupName, out double[] pos, out double[] vel, out double[] trq)
        {
            AxisGroup.CommTypes.GetFeedbackState send = new AxisGroup.CommTypes.GetFeedbackState();
            send.groupName = groupName;

            object rtn = connection_.Send("AxisGroup", send, typeof(AxisGroup.CommTypes.GetFeedbackStateReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

            AxisGroup.CommTypes.GetFeedbackStateReply reply = (AxisGroup.CommTypes.GetFeedbackStateReply)rtn;
            pos = reply.pos;
            vel = reply.vel;
            trq = reply.trq;
        }
        /// <summary>
        /// GroupStatus is deserialized as the reply's status element and returned unchanged.
        /// </summary>
        public GroupStatus GetGroupStatus(string groupName)
        {
            AxisGroup.CommTypes.GetGroupStatus send = new AxisGroup.CommTypes.GetGroupStatus();
            send.groupName = groupName;

            object rtn = connection_.Send("AxisGroup", send, typeof(AxisGroup.CommTypes.GetGroupStatusReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

            AxisGroup.CommTypes.GetGroupStatusReply reply = (AxisGroup.CommTypes.GetGroupStatusReply)rtn;
            return reply.status;
        }
        /// <summary>
        /// The override value is sent as given, with no clamping or range check here.
        /// </summary>
        public void SetFeedOverride(string groupName, double over_ride)
        {
            AxisGroup.CommTypes.SetFeedOverride send = new AxisGroup.CommTypes.SetFeedOverride();
            send.groupName = groupName;
            send.over_ride = over_ride;

            object rtn = connection_.Send("AxisGroup", send, typeof(AckReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

        }
        /// <summary>
        /// Returns the reply's double directly; a missing over_ride element leaves it at 0.
        /// </summary>
        public double GetFeedOverride(string groupName)
        {
            AxisGroup.CommTypes.GetFeedOverride send = new AxisGroup.CommTypes.GetFeedOverride();
            send.groupName = groupName;

            object rtn = connection_.Send("AxisGroup", send, typeof(AxisGroup.CommTypes.GetFeedOverrideReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

            AxisGroup.CommTypes.GetFeedOverrideReply reply = (AxisGroup.CommTypes.GetFeedOverrideReply)rtn;
            return reply.over_ride;
        }
        /// <summary>
        /// EnableSingleStepMode and DisableSingleStepMode differ only in the request's root element
        /// name.
        /// </summary>
        public void EnableSingleStepMode(string groupName)
        {
            AxisGroup.CommTypes.EnableSingleStepMode send = new AxisGroup.CommTypes.EnableSingleStepMode();
            send.groupName = groupName;

            object rtn = connection_.Send("AxisGroup", send, typeof(AckReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

        }
        public void DisableSingleStepMode(string groupName)
        {
            AxisGroup.CommTypes.DisableSingleStepMode send = new AxisGroup.CommTypes.DisableSingleStepMode();
            send.groupName = groupName;

            object rtn = connection_.Send("AxisGroup", send, typeof(AckReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

        }
        /// <summary>
        /// Invoked from the segment publisher delegate in the constructor. It sends both the group
        /// key and the generated name, which must match the name that UnsubscribeSegmentEvent sends
        /// later.
        /// </summary>
        protected void SubscribeSegmentEvent(string axisGroup, string subscription)
        {
            AxisGroup.CommTypes.SubscribeSegmentEvent send = new AxisGroup.CommTypes.SubscribeSegmentEvent();
            send.axisGroup = axisGroup;
            send.subscription = subscription;

            object rtn = connection_.Send("AxisGroup", send, typeof(AckReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

        }
        /// <summary>
        /// The request carries the same two fields as SubscribeSegmentEvent, so the peer receives
        /// the name that was given at subscription.
        /// </summary>
        protected void UnsubscribeSegmentEvent(string axisGroup, string subscription)
        {
            AxisGroup.CommTypes.UnsubscribeSegmentEvent send = new AxisGroup.CommTypes.UnsubscribeSegmentEvent();
            send.axisGroup = axisGroup;
            send.subscription = subscription;

            object rtn = connection_.Send("AxisGroup", send, typeof(AckReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

        }
        /// <summary>
        /// Invoked from the data publisher delegate. It sends the element axisGroup, while the key
        /// it came from is matched against events' groupName field.
        /// </summary>
        protected void SubscribeAxisGroupDataEvent(string axisGroup, string subscription)
        {
            AxisGroup.CommTypes.SubscribeAxisGroupDataEvent send = new AxisGroup.CommTypes.SubscribeAxisGroupDataEvent();
            send.axisGroup = axisGroup;
            send.subscription = subscription;

            object rtn = connection_.Send("AxisGroup", send, typeof(AckReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

        }
        /// <summary>
        /// Mirrors SubscribeAxisGroupDataEvent, using the subscription name rebuilt from the same
        /// key.
        /// </summary>
        protected void UnsubscribeAxisGroupDataEvent(string axisGroup, string subscription)
        {
            AxisGroup.CommTypes.UnsubscribeAxisGroupDataEvent send = new AxisGroup.CommTypes.UnsubscribeAxisGroupDataEvent();
            send.axisGroup = axisGroup;
            send.subscription = subscription;

            object rtn = connection_.Send("AxisGroup", send, typeof(AckReply));
            if (rtn is MessageError)
            { throw new Exception(((MessageError)rtn).returned); }

        }

        /// <summary>
        /// Request and reply classes for XmlSerializer. Each XmlRoot name sets the root element the
        /// peer sees, and each XmlElement name sets a child element. Renaming a C# class or field
        /// leaves the XML unchanged, while editing these strings changes the XML itself.
        /// </summary>
        public class CommTypes
        {
            [XmlRoot("getAxesInGroup")]
            public class GetAxesInGroup
            {
                [XmlElement("groupName")]
                public string groupName;
            };
            
            /// <summary>
            /// The XmlElement attribute on the array gives one axisName element per entry, with no
            /// enclosing list element.
            /// </summary>
            [XmlRoot("getAxesInGroupReply")]
            public class GetAxesInGroupReply
            {
                [XmlElement("axisName")]
                public string[] axisName;
            };
            
            [XmlRoot("getFrameInfo")]
            public class GetFrameInfo
            {
                [XmlElement("groupName")]
                public string groupName;
            };
            
            [XmlRoot("getFrameInfoReply")]
            public class GetFrameInfoReply
            {
                [XmlElement("frame")]
                public AxisGroupFrameInfo[] frame;
            };
            
            [XmlRoot("getFeedbackData")]
            public class GetFeedbackData
            {
                [XmlElement("axisGroup")]
                public string axisGroup;
            };
            
            [XmlRoot("getFeedbackDataReply")]
            public class GetFeedbackDataReply
            {
                [XmlElement("data")]
                public AxisGroupData[] data;
            };
            
            [XmlRoot("abort")]
            public class Abort
            {
                [XmlElement("axisGroup")]
                public string axisGroup;
            };
            
            [XmlRoot("hold")]
            public class Hold
            {
                [XmlElement("axisGroup")]
                public string axisGroup;
            };
            
            [XmlRoot("pause")]
            public class Pause
            {
                [XmlElement("axisGroup")]
                public string axisGroup;
            };
            
            [XmlRoot("resume")]
            public class Resume
            {
                [XmlElement("axisGroup")]
                public string axisGroup;
            };
            
            /// <summary>
            /// n serializes as a plain integer element alongside axisGroup.
            /// </summary>
            [XmlRoot("playMoves")]
            public class PlayMoves
            {
                [XmlElement("axisGroup")]
                public string axisGroup;
                [XmlElement("n")]
                public int n;
            };
            
            [XmlRoot("getSegmentInfo")]
            public class GetSegmentInfo
            {
                [XmlElement("axisGroup")]
                public string axisGroup;
                /// <summary>
                /// ulong serializes as an unsignedLong element.
                /// </summary>
                [XmlElement("segID")]
                public ulong segID;
            };
            
            [XmlRoot("getSegmentInfoReply")]
            public class GetSegmentInfoReply
            {
                [XmlElement("segInfo")]
                public SegmentInfo segInfo;
            };
            
            [XmlRoot("getCurrentSegmentInfo")]
            public class GetCurrentSegmentInfo
            {
                [XmlElement("axisGroup")]
                public string axisGroup;
            };
            
            [XmlRoot("getCurrentSegmentInfoReply")]
            public class GetCurrentSegmentInfoReply
            {
                [XmlElement("segInfo")]
                public SegmentInfo segInfo;
            };
            
            [XmlRoot("getAllSegmentInfo")]
            public class GetAllSegmentInfo
            {
                [XmlElement("axisGroup")]
                public string axisGroup;
            };
            
            [XmlRoot("getAllSegmentInfoReply")]
            public class GetAllSegmentInfoReply
            {
                [XmlElement("segInfo")]
                public SegmentInfo[] segInfo;
            };
            
            [XmlRoot("getQueueSize")]
            public class GetQueueSize
            {
                [XmlElement("axisGroup")]
                public string axisGroup;
            };
            
            /// <summary>
            /// A value-type field: if the element is absent on deserialization it stays 0 rather
            /// than null.
            /// </summary>
            [XmlRoot("getQueueSizeReply")]
            public class GetQueueSizeReply
            {
                [XmlElement("queueSize")]
                public int queueSize;
            };
            
            [XmlRoot("getCommandState")]
            public class GetCommandState
            {
                [XmlElement("groupName")]
                public string groupName;
            };
            
            /// <summary>
            /// Each array serializes as its own run of repeated pos, vel and trq elements, so
            /// counts can differ per run.
            /// </summary>
            [XmlRoot("getCommandStateReply")]
            public class GetCommandStateReply
            {
                [XmlElement("pos")]
                public double[] pos;
                [XmlElement("vel")]
                public double[] vel;
                [XmlElement("trq")]
                public double[] trq;
            };
            
            [XmlRoot("getFeedbackState")]
            public class GetFeedbackState
            {
                [XmlElement("groupName")]
                public string groupName;
            };
            
            [XmlRoot("getFeedbackStateReply")]
            public class GetFeedbackStateReply
            {
                [XmlElement("pos")]
                public double[] pos;
                [XmlElement("vel")]
                public double[] vel;
                [XmlElement("trq")]
                public double[] trq;
            };
            
            [XmlRoot("getGroupStatus")]
            public class GetGroupStatus
            {
                [XmlElement("groupName")]
                public string groupName;
            };
            
            [XmlRoot("getGroupStatusReply")]
            public class GetGroupStatusReply
            {
                [XmlElement("status")]
                public GroupStatus status;
            };
            
            /// <summary>
            /// The element name keeps the underscore, matching the field name.
            /// </summary>
            [XmlRoot("setFeedOverride")]
            public class SetFeedOverride
            {
                [XmlElement("groupName")]
                public string groupName;
                [XmlElement("over_ride")]
                public double over_ride;
            };
            
            [XmlRoot("getFeedOverride")]
            public class GetFeedOverride
            {
                [XmlElement("groupName")]
                public string groupName;
            };
            
            [XmlRoot("getFeedOverrideReply")]
            public class GetFeedOverrideReply
            {
                [XmlElement("over_ride")]
                public double over_ride;
            };
            
            [XmlRoot("enableSingleStepMode")]
            public class EnableSingleStepMode
            {
                [XmlElement("groupName")]
                public string groupName;
            };
            
            [XmlRoot("disableSingleStepMode")]
            public class DisableSingleStepMode
            {
                [XmlElement("groupName")]
                public string groupName;
            };
            
            /// <summary>
            /// The subscription string is built in the constructor delegates from the group key.
            /// </summary>
            [XmlRoot("subscribeSegmentEvent")]
            public class SubscribeSegmentEvent
            {
                [XmlElement("axisGroup")]
                public string axisGroup;
                [XmlElement("subscription")]
                public string subscription;
            };
            
            [XmlRoot("unsubscribeSegmentEvent")]
            public class UnsubscribeSegmentEvent
            {
                [XmlElement("axisGroup")]
                public string axisGroup;
                [XmlElement("subscription")]
                public string subscription;
            };
            
            [XmlRoot("subscribeAxisGroupDataEvent")]
            public class SubscribeAxisGroupDataEvent
            {
                [XmlElement("axisGroup")]
                public string axisGroup;
                [XmlElement("subscription")]
                public string subscription;
            };
            
            /// <summary>
            /// This class needs the same element names as SubscribeAxisGroupDataEvent for the
            /// paired requests to carry matching fields.
            /// </summary>
            [XmlRoot("unsubscribeAxisGroupDataEvent")]
            public class UnsubscribeAxisGroupDataEvent
            {
                [XmlElement("axisGroup")]
                public string axisGroup;
                [XmlElement("subscription")]
                public string subscription;
            };
        };
    }
}
