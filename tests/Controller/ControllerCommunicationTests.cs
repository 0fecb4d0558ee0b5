/*
 * Runs the controller communication managers against a Device from the stub library, started in
 * this process on a loopback address. StandIn starts that device once and shares it, so a test can
 * see state that earlier tests left on it, such as an axis's power and position. Each
 * ControllerCommunicationTests instance connects in its field initializer and disconnects in
 * Dispose, and xUnit calls Dispose after each test. The tests cover identification and system
 * settings, axis moves with a tuning log, alarms, digital and analog I/O with change events, and
 * file transfer with drive parameters and an archive. OnlineExampleTests instead runs the example
 * as a separate mono process against a second device.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using Ixbeza.IEC61131.Examples.Online;
using Ixbeza.IEC61131.IdeMotion;
using Ixbeza.IEC61131.IdeMotion.Communication;
using Ixbeza.IEC61131.IdeMotion.TestMove;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.Stubs.Controller;
using Xunit;

namespace Ixbeza.IEC61131.Tests.Controller
{
    /// <summary>The controller stand-in, hosted in the test process on its own loopback address (RMI 4040, HTTP 80).</summary>
    public static class StandIn
    {
        public const string Address = "127.0.0.3";
        /// <summary>
        /// Created on first use by the Device getter under a lock on the type, so tests running in
        /// parallel start only one device.
        /// </summary>
        static Device device_;

        public static Device Device
        {
            get { lock (typeof(StandIn)) return device_ ?? (device_ = Program.Start(new Device(), Address)); }
        }

        public static ControllerCommunicationManager Connect()
        {
            // Reading Device makes sure the device is running before the connection is tried. The
            // returned string is not used.
            Device.ToString();
            var ccm = new ControllerCommunicationManager();
            ccm.Initialize(IPAddress.Parse(Address));
            Assert.True(ccm.Connect());
            return ccm;
        }

        /// <summary>
        /// Polls up to 250 times with 20 ms sleeps, about five seconds, then asserts once more so
        /// that a timeout fails the test.
        /// </summary>
        public static void Wait(Func<bool> condition)
        {
            for (int i = 0; i < 250 && !condition(); i++)
                Thread.Sleep(20);
            Assert.True(condition());
        }
    }

    /// <summary>One test per job of the controller communication, through the managers, against the stand-in.</summary>
    public class ControllerCommunicationTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own connection.
        /// </summary>
        readonly ControllerCommunicationManager ccm_ = StandIn.Connect();
        /// <summary>
        /// One folder is shared by every test and every run. Nothing here empties it, and files are
        /// simply overwritten by name.
        /// </summary>
        readonly string dir_ = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "controller-tests")).FullName;

        IIdeRmiManager Rmi { get { return ccm_.RmiManager; } }

        public void Dispose() { ccm_.Disconnect(); }

        [Fact]
        public void ConnectAndIdentify()
        {
            Assert.Equal("1.1.3.4", Rmi.GetFirmwareVersion().ToString());
            Assert.IsType<OnlinePnManagerAllReadWrite>(Rmi.GetPnManager());
            ControllerSystemManager system = Rmi.GetControllerSystemManager();
            Assert.Equal("2.1.0", system.GetSystemInfo().LibraryVersion);
            system.SetDateTime(new DateTime(2031, 5, 6, 7, 8, 9));
            // The time read back may be up to two seconds later than the time that was set, which
            // allows for the time between the set and the read.
            Assert.InRange((system.GetSystemInfo().ControllerDateTime - new DateTime(2031, 5, 6, 7, 8, 9)).TotalSeconds, 0, 2);
            TcpIpSettings ip = system.ReadTcpIpSettings();
            ip.HostName = "cell7";
            ip.Address = IPAddress.Parse("192.168.1.1");
            system.ChangeAddressOnController(ip);
            // Only the host name and the gateway are checked after the change.
            Assert.Equal("cell7", system.ReadTcpIpSettings().HostName);
            Assert.Equal("192.168.1.254", system.ReadTcpIpSettings().DefaultGateway.ToString());
            Assert.Equal("I am alive.", Rmi.Controller.SystemManager.Ping());
            // Initialize alone throws SocketException for an address where these tests start no
            // device, so no Connect is needed to see the failure.
            Assert.Throws<SocketException>(() => new ControllerCommunicationManager().Initialize(IPAddress.Parse("127.0.0.2")));
        }

        [Fact]
        public void AxesEnableMoveStopAndTuningLog()
        {
            IdeAxisManager axes = Rmi.GetAxisManager();
            axes.SubscribeToAxisFeedbackEvents("Axis1");
            // The sleep gives the feedback subscription time to start before Enable, and
            // LatestFeedback below depends on that feedback arriving.
            Thread.Sleep(500);
            Assert.True(axes.Enable("Axis1"));
            int completes = 0;
            Rmi.GetTestMoveEvents().MoveComplete += (s, e) => Interlocked.Increment(ref completes);
            TuningManager tuning = Rmi.GetTuningManager();
            string logFile = Path.Combine(dir_, "log1.txt");
            bool fetched = false;
            // On ExecuteSaveLog the handler gets and processes the log and copies it to logFile.
            // fetched becomes true only if the copy succeeds, and the wait after
            // UninitializeLogging depends on it.
            Rmi.GetTuningEvents().ExecuteSaveLog += (s, e) => { MoveLog log = tuning.GetMoveLog(); tuning.ProcessLog(); fetched = ccm_.GetMoveLogFiles(log, logFile); };
            Assert.True(tuning.InitializeLogging("Axis1"));
            TestMoveManager moves = Rmi.GetTestMoveManager();
            moves.MoveCollectionSetup("Axis1");

            Assert.True(moves.EnqueueMove(new MoveData(100, 400, 4000, 0, true, 1, true, 1, 100, 360), "Axis1"));
            // Each MoveComplete adds one, so the count says how many moves have finished.
            StandIn.Wait(() => completes == 1);
            Assert.Equal(100, axes.LatestFeedback("Axis1").Position);
            tuning.UninitializeLogging("Axis1");
            StandIn.Wait(() => fetched);
            Assert.True(File.ReadAllLines(logFile).Length > 2);

            Assert.True(moves.EnqueueMove(new MoveData(450, 720, 4000, 0, false, 1, true, 1, 450, 360), "Axis1"));
            StandIn.Wait(() => completes == 2);
            // The expected feedback of 90 is 450 minus 360, the last argument of this MoveData.
            Assert.Equal(90, axes.LatestFeedback("Axis1").Position);
            // The extra wait checks that no further MoveComplete arrives late for the second move.
            Thread.Sleep(200);
            Assert.Equal(2, completes);

            // A long move is stopped after 200 ms. Its final position must lie past 90, where the
            // previous move ended, and short of 1000, this move's first value.
            moves.EnqueueMove(new MoveData(1000, 500, 4000, 0, true, 1, true, 1, 910, 360), "Axis1");
            Thread.Sleep(200);
            moves.StopMove("Axis1");
            // Moving and Position are read straight from the device object, not through the
            // managers.
            StandIn.Wait(() => !StandIn.Device.Axes["Axis1"].Moving);
            Assert.InRange(StandIn.Device.Axes["Axis1"].Position, 91, 999);
            Assert.True(axes.Disable("Axis1"));
            axes.UnsubscribeToAxisFeedbackEvents();
        }

        [Fact]
        public void AlarmsCurrentHistoryClearAndReset()
        {
            // Power is switched off on the device first, so Enable below must fail with
            // ServoHasNoPowerException.
            StandIn.Device.Axes["Axis2"].Power = false;
            StandIn.Device.RaiseAlarm(0x3011, "Axis2");
            IdeAlarmManager alarms = Rmi.GetAlarmManager();
            // The alarm raised as 0x3011 is reported as the code string "0000 3011", together with
            // its source axis.
            Assert.Contains(alarms.GetControllerAlarms(), a => a.Alarm.Code == "0000 3011" && a.Source == "Axis2");
            Assert.Contains(alarms.GetControllerHistory(), a => a.Alarm.Code == "0000 3011");
            Assert.Throws<ServoHasNoPowerException>(() => Rmi.GetAxisManager().Enable("Axis2"));
            alarms.ClearAlarms();
            Assert.Empty(alarms.GetControllerAlarms());
            // ResetServoNet must bring Axis2's power back, which the last line reads through the
            // raw RMI controller.
            alarms.ResetServoNet();
            Assert.True(Rmi.Controller.Axis.GetAxisStatus("Axis2").power);
        }

        [Fact]
        public void IoReadWriteAndChangeEvent()
        {
            IdeIoManager io = Rmi.GetIoManager();
            // The I/O list has four columns in its second dimension.
            Assert.Equal(4, io.GetIoList().GetLength(1));
            var changes = new List<ulong>();
            Rmi.GetIoEvents().DigitalInputStateChanged += (s, e) => { lock (changes) changes.Add(e.Id); };
            // The first array subscribes point 2, whose change the handler must see. The second
            // array has zero columns and subscribes nothing.
            ulong[,] inputs = { { 2 }, { 0xFFFF } }, none = new ulong[2, 0];
            io.SubscribeToEvents(inputs, none);
            // XOR with 3 flips the two lowest bits, so the write is always a change. The device
            // reflects output block 1 on input block 2, which the next assertion reads.
            ulong value = io.GetDigitalIoBlockValue(1, false) ^ 0x3;
            io.SetDigitalOutputBlockValue(1, value, 0xFFFF);
            Assert.Equal(value, io.GetDigitalIoBlockValue(2, true));
            StandIn.Wait(() => { lock (changes) return changes.Contains(2); });
            io.SetAnalogOutputValue(3, 1.25);
            Assert.Equal(1.25, io.GetAnalogIoBlockValue(4, true));

            io.UnsubscribeToEvents(new ulong[,] { { 2 }, { 0xFFFF } }, none);   // same point, other array
            // After both unsubscribes, ResubscribeToEvents must not bring back point 2, so the
            // change written below must raise no event within 300 ms.
            io.UnsubscribeToEvents();
            io.ResubscribeToEvents();
            lock (changes) changes.Clear();
            io.SetDigitalOutputBlockValue(1, value ^ 0x1, 0xFFFF);
            Thread.Sleep(300);
            Assert.Empty(changes);
        }

        [Fact]
        public void FilesDriveParametersFoldersAndArchive()
        {
            string hardware = Path.Combine(dir_, "hardware.xml"), copy = Path.Combine(dir_, "copy.xml"), pnFile = Path.Combine(dir_, "Axis1DrivePn.xml");
            File.WriteAllText(hardware, "<controllerConfig><hardware>t1</hardware></controllerConfig>");
            ccm_.PutXmlFiles(hardware, Locations.Controller.Startup);
            Assert.True(ccm_.GetXmlFiles(Locations.Controller.HardwareXml, copy));
            Assert.Contains("t1", File.ReadAllText(copy));
            // Even with an empty argument, this puts an axis XML in place, as the next line
            // checks.
            ccm_.CopyDiscoToStartup("");
            Assert.True(ccm_.GetXmlFiles(Locations.Controller.AxisXml, copy));
            // DeleteStartup removes the startup folder, so VerifyDirectory reports it missing
            // until SetupDirectory makes it again.
            ccm_.DeleteStartup();
            Assert.False(ccm_.VerifyDirectory(Locations.Controller.Startup));
            Assert.True(ccm_.SetupDirectory(Locations.Controller.Startup));

            PnManager pn = Rmi.GetPnManager();
            Assert.True(pn.WriteParam(new PnParameter(528, 4, 123456), "Axis1", true));
            // The drive's parameters are read into the RAM disk, and the value written above is
            // then fetched from the mapped path as XML.
            pn.ReadAllDrivePnsToRamdisk(new List<string> { "Axis1" });
            ccm_.GetDrivePnXmlFiles(pnFile, "Axis1DrivePn.xml", pn.DrivePnMappedPath);
            Assert.Equal("123456", PnValue(pnFile, 528));

            ccm_.PutDrivePnXmlFiles(pnFile, Locations.Controller.DriveParamFilesLocation);
            string archive = Path.Combine(dir_, "archive.zip");
            // The archive is made while the drive file is on the controller, so installing it
            // after the clean brings the file back.
            ccm_.CreateProjectArchive(archive);
            ccm_.CleanDrivePnXmlDirectory(Locations.Controller.DriveParamFilesLocation);
            // Deleting the local copy first means the next fetch would have to recreate it, so its
            // absence shows that the clean removed the file on the controller.
            File.Delete(pnFile);
            ccm_.GetDrivePnXmlFiles(pnFile, "Axis1DrivePn.xml", Locations.Controller.DriveParamFilesLocation);
            Assert.False(File.Exists(pnFile));
            ccm_.InstallProjectArchive(archive);
            ccm_.GetDrivePnXmlFiles(pnFile, "Axis1DrivePn.xml", Locations.Controller.DriveParamFilesLocation);
            Assert.Equal("123456", PnValue(pnFile, 528));
        }

        static string PnValue(string file, int pn)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            // The XPath selects the value of the param element whose pn child equals the number.
            // SelectSingleNode gives null when nothing matches, so InnerText then throws.
            return doc.SelectSingleNode("//param[pn='" + pn + "']/value").InnerText;
        }
    }

    /// <summary>The online example, run as a program from a removed temporary folder against a stand-in of firmware 1.0.0.0, which makes no drive PN file.</summary>
    public class OnlineExampleTests
    {
        [Fact]
        public void RunsThroughOnFirmware100AndPrintsThatThereIsNoPnFile()
        {
            Program.Start(new Device { Version = "1.0.0.0" }, "127.0.0.4");
            string dir = Path.Combine(Path.GetTempPath(), "online-example");
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
            var info = new ProcessStartInfo("mono", "online-example.exe 127.0.0.4")
            {
                WorkingDirectory = Path.GetDirectoryName(typeof(OnlineExampleTests).Assembly.Location),
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process example = Process.Start(info))
            {
                // All output is read before WaitForExit, so the child never blocks on a full
                // output pipe.
                string output = example.StandardOutput.ReadToEnd();
                Assert.True(example.WaitForExit(60000));
                Assert.Equal(0, example.ExitCode);
                // The pattern allows one or more spaces between the written value and "no file".
                Assert.Matches("PN 256 after write 55 +no file", output);
            }
        }
    }
}
