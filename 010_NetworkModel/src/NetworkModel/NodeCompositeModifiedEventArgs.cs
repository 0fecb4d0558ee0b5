namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// Represents the data passed when a node has been modified within the 
    /// network model.
    /// </summary>
    public class NodeCompositeModifiedEventArgs : NodeModifiedEventArgs
    {
        private DeviceNode parentNode_;

        public NodeCompositeModifiedEventArgs(DeviceNode node, DeviceNode parentNode)
            : base(node)
        {
            parentNode_ = parentNode;
        }

        /// <summary>
        /// Gets the parent of the node where the event occured.
        /// </summary>
        public DeviceNode ParentNode
        {
            get { return parentNode_; }
        }

    }
}
