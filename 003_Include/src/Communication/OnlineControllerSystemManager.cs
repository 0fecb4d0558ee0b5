/*
 * Reads system information from a connected controller, sets its clock, reboots it, and reads or
 * writes its TCP/IP settings, all through the inherited rmiManager_. Memory events from the
 * controller's diagnostics are passed on as DiagnosticsChanged once SubscribeToEvents has attached
 * the handler. UnsubscribeToEvents detaches that handler and swallows any failure. GetSystemInfo
 * and SetDateTime report failures through the manager's communication error handler, while the
 * restart and address methods let exceptions propagate to the caller.
 */
using System;
using System.Net;
using System.Xml;
using Ixbeza.IEC61131.RMI;
using Ixbeza.IEC61131.RMI.Modules;
using Ixbeza.IEC61131.RMI.Util;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.IdeMotion.Communication
{
    public class OnlineControllerSystemManager : ControllerSystemManager, IControllerSystemEvents
    {
        /// <summary>
        /// Target selector passed to every IPSettings get and set call in ReadTcpIpSettings and
        /// ChangeAddressOnController; GetLibraryVersion queries target 0 instead.
        /// </summary>
        protected const short ipTarget_ = 1;

        public event DiagnosticsChangedEventHandler DiagnosticsChanged;

        internal void OnlineStatusChanged()
        {
        }

        public override void SubscribeToEvents()
        {
            if (rmiManager_ != null)
            {
                rmiManager_.Controller.Diagnostics.AddMemoryEventHandler(OnMemoryEventHandler);
            }
        }

        public override void UnsubscribeToEvents()
        {
            try
            {
                if (rmiManager_ != null)
                {
                    rmiManager_.Controller.Diagnostics.RemoveMemoryEventHandler(OnMemoryEventHandler);
                }
            }
            catch { }
        }

        public override IControllerSystemInfo GetSystemInfo()
        {
            try
            {
                if (rmiManager_ == null) return null;
                // The arguments are evaluated in order: clock, firmware version, RAM sizes,
                // "/flash" filesystem sizes, then the library version fetched over HTTP. A failure
                // at any step aborts the whole result.
                return new ControllerSystemInfo(
                    rmiManager_.Controller.TimeOfDayClock.GetDate(), rmiManager_.Controller.TimeOfDayClock.GetTime(), 
                    rmiManager_.Controller.SystemManager.GetVersion(),
                    rmiManager_.Controller.Diagnostics.GetTotalMemorySize(), rmiManager_.Controller.Diagnostics.GetBytesFree(),
                    rmiManager_.Controller.Diagnostics.GetFSTotalMemory("/flash"), rmiManager_.Controller.Diagnostics.GetFSBytesFree("/flash"),
                    GetLibraryVersion()
                    );
            }
            catch(IndexOutOfRangeException)
            {
            }
            catch(Exception)
            {
                // Any other exception, including one from GetLibraryVersion, is reported with the
                // diagnostic message and the method returns null. An IndexOutOfRangeException
                // returns null without any report.
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.DiagnosticError);
            }
            return null;
        }

        public override void SetDateTime(DateTime dateTime)
        {
            if (rmiManager_ == null) return;
            try
            {
                // Date and time are sent in two separate calls, and the milliseconds of dateTime
                // are dropped.
                SystemDate date = new SystemDate();
                date.year = dateTime.Year;
                date.month = dateTime.Month;
                date.day = dateTime.Day;
                rmiManager_.Controller.TimeOfDayClock.SetDate(date);
                SystemTime time = new SystemTime();
                time.hour = dateTime.Hour;
                time.minute = dateTime.Minute;
                time.second = dateTime.Second;
                rmiManager_.Controller.TimeOfDayClock.SetTime(time);
            }
            catch
            {
                rmiManager_.HandleCommunicationError(CommunicationErrorMessages.DiagnosticError);
            }
        }

        void OnMemoryEventHandler(MemoryEvent memoryevent)
        {
            // The total memory size is fetched again from the controller on every event. Only
            // bytesFree comes from the event itself.
            if (DiagnosticsChanged != null)
            {
                DiagnosticsChanged(this, new DiagnosticEventArgs(memoryevent.bytesFree, rmiManager_.Controller.Diagnostics.GetTotalMemorySize()));
            }
        }
                
        public override void Restart()
        {
            rmiManager_.Controller.SystemManager.Reboot();
        }

        public override bool ChangeAddressOnController(TcpIpSettings settings)
        {
            // The three settings are written one after another. If a later call throws, the
            // earlier ones stay applied, and true is returned whenever no call throws.
            rmiManager_.Controller.IPSettings.SetIPAddress(settings.Address.ToString(), ipTarget_);
            rmiManager_.Controller.IPSettings.SetSubnetMask(settings.SubnetMask.ToString(), ipTarget_);
            rmiManager_.Controller.IPSettings.SetHostname(settings.HostName, ipTarget_);
            return true;
        }

        public override TcpIpSettings ReadTcpIpSettings()
        {
            TcpIpSettings settings = new TcpIpSettings();
            // The controller returns the address as a string, which is converted to bytes to build
            // the IPAddress.
            settings.Address = new IPAddress(IpAddressUtilities.StringToBytes(rmiManager_.Controller.IPSettings.GetIPAddress(ipTarget_)));
            settings.SubnetMask = new IPAddress(IpAddressUtilities.StringToBytes(rmiManager_.Controller.IPSettings.GetSubnetMask(ipTarget_)));
            settings.HostName = rmiManager_.Controller.IPSettings.GetHostname(ipTarget_);
            return settings;
        }

        string GetLibraryVersion()
        {
            // The XML URL is built from the controller's address for target 0.
            string addr = string.Format(Locations.Controller.PlcOpenPlusXmlURL, rmiManager_.Controller.IPSettings.GetIPAddress(0));
            XmlDocument doc = new XmlDocument();
            // With no resolver and DTDs ignored, the loader does not fetch external entities or
            // process DTDs.
            doc.XmlResolver = null;
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.DtdProcessing = DtdProcessing.Ignore;
            using (XmlReader reader = XmlReader.Create(addr, readerSettings))
            {
                doc.Load(reader);
            }
            // Takes the first element named version anywhere in the document. If none exists, node
            // is null and the next line throws.
            XmlNode node = doc.SelectSingleNode("descendant::version");
            return node.InnerText.Trim();
        }
    }
}
