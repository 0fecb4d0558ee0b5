/*
 * Immutable description of one servo: motor, network number, node number, part number, version and
 * axis name, all kept as the strings passed in.
 */
using System;

namespace Ixbeza.IEC61131.MelneNoProject
{
	public class HardwareServoData
	{
		private string motor_;
		/// <summary>
		/// Network and node numbers are strings, so HardwareServoDataComparer orders them as text:
		/// "10" sorts before "9".
		/// </summary>
		private string networkNumber_;
		private string nodeNumber_;
		private string partNumber_;
		private string version_;
		private string axisName_;

		public HardwareServoData(string motor, string networkNumber, string nodeNumber, string partNumber, string version, string axisName)
		{
			motor_ = motor;
			networkNumber_ = networkNumber;
			nodeNumber_ = nodeNumber;
			partNumber_ = partNumber;
			version_ = version;
            axisName_ = axisName;
        }

		public string Motor
		{
			get { return motor_; }
		}
		public string NetworkNumber
		{
			get { return networkNumber_; }
		}
		public string NodeNumber
		{
			get { return nodeNumber_; }
		}
		public string PartNumber
		{
			get { return partNumber_; }
		}
		public string Version
		{
			get { return version_; }
		}
        public string AxisName
        {
            get { return axisName_; }
        }
	}
}
