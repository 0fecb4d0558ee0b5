namespace Ixbeza.IEC61131.IdeUtil
{
    /// <summary>
    /// Contains all file locations that are used in IEC Ide.
    /// </summary>
    public static class Locations
    {
        /// <summary>
        /// Locations of All Files on the MP2XXXiec and Backup Memory
        /// </summary>
        public static class Controller
        {
            #region general locations
            private const string startup_ = "startup";
            private const string disco_ = "disco";
            /// <summary>
            /// Location of User data directory on the MP2XXXiec
            /// </summary>
            private const string userDirectory_ = "user/";
            /// <summary>
            /// Location of tempfiles folder on the MP2x00iec
            /// </summary>
            private const string setup_ = "setup/";
            /// <summary>
            /// Driveparam folder on the flash
            /// </summary>
            private const string driveParam_ = "driveParam";
            /// <summary>
            /// Startup org directory from ftp.
            /// </summary>
            private const string startupDirectoryMapped_ = "configfiles/startup/";
            private const string discoDirectoryMapped_ = "configfiles/disco/";
            private const string defaultDirectoryMapped_ = "configfiles/default/";
            /// <summary>
            /// Url For PLCopenXml Firmware Library
            /// </summary>
            private const string plcOpenPlusXmlURL_ = "http://{0}/fbLib/PLCopenPlus.xml";
            private const string flashUserDirectoryForFtp_ = "/flash/user/";
            public static string DriveParamFullPath
            {
                get
                {
                    const string flashUserDirectoryForFtp = "/flash/";
                    const string setupParam = "driveParam";
                    return flashUserDirectoryForFtp + userDirectory_ + setupParam + "/";
                }
            }

            public static string ArchiveXml
            {
                get { return setup_ + ConfigFilesConstants.ArchiveXml; }
            }

            public static string AxisGridXml
            {
                get { return setup_ + ConfigFilesConstants.AxisGridXml; }
            }

            public static string PlcOpenPlusXmlURL
            {
                get { return plcOpenPlusXmlURL_; }
            }
            /// <summary>
            /// Location of User data directory on the MP2XXXiec
            /// </summary>
            public static string UserDirectory
            {
                get { return userDirectory_; }
            }

            public static string HardwareXml
            {
                get { return startupDirectoryMapped_ + ConfigFilesConstants.HardwareXml; }
            }
            public static string DiscoHardwareXml
            {
                get { return discoDirectoryMapped_ + ConfigFilesConstants.HardwareXml; }
            }
            public static string DiscoAxisXml
            {
                get { return discoDirectoryMapped_ + ConfigFilesConstants.AxisXml; }
            }
            public static string DiscoIoXml
            {
                get { return discoDirectoryMapped_ + ConfigFilesConstants.IoXml; }
            }
            public static string AxisXml
            {
                get { return startupDirectoryMapped_ + ConfigFilesConstants.AxisXml; }
            }
            public static string IoXml
            {
                get { return startupDirectoryMapped_ + ConfigFilesConstants.IoXml; }
            }
            public static string UserDataXml
            {
                get { return startupDirectoryMapped_ + ConfigFilesConstants.UserDataXml; }
            }
            public static string TaskDataXml
            {
                get { return startupDirectoryMapped_ + ConfigFilesConstants.TaskDataXml; }
            }
            public static string ServoNetXml
            {
                get { return startupDirectoryMapped_ + ConfigFilesConstants.ServoNetXml; }

            }
            public static string DefaultServoNetXml
            {
                get { return defaultDirectoryMapped_ + ConfigFilesConstants.ServoNetXml; }

            }
            /// <summary>
            /// Configuration Files location on the ram disk on MP2XXXiec
            /// </summary>
            public static string ConfigFilesLocation
            {
                get { return startup_; }
            }

            public static string AlarmsXml
            {
                get { return "ops/iMCAlarms.xml"; }
            }
            /// <summary>
            /// Driveparam folder on the flash
            /// </summary>
            public static string DriveParamFilesLocation
            {
                get { return driveParam_; }
            }

            public static string Startup
            {
                get { return startup_; }
            }

            public static string Disco
            {
                get { return disco_; }
            }
            #endregion
            public static class Temp
            {
                /// <summary>
                /// Location of UserData directory on the ramdisk of MP2XXXiec
                /// </summary>
                private const string ramdiskUserData_ = "/ramdisk/user/data/";
                const string tempData_ = "tempData";

                /// <summary>
                /// Location of UserData directory on the ramdisk of MP2XXXiec
                /// </summary>
                public static string UserData
                {
                    get { return ramdiskUserData_; }
                }

                public static string DriveParamFilesLocationMapped
                {
                    get { return tempData_; }
                }
            }
            #region archive locations
            /// <summary>
            /// Locations of All Files Within a PLC Archive
            /// </summary>
            public static class Archive
            {
                private const string proconDir_ = "procon";
                /// <summary>
                ///  The directory the Archiver expects to find drive parameter files.
                /// </summary>
                public static string DriveParamDirectory
                {
                    get { return Locations.Controller.UserDirectory + Locations.Controller.DriveParamFilesLocation; }
                }
                /// <summary>
                /// The directory the Archiver expects to find multiprog files.
                /// </summary>
                public static string MultiprogFileDirectory
                {
                    get { return proconDir_; }
                }
            }
            #endregion
        }

        #region local locations
        public static class Local
        {
            /// <summary>
            /// Returns Location of Alarms.xml within the IDE.
            /// </summary>
            public static string AlarmsLocation
            {
                get { return System.Windows.Forms.Application.StartupPath + "\\alarms.xml"; }
            }
        }
        #endregion
    }
}
