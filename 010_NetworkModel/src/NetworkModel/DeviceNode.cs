/*
 * Abstract base for every node in the device network tree. It holds the node's part, node type,
 * I/O and the table of instance parameters, and leaves the child structure, searching and firmware
 * checks across children to subclasses through abstract and virtual members. SetParameters
 * installs the parameter table and rewires change notifications, so a value change on any instance
 * parameter is raised again as DeviceNodeChanged with this node as sender. Name, settings and
 * reset changes have their own events. The parameter accessors need SetParameters to have run
 * first, since the table and lists start out null.
 */
namespace Ixbeza.IEC61131.NetworkModel {
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using Ixbeza.IEC61131.IdeUtil;

	public abstract class DeviceNode {
        /// <summary>
        /// Starts at -1 until a caller assigns an id through NodeId.
        /// </summary>
        protected int nodeId_ = -1;
        protected int nodeIndex_;
		protected IPart part_;
        private DeviceNodeParameterChangedEventHandler deviceNodeChanged_;
        protected NodeType nodeType_;
        protected DeviceIo io_;
        private NodeAddedEventHandler nodeAdded_;
        private NodeRemovedEventHandler nodeRemoved_;
        private NodeNameChangedEventHandler nodeNameChanged_;
        private NodeSettingsChangedEventHandler nodeSettingsChanged_;
        private DriveParametersResetEventHandler parametersReset_;
        protected string defaultName_ = "";
        protected string name_ = "";
        /// <summary>
        /// Maps each part parameter definition to this node's instance value; null until
        /// SetParameters, and the lookups below dereference it.
        /// </summary>
        protected Dictionary<IParameter, IDeviceInstanceParameter> instanceParameterHash_;
        /// <summary>
        /// Lists as handed to SetParameters; ResetToDefaults walks only the PN list.
        /// </summary>
        protected List<IDeviceInstanceParameter> pnList_;
        protected List<IDeviceInstanceParameter> nonPnList_;
        /// <summary>
        /// One limit per child type; adding a second limit for a type already present makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        protected Dictionary<Type, int> childNodeLimits_;
        protected List<IDeviceInstanceParameter> requiredParameters_;
        protected bool removable_;
        protected bool canModifyOnline_;
        /// <summary>
        /// Created once in the constructor, so UpdatePropertyEvents adds and removes the same
        /// delegate instance on each parameter.
        /// </summary>
        private ParameterValueChangedEventHandler propertyUpdatedhandler_;
        private ControllerUtilities controllerUtilities_;
        /// <summary>
        /// Extra named fields searched by FindAdditionalField; starts empty rather than null.
        /// </summary>
        protected List<IAdditionalDeviceField> additionalFields_ = new List<IAdditionalDeviceField>();

		public DeviceNode(DeviceIo.DeviceIoType deviceIoType, ControllerUtilities utilities) {
            propertyUpdatedhandler_ = new ParameterValueChangedEventHandler(OnParameterChanged);
            childNodeLimits_ = new Dictionary<Type, int>();
            io_ = new DeviceIo(deviceIoType);
            controllerUtilities_= utilities;
		}
		private void OnParameterChanged(object sender, DeviceInstanceParameterChangedEventArgs e) {
			// Wraps the parameter event into node-level args carrying this node, the changed
			// parameter and the FromAxis flag, then raises DeviceNodeChanged.
			InvokeDeviceNodeChanged(sender, new DeviceNodeParameterEventArgs(this, e.ChangedParameter, e.FromAxis));
		}

		public void AddChildNodeLimits(Type type, int limit) {
			childNodeLimits_.Add(type, limit);
		}
		public void RemoveChildNodeLimits(Type type) {
			childNodeLimits_.Remove(type);
		}

		/// <summary>
		/// Resolves the name inside the NetworkModel namespace; a name that cannot be resolved
		/// yields null, and a null key makes the dictionary throw ArgumentNullException.
		/// </summary>
		public void AddChildNodeLimits(string type, int limit) {
			Type t = GetNetworkModelType(type);
			childNodeLimits_.Add(t, limit);
		}
		public void RemoveChildNodeLimits(string type) {
			Type t = GetNetworkModelType(type);
			childNodeLimits_.Remove(t);
		}

		protected Type GetNetworkModelType(string type) {
			// Type.GetType with a namespace-qualified but not assembly-qualified name searches
			// only the calling assembly and the core library, so "EmptySlotNodeType" resolves to
			// the class in this namespace while a type from another assembly yields null.
			return Type.GetType("Ixbeza.IEC61131.NetworkModel." + type);
		}

        public event DeviceNodeParameterChangedEventHandler DeviceNodeChanged {
            // Synchronized add and remove lock on this node, so concurrent subscriptions to the
            // same node do not lose handlers; the other events below follow the same pattern.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                this.deviceNodeChanged_ = (DeviceNodeParameterChangedEventHandler)Delegate.Combine(this.deviceNodeChanged_, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                this.deviceNodeChanged_ = (DeviceNodeParameterChangedEventHandler)Delegate.Remove(this.deviceNodeChanged_, value);
            }
        }

        protected void InvokeDeviceNodeChanged(object sender, DeviceNodeParameterEventArgs e)  {
            if (this.deviceNodeChanged_ != null) {
                // Always passes this node as sender; the sender argument is not forwarded.
                this.deviceNodeChanged_(this, e);
            }
        }

        public event NodeAddedEventHandler NodeAdded {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                this.nodeAdded_ = (NodeAddedEventHandler)Delegate.Combine(this.nodeAdded_, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                this.nodeAdded_ = (NodeAddedEventHandler)Delegate.Remove(this.nodeAdded_, value);
            }
        }

        protected virtual void InvokeNodeAdded(object sender, NodeCompositeModifiedEventArgs e) {
            if (this.nodeAdded_ != null) {
                this.nodeAdded_(this, e);
            }
        }

        public event NodeRemovedEventHandler NodeRemoved {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                this.nodeRemoved_ = (NodeRemovedEventHandler)Delegate.Combine(this.nodeRemoved_, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                this.nodeRemoved_ = (NodeRemovedEventHandler)Delegate.Remove(this.nodeRemoved_, value);
            }
        }

        protected virtual void InvokeNodeRemoved(object sender, NodeCompositeModifiedEventArgs e) {
            if (this.nodeRemoved_ != null) {
                this.nodeRemoved_(this, e);
            }
        }

        public event NodeNameChangedEventHandler NodeNameChanged {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                this.nodeNameChanged_ = (NodeNameChangedEventHandler)Delegate.Combine(this.nodeNameChanged_, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                this.nodeNameChanged_ = (NodeNameChangedEventHandler)Delegate.Remove(this.nodeNameChanged_, value);
            }
        }

        public event NodeSettingsChangedEventHandler NodeSettingsChanged {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                this.nodeSettingsChanged_ = (NodeSettingsChangedEventHandler)Delegate.Combine(this.nodeSettingsChanged_, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                this.nodeSettingsChanged_ = (NodeSettingsChangedEventHandler)Delegate.Remove(this.nodeSettingsChanged_, value);
            }
        }

        /// <summary>
        /// Builds fresh NodeModifiedEventArgs naming this node and does nothing when no handler is
        /// attached.
        /// </summary>
        internal void SetNodeSettingsChanged() {
            if (this.nodeSettingsChanged_ != null) {
                this.nodeSettingsChanged_(this, new NodeModifiedEventArgs(this));
            }
        }

        public event DriveParametersResetEventHandler ParametersReset {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                this.parametersReset_ = (DriveParametersResetEventHandler)Delegate.Combine(this.parametersReset_, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                this.parametersReset_ = (DriveParametersResetEventHandler)Delegate.Remove(this.parametersReset_, value);
            }
        }

		public abstract void AddChildNode(DeviceNode node);
		public abstract void AddChildNode(DeviceNode node, int slot);
		public abstract void RemoveChildNode(DeviceNode node);
        /// <summary>
        /// Returns null when the parameter has no instance on this node; throws
        /// NullReferenceException before SetParameters and ArgumentNullException for a null key.
        /// </summary>
        public IDeviceInstanceParameter GetInstanceParameter(IParameter parameter) {
			if (instanceParameterHash_.ContainsKey(parameter)) {
				return instanceParameterHash_[parameter];
			}
			return null;
		}
        public int NodeIndex {
            get {
                return this.nodeIndex_;
            }
            set {
                this.nodeIndex_ = value;
            }
        }
		public void SetParameters(Dictionary<IParameter, IDeviceInstanceParameter> pnHash, List<IDeviceInstanceParameter> pnList, List<IDeviceInstanceParameter> nonPnList) {
			pnList_ = pnList;
			nonPnList_ = nonPnList;
			// The old table is still in the field here, which lets UpdatePropertyEvents
			// unsubscribe from it before it is replaced; swapping these two lines would leave
			// handlers attached to the discarded parameters.
			UpdatePropertyEvents(instanceParameterHash_, pnHash);
			this.instanceParameterHash_ = pnHash;
		}
		public Dictionary<IParameter, IDeviceInstanceParameter> GetParameters(out List<IDeviceInstanceParameter> pnList, out List<IDeviceInstanceParameter> nonPnList) {
			// Hands back the stored references, not copies, so changes made through them change
			// this node.
			pnList = pnList_;
			nonPnList = nonPnList_;
			return instanceParameterHash_;
		}
		public IEnumerator<IDeviceInstanceParameter> PnIterator() {
			// Returns null rather than an empty enumerator when the list is empty, so callers must
			// check for null before calling MoveNext.
			if (pnList_.Count > 0)
				return pnList_.GetEnumerator();
			return null;
		}
		public IEnumerator<IDeviceInstanceParameter> NonPnIterator() {
			if (nonPnList_.Count > 0)
				return nonPnList_.GetEnumerator();
			return null;
		}
        public NodeType NodeType {
            get {
                return this.nodeType_;
            }
            set {
                this.nodeType_ = value;
            }
        }
        public List<IDeviceInstanceParameter> RequiredParameters {
			get {
				return requiredParameters_;
			}
			set {
				requiredParameters_ = value;
			}
		}
        public bool Removable {
			get {return removable_; }
			set { removable_ = value; }
		}

        public bool CanModifyChildNodesOnline {
            get { return canModifyOnline_; }
            set { canModifyOnline_ = value; }
        }

        public abstract bool SupportsAdditions { get; }

        public int NodeId {
            get {
                return this.nodeId_;
            }
            set {
                this.nodeId_ = value;
            }
        }

        public IPart NodePart {
            get {
                return this.part_;
            }
            set {
                this.part_ = value;
            }
        }

		public string DefaultName {
			get {
				return defaultName_;
			}
			set {
				if (value == null) {
					value = "";
				}
				// Null becomes "" and whitespace is trimmed, so "  Axis 1 " is stored as "Axis 1".
				this.defaultName_ = value.Trim();
			}
		}

		public string Name {
			get {
				// An empty or unset name falls back to DefaultName: with name "" and default
				// "Drive", Name returns "Drive".
				if (name_ != null && name_.Length > 0) {
					return name_;
				}
				return defaultName_;
			}
			set {
				if (value == null) {
					value = "";
				}
				this.name_ = value.Trim();
				// Raised on every set with plain EventArgs, even when the trimmed value equals the
				// current one.
				if (nodeNameChanged_ != null) {
					nodeNameChanged_(this, new EventArgs());
				}
			}
		}

        /// <summary>
        /// Finds the additional field of this device by its name.
        /// </summary>
        /// <param name="name">name of the field</param>
        /// <returns>the field, or null when the device has none of that name</returns>
        public IAdditionalDeviceField FindAdditionalField(string name) {
            // Compares names with ordinal, case-sensitive ==, and returns the first match in list
            // order.
            return additionalFields_.Find(delegate(IAdditionalDeviceField field) { return field.Name == name; });
        }

        public DeviceIo Io {
            get {
                return io_;
            }
            set {
                this.io_ = value;
            }
        }

        public bool HasIo(){
	        // The node's own I/O decides first; otherwise Module and MLink nodes count as having
	        // I/O when their part declares at least one I/O block, which needs part_ to be set for
	        // those types.
	        if(io_.HasIo()){
		        return true;
	        }

	        if(io_.IoType == DeviceIo.DeviceIoType.Module || io_.IoType == DeviceIo.DeviceIoType.MLink){
                IEnumerator<IPartIoBlock> ioBlocks = part_.IoBlockEnumerator;
                if (ioBlocks.MoveNext()) {
			        return true;
		        }
	        }

	        return false;
        }

        public Ixbeza.IEC61131.RemoteProject.IControllerResource Resource {
	        get {
				// Forwards to the utilities given at construction on every read; nothing is cached
				// here.
				return this.controllerUtilities_.Resource;
	        }
        }

        public ControllerUtilities ControllerUtilities
        {
	        get {
		        return controllerUtilities_ ;
	        }
        }

        private void UpdatePropertyEvents(Dictionary<IParameter, IDeviceInstanceParameter> oldHash, Dictionary<IParameter, IDeviceInstanceParameter> newHash){
			// The same table, including both being null, means there is nothing to rewire.
			if(oldHash == newHash)
				return;

			if(oldHash != null){
				foreach (IDeviceInstanceParameter instanceParameter in oldHash.Values){
					instanceParameter.ParameterValueChanged -= propertyUpdatedhandler_;
				}
			}

			// newHash must not be null once it differs from the old table, since its values are
			// enumerated here.
			foreach (IDeviceInstanceParameter instanceParameter in newHash.Values){
				instanceParameter.ParameterValueChanged += propertyUpdatedhandler_;
			}
		}
		public void OnPropertyMonitoringUpdate(Object sender, EventArgs e)
		{
		}
		public void OnConfigurationPropertyValueChanged(object sender, ConfigurationPropertyValueChangedEventArgs e)
		{
		}
		public override bool Equals(Object obj) {
            if (obj == null) {
                return false;
            }
			bool result = true;
			// Requires the exact same runtime type, so nodes of two different subclasses are never
			// equal.
			if(obj.GetType().Equals(GetType())){
				DeviceNode other = (DeviceNode) obj;
                if (this.part_ != null) {
                    result = this.part_.Equals(other.NodePart);
                }
                else {
                    result = other.NodePart == null;
                }
                if (nodeType_ == null) {
                    result = other.NodeType == null;
                }
                else if (!nodeType_.Equals(other.NodeType)) {
                    return false;
                }
                if (io_ == null) {
                    result = other.Io == null;
                }
                else if (!io_.Equals(other.Io)) {
                    return false;
                }
                if (instanceParameterHash_ != null) {
                    // Checks only the entries in this node's table against the other node;
                    // parameters the other node has beyond them are not compared.
                    foreach (KeyValuePair<IParameter, IDeviceInstanceParameter> instanceParameterPair in instanceParameterHash_) {
                        if (!object.Equals(other.GetInstanceParameter(instanceParameterPair.Key), instanceParameterPair.Value)) {
                            return false;
                        }
                    }
                }
                // Name compares the effective name, which may be the default, while DefaultName is
                // compared on its own as well.
                if (!this.Name.Equals(other.Name) || 
				!this.nodeId_.Equals(other.NodeId) || 
				!this.defaultName_.Equals(other.DefaultName)) {
                    result = false;
                }
            }
            else {
                result = false;
            }
            return result;
        }
        public override int GetHashCode() {
            return base.GetHashCode();
        }
        public override string ToString() {
            if (this.Name == null) {
                return "";
            }
            return this.Name;
        }
		public IEnumerator<IDeviceInstanceParameter> GetParameterIterator() {
			return instanceParameterHash_.Values.GetEnumerator();
		}

		public abstract DeviceNode FindNode(DeviceNode searchNode);
		public abstract List<DeviceNode> FindNodesByType(string typeName);
		public virtual DeviceNode FindEmptySlot(int slotNumber) {
			// Leaf case: the node is its own result when it is an empty slot with the requested
			// number; the method is virtual so container subclasses can search their children.
			if(this.NodeType is EmptySlotNodeType){
				EmptySlotNodeType slotType = (EmptySlotNodeType) this.NodeType;
				if(slotType.SlotNumber == slotNumber){
					return this;
				}
			}

			return null;
		}

		public abstract void RemoveAllChildNodes();
		public abstract DeviceNode FindFirstNodeWithId(int nodeId);
		public abstract List<DeviceNode> ChildNodes { get; }

		public IDeviceInstanceParameter GetInstanceParameter(string propNum) {
			// The part's indexer returns null for an unknown number, and looking up a null key in
			// the parameter table throws ArgumentNullException; a missing part throws
			// NullReferenceException.
			return GetInstanceParameter(part_[propNum]);
		}
		public string GetInstanceParameterAsString(string propNum) {
			try {
				// Any failure along the lookup, such as an unknown number or a null part, yields
				// null instead of an exception; invariant culture keeps a value like 1.5 as "1.5"
				// whatever the machine's locale.
				return Convert.ToString(GetInstanceParameter(part_[propNum]).ParameterValue, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch {
				return null;
			}
		}

		public abstract IEnumerator<DeviceNode> GetChildNodes();
		public abstract List<DeviceNode> ListNodes();
		protected ProductVersion GetThisNodeMinRequiredFirmware() {
			// Takes the later of the node type's minimum and the part's minimum: if the type asks
			// for the oldest supported firmware but the part needs a newer one, the part's version
			// is returned.
			ProductVersion partVersion = ProductVersionFactory.GetProductVersion(this.NodeType.GetMinFirmwareVersion());
			if(this.part_ == null){
				return partVersion;
			}
			else if(this.part_.MinFirmwareRequired.CompareTo(partVersion) > 0){
				return this.part_.MinFirmwareRequired;
			}
			return partVersion;
		}
		public abstract ProductVersion GetMinimumRequiredFirmware();
		protected virtual UnsupportedDeviceNode GetUnsupportedNode(ProductVersion actualVersion){
            // The node type's own verdict wins; only when it has none is the part's firmware
            // requirement checked against the running version.
            UnsupportedDeviceNode unsupportedNode = this.NodeType.GetUnsupportedNode(actualVersion);
            if(unsupportedNode != null){
				return unsupportedNode;
			}

            if (this.part_ != null && this.part_.MinFirmwareRequired.CompareTo(actualVersion) > 0){
                return new UnsupportedDeviceNode(this, this.part_.MinFirmwareRequired);
            }
			return null;
		}
		public virtual List<UnsupportedDeviceNode> GetUnsupportedDevices(ProductVersion version){
			// The base returns at most one entry, for this node itself; the method is virtual so
			// container nodes can add their children's results.
			List<UnsupportedDeviceNode> result = new List<UnsupportedDeviceNode>();
			UnsupportedDeviceNode versionNode = GetUnsupportedNode(version);
			if(versionNode != null){
				result.Add(versionNode);
			}
			return result;
		}
		public void ResetToDefaults() {
			// Each entry is cast to the concrete DeviceInstanceParameter, so any other
			// implementation in the list raises InvalidCastException; non-PN parameters are left
			// untouched.
			foreach (DeviceInstanceParameter instanceParameter in pnList_) {
				instanceParameter.SetToDefault();
			}
			// Raised once after all parameters are reset, not once per parameter.
			if (parametersReset_ != null) {
				parametersReset_(this);
			}
		}
    }
}
