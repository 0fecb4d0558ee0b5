/*
 * Event data carrying the device instance parameter that changed and a flag telling whether the
 * change came from an axis; both are fixed by the constructor and read-only afterwards.
 */
using System;
using System.Xml.XPath;

namespace Ixbeza.IEC61131.NetworkModel
{
	public class DeviceInstanceParameterChangedEventArgs : EventArgs
	{
		private IDeviceInstanceParameter parameter_;
		private bool fromAxis_;

		public DeviceInstanceParameterChangedEventArgs(IDeviceInstanceParameter parameter, bool fromAxis)
		{
			parameter_ = parameter;
			fromAxis_ = fromAxis;
		}

		public bool FromAxis
		{
			get
			{
				return fromAxis_;
			}
		}

		public IDeviceInstanceParameter ChangedParameter
		{
			get
			{
				return parameter_;
			}
		}
	}
}
