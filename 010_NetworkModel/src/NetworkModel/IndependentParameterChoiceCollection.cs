/*
 * Choice collection filled one value at a time through AddComboValue, keyed by display text.
 */
using System;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel
{
	internal class IndependentParameterChoiceCollection : ParameterChoiceCollection
	{
		public IndependentParameterChoiceCollection()
		{
        }

        public override List<ParameterComboValue> GetComboList()
        {
            List<ParameterComboValue> comboList = new List<ParameterComboValue>(valueList_.Count);

			foreach(ParameterComboValue entry in valueList_.Values)
			{
				// Insert puts each entry at its Index, which must not exceed the count inserted so
				// far, or List.Insert throws ArgumentOutOfRangeException.
				comboList.Insert(entry.Index, entry);
			}

			return comboList;
        }

        public override void AddComboValue(ParameterComboValue val)
        {
            // A repeated display text makes Dictionary.Add throw ArgumentException.
            valueList_.Add(val.DisplayText, val);
        }
    }
}
