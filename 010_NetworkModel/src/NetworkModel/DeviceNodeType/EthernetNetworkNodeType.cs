using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// This class represents a specific type of network.  A NodeType
    /// is not tied with a specific network, and therefore can be
    /// a IoNode, a Network, or a ICE Node etc.  This class represents an
    /// Ethernet Network
    /// </summary>
    public class EthernetNetworkNodeType : NetworkNodeType
    {

        ///<summary>Constructs an EthernetNetwork Node</summary>
        /// <param name="node">The DeviceNode owning this NodeType</param>
        /// <param name="networkType">The type of network (for SigmaWin+, an ethernet
        /// node)</param>
        /// <param name ="networkNumber">The network number associated with this
        /// node.  Supported numbers are 0-64.  This represents the logical network
        /// that is referenced by the IEC 61131 programs.</param>
        /// <exception cref="NetworkNodeException">If the
        /// network number contains an invalid number.
        /// </exception>
        public EthernetNetworkNodeType(DeviceNode node, string networkType, int networkNumber)
            : base(node, networkType, networkNumber)
        {

        }
        /// <summary>
        /// The type check means no other NetworkNodeType class except subclasses of this one ever
        /// compares equal, even when the base fields match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is EthernetNetworkNodeType))
            {
                return false;
            }
            return base.Equals(obj);
        }

        /// <summary>
        /// Delegating to base stays consistent with Equals, because the extra type check only
        /// narrows equality.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
