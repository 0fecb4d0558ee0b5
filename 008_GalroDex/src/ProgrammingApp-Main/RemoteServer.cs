using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Channels;
using Ixbeza.IEC61131.RemoteProject;
using ADELib;
using System.Runtime.Remoting;
using System.Windows.Forms;
using DevStudio.Utilities;

namespace GalroDex
{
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
