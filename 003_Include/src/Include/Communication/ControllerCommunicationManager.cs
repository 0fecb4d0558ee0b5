using System;
using System.Collections.Generic;
using System.Net;
using System.IO;

using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.NetworkModel;



namespace Ixbeza.IEC61131.IdeMotion.Communication
{
    /// <summary>
    /// Initate communications to Controller.
    /// Initialize(IPAddress ipAddress) MUST BE CALLED BEFORE USING!!!
    /// </summary>
    public class ControllerCommunicationManager : IControllerCommunicationManager
    {
        private IIdeRmiManager ideManager_;
        private System.Net.IPAddress ipAddress_;
        private DeviceWebClient deviceWebClient_;
        /// <summary>
        /// Backing delegate for the explicit UpdateDeviceFailure accessors.
        /// </summary>
        private ControllerUpdateDeviceFailureEventHandler ControllerUpdateDeviceFailure_;
        /// <summary>
        /// Backing delegate for the explicit ControllerConnected accessors. It stays null until a
        /// handler is added.
        /// </summary>
        private ControllerConnectedEventHandler ControllerConnected_;

        /// <summary>
        /// Used to determine correct settings for communicating
        /// </summary>
        ProductVersion firmwareVersion_;

        /// <summary>
        /// Event used to notify API Harvester of ControllerUpdateDeviceFailure Error
        /// </summary>
        public event ControllerUpdateDeviceFailureEventHandler UpdateDeviceFailure
        {
            add { ControllerUpdateDeviceFailure_ += value; }
            remove { ControllerUpdateDeviceFailure_ -= value; }
        }

        /// <summary>
        /// Event used to notify web services of connection made to controller
        /// </summary>
        internal event ControllerConnectedEventHandler ControllerConnected
        {
            add { ControllerConnected_ += value; }
            remove { ControllerConnected_ -= value;}
        }

        /// <summary>
        /// Local directory for the API Harvester XML files
        /// </summary>
        private string localConfigPath_ = "";

        /// <summary>
        /// Default constructor.  Initialize(IPAddress ipAddress) must be called immediately after!
        /// </summary>
        public ControllerCommunicationManager()
        {
        }

        /// <summary>
        /// True from the start of Connect until SystemUnsubscribe runs.
        /// </summary>
        private bool systemSubscribed_;

        /// <summary>
        /// Set URL based on provided IP address for RMI messages.
        /// </summary>
        /// <param name="ipAddress">IP Address of controller.</param>
        /// <returns>true if successful, false if error occurs.</returns>
        public bool Initialize(System.Net.IPAddress ipAddress)
        {
            // Must be assigned before ReadFirmwareVersion, which connects to ipAddress_.
            ipAddress_ = ipAddress;

            //read controller firmware version
            firmwareVersion_ = ReadFirmwareVersion();

            //get appropriate IDE RMI Manager
            ideManager_ = IdeRmiManagerFactory.GetRmiManager(firmwareVersion_);
            ideManager_.SetIpAddress(ipAddress);
            deviceWebClient_ = new DeviceWebClient(ipAddress);

            // Never returns false. A failure to read the version or to create the manager reaches
            // the caller as an exception.
            return true;
        }

        /// <summary>
        /// Sets the local directory for the API Harvester XML files
        /// </summary>
        /// <param name="path">local directory</param>
        public void SetConfigPath(string path)
        {
            // A backslash is always appended. For example, "C:\cfg" becomes "C:\cfg\", and a path
            // already ending in one gets a doubled separator.
            localConfigPath_ = path + "\\";
            // Requires Initialize first, since ideManager_ is only created there.
            ideManager_.SetConfigFilesLocation(localConfigPath_);
        }

        /// <summary>
        /// Reads the controller firmware version and returns
        /// appropriate ProductVersion member
        /// </summary>
        private ProductVersion ReadFirmwareVersion()
        {
            // Uses its own short-lived connection because the RMI manager cannot be chosen until
            // the firmware version is known.
            RMI.Modules.Controller controller = new RMI.Modules.Controller();

            controller.Connect(ipAddress_.ToString());

            //using constructor from string to use parsing method from ProductVersion class
            ProductVersion version = ProductVersionFactory.GetProductVersion(controller.SystemManager.GetVersion());

            controller.Disconnect();

            return version;
        }

        /// <summary>
        /// Downloads files from the controller using FTP
        /// </summary>
        /// <param name="controllerLocation"></param>
        /// <param name="localLocation"></param>
        /// <returns>true on success, false on error</returns>
        public bool FtpGetFiles(string controllerLocation, string localLocation)
        {
            // Any exception from the download is swallowed and reported as false.
            try
            {
                deviceWebClient_.FtpDownloadFile(controllerLocation, localLocation);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Updates All the devices parameters on controller.
        /// </summary>
        public bool UpdateDevice(NetworkModel.IDeviceInstanceParameter parameter, bool permanent)
        {
            // Only PN parameters are written. All others report success without touching the
            // controller.
            if (parameter.DeviceParameter.IsPn)
            {
                    // The owner node's axis name tells the PN manager which axis to write.
                    return ideManager_.GetPnManager().WriteParam(parameter, parameter.OwnerNode.GetInstanceParameterAsString(NetworkModel.ParameterNumbers.AxisName), permanent);
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Set new target IP Address for outgoing messages.
        /// </summary>
        /// <param name="address">Target IP Address.</param>
        public bool SetIpAddress(IPAddress address)
        {
            // Only retargets the existing manager and web client. The firmware version is not read
            // again, and both objects must already exist from Initialize.
            ipAddress_ = address;
            ideManager_.SetIpAddress(address);
            deviceWebClient_.SetIpAddress(address);
            return true;
        }

        /// <summary>
        /// Tells all underlying RMI managers to make connections to controller.
        /// </summary>
        public bool Connect()
        {
            // A null address means Initialize was never called or was given null.
            if (ipAddress_ == null)
            {
                throw new CommunicationUninitializedException();
            }
            bool success = false;

            if (ideManager_ != null)
            {
                success = ideManager_.Connect();
            }

            // The flag is set even when Connect fails, so that the SystemUnsubscribe call in the
            // failure branch below actually runs the unsubscribe calls.
            systemSubscribed_ = true;
            
            //notify of connection/login
            if (success)
            {
                // The null check is needed because invoking an event with no subscribers would
                // throw. Handlers run synchronously on the caller's thread.
                if (ControllerConnected_ != null)
                {
                    ControllerConnected_(this, new EventArgs());
                }
            }
            else
            {
                SystemUnsubscribe();
            }
            return success;
        }

        /// <summary>
        /// Tells all underlying RMI managers to disconnect to controller.
        /// </summary>
        public bool Disconnect()
        {
            try
            {
                if (ideManager_ != null)
                {
                    // Subscriptions are dropped before the connection is closed, as
                    // IIdeRmiManager's callers expect.
                    SystemUnsubscribe();

                    ideManager_.Disconnect();
                }
            }
            catch (Exception e)
            {
                // Exceptions are only logged, and Disconnect always reports true.
                Console.WriteLine("ControllerCommunicationManager Disconnect Exception : " + e.Message);
            }
            return true;
        }

        /// <summary>
        /// Searches array of types. 
        /// </summary>
        /// <param name="propertyType">Type to search for.</param>
        /// <param name="types">Array of types.</param>
        private int IndexOfType(Type propertyType, Type[] types)
        {
            // Matches exact type equality only, so a derived type does not match its base. Returns
            // -1 when there is no match or the array is empty.
            for (int i = 0; i < types.Length; i++)
            {
                if (types[i].Equals(propertyType))
                {
                    return i;
                }

            }
            return -1;
        }

        /// <summary>
        /// RMI Manager interface
        /// </summary>
        public IIdeRmiManager RmiManager
        {
            get { return ideManager_; }
        }

        #region initiateCommunicationToDevices

        /// <summary>
        /// Copy the Xml files from the controller to the testmove laptop.
        /// The files are copied using HTTP.
        /// </summary>
        /// <param name="controllerLocation">source location. File to copy from the controller.</param>
        /// <param name="localLocation">destination location. where to store the file on the PC.</param>
        public bool GetXmlFiles(string controllerLocation, string localLocation)
        {
            // Any exception from the HTTP download is swallowed and reported as false.
            try
            {
                deviceWebClient_.HttpDownloadFile(controllerLocation, localLocation);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Verifies the correct directory structure on the controller
        /// </summary>
        public bool VerifyDirectory(string controllerLocation)
        {
            return ideManager_.GetConfigFilesManager().VerifyDirectory(controllerLocation);
        }
        /// <summary>
        /// Sets up the correct directory structure on the controller for storing Drive Parameter files
        /// </summary>
        public bool SetupDirectory(string controllerLocation)
        {
            return ideManager_.GetConfigFilesManager().SetupDirectory(controllerLocation);
        }

        /// <summary>
        /// Copy the Xml files from the testmove laptop to the controller
        /// </summary>
        /// <param name="localLocation">source location. File to copy from the PC.</param>
        /// <param name="controllerLocation">destination location, where to store the file on the controller</param>
        public void PutXmlFiles(string localLocation, string controllerLocation)
        {
            ideManager_.GetConfigFilesManager().PutXmlFiles(localLocation, controllerLocation);
        }

        /// <summary>
        /// Copies DrivePnXml files onto the controller.
        /// </summary>
        /// <param name="localLocation">local source of the files.</param>
        /// <param name="controllerLocation">Destination of the files on the controller.</param>
        public void PutDrivePnXmlFiles(string localLocation, string controllerLocation)
        {
            ideManager_.GetConfigFilesManager().PutDrivePnXmlFiles(localLocation, controllerLocation);
        }

        /// <summary>
        /// Copies DrivePnXml files off of the controller.
        /// </summary>
        /// <param name="localFilePath">local destination of the file.</param>
        /// <param name="fileName">name under which to store the file in the localFilePath.</param>
        /// <param name="controllerLocation">Location of the file on the controller.</param>
        public void GetDrivePnXmlFiles(string localFilePath, string fileName, string controllerLocation)
        {
            ideManager_.GetConfigFilesManager().GetDrivePnXmlFiles(localFilePath, fileName, controllerLocation);
        
        }

        /// <summary>
        /// Delete all DrivePnXml files in a given location, file path.
        /// </summary>
        public void CleanDrivePnXmlDirectory(string controllerLocation)
        {
            ideManager_.GetConfigFilesManager().CleanDrivePnXmlDirectory(controllerLocation);
        } 

        /// <summary>
        /// Copies files from the \disco\ directory into the \startup\ directory
        /// </summary>
        public void CopyDiscoToStartup(string projectDirectory)
        {
            ideManager_.GetConfigFilesManager().CopyDiscoToStartup();
        }

        /// <summary>
        /// Deletes the \disco\ directory on the controller
        /// </summary>
        public void DeleteDisco()
        {
            ideManager_.GetConfigFilesManager().DeleteDisco();
        }

        /// <summary>
        /// Deletes the \startup\ directory on the controller
        /// </summary>
        public void DeleteStartup()
        {
            ideManager_.GetConfigFilesManager().DeleteStartup();
        }

        /// <summary>
        /// Change the directory of api harvester from disco/ to startup/
        /// </summary>
        public void SetDirectoryToStartup()
        {
            // Reuses SetupDirectory with the startup location. Its success flag is discarded.
            ideManager_.GetConfigFilesManager().SetupDirectory(Locations.Controller.Startup);
        }

        /// <summary>
        /// Gets the move log from the controller using HTTP get.
        /// </summary>
        /// <param name="moveLog">the move log to download</param>
        /// <param name="localfile">local file to store the log in</param>
        public bool GetMoveLogFiles(MoveLog moveLog, string localfile)
        {
            // The old local file is removed before the download. If the download fails, it stays
            // removed and moveLog keeps its previous local file.
            if (File.Exists(localfile))
            {
                File.Delete(localfile);
            }

            try
            {
                deviceWebClient_.HttpDownloadFile(moveLog.ControllerLogLocation, localfile);
            }
            catch
            {
                return false;
            }

            // Set only after a successful download.
            moveLog.SetLocalFile(localfile);

            return true;
        }


        /// <summary>
        /// Reads the drive parameters for a device in the api harvester tree and stores the values in 
        /// the instanceParameters of the api harvester nodes.
        /// </summary>
        public bool ReadDriveParameter(IDeviceInstanceParameter parameter, DeviceNode node)
        {
            //Reads PN configuration
            if (parameter.DeviceParameter.IsPn)
            {
                // PN parameters return the PN manager's result.
                return ideManager_.GetPnManager().ReadDriveParameter(parameter, node);
            }

            if (parameter.DeviceParameter.IsXmlFileParam)
            {
                // The XML read result is not checked, so XML parameters always report success.
                ideManager_.GetConfigFilesManager().ReadXmlParam(parameter, node);
            }

            // Parameters that are neither PN nor XML report success without anything being read.
            return true;
        }

        /// <summary>
        /// Stops listening to subscription events
        /// </summary>
        public void SystemUnsubscribe()
        {
            // Clearing the flag first makes repeated calls no-ops, even if one of the unsubscribe
            // calls below throws.
            if (systemSubscribed_)
            {
                systemSubscribed_ = false;

                ideManager_.GetAlarmManager().UnsubscribeToAlarmEvents();
                ideManager_.GetAxisManager().UnsubscribeToAxisFeedbackEvents();
                ideManager_.GetIoManager().UnsubscribeAnalogToEvents();
                ideManager_.GetControllerSystemManager().UnsubscribeToEvents();
            }
        }

        /// <summary>
        /// Sets the TCP/IP properties in the API Harvester tree to the controller
        /// </summary>
        public void UpdateTcpIpSettings(DeviceNode node)
        {
            List<DeviceNode> networkNodes = node.FindNodesByType("NetworkNodeType");

            for (int i = 0; i < networkNodes.Count; i++)
            {
                // Only the first network node whose name contains "TCP/IP" (case-sensitive) is
                // sent. Without a match, nothing is sent.
                if (networkNodes[i].Name.Contains("TCP/IP"))
                {
                    TcpIpSettings tcpIpSettings = new TcpIpSettings();

                    // A malformed address throws here, before any settings are sent to the
                    // controller.
                    tcpIpSettings.Address = new System.Net.IPAddress(GetByteArray(networkNodes[i].GetInstanceParameterAsString(ParameterNumbers.IpAddress)));
                    tcpIpSettings.DefaultGateway = new System.Net.IPAddress(GetByteArray(networkNodes[i].GetInstanceParameterAsString(ParameterNumbers.DefaultGateway)));
                    tcpIpSettings.SubnetMask = new System.Net.IPAddress(GetByteArray(networkNodes[i].GetInstanceParameterAsString(ParameterNumbers.SubnetMask)));

                    tcpIpSettings.HostName = networkNodes[i].GetInstanceParameterAsString(ParameterNumbers.HostName);

                    ideManager_.GetControllerSystemManager().ChangeAddressOnController(tcpIpSettings);

                    return;
                }
            }
        }
        /// <summary>
        /// Converts an IpAddress in string form to a byte[] for use in the rmi
        /// </summary>
        private byte[] GetByteArray(string ipAddress)
        {
            byte[] byteArray = new byte[4];
            try
            {
                string[] strIPComponents = ipAddress.Split('.');
                if (strIPComponents.Length != byteArray.Length)
                {
                    // This FormatException is itself caught below and wrapped again with the
                    // offending address.
                    throw new FormatException("IP address must have four components");
                }

                for (int i = 0; i < strIPComponents.Length; i++)
                {
                    byteArray[i] = Convert.ToByte(strIPComponents[i]);
                }
                return byteArray;
            }
            catch (Exception e)
            {
                throw new FormatException("Invalid IP address: " + ipAddress, e);
            }
        }

        /// <summary>
        /// Creates an archive from the files on the USER Directory
        /// and downloads the archive to the specified location
        /// </summary>
        public void CreateProjectArchive(string localLocation)
        {
            ideManager_.Controller.ArchiveUtility.CreateArchive(localLocation);
        }

        /// <summary>
        /// Downloads the archive from local machine to controller and install archive 
        /// </summary>
        public void InstallProjectArchive(string localLocation)
        {
            ideManager_.Controller.ArchiveUtility.InstallArchive(localLocation);
        }

        /// <summary>
        /// Cleans the User data directory of project only files
        /// </summary>
        public void CleanProjectFiles(string controllerLocation)
        {
            ideManager_.Controller.ArchiveUtility.CleanArchiveUserDirectory(controllerLocation);
        }

        #endregion
    }
}
