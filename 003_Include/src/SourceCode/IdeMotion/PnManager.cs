/*
 * Base for drive parameter managers: it holds the controller connection handed in through
 * SetRmiManager and declares the read, write and path members each subclass supplies.
 */
using System.Collections.Generic;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.IdeMotion
{
    public abstract class PnManager
    {
        // this is set by the managers that create us
        protected IIdeRmiManager rmiManager_;
        /// <summary>
        /// Internal, so only this assembly assigns the connection; subclasses use rmiManager_ in
        /// every controller call, so it has to be set before any of them.
        /// </summary>
        internal void SetRmiManager(IIdeRmiManager rmiManager)
        {
            rmiManager_ = rmiManager;
        }
        public abstract void ReadAllDrivePnsToRamdisk(List<string> axes);
        public abstract void ReadAllDrivePns(List<DeviceNode> nodes, DeviceNode selectedNode);

        // perma
        public abstract void WriteAllDrivePnsToPerm(List<DeviceNode> nodes);

        // normal
        public abstract void WriteAllDrivePnsToRAM(List<DeviceNode> nodes);

        // write the required drive parameters which should be stored permanently.
        public abstract void WriteRequiredDriveParameters(List<DeviceNode> nodes);

        public abstract bool ReadDriveParameter(IDeviceInstanceParameter parameter, DeviceNode node);
        
        /// <summary>
        /// In the subclass shown, permanent chooses a permanent drive write over a RAM write.
        /// </summary>
        public abstract bool WriteParam(IDeviceInstanceParameter parameter, string axisName, bool permanent);

        public abstract string DrivePnFullPath { get; }
        public abstract string DrivePnMappedPath { get; }
        public abstract bool DrivePnReadAll { get; }
    }
}
