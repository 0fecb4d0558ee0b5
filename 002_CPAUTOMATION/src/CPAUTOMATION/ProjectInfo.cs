/*
 * Records the configuration, resource and task names of the currently open project as plain
 * settable values.
 */
using System.Windows.Forms;

namespace Ixbeza.IEC61131.Automation
{
    // Used for maintaining the currently open project info
    internal class ProjectInfo
    {
        string configurationName_;
        string resourceName_;
        string taskName_;


        /// <summary>
        /// Leaves all three names null until they are set through the properties.
        /// </summary>
        public ProjectInfo()
        { }
        /// <summary>
        /// Stores the three names as given, with no check for null or empty values.
        /// </summary>
        public ProjectInfo(string configurationName, string resourceName, string taskName)
        {
            configurationName_ = configurationName;
            resourceName_ = resourceName;
            taskName_ = taskName;
        }

        public string ConfigurationName
        {
            get { return configurationName_; }
            set { configurationName_ = value; }
        }

        public string ResourceName
        {
            get { return resourceName_; }
            set { resourceName_ = value; }
        }
        
        public string TaskName
        {
            get { return taskName_; }
            set { taskName_ = value; }
        }
    }   
}
