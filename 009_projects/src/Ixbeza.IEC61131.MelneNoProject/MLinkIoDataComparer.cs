using System;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public class MLinkIoDataComparer : IComparer<MLinkIoData>
    {
        #region IComparer<MLinkIoData> Members

        /// <summary>
        /// Compares MLinkIoData by network number first (ex. -1 vs 1),
        /// then if the network numbers are equal, sort by node number (ex. 1 vs 2)
        /// then if the node numbers are equal, sort by part number (string comparison)
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(MLinkIoData x, MLinkIoData y)
        {
            int result = x.NetworkNumber.CompareTo(y.NetworkNumber);
            if (result == 0)
            {
                result = x.NodeNumber.CompareTo(y.NodeNumber);
            }
            if (result == 0)
            {
                result = x.PartNumber.CompareTo(y.PartNumber);
            }
            return result;
        }

        #endregion
    }
}
