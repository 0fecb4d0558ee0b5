using System;
using System.Collections.Generic;

using Microsoft.Win32;

using Ixbeza.IEC61131.RMI;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.IdeMotion
{
    public abstract class ConfigFilesManager
    {
        protected string configFilesLocation_;
        protected IIdeRmiManager rmiManager_;
        public abstract void DeleteDisco();
        public abstract void DeleteStartup();
        public abstract void CopyDiscoToStartup();
        /// <summary>
        /// This PUTs the file to the controller.  It assumes the configFilesLocation_ is set.
        /// </summary>
        public abstract void PutXmlFiles(string localLocation, string controllerLocation);

        public abstract void PutDrivePnXmlFiles(string localLocation, string controllerLocation);

        /// <summary>
        /// This GETs files from the controller and puts them in a specified temp directory. 
        /// It does not first check that they exist in the location.
        /// </summary>
        /// <param name="fileName">the file from the controller to get</param>
        public abstract void GetDrivePnXmlFiles(string localFilePath, string fileName, string controllerLocation);

        /// <summary>
        /// This cleans out the directory - basically deleting all xml files specified - Drive PN ONLY.
        /// </summary>
        public abstract void CleanDrivePnXmlDirectory(string controllerLocation);
        /// <summary>
        /// This method is necessary if the folder does not exist on the box
        /// </summary>
        /// <returns>If this failed(or it was not needed) false is returned</returns>
        public abstract bool SetupDirectory(string controllerLocation);

        public abstract bool VerifyDirectory(string controllerLocation);

        public abstract void ReadAllXmlParams(List<DeviceNode> nodes, DeviceNode selectedNode);

        /// <summary>
        /// This is basically the Buffer request for a single xml parameter.
        /// </summary>
        public abstract void ReadXmlParam(IDeviceInstanceParameter parameter, DeviceNode node);

        internal void SetConfigFilesLocation(string localLocation)
        {
            configFilesLocation_ = localLocation;
        }

        internal void SetRmiManager(IIdeRmiManager rmiManager)
        {
            rmiManager_ = rmiManager;
        }
    }       
}
