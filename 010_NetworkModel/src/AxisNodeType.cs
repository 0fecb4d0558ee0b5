/*
 * Extends the base node type with an axis number, a position scale and an axis name, and widens
 * the firmware checks to the parameters returned by node_.NonPnIterator(). Both version methods
 * only consider parameters that have a non-empty minimum firmware version and are not at their
 * default, so a parameter left at default never raises the requirement. Equality and hashing
 * combine the three axis fields with the base result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.NetworkModel
{
	public class AxisNodeType : MLinkNodeType, IFeedbackReceiver
	{
		private int machineAxisNumber_;
		private double positionScale_ = 1;
		private string axisName_ = "";

		public AxisNodeType(DeviceNode node) 
			: this(node, NodeTypeNames.AxisNode)
		{
			
		}

		public AxisNodeType(DeviceNode node, string name)
			: base(node, name)
		{
		}

		public int MachineAxisNumber
		{
			get
			{
				return machineAxisNumber_;
			}
			set
			{
				machineAxisNumber_ = value;
			}
		}

		public double PositionScale
		{
			get
			{
				return positionScale_;
			}
			set
			{
				// A scale of zero is replaced by 1, so the stored scale is never zero; any other
				// value, negative included, is kept.
				if (value != 0)
				{
					positionScale_ = value;
				}
				else
				{
					positionScale_ = 1;
				}
			}
		}

		public string AxisName
		{
			get
			{
				return axisName_;
			}
			set
			{
				// Null becomes the empty string and other names are trimmed, so axisName_ is never
				// null and Equals and GetHashCode can call it directly.
				if (value != null)
				{
					axisName_ = value.Trim();
				}
				else
				{
					axisName_ = "";
				}
			}
		}

		public override string GetMinFirmwareVersion()
		{
			// Starts from the base requirement and keeps the largest version seen; for example
			// base 1.0 with one changed parameter needing 2.1 yields the string of 2.1.
			ProductVersion version = ProductVersionFactory.GetProductVersion(base.GetMinFirmwareVersion());
			IEnumerator<IDeviceInstanceParameter> iter = node_.NonPnIterator();
			while (iter.MoveNext())
			{
				if ((iter.Current.DeviceParameter.MinimumFirmwareVersion != null) &&
					(!"".Equals(iter.Current.DeviceParameter.MinimumFirmwareVersion)) &&
					!iter.Current.IsSetToDefault())
				{
					ProductVersion tmpVer = ProductVersionFactory.GetProductVersion(iter.Current.DeviceParameter.MinimumFirmwareVersion);

					if (version.CompareTo(tmpVer) < 0)
					{
						version = tmpVer;
					}
				}
			}
			return version.ToString();
		}

		public override UnsupportedDeviceNode GetUnsupportedNode(ProductVersion actualVersion)
		{
			UnsupportedDeviceNode unsupported =  base.GetUnsupportedNode(actualVersion);
			IEnumerator<IDeviceInstanceParameter> iter = node_.NonPnIterator();
			while (iter.MoveNext())
			{
				if ((iter.Current.DeviceParameter.MinimumFirmwareVersion != null) &&
					(!"".Equals(iter.Current.DeviceParameter.MinimumFirmwareVersion)) &&
					!iter.Current.IsSetToDefault())
				{
					ProductVersion tmpVer = ProductVersionFactory.GetProductVersion(iter.Current.DeviceParameter.MinimumFirmwareVersion);

					// Each qualifying parameter that needs more than actualVersion is reported;
					// the first one creates the result when the base found nothing, later ones are
					// added to it, and null comes back only if neither found any.
					if (actualVersion.CompareTo(tmpVer) < 0)
					{
						if (unsupported == null)
						{
							unsupported = new UnsupportedDeviceNode(node_, iter.Current, tmpVer);
						}
						else
						{
							unsupported.AddParameter(iter.Current, tmpVer);
						}
					}
				}
			}
			return unsupported;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is AxisNodeType))
				return false;

			AxisNodeType node = (AxisNodeType)obj;

			// Axis fields are compared through the other object's properties, then the base
			// comparison is applied to the same object.
			return (machineAxisNumber_.Equals(node.MachineAxisNumber)) &&
						   (positionScale_.Equals(node.PositionScale)) &&
						   (axisName_.Equals(node.AxisName)) &&
						   base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return 29 + positionScale_.GetHashCode() * 17 +
						machineAxisNumber_.GetHashCode() * 17 +
						axisName_.GetHashCode() * 17 + 
						base.GetHashCode();
		}
	}
}
