/*
 * Plain data holder for one device's part number, part name, type, numeric id, task name and I/O
 * group names, with no checks in its setters. ConfigFileGenerator copies these values, except
 * Task, into the device elements of taskdata.xml.
 */
using System.Collections.Generic;
using Ixbeza.IEC61131.RemoteProject;

namespace Ixbeza.IEC61131.IdeUtil
{
    public class DeviceData
    {
        public string PartNum
        {
            get { return partNum_; }
            set { partNum_ = value; }
        }

        public string Task
        {
            get { return task_; }
            set { task_ = value; }
        }

        public string PartName
        {
            get { return partName_; }
            set { partName_ = value; }
        }

        public DeviceTypeWithTaskAssignment DeviceType
        {
            get { return deviceType_; }
            set { deviceType_ = value; }
        }

        public int Id
        {
            get { return id_; }
            set { id_ = value; }
        }

        /// <summary>
        /// Null until a caller sets it; GenerateTaskFile enumerates it for every device, so it must
        /// be set before a DeviceData reaches that method.
        /// </summary>
        public List<string> IoGroupNames
        {
            get { return ioGroupNames_; }
            set { ioGroupNames_ = value; }
        }
        string partNum_;
        string task_;
        string partName_;
        DeviceTypeWithTaskAssignment deviceType_;
        int id_;
        List<string> ioGroupNames_;
    }
}
