using System;
using System.Collections.Generic;
using Ixbeza.IEC61131.RemoteProject;

namespace GalroDex
{
    /// <summary>
    /// A device of the resource and the task its IO groups are assigned to, as read from taskdata.xml.
    /// Serializable, as the device list goes to the configuration tool over remoting.
    /// </summary>
    [Serializable]
    public class DeviceTask : IDeviceTask
    {
        /// <summary>
        /// The identifier of the device.
        /// </summary>
        private int id_;

        /// <summary>
        /// The kind of the device.
        /// </summary>
        private DeviceTypeWithTaskAssignment deviceType_;

        /// <summary>
        /// The name of the task the device is assigned to.
        /// </summary>
        private string taskName_;

        /// <summary>
        /// The part number of the device.
        /// </summary>
        private string partNum_;

        /// <summary>
        /// The name of the device.
        /// </summary>
        private string partName_;

        /// <summary>
        /// The names of the device's IO groups.
        /// </summary>
        private List<string> ioGroups_;

        /// <summary>
        /// Initializes a new instance of the DeviceTask class.
        /// </summary>
        /// <param name="id">The identifier of the device.</param>
        /// <param name="deviceType">The kind of the device.</param>
        /// <param name="taskName">The name of the task.</param>
        /// <param name="partNum">The part number.</param>
        /// <param name="partName">The device name.</param>
        /// <param name="ioGroups">The names of the IO groups.</param>
        public DeviceTask(int id, DeviceTypeWithTaskAssignment deviceType, string taskName, string partNum, string partName, List<string> ioGroups)
        {
            id_ = id;
            deviceType_ = deviceType;
            taskName_ = taskName;
            partNum_ = partNum;
            partName_ = partName;
            ioGroups_ = ioGroups;
        }

        /// <summary>
        /// Gets or sets the name of the task the device is assigned to.
        /// </summary>
        public string TaskName
        {
            get { return taskName_; }
            set { taskName_ = value; }
        }

        /// <summary>
        /// Gets the part number of the device.
        /// </summary>
        public string PartNum
        {
            get { return partNum_; }
        }

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        public string PartName
        {
            get { return partName_; }
        }

        /// <summary>
        /// Gets the identifier of the device.
        /// </summary>
        public int Id
        {
            get { return id_; }
        }

        /// <summary>
        /// Gets the kind of the device.
        /// </summary>
        public DeviceTypeWithTaskAssignment DeviceType
        {
            get { return deviceType_; }
        }

        /// <summary>
        /// Gets a new enumerator over the names of the device's IO groups.
        /// </summary>
        public IEnumerator<string> IoGroups
        {
            get { return ioGroups_.GetEnumerator(); }
        }
    }
}
