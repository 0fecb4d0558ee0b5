using System.Net;

using Ixbeza.IEC61131.IdeMotion.TestMove;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.IdeMotion.Communication;
using Ixbeza.IEC61131.RMI.Modules;

namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Communication event interface containing the
    /// RMI Manager status and the handler for incoming messages.
    /// </summary>
    public interface IIdeRmiManager
    {
        /// <summary>
        /// Gets the test move manager interface
        /// </summary>
        TestMoveManager GetTestMoveManager();

        /// <summary>
        /// Gets the test move events interface
        /// </summary>
        ITestMoveEvents GetTestMoveEvents();

        /// <summary>
        /// Gets the axis manager interface.
        /// </summary>
        IdeAxisManager GetAxisManager();

        /// <summary>
        /// Gets the IIdeAxisEvents interface
        /// </summary>
        IIdeAxisEvents GetAxisEvents();

        /// <summary>
        /// Gets the TuningManager interface
        /// </summary>
        TuningManager GetTuningManager();

        /// <summary>
        /// Gets the tuning interface
        /// </summary>
        ITuningEvents GetTuningEvents();

        /// <summary>
        /// Gets the AlarmManager interface
        /// </summary>
        IdeAlarmManager GetAlarmManager();

        /// <summary>
        /// Event Interface containing all of the alarm events.
        /// </summary>
        IIdeAlarmEvents GetAlarmEvents();

        /// <summary>
        /// Gets the IO Manager instance to perform IO operations
        /// </summary>
        IdeIoManager GetIoManager();

        /// <summary>
        /// Gets the IO Events interface
        /// </summary>
        IIoEvents GetIoEvents();

        /// <summary>
        /// Gets the ServoNet manager object
        /// </summary>
        IdeServoNetManager GetServoNetManager();

        /// <summary>
        /// Gets the PnManager object
        /// </summary>
        PnManager GetPnManager();

        /// <summary>
        /// Gets the ConfigFilesManager object
        /// </summary>
        ConfigFilesManager GetConfigFilesManager();

        /// <summary>
        /// Performs stop move on all instantiated axes as well as calling
        /// stop sync motion if the RmiManager has one.
        /// </summary>
        void StopAllMotion();

        /// <summary>
        /// Handles a CommunicationError from ReceiveThread_Process. By default
        /// it calls StopAllRunningThreads and disconnects.
        /// May also post an error message to the console.
        /// </summary>
        void HandleCommunicationError(string message);

        /// <summary>
        /// Sets up the managers IP address from a known source.
        /// </summary>
        void SetIpAddress(IPAddress ipAddress);

        /// <summary>
        /// Default definition for Connect(). Called by ControllerCommunicationManager.
        /// </summary>
        /// <returns>True on success, false on error.</returns>
        bool Connect();

        /// <summary>
        /// Disconnects from the controller.  Stops all running threads.
        /// </summary>
        bool Disconnect();

        /// <summary>
        /// Sets the local directory of the configuration files
        /// </summary>
        /// <param name="localConfigLocation">local directory of the configuration files</param>
        void SetConfigFilesLocation(string localConfigLocation);

        /// <summary>
        /// Event that all new communication errors generate
        /// </summary>
        event CommmunicationErrorEventHandler CommmunicationError;

        /// <summary>
        /// Event that is fired from any error received from the
        /// controller from RMI that is not serious enough to warrant
        /// an unsubscribe or disconnect.
        /// </summary>
        event ErrorReceivedEventHandler ErrorReceived;

        /// <summary>
        /// Tells the log to start recording operations
        /// </summary>
        void StartLogOperation();

        /// <summary>
        /// Tells the log to stop recording operations
        /// </summary>
        void FinishLogOperation();

        /// <summary>
        /// Checks if a given messadge layer is available
        /// </summary>
        /// <returns>True if available else false</returns>
        bool IsAvailable();

        /// <summary>
        /// Gets the Controller System Manager
        /// </summary>
        ControllerSystemManager GetControllerSystemManager();

        /// <summary>
        /// Gets the Controller System Events
        /// </summary>
        IControllerSystemEvents GetControllerSystemEvents();

        /// <summary>
        /// Gets the firmware version of the IDE RMI Manager instance
        /// </summary>
        ProductVersion GetFirmwareVersion();

        /// <summary>
        /// Exposes the controller object to higher layers for information
        /// purposes. This should NOT be used for performing rmi operations
        /// directly as that may cause communication errors.
        /// </summary>
        Controller Controller { get; }
    }
}
