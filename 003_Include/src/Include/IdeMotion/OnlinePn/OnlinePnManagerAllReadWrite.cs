using System.Collections.Generic;

using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.RMI.Modules;

namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Manager class used to control Read all and Write all Functionality
    /// </summary>
    public class OnlinePnManagerAllReadWrite : OnlinePnManagerAllRead
    {
        /// <summary>
        /// Timeout used when writing drive parameters to permanent memory
        /// </summary>
        protected const int sigma2timeout_ = 15000;

        /// <summary>
        /// Writes the drive PNs of all given nodes to permanent memory
        /// </summary>
        public override void WriteAllDrivePnsToPerm(List<DeviceNode> nodes)
        {
            if (nodes.Count > 0)
            {
                string[] axes;
                string[] files;

                GetAxesAndFiles(nodes, true, out axes, out files);

                try
                {
                    DriveParam driveParam = rmiManager_.Controller.DriveParam as DriveParam;
                    driveParam.ApplyParamFiles(axes, files, true, sigma2timeout_);
                }
                catch
                {
                    string axisString = axes[0];

                    for (int i = 1; i < nodes.Count; i++)
                    {
                        axisString += " " + axes[i];
                    }

                    throw new WritePnFailedException(false, axisString);
                }
            }
        }

        /// <summary>
        /// Writes the drive PNs of all given nodes to RAM
        /// </summary>
        public override void WriteAllDrivePnsToRAM(List<DeviceNode> nodes)
        {
            if (nodes.Count > 0)
            {
                string[] axes;
                string[] files;

                GetAxesAndFiles(nodes, false, out axes, out files);

                try
                {
                    rmiManager_.Controller.DriveParam.ApplyParamFiles(axes, files, false);
                }
                catch
                {
                    string axisString = axes[0];

                    for (int i = 1; i < nodes.Count; i++)
                    {
                        axisString += " " + axes[i];
                    }

                    throw new WritePnFailedException(true, axisString);
                }
            }
        }

        /// <summary>
        /// Builds the axis names and the matching drive PN file locations for the given nodes
        /// </summary>
        protected void GetAxesAndFiles(List<DeviceNode> nodes, bool toFlash, out string[] axes, out string[] files)
        {
            int index = 0;
            axes = new string[nodes.Count];
            files = new string[axes.Length];
            string location;

            foreach (DeviceNode node in nodes)
            {
                axes[index] = node.GetInstanceParameterAsString(ParameterNumbers.AxisName);

                if (toFlash)
                {
                    location = Locations.Controller.DriveParamFullPath;
                }
                else
                {
                    location = Locations.Controller.Temp.UserData;
                }

                files[index] = location + axes[index] + ConfigFilesConstants.DrivePnXml;
                index++;
            }
        }
    }
}
