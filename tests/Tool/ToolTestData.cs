using System;
using System.IO;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.RemoteProject;

namespace Ixbeza.IEC61131.Tests.Tool
{
    /// <summary>
    /// A controller resource on a folder of config files.
    /// </summary>
    internal class TestResource : IControllerResource
    {
        private string directory_;

        public TestResource(string directory)
        {
            directory_ = directory;
        }

        public string ConfigurationName { get { return "Configuration"; } }
        public string ResourceName { get { return "Resource"; } }
        public int ConfigurationIndex { get { return 1; } }
        public int ResourceIndex { get { return 1; } }
        public string ConfigFilesDirectory { get { return directory_; } }
        public string TempFilesDirectory { get { return directory_; } }
        public string DiscoFilesDirectory { get { return directory_; } }
        public string ResourceDirectory { get { return directory_; } }
        public string StartupFilesDirectory { get { return directory_; } }
    }

    /// <summary>
    /// The configuration tool's test data (tests/data/Tool) and the parts database of the build.
    /// </summary>
    internal static class ToolTestData
    {
        /// <summary>
        /// The build's output folder (bin/), which holds IECGUIDB.sdf.
        /// </summary>
        internal static string BinDirectory
        {
            get { return Path.GetDirectoryName(typeof(ToolTestData).Assembly.Location); }
        }

        /// <summary>
        /// Copies the config file set "Full" into a new scratch folder, with the files of the given
        /// variant sets over it.
        /// </summary>
        internal static string CopySet(params string[] variants)
        {
            string data = Path.Combine(Path.Combine(Path.Combine(BinDirectory, ".."), "tests"), Path.Combine("data", "Tool"));
            string target = ScratchFolder();
            CopyFiles(Path.Combine(data, "Full"), target);
            foreach (string set in variants)
            {
                CopyFiles(Path.Combine(data, set), target);
            }
            return target;
        }

        /// <summary>
        /// Makes a stand-in MULTIPROG project "Demo" in a new scratch folder: one resource with the tasks
        /// Default and Fast, its .set file and DataArea.ini, and the config file set "Full" (with the given
        /// variant sets over it) in its ConfigFiles folder.
        /// </summary>
        internal static string CopyProject(params string[] variants)
        {
            string folder = ScratchFolder();
            string resource = Path.Combine(folder, Path.Combine("C", Path.Combine("Configuration", Path.Combine("R", "Resource"))));
            Directory.CreateDirectory(resource);
            Directory.Move(CopySet(variants), Path.Combine(resource, "ConfigFiles"));
            File.Copy(Path.Combine(BinDirectory, "PLC", "MP2000_Series", "MP2310iec", "COPY", "DataArea.ini"), Path.Combine(resource, "DataArea.ini"));
            File.WriteAllText(Path.Combine(resource, "Resource.set"), "[SETTINGS]\n\tCOMPORT: DLL plc\\socomm.dll 127.0.0.1\n");
            File.WriteAllText(Path.Combine(folder, "Demo.mwt"), "<Project><Hardware><Configuration name=\"Configuration\" plcType=\"MP2000_Series\">" +
                "<Resource name=\"Resource\" processorType=\"MP2310iec\"><Task name=\"Default\" type=\"CYCLIC\" />" +
                "<Task name=\"Fast\" type=\"CYCLIC\" /></Resource></Configuration></Hardware></Project>");
            return folder;
        }

        private static void CopyFiles(string source, string target)
        {
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
        }

        /// <summary>
        /// Makes a new, empty scratch folder.
        /// </summary>
        internal static string ScratchFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "mwiecct-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>
        /// Opens the parts database of the build.
        /// </summary>
        internal static SqlCompactDBConnectionManager Connect()
        {
            return Connect(BinDirectory);
        }

        /// <summary>
        /// Opens the parts database (IECGUIDB.sdf) in the given folder.
        /// </summary>
        internal static SqlCompactDBConnectionManager Connect(string directory)
        {
            SqlCompactDBConnectionManager manager = new SqlCompactDBConnectionManager(directory);
            manager.Connect();
            return manager;
        }
    }
}
