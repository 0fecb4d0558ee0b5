/*
 * Models a device node that owns child nodes, forming a tree that is walked recursively for
 * searches, listings, equality and firmware checks. Adding a child first checks the per-type
 * limits in childNodeLimits_. It then subscribes to the child's add, remove and change events, so
 * events from anywhere below are re-raised by this node. Slotted insertion swaps a placeholder
 * found by FindEmptySlot for the new node and records the placeholder in slots_, so removing a
 * module can put it back. Equals and FindFirstNodeWithId set per-instance visited flags, so a
 * re-entrant call on the same node returns at once.
 */
namespace Ixbeza.IEC61131.NetworkModel {
    using System;
    using System.Collections.Generic;
    using Ixbeza.IEC61131.IdeUtil;

    internal class ComponentDeviceNode: DeviceNode {
        /// <summary>
        /// Direct children in insertion order; every recursive search, listing and firmware query
        /// walks this list.
        /// </summary>
        protected List<DeviceNode> components_;
        /// <summary>
        /// Maps a slot number to the placeholder node that held that slot before a module replaced
        /// it.
        /// </summary>
        protected Dictionary<int, DeviceNode> slots_;
        /// <summary>
        /// Set while FindFirstNodeWithId descends through this node; a re-entrant call returns
        /// null.
        /// </summary>
        protected bool deepSearchVisited_;
        /// <summary>
        /// Set while Equals runs on this node; a re-entrant call returns true.
        /// </summary>
        protected bool deepEqualsVisited_;

		public ComponentDeviceNode(DeviceIo.DeviceIoType deviceIoType, ControllerUtilities utilities) : base(deviceIoType, utilities){
            components_ = new List<DeviceNode>();
            slots_ = new Dictionary<int, DeviceNode>();
		}

		public override void AddChildNode(DeviceNode node){
			if (this.components_ != null) {
                // Throws before anything is added if a limited type matches the node's type and
                // already has its full count; e.g. with a limit of 2 and 2 matching children, the
                // third add throws.
                foreach (KeyValuePair<Type, int> childNodeLimitPair in this.childNodeLimits_) {
                    Type childNodeLimitType = childNodeLimitPair.Key;
                    if ((childNodeLimitType.IsInstanceOfType(node.NodeType)) && (NumberOfChildrenOfType(childNodeLimitType) >= ((int)childNodeLimitPair.Value))) {
						throw new OverDeviceLimitException(childNodeLimitPair.Value);
					}
				}
				this.components_.Add(node);
				InvokeNodeAdded(this, new NodeCompositeModifiedEventArgs(node, this));
				node.NodeAdded += new NodeAddedEventHandler(this.OnNodeAdded);
				node.NodeRemoved += new NodeRemovedEventHandler(this.OnNodeRemoved);
				node.DeviceNodeChanged += new DeviceNodeParameterChangedEventHandler(this.OnDeviceNodeChanged);
			}
		}

		public int NumberOfChildrenOfType(Type type) {
			int numberOfChildren = 0;
			foreach (DeviceNode child in this.components_) {
				if (type.IsInstanceOfType(child.NodeType)) {
					numberOfChildren++;
				}
			}
			return numberOfChildren;
		}

		/// <summary>
		/// Gives the node the placeholder's NodeIndex and records the placeholder under the slot,
		/// then swaps one for the other. Dictionary.Add throws if the slot is already recorded.
		/// </summary>
		public override void AddChildNode(DeviceNode node, int slot){
			DeviceNode emptySlotNode = FindEmptySlot(slot);
			node.NodeIndex = emptySlotNode.NodeIndex;

			slots_.Add(slot, emptySlotNode);
			// SlotNumber must be set before the node is added, because RemoveChildNode later uses
			// it as the key into slots_.
			if(node.NodeType is ModuleNodeType){
        		((ModuleNodeType)node.NodeType).SlotNumber = slot;
			}
			RemoveChildNode(emptySlotNode);
			AddChildNode(node);
		}

        /// <summary>
        /// Equal when the base comparison passes and every child of obj can be found somewhere in
        /// this node's subtree through FindNode. The visited flag is cleared on every return path.
        /// </summary>
        public override bool Equals(Object obj) {
            if (deepEqualsVisited_) {
				return true;
			}
			deepEqualsVisited_ = true;

			if (obj == null) {
				deepEqualsVisited_ = false;
                return false;
            }

			bool result = false;
            if (obj is ComponentDeviceNode) {
				result = base.Equals(obj);
				ComponentDeviceNode other = (ComponentDeviceNode) obj;
				IEnumerator<DeviceNode> children = other.GetChildNodes();
				while (children.MoveNext()) {
					if(FindChildNode(children.Current) == null){
						deepEqualsVisited_ = false;
						return false;
					}
				}
			}
			deepEqualsVisited_ = false;
			return result;
        }
        /// <summary>
        /// Searches only the children's subtrees, not this node itself, and returns the first
        /// match.
        /// </summary>
        private DeviceNode FindChildNode(DeviceNode searchNode) {
            foreach (DeviceNode node in this.components_) {
                DeviceNode foundNode = node.FindNode(searchNode);
                if (foundNode != null) {
                    return foundNode;
                }
            }
            return null;
        }
        public override void RemoveChildNode(DeviceNode node){
			if (this.components_ != null) {
				this.components_.Remove(node);
				if(node.NodeType is ModuleNodeType){
	        		// Requires the module to have been inserted through the slotted AddChildNode,
	        		// since its SlotNumber must be a key in slots_; its placeholder is added back
	        		// before NodeRemoved is raised.
	        		AddChildNode(slots_[((ModuleNodeType)node.NodeType).SlotNumber]);
	        		slots_.Remove(((ModuleNodeType)node.NodeType).SlotNumber);
				}
				InvokeNodeRemoved(this, new NodeCompositeModifiedEventArgs(node, this));
			}
		}
        /// <summary>
        /// Pre-order flattening: this node first, then each child's own list in turn.
        /// </summary>
        public override List<DeviceNode> ListNodes() {
            List<DeviceNode> nodeList = new List<DeviceNode>();
            nodeList.Add(this);
            foreach (DeviceNode node in this.components_) {
                List<DeviceNode> moreNodes = node.ListNodes();
                nodeList.AddRange(moreNodes);
            }
            return nodeList;
        }
        /// <summary>
        /// Returns the live list's enumerator, so changing the children while enumerating throws.
        /// </summary>
        public override IEnumerator<DeviceNode> GetChildNodes() {
            return this.components_.GetEnumerator();
        }
        public override int GetHashCode(){
            return base.GetHashCode();
        }
		/// <summary>
		/// Re-raises a descendant's event as this node's own and keeps the original sender, so a
		/// subscriber on the root sees changes anywhere below.
		/// </summary>
		public void OnNodeAdded(Object sender, NodeCompositeModifiedEventArgs e){
			InvokeNodeAdded(sender, e);
		}
		public void OnNodeRemoved(object sender, NodeCompositeModifiedEventArgs e){
			InvokeNodeRemoved(sender, e);
		}
		public void OnDeviceNodeChanged(object sender, DeviceNodeParameterEventArgs e){
			InvokeDeviceNodeChanged(sender, e);
		}
        /// <summary>
        /// Collects this node and matching descendants in pre-order. It returns null rather than an
        /// empty list when nothing matches, which is why child results are null-checked.
        /// </summary>
        public override List<DeviceNode> FindNodesByType(string typeName) {
			List<DeviceNode> returnList = new List<DeviceNode>();
			Type type = GetNetworkModelType(typeName);
			if(this.NodeType != null && type.IsInstanceOfType(this.NodeType)){
				returnList.Add(this);
			}
			foreach (DeviceNode node in this.components_) {
				List<DeviceNode> nodeList = node.FindNodesByType(typeName);
				if (nodeList != null) {
					foreach (DeviceNode foundNode in nodeList) {
						returnList.Add(foundNode);
					}
				}
			}
            if (returnList.Count == 0) {
				return null;
			}
			return returnList;
        }

        /// <summary>
        /// Tests this node with the overridden Equals first, then depth-first through the children;
        /// the first match wins.
        /// </summary>
        public override DeviceNode FindNode(DeviceNode searchNode) {
            if (Equals(searchNode)) {
                return this;
            }

            foreach (DeviceNode node in this.components_) {
                DeviceNode foundNode = node.FindNode(searchNode);
                if (foundNode != null) {
                    return foundNode;
                }
            }
            return null;
        }

        /// <summary>
        /// Only nodes whose type is ServoNetNetworkNodeType, EthernetNetworkNodeType or
        /// ModbusNetworkNodeType report true.
        /// </summary>
        public override bool SupportsAdditions {
            get {
				bool hasChildren = false;
				if(nodeType_ is ServoNetNetworkNodeType){
					hasChildren = true;
				}
				else if(nodeType_ is EthernetNetworkNodeType){
					hasChildren = true;
				}
				else if(nodeType_ is ModbusNetworkNodeType){
					hasChildren = true;
				}
                return hasChildren;
			}
        }

		public override void RemoveAllChildNodes(){
			// Loops over a copy because RemoveChildNode changes components_ and, for module nodes,
			// adds their placeholders back into it.
			foreach (DeviceNode child in new List<DeviceNode>(this.components_)) {
				RemoveChildNode(child);
			}
		}
		/// <summary>
		/// Slot numbers start at 1, so 0 or below yields null. The base class is asked first for
		/// this node, then each child in order.
		/// </summary>
		public override DeviceNode FindEmptySlot(int slotNumber){
			if(slotNumber <= 0){
				return null;
			}
			DeviceNode emptySlotNode = base.FindEmptySlot(slotNumber);
			if(emptySlotNode != null){
				return emptySlotNode;
			}

			foreach (DeviceNode child in this.components_) {
				emptySlotNode = child.FindEmptySlot(slotNumber);
				if(emptySlotNode != null){
					return emptySlotNode;
				}
			}

			return null;
		}
		/// <summary>
		/// The id is checked before the visited flag, so this node can still match on a re-entrant
		/// call.
		/// </summary>
		public override DeviceNode FindFirstNodeWithId(int nodeId){
			if(this.nodeId_ == nodeId){
				return this;
			}
			if(deepSearchVisited_){
				return null;
			}
			deepSearchVisited_ = true;
			DeviceNode foundNode = null;
			foreach (DeviceNode child in this.components_) {
				foundNode = child.FindFirstNodeWithId(nodeId);
				if(foundNode != null){
					break;
				}
			}

			deepSearchVisited_ = false;
			return foundNode;
		}

        public override List<DeviceNode> ChildNodes {
			get {
				return components_;
			}
		}

		/// <summary>
		/// Returns the highest version, by CompareTo, among this node's own requirement and every
		/// descendant's.
		/// </summary>
		public override ProductVersion GetMinimumRequiredFirmware(){
			ProductVersion minFirmware = GetThisNodeMinRequiredFirmware();
			foreach (DeviceNode child in this.components_) {
                ProductVersion childFirmware = child.GetMinimumRequiredFirmware();
				if(childFirmware.CompareTo(minFirmware) > 0){
					minFirmware = childFirmware;
				}
			}
			return minFirmware;
		}
		/// <summary>
		/// Appends every descendant's entries, in child order, to the list returned by the base
		/// class.
		/// </summary>
		public override List<UnsupportedDeviceNode> GetUnsupportedDevices(ProductVersion version){
			List<UnsupportedDeviceNode> result = base.GetUnsupportedDevices(version);
			foreach (DeviceNode child in this.components_) {
				result.AddRange(child.GetUnsupportedDevices(version));
			}
			return result;
		}
	}
}
