/*
 * Network node type for a servo network that adds a communication cycle string, "1.0" by default,
 * and a retry count. A retry count above zero raises the firmware needed, and GetUnsupportedNode
 * reports that requirement alongside any reason the base type finds.
 */
using System;

using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.NetworkModel
{

    /// <summary>
	/// This class is intended to be extended for actual NetworkModel
	/// classes.  It contains information about network number and 
	/// network type.
	/// </summary>
	public class ServoNetNetworkNodeType : NetworkNodeType
	{
		private string mlinkCommCycle_ = "1.0";
		private int maxRetries_;

        public ServoNetNetworkNodeType(DeviceNode node, string networkType, int networkNumber)
			: base(node, networkType, networkNumber)
        {
        }

		public string MlinkCommCycle
		{
			get { return mlinkCommCycle_ ;}
			set
			{
				if (mlinkCommCycle_ == null)
				{
					throw new ArgumentNullException("Comm Cylce cannot be null");
				}
				mlinkCommCycle_ = value;
			}
		}

		public int MaxRetries
		{
			get { return maxRetries_; }
			set
			{
				if (maxRetries_ < 0)
				{
					throw new ArgumentException("Max retries must be greater than or equal to zero.");
				}
				maxRetries_ = value;
			}
		}

		public override string GetMinFirmwareVersion()
		{
			// Any positive retry count requires the firmware that supports retries; zero keeps the
			// oldest supported version.
			if (maxRetries_ > 0)
			{
				return VersionNumbers.Firmware.MaxRetries;
			}

			return VersionNumbers.Firmware.OldestSupported;
		}

		public override UnsupportedDeviceNode GetUnsupportedNode(ProductVersion actualVersion)
		{
			// Starts from the base verdict, so the retry reason is added to it instead of
			// replacing it.
			UnsupportedDeviceNode unsupportedNode = base.GetUnsupportedNode (actualVersion);

			if (maxRetries_ > 0)
			{
				ProductVersion minVersion = ProductVersionFactory.GetProductVersion(VersionNumbers.Firmware.MaxRetries);

				if (actualVersion.CompareTo(minVersion) < 0)
				{
					// A new unsupported entry is created only when the base found none; in both
					// cases the retry reason is recorded with its required version.
					if (unsupportedNode == null)
					{
						unsupportedNode = new UnsupportedDeviceNode(node_, minVersion);
					}

					unsupportedNode.AddAdditionalReason(minVersion, ReasonsNotSupported.MaxRetries);
				}
			}

			return unsupportedNode;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is ServoNetNetworkNodeType))
			{
				return false;
			}

			ServoNetNetworkNodeType nodeType = (ServoNetNetworkNodeType)obj;

			// Compares the cycle string and retry count first, then network type, network number
			// and type name through the base.
			if (!nodeType.MlinkCommCycle.Equals(mlinkCommCycle_))
			{
				return false;
			}

			if (!nodeType.MaxRetries.Equals(maxRetries_))
			{
				return false;
			}

			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return 29 + (17 * mlinkCommCycle_.GetHashCode()) + (17 * maxRetries_.GetHashCode()) + base.GetHashCode();
		}
    }
}
