using System;
using System.IO;

namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Controls Reading of a move log to a local file
    /// </summary>
    public class MoveLog
    {
        private string controllerLogFile_;
        private string axisName_;
        private string moveLogDirectory_ = "logs/";
        private string moveLogLocalFile_ = "";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="axisName">axis that the log belongs to</param>
        public MoveLog(string axisName)
        {
            controllerLogFile_ = "log1.txt";
            axisName_ = axisName;
        }
        /// <summary>
        /// Sets the local file location of the log
        /// </summary>
        /// <param name="localFile">the local log file</param>
        public void SetLocalFile(string localFile)
        {
            //ensure file exists
            if (File.Exists(localFile))    
            {
                moveLogLocalFile_ = localFile;
            }
        }
        /// <summary>
        /// Gets the local file location of the log
        /// </summary>
        public string LocalFile
        {
            get { return moveLogLocalFile_; }
        }
        /// <summary>
        /// Checks if the log has been downloaded yet
        /// </summary>
        public bool Downloaded
        {
            get { return !"".Equals(moveLogLocalFile_); }
        }
        /// <summary>
        /// Gets the axis that the log belongs to
        /// </summary>
        public string AxisName
        {
            get { return axisName_; }
        }
        /// <summary>
        /// Gets the log file name
        /// </summary>
        public string LogFile
        {
            get { return controllerLogFile_; }
        }
        /// <summary>
        /// Gets the location and file name of the log on the controller
        /// </summary>
        public string ControllerLogLocation
        {
            get { return moveLogDirectory_ + controllerLogFile_; }
        }
    }
}
