namespace Ixbeza.IEC61131.IdeUtil
{
    /// <summary>
    /// These filenames represent the names of the files that are stored in the
    /// IDE. <para />
    /// All XML files that represent config data that is created and stored in the
    /// IDE must be in this list to ensure they get deleted when closing a project.
    /// </summary>
    public static class ConfigFilesConstants
    {
        public static string MtXml
        {
            get { return mtXml_; }
        }
        public static string AxisGridXml
        {
            get { return axisGridXml_; }
        }

        public static string ArchiveXml
        {
            get { return archiveXml_; }
        }

        public static string HardwareXml
        {
            get { return hardwareXml_; }
        }

        public static string IoXml
        {
            get { return ioXml_; }
        }

        public static string AxisXml
        {
            get { return axisXml_; }
        }

        public static string ServoNetXml
        {
            get { return servoNetXml_; }
        }

        public static string UserDataXml
        {
            get { return userDataXml_; }
        }

        public static string TaskDataXml
        {
            get { return taskDataXml_; }
        }

        public static string DrivePnXml
        {
            get { return drivePnXml_; }
        }

        ///
        /// Names of all config ram disk files
        ///
        private const string hardwareXml_ = "hardware.xml";
        private const string axisXml_ = "axis.xml";
        private const string ioXml_ = "io.xml";
        private const string servoNetXml_ = "servonet.xml";
        private const string userDataXml_ = "userdata.xml";
        private const string taskDataXml_ = "taskdata.xml";
        private const string axisGridXml_ = "axisgrid.xml";
        private const string drivePnXml_ = "DrivePn.xml";
        private const string archiveXml_ = "archive.xml";
        private const string mtXml_ = "mt.xml";
    }
}
