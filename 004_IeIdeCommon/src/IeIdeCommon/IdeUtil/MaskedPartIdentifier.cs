using System;
using System.Collections.Generic;


namespace Ixbeza.IEC61131.IdeUtil
{
    /// <summary>
    /// The masked part identifier class keeps a cache of 
    /// parts to help determine which part is the master part of 
    /// some part.
    /// 
    /// The class finds the masked part and leaves other parts the same.
    /// </summary>
    public class MaskedPartIdentifier
    {
        /// <summary>
        /// Constructor for the masked
        /// </summary>
        public MaskedPartIdentifier(List<string> maskedPartList)
        {
            if (maskedPartList == null)
            {
                throw new ArgumentNullException("Masked Part list cannot be NULL");
            }
            maskedPartList_ = maskedPartList;
        }

        /// <summary>
        /// Takes in a masked part that may have +, or * characters.
        /// </summary>
        private bool IsMaskedPart(string maskedPart, string specificPart)
        {
            if (maskedPart[maskedPart.Length - 1].Equals(IdeConstants.WildCards.DatabaseEnd))
            {
                if (specificPart.Length < maskedPart.Length - 1)
                {
                    return false;
                }
            }
            else
            {
                if (!maskedPart.Length.Equals(specificPart.Length))
                {
                    return false;
                }
            }

            for (int i = 0; i < maskedPart.Length; i++)
            {
                if (!maskedPart[i].Equals(IdeConstants.WildCards.DatabaseSingle))
                {
                    if (!maskedPart[i].Equals(IdeConstants.WildCards.DatabaseEnd) || 
                        i != maskedPart.Length - 1)
                    {
                        if (!maskedPart[i].Equals(specificPart[i]))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        public string GetMaskedPart(string partNum)
        {
            if (maskedPartHash_.ContainsKey(partNum))
            {
                return maskedPartHash_[partNum];
            }
            foreach (string maskedPart in maskedPartList_)
            {
                if (IsMaskedPart(maskedPart, partNum))
                {
                    maskedPartHash_.Add(partNum, maskedPart);
                    return maskedPart;
                }
            }
            maskedPartHash_.Add(partNum, partNum);
            return partNum;
        }

        private List<string> maskedPartList_;
        private Dictionary<string, string> maskedPartHash_ = new Dictionary<string, string>();
    }
}
