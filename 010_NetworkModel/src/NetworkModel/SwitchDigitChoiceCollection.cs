/*
 * Choice list built from the choices of one switch digit, keyed by display text, with each choice
 * value turned into a string.
 */
using System;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel
{
	internal class SwitchDigitChoiceCollection : ParameterChoiceCollection
	{
		public SwitchDigitChoiceCollection (IInstanceDigit digit)
		{
			foreach (DigitChoice choice in digit.Digit.Choices)
			{
				// Two choices with the same display text make Dictionary.Add throw
				// ArgumentException.
				valueList_.Add(choice.DisplayText, new ParameterComboValue(choice.ChoiceIndex, 
                    choice.ChoiceValue.ToString(), choice.DisplayText));
			}
		}

        public override List<ParameterComboValue> GetComboList()
        {
            List<ParameterComboValue> comboList = new List<ParameterComboValue>(valueList_.Count);

            foreach (ParameterComboValue entry in valueList_.Values)
            {
                // Each ChoiceIndex must not exceed the count inserted so far, or List.Insert
                // throws ArgumentOutOfRangeException.
                comboList.Insert(entry.Index, entry);
            }

            return comboList;
        }

        public override void AddComboValue(ParameterComboValue val)
        {
        }
	}
}
