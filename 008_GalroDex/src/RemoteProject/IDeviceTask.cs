using System.Collections.Generic;

namespace Ixbeza.IEC61131.RemoteProject
{
    /// <summary>
    /// A device of the resource and the program task that its IO groups are assigned to,
    /// as recorded in taskdata.xml.
    /// </summary>
    public interface IDeviceTask
    {
        /// <summary>
        /// Gets the name of the task that the device is assigned to.
        /// </summary>
        string TaskName { get; }

        /// <summary>
        /// Gets the part number of the device.
        /// </summary>
        string PartNum { get; }

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        string PartName { get; }

        /// <summary>
        /// Gets the identifier of the device.
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Gets the kind of the device.
        /// </summary>
        DeviceTypeWithTaskAssignment DeviceType { get; }

        /// <summary>
        /// Gets an enumerator over the names of the device's IO groups.
        /// Each get returns a new enumerator, as callers iterate it repeatedly.
        /// </summary>
        IEnumerator<string> IoGroups { get; }
    }
}
