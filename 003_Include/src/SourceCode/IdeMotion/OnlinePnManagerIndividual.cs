/*
 * Reads and writes drive parameters one at a time over the controller connection in rmiManager_,
 * addressing each drive by the axis name stored in its node. Each bulk operation walks a node's
 * parameter enumerator and calls the controller's axis read or write with every parameter's id and
 * size. Any failure is turned into a read or write failed exception naming the axis and, where
 * known, the parameter in progress. Permanent and RAM writes share the same loop and differ only
 * in the controller call and the flag passed to the exception.
 */
using System;
using System.Collections.Generic;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.RMI.Modules;

namespace Ixbeza.IEC61131.IdeMotion
{
    public class OnlinePnManagerIndividual : PnManager
    {        
        


        /// <summary>
        /// Reads every parameter of selectedNode from its drive and stores each value back through
        /// SetFromAxisValue; a null iterator reads nothing and returns without error.
        /// </summary>
        public override void ReadAllDrivePns(List<DeviceNode> nodes, DeviceNode selectedNode)
        {
            // Starts empty so the catch can still build an exception if reading the axis name
            // itself throws.
            string axis = "";
            // Tracks the parameter being read so the catch can say which one failed.
            IDeviceInstanceParameter currentParameter = null;
            try
            {
                IEnumerator<IDeviceInstanceParameter> iterator = selectedNode.PnIterator();
                if (iterator != null)
                {
                    axis = selectedNode.GetInstanceParameterAsString(ParameterNumbers.AxisName);

                    while (iterator.MoveNext())
                    {
                        currentParameter=iterator.Current;
                        ulong val = rmiManager_.Controller.Axis.ReadDriveParam(axis,
                                iterator.Current.DeviceParameter.ParameterId,
                                iterator.Current.DeviceParameter.Size);
                        iterator.Current.SetFromAxisValue(val);
                    }
                }
            }
            catch
            {
                // A null currentParameter means the failure came before the first parameter was
                // taken, so only the axis can be reported.
                if (currentParameter == null)
                {
                    throw new IdeUtil.ReadPnFailedException(axis);
                }
                // Parameters read before the failure keep the values already set on them; nothing
                // is rolled back.
                throw new IdeUtil.ReadPnFailedException(axis, currentParameter.DeviceParameter.ParameterId, currentParameter.DeviceParameter.PropertyNumber);
            }
        }

        /// <summary>
        /// Writes each node's full parameter set permanently; the first failing node throws out of
        /// the loop, so later nodes are not written.
        /// </summary>
        public override void WriteAllDrivePnsToPerm(List<DeviceNode> nodes)
        {
            foreach (DeviceNode node in nodes)
            {
                IEnumerator<IDeviceInstanceParameter> iterator = node.PnIterator();
                string axis = node.GetInstanceParameterAsString(ParameterNumbers.AxisName);
                WritePnsToPerm(axis, iterator);
            }
        }

        /// <summary>
        /// Same as the permanent version but through WritePnsToRAM, with the same
        /// stop-at-first-failure behaviour.
        /// </summary>
        public override void WriteAllDrivePnsToRAM(List<DeviceNode> nodes)
        {
            foreach (DeviceNode node in nodes)
            {
                IEnumerator<IDeviceInstanceParameter> iterator = node.PnIterator();
                string axis = node.GetInstanceParameterAsString(ParameterNumbers.AxisName);
                WritePnsToRAM(axis, iterator);
            }
        }

        /// <summary>
        /// Writes only each node's RequiredParameters, always through the permanent path.
        /// </summary>
        public override void WriteRequiredDriveParameters(List<DeviceNode> nodes)
        {
            foreach (DeviceNode node in nodes)
            {
                // The cast runs outside WritePnsToPerm's try, so an error here is not turned into
                // a WritePnFailedException.
                IEnumerator<IDeviceInstanceParameter> iterator = (IEnumerator<IDeviceInstanceParameter>)node.RequiredParameters.GetEnumerator();
                string axis = node.GetInstanceParameterAsString(ParameterNumbers.AxisName);
                WritePnsToPerm(axis, iterator);
            }
        }

        /// <summary>
        /// Each value goes through Convert.ToUInt32, so a value such as -1 or 5000000000 throws
        /// OverflowException and is reported as a failed write of that parameter.
        /// </summary>
        private void WritePnsToPerm(string axisName, IEnumerator<IDeviceInstanceParameter> iterator)
        {
            IDeviceInstanceParameter currentParameter = null;
            try
            {
                if (iterator != null)
                {
                    while (iterator.MoveNext())
                    {
                        currentParameter=iterator.Current;
                        rmiManager_.Controller.Axis.WritePermanentDriveParam(axisName,
                            iterator.Current.DeviceParameter.ParameterId,
                            iterator.Current.DeviceParameter.Size,
                            Convert.ToUInt32(iterator.Current.ParameterValue));
                    }
                }
            }
            catch
            {
                // The first constructor argument is false for permanent writes; WritePnsToRAM
                // passes true and WriteParam passes !permanent, so true means a RAM write.
                if (currentParameter == null)
                {
                    throw new IdeUtil.WritePnFailedException(false, axisName);
                }
                throw new IdeUtil.WritePnFailedException(false, axisName, currentParameter.DeviceParameter.ParameterId, currentParameter.DeviceParameter.PropertyNumber, currentParameter.ParameterValue.ToString());
            }
        }

        /// <summary>
        /// Same loop as WritePnsToPerm but calls WriteDriveParam, the non-permanent write.
        /// </summary>
        private void WritePnsToRAM(string axisName, IEnumerator<IDeviceInstanceParameter> iterator)
        {
            IDeviceInstanceParameter currentParameter = null;
            try
            {
                if (iterator != null)
                {
                    while (iterator.MoveNext())
                    {
                        currentParameter=iterator.Current;
                        rmiManager_.Controller.Axis.WriteDriveParam(axisName,
                            iterator.Current.DeviceParameter.ParameterId,
                            iterator.Current.DeviceParameter.Size,
                            Convert.ToUInt32(iterator.Current.ParameterValue));
                    }
                }
            }
            catch
            {
                if (currentParameter == null)
                {
                    throw new IdeUtil.WritePnFailedException(true, axisName);
                }
                throw new IdeUtil.WritePnFailedException(true, axisName, currentParameter.DeviceParameter.ParameterId, currentParameter.DeviceParameter.PropertyNumber, currentParameter.ParameterValue.ToString());
            }
        }

        /// <summary>
        /// Reads one parameter into itself via SetFromAxisValue; it returns true on success and
        /// throws otherwise, so callers never see false.
        /// </summary>
        public override bool ReadDriveParameter(IDeviceInstanceParameter parameter, DeviceNode node)
        {
            string axis = "";
            try
            {
                axis = node.GetInstanceParameterAsString(ParameterNumbers.AxisName);
                ulong val = rmiManager_.Controller.Axis.ReadDriveParam(axis,
                    parameter.DeviceParameter.ParameterId,
                    parameter.DeviceParameter.Size);
                parameter.SetFromAxisValue(val);
                return true;
            }
            catch
            {
                // A null parameter fails on its first use inside the try, so the exception then
                // carries only the axis name.
                if (parameter == null)
                {
                    throw new IdeUtil.ReadPnFailedException(axis);
                }
                throw new IdeUtil.ReadPnFailedException(axis, parameter.DeviceParameter.ParameterId, parameter.DeviceParameter.PropertyNumber);
            }
        }

        /// <summary>
        /// The permanent flag picks WritePermanentDriveParam or WriteDriveParam; success returns
        /// true and any failure throws.
        /// </summary>
        public override bool WriteParam(IDeviceInstanceParameter parameter, string axisName, bool permanent)
        {
            try
            {
                if (permanent)
                {
                    rmiManager_.Controller.Axis.WritePermanentDriveParam(axisName,
                        parameter.DeviceParameter.ParameterId,
                        parameter.DeviceParameter.Size,
                        Convert.ToUInt32(parameter.ParameterValue));
                }
                else
                {
                    rmiManager_.Controller.Axis.WriteDriveParam(axisName,
                        parameter.DeviceParameter.ParameterId,
                        parameter.DeviceParameter.Size,
                        Convert.ToUInt32(parameter.ParameterValue));
                }
                return true;
            }
            catch
            {
                // Passes !permanent so the flag follows the true-for-RAM convention used by the
                // bulk writers.
                throw new IdeUtil.WritePnFailedException(!permanent, axisName, parameter.DeviceParameter.ParameterId, parameter.DeviceParameter.PropertyNumber, parameter.ParameterValue.ToString());
            }
        }


        public override void ReadAllDrivePnsToRamdisk(List<string> axes)
        {
        }
        public override  string DrivePnFullPath 
        { 
            get { return Ixbeza.IEC61131.IdeUtil.Locations.Controller.DriveParamFullPath;}
        }
        public override  string DrivePnMappedPath
        {
            get { return Ixbeza.IEC61131.IdeUtil.Locations.Controller.DriveParamFilesLocation;}
        }
        public override  bool DrivePnReadAll 
        { 
            get { return false; }
        }
    }
}
