/*
 * Node type for an unoccupied slot, identified by a slot number fixed at construction and a rack
 * number that is settable and 0 until set; DeviceNode.FindEmptySlot matches on the slot number.
 */
using System;

using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.NetworkModel
{
    public class EmptySlotNodeType : NodeType
	{
		private int rackNumber_;
		private int slotNumber_;

		public EmptySlotNodeType(int slotNumber, DeviceNode node) : base(NodeTypeNames.EmptySlotNode, node)
		{
			slotNumber_ = slotNumber;
		}

		public int RackNumber
		{
			get{ return rackNumber_;}
			set{ rackNumber_ = value;}
		}

		public int SlotNumber
		{
			get{ return slotNumber_;}
		}

		public override bool Equals(object obj)
		{
			// Check for type match
			if (!(obj is EmptySlotNodeType))
			{
				return false;
			}
			EmptySlotNodeType slotNodeType_ = (EmptySlotNodeType)obj;
			// Equal only when the base type names match and both rack and slot numbers agree.
			if(!base.Equals(obj))
			{
				return false;
			}
			if(!(slotNodeType_.RackNumber.Equals(rackNumber_)))
			{
				return false;
			}
			if(!(slotNodeType_.SlotNumber.Equals(slotNumber_)))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return 29 + 
				(rackNumber_.GetHashCode() * 17) +
				(slotNumber_.GetHashCode() * 17) + 
				base.GetHashCode();
		}
	}
}
