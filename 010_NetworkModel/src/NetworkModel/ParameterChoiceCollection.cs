/*
 * Base for parameter choice lists, storing choices in a dictionary keyed by display text. Lookup
 * by display text is a direct key lookup; lookups by index or value scan the stored choices and
 * return the first match in enumeration order, or null. Subclasses decide how entries are added
 * and how the combo list is ordered.
 */
using System;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel
{
	public abstract class ParameterChoiceCollection
	{
		protected Dictionary<string, ParameterComboValue> valueList_;

		public ParameterChoiceCollection()
		{
			valueList_ = new Dictionary<string, ParameterComboValue>();
		}

		public abstract List<ParameterComboValue> GetComboList();

		public ParameterComboValue LookupByDisplayText(string text)
		{
			// An empty collection returns null before the key lookup, so a null text is rejected
			// by the dictionary only once choices exist.
			if(valueList_.Count == 0)
			{
				return null;
			}

			if(valueList_.ContainsKey(text))
			{
				return valueList_[text];
			}

			return null;
		}

		public ParameterComboValue LookupByIndex(int index)
		{
			if (valueList_.Count == 0)
			{
				return null;
			}

			ParameterComboValue relatedTextVal = null;
			foreach (ParameterComboValue vals in valueList_.Values)
			{
				if (vals.Index.Equals(index))
				{
					relatedTextVal = vals;
					break;
				}
			}

			return relatedTextVal;
		}

		public ParameterComboValue LookupByValue(string value)
		{
			if(valueList_.Count == 0)
			{
				return null;
			}

			ParameterComboValue relatedTextVal = null;
			foreach(ParameterComboValue vals in valueList_.Values)
			{
				if(vals.Value.Equals(value))
				{
					relatedTextVal = vals;
					break;
				}
			}

			return relatedTextVal;
		}

		public ParameterComboValue LookupByValue(char value)
		{
			if(valueList_.Count == 0)
			{
				return null;
			}

			ParameterComboValue relatedTextVal = null;
			foreach(ParameterComboValue vals in valueList_.Values)
			{
				// Compares only the first character of each stored value, so 'A' matches "AB"; an
				// empty stored value throws IndexOutOfRangeException.
				if(vals.Value[0].Equals(value))
				{
					relatedTextVal = vals;
					break;
				}
			}

			return relatedTextVal;
		}

		public bool HasChoices()
		{
			return (valueList_.Count > 0);
		}

        public abstract void AddComboValue(ParameterComboValue val);
    }
}
