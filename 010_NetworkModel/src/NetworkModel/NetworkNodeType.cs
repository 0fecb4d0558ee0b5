using System;

namespace Ixbeza.IEC61131.NetworkModel
{

	/// <summary>
	/// This class is intended to be extended for actual NetworkModel classes.  It contains
	/// information about network number and network type.
	/// </summary>
	public abstract class NetworkNodeType : NodeType
	{
		private int networkNumber_;
		private string networkType_;

		public NetworkNodeType(DeviceNode node, string networkType, int networkNumber) 
			: base (NodeTypeNames.NetworkNode, node)
		{
			networkType_ = networkType;
			networkNumber_ = networkNumber;
		}

		public int NetworkNumber
		{
			get { return networkNumber_; }
		}

		public string NetworkType
		{
			get { return networkType_; }
		}

		/// <summary>
		/// Network type and number are compared first, then the base type name. networkType_ must
		/// be non-null here and in GetHashCode.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Check for type match
			if (!(obj is NetworkNodeType))
			{
				return false;
			}
			NetworkNodeType deviceNodeType_ = (NetworkNodeType)obj;
			if (!networkType_.Equals(deviceNodeType_.NetworkType))
			{
				return false;
			}
			if (!networkNumber_.Equals(deviceNodeType_.NetworkNumber))
			{
				return false;
			}
			if (!base.Equals(obj))
			{
				return false;
			}
			return true;
		}


		public override int GetHashCode()
		{
			// Type and number are each weighted by 17. The base hash adds the node and the type
			// name.
			return 29 + 
				(networkType_.GetHashCode() * 17) +
				networkNumber_.GetHashCode()*17 + 
				base.GetHashCode();
		}


	}
}
