using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// This class represents a module node, located by its rack
    /// and slot number.
    /// </summary>
    public class ModuleNodeType : NodeType
    {
        private int rackNumber_;
        private int slotNumber_;

        /// <summary>
        /// This constructor sets the DeviceNode associated
        /// with the NodeType object.
        /// </summary>
        /// <param name="node">The DeviceNode owning this NodeType</param>
        public ModuleNodeType(DeviceNode node): this(NodeTypeNames.ModuleNode, node)
        {
        }

        /// <summary>
        /// This constructor sets the DeviceNode associated
        /// with the NodeType object.
        /// </summary>
        /// <param name="name">The name of the NodeType</param>
        /// <param name="node">The DeviceNode owning this NodeType</param>
        protected ModuleNodeType(String name, DeviceNode node)
            : base(name, node)
        {
        }

        #region Accessors
        /// <value>
        /// The slot number of the ModuleNodeType
        /// </value>
        public int SlotNumber
        {
            get
            {
                return slotNumber_;
            }
            set
            {
                slotNumber_ = value;
            }
        }

        /// <value>
        /// The rack number of the ModuleNodeType
        /// </value>
        public int RackNumber
        {
            get
            {
                return rackNumber_;
            }
            set
            {
                rackNumber_ = value;
            }
        }


        public override bool Equals(Object obj)
        {
            if (!(obj is ModuleNodeType))
            {
                return false;
            }

            ModuleNodeType moduleNode = (ModuleNodeType)obj;
            return (slotNumber_.Equals(moduleNode.SlotNumber)
                && rackNumber_.Equals(moduleNode.RackNumber)
                && base.Equals(moduleNode));
        }

        public override int GetHashCode()
        {
            return 29 + slotNumber_.GetHashCode() * 17 + rackNumber_.GetHashCode() * 17
                + base.GetHashCode();
        }
        #endregion
    }
}
