using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// Represents the data passed when a parameter of a node has been modified within the 
    /// network model.
    /// </summary>
    public class DeviceNodeParameterEventArgs : EventArgs
    {
        private DeviceNode node_;
        private IDeviceInstanceParameter parameter_;
        private bool fromAxis_;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="node">The instance of the node the event pertains to. </param>
        /// <param name="parameter">The device instance parameter that was modified.</param>
        /// <param name="fromAxis">True if the configuration is being set by the axis.</param>
        public DeviceNodeParameterEventArgs(DeviceNode node, IDeviceInstanceParameter parameter, bool fromAxis)
            : base()
        {
            node_ = node;
            parameter_ = parameter;
            fromAxis_ = fromAxis;
        }

        /// <summary>
        /// Gets the node where the event occured.
        /// </summary>
        public DeviceNode Node
        {
            get { return node_; }
        }

        /// <summary>
        /// Gets the device instance parameter that was modified.
        /// </summary>
        public IDeviceInstanceParameter Parameter
        {
            get { return parameter_; }
        }

        /// <summary>
        /// True if and only if the configuration is being set by the axis.
        /// </summary>
        public bool FromAxis
        {
            get { return fromAxis_; }
        }

    }
}
