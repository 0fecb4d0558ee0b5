using System;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.MelneNoProject
{
    /// <summary>
    /// Class to compare the solitary members of the CardData class: Slot Location and Part Number
    /// </summary>
    public class CardDataComparer : IComparer<CardData>
    {
        #region IComparer<CardData> Members

        /// <summary>
        /// Compares CardData by slot first ( slots are ints ), then if the slots are equal, sort by part
        /// number.  Part numbers are strings and will be evaluated by string comparison.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(CardData x, CardData y)
        {
            int result = x.Slot.CompareTo( y.Slot );
            if ( result == 0 )
            {
                result = x.PartNumber.CompareTo( y.PartNumber );
            }

            return result;
        }

        #endregion
    }
}
