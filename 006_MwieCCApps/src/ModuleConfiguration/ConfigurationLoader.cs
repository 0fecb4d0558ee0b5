/*
 * Builds a controller's device tree from the config files in its resource directory, looking up
 * each device's part in a parts database, and can write that tree back to the same files. Load
 * works from the top down: controller, MECHATROLINK network with axes, IO nodes and virtual axes,
 * slot cards and counters, TCP/IP, EtherNet/IP, Modbus, and finally task assignment over the whole
 * tree. A device whose part cannot be found is skipped, and a line is added to Messages. Load
 * stores the directory, firmware version, Express flag and PN axis list in fields, and Save reads
 * them back, so Save must follow a Load on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.MelneNoProject;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.RemoteProject;

namespace Ixbeza.IEC61131.ModuleConfiguration
{
    /// <summary>
    /// Builds the device tree of a controller resource from its config files, with the parts
    /// from the parts database, and writes the tree back into the config files.
    /// </summary>
    public class ConfigurationLoader
    {
        #region Constants

        /// <summary>
        /// Language code passed to both the part factory and the user unit factory.
        /// </summary>
        private const string languageCode_ = "en";

        // Node ids of the controller's part structure (SupportedDeviceTypes.NodeId).
        private const int controllerNodeId_ = 0;
        /// <summary>
        /// Child devices reuse their network's node id: axes, MECHATROLINK IO nodes and virtual
        /// axes are all created with this id, just like the network node.
        /// </summary>
        private const int servoNetNodeId_ = 1;
        /// <summary>
        /// Slot cards and counters are both created with this id.
        /// </summary>
        private const int slotNodeId_ = 2;
        private const int tcpIpNodeId_ = 3;
        private const int ethernetNodeId_ = 4;
        private const int modbusNodeId_ = 5;

        #endregion Constants

        #region Fields

        private PartFactory partFactory_;
        private DeviceInstanceParameterFactory parameterFactory_;
        private DeviceNodeFactory nodeFactory_ = new DeviceNodeFactory();
        /// <summary>
        /// Filled by GetPart, GetGenericPart and the PN check in LoadServoNet; emptied at the start
        /// of each Load.
        /// </summary>
        private List<string> messages_ = new List<string>();
        /// <summary>
        /// directory_, isExpress_ and firmware_ are set by Load and read by Save, so both calls
        /// must come from the same instance.
        /// </summary>
        private string directory_;
        private bool isExpress_;
        private ProductVersion firmware_;
        /// <summary>
        /// Axis names that have drive PN data in the axis file; replaced in LoadServoNet and passed
        /// to the writer in Save.
        /// </summary>
        private List<string> readAxisList_ = new List<string>();

        #endregion Fields

        /// <summary>
        /// Creates a loader on the parts database.
        /// </summary>
        /// <param name="connection">open connection to the parts database</param>
        public ConfigurationLoader(SqlCeConnection connection)
        {
            // Both factories read from the same database connection and use the same language
            // code.
            partFactory_ = new PartFactory(connection, languageCode_);
            parameterFactory_ = new DeviceInstanceParameterFactory(new UserUnitFactory(connection, languageCode_));
        }

        /// <summary>
        /// What the last load left out (devices whose part the database lacks, drive parameters that their
        /// axis's part lacks); a save then would lose them.
        /// </summary>
        public List<string> Messages
        {
            // Returns the live list rather than a copy, so the next Load empties what a caller
            // holds.
            get { return messages_; }
        }

        #region Load

        /// <summary>
        /// Reads the resource's config files and builds the device tree.
        /// </summary>
        /// <param name="resource">the controller resource whose ConfigFiles are read</param>
        /// <param name="projectName">name of the tree's root</param>
        /// <param name="isExpress">true for the Express IDE (no task file)</param>
        /// <param name="defaultTask">task of devices that the task file does not assign</param>
        /// <returns>the root of the device tree</returns>
        public DeviceNode Load(IControllerResource resource, string projectName, bool isExpress, string defaultTask)
        {
            // Cleared first so the messages describe only this load.
            messages_.Clear();
            directory_ = resource.ConfigFilesDirectory;
            isExpress_ = isExpress;
            // The firmware version comes from the user data file and is kept so that Save writes
            // with the same version.
            firmware_ = SerializationManagerFactory.GetFirmwareVersion(directory_ + @"\" + ConfigFilesConstants.UserDataXml);
            ConfigFilesReader reader = SerializationManagerFactory.GetConfigFilesReader(directory_, ResourceLoad.Offline,
                firmware_, isExpress, defaultTask, true);

            // The root is created before the controller lookup so that the early return below
            // still returns a tree.
            DeviceNode root = nodeFactory_.CreateCompositeRootNode(projectName);
            ControllerData controllerData = reader.HardwareFileReader.ReadControllerData();
            IPart controllerPart = GetPart(controllerData.PartNum, "controller");
            // With no controller part, the root is returned with no children, and Messages holds
            // only GetPart's entry for the controller.
            if (controllerPart == null)
            {
                return root;
            }

            IoFileReader io = reader.IoFileReader;
            List<IoData> cardIo = io.ReadCardIo();
            List<IoData> axisIo = io.ReadAxisIo();
            // The IO id generator is built from card IO, axis IO and one entry for the CPU LED, so
            // every IO id read from the file is in the list it starts from.
            List<IoData> allIo = new List<IoData>(cardIo);
            allIo.AddRange(axisIo);
            KeyValuePair<ulong, ulong> led = io.ReadCpuLed();
            allIo.Add(new IoData(led.Value, led.Key, true, 0, 0, 0));
            ControllerUtilities utilities = new ControllerUtilities(resource,
                IoIdGeneratorFactory.GetIoIdGenerator(allIo), new DeviceIdManager());
            // Device ids are numbered on from the id stored in the user data file.
            utilities.IdManager.SetBeginningId(reader.UserDataFileReader.ReadIoDeviceId());

            DeviceNode controller = AddNode(controllerNodeId_, controllerPart, controllerPart.Name, true, "Controller", utilities, root);
            // SetValue silently skips null values and parameters the controller part lacks, so a
            // field missing from the hardware file leaves the part's default.
            SetValue(controller, ParameterNumbers.HardwareProfileModel, controllerData.HardwareProfileModel);
            SetValue(controller, ParameterNumbers.ControllerFirmwareModel, controllerData.FirmwareModel);
            SetValue(controller, ParameterNumbers.ControllerFirmwareVersion, controllerData.FirmwareVersion);
            SetValue(controller, ParameterNumbers.ServoNetModel, controllerData.ServoNetModel);
            SetValue(controller, ParameterNumbers.CPUModel, controllerData.CPUModel);
            ((ControllerNodeType)controller.NodeType).MachineName = reader.UserDataFileReader.ReadMachineName();
            controller.Io.AddLeds(led.Key, led.Value, controllerPart.LedEnumerator);

            // Children are added under the controller in call order: MECHATROLINK, cards and
            // counters, TCP/IP, EtherNet/IP, Modbus.
            LoadServoNet(reader, axisIo, controllerPart, utilities, controller);
            LoadCards(reader, cardIo, utilities, controller);

            // TCP/IP is a leaf under the controller and takes its parameters from the controller
            // part.
            DeviceNode tcpIp = AddNode(tcpIpNodeId_, controllerPart, "TCP/IP", false, "TcpIp", utilities, controller);
            TcpIpSettings settings = reader.UserDataFileReader.ReadIpSettings();
            SetValue(tcpIp, ParameterNumbers.IpAddress, settings.Address.ToString());
            SetValue(tcpIp, ParameterNumbers.SubnetMask, settings.SubnetMask.ToString());
            SetValue(tcpIp, ParameterNumbers.DefaultGateway, settings.DefaultGateway.ToString());

            LoadEip(io, controllerPart, utilities, controller);
            LoadModbus(io, controllerPart, utilities, controller);
            // Tasks are assigned last because LoadTasks walks every node under root, so all
            // devices must already be in the tree.
            LoadTasks(reader.TaskFileReader, root, defaultTask);
            return root;
        }

        /// <summary>
        /// The MECHATROLINK network with its axes (hardware, axis, user data and drive PN files), virtual axes and IO nodes.
        /// </summary>
        private void LoadServoNet(ConfigFilesReader reader, List<IoData> axisIo, IPart controllerPart,
            ControllerUtilities utilities, DeviceNode controller)
        {
            // The network node is built from the controller part and can have children; axes, IO
            // nodes and virtual axes are hung under it.
            DeviceNode servoNet = AddNode(servoNetNodeId_, controllerPart, "MECHATROLINK", true, "Mlink", utilities, controller);
            ServoNetNetworkNodeType servoNetType = (ServoNetNetworkNodeType)servoNet.NodeType;
            servoNetType.MlinkCommCycle = reader.ServoNetFileReader.ReadMLinkCommCycle();
            servoNetType.MaxRetries = reader.ServoNetFileReader.ReadMaxRetries();

            List<FeedbackReceiverData> servos = reader.AxisFileReader.ReadServos();
            Dictionary<string, List<AxisPnData>> pns = reader.AxisFileReader.ReadPns();
            // Replaced on each load, so Save writes PN files only for axes whose PN data this load
            // read.
            readAxisList_ = new List<string>(pns.Keys);
            // Hardware file servos drive the loop; an axis whose part is missing is skipped
            // together with its IO.
            foreach (HardwareServoData servo in reader.HardwareFileReader.ReadServoNodes())
            {
                IPart part = GetPart(servo.PartNumber, servo.AxisName);
                if (part == null)
                {
                    continue;
                }
                // Matches the axis file entry by node number; data is null when the axis file has
                // no entry for this node, and then the hardware file's axis name is used and the
                // axis file settings are skipped.
                FeedbackReceiverData data = servos.Find(delegate(FeedbackReceiverData d) { return d.NodeNumber == servo.NodeNumber; });
                DeviceNode axis = AddNode(servoNetNodeId_, part, data != null ? data.AxisName : servo.AxisName, false, "Axis", utilities, servoNet);
                SetValue(axis, ParameterNumbers.NodeNumber, servo.NodeNumber);
                SetValue(axis, ParameterNumbers.NetworkNumber, servo.NetworkNumber);
                SetValue(axis, ParameterNumbers.AmplifierModel, servo.PartNumber);
                SetValue(axis, ParameterNumbers.Version, servo.Version);
                SetValue(axis, ParameterNumbers.MotorPartNumber, servo.Motor);
                SetValue(axis, ParameterNumbers.AxisName, servo.AxisName);

                if (data != null)
                {
                    SetAxisData(reader, axis, data);
                    SetValue(axis, ParameterNumbers.VFFEnabled, data.VffEnabled.ToString());
                    SetValue(axis, ParameterNumbers.ACCFILValue, data.AccfilValue.ToString());
                    // PN values are keyed by the axis file's axis name, not the hardware file's.
                    if (pns.ContainsKey(data.AxisName))
                    {
                        foreach (AxisPnData pn in pns[data.AxisName])
                        {
                            // The PN number becomes three uppercase hex digits, the parameter key
                            // of the part: Pn 256 gives "100" and Pn 10 gives "00A".
                            string propNum = pn.Pn.ToString("X3");
                            if (part.HasProperty(propNum))
                            {
                                SetValue(axis, propNum, pn.Val);
                            }
                            else
                            {
                                // A PN that the part does not define is not stored, so a later
                                // Save drops it; the message records that.
                                messages_.Add(string.Format("Drive parameter Pn{0} of {1} is not a parameter of part {2}; it is left out.",
                                    propNum, data.AxisName, part.Name));
                            }
                        }
                    }
                }
                // IO belongs to this axis when the IO's NodeId, as a string, equals the node
                // number string exactly: NodeId 3 matches "3" but not "03". With no match, AddIo
                // generates IO from the part.
                AddIo(axis, axisIo.FindAll(delegate(IoData d) { return d.NodeId.ToString() == servo.NodeNumber; }));
            }

            foreach (MLinkIoData ioNode in reader.HardwareFileReader.ReadMLinkIONodes())
            {
                // The device label in a missing-part message is "I/O node" followed by the node
                // number.
                IPart part = GetPart(ioNode.PartNumber, "I/O node " + ioNode.NodeNumber);
                if (part == null)
                {
                    continue;
                }
                // IO nodes are named after their part, not by a file entry.
                DeviceNode node = AddNode(servoNetNodeId_, part, part.Name, false, "MLinkIO", utilities, servoNet);
                SetValue(node, ParameterNumbers.NodeNumber, ioNode.NodeNumber);
                SetValue(node, ParameterNumbers.NetworkNumber, ioNode.NetworkNumber);
                AddIo(node, axisIo.FindAll(delegate(IoData d) { return d.NodeId.ToString() == ioNode.NodeNumber; }));
            }

            List<FeedbackReceiverData> virtualAxes = reader.AxisFileReader.ReadVirtualAxes();
            // The generic part is looked up only when virtual axes exist, so a project without
            // them adds no message.
            IPart virtualPart = virtualAxes.Count > 0 ? GetGenericPart("VirtualAxis") : null;
            if (virtualPart == null)
            {
                return;
            }
            foreach (FeedbackReceiverData data in virtualAxes)
            {
                // Virtual axes take only the axis file and user data settings; they get no IO.
                SetAxisData(reader, AddNode(servoNetNodeId_, virtualPart, data.AxisName, false, "VirtualAxis", utilities, servoNet), data);
            }
        }

        /// <summary>
        /// The modules in the controller's slots (hardware file) with their IO (io file), and the counters
        /// (external encoders of the axis file) on their slots.
        /// </summary>
        private void LoadCards(ConfigFilesReader reader, List<IoData> cardIo, ControllerUtilities utilities, DeviceNode controller)
        {
            // A card whose part is missing is skipped along with its IO.
            foreach (CardData card in reader.HardwareFileReader.ReadCards())
            {
                IPart part = GetPart(card.PartNumber, "slot " + card.Slot);
                if (part == null)
                {
                    continue;
                }
                DeviceNode node = AddNode(slotNodeId_, part, part.Name, false, "Card", utilities, controller);
                ((ModuleNodeType)node.NodeType).SlotNumber = card.Slot;
                // Card IO is matched to the card by slot number.
                AddIo(node, cardIo.FindAll(delegate(IoData d) { return d.SlotNumber == card.Slot; }));
            }

            // Counters are keyed by slot number; that key becomes the counter node's slot.
            Dictionary<int, FeedbackReceiverData> counters = reader.AxisFileReader.ReadCounters();
            IPart counterPart = counters.Count > 0 ? GetGenericPart("Counter") : null;
            if (counterPart == null)
            {
                return;
            }
            foreach (KeyValuePair<int, FeedbackReceiverData> counter in counters)
            {
                // Counter nodes sit beside the cards under the controller and are named after the
                // generic part.
                DeviceNode node = AddNode(slotNodeId_, counterPart, counterPart.Name, false, "Counter", utilities, controller);
                ((ModuleNodeType)node.NodeType).SlotNumber = counter.Key;
                SetValue(node, ParameterNumbers.EncoderResolution, counter.Value.EncoderResolution);
                SetAxisData(reader, node, counter.Value);
            }
        }

        /// <summary>
        /// Gives an axis, a virtual axis or a counter what the axis file and the user data file hold for it.
        /// </summary>
        private static void SetAxisData(ConfigFilesReader reader, DeviceNode node, FeedbackReceiverData data)
        {
            AxisNodeType axisType = node.NodeType as AxisNodeType;
            // Only axis node types carry the name in their type. The cast to IFeedbackReceiver
            // below has no such check, so every node passed here needs a node type that implements
            // it, or it throws InvalidCastException.
            if (axisType != null)
            {
                axisType.AxisName = data.AxisName;
            }
            ((IFeedbackReceiver)node.NodeType).PositionScale = data.PositionScale;
            SetValue(node, ParameterNumbers.AxisName, data.AxisName);
            SetValue(node, ParameterNumbers.AxisNumber, data.AxisNumber);
            // The MAV filter flag is stored as "1" or "0".
            SetValue(node, ParameterNumbers.MAVFilterEnable, data.MAVEnabled ? "1" : "0");
            SetValue(node, ParameterNumbers.MAVFilterTimeConst, data.MAVTimeConst);
            // Soft limits are read again for each node; only the first limit entry of an axis is
            // used.
            Dictionary<string, List<AxisSoftLimits>> limits = reader.AxisFileReader.ReadSoftLimits();
            if (limits.ContainsKey(data.AxisName))
            {
                // The first entry's Min becomes the reverse limit and its Max the forward limit.
                SetValue(node, ParameterNumbers.ReversePositionLimit, limits[data.AxisName][0].Min);
                SetValue(node, ParameterNumbers.ForwardPositionLimit, limits[data.AxisName][0].Max);
            }
            AxisUserUnitData unit;
            // User units are keyed by axis number as an int; a node with no entry keeps its part's
            // defaults for these six parameters.
            if (reader.UserDataFileReader.ReadUserUnitData().TryGetValue(Convert.ToInt32(data.AxisNumber), out unit))
            {
                SetValue(node, ParameterNumbers.FeedConstant, unit.FeedConstant);
                SetValue(node, ParameterNumbers.MachineCycle, unit.MachineCycle);
                SetValue(node, ParameterNumbers.InputRatio, unit.InputRatio);
                SetValue(node, ParameterNumbers.OutputRatio, unit.OutputRatio);
                SetValue(node, ParameterNumbers.UserUnits, unit.UserUnits);
                SetValue(node, ParameterNumbers.LoadType, unit.LoadType);
            }
        }

        /// <summary>
        /// The EtherNet/IP network: the controller's server assemblies and the EtherNet/IP devices.
        /// </summary>
        private void LoadEip(IoFileReader io, IPart controllerPart, ControllerUtilities utilities, DeviceNode controller)
        {
            // The EtherNet/IP network node is built from the controller part; its server
            // assemblies and timeout data are set on its IO.
            DeviceNode ethernet = AddNode(ethernetNodeId_, controllerPart, "EtherNet/IP", true, "Ethernet", utilities, controller);
            ethernet.Io.ServerAssemblyInstances = io.ReadEipServer();
            ethernet.Io.TimeoutData = io.ReadEipTimeoutMultiplier();

            List<EipIoData> devices = io.ReadEipNodes();
            // The generic EIPDevice part is looked up only when the io file lists devices.
            IPart part = devices.Count > 0 ? GetGenericPart("EIPDevice") : null;
            if (part == null)
            {
                return;
            }
            EipDeviceNodeFactory factory = new EipDeviceNodeFactory(nodeFactory_, part, ethernetNodeId_);
            foreach (EipIoData device in devices)
            {
                // The factory builds the device node from the io file's id, address, status
                // variable, name, comment and IO group.
                DeviceNode node = factory.GetEipNode(device.Id, device.IpAddress, device.StatusVariable, device.Name,
                    device.Comment, device.IoGroup, ethernet);
                // Name is set again after the factory call so the node carries the io file's name.
                node.Name = device.Name;
                // Input, output and config assemblies are added in that order; AddAssembly skips
                // those that are absent.
                AddAssembly(node, device.InputInstance);
                AddAssembly(node, device.OutputInstance);
                AddAssembly(node, device.ConfigInstance);
                // Parameters are set here because these nodes come from the factory, not from
                // AddNode.
                SetParameters(node);
                ethernet.AddChildNode(node);
            }
        }

        /// <summary>
        /// Adds an assembly that the io file names to an EtherNet/IP device.
        /// An input of size 0 is the writer's placeholder, not an assembly.
        /// </summary>
        private static void AddAssembly(DeviceNode node, EipInstanceData data)
        {
            // Skips an absent instance and an Input with DataSize 0; an Output or config instance
            // of size 0 is still added.
            if (data == null || (data.DataSize == 0 && data.AssemblyType == "Input"))
            {
                return;
            }
            EipAssemblyInstance assembly = node.Io.AddAssembly(data.AssemblyType);
            assembly.InstanceNum = data.Instance;
            assembly.Size = data.DataSize;
            // An IO instance gets its connection settings; any other instance is cast to
            // EipConfigInstanceData, and a different subtype would throw InvalidCastException.
            EipIoInstanceData ioData = data as EipIoInstanceData;
            if (ioData != null)
            {
                assembly.UpdateRate = ioData.Rpi;
                assembly.Ownership = ioData.Ownership;
                assembly.Priority = ioData.Priority;
                assembly.ConnectionType = ioData.ConnectionType;
                assembly.UseRunIdle = ioData.UseRunIdle;
            }
            else
            {
                assembly.OptionalData = ((EipConfigInstanceData)data).OptionalData;
            }
        }

        /// <summary>
        /// The Modbus TCP network: the controller's server blocks and the Modbus devices with their data blocks.
        /// </summary>
        private void LoadModbus(IoFileReader io, IPart controllerPart, ControllerUtilities utilities, DeviceNode controller)
        {
            // The Modbus network node is built from the controller part; the server blocks and
            // retain-input setting go on its IO.
            DeviceNode modbus = AddNode(modbusNodeId_, controllerPart, "Modbus TCP", true, "ModbusTCP", utilities, controller);
            modbus.Io.ModbusServerBlocks = io.ReadModbusServer();
            modbus.Io.ModbusRetainInputs = io.ReadRetainInputs();

            // Devices are keyed by IP address, so there is at most one device per address.
            Dictionary<System.Net.IPAddress, ModbusIoData> devices = io.ReadModbusNodes();
            IPart part = devices.Count > 0 ? GetGenericPart("ModBusTCP") : null;
            if (part == null)
            {
                return;
            }
            ModbusDeviceNodeFactory factory = new ModbusDeviceNodeFactory(nodeFactory_, part, modbusNodeId_);
            foreach (ModbusIoData device in devices.Values)
            {
                DeviceNode node = factory.GetModbusNode(device.IpAddress, device.StatusVariable, device.Name,
                    device.Comment, device.UpdateInterval, device.Id, modbus);
                node.Name = device.Name;
                foreach (ModbusDataBlockData data in device.BlockList)
                {
                    ModbusDataBlock block = new ModbusDataBlock();
                    // The function code is derived from the block's function, whether its type is
                    // "input", and its item count.
                    block.FunctionCode = factory.GetFunctionCode(data.Function, data.Type == "input", data.NumberOfItems);
                    block.Id = data.Id;
                    // Unit is always 1 for blocks read here.
                    block.Unit = 1;
                    block.StartingAddress = data.StartingAddress;
                    block.NumberOfItems = data.NumberOfItems;
                    block.IoGroup = data.Group;
                    block.Comment = data.Comment;
                    node.Io.AddDataBlock(block);
                }
                // As with EtherNet/IP devices, the factory node gets its parameters before it is
                // added to the network.
                SetParameters(node);
                modbus.AddChildNode(node);
            }
        }

        /// <summary>
        /// Gives every device with IO its task: the task file's, else the default task.
        /// </summary>
        private static void LoadTasks(TaskFileReader taskReader, DeviceNode root, string defaultTask)
        {
            List<DeviceData> tasks = taskReader.ReadTaskInfo();
            foreach (DeviceNode node in root.ListNodes())
            {
                // Each node first gets the default task, and a matching task file entry then
                // overrides it.
                node.Io.Task = defaultTask;
                string key = GetTaskKey(node);
                // Linear search where the first match wins. Entry keys always have the form
                // "type:id", so a node whose key is "" never matches and keeps the default.
                DeviceData data = tasks.Find(delegate(DeviceData d) { return key == GetTaskKey(d.DeviceType, d.Id); });
                if (data != null)
                {
                    node.Io.Task = data.Task;
                }
            }
        }

        /// <summary>
        /// The key of a device in the task file: its kind and its id as the task file writer writes them.
        /// </summary>
        private static string GetTaskKey(DeviceNode node)
        {
            // Nodes without a part, such as the root, get the empty key.
            if (node.NodePart == null)
            {
                return "";
            }
            switch (node.NodePart.DeviceType)
            {
                case "MechatrolinkServo":
                case "MechatrolinkIO":
                    // The id combines both numbers: network 1, node 3 gives 1 + 256 × 3 = 769, so
                    // the key is "MECHATROLINK_II_AXIS:769" for a servo.
                    int id = Convert.ToInt32(node.GetInstanceParameterAsString(ParameterNumbers.NetworkNumber)) +
                        256 * Convert.ToInt32(node.GetInstanceParameterAsString(ParameterNumbers.NodeNumber));
                    return GetTaskKey(node.NodePart.DeviceType == "MechatrolinkIO" ? DeviceTypeWithTaskAssignment.MECHATROLINK_II_IO
                        : DeviceTypeWithTaskAssignment.MECHATROLINK_II_AXIS, id);
                case "EIPDevice":
                    // EtherNet/IP and Modbus devices use their network IO id.
                    return GetTaskKey(DeviceTypeWithTaskAssignment.EIP_IO_SLAVE, node.Io.NetworkIo.Id);
                case "ModBusTCP":
                    return GetTaskKey(DeviceTypeWithTaskAssignment.MODBUS_TCP_SLAVE, node.Io.NetworkIo.Id);
                case "Module":
                    // Modules are keyed by slot number, for example "MODULE:2".
                    return GetTaskKey(DeviceTypeWithTaskAssignment.MODULE, ((ModuleNodeType)node.NodeType).SlotNumber);
                default:
                    // Other nodes are keyed only when they hold server data. Modbus server blocks
                    // are checked before EtherNet/IP server assemblies, and both use id 0.
                    if (node.Io.ModbusServerBlocks.Count > 0)
                    {
                        return GetTaskKey(DeviceTypeWithTaskAssignment.MODBUS_TCP_SERVER, 0);
                    }
                    if (node.Io.ServerAssemblyInstances.Count > 0)
                    {
                        return GetTaskKey(DeviceTypeWithTaskAssignment.EIP_SERVER, 0);
                    }
                    return "";
            }
        }

        /// <summary>
        /// The key of a task file entry; the IDE's spellings of the kinds count as the tool's.
        /// </summary>
        private static string GetTaskKey(DeviceTypeWithTaskAssignment type, int id)
        {
            // Maps the alias enum values onto their canonical ones so that keys built from the
            // task file and from nodes match; other values pass through unchanged.
            switch (type)
            {
                case DeviceTypeWithTaskAssignment.ServoNode:
                    type = DeviceTypeWithTaskAssignment.MECHATROLINK_II_AXIS;
                    break;
                case DeviceTypeWithTaskAssignment.IoNode:
                    type = DeviceTypeWithTaskAssignment.MECHATROLINK_II_IO;
                    break;
                case DeviceTypeWithTaskAssignment.EipSlave:
                    type = DeviceTypeWithTaskAssignment.EIP_IO_SLAVE;
                    break;
                case DeviceTypeWithTaskAssignment.ModbusTcpSlave:
                    type = DeviceTypeWithTaskAssignment.MODBUS_TCP_SLAVE;
                    break;
                case DeviceTypeWithTaskAssignment.Module:
                    type = DeviceTypeWithTaskAssignment.MODULE;
                    break;
            }
            // The key is the enum value's name, a colon and the id, for example "EIP_IO_SLAVE:5".
            return type + ":" + id;
        }

        #endregion Load

        #region Save

        /// <summary>
        /// Writes the device tree into every config file of the loaded resource, and the drive PN files
        /// of the axes whose PN files the load read.
        /// </summary>
        /// <param name="root">root of the device tree that Load built</param>
        public void Save(DeviceNode root)
        {
            // Uses the directory, PN axis list, firmware version and Express flag stored by the
            // last Load.
            ConfigFilesWriter writer = SerializationManagerFactory.GetConfigFilesWriter(directory_, readAxisList_,
                firmware_, null, null, isExpress_);
            // Files are written one after another; if one write throws, the files after it are not
            // written.
            Write(writer.HardwareFileWriter, root, ConfigFilesConstants.HardwareXml);
            Write(writer.AxisFileWriter, root, ConfigFilesConstants.AxisXml);
            Write(writer.ServoNetFileWriter, root, ConfigFilesConstants.ServoNetXml);
            Write(writer.IoFileWriter, root, ConfigFilesConstants.IoXml);
            Write(writer.UserDataFileWriter, root, ConfigFilesConstants.UserDataXml);
            Write(writer.TaskFileWriter, root, ConfigFilesConstants.TaskDataXml);
        }

        private void Write(IConfigFileWriter writer, DeviceNode root, string fileName)
        {
            // Each file path is the stored directory, a backslash and the file name.
            writer.SaveDocument(root, directory_ + @"\" + fileName);
        }

        #endregion Save

        #region Nodes

        /// <summary>
        /// Gets a part from the database; a part that the database lacks is reported and left out.
        /// </summary>
        private IPart GetPart(string partNumber, string device)
        {
            IPart part = partFactory_.GetPart(partNumber);
            // A part with an empty DeviceType counts as missing, because the node types and task
            // keys depend on it.
            if (part == null || string.IsNullOrEmpty(part.DeviceType))
            {
                messages_.Add(string.Format("Part {0} of {1} is not in the parts database; the device is left out.",
                    partNumber, device));
                return null;
            }
            return part;
        }

        /// <summary>
        /// Gets the generic part of a device type (EtherNet/IP and Modbus devices name no part).
        /// </summary>
        private IPart GetGenericPart(string deviceType)
        {
            // All parts of the device type are fetched and the first one is used.
            List<IPart> parts = partFactory_.GetPartsByDeviceType(deviceType);
            if (parts == null || parts.Count == 0)
            {
                messages_.Add(string.Format("The parts database has no {0} part; those devices are left out.", deviceType));
                return null;
            }
            return parts[0];
        }

        /// <summary>
        /// Creates a node with its part's parameters and hangs it below its parent.
        /// </summary>
        private DeviceNode AddNode(int nodeId, IPart part, string name, bool hasChildren, string nodeType,
            ControllerUtilities utilities, DeviceNode parent)
        {
            // Every node built here uses the same fixed flags and a last argument of 0; only the
            // id, part, name, child flag and node type vary.
            DeviceNode node = nodeFactory_.CreateDeviceNode(nodeId, part, name, hasChildren, false, nodeType, false, utilities, 0);
            // Parameters are set before the node is attached, so the parent never holds a node
            // without them.
            SetParameters(node);
            parent.AddChildNode(node);
            return node;
        }

        /// <summary>
        /// Gives a node an instance of each parameter of its part.
        /// </summary>
        private void SetParameters(DeviceNode node)
        {
            // Each part parameter gets one instance. The map indexes it by parameter, and it also
            // goes into either the PN list or the non-PN list according to IsPn.
            Dictionary<IParameter, IDeviceInstanceParameter> hash = new Dictionary<IParameter, IDeviceInstanceParameter>();
            List<IDeviceInstanceParameter> pnList = new List<IDeviceInstanceParameter>();
            List<IDeviceInstanceParameter> nonPnList = new List<IDeviceInstanceParameter>();
            IEnumerator<IParameter> parameters = node.NodePart.ParameterEnumerator;
            while (parameters.MoveNext())
            {
                IDeviceInstanceParameter instance = parameterFactory_.GetParameter(parameters.Current, node);
                // Add throws ArgumentException if the part lists the same parameter twice.
                hash.Add(parameters.Current, instance);
                (parameters.Current.IsPn ? pnList : nonPnList).Add(instance);
            }
            node.SetParameters(hash, pnList, nonPnList);
        }

        /// <summary>
        /// Sets a parameter that the node's part has.
        /// </summary>
        private static void SetValue(DeviceNode node, string propNum, object value)
        {
            // A value is written only when it is not null and the part defines the parameter;
            // otherwise the call does nothing.
            if (value != null && node.NodePart.HasProperty(propNum))
            {
                node.GetInstanceParameter(propNum).SetValue(value);
            }
        }

        /// <summary>
        /// Gives a device the IO blocks that the io file holds for it, or new ones from its part.
        /// </summary>
        private static void AddIo(DeviceNode node, List<IoData> ioList)
        {
            // With no IO from the file, the device gets the IO blocks generated from its part.
            if (ioList.Count == 0)
            {
                DeviceNodeFactory.GenerateIoForDevice(node);
                return;
            }
            foreach (IoData data in ioList)
            {
                IPartIoBlock block = null;
                IEnumerator<IPartIoBlock> blocks = node.NodePart.IoBlockEnumerator;
                // Picks the first part block whose input, analog and word index flags all match
                // the file entry.
                while (block == null && blocks.MoveNext())
                {
                    if (blocks.Current.Input == data.Input && blocks.Current.Analog == data.Analog &&
                        blocks.Current.WordIndex == data.WordIndex)
                    {
                        block = blocks.Current;
                    }
                }
                if (block == null)
                {
                    // File IO with no matching part block is still kept as a config-only block
                    // rather than dropped.
                    node.Io.AddConfigOnlyBlock(new ConfiguredIoBlock(data.Id, data.WordIndex, data.Input, data.Mask));
                }
                else if (data.Analog)
                {
                    // Analog IO also carries its Min and Max range.
                    node.Io.AddIo(data.Id, data.Mask, block, data.Input, data.Min, data.Max);
                }
                else
                {
                    node.Io.AddIo(data.Id, data.Mask, block, data.Input);
                }
            }
        }

        #endregion Nodes
    }
}
