using System.Collections.Generic;
using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// This class is used to compare MLink nodes.  For now
    /// it is only used in the DeltaT UI.  
    /// </summary>
    public class MLinkNodeTypeComparer : IComparer<DeviceNode>
    {
        /// <summary>
        /// Compares the x and y node, often if node ids are equal
        /// it will return based on node number, otherwise it will
        /// compare network number.
        /// </summary>
        /// <param name="x">The first node to be compared</param>
        /// <param name="y">The second node to be compared</param>
        /// <returns>0 if they are equal, 1 if x is bigger, -1 if y is bigger</returns>
        public int Compare(DeviceNode x, DeviceNode y)
        {

            // Both nodes must be MLinkNodeType, otherwise ArgumentException is thrown. A null node
            // throws NullReferenceException.
            if (x.NodeType is MLinkNodeType && y.NodeType is MLinkNodeType)
            {
                // Parameter values go through Convert.ToInt32, so numeric values and numeric
                // strings both work. Non-numeric text throws FormatException.
                int networkNumberX = Convert.ToInt32(x.GetInstanceParameter(
                    x.NodePart[ParameterNumbers.NetworkNumber]).ParameterValue);
                int nodeNumberX = Convert.ToInt32(x.GetInstanceParameter(
                    x.NodePart[ParameterNumbers.NodeNumber]).ParameterValue);
                int networkNumberY = Convert.ToInt32(y.GetInstanceParameter(
                    y.NodePart[ParameterNumbers.NetworkNumber]).ParameterValue);
                int nodeNumberY = Convert.ToInt32(y.GetInstanceParameter(
                    y.NodePart[ParameterNumbers.NodeNumber]).ParameterValue);
                // Orders by network number, then node number. For example, network 1 node 5 sorts
                // before network 2 node 0.
                if (networkNumberX.Equals(networkNumberY))
                {
                    return nodeNumberX.CompareTo(nodeNumberY);
                }
                return networkNumberX.CompareTo(networkNumberY);
                
            }
            else
            {
                throw new ArgumentException();
            }
        }
    }
}
