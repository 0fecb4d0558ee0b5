using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Windows.Forms;
using Ixbeza.IEC61131.Automation;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.RemoteProject;

namespace Ixbeza.IEC61131.ModuleConfiguration
{
    /// <summary>
    /// The configuration tool's main control: attaches to the project that MULTIPROG has open and to
    /// the IDE add-in, shows the resource's device tree, and saves it when the tool closes.
    /// </summary>
    public class ModuleConfigurationUserControl : UserControl
    {
        #region Fields

        private static TcpChannel channel_;
        private SqlCompactDBConnectionManager connectionManager_;
        private MultiprogCommunicationFacade facade_;
        private IRemoteProjectManager remoteManager_;
        private IControllerResource resource_;
        private ConfigurationLoader loader_;
        private DeviceNode rootNode_;
        private Label projectLabel_;
        private TreeView treeView_;
        private ListBox messagesList_;

        #endregion Fields

        /// <summary>
        /// Opens the parts database, attaches to MULTIPROG (its open project, or the one the user opens)
        /// and to the add-in, and loads the device tree of the project's first controller resource.
        /// </summary>
        public ModuleConfigurationUserControl()
        {
            projectLabel_ = new Label();
            projectLabel_.Dock = DockStyle.Top;
            messagesList_ = new ListBox();
            messagesList_.Dock = DockStyle.Bottom;
            treeView_ = new TreeView();
            treeView_.Dock = DockStyle.Fill;
            Controls.Add(treeView_);
            Controls.Add(messagesList_);
            Controls.Add(projectLabel_);

            connectionManager_ = new SqlCompactDBConnectionManager(Application.StartupPath);
            connectionManager_.Connect();
            facade_ = new MultiprogCommunicationFacade(connectionManager_);
            if (!facade_.IsProjectOpened())
            {
                return;
            }

            if (channel_ == null)
            {
                IDictionary properties = new Hashtable();
                properties["name"] = "mwiecct";
                properties["port"] = 0;
                properties["bindTo"] = "127.0.0.1";
                properties["machineName"] = "127.0.0.1";
                BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
                serverProvider.TypeFilterLevel = TypeFilterLevel.Full;
                channel_ = new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), serverProvider);
                ChannelServices.RegisterChannel(channel_, false);
            }
            remoteManager_ = (IRemoteProjectManager)Activator.GetObject(typeof(IRemoteProjectManager), GalroDex.RemoteServer.Url);
            remoteManager_.SetClientMessageHandler(new ClientMessageHandler(this));
            IEnumerator<IControllerResource> resources = remoteManager_.GetResourceMappings;
            resources.MoveNext();
            resource_ = resources.Current;

            loader_ = new ConfigurationLoader(connectionManager_.Connection);
            Text = string.Format("Project {0}, resource {1} ({2})", facade_.ProjectName,
                resource_.ResourceName, resource_.ConfigurationName);
            projectLabel_.Text = Text;
            Reload();
        }

        /// <summary>
        /// Whether the tool works on a project (false when the user opened none).
        /// </summary>
        public bool IsAttached
        {
            get { return resource_ != null; }
        }

        /// <summary>
        /// Reads the config files again into the tree.
        /// </summary>
        private void Reload()
        {
            string defaultTask = remoteManager_.DeviceManager.GetDefaultTask(resource_.ConfigurationIndex, resource_.ResourceIndex);
            rootNode_ = loader_.Load(resource_, facade_.ProjectName, remoteManager_.IsExpress(), defaultTask);
            messagesList_.Items.Clear();
            foreach (string message in loader_.Messages)
            {
                messagesList_.Items.Add(message);
            }

            treeView_.Nodes.Clear();
            treeView_.Nodes.Add(CreateTreeNode(rootNode_));
            treeView_.ExpandAll();
        }

        private static TreeNode CreateTreeNode(DeviceNode node)
        {
            string type = node.NodeType == null ? "Project" : node.NodeType.TypeName;
            TreeNode treeNode = new TreeNode(node.Name + " (" + type + ")");
            foreach (DeviceNode child in node.ChildNodes)
            {
                treeNode.Nodes.Add(CreateTreeNode(child));
            }
            return treeNode;
        }

        /// <summary>
        /// Saves the configuration (config files, MULTIPROG variables, resource address) and lets go
        /// of MULTIPROG and the add-in.
        /// </summary>
        /// <returns>whether the tool may close</returns>
        public bool Close()
        {
            bool saved = true;
            if (IsAttached)
            {
                saved = Save();
                remoteManager_.DisconnectFromClient();
            }
            facade_.Dispose(true);
            connectionManager_.Disconnect();
            return saved;
        }

        /// <summary>
        /// Writes the tree into the config files and MULTIPROG and tells the add-in.
        /// </summary>
        /// <returns>false when the load left something out or a device's task is not in the resource
        /// (nothing is saved then, and the user is told why)</returns>
        private bool Save()
        {
            List<DeviceNode> controllers = rootNode_.FindNodesByType("ControllerNodeType");
            if (controllers == null)
            {
                return true;
            }
            DeviceNode controller = controllers[0];
            List<string> reasons = new List<string>(loader_.Messages);
            foreach (DeviceNode node in facade_.ValidateTaskListForController(controller))
            {
                reasons.Add(string.Format("{0}: task '{1}' is not in the resource.", node.Name, node.Io.Task));
            }
            if (reasons.Count > 0)
            {
                MessageBox.Show(string.Join("\n", reasons.ToArray()) + "\n\nNothing was saved.", "Configuration Not Saved",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            loader_.Save(rootNode_);
            facade_.CreateAllMultiprogVariables(controller, new List<string>());
            List<DeviceNode> tcpIp = controller.FindNodesByType("TcpNetworkNodeType");
            facade_.SendIpAddress(tcpIp[0].GetInstanceParameterAsString(ParameterNumbers.IpAddress));
            remoteManager_.ConfigurationUpdated();
            return true;
        }

        /// <summary>
        /// The add-in's callbacks: a change of device tasks in MULTIPROG reloads the tree.
        /// </summary>
        private class ClientMessageHandler : MarshalByRefObject, IClientMessageHandler
        {
            private ModuleConfigurationUserControl control_;

            public ClientMessageHandler(ModuleConfigurationUserControl control)
            {
                control_ = control;
            }

            public void SetTaskListChanged()
            {
                // The tree holds no task list; the tasks are checked when the tool saves.
            }

            public void SetConfigChanged()
            {
                control_.BeginInvoke(new MethodInvoker(control_.Reload));
            }

            public override object InitializeLifetimeService()
            {
                return null;
            }
        }
    }
}
