/*
 * Orders servo records by network number, then node number, then part number, each as a string
 * comparison; both arguments must be non-null, and part numbers that differ are compared again
 * through the supplied MaskedPartIdentifier.
 */
using System;
using System.Collections.Generic;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.MelneNoProject
{
	public class HardwareServoDataComparer : IComparer<HardwareServoData>
	{
		private const char maskChar_ = '*';
		private const char additionChar_ = '+';
		private MaskedPartIdentifier identifier_;
		private Dictionary<string, string> maskedPartList_ = new Dictionary<string, string>();
        
		public HardwareServoDataComparer(MaskedPartIdentifier identifier)
        {
			identifier_ = identifier;
        }

		#region IComparer<HardwareServoData> Members

		public int Compare(HardwareServoData x, HardwareServoData y)
		{
			int result = x.NetworkNumber.CompareTo(y.NetworkNumber);
			if (result == 0)
			{
				result = x.NodeNumber.CompareTo(y.NodeNumber);
			}
			if (result == 0)
			{
				result = x.PartNumber.CompareTo(y.PartNumber);
				if (result != 0)
				{
					// Replaces the raw result, so two part numbers that GetMaskedPart maps to the
					// same text compare as equal.
					result = identifier_.GetMaskedPart(x.PartNumber).CompareTo(identifier_.GetMaskedPart(y.PartNumber));
				}
			}
			return result;
		}
		#endregion
		
	}
}
