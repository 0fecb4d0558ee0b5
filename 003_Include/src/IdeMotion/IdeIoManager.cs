/*
 * Mirrors a controller's digital and analog I/O for the IDE through the RMI manager, which must be
 * supplied through SetRmiManager before any other member is used. Digital block values are read
 * and written on demand. Digital change notifications are forwarded as events, and those
 * subscriptions are recorded in two lists so that UnsubscribeToEvents() followed by
 * ResubscribeToEvents() can restore them. Analog values are cached in two dictionaries kept
 * current by controller events; a worker thread started by SubscribeAnalogToEvents registers those
 * handlers and holds them until UnsubscribeAnalogToEvents releases a one-slot semaphore.
 * Communication failures are reported through HandleCommunicationError and mostly yield 0 or null
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Ixbeza.IEC61131.RMI;
using Ixbeza.IEC61131.RMI.Modules;

namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Values compared against IODescriptor.type to tell digital output, digital input, analog
    /// output and analog input channels apart; they are also stored as the type of each recorded
    /// digital subscription.
    /// </summary>
    public sealed class ControllerIoType
    {
        public const ushort LogicalOutput = 0;
        public const ushort LogicalInput = 1;
        public const ushort AnalogOutput = 2;
        public const ushort AnalogInput = 3;
    }

    /// <summary>
    /// Abstract contract for I/O access; its only shared state is the RMI manager, injected by
    /// SetRmiManager from within the assembly.
    /// </summary>
    public abstract class IdeIoManager
    {
        protected IIdeRmiManager rmiManager_;
        public abstract UInt64 GetLedBlockValue(UInt64 id);
        public abstract void ResubscribeToEvents();
        public abstract void SubscribeToEvents(UInt64[,] inputs, UInt64[,] outputs);
        public abstract void UnsubscribeToEvents();
        public abstract void UnsubscribeToEvents(UInt64[,] inputs, UInt64[,] outputs);
        public abstract UInt64 GetDigitalInputBlockValue(UInt64 id);
        public abstract UInt64 GetDigitalOutputBlockValue(UInt64 id);
        public abstract double GetAnalogInputBlockValue(UInt64 id);
        public abstract double GetAnalogOutputBlockValue(UInt64 id);
        public abstract UInt64[,] GetIoList();
        public abstract void SetDigitalOutputBlockValue(UInt64 id, UInt64 val, UInt64 mask);
        public abstract UInt64 GetDigitalIoBlockValue(UInt64 id, bool input);
        public abstract double GetAnalogIoBlockValue(UInt64 id, bool input);
        public abstract void SetAnalogOutputValue(UInt64 id, double val);
        public abstract Dictionary<UInt64, double> GetAnalogInputHash();
        public abstract Dictionary<UInt64, double> GetAnalogOutputHash();
        public abstract void SubscribeToLedEvents(UInt64 id, UInt64 mask);
        public abstract void UnsubscribeToLedEvents(UInt64 id, UInt64 mask);
        public abstract void UnsubscribeAnalogToEvents();
        public abstract void SubscribeAnalogToEvents();
        internal void SetRmiManager(IIdeRmiManager manager)
        {
            rmiManager_ = manager;
        }
    }
    public class OnlineIdeIoManager : IdeIoManager, IIoEvents
    {
        /// <summary>
        /// Digital subscriptions currently registered with the controller, one entry per distinct
        /// (id, mask, type); AddToList refuses duplicates.
        /// </summary>
        private List<IODescriptor> subscribedList_ = new List<IODescriptor>();
        /// <summary>
        /// Subscriptions removed by the parameterless UnsubscribeToEvents, held here until
        /// ResubscribeToEvents registers them again.
        /// </summary>
        private List<IODescriptor> unsubscribedList_ = new List<IODescriptor>();
        /// <summary>
        /// Latest analog input value per channel id, filled by the analog thread and updated by
        /// controller events; every access is guarded by analogHashLock_.
        /// </summary>
        private Dictionary<UInt64, double> currentAnalogInputValueHash_ = new Dictionary<UInt64, double>();
        private Dictionary<UInt64, double> currentAnalogOutputValueHash_ = new Dictionary<UInt64, double>();
        /// <summary>
        /// Started by SubscribeAnalogToEvents; it keeps the analog handlers registered while it
        /// waits on analogThreadSemaphore_.
        /// </summary>
        Thread analogThread_;
        Semaphore analogThreadSemaphore_;
        private readonly object analogHashLock_ = new object();

        public OnlineIdeIoManager()
        {
            // One slot, maximum one. SubscribeAnalogToEvents takes the slot, and the analog thread
            // then blocks trying to take it again. UnsubscribeAnalogToEvents gives the slot back,
            // which lets the thread unregister its handlers and release the slot once more.
            analogThreadSemaphore_ = new Semaphore(1, 1);
        }
        public event LedStateChangedEventHandler LedStateChanged;
        private IODescriptor GetIoDescriptor(UInt64 id, UInt64 mask, ushort type)
        {
            return (new IODescriptor { id = id, mask = mask, type = type });
        }
        private bool AddToSubscribedList(UInt64 id, UInt64 mask, ushort type)
        {
            IODescriptor io = GetIoDescriptor(id, mask, type);
            return AddToList(io, subscribedList_);
        }
        private bool RemoveFromSubscribedList(UInt64 id, UInt64 mask, ushort type)
        {
            IODescriptor io = GetIoDescriptor(id, mask, type);
            return RemoveFromList(io, subscribedList_);
        }
        /// <summary>
        /// Matches on id, mask and type together, so the same id with a different mask counts as a
        /// separate subscription; returns -1 when absent.
        /// </summary>
        private int IndexInList(IODescriptor io, List<IODescriptor> list)
        {
            return list.FindIndex(x => x.id == io.id && x.mask == io.mask && x.type == io.type);
        }
        /// <summary>
        /// Returns false and leaves the list unchanged when an equal descriptor is already present;
        /// returns true after appending.
        /// </summary>
        private bool AddToList(IODescriptor io, List<IODescriptor> list)
        {
            if(IndexInList(io, list) < 0)
                list.Add(io);
            else
                return false;
            return true;
        }
        /// <summary>
        /// Removes the first matching descriptor and returns true, or returns false when none
        /// matches.
        /// </summary>
        private bool RemoveFromList(IODescriptor io, List<IODescriptor> list)
        {
            if (IndexInList(io, list) >= 0)
                list.RemoveAt(IndexInList(io, list));
            else
                return false;
            return true;
        }
        /// <summary>
        /// Re-registers every descriptor held by UnsubscribeToEvents() and moves it back into
        /// subscribedList_. Only logical input and output types get a handler; any other type is
        /// moved without one. If a call fails, the error is reported and unsubscribedList_ is not
        /// cleared, so entries already handled then appear in both lists.
        /// </summary>
        public override void ResubscribeToEvents()
        {
            try
            {
                foreach (IODescriptor io in unsubscribedList_)
                {
                    if (io.type == ControllerIoType.LogicalOutput)
                        rmiManager_.Controller.LogicalOutput.AddOutputEventHandler(OnOutputStateChanged, io.id, io.mask);
                    else if (io.type == ControllerIoType.LogicalInput)
                        rmiManager_.Controller.LogicalInput.AddInputEventHandler(OnInputStateChanged, io.id, io.mask);
                    AddToList(io, subscribedList_);
                }
                unsubscribedList_.Clear();
            }
            catch
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ReadingIoError);
            }
        }
        /// <summary>
        /// inputs and outputs use the layout returned by GetIoList: row 0 holds ids and row 1 holds
        /// masks, with one column per channel, so GetUpperBound(1) is the last column index. A
        /// handler is registered before each pair is recorded. A failure stops the loop and leaves
        /// the remaining columns unsubscribed.
        /// </summary>
        public override void SubscribeToEvents(UInt64[,] inputs, UInt64[,] outputs)
        {
            try
            {
                for (int i = 0; i <= inputs.GetUpperBound(1); i++)
                {
                    rmiManager_.Controller.LogicalInput.AddInputEventHandler(OnInputStateChanged, inputs[0, i], inputs[1, i]);
                    AddToSubscribedList(inputs[0, i], inputs[1, i], ControllerIoType.LogicalInput);
                }
                for (int i = 0; i <= outputs.GetUpperBound(1); i++)
                {
                    rmiManager_.Controller.LogicalOutput.AddOutputEventHandler(OnOutputStateChanged, outputs[0, i], outputs[1, i]);
                    AddToSubscribedList(outputs[0, i], outputs[1, i], ControllerIoType.LogicalOutput);
                }

            }
            catch (Exception)
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ReadingIoError);
            }

        }
        /// <summary>
        /// Unregisters every recorded digital subscription and moves it to unsubscribedList_ for
        /// ResubscribeToEvents. Errors are swallowed without being reported, and in that case
        /// subscribedList_ is not cleared.
        /// </summary>
        public override void UnsubscribeToEvents()
        {
            try
            {
                foreach (IODescriptor io in subscribedList_)
                {
                    if (io.type == ControllerIoType.LogicalOutput)
                        rmiManager_.Controller.LogicalOutput.RemoveOutputEventHandler(OnOutputStateChanged, io.id, io.mask);
                    else if (io.type == ControllerIoType.LogicalInput)
                        rmiManager_.Controller.LogicalInput.RemoveInputEventHandler(OnInputStateChanged, io.id, io.mask);
                    AddToList(io, unsubscribedList_);
                }
                subscribedList_.Clear();
            }
            catch
            {

            }
        }
        /// <summary>
        /// Removes only the listed pairs and drops them from subscribedList_ without adding them to
        /// unsubscribedList_, so ResubscribeToEvents will not restore them. Errors are swallowed.
        /// </summary>
        public override void UnsubscribeToEvents(UInt64[,] inputs, UInt64[,] outputs)
        {
            try
            {
                for (int i = 0; i <= inputs.GetUpperBound(1); i++)
                {
                    rmiManager_.Controller.LogicalInput.RemoveInputEventHandler(OnInputStateChanged, inputs[0, i], inputs[1, i]);
                    RemoveFromSubscribedList(inputs[0, i], inputs[1, i], ControllerIoType.LogicalInput);
                }
                for (int i = 0; i <= outputs.GetUpperBound(1); i++)
                {
                    rmiManager_.Controller.LogicalOutput.RemoveOutputEventHandler(OnOutputStateChanged, outputs[0, i], outputs[1, i]);
                    RemoveFromSubscribedList(outputs[0, i], outputs[1, i], ControllerIoType.LogicalOutput);
                }
            }
            catch
            {

            }
        }
        public event DigitalInputStateChangedEventHandler DigitalInputStateChanged;
        public event DigitalOutputStateChangedEventHandler DigitalOutputStateChanged;
        /// <summary>
        /// Forwards a controller input event with true as the last argument; the output handler
        /// passes false, which is how subscribers tell the two apart.
        /// </summary>
        protected void OnInputStateChanged(Ixbeza.IEC61131.RMI.Modules.InputEvent evt)
        {
            if (DigitalInputStateChanged != null)
                DigitalInputStateChanged(this, new IoStateChangeEventArgs(evt.id, evt.val, evt.mask, true));
        }
        protected void OnOutputStateChanged(Ixbeza.IEC61131.RMI.Modules.OutputEvent evt)
        {
            if (DigitalOutputStateChanged != null)
                DigitalOutputStateChanged(this, new IoStateChangeEventArgs(evt.id, evt.val, evt.mask, false));
        }
        /// <summary>
        /// LED state is read as the digital input block with the same id.
        /// </summary>
        public override UInt64 GetLedBlockValue(UInt64 id)
        {
            return GetDigitalInputBlockValue(id);
        }
        /// <summary>
        /// Returns the mask of the first descriptor with a matching id, or 0 when none matches or
        /// the list cannot be read.
        /// </summary>
        private UInt64 FindMask(UInt64 id)
        {
            try
            {
                IODescriptor[] IOs = rmiManager_.Controller.IOManager.GetIOList();
                foreach (IODescriptor io in IOs)
                {
                    if (io.id == id)
                    {
                        return io.mask;
                    }
                }
            }
            catch (Exception)
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ReadingIoError);
            }
            return 0;
        }
        /// <summary>
        /// Packs the controller's descriptors into a 2 x N array, with ids in row 0 and masks in
        /// row 1; for three descriptors the result is UInt64[2,3]. The type field is not carried
        /// over. Returns null after reporting an error.
        /// </summary>
        public override UInt64[,] GetIoList()
        {
            try
            {
                IODescriptor[] rmiIos = rmiManager_.Controller.IOManager.GetIOList();
                UInt64[,] ios = new UInt64[2, rmiIos.Length];
                for (int i = 0; i < rmiIos.Length; i++)
                {
                    ios[0, i] = rmiIos[i].id;
                    ios[1, i] = rmiIos[i].mask;
                }
                return ios;
            }
            catch (Exception)
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ReadingIoError);
            }
            return null;
        }
        private void SetIoBlockValue(UInt64 id, UInt64 val, UInt64 mask)
        {
            try
            {
                if (null != rmiManager_)
                    rmiManager_.Controller.LogicalOutput.Write(id, val, mask);

            }
            catch (Exception)
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ReadingIoError);
            }
        }
        /// <summary>
        /// Returns 0 after reporting a communication error, so a caller cannot tell a failed read
        /// from a block whose value is 0.
        /// </summary>
        public override UInt64 GetDigitalInputBlockValue(UInt64 id)
        {
            try
            {
                return rmiManager_.Controller.LogicalInput.Read(id);
            }
            catch (Exception)
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ReadingIoError);
            }
            return 0;
        }
        public override UInt64 GetDigitalOutputBlockValue(UInt64 id)
        {
            try
            {
                return rmiManager_.Controller.LogicalOutput.Read(id);
            }
            catch (Exception)
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ReadingIoError);
            }
            return 0;
        }
        public override void SetDigitalOutputBlockValue(UInt64 id, UInt64 val, UInt64 mask)
        {
            try
            {
                rmiManager_.Controller.LogicalOutput.Write(id, val, mask);

            }
            catch (Exception)
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ReadingIoError);
            }
        }
        public override UInt64 GetDigitalIoBlockValue(UInt64 id, bool input)
        {
            if (input)
                return GetDigitalInputBlockValue(id);
            return GetDigitalOutputBlockValue(id);
        }
        public override double GetAnalogInputBlockValue(UInt64 id)
        {
            try
            {
                return rmiManager_.Controller.AnalogInput.ReadAnalogInput(id);
            }
            catch
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ReadingIoError);
            }
            return 0;
        }
        /// <summary>
        /// Also refreshes the cached value, but only for ids already in the cache, which the analog
        /// thread fills; a read never adds a new channel.
        /// </summary>
        public override double GetAnalogOutputBlockValue(UInt64 id)
        {
            try
            {
                double val = rmiManager_.Controller.AnalogOutput.ReadAnalogOutput(id);
                lock (analogHashLock_)
                {
                    if (currentAnalogOutputValueHash_.ContainsKey(id))
                    {
                        currentAnalogOutputValueHash_[id] = val;
                    }
                }
                return val;
            }
            catch
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ReadingIoError);
            }
            return 0;
        }
        public override double GetAnalogIoBlockValue(UInt64 id, bool input)
        {
            if (input)
                return GetAnalogInputBlockValue(id);
            return GetAnalogOutputBlockValue(id);
        }
        /// <summary>
        /// Reads the value back after writing so the output cache reflects the controller right
        /// away instead of waiting for an event; that read reports its own errors.
        /// </summary>
        public override void SetAnalogOutputValue(UInt64 id, double val)
        {
            try
            {
                rmiManager_.Controller.AnalogOutput.WriteAnalogOutput(id, val);
                GetAnalogOutputBlockValue(id);

            }
            catch
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ReadingIoError);
            }
        }
        /// <summary>
        /// Frees the semaphore slot the analog thread is waiting for; a release when the slot is
        /// already free is absorbed by ReleaseAnalogThreadSemaphore.
        /// </summary>
        public override void UnsubscribeAnalogToEvents()
        {
           ReleaseAnalogThreadSemaphore();
        }
        /// <summary>
        /// Blocks until the semaphore slot is free, which means any previous analog thread has
        /// finished, then starts a new worker running Start.
        /// </summary>
        public override void SubscribeAnalogToEvents()
        {
            if (analogThreadSemaphore_.WaitOne())
            {
                analogThread_ = new Thread(new ThreadStart(Start));
                analogThread_.Name = "Analog Events Thread";
                analogThread_.Start();
            }
        }
        /// <summary>
        /// Returns a copy taken under the lock so callers can enumerate it while event handlers
        /// keep updating the cache.
        /// </summary>
        public override Dictionary<UInt64, double> GetAnalogInputHash()
        {
            lock (analogHashLock_)
                return new Dictionary<UInt64, double>(currentAnalogInputValueHash_);
        }
        public override Dictionary<UInt64, double> GetAnalogOutputHash()
        {
            lock (analogHashLock_)
                return new Dictionary<UInt64, double>(currentAnalogOutputValueHash_);
        }
        /// <summary>
        /// Release beyond the maximum count of one throws SemaphoreFullException, which is
        /// swallowed here.
        /// </summary>
        protected void ReleaseAnalogThreadSemaphore()
        {
            try
            {
                analogThreadSemaphore_.Release();
            }
            catch { }
        }
        /// <summary>
        /// Runs on the analog thread. It clears both caches, subscribes to every analog channel and
        /// seeds its value, then waits until UnsubscribeAnalogToEvents frees the semaphore, and
        /// finally unregisters the handlers.
        /// </summary>
        private void Start()
        {
            try
            {
                IODescriptor[] IOs = rmiManager_.Controller.IOManager.GetIOList();
                lock (analogHashLock_)
                {
                    currentAnalogInputValueHash_.Clear();
                    currentAnalogOutputValueHash_.Clear();
                }

                foreach (IODescriptor Io in IOs)
                {
                    switch (Io.type)
                    {
                        case ControllerIoType.AnalogOutput:
                            // The placeholder entry is created before the handler is registered,
                            // so the channel is in the cache even if the initial read fails. A
                            // repeated id makes Add throw, which ends up in the catch below.
                            lock (analogHashLock_) currentAnalogOutputValueHash_.Add(Io.id, 0);
                            rmiManager_.Controller.AnalogOutput.AddAnalogOutputEventHandler(OnAnalogOutputStateChanged, Io.id);
                            double outVal = rmiManager_.Controller.AnalogOutput.ReadAnalogOutput(Io.id);
                            lock (analogHashLock_) currentAnalogOutputValueHash_[Io.id] = outVal;
                            break;
                        case ControllerIoType.AnalogInput:
                            lock (analogHashLock_) currentAnalogInputValueHash_.Add(Io.id, 0);
                            rmiManager_.Controller.AnalogInput.AddAnalogInputEventHandler(OnAnalogInputStateChanged, Io.id);
                            double inVal = rmiManager_.Controller.AnalogInput.ReadAnalogInput(Io.id);
                            lock (analogHashLock_) currentAnalogInputValueHash_[Io.id] = inVal;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception)
            {
                // On a failure during setup the slot is handed back so a later
                // SubscribeAnalogToEvents does not block; handlers registered before the failure
                // stay registered.
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ReadingIoError);
                ReleaseAnalogThreadSemaphore();
                return;
            }
            // The lock covers only this check. With no analog channels the thread ends here
            // without waiting, and the slot taken by SubscribeAnalogToEvents stays taken until
            // UnsubscribeAnalogToEvents releases it.
            lock (analogHashLock_)
            if (currentAnalogInputValueHash_.Count == 0 && currentAnalogOutputValueHash_.Count == 0)
            {
                return;
            }
            // Blocks here while SubscribeAnalogToEvents holds the slot; the release by
            // UnsubscribeAnalogToEvents is what wakes the thread.
            analogThreadSemaphore_.WaitOne();

            {
                try
                {
                    // The list is fetched again rather than reused, so handlers are removed for
                    // the channels present now.
                    IODescriptor[] IOs = rmiManager_.Controller.IOManager.GetIOList();

                    foreach (IODescriptor Io in IOs)
                    {
                        switch (Io.type)
                        {
                            case ControllerIoType.AnalogOutput:                                
                                rmiManager_.Controller.AnalogOutput.RemoveAnalogOutputEventHandler(OnAnalogOutputStateChanged, Io.id);
                                break;
                            case ControllerIoType.AnalogInput:
                                rmiManager_.Controller.AnalogInput.RemoveAnalogInputEventHandler(OnAnalogInputStateChanged, Io.id);
                                break;
                            default:
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                    rmiManager_.HandleCommunicationError("");
                    ReleaseAnalogThreadSemaphore();
                    return;
                }

                // Returns the slot so the next SubscribeAnalogToEvents can proceed.
                ReleaseAnalogThreadSemaphore();
            }
        }

        /// <summary>
        /// Indexer assignment adds or overwrites, so an event for an id missing from the cache
        /// inserts it.
        /// </summary>
        protected void OnAnalogInputStateChanged(Ixbeza.IEC61131.RMI.Modules.AnalogInputEvent evt)
        {            
            lock (analogHashLock_) currentAnalogInputValueHash_[evt.id] = evt.val;
        }

        protected void OnAnalogOutputStateChanged(Ixbeza.IEC61131.RMI.Modules.AnalogOutputEvent evt)
        {            
            lock (analogHashLock_) currentAnalogOutputValueHash_[evt.id] = evt.val;
        }
        /// <summary>
        /// LED subscriptions use the input handler path but are not recorded in subscribedList_, so
        /// the bulk unsubscribe and resubscribe methods leave them alone.
        /// </summary>
        public override void SubscribeToLedEvents(UInt64 id, UInt64 mask)
        {
            try
            {
                rmiManager_.Controller.LogicalInput.AddInputEventHandler(OnLedStateChanged, id, mask);
            }
            catch
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ReadingIoError);
            }
        }
        public override void UnsubscribeToLedEvents(UInt64 id, UInt64 mask)
        {
            try
            {
                rmiManager_.Controller.LogicalInput.RemoveInputEventHandler(OnLedStateChanged, id, mask);
            }
            catch
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.ReadingIoError);
            }
        }
        protected void OnLedStateChanged(Ixbeza.IEC61131.RMI.Modules.InputEvent evt)
        {
            if (LedStateChanged != null)
                LedStateChanged(this, new IoStateChangeEventArgs(evt.id, evt.val, evt.mask, true));
        }
    }
}
