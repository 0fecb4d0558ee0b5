using System;
using System.Collections.Generic;

using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.RMI.Modules;

namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Manager class used to control Read all Functionality
    /// </summary>
    public class OnlinePnManagerAllRead : OnlinePnManagerIndividual
    {
        public override void ReadAllDrivePns(List<NetworkModel.DeviceNode> nodes, DeviceNode selectedNode)
        {
        }

        /// <summary>
        /// Read all drive PNs and writes them to the ramdisk with the same name
        /// </summary>
        public override void ReadAllDrivePnsToRamdisk(List<string> axes)
        {
            try
            {
                if (axes == null || axes.Count <= 0)
                {
                    return;
                }

                string[] axisArray = new string[axes.Count];
                string[] filesArray = new string[axes.Count];

                for (int i = 0; i < axes.Count; i++)
                {
                    axisArray[i] = axes[i];
                    filesArray[i] = Locations.Controller.Temp.UserData + axes[i] + ConfigFilesConstants.DrivePnXml;
                }

                rmiManager_.Controller.DriveParam.CreateCurrentParamFiles(axisArray, filesArray);
            }
            catch
            {
                string axisString = axes[0];

                for (int i = 1; i < axes.Count; i++)
                {
                    axisString += " " + axes[i];
                }

                throw new ReadPnFailedException(axisString);
            }
        }

        /// <summary>
        /// The full path of the pn files location prefixed with ftp://
        /// such that the fblib.dll will know it's a remote location
        /// </summary>
        public override string DrivePnFullPath
        {
            get { return Locations.Controller.Temp.UserData; }
        }

        /// <summary>
        /// The mapped drive version of the path such the system file write
        /// functions can write without needing DLL special support
        /// </summary>
        public override string DrivePnMappedPath
        {
            get { return Locations.Controller.Temp.DriveParamFilesLocationMapped; }
        }

        /// <summary>
        /// Bool to let RMI routing layer know that this is an All PN read call
        /// </summary>
        public override bool DrivePnReadAll
        {
            get { return true; }
        }
    }
}
