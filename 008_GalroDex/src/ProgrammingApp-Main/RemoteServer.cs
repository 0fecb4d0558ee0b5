using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Channels;
using Ixbeza.IEC61131.RemoteProject;
using ADELib;
using System.Runtime.Remoting;
using System.Windows.Forms;
using System;
using System.Collections;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using Ixbeza.IEC61131.IdeUtil;

namespace GalroDex
{
    //
    // Publishes the project manager of the open project over .NET Remoting
    // for the configuration tool, on this machine only.
    // The tool gets it with Activator.GetObject(typeof(IRemoteProjectManager), RemoteServer.Url).
    //--------------------------------------------------------------------------
    public static class RemoteServer
    {
        //
        // The TCP port, object URI and URL of the published project manager.
        //----------------------------------------------------------------------
        public const int Port = 48061;
        public const string ObjectUri = "RemoteProjectManager";
        public const string Url = "tcp://127.0.0.1:48061/RemoteProjectManager";

        //
        // Gets or sets the flag that the project hardware was changed from the configuration files.
        //----------------------------------------------------------------------
        public static bool ChangedRemotely
        {
            get { return changedRemotely_; }
            set { changedRemotely_ = value; }
        }

        //
        // Gets the published project manager, or null when no project is loaded.
        //----------------------------------------------------------------------
        public static RemoteProjectManager ProjectManager
        {
            get { return projectManager_; }
        }

        //
        // Creates the project manager of the open project and publishes it.
        //----------------------------------------------------------------------
        public static void LoadDeviceManager(ADELib.Application application, bool isExpress)
        {
            UnloadDeviceManager();

            RemoteProjectManager manager = new RemoteProjectManager(application, isExpress);
            if (manager.GetDeviceManager() == null)
            {
                throw new InvalidProjectException(ProjectManagerText.InvalidProject);
            }

            IDictionary properties = new Hashtable();
            properties["name"] = ObjectUri;
            properties["port"] = Port;
            properties["bindTo"] = "127.0.0.1";
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            serverProvider.TypeFilterLevel = TypeFilterLevel.Full;
            channel_ = new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), serverProvider);
            ChannelServices.RegisterChannel(channel_, false);

            RemotingServices.Marshal(manager, ObjectUri, typeof(IRemoteProjectManager));
            projectManager_ = manager;
        }

        //
        // Withdraws the published project manager and closes the channel.
        //----------------------------------------------------------------------
        public static void UnloadDeviceManager()
        {
            if (projectManager_ != null)
            {
                RemotingServices.Disconnect(projectManager_);
                projectManager_ = null;
            }

            if (channel_ != null)
            {
                ChannelServices.UnregisterChannel(channel_);
                channel_ = null;
            }
        }

        //
        // Members.
        //----------------------------------------------------------------------
        private static bool changedRemotely_;
        private static RemoteProjectManager projectManager_;
        private static TcpChannel channel_;
    }

    public class ConfigInfo
    {
        public ConfigInfo(string projectPath, string configFilesPath, string processorType, string plcType)
        {
            projectPath_ = projectPath;
            configFilesPath_ = configFilesPath;
            processorType_ = processorType;
            plcType_ = plcType;
        }
        public string ProjectPath
        {
            get { return projectPath_; }
        }
        public string ConfigFilesPath
        {
            get { return configFilesPath_; }
        }
        public string ProcessorType
        {
            get { return processorType_; }
        }
        public string PlcType
        {
            get { return plcType_; }
        }
        private string projectPath_;
        private string configFilesPath_;
        private string processorType_;
        private string plcType_;
    }
}
