/*
 * Axis node type for virtual axes, built on AxisNodeType under the VirtualAxisNode name.
 */
using System;
using System.Xml.XPath;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.NetworkModel
{
	public class VirtualAxisNodeType : AxisNodeType
	{
		public VirtualAxisNodeType(DeviceNode node) : base(node, NodeTypeNames.VirtualAxisNode)
		{
		}

		/// <summary>
		/// Requires a VirtualAxisNodeType (or subclass) before the base comparison; the hash code
		/// is inherited unchanged.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is VirtualAxisNodeType))
				return false;

			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
