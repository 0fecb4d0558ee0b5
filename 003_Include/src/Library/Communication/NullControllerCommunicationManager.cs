using System.Net;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.IdeMotion.Communication
{
    public class NullControllerCommunicationManager : IControllerCommunicationManager
    {

        /// <summary>
        /// Constructs the communication manager that does nothing.
        /// </summary>
        public NullControllerCommunicationManager()
        {
        }

        public void SetConfigPath(string path)
        {
        }

        /// <summary>
        /// Set the IP address with which to communicate to the controller.
        /// </summary>
        /// <param name="settings">IP address of the controller.</param>
        /// <returns>True if IP address is successfully set, false otherwise.</returns>
        public bool SetIpAddress(System.Net.IPAddress settings)
        {
            return false;
        }

        /// <summary>
        /// Downloads files with the extension 'xml' from the controller.
        /// Calls UpdateCommmittedConfigurationsInfo() after configuration
        /// files are downloaded.
        /// </summary>
        /// <param name="controllerLocation">Source directory on controller of files to downloaded.</param>
        /// <param name="localLocation">Local destination directory to which xml files will be downloaded.</param>
        /// <returns>True if all xml files are successfully downloaded. Otherwise, false.</returns>
        public bool GetXmlFiles(string controllerLocation, string localLocation)
        {
            return false;
        }

        /// <summary>
        /// Uploads a configuration files to the controller
        /// </summary>
        public void PutXmlFiles(string localLocation, string controllerLocation)
        {
        }

        public bool GetMoveLogFiles(MoveLog moveLog, string localDirectory)
        {
            return false;
        }

        public bool ReadDriveParameter(IDeviceInstanceParameter parameter, DeviceNode node)
        {
            return false;
        }

        /// <summary>
        /// Copies all xml and pn files from the controller located at 'DISCO\MotionProj'
        /// to the local directory specified by 'projectDirectory' parameter.
        /// </summary>
        /// <param name="projectDirectory">The destination to which to copy the files (should be a project directory).</param>
        public void CopyDiscoToStartup(string projectDirectory)
        {
        }

        /// <summary>
        /// Deletes the Disco files from the controller.
        /// </summary>
        public void DeleteDisco()
        {
        }

        /// <summary>
        /// Deletes the Startup files from the controller.
        /// </summary>
        public void DeleteStartup()
        {
        }

        /// <summary>
        /// Unsubscribes from all events provided by the controller.
        /// </summary>
        public void SystemUnsubscribe()
        {
        }

        /// <summary>
        /// Sets up the directory structure on the controller.
        /// This includes adding the entire V1SYS part of the file system that
        /// is part of the startup area (MP300J:CF Card, ...)
        /// </summary>
        public void SetDirectoryToStartup()
        {
            
        }

        /// <summary>
        /// Sets up the directory structure on the controller if the memory is volatile.
        /// </summary>
        public bool SetupDirectory(string controllerLocation)
        {
            return true;
        }

        /// <summary>
        /// Verifies if the files are there on the controller.
        /// </summary>
        public bool VerifyDirectory(string controllerLocation)
        {
            return true;
        }

        /// <summary>
        /// Checks the network adapter on the controller.
        /// If the network adapter has an invalid ip address, sets the
        /// network adapter ip address, subnet mask, and default gateway to zeros.
        /// </summary>
        public void UpdateTcpIpSettings(DeviceNode node)
        {
        }

        /// <summary>
        /// Uploads a PN configuration file to the controller
        /// </summary>
        public void PutDrivePnXmlFiles(string localLocation, string controllerLocation)
        {
        }

        /// <summary>
        /// Read the PNDRIVE XML file from controller with FTP.
        /// </summary>
        /// <param name="localFilePath">The path and file name with extension on the local machine to save the data.</param>
        /// <param name="fileName">The file name and extension on the controller.</param>
        /// <param name="controllerLocation">The directory on the controller from which to read the file.</param>
        public void GetDrivePnXmlFiles(string localFilePath, string fileName, string controllerLocation)
        {
        }

        /// <summary>
        /// Clean PNDriveXmlFile directory.
        /// </summary>
        /// <param name="controllerLocation">The directory to delete files on the controller.</param>
        public void CleanDrivePnXmlDirectory(string controllerLocation)
        {
        }

        public void CreateProjectArchive(string localLocation)
        {
        }

        public void InstallProjectArchive(string localLocation)
        {
        }

        public void CleanProjectFiles(string controllerLocation)
        {
        }
    }
}
