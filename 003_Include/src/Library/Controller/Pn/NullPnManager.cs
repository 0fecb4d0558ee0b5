/*
 * Implements the drive parameter manager with no effect. Bulk read and write calls do nothing,
 * single parameter reads and writes report success without touching the parameter, and both path
 * properties return null.
 */
using System.Collections.Generic;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.IdeMotion
{
    public class NullPnManager : PnManager
    {
        public override void ReadAllDrivePns(List<DeviceNode> nodes, DeviceNode selectedNode)
        {
        }

        public override void WriteAllDrivePnsToPerm(List<DeviceNode> nodes)
        {
        }

        public override void WriteAllDrivePnsToRAM(List<DeviceNode> nodes)
        {
        }

        public override void WriteRequiredDriveParameters(List<DeviceNode> node)
        {
        }

        /// <summary>
        /// Returns true even though the parameter value is left unchanged, so callers see success
        /// with the old data.
        /// </summary>
        public override bool ReadDriveParameter(IDeviceInstanceParameter parameter, DeviceNode node)
        {
            return true;
        }

        public override bool WriteParam(IDeviceInstanceParameter parameter, string axisName, bool permanent)
        {
            return true;
        }

        public override void ReadAllDrivePnsToRamdisk(List<string> axes)
        {
        }

        /// <summary>
        /// Both paths are null, so callers that build file names from them must check for null
        /// first.
        /// </summary>
        public override string DrivePnFullPath
        {
            get { return null; }
        }

        public override string DrivePnMappedPath
        {
            get { return null; }
        }

        public override bool DrivePnReadAll
        {
            get { return false; }
        }
    }
}
