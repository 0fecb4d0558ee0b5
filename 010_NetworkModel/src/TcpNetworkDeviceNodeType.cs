/*
 * Abstract node type that adds an id and a server flag to the base node type; Equals and
 * GetHashCode combine both with the base result.
 */
using System;
using System.Xml.XPath;

using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.NetworkModel
{
	public abstract class TcpNetworkDeviceNodeType : NodeType
	{
		protected bool isServer_;
		protected int id_;

		public TcpNetworkDeviceNodeType(string nodeName, DeviceNode node) : base(nodeName,node){}

		public bool IsServer
		{
			get
			{
				return isServer_;
			}
			set
			{
				isServer_ = value;
			}
		}

		public int Id
		{
			get
			{
				return id_;
			}
			set
			{
				id_ = value;
			}
		}

		public override bool Equals(object obj)
		{
			// Any TcpNetworkDeviceNodeType subclass passes this check, and the base comparison
			// decides the rest.
			if (!(obj is TcpNetworkDeviceNodeType))
				return false;

			TcpNetworkDeviceNodeType nodeType = (TcpNetworkDeviceNodeType)obj;

			return (id_.Equals(nodeType.Id)) &&
						   (isServer_.Equals(nodeType.IsServer)) &&
						   base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return 29 + 17 * id_.GetHashCode() +
						17 * isServer_.GetHashCode() +
						base.GetHashCode();
		}
	}
}
