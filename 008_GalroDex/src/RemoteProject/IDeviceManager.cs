using System.Collections.Generic;

namespace Ixbeza.IEC61131.RemoteProject
{
    /// <summary>
    /// Answers device and task questions about the MULTIPROG project
    /// for the configuration tool and for the IDE add-in.
    /// </summary>
    public interface IDeviceManager
    {
        /// <summary>
        /// Adds a device. (The IDE's DeviceManager does nothing here.)
        /// </summary>
        void AddDevice();

        /// <summary>
        /// Removes a device. (The IDE's DeviceManager does nothing here.)
        /// </summary>
        void RemoveDevice();

        /// <summary>
        /// Returns the list of all devices of a resource.
        /// </summary>
        /// <param name="adeResource">The MULTIPROG resource object (local callers only)</param>
        /// <returns>The device list</returns>
        List<IDeviceTask> GetDeviceList(object adeResource);

        /// <summary>
        /// Returns the list of all devices of a resource.
        /// </summary>
        /// <param name="resource">The controller resource</param>
        /// <returns>The device list</returns>
        List<IDeviceTask> GetDeviceList(IControllerResource resource);

        /// <summary>
        /// Returns the names of the tasks of a resource, followed by the background task option.
        /// </summary>
        /// <param name="configIndex">The 1-based index of the configuration</param>
        /// <param name="resourceIndex">The 1-based index of the resource</param>
        /// <returns>The task names</returns>
        List<string> GetTaskList(int configIndex, int resourceIndex);

        /// <summary>
        /// Returns the device task to which an IO group is allocated.
        /// </summary>
        /// <param name="ioGroupName">Name of the IO group</param>
        /// <returns>The device task, or null if the IO group is not used</returns>
        IDeviceTask GetDeviceTask(string ioGroupName);

        /// <summary>
        /// Returns the device task of a device name.
        /// </summary>
        /// <param name="name">Device name without PDM- prefix</param>
        /// <returns>The device task, or null if the device is not in the project</returns>
        IDeviceTask GetDeviceTaskByName(string name);

        /// <summary>
        /// Returns if a device is assigned to a program task.
        /// </summary>
        /// <param name="taskName">The name of the program task to check</param>
        /// <returns>true if a device is assigned to the task, false otherwise</returns>
        bool HasDeviceAssigned(string taskName);

        /// <summary>
        /// Returns the name of the default task of a resource.
        /// </summary>
        /// <param name="configIndex">The 1-based index of the configuration</param>
        /// <param name="resourceIndex">The 1-based index of the resource</param>
        /// <returns>The name of the default task</returns>
        string GetDefaultTask(int configIndex, int resourceIndex);

        /// <summary>
        /// Returns if the device list was loaded successfully.
        /// </summary>
        bool TasksLoaded();

        /// <summary>
        /// Empties the client notification handler.
        /// </summary>
        void EmptyClientList();
    }
}
