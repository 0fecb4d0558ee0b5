/*
 * Node type built on MLinkNodeType under the MLinkIoNode name.
 */
using System;
using System.Xml.XPath;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.NetworkModel
{
	public class MLinkIoNodeType : MLinkNodeType
	{
		public MLinkIoNodeType(DeviceNode node) : base(node, NodeTypeNames.MLinkIoNode)
		{
		}

		/// <summary>
		/// Requires an MLinkIoNodeType (or subclass) before the base comparison; the hash stays the
		/// base one, so equal nodes still share hashes.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is MLinkIoNodeType))
				return false;

			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
