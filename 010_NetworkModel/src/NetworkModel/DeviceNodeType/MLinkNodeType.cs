using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// This class represents a specific type of node.  A NodeType
    /// is not tied with a specific network, and therefore can be
    /// a IoNode, a Network, or a ICE Node etc.
    /// </summary>
    public abstract class MLinkNodeType : NodeType
    {

        /// <summary>
        /// This constructor sets the DeviceNode and the node name associated
        /// with the NodeType object.
        /// </summary>
        /// <param name="node">The DeviceNode owning this NodeType</param>
        /// <param name="nodeTypeName">The name of this NodeType object</param>
        public MLinkNodeType(DeviceNode node, String nodeTypeName): base(nodeTypeName, node)
        {
        }

        #region Accessors
        public override bool Equals(Object obj)
        {
            if (!(obj is MLinkNodeType))
            {
                return false;
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
