/*
 * Client-side proxy for a remote axis module reached through a Connection. Each command method
 * fills a CommTypes request, sends it to the "Axis" target together with the reply type it
 * expects, and turns a MessageError reply into a System.Exception carrying the error's returned
 * text. Remote data and status events arrive through one handler and are republished to local
 * subscribers by axis name. The two publishers report when an axis gains its first data handler,
 * loses its last one, or changes its combined status mask, and the class answers each report with
 * a subscribe or unsubscribe request, so the remote side is only asked for the events that local
 * handlers want.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Ixbeza.IEC61131.RMI.Util;

namespace Ixbeza.IEC61131.RMI.Modules
{
    /// <summary>
    /// Implements IAxis. Apart from the subscription bookkeeping held in the two publishers it
    /// keeps no axis state, so every getter below goes to the remote side on each call and returns
    /// what that reply holds.
    /// </summary>
    public class Axis :
        IAxis
    {
        /// <summary>
        /// Status publisher keyed by axis name, where each subscription also carries an AxisStatus
        /// mask. It is built in the constructor rather than here because a field initializer cannot
        /// refer to the composer and empty-mask instance fields it needs.
        /// </summary>
        protected CompositeMaskedPublisher<AxisStatusEvent, AxisStatus, string> statusPublisher_;
        /// <summary>
        /// Merges and compares masks. The same instance is handed to the status publisher and used
        /// by the mask-change handler in the constructor, so both judge masks by the same fifteen
        /// flags.
        /// </summary>
        protected AxisStatusComposer axisStatusComposer_ = new AxisStatusComposer();
        /// <summary>
        /// Default-constructed mask that stands for "no status subscription". The mask-change
        /// handler compares old and new masks against it to decide whether a remote request is
        /// needed at all, and the same instance is passed to the status publisher.
        /// </summary>
        protected AxisStatus emptyStatus_ = new AxisStatus();

        /// <summary>
        /// Data publisher keyed by axis name only; data events carry no mask, so one remote
        /// subscription per axis covers every local data handler.
        /// </summary>
        protected CompositePublisher<AxisDataEvent, string> dataPublisher_ = new CompositePublisher<AxisDataEvent, string>();

        /// <summary>
        /// Single link used both for outgoing requests and for incoming events; it is assigned once
        /// in the constructor and every remote call in this class goes through it.
        /// </summary>
        protected Connection connection_;

        /// <summary>
        /// The connection is stored before anything else because every publisher callback wired
        /// below ends in a Send on connection_. The callbacks only send requests when a publisher
        /// raises them, so no remote subscription exists until a handler is added.
        /// </summary>
        public Axis(Connection c)
        {
            connection_ = c;

            // Both event types are routed to one method, which tells them apart by the runtime
            // type of the payload.
            connection_.AddEventHandler(typeof(AxisDataEvent), new Connection.EventOccurred(AxisEventOccurred));
            connection_.AddEventHandler(typeof(AxisStatusEvent), new Connection.EventOccurred(AxisEventOccurred));

            statusPublisher_ = new CompositeMaskedPublisher<AxisStatusEvent, AxisStatus, string>(axisStatusComposer_, emptyStatus_);

            // Raised, going by its name, when an axis key gets its first data handler. The remote
            // subscription name is built from the key, so axis "X1" gives "adX1Subscription"; the
            // unsubscribe callback below builds the same string so both requests name one
            // subscription.
            dataPublisher_.SubscriptionListNotEmpty += delegate(Object sender, CompositePublisher<AxisDataEvent, string>.CompositePublisherEvent evt) {
                SubscribeAxisDataEvent(evt.key, "ad" + evt.key + "Subscription");
            };
            // Counterpart raised when the last data handler for a key leaves. It rebuilds exactly
            // the string used by the subscribe callback, "ad" + key + "Subscription", so the
            // request refers to the same subscription that was opened.
            dataPublisher_.SubscriptionListEmpty += delegate(Object sender, CompositePublisher<AxisDataEvent, string>.CompositePublisherEvent evt) {
                UnsubscribeAxisDataEvent(evt.key, "ad" + evt.key + "Subscription");
            };

            // Runs when the combined status mask for an axis changes. Status subscriptions use
            // "as" + key + "Subscription", so old and new masks share one name and the old one is
            // removed before the new one is sent. For axis "X1" going from {enabled} to {enabled,
            // fault}, an unsubscribe with {enabled} is followed by a subscribe with {enabled,
            // fault}. Going from the empty mask to {enabled} sends only the subscribe, and going
            // back to empty sends only the unsubscribe, because empty masks are never sent.
            statusPublisher_.CompositeMaskChanged += delegate(Object sender, CompositeMaskedPublisher<AxisStatusEvent, AxisStatus, string>.CompositeMaskedEvent evt) {
                // epMask changed, remove old subscription for status events
                if (!axisStatusComposer_.Equals(evt.oldMask, emptyStatus_))
                    UnsubscribeAxisStatusEvent(evt.key, evt.oldMask, "as" + evt.key + "Subscription");
                // epMask changed, add new subscription for status events
                if (!axisStatusComposer_.Equals(evt.newMask, emptyStatus_))
                    SubscribeAxisStatusEvent(evt.key, evt.newMask, "as" + evt.key + "Subscription");
            };
        }

        /// <summary>
        /// Registers a data handler for one axis name. When it is the first handler for that name,
        /// the publisher's SubscriptionListNotEmpty callback sends the remote subscribe.
        /// </summary>
        public void AddAxisDataEventHandler(Subscriber<AxisDataEvent>.EventOccurred handler, string axisName)
        {
            dataPublisher_.Subscribe(handler, axisName);
        }

        /// <summary>
        /// Removes a handler by the same handler and axis name used to add it. When no handler
        /// remains for the name, the SubscriptionListEmpty callback sends the remote unsubscribe.
        /// </summary>
        public void RemoveAxisDataEventHandler(Subscriber<AxisDataEvent>.EventOccurred handler, string axisName)
        {
            dataPublisher_.Unsubscribe(handler, axisName);
        }

        /// <summary>
        /// The mask names the status flags this handler cares about. It feeds the publisher's
        /// combined mask for the axis, and any change to that combined mask reaches the remote side
        /// through CompositeMaskChanged.
        /// </summary>
        public void AddAxisStatusEventHandler(Subscriber<AxisStatusEvent>.EventOccurred handler, string axisName, AxisStatus mask)
        {
            statusPublisher_.Subscribe(handler, mask, axisName);
        }

        /// <summary>
        /// The mask is passed along with the handler and the axis name, so it should be the one
        /// given when the handler was added.
        /// </summary>
        public void RemoveAxisStatusEventHandler(Subscriber<AxisStatusEvent>.EventOccurred handler, string axisName, AxisStatus mask)
        {
            statusPublisher_.Unsubscribe(handler, mask, axisName);
        }

        /// <summary>
        /// Entry point for every remote axis event; evt.evt holds the decoded payload. Data events
        /// are republished under their axis field. Status events are republished under their axis,
        /// with their status passed as the mask. A payload of any other type matches neither branch
        /// and is dropped silently.
        /// </summary>
        protected void AxisEventOccurred(Object sender, Connection.RemoteEvent evt)
        {
            if (evt.evt is AxisDataEvent) {
                AxisDataEvent adEvt = (AxisDataEvent)evt.evt;
                dataPublisher_.Publish(adEvt, adEvt.axis);
            } else if (evt.evt is AxisStatusEvent) {
                AxisStatusEvent asEvt = (AxisStatusEvent)evt.evt;
                // The event's own status goes in the mask position, which lets the publisher set
                // it against each subscriber's mask for that axis.
                statusPublisher_.Publish(asEvt, asEvt.status, asEvt.axis);
            }
        }

        /// <summary>
        /// Command that needs only an acknowledgement. Only an error reply matters here: an
        /// AckReply or any other non-error result returns normally and its content is discarded.
        /// </summary>
        public void ClearAlarm(string axis)
        {
            CommTypes.ClearAlarm args = new CommTypes.ClearAlarm();

            args.axis = axis;

            // Send is given the target module name, the request object and the reply type it
            // expects. It returns an object that is either a MessageError or a reply.
            Object result = connection_.Send("Axis", args, typeof(AckReply));
            
            // Every remote call in this class uses this same check. Callers receive a plain
            // System.Exception whose message is the returned text of the MessageError, not a typed
            // error, so they can only tell failures apart by that text.
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }
        }

        /// <summary>
        /// Lists the property names of one feature of an axis. The result goes out through the out
        /// array, which is the reply's own deserialized array, rather than through a return value.
        /// </summary>
        public void GetPropertyList(string axis, string feature, out string[] propertyName)
        {
            CommTypes.GetPropertyList args = new CommTypes.GetPropertyList();

            args.axis = axis;
            args.feature = feature;

            Object result = connection_.Send("Axis", args, typeof(CommTypes.GetPropertyListReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }

            // The cast assumes that any non-error result is the requested reply type; anything
            // else throws InvalidCastException here. A null result passes both the check and the
            // cast and then fails with NullReferenceException on the field read. The other getters
            // follow the same pattern.
            CommTypes.GetPropertyListReply reply = (CommTypes.GetPropertyListReply)result;
            propertyName = reply.propertyName;
        }

        /// <summary>
        /// Fetches one property addressed by axis, feature and property name, the same three keys
        /// that SetProperty writes to. The Property comes back exactly as deserialized from the
        /// reply.
        /// </summary>
        public Property GetProperty(string axis, string feature, string propertyName)
        {
            CommTypes.GetProperty args = new CommTypes.GetProperty();

            args.axis = axis;
            args.feature = feature;
            args.propertyName = propertyName;

            Object result = connection_.Send("Axis", args, typeof(CommTypes.GetPropertyReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }

            CommTypes.GetPropertyReply reply = (CommTypes.GetPropertyReply)result;
            return reply.property;
        }

        /// <summary>
        /// Here permanence is a flag inside the request, whereas drive parameters use a separate
        /// WritePermanentDriveParam message for the same choice.
        /// </summary>
        public void SetProperty(string axis, string feature, string propertyName, Property property, bool permanent)
        {
            CommTypes.SetProperty args = new CommTypes.SetProperty();

            args.axis = axis;
            args.feature = feature;
            args.propertyName = propertyName;
            args.property = property;
            args.permanent = permanent;

            Object result = connection_.Send("Axis", args, typeof(AckReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }
        }

        /// <summary>
        /// Reads one AxisData value on demand. Continuous updates come instead through
        /// AddAxisDataEventHandler and the remote data subscription.
        /// </summary>
        public AxisData GetData(string axis)
        {
            CommTypes.GetData args = new CommTypes.GetData();

            args.axis = axis;

            Object result = connection_.Send("Axis", args, typeof(CommTypes.GetDataReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }

            CommTypes.GetDataReply reply = (CommTypes.GetDataReply)result;
            return reply.axisData;
        }

        /// <summary>
        /// Reads the current status once. It uses the same AxisStatus type that status
        /// subscriptions use as their mask.
        /// </summary>
        public AxisStatus GetAxisStatus(string axis)
        {
            CommTypes.GetAxisStatus args = new CommTypes.GetAxisStatus();

            args.axis = axis;

            Object result = connection_.Send("Axis", args, typeof(CommTypes.GetAxisStatusReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }

            CommTypes.GetAxisStatusReply reply = (CommTypes.GetAxisStatusReply)result;
            return reply.axisStatus;
        }

        /// <summary>
        /// Reads a drive parameter by numeric ID. paramSize travels with the request, and the value
        /// always comes back as a ulong whatever that size is, so narrowing it is left to the
        /// caller.
        /// </summary>
        public ulong ReadDriveParam(string axis, ulong paramID, int paramSize)
        {
            CommTypes.ReadDriveParam args = new CommTypes.ReadDriveParam();

            args.axis = axis;
            args.paramID = paramID;
            args.paramSize = paramSize;

            Object result = connection_.Send("Axis", args, typeof(CommTypes.ReadDriveParamReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }

            CommTypes.ReadDriveParamReply reply = (CommTypes.ReadDriveParamReply)result;
            return reply.paramVal;
        }

        /// <summary>
        /// Writes paramVal under paramID. The value is sent as a full ulong together with
        /// paramSize, and no check of the value against that size is made on this side.
        /// </summary>
        public void WriteDriveParam(string axis, ulong paramID, int paramSize, ulong paramVal)
        {
            CommTypes.WriteDriveParam args = new CommTypes.WriteDriveParam();

            args.axis = axis;
            args.paramID = paramID;
            args.paramSize = paramSize;
            args.paramVal = paramVal;

            Object result = connection_.Send("Axis", args, typeof(AckReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }
        }

        /// <summary>
        /// Same fields as WriteDriveParam but a distinct request class, so the two requests differ
        /// only in their XML root name, writePermanentDriveParam versus writeDriveParam.
        /// </summary>
        public void WritePermanentDriveParam(string axis, ulong paramID, int paramSize, ulong paramVal)
        {
            CommTypes.WritePermanentDriveParam args = new CommTypes.WritePermanentDriveParam();

            args.axis = axis;
            args.paramID = paramID;
            args.paramSize = paramSize;
            args.paramVal = paramVal;

            Object result = connection_.Send("Axis", args, typeof(AckReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }
        }

        /// <summary>
        /// Single-axis command that gets back only an acknowledgement; no data is returned to the
        /// caller.
        /// </summary>
        public void InitializeAbsEncoder(string axis)
        {
            CommTypes.InitializeAbsEncoder args = new CommTypes.InitializeAbsEncoder();

            args.axis = axis;

            Object result = connection_.Send("Axis", args, typeof(AckReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }
        }

        /// <summary>
        /// Same request shape as InitializeAbsEncoder, one axis name and an acknowledgement, under
        /// its own root element clearStoredEncoderPos.
        /// </summary>
        public void ClearStoredEncoderPos(string axis)
        {
            CommTypes.ClearStoredEncoderPos args = new CommTypes.ClearStoredEncoderPos();

            args.axis = axis;

            Object result = connection_.Send("Axis", args, typeof(AckReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }
        }

        /// <summary>
        /// Takes an axes string rather than a single axis name and sends it unchanged in the axes
        /// element; no splitting or checking of the string happens here.
        /// </summary>
        public void Enable(string axes)
        {
            CommTypes.Enable args = new CommTypes.Enable();

            args.axes = axes;

            Object result = connection_.Send("Axis", args, typeof(AckReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }
        }

        /// <summary>
        /// Mirror of Enable: the same single axes string is sent under the disable root and only an
        /// acknowledgement is expected.
        /// </summary>
        public void Disable(string axes)
        {
            CommTypes.Disable args = new CommTypes.Disable();

            args.axes = axes;

            Object result = connection_.Send("Axis", args, typeof(AckReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }
        }

        /// <summary>
        /// Also takes the axes string and sends it unchanged, like Enable and Disable.
        /// </summary>
        public void SetZeroPos(string axes)
        {
            CommTypes.SetZeroPos args = new CommTypes.SetZeroPos();

            args.axes = axes;

            Object result = connection_.Send("Axis", args, typeof(AckReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }
        }

        /// <summary>
        /// type selects which conversion setting of the axis is read. The same short is passed to
        /// SetUnitConversion to write that setting back.
        /// </summary>
        public UnitConversion GetUnitConversion(string axis, short type)
        {
            CommTypes.GetUnitConversion args = new CommTypes.GetUnitConversion();

            args.axis = axis;
            args.type = type;

            Object result = connection_.Send("Axis", args, typeof(CommTypes.GetUnitConversionReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }

            CommTypes.GetUnitConversionReply reply = (CommTypes.GetUnitConversionReply)result;
            return reply.settings;
        }

        /// <summary>
        /// Writes the settings for the given type. A round trip is GetUnitConversion, change
        /// fields, then SetUnitConversion with the same axis and type.
        /// </summary>
        public void SetUnitConversion(string axis, short type, UnitConversion settings)
        {
            CommTypes.SetUnitConversion args = new CommTypes.SetUnitConversion();

            args.axis = axis;
            args.type = type;
            args.settings = settings;

            Object result = connection_.Send("Axis", args, typeof(AckReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }
        }

        /// <summary>
        /// type picks the limit set in the same way as for unit conversion, and the reply's
        /// constraint is returned as it was deserialized.
        /// </summary>
        public Constraint GetLimits(string axis, short type)
        {
            CommTypes.GetLimits args = new CommTypes.GetLimits();

            args.axis = axis;
            args.type = type;

            Object result = connection_.Send("Axis", args, typeof(CommTypes.GetLimitsReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }

            CommTypes.GetLimitsReply reply = (CommTypes.GetLimitsReply)result;
            return reply.constraint;
        }

        /// <summary>
        /// Writes a Constraint for the given axis and type; it is the counterpart of GetLimits.
        /// </summary>
        public void SetLimits(string axis, short type, Constraint constraint)
        {
            CommTypes.SetLimits args = new CommTypes.SetLimits();

            args.axis = axis;
            args.type = type;
            args.constraint = constraint;

            Object result = connection_.Send("Axis", args, typeof(AckReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }
        }

        /// <summary>
        /// Returns the machine cycle as a Constraint taken from the reply's range field.
        /// SetMachineCycle sends the same type back.
        /// </summary>
        public Constraint GetMachineCycle(string axis)
        {
            CommTypes.GetMachineCycle args = new CommTypes.GetMachineCycle();

            args.axis = axis;

            Object result = connection_.Send("Axis", args, typeof(CommTypes.GetMachineCycleReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }

            CommTypes.GetMachineCycleReply reply = (CommTypes.GetMachineCycleReply)result;
            return reply.range;
        }

        /// <summary>
        /// Writes the range with no local validation; the only failure reported is a MessageError
        /// from the remote side.
        /// </summary>
        public void SetMachineCycle(string axis, Constraint range)
        {
            CommTypes.SetMachineCycle args = new CommTypes.SetMachineCycle();

            args.axis = axis;
            args.range = range;

            Object result = connection_.Send("Axis", args, typeof(AckReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }
        }


        /// <summary>
        /// Called only from the data publisher's SubscriptionListNotEmpty callback. subscription is
        /// the "ad"-prefixed name built there, and an error reply is thrown from inside that
        /// callback.
        /// </summary>
        protected void SubscribeAxisDataEvent(string axisName, string subscription)
        {
            CommTypes.SubscribeAxisDataEvent args = new CommTypes.SubscribeAxisDataEvent();

            args.axisName = axisName;
            args.subscription = subscription;

            Object result = connection_.Send("Axis", args, typeof(AckReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }
        }

        /// <summary>
        /// Called only from the SubscriptionListEmpty callback, with the same name that the
        /// subscribe request used for this axis.
        /// </summary>
        protected void UnsubscribeAxisDataEvent(string axisName, string subscription)
        {
            CommTypes.UnsubscribeAxisDataEvent args = new CommTypes.UnsubscribeAxisDataEvent();

            args.axisName = axisName;
            args.subscription = subscription;

            Object result = connection_.Send("Axis", args, typeof(AckReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }
        }

        /// <summary>
        /// Called only from the mask-change handler, and never with a mask equal to emptyStatus_.
        /// It sends the axis name, the new mask and the shared "as"-prefixed name.
        /// </summary>
        protected void SubscribeAxisStatusEvent(string axisName, AxisStatus mask, string subscription)
        {
            CommTypes.SubscribeAxisStatusEvent args = new CommTypes.SubscribeAxisStatusEvent();

            args.axisName = axisName;
            args.mask = mask;
            args.subscription = subscription;

            Object result = connection_.Send("Axis", args, typeof(AckReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }
        }

        /// <summary>
        /// Sends the old mask along with the name. The name alone is the same for every mask of an
        /// axis, so the mask is what distinguishes the request.
        /// </summary>
        protected void UnsubscribeAxisStatusEvent(string axisName, AxisStatus mask, string subscription)
        {
            CommTypes.UnsubscribeAxisStatusEvent args = new CommTypes.UnsubscribeAxisStatusEvent();

            args.axisName = axisName;
            args.mask = mask;
            args.subscription = subscription;

            Object result = connection_.Send("Axis", args, typeof(AckReply));
            
            if (result is MessageError) {
                throw new System.Exception(((MessageError)result).returned);
            }
        }

        /// <summary>
        /// Mask algebra for AxisStatus over its fifteen boolean flags, supplied to the status
        /// publisher as its IComposer.
        /// </summary>
        protected class AxisStatusComposer : MaskedPublisher<AxisStatusEvent, AxisStatus>.IComposer
        {
            /// <summary>
            /// Union of two masks: a flag is set in the result when it is set in either input. For
            /// example, {enabled, moving} combined with {fault} gives {enabled, moving, fault}. A
            /// new AxisStatus is returned, so neither input is changed.
            /// </summary>
            public AxisStatus Compose(AxisStatus m1, AxisStatus m2)
            {
                AxisStatus m3 = new AxisStatus();
                m3.enabled = (m1.enabled || m2.enabled);
                m3.fault = (m1.fault || m2.fault);
                m3.warning = (m1.warning || m2.warning);
                m3.moving = (m1.moving || m2.moving);
                m3.power = (m1.power || m2.power);
                m3.onTarget = (m1.onTarget || m2.onTarget);
                m3.motionDone = (m1.motionDone || m2.motionDone);
                m3.latchCmp = (m1.latchCmp || m2.latchCmp);
                m3.cmdReady = (m1.cmdReady || m2.cmdReady);
                m3.mLock = (m1.mLock || m2.mLock);
                m3.zPoint = (m1.zPoint || m2.zPoint);
                m3.posSet = (m1.posSet || m2.posSet);
                m3.trqLim = (m1.trqLim || m2.trqLim);
                m3.positiveLim = (m1.positiveLim || m2.positiveLim);
                m3.negativeLim = (m1.negativeLim || m2.negativeLim);
                return m3;
            }

            /// <summary>
            /// Compares all fifteen flags field by field and stops at the first difference. The
            /// mask-change handler compares against emptyStatus_, so a mask counts as empty only
            /// when every flag matches that default instance.
            /// </summary>
            public bool Equals(AxisStatus m1, AxisStatus m2)
            {
                if (m1.enabled != m2.enabled)
                    return false;
                if (m1.fault != m2.fault)
                    return false;
                if (m1.warning != m2.warning)
                    return false;
                if (m1.moving != m2.moving)
                    return false;
                if (m1.power != m2.power)
                    return false;
                if (m1.onTarget != m2.onTarget)
                    return false;
                if (m1.motionDone != m2.motionDone)
                    return false;
                if (m1.latchCmp != m2.latchCmp)
                    return false;
                if (m1.cmdReady != m2.cmdReady)
                    return false;
                if (m1.mLock != m2.mLock)
                    return false;
                if (m1.zPoint != m2.zPoint)
                    return false;
                if (m1.posSet != m2.posSet)
                    return false;
                if (m1.trqLim != m2.trqLim)
                    return false;
                if (m1.positiveLim != m2.positiveLim)
                    return false;
                if (m1.negativeLim != m2.negativeLim)
                    return false;

                return true;
            }

            public bool Overlaps(AxisStatus m1, AxisStatus m2)
            {
                if (m1.enabled == m2.enabled)
                    return true;
                if (m1.fault == m2.fault)
                    return true;
                if (m1.warning == m2.warning)
                    return true;
                if (m1.moving == m2.moving)
                    return true;
                if (m1.power == m2.power)
                    return true;
                if (m1.onTarget == m2.onTarget)
                    return true;
                if (m1.motionDone == m2.motionDone)
                    return true;
                if (m1.latchCmp == m2.latchCmp)
                    return true;
                if (m1.cmdReady == m2.cmdReady)
                    return true;
                if (m1.mLock == m2.mLock)
                    return true;
                if (m1.zPoint == m2.zPoint)
                    return true;
                if (m1.posSet == m2.posSet)
                    return true;
                if (m1.trqLim == m2.trqLim)
                    return true;
                if (m1.positiveLim == m2.positiveLim)
                    return true;
                if (m1.negativeLim == m2.negativeLim)
                    return true;

                return false;
            }
        };

        /// <summary>
        /// XML message shapes for the Axis requests and replies. Under XmlSerializer the XmlRoot
        /// string, not the C# class name, becomes the root element and each XmlElement string
        /// becomes a child element, so changing one of these strings changes the message format.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
        public class CommTypes
        {
            /// <summary>
            /// Each request class here is answered either by a matching ...Reply class or by
            /// AckReply, as chosen by the reply type each method passes to Send.
            /// </summary>
            [XmlRoot("clearAlarm")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class ClearAlarm
            {
            	[XmlElement("axis")]
            	public string axis;
            }

            [XmlRoot("getPropertyList")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class GetPropertyList
            {
            	[XmlElement("axis")]
            	public string axis;
            	[XmlElement("feature")]
            	public string feature;
            }

            /// <summary>
            /// XmlElement on an array makes each name its own repeated propertyName element with no
            /// wrapping element around them. An empty list therefore has no such elements at all.
            /// </summary>
            [XmlRoot("getPropertyListReply")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class GetPropertyListReply
            {
            	[XmlElement("propertyName")]
            	public string[] propertyName;
            }

            [XmlRoot("getProperty")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class GetProperty
            {
            	[XmlElement("axis")]
            	public string axis;
            	[XmlElement("feature")]
            	public string feature;
            	[XmlElement("propertyName")]
            	public string propertyName;
            }

            /// <summary>
            /// Wraps a single Property. The nested object is serialized according to the Property
            /// type's own mapping.
            /// </summary>
            [XmlRoot("getPropertyReply")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class GetPropertyReply
            {
            	[XmlElement("property")]
            	public Property property;
            }

            [XmlRoot("setProperty")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class SetProperty
            {
            	[XmlElement("axis")]
            	public string axis;
            	[XmlElement("feature")]
            	public string feature;
            	[XmlElement("propertyName")]
            	public string propertyName;
            	[XmlElement("property")]
            	public Property property;
            	/// <summary>
            	/// Under XmlSerializer the bool is written as the text true or false.
            	/// </summary>
            	[XmlElement("permanent")]
            	public bool permanent;
            }

            [XmlRoot("getData")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class GetData
            {
            	[XmlElement("axis")]
            	public string axis;
            }

            [XmlRoot("getDataReply")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class GetDataReply
            {
            	[XmlElement("axisData")]
            	public AxisData axisData;
            }

            [XmlRoot("getAxisStatus")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class GetAxisStatus
            {
            	[XmlElement("axis")]
            	public string axis;
            }

            [XmlRoot("getAxisStatusReply")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class GetAxisStatusReply
            {
            	[XmlElement("axisStatus")]
            	public AxisStatus axisStatus;
            }

            [XmlRoot("readDriveParam")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class ReadDriveParam
            {
            	[XmlElement("axis")]
            	public string axis;
            	/// <summary>
            	/// The parameter ID is a ulong, so the serialized element holds the full unsigned
            	/// 64-bit range as decimal text.
            	/// </summary>
            	[XmlElement("paramID")]
            	public ulong paramID;
            	[XmlElement("paramSize")]
            	public int paramSize;
            }

            [XmlRoot("readDriveParamReply")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class ReadDriveParamReply
            {
            	/// <summary>
            	/// Carries the value read from the drive; ReadDriveParam returns this field
            	/// directly.
            	/// </summary>
            	[XmlElement("paramVal")]
            	public ulong paramVal;
            }

            [XmlRoot("writeDriveParam")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class WriteDriveParam
            {
            	[XmlElement("axis")]
            	public string axis;
            	[XmlElement("paramID")]
            	public ulong paramID;
            	[XmlElement("paramSize")]
            	public int paramSize;
            	[XmlElement("paramVal")]
            	public ulong paramVal;
            }

            [XmlRoot("writePermanentDriveParam")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class WritePermanentDriveParam
            {
            	[XmlElement("axis")]
            	public string axis;
            	[XmlElement("paramID")]
            	public ulong paramID;
            	[XmlElement("paramSize")]
            	public int paramSize;
            	[XmlElement("paramVal")]
            	public ulong paramVal;
            }

            [XmlRoot("initializeAbsEncoder")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class InitializeAbsEncoder
            {
            	[XmlElement("axis")]
            	public string axis;
            }

            [XmlRoot("clearStoredEncoderPos")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class ClearStoredEncoderPos
            {
            	[XmlElement("axis")]
            	public string axis;
            }

            [XmlRoot("enable")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class Enable
            {
            	/// <summary>
            	/// The three multi-axis commands use an axes element where the others use axis,
            	/// matching the parameter names of Enable, Disable and SetZeroPos.
            	/// </summary>
            	[XmlElement("axes")]
            	public string axes;
            }

            [XmlRoot("disable")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class Disable
            {
            	[XmlElement("axes")]
            	public string axes;
            }

            [XmlRoot("setZeroPos")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class SetZeroPos
            {
            	[XmlElement("axes")]
            	public string axes;
            }

            [XmlRoot("getUnitConversion")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class GetUnitConversion
            {
            	[XmlElement("axis")]
            	public string axis;
            	/// <summary>
            	/// The type selector is a short here and in SetUnitConversion, GetLimits and
            	/// SetLimits, and the same value is passed through unchanged.
            	/// </summary>
            	[XmlElement("type")]
            	public short type;
            }

            [XmlRoot("getUnitConversionReply")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class GetUnitConversionReply
            {
            	[XmlElement("settings")]
            	public UnitConversion settings;
            }

            [XmlRoot("setUnitConversion")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class SetUnitConversion
            {
            	[XmlElement("axis")]
            	public string axis;
            	[XmlElement("type")]
            	public short type;
            	[XmlElement("settings")]
            	public UnitConversion settings;
            }

            [XmlRoot("getLimits")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class GetLimits
            {
            	[XmlElement("axis")]
            	public string axis;
            	[XmlElement("type")]
            	public short type;
            }

            [XmlRoot("getLimitsReply")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class GetLimitsReply
            {
            	[XmlElement("constraint")]
            	public Constraint constraint;
            }

            [XmlRoot("setLimits")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class SetLimits
            {
            	[XmlElement("axis")]
            	public string axis;
            	[XmlElement("type")]
            	public short type;
            	[XmlElement("constraint")]
            	public Constraint constraint;
            }

            [XmlRoot("getMachineCycle")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class GetMachineCycle
            {
            	[XmlElement("axis")]
            	public string axis;
            }

            [XmlRoot("getMachineCycleReply")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class GetMachineCycleReply
            {
            	/// <summary>
            	/// The machine-cycle reply reuses the Constraint type under the element name range.
            	/// </summary>
            	[XmlElement("range")]
            	public Constraint range;
            }

            [XmlRoot("setMachineCycle")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class SetMachineCycle
            {
            	[XmlElement("axis")]
            	public string axis;
            	[XmlElement("range")]
            	public Constraint range;
            }

            /// <summary>
            /// The subscription messages name their axis element axisName, unlike the command
            /// messages, and carry the subscription name built in the constructor callbacks.
            /// </summary>
            [XmlRoot("subscribeAxisDataEvent")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class SubscribeAxisDataEvent
            {
            	[XmlElement("axisName")]
            	public string axisName;
            	[XmlElement("subscription")]
            	public string subscription;
            }

            [XmlRoot("unsubscribeAxisDataEvent")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class UnsubscribeAxisDataEvent
            {
            	[XmlElement("axisName")]
            	public string axisName;
            	[XmlElement("subscription")]
            	public string subscription;
            }

            [XmlRoot("subscribeAxisStatusEvent")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class SubscribeAxisStatusEvent
            {
            	[XmlElement("axisName")]
            	public string axisName;
            	/// <summary>
            	/// The AxisStatus mask is nested as a child element, so all fifteen flags are sent,
            	/// including those that are not set.
            	/// </summary>
            	[XmlElement("mask")]
            	public AxisStatus mask;
            	[XmlElement("subscription")]
            	public string subscription;
            }

            [XmlRoot("unsubscribeAxisStatusEvent")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Generated code.")]
            public class UnsubscribeAxisStatusEvent
            {
            	[XmlElement("axisName")]
            	public string axisName;
            	/// <summary>
            	/// The unsubscribe request has the same three fields as the subscribe request and
            	/// differs only in its root element name.
            	/// </summary>
            	[XmlElement("mask")]
            	public AxisStatus mask;
            	[XmlElement("subscription")]
            	public string subscription;
            }
        }
    }
}
