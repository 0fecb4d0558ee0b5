using System.Net;

using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.IdeMotion.Communication
{
	/// <summary>
	/// This interface prescribes services of the communication component
	/// to interact with the MPiE-100 motion processor.  Developed for 
	/// the Network Configuration Tool.  These are defined to support 
	/// scan of network devices and to update (flash) the device on MPiE100.
	/// </summary>
	public interface IControllerCommunicationManager
	{
		/// <summary>
		/// Set the IP Address for the controller in the mechatrolink network.
		/// </summary>
		/// <returns>True on success, false on failure.</returns>
		bool SetIpAddress(IPAddress settings);

		/// <summary>
		/// Copy the Xml files from the controller to the testmove laptop.
		/// The files are copied using HTTP.
		/// </summary>
		/// <param name="controllerLocation">source location. File to copy from the controller.</param>
		/// <param name="localLocation">destination location. where to store the file on the PC.</param>
		bool GetXmlFiles(string controllerLocation, string localLocation);

		/// <summary>
		/// Copy the Xml files from the testmove laptop to the controller
		/// </summary>
		/// <param name="localLocation">source location. File to copy from the PC.</param>
		/// <param name="controllerLocation">destination location, where to store the file on the controller</param>
		void PutXmlFiles(string localLocation, string controllerLocation);

		/// <summary>
		/// Copies DrivePnXml files onto the controller.
		/// </summary>
		/// <param name="localLocation">local source of the files.</param>
		/// <param name="controllerLocation">Destination of the files on the controller.</param>
		void PutDrivePnXmlFiles(string localLocation, string controllerLocation);

		/// <summary>
		/// Copies DrivePnXml files off of the controller.
		/// </summary>
		/// <param name="localFilePath">local destination of the file.</param>
		/// <param name="fileName">name under which to store the file in the localFilePath.</param>
		/// <param name="controllerLocation">Location of the file on the controller.</param>
		void GetDrivePnXmlFiles(string localFilePath, string fileName, string controllerLocation);

		/// <summary>
		/// Delete all DrivePnXml files in a given location, file path.
		/// </summary>
		void CleanDrivePnXmlDirectory(string controllerLocation);

		/// <summary>
		/// Gets the move log from the controller using HTTP get.
		/// </summary>
		/// <param name="moveLog">the move log to download</param>
		/// <param name="localDirectory">local destination of the log</param>
		bool GetMoveLogFiles(MoveLog moveLog, string localDirectory);

		/// <summary>
		/// Gets the drive parameter options for the device selected by the user and
		/// populates the correct data in the parameter object.
		/// </summary>
		/// <param name="parameter">Instance parameter for the known device (driver_RX500A or driver_rx700a etc).</param>
		/// <param name="node">NodeId of the device to update with the drive parameters.</param>
		/// <returns>True on success, false on failure.</returns>
		bool ReadDriveParameter(IDeviceInstanceParameter parameter, DeviceNode node);

		/// <summary>
		/// Deletes the /disco/ directory of the controller
		/// </summary>
		void DeleteDisco();

		/// <summary>
		/// Deletes the /startup/ directory on the controller
		/// </summary>
		void DeleteStartup();

		/// <summary>
		/// Copies all files from the \disco\ directory into the \startup\ directory
		/// </summary>
		void CopyDiscoToStartup(string projectDirectory);

		/// <summary>
		/// UnSubscribe to RMI events before disconnecting
		/// </summary>
		void SystemUnsubscribe();

		/// <summary>
		/// Sets the local directory for the API Harvester XML files
		/// </summary>
		void SetConfigPath(string path);

		/// <summary>
		/// Sets the directory that accesses XML files to the /startup/ directory
		/// on the controller
		/// </summary>
		void SetDirectoryToStartup();

		/// <summary>
		/// Sets up the correct directory structure on the controller for storing Drive Parameter files
		/// </summary>
		bool SetupDirectory(string controllerLocation);

		/// <summary>
		/// Verifies the correct directory structure on the controller
		/// </summary>
		bool VerifyDirectory(string controllerLocation);

		/// <summary>
		/// Sends the TCP/IP settings of the given node to the controller
		/// </summary>
		void UpdateTcpIpSettings(DeviceNode node);

		/// <summary>
		/// Creates an archive from the files on the USER Directory
		/// and downloads the archive to the specified location
		/// </summary>
		void CreateProjectArchive(string localLocation);

		/// <summary>
		/// Downloads the archive from local machine to controller and install archive 
		/// </summary>
		void InstallProjectArchive(string localLocation);

		/// <summary>
		/// Cleans the User data directory of project only files
		/// </summary>
		void CleanProjectFiles(string controllerLocation);
	}
}
