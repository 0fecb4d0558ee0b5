using System;

namespace Ixbeza.IEC61131.NetworkModel
{

    /// <summary>
    /// This class represents a specific type of node.  This node type
    /// represents a SigmaWin+ counter node, which is a 3 deminsional coordinate
    /// counter, this updates I/0 variables with the coordinates of the counters
    /// </summary>
    public class CounterNodeType : ModuleNodeType, IFeedbackReceiver
    {
        //string containing user units
        private String userUnits_;

        //this is a the position scale factor
        private double positionScale_ = 1;

        /// <summary>
        /// This constructor sets the DeviceNode and the node name associated
        /// with the NodeType object.
        /// </summary>
        /// <param name="node">The DeviceNode owning this NodeType</param>
        public CounterNodeType(DeviceNode node): base(NodeTypeNames.CounterNode, node)
        {
        }

        ///<value>
        ///    This property determines the 
        ///    position scale for the counter node, and readjusts it's
        ///    counting value by this factor.  In version 1.2.0.0/SigmaWin+ 3.0,
        ///    This is a 400-800 value multiplier, with 600 the default, representing
        ///    a Scale factor of 1.
        /// </value>
        public double PositionScale
        {
            get
            {
                return positionScale_;
            }
            set
            {
                if (value != 0)
                {
                    positionScale_ = value;
                }
                else
                {
                    positionScale_ = 1;
                }

            }

        }

        ///<value>
        ///    This property Gets/Sets the User unit, an arbitrary
        ///    name of a particular unit, for instance, inch.
        ///</value>
        public String UserUnits
        {
            get
            {
                return userUnits_;
            }
            set
            {
                userUnits_ = value;
            }
        }

        #region Accessors

        public override bool Equals(Object obj)
        {
            if (!(obj is CounterNodeType))
            {
                return false;
            }
            CounterNodeType counterNode = (CounterNodeType)obj;
            bool equalUserUnit = true;
            if (userUnits_ == null)
            {
                equalUserUnit = (counterNode.UserUnits == null);
            }
            else
            {
                equalUserUnit = userUnits_.Equals(counterNode.UserUnits);
            }
            
            return (positionScale_.Equals(counterNode.PositionScale)
                && equalUserUnit != false
                && base.Equals(counterNode));
        }

        public override int GetHashCode()
        {
            int hashOfUserUnits = 0;
            if (userUnits_ != null)
            {
                hashOfUserUnits = userUnits_.GetHashCode() * 17;
            }
            return 29 + positionScale_.GetHashCode() * 17 + hashOfUserUnits + base.GetHashCode();
        }
        #endregion
    }
}
