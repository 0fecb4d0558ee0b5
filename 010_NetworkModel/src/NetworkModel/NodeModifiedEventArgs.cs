using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// Represents the data passed when a node has been modified within the 
    /// network model.
    /// </summary>
    public class NodeModifiedEventArgs : EventArgs
    {
        DeviceNode node_;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="node">The instance of the node the event pertains to. </param>
        public NodeModifiedEventArgs(DeviceNode node)
            : base()
        {
            node_ = node;
        }

        /// <summary>
        /// Gets the node where the event occured.
        /// </summary>
        public DeviceNode Node
        {
            get { return node_; }
        }
    }
}
