using System;

using Ixbeza.IEC61131.RemoteProject;

namespace GalroDex
{
    /// <summary>
    /// Class contains the names, indices and file directories of a controller resource.
    /// </summary>
    public class ControllerResource : MarshalByRefObject, IControllerResource
    {
        #region Constants

        private const string configString_ = "\\ConfigFiles";
        private const string tempString_ = "\\TempFiles";
        private const string discoString_ = "\\DiscoFiles";
        private const string startupString_ = "\\StartupFiles";

        #endregion

        #region Members

        //Configuration name
        string configurationName_;

        //Name of this resource
        string resourceName_;

        //Index of this resource in configuration
        int configurationIndex_;

        //Index of this resource in Hardware
        int resourceIndex_;

        //Location of Config Files Directory
        string configFilesDirectory_;

        //Location of Temp Files Directory
        string tempFilesDirectory_;

        //Location of Disco Files Directory
        string discoFilesDirectory_;

        //Location of Startup Files Directory
        string startupFilesDirectory_;

        //Location of Process Media Directory
        string resourceDirectory_;


        #endregion

        #region Construction

        //Overloaded Constructor
        public ControllerResource(string configurationName, string resourceName, int configurationIndex, int resourceIndex, string resourceDirectory)
        {
            configurationName_ = configurationName;
            resourceName_ = resourceName;
            configurationIndex_ = configurationIndex;
            resourceIndex_ = resourceIndex;

            SetConfigFilesDirectories( resourceDirectory );
        }

        #endregion

        #region External Methods

        /// <summary>
        /// Returns Configuration Name.
        /// </summary>
        public string ConfigurationName
        {
            get
            {
                return configurationName_;
            }
            set
            {
                configurationName_ = value;
            }
        }

        /// <summary>
        /// Returns Process Media Name.
        /// </summary>
        public string ResourceName
        {
            get
            {
                return resourceName_;
            }
            set
            {
                resourceName_ = value;
            }
        }

        /// <summary>
        /// Returns the Index of Configuration in Hardware
        /// </summary>
        public int ConfigurationIndex
        {
            get
            {
                return configurationIndex_;
            }
        }

        /// <summary>
        /// Returns the Index of Process Media in Hardware
        /// </summary>
        public int ResourceIndex
        {
            get
            {
                return resourceIndex_;
            }
        }

        /// <summary>
        /// Returns Location of Config Files Directory.
        /// </summary>
        public string ConfigFilesDirectory
        {
            get
            {
                return configFilesDirectory_;
            }
        }

        /// <summary>
        /// Returns Location of Temp Files Directory.
        /// </summary>
        public string TempFilesDirectory
        {
            get
            {
                return tempFilesDirectory_;
            }
        }

        /// <summary>
        /// Returns Location of Disco Files Directory.
        /// </summary>
        public string DiscoFilesDirectory
        {
            get
            {
                return discoFilesDirectory_;
            }
        }

        /// <summary>
        /// Returns Location Process Media Directory.
        /// </summary>
        public string ResourceDirectory
        {
            get
            {
                return resourceDirectory_;
            }
        }

 
        /// <summary>
        /// Returns Location of Startup Files Directory.
        /// </summary>
        public string StartupFilesDirectory
        {
            get
            {
                return startupFilesDirectory_;
            }
        }



        #endregion

        #region Internal Methods

        /// <summary>
        /// Sets the files directories based on the resource directory path.
        /// </summary>
        /// <param name="directory">The resource directory path</param>
        internal void SetConfigFilesDirectories( string directory )
        {
            //Set the resource directory path
            resourceDirectory_ = directory;

            //Set the directory paths, now that they are calculated
            configFilesDirectory_ = resourceDirectory_ + configString_;
            tempFilesDirectory_ = resourceDirectory_ + tempString_;
            discoFilesDirectory_ = resourceDirectory_ + discoString_;
            startupFilesDirectory_ = discoFilesDirectory_ + startupString_;
        }

        #endregion

        /// <summary>
        /// Returns our infinite lease for the Controller Resource remoting object.
        /// </summary>
        public override Object InitializeLifetimeService()
        {
            return null;
        }


    }
}
