/*
 * Node type built on the TCP network device base under the ModbusNode name.
 */
using System;
using System.Xml.XPath;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.NetworkModel
{
	public class ModbusNodeType : TcpNetworkDeviceNodeType
	{
		public ModbusNodeType(DeviceNode node) :base(NodeTypeNames.ModbusNode,node){}

		/// <summary>
		/// Requires a ModbusNodeType (or subclass) before the base comparison; the hash stays the
		/// base one, so equal nodes still share hashes.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is ModbusNodeType))
				return false;

			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
