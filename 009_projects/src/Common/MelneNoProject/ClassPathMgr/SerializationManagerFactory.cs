using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Reflection;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public static class SerializationManagerFactory
    {
        private static IdeUtil.ProductVersion oldestSupportedVersion104_ = IdeUtil.ProductVersionFactory.GetProductVersion(IdeUtil.VersionNumbers.Firmware.OldestSupported);
        // Indicates when the xml version tag was added to attribute files.
        private static IdeUtil.ProductVersion xmlVersionTagVersion106_ = IdeUtil.ProductVersionFactory.GetProductVersion(IdeUtil.VersionNumbers.Firmware.XmlVersionTagSupported);
        // Indicates when inputs are retained in modbus area if MB Server Cnt = 0
        private static IdeUtil.ProductVersion retainInputsVersion107_ = IdeUtil.ProductVersionFactory.GetProductVersion(IdeUtil.VersionNumbers.Firmware.RetainModbusInputs);
        // Indicates when virtual axes were introduced.
        private static IdeUtil.ProductVersion virtualAxisVersion110_ = IdeUtil.ProductVersionFactory.GetProductVersion(IdeUtil.VersionNumbers.Firmware.VirtualAxisSupported);
        // Indicates when the max bus retries attribute was introduced.
        private static IdeUtil.ProductVersion maxRetriesVersion112_ = IdeUtil.ProductVersionFactory.GetProductVersion(IdeUtil.VersionNumbers.Firmware.MaxRetries);
        // Indicates when the velocity feed forward attribute was introduced.
        private static IdeUtil.ProductVersion vffVersion113_ = IdeUtil.ProductVersionFactory.GetProductVersion(IdeUtil.VersionNumbers.Firmware.VelocityFeedForward);
        
        /// <summary>
        /// Accessor to the file writer for axis project files, detecting whether
        /// the associated file can be read.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static PnFileWriter GetAxisPnWriter(IdeUtil.ProductVersion firmwareVersion, string fileName)
        {
            return new BasicPnFileWriter(fileName);
        }

        /// <summary>
        /// Accessor to the file reader for axis project files, detecting whether
        /// the associated file can be read.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static PnFileReader GetAxisPnReader(IdeUtil.ProductVersion firmwareVersion, string axisName, string fileName)
        {
            return new BasicPnFileReader(fileName, axisName);
        }

        /// <summary>
        /// Accessor to the hardware reader.
        /// </summary>
        /// <param name="directory"></param>
        /// <returns></returns>
        public static HardwareFileReader GetHardwareReader(string directory)
        {
            return new BasicHardwareFileReader(directory + @"\" + IdeUtil.ConfigFilesConstants.HardwareXml);            
        }

        /// <summary>
        /// Accessor to the reader for task files, detecting version & is express
        /// mode.
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="isExpress"></param>
        /// <returns></returns>
        public static TaskFileReader GetTaskReader(string directory, bool isExpress,
            bool isTaskLoaded)
        {
            return GetTaskReader(directory + @"\" + IdeUtil.ConfigFilesConstants.TaskDataXml, isExpress);
        }
        
        /// <summary>
        /// Accessor to the I/O file reader, detecting version.
        /// </summary>
        /// <param name="directory"></param>
        /// <returns></returns>
        public static IoFileReader GetIoReader(string directory)
        {
            string userData = directory + @"\" + IdeUtil.ConfigFilesConstants.UserDataXml;
            return GetIoReader(GetFirmwareVersion(userData), directory + @"\" + IdeUtil.ConfigFilesConstants.IoXml);
        }

        /// <summary>
        /// List of required files.
        /// </summary>
        /// <returns></returns>
        public static string[] GetFileList()
        {
            return new string[] { @"\" + IdeUtil.ConfigFilesConstants.IoXml, @"\" + IdeUtil.ConfigFilesConstants.AxisXml, @"\" + IdeUtil.ConfigFilesConstants.HardwareXml, @"\" + IdeUtil.ConfigFilesConstants.ServoNetXml,
                @"\" + IdeUtil.ConfigFilesConstants.UserDataXml, @"\" + IdeUtil.ConfigFilesConstants.TaskDataXml};
        }

        /// <summary>
        /// Accessor to the configuration file reader, managing the versions of the readers for 
        /// individual configuration files.
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="state"></param>
        /// <param name="actualFirmware"></param>
        /// <param name="isExpress"></param>
        /// <returns></returns>
        public static ConfigFilesReader GetConfigFilesReader(string directory, ResourceLoad state, IdeUtil.ProductVersion actualFirmware,
            bool isExpress, string defaultTask, bool isTaskLoaded)
        {
            directory = directory + @"\";
            string userData = directory + IdeUtil.ConfigFilesConstants.UserDataXml;
            IdeUtil.ProductVersion version = null;
            if (state == ResourceLoad.RESTORE_ALL)
            {
                version = actualFirmware;
                GenerateUserData(userData, actualFirmware);
                GenerateDeviceTaskFile(defaultTask, directory);
            }
            else
            {
                version = GetFirmwareVersion(directory + IdeUtil.ConfigFilesConstants.UserDataXml);
            }
            
            ConfigFilesReader reader = new ConfigFilesReader();
            reader.SetAxisFileReader(GetAxisReader(version, directory + IdeUtil.ConfigFilesConstants.AxisXml));
            reader.SetServoNetFileReader(GetServoNetReader(version, directory + IdeUtil.ConfigFilesConstants.ServoNetXml));
            reader.SetIoFileReader(GetIoReader(version, directory + IdeUtil.ConfigFilesConstants.IoXml));
            reader.SetUserDataFileReader(GetUserDataReader(userData));
			reader.SetHardwareFileReader(GetHardwareReader(version, directory + IdeUtil.ConfigFilesConstants.HardwareXml));
            reader.SetTaskFileReader(GetTaskReader(directory + IdeUtil.ConfigFilesConstants.TaskDataXml, isExpress));
            return reader;
        }

        /// <summary>
        /// Generates the device task file from Util so that all platforms have the same file structure.
        /// </summary>
        private static void GenerateDeviceTaskFile(string defaultTask, string directory)
        {
            IdeUtil.ConfigFileGenerator.GenerateTaskFile(defaultTask, directory);
        }

        /// <summary>
        /// Accessor to the configuration file writer, managing the versions of the writers for 
        /// individual configuration files.
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="actualFirmware"></param>
        /// <param name="isExpress"></param>
        /// <returns></returns>
        public static ConfigFilesWriter GetConfigFilesWriter(string directory, List<string> readAxisList, IdeUtil.ProductVersion actualFirmware, string userDataLocation,
            string discoIoPath, bool isExpress)
        {
            directory = directory + @"\";
            ConfigFilesWriter writer = new ConfigFilesWriter();
            writer.SetAxisFileWriter(GetAxisWriter(actualFirmware, directory + IdeUtil.ConfigFilesConstants.AxisXml, readAxisList));
            writer.SetServoNetFileWriter(GetServoNetWriter(actualFirmware, directory + IdeUtil.ConfigFilesConstants.ServoNetXml));
            writer.SetIoFileWriter(GetIoWriter(actualFirmware, directory + IdeUtil.ConfigFilesConstants.IoXml, discoIoPath));
            writer.SetUserDataFileWriter(GetUserDataWriter(actualFirmware, directory + IdeUtil.ConfigFilesConstants.UserDataXml));
			writer.SetHardwareFileWriter(GetHardwareWriter(actualFirmware, directory + IdeUtil.ConfigFilesConstants.HardwareXml));
            writer.SetTaskFileWriter(GetTaskWriter(actualFirmware, directory + IdeUtil.ConfigFilesConstants.TaskDataXml, isExpress));
            return writer;
        }

        /// <summary>
        /// Detects the firmware version from the user data file.
        /// </summary>
        /// <param name="userData"></param>
        /// <returns></returns>
        public static IdeUtil.ProductVersion GetFirmwareVersion(string userData)
        {
            try
            {
                XmlDocument user = new XmlDocument();
                user.Load(userData);
                XmlNode versionNode = user.SelectSingleNode("descendant::versions");

                if (versionNode == null) // If this node doesn't exist, predate the first _version supported (1.04.104.00).
                {
                    return oldestSupportedVersion104_;
                }
                return IdeUtil.ProductVersionFactory.GetProductVersion(versionNode.SelectSingleNode("actualFirmware").InnerText);
            }
            catch {  }
            return oldestSupportedVersion104_;
        }

        /// <summary>
        /// Generates the user data file for first time loads.
        /// </summary>
        /// <param name="userDataFile"></param>
        /// <param name="actualFirmware"></param>
        public static void GenerateUserData(string userDataFile, IdeUtil.ProductVersion actualFirmware)
        {
            try
            {
                XmlDocument user = new XmlDocument();
                user.Load(userDataFile);
                ConfigFileUtilities.UpdateUserDataVersions(user, oldestSupportedVersion104_, actualFirmware, Assembly.GetExecutingAssembly().GetName().Version.ToString());
                user.Save(userDataFile);
            }
            catch { }
        }

        #region FileVersion Accessors
        /// <summary>
        /// Accessor to the I/O file readers identifying the version
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static IoFileReader GetIoReader(IdeUtil.ProductVersion version, string fileName)
        {
            if (version.CompareTo(retainInputsVersion107_) >= 0)
            {
                return new RetainInputsIoFileReader(fileName);
            }
            return new BasicIoFileReader(fileName);
        }

        /// <summary>
        /// Accessor to the I/O file writers identifying the version.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static IConfigFileWriter GetIoWriter(IdeUtil.ProductVersion version, string fileName, string discoFileName)
        {
            if (version.CompareTo(retainInputsVersion107_) >= 0)
            {
                return new RetainInputsIoFileWriter(fileName);
            }
            if (version.CompareTo(xmlVersionTagVersion106_) >= 0)
            {
                return new VersionSpecificIoFileWriter(fileName);
            }
            return new BasicIoFileWriter(fileName);
        }

        /// <summary>
        /// Accessor to the axis file readers identifying the version.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static AxisFileReader GetAxisReader(IdeUtil.ProductVersion version, string fileName)
        {
            if (version.CompareTo(vffVersion113_) >= 0)
            {
                return new VFFAxisFileReader(fileName);
            }
            if (version.CompareTo(virtualAxisVersion110_) >= 0)
            {
                return new VirtualAxisAxisFileReader(fileName);
            }
            return new BasicAxisFileReader(fileName);
        }

        /// <summary>
        /// Accessor to the axis file writers identifying the version.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static IConfigFileWriter GetAxisWriter(IdeUtil.ProductVersion version, string fileName, List<string> readAxisList)
        {
            if (version.CompareTo(vffVersion113_) >= 0)
            {
                return new VFFAxisFileWriter(fileName, readAxisList);
            }
            if (version.CompareTo(virtualAxisVersion110_) >= 0)
            {
                return new VirtualAxisAxisFileWriter(fileName, readAxisList);
            }
            if (version.CompareTo(xmlVersionTagVersion106_) >= 0)
            {
                return new VersionSpecificAxisFileWriter(fileName, readAxisList);
            }
            return new BasicAxisFileWriter(fileName, readAxisList);
        }

        /// <summary>
        /// Accessor to the hardware reader identifying the version.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static HardwareFileReader GetHardwareReader(IdeUtil.ProductVersion version, string fileName)
        {
            return new BasicHardwareFileReader(fileName);
        }

        /// <summary>
        /// Accessor to the hardware writer identifying the version
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static IConfigFileWriter GetHardwareWriter(IdeUtil.ProductVersion version, string fileName)
        {
            return new BasicHardwareFileWriter(fileName);
        }

        /// <summary>
        /// Accessor to the servo net reader identifying the version.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static ServoNetFileReader GetServoNetReader(IdeUtil.ProductVersion version, string fileName)
        {
            if (version.CompareTo(maxRetriesVersion112_) >= 0)
            {
                return new MaxRetriesServoNetFileReader(fileName);
            }
            return new BasicServoNetFileReader(fileName);
        }

        /// <summary>
        /// Accessor to the servo net writer identifying the version.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static IConfigFileWriter GetServoNetWriter(IdeUtil.ProductVersion version, string fileName)
        {
            if (version.CompareTo(maxRetriesVersion112_) >= 0)
            {
                return new MaxRetriesServoNetFileWriter(fileName);
            }
            if (version.CompareTo(xmlVersionTagVersion106_) >= 0)
            {
                return new VersionSpecificServoNetFileWriter(fileName);
            }
            return new BasicServoNetFileWriter(fileName);
        }

        /// <summary>
        /// Accessor to the user data reader identifying the version.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static UserDataFileReader GetUserDataReader(string fileName)
        {
            return new BasicUserDataFileReader(fileName);
        }

        /// <summary>
        /// Accessor to the user data writer identifying the version.
        /// </summary>
        /// <param name="actualFirmware"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static IConfigFileWriter GetUserDataWriter(IdeUtil.ProductVersion actualFirmware, string fileName)
        {
            return new BasicUserDataFileWriter(fileName);
        }

        /// <summary>
        /// Accessor to the task reader identifying the version.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static TaskFileReader GetTaskReader(string fileName, bool isExpress)
        {
            if (isExpress)
            {
                return new NullTaskFileReader(GetEmptyFile(fileName));                
            }
            return new BasicTaskFileReader(fileName);
        }

        /// <summary>
        /// Accessor to the task writer identifying the version.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static TaskFileWriter GetTaskWriter(IdeUtil.ProductVersion version, string fileName, bool isExpress)
        {
            if (isExpress)
            {
                return new NullTaskFileWriter(GetEmptyFile(fileName));                
            }
            return new BasicTaskFileWriter(fileName);
        }

        /// <summary>
        /// Returns the empty task file in the same directory, creating it if it does not exist.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static string GetEmptyFile(string fileName)
        {
            int index = fileName.LastIndexOf("\\");
            fileName = fileName.Substring(0, index) + @"\" + IdeUtil.ConfigFilesConstants.MtXml;
            if (!File.Exists(fileName))
            {
                string empty = "<tag></tag>";
                XmlDocument document = new XmlDocument();
                document.LoadXml(empty);
                document.Save(fileName);
            }
            return fileName;
        }

        
        #endregion
    }
}
