/*
 * Base for node types: binds a non-null type name to its owning node and supplies defaults for the
 * firmware checks that subclasses override.
 */
using System;

using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.NetworkModel
{
	public abstract class NodeType
	{
		protected DeviceNode node_;
        private string typeName_;

		public NodeType(string typeName, DeviceNode node)
		{
			// The node is checked before the type name, so with both null the error reports the
			// node.
			if(node == null)
			{
				throw new ArgumentNullException("Node Cannot be NULL");
			}
			node_ = node;

			if(typeName == null)
			{
				throw new ArgumentNullException("Type Name Cannot be NULL");
			}
			typeName_ = typeName;
		}

		public String TypeName
		{
			get{ return typeName_; }
		}

		public DeviceNode Node
		{
			get { return node_; }
		}

		public virtual string GetMinFirmwareVersion()
		{
			// The default minimum is the oldest supported firmware; DeviceNode compares it with
			// the part's own minimum.
			return VersionNumbers.Firmware.OldestSupported;
		}

		public virtual UnsupportedDeviceNode GetUnsupportedNode(ProductVersion actualVersion)
		{
			return null;
		}

		public override bool Equals(object obj)
		{
			// Check for type match
			if (obj is NodeType)
			{
				NodeType deviceNodeType_ = (NodeType)obj;
				// Equality depends only on the type name, not on the owning node.
				if (typeName_.Equals(deviceNodeType_.TypeName))
				{
					return true;
				}
			}    
			// There was no match, return false
			return false;
		}

		public override int GetHashCode()
		{
			return 29 + 
                        (node_.GetHashCode() * 17) +
				typeName_.GetHashCode()*17;
		}
	}
}
