using System.Collections.Generic;
using System.Net;

namespace Ixbeza.IEC61131.RemoteProject
{
    /// <summary>
    /// The project manager that the IDE add-in publishes over .NET Remoting
    /// for the configuration tool.
    /// </summary>
    public interface IRemoteProjectManager
    {
        /// <summary>
        /// Gets an enumerator over the controller resources of the project.
        /// </summary>
        IEnumerator<IControllerResource> GetResourceMappings { get; }

        /// <summary>
        /// Returns if the IDE is the Express edition.
        /// </summary>
        bool IsExpress();

        /// <summary>
        /// Gets the device manager of the project.
        /// </summary>
        IDeviceManager DeviceManager { get; }

        /// <summary>
        /// Returns the controller resource of a controller.
        /// </summary>
        /// <param name="address">The IP address of the controller</param>
        /// <param name="partNum">The part number of the controller</param>
        /// <returns>The controller resource</returns>
        IControllerResource GetResource(IPAddress address, string partNum);

        /// <summary>
        /// Sets the client to call when the tasks or the device assignments change.
        /// </summary>
        /// <param name="handler">The client's callback object</param>
        void SetClientMessageHandler(IClientMessageHandler handler);

        /// <summary>
        /// Tells the IDE that the configuration tool has saved the configuration files.
        /// </summary>
        void ConfigurationUpdated();

        /// <summary>
        /// Tells the IDE that the client disconnects.
        /// </summary>
        void DisconnectFromClient();
    }
}
