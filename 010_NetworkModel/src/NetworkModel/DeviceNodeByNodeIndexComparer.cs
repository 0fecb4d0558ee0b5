/*
 * Orders DeviceNode objects by NodeIndex, ascending or descending according to the SortingOrder
 * fixed at construction.
 */
using System.Collections.Generic;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.NetworkModel {

	public class DeviceNodeByNodeIndexComparer : IComparer<DeviceNode> {
		
		private SortingOrder order_;

		public DeviceNodeByNodeIndexComparer(SortingOrder order) {
			order_ = order;
		}

		#region IComparer<DeviceNode> Members

		public int Compare(DeviceNode x, DeviceNode y) {
			if (order_ == SortingOrder.Ascending) {
				int xNodeIndex = x.NodeIndex;
				return xNodeIndex.CompareTo(y.NodeIndex);
			} else {
				// Descending order swaps the operands instead of negating the result.
				return y.NodeIndex.CompareTo(x.NodeIndex);
			}
		}

		#endregion
	}
}
