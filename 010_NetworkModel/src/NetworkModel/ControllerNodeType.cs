using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// This class represents a specific type of controller.  This node type is abstracted
    /// away from the network on which is resides.  For supported Modbus Devices, it
    /// represents just the device, and therefore, don't expect the controller
    /// name of map to SigmaWin+ machine names.
    /// </summary>
    public class ControllerNodeType : NodeType
    {
        private String machineName_;

        /// <summary>
        /// This constructor sets the DeviceNode and the node name associated
        /// with the NodeType object.
        /// </summary>
        /// <param name="node">The DeviceNode owning this NodeType</param>
        public ControllerNodeType(DeviceNode node):base(NodeTypeNames.ControllerNode, node)
        {
        }

        #region Accessors

        /// <value>
        /// The corresponding machine name.
        /// </value>
        public String MachineName
        {
            get
            {
                return machineName_;
            }
            set
            {
                machineName_ = value;
            }
        }

        /// <summary>
        /// Two controller types are equal when their machine names match (both null counts as a
        /// match) and the base type names match.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (!(obj is ControllerNodeType))
            {
                return false;
            }
            ControllerNodeType controllerNode = (ControllerNodeType)obj;

            bool equalMachineName = true;
            // A null machine name is handled here so that the Equals call below is never made on
            // null.
            if (MachineName == null)
            {
                equalMachineName = (controllerNode.MachineName == null);
            }
            else
            {
                equalMachineName = machineName_.Equals(controllerNode.MachineName);
            }

            return equalMachineName
                && base.Equals(obj);
        }

        /// <summary>
        /// A null machine name adds nothing to the hash. The base hash mixes in the owning node and
        /// the type name.
        /// </summary>
        public override int GetHashCode()
        {
            int machineNameHash = 0;
            if (machineName_ != null)
            {
                machineNameHash = 17 *machineName_.GetHashCode();
            }
            return 29 + machineNameHash + base.GetHashCode();
        }
        #endregion
    }
}
