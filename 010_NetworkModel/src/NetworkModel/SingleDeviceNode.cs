/*
 * A DeviceNode that never has children. Adding or removing a single child throws
 * NotSupportedException, while the slot overload of AddChildNode and RemoveAllChildNodes do
 * nothing. Its search and listing methods return this node, an empty collection or null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.NetworkModel {
    internal class SingleDeviceNode : DeviceNode {

		//Constructor.
		public SingleDeviceNode(DeviceIo.DeviceIoType deviceIoType, ControllerUtilities utilities)
			: base(deviceIoType, utilities) {
		}

		public override void AddChildNode(DeviceNode node) {
			throw new System.NotSupportedException("Attempting to add a Node to a Single Device Node.");
		}

		public override void RemoveChildNode(DeviceNode node) {
			throw new System.NotSupportedException("Attempting to remove a Node from Single Device Node.");
		}

		public override List<DeviceNode> ListNodes() {
			List<DeviceNode> nodes = new List<DeviceNode>();
			nodes.Add(this);
			return nodes;			
		}

		public override List<DeviceNode> FindNodesByType(string typeName) {
			// The name is resolved as a type in this namespace with Type.GetType, which searches
			// the calling assembly and mscorlib when no assembly is given. A match must be the
			// node's NodeType class or one of its bases.
			Type slotType = Type.GetType("Ixbeza.IEC61131.NetworkModel." + typeName);
			if (this.NodeType != null && slotType.IsInstanceOfType(this.NodeType)) {
				List<DeviceNode> deviceList = new List<DeviceNode>();
				deviceList.Add(this);
				return deviceList;
			} else {
				// No match yields null rather than an empty list, so callers must test for null.
				return null;
			}
		}

		public override DeviceNode FindNode(DeviceNode searchNode) {
			// Uses this class's Equals, so it matches only another SingleDeviceNode that the base
			// class considers equal.
			if (Equals(searchNode)) {
				return this;
			} else {
				return null;
			}
		}

		public override IEnumerator<DeviceNode> GetChildNodes() {
			return new List<DeviceNode>().GetEnumerator();
		}

		//Overriden Properties
		public override bool SupportsAdditions {
			get {
				if (NodeType is EmptySlotNodeType) {
					return true;
				} else {
					return false;
				}
			}
		}

		public override void RemoveAllChildNodes() {
		}

		public override void AddChildNode(DeviceNode node, int slot) {
		}

		public override DeviceNode FindFirstNodeWithId(int nodeId) {
			if (NodeId == nodeId) {
				return this;
			} else {
				return null;
			}
		}

		public override List<DeviceNode> ChildNodes {
			get {
				// Returns a new list on each call, so adding to it does not give the node
				// children.
				return new List<DeviceNode>();
			}
		}

		public override ProductVersion GetMinimumRequiredFirmware() {
			return GetThisNodeMinRequiredFirmware();
		}

		public override bool Equals(object obj) {
			if (!(obj is SingleDeviceNode)) {
				return false;
			} else {
				return base.Equals(obj);
			}
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
    }
}
