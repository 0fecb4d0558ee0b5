using System.Collections.Generic;
using System.IO;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.MelneNoProject;
using Ixbeza.IEC61131.ModuleConfiguration;
using Ixbeza.IEC61131.NetworkModel;
using Xunit;

namespace Ixbeza.IEC61131.Tests.Tool
{
    /// <summary>
    /// The tool's loader: config files to device tree and back, without MULTIPROG.
    /// </summary>
    public class ConfigurationLoaderTests
    {
        /// <summary>
        /// The files the round trip compares byte for byte.
        /// </summary>
        private static readonly string[] files_ = { "hardware.xml", "axis.xml", "servonet.xml", "io.xml", "userdata.xml", "taskdata.xml" };

        private static DeviceNode Load(string directory, out ConfigurationLoader loader)
        {
            loader = new ConfigurationLoader(ToolTestData.Connect().Connection);
            // Lift reads back with task "Default", the name passed here.
            return loader.Load(new TestResource(directory), "Demo", false, "Default");
        }

        private static DeviceNode Find(DeviceNode root, string name)
        {
            // The first node with that name, or null if none.
            return root.ListNodes().Find(delegate(DeviceNode n) { return n.Name == name; });
        }

        [Fact]
        public void LoadBuildsTheTreeWithThePartsAndAxesNames()
        {
            ConfigurationLoader loader;
            DeviceNode root = Load(ToolTestData.CopySet(), out loader);

            Assert.Empty(loader.Messages);
            Assert.IsType<ControllerNodeType>(Find(root, "MP2300S").NodeType);
            Assert.IsType<AxisNodeType>(Find(root, "Lift").NodeType);
            Assert.Equal(1, ((ModuleNodeType)Find(root, "LIO-01").NodeType).SlotNumber);
            Assert.Equal("EIP65533", DeviceNodeUtilities.GetUniqueId(Find(root, "Eip1")));
            Assert.Equal(1, Count(Find(root, "Mb1").Io.GetDataBlocks()));
            Assert.Equal("Fast", Find(root, "LIO-01").Io.Task);
            Assert.Equal("Default", Find(root, "Lift").Io.Task);
        }

        [Fact]
        public void SavedFilesReadBackEqual()
        {
            string directory = ToolTestData.CopySet();
            ConfigurationLoader loader;
            DeviceNode root = Load(directory, out loader);
            loader.Save(root);
            Dictionary<string, string> first = ReadFiles(directory);
            root = Load(directory, out loader);
            loader.Save(root);

            Assert.Equal(first, ReadFiles(directory));
            ConfigFilesReader reader = SerializationManagerFactory.GetConfigFilesReader(directory, ResourceLoad.Offline, null, false, "", true);
            Assert.Equal("2.0", reader.ServoNetFileReader.ReadMLinkCommCycle());
            Assert.Equal(3, reader.ServoNetFileReader.ReadMaxRetries());
            Assert.Equal(8388.608, reader.AxisFileReader.ReadServos()[0].PositionScale);
            Assert.Equal(-1000, reader.AxisFileReader.ReadSoftLimits()["Lift"][0].Min);
            Assert.Equal(8388.608, reader.UserDataFileReader.ReadUserUnitData()[1].PositionScale);
            Assert.Equal(2, reader.UserDataFileReader.ReadUserUnitData()[1].OutputRatio);
            Assert.Equal("192.168.1.20", reader.IoFileReader.ReadEipNodes()[0].IpAddress.ToString());
            Assert.Equal(8, reader.IoFileReader.ReadModbusNodes()[System.Net.IPAddress.Parse("192.168.1.30")].BlockList[0].NumberOfItems);
            Assert.Equal(1, reader.IoFileReader.ReadCardIo().FindAll(delegate(IoData d) { return d.SlotNumber == 1 && d.Input; }).Count);
            Assert.Equal("Fast", reader.TaskFileReader.ReadTaskInfo().Find(delegate(DeviceData d) { return d.PartNum == "LIO-01"; }).Task);
        }

        [Fact]
        public void DecimalsKeepTheirPointOnACommaDecimalMachine()
        {
            // de-DE writes decimals with a comma. The files must still hold a point, as "8388.608"
            // shows.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                string directory = ToolTestData.CopySet();
                ConfigurationLoader loader;
                DeviceNode root = Load(directory, out loader);
                loader.Save(root);

                ConfigFilesReader reader = SerializationManagerFactory.GetConfigFilesReader(directory, ResourceLoad.Offline, null, false, "", true);
                Assert.Equal(8388.608, reader.AxisFileReader.ReadServos()[0].PositionScale);
                Assert.Equal(2.5, reader.AxisFileReader.ReadCounters()[1].PositionScale);
                Assert.Equal(8388.608, reader.UserDataFileReader.ReadUserUnitData()[1].PositionScale);
                Assert.Contains("<posScale>8388.608</posScale>", File.ReadAllText(Path.Combine(directory, "axis.xml")));
            }
            finally
            {
                // The culture is restored because the thread is shared with other tests.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void VirtualAxisCounterAndDrivePnsAreKept()
        {
            string directory = ToolTestData.CopySet();
            ConfigurationLoader loader;
            DeviceNode root = Load(directory, out loader);
            Assert.IsType<VirtualAxisNodeType>(Find(root, "VAXIS26").NodeType);
            Assert.Equal(1, ((CounterNodeType)Find(root, "Counter").NodeType).SlotNumber);
            // Instance parameter "100" is read back below as Pn 0x100, that is 256.
            Find(root, "Lift").GetInstanceParameter("100").SetValue(50UL);
            loader.Save(root);

            AxisFileReader axes = SerializationManagerFactory.GetConfigFilesReader(directory, ResourceLoad.Offline, null, false, "", true).AxisFileReader;
            FeedbackReceiverData virtualAxis = Assert.Single(axes.ReadVirtualAxes());
            Assert.Equal("26", virtualAxis.AxisNumber);
            Assert.Equal(1000, virtualAxis.PositionScale);
            Assert.Equal(10, axes.ReadSoftLimits()["VAXIS26"][0].Max);
            FeedbackReceiverData counter = axes.ReadCounters()[1];
            Assert.Equal("ENC21", counter.AxisName);
            Assert.Equal(2.5, counter.PositionScale);
            Assert.Equal(4096u, counter.EncoderResolution);
            List<AxisPnData> pns = axes.ReadPns()["Lift"];
            // Pn 0 keeps its value 1 though it was not edited.
            Assert.Equal(1ul, pns.Find(delegate(AxisPnData p) { return p.Pn == 0; }).Val);
            Assert.Equal(50ul, pns.Find(delegate(AxisPnData p) { return p.Pn == 0x100; }).Val);
        }

        [Fact]
        public void UnknownPartAndDriveParameterAreNamedAndLeftOut()
        {
            ConfigurationLoader loader;
            DeviceNode root = Load(ToolTestData.CopySet("UnknownPart"), out loader);

            // One message for the unknown part LIO-99, one for the unknown drive parameter Pn20E
            // of Lift. Both are left out and the rest still loads.
            Assert.Equal(2, loader.Messages.Count);
            Assert.Contains(loader.Messages, delegate(string m) { return m.Contains("LIO-99"); });
            Assert.Contains(loader.Messages, delegate(string m) { return m.Contains("Pn20E of Lift"); });
            // With LIO-99 dropped, the counter is the only module left.
            Assert.IsType<CounterNodeType>(Assert.Single(root.FindNodesByType("ModuleNodeType")).NodeType);
            Assert.NotNull(Find(root, "Lift"));
        }

        [Fact]
        public void NewIoIdsRepeatNoIdOfTheIoFile()
        {
            // New ids must not repeat any id already in the file. "1" must still be there
            // afterwards.
            string directory = ToolTestData.CopySet("CpuLed");
            ConfigurationLoader loader;
            DeviceNode root = Load(directory, out loader);
            loader.Save(root);

            System.Xml.XmlDocument io = new System.Xml.XmlDocument();
            io.Load(Path.Combine(directory, "io.xml"));
            List<string> ids = new List<string>();
            foreach (System.Xml.XmlNode id in io.SelectNodes("descendant::logicalInput/id"))
            {
                Assert.DoesNotContain(id.InnerText, ids);
                ids.Add(id.InnerText);
            }
            Assert.Contains("1", ids);
        }

        [Fact]
        public void ServoNetCycleTimeIsWrittenWhereTheReaderLooks()
        {
            string directory = ToolTestData.CopySet();
            // The file holds no cycle time. After saving, the loader must find the 2.5 that was
            // set.
            File.WriteAllText(Path.Combine(directory, "servonet.xml"), "<servoNet><mlink/></servoNet>");
            ConfigurationLoader loader;
            DeviceNode root = Load(directory, out loader);
            ((ServoNetNetworkNodeType)root.FindNodesByType("ServoNetNetworkNodeType")[0].NodeType).MlinkCommCycle = "2.5";
            loader.Save(root);

            DeviceNode servoNet = Load(directory, out loader).FindNodesByType("ServoNetNetworkNodeType")[0];
            Assert.Equal("2.5", ((ServoNetNetworkNodeType)servoNet.NodeType).MlinkCommCycle);
        }

        [Fact]
        public void EipDeviceWithoutInputReadsBackWithoutInput()
        {
            string directory = ToolTestData.CopySet();
            ConfigurationLoader loader;
            DeviceNode root = Load(directory, out loader);
            Find(root, "Eip1").Io.RemoveAssembly("Input");
            loader.Save(root);

            // Without an input assembly the device is written with exclusive ownership and reads
            // back without input.
            Assert.Contains("<ownership>exclusive</ownership>", File.ReadAllText(Path.Combine(directory, "io.xml")));
            Assert.Null(Find(Load(directory, out loader), "Eip1").Io.InputAssembly);
        }

        private static Dictionary<string, string> ReadFiles(string directory)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (string file in files_)
            {
                result.Add(file, File.ReadAllText(Path.Combine(directory, file)));
            }
            return result;
        }

        /// <summary>
        /// Consumes the enumerator and does not reset it.
        /// </summary>
        private static int Count<T>(IEnumerator<T> enumerator)
        {
            int count = 0;
            while (enumerator.MoveNext())
            {
                count++;
            }
            return count;
        }
    }
}
