/*
 * Runs a fixed sequence of online checks against a controller at the address given as the first
 * argument, printing each result. The five jobs share one ControllerCommunicationManager: Identify
 * initializes and connects it, and the axis, alarm, IO and file jobs then use its RMI manager, so
 * their results depend on the first job having connected. Each job's exceptions are caught and
 * counted, and the count becomes the exit code; files go to a folder under the temp path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml;
using Ixbeza.IEC61131.IdeMotion;
using Ixbeza.IEC61131.IdeMotion.Communication;
using Ixbeza.IEC61131.IdeMotion.TestMove;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.Examples.Online
{
    /// <summary>
    /// Drives controller communication (003 managers over the 005 RMI modules) against a controller:
    /// online-example.exe [address]   (default 127.0.0.1, e.g. the stand-in bin/controller.exe)
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Created at the start of Main; it holds the tuning log, the XML copies, the drive PN file
        /// and the archive.
        /// </summary>
        static readonly string dir_ = Path.Combine(Path.GetTempPath(), "online-example");

        public static int Main(string[] args)
        {
            // With no argument the loopback address is used; a malformed argument throws from
            // IPAddress.Parse before any job runs, so Main fails outright instead of returning a
            // count.
            IPAddress address = IPAddress.Parse(args.Length > 0 ? args[0] : "127.0.0.1");
            Directory.CreateDirectory(dir_);
            var ccm = new ControllerCommunicationManager();
            int failed = 0;
            failed += Job("1 connect and identify", () => Identify(ccm, address));
            failed += Job("2 axes", () => Axes(ccm));
            failed += Job("3 alarms", () => Alarms(ccm));
            failed += Job("4 IO", () => Io(ccm));
            failed += Job("5 files", () => Files(ccm));
            ccm.Disconnect();
            // Exit code 0 means all five jobs passed; 3 means three of them threw.
            return failed;
        }

        /// <summary>
        /// Turns an exception into a printed failure and a 1, so a failing job does not stop the
        /// jobs after it.
        /// </summary>
        static int Job(string name, Action job)
        {
            Console.WriteLine("== job " + name);
            try
            {
                job();
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("FAILED: " + e);
                return 1;
            }
        }

        static void Print(string what, object value) { Console.WriteLine("  {0,-28} {1}", what, value); }

        /// <summary>
        /// Waits up to 10 s and then resets the event, so the same event can signal the next move;
        /// a missed signal throws TimeoutException and fails the job.
        /// </summary>
        static void Wait(ManualResetEvent done, string what)
        {
            if (!done.WaitOne(10000)) throw new TimeoutException("no " + what);
            done.Reset();
        }

        static void Identify(ControllerCommunicationManager ccm, IPAddress address)
        {
            // A second manager aimed at an address expected not to answer shows the error it
            // raises; the error is printed, not rethrown, so the job goes on.
            try
            {
                new ControllerCommunicationManager().Initialize(IPAddress.Parse("127.0.0.2"));
            }
            catch (Exception e)
            {
                Print("unreachable 127.0.0.2", e.GetType().Name + ": " + e.Message);
            }
            ccm.Initialize(address);
            IIdeRmiManager rmi = ccm.RmiManager;
            Print("managers", rmi.GetTestMoveManager().GetType().Name + ", " + rmi.GetPnManager().GetType().Name + ", " + rmi.GetControllerSystemManager().GetType().Name);
            Print("connect", ccm.Connect());
            Print("firmware", rmi.GetFirmwareVersion());
            ControllerSystemManager system = rmi.GetControllerSystemManager();
            IControllerSystemInfo info = system.GetSystemInfo();
            Print("system info", string.Format("fw {0}, library {1}, RAM {2}% free, flash {3} bytes free", info.FirmwareVersion, info.LibraryVersion, info.RamPercentFree, info.FlashBytesFree));
            Print("clock", info.ControllerDateTime);
            // Sets the controller clock to a fixed value and reads it back to show whether the set
            // took effect.
            system.SetDateTime(new DateTime(2030, 1, 2, 3, 4, 5));
            Print("clock after set 2030-01-02", system.GetSystemInfo().ControllerDateTime);
            TcpIpSettings ip = system.ReadTcpIpSettings();
            Print("IP after reboot", ip.Address + " / " + ip.SubnetMask + " / " + ip.HostName);
            ip.Address = IPAddress.Parse("192.168.1.10");
            ip.SubnetMask = IPAddress.Parse("255.255.255.0");
            ip.HostName = "cell1";
            // ReadTcpIpSettings is printed before and after this change, so the output shows
            // whether the new settings are reported.
            system.ChangeAddressOnController(ip);
            ip = system.ReadTcpIpSettings();
            Print("IP after reboot, changed", ip.Address + " / " + ip.SubnetMask + " / " + ip.HostName);
            Print("ping", rmi.Controller.SystemManager.Ping());
        }

        static void Axes(ControllerCommunicationManager ccm)
        {
            IIdeRmiManager rmi = ccm.RmiManager;
            IdeAxisManager axes = rmi.GetAxisManager();
            Print("axes", string.Join(", ", axes.GetAxesStates().Select(s => s.AxisName)) + " (limit " + rmi.GetServoNetManager().GetAxisLimit() + ")");
            const string axis = "Axis1";
            axes.SubscribeToAxisFeedbackEvents(axis);
            Thread.Sleep(500); // the feedback thread subscribes the axis data and status events
            Print("enable " + axis, axes.Enable(axis));
            Print("feedback position", axes.LatestFeedback(axis).Position);

            TestMoveManager moves = rmi.GetTestMoveManager();
            ITestMoveEvents moveEvents = rmi.GetTestMoveEvents();
            var complete = new ManualResetEvent(false);
            // One event serves all three moves; Wait resets it after each signal.
            moveEvents.MoveComplete += (s, e) => complete.Set();
            TuningManager tuning = rmi.GetTuningManager();
            var saved = new ManualResetEvent(false);
            string logFile = Path.Combine(dir_, "log1.txt");
            // Subscribed before logging starts, this handler fetches the move log, processes it,
            // downloads its files to log1.txt and signals saved; it runs on whatever thread raises
            // the event.
            rmi.GetTuningEvents().ExecuteSaveLog += (s, e) =>
            {
                MoveLog log = tuning.GetMoveLog();
                tuning.ProcessLog();
                ccm.GetMoveLogFiles(log, logFile);
                saved.Set();
            };
            Print("tuning log set up", tuning.InitializeLogging(axis));

            moves.MoveCollectionSetup(axis);
            moves.EnqueueMove(new MoveData(100, 200, 2000, 0, true, 1, true, 1, 100, 360), axis);
            Wait(complete, "linear move complete");
            Print("linear move to 100", axes.LatestFeedback(axis).Position);
            // The handler is the only thing that sets saved, so the wait below fails after 10 s if
            // no save event arrives once logging is uninitialized.
            tuning.UninitializeLogging(axis);
            Wait(saved, "saved tuning log");
            Print("tuning log", File.ReadAllLines(logFile).Length + " lines in " + logFile);

            moves.EnqueueMove(new MoveData(450, 720, 5000, 0, false, 1, true, 1, 450, 360), axis);
            Wait(complete, "rotary move complete");
            Print("rotary move 1 rev to 90", axes.LatestFeedback(axis).Position);

            moves.EnqueueMove(new MoveData(1000, 500, 5000, 0, true, 1, true, 1, 910, 360), axis);
            // The move is stopped 300 ms after it is queued and the position read 200 ms after the
            // stop, without waiting for MoveComplete, so the printed position depends on timing.
            Thread.Sleep(300);
            moves.StopMove(axis);
            Thread.Sleep(200);
            Print("stopped on way to 1000", axes.LatestFeedback(axis).Position);
            Print("disable " + axis, axes.Disable(axis));
            axes.UnsubscribeToAxisFeedbackEvents();
        }

        static void Alarms(ControllerCommunicationManager ccm)
        {
            IdeAlarmManager alarms = ccm.RmiManager.GetAlarmManager();
            foreach (var alarm in alarms.GetControllerAlarms())
                Print("alarm", alarm.Alarm.Code + " from " + alarm.Source);
            foreach (var alarm in alarms.GetControllerHistory())
                Print("history", alarm.Alarm.Code + " from " + alarm.Source + " at " + alarm.Timestamp);
            // Only the exception's type is printed if this enable throws, and the job goes on.
            try
            {
                ccm.RmiManager.GetAxisManager().Enable("Axis2");
            }
            catch (Exception e)
            {
                Print("enable Axis2", e.GetType().Name);
            }
            // The second enable of Axis2 comes after the clear and the reset, so comparing it with
            // the first shows their effect.
            alarms.ClearAlarms();
            Print("alarms after clear", alarms.GetControllerAlarms().Count);
            alarms.ResetServoNet();
            IdeAxisManager axes = ccm.RmiManager.GetAxisManager();
            axes.SubscribeToAxisFeedbackEvents("Axis2");
            Thread.Sleep(500); // the feedback thread subscribes the axis data and status events
            Print("enable Axis2 after reset", axes.Enable("Axis2") + ", disable " + axes.Disable("Axis2"));
            axes.UnsubscribeToAxisFeedbackEvents();
        }

        static void Io(ControllerCommunicationManager ccm)
        {
            IdeIoManager io = ccm.RmiManager.GetIoManager();
            ulong[,] list = io.GetIoList();
            // GetIoList returns two rows, ids in row 0 and masks in row 1, one column per IO
            // point; a column holding 3 and 255 prints as 3/0xFF.
            Print("IO list (id/mask)", string.Join(", ", Enumerable.Range(0, list.GetLength(1)).Select(i => list[0, i] + "/0x" + list[1, i].ToString("X"))));
            var changes = new List<string>();
            IIoEvents events = ccm.RmiManager.GetIoEvents();
            // Handlers may run on another thread, so both add under a lock on the list, and the
            // print below reads it under the same lock.
            events.DigitalInputStateChanged += (s, e) => { lock (changes) changes.Add("input " + e.Id + "=0x" + e.DigitalVal.ToString("X")); };
            events.DigitalOutputStateChanged += (s, e) => { lock (changes) changes.Add("output " + e.Id + "=0x" + e.DigitalVal.ToString("X")); };
            // Two-row arrays in the same layout as the IO list, one column each for input 2 and
            // output 1; the same arrays are passed to unsubscribe.
            ulong[,] inputs = { { 2 }, { 0xFFFF } }, outputs = { { 1 }, { 0xFFFF } };
            io.SubscribeToEvents(inputs, outputs);
            io.SetDigitalOutputBlockValue(1, 0x5, 0xF);
            // The second argument picks the block kind: false reads output block 1 and true reads
            // input block 2, matching the labels.
            Print("digital out 1 / in 2", "0x" + io.GetDigitalIoBlockValue(1, false).ToString("X") + " / 0x" + io.GetDigitalIoBlockValue(2, true).ToString("X"));
            io.SetAnalogOutputValue(3, 2.5);
            Print("analog out 3 / in 4", io.GetAnalogIoBlockValue(3, false) + " / " + io.GetAnalogIoBlockValue(4, true));
            Thread.Sleep(200);
            lock (changes) Print("change events", string.Join(", ", changes));
            io.UnsubscribeToEvents(inputs, outputs);
        }

        static void Files(ControllerCommunicationManager ccm)
        {
            string hardware = Path.Combine(dir_, "hardware.xml"), copy = Path.Combine(dir_, "copy.xml");
            // Writes a minimal hardware file naming Axis1, so the downloaded copy can be checked
            // for that name.
            File.WriteAllText(hardware, "<controllerConfig><hardware><axis><name>Axis1</name></axis></hardware></controllerConfig>");
            ccm.PutXmlFiles(hardware, "startup");
            // True only when the file comes back and the copy contains Axis1; a false GetXmlFiles
            // result skips reading the copy.
            Print("upload hardware.xml", ccm.GetXmlFiles(Locations.Controller.HardwareXml, copy) && File.ReadAllText(copy).Contains("Axis1"));
            Print("disco exists", ccm.VerifyDirectory(Locations.Controller.Disco));
            ccm.CopyDiscoToStartup("");
            Print("disco axis.xml to startup", ccm.GetXmlFiles(Locations.Controller.AxisXml, copy) ? new FileInfo(copy).Length + " bytes" : "missing");
            ccm.DeleteStartup();
            Print("startup after delete", ccm.VerifyDirectory(Locations.Controller.Startup));
            Print("startup set up again", ccm.SetupDirectory(Locations.Controller.Startup));

            PnManager pn = ccm.RmiManager.GetPnManager();
            // Writes value 55 to PN id 256 with size 2 on Axis1, then has the controller read all
            // Axis1 drive PNs to its ramdisk before the file is fetched.
            pn.WriteParam(new PnParameter(256, 2, 55), "Axis1", false);
            pn.ReadAllDrivePnsToRamdisk(new List<string> { "Axis1" });
            string pnFile = Path.Combine(dir_, "Axis1DrivePn.xml");
            Print("PN 256 after write 55", DownloadPn(ccm, pnFile, pn.DrivePnMappedPath));
            if (File.Exists(pnFile))
                ccm.PutDrivePnXmlFiles(pnFile, Locations.Controller.DriveParamFilesLocation);

            string archive = Path.Combine(dir_, "archive.zip");
            // PN 256 is read back after the location is cleaned and again after the archive is
            // installed, so the two lines show what cleaning removes and what installing restores.
            ccm.CreateProjectArchive(archive);
            Print("archive", new FileInfo(archive).Length + " bytes");
            ccm.CleanDrivePnXmlDirectory(Locations.Controller.DriveParamFilesLocation);
            Print("PN 256 after clean", DownloadPn(ccm, pnFile, Locations.Controller.DriveParamFilesLocation));
            ccm.InstallProjectArchive(archive);
            Print("PN 256 after install", DownloadPn(ccm, pnFile, Locations.Controller.DriveParamFilesLocation));
        }

        /// <summary>
        /// Downloads Axis1's drive PN file afresh (an earlier run's file is deleted first) and returns PN 256 from it,
        /// or "no file" where the controller has none: firmware 1.0.x makes no PN file.
        /// </summary>
        static string DownloadPn(ControllerCommunicationManager ccm, string pnFile, string location)
        {
            // Deleting first, which does not throw when the file is absent, keeps a file from an
            // earlier run from being read when this download produces none.
            File.Delete(pnFile);
            ccm.GetDrivePnXmlFiles(pnFile, "Axis1DrivePn.xml", location);
            if (!File.Exists(pnFile))
                return "no file";
            var doc = new XmlDocument();
            doc.Load(pnFile);
            // Selects the value element of the first param whose pn child is 256 and returns its
            // text.
            return doc.SelectSingleNode("//param[pn='256']/value").InnerText;
        }
    }
}
