/*
 * Node type built on the TCP network device base under the EipNode name.
 */
using System;
using System.Xml.XPath;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.NetworkModel
{
	public class EipNodeType : TcpNetworkDeviceNodeType
	{
		public EipNodeType(DeviceNode node) : base(NodeTypeNames.EipNode,node){}

		/// <summary>
		/// Requires an EipNodeType (or subclass) before the base comparison; the hash stays the
		/// base one, so equal nodes still share hashes.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is EipNodeType))
				return false;

			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
