/*
 * Choice list whose visible entries depend on another parameter's current project value. Each
 * stored choice carries a control value, and GetComboList returns only the choices whose control
 * value matches that parameter's value as text.
 */
using System;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel
{
	internal class ParameterDependentParameterChoiceCollection : ParameterChoiceCollection
	{
		private IDeviceInstanceParameter parameter_;

		public ParameterDependentParameterChoiceCollection(IDeviceInstanceParameter affectingParameter)
		{
			parameter_ = affectingParameter;
		}

		public override List<ParameterComboValue> GetComboList()
		{
			List<ParameterComboValue> tmp = new List<ParameterComboValue>(valueList_.Count);

			foreach(ParameterComboValue choice in valueList_.Values)
			{
				// Compares the affecting parameter's value text with the choice's ControlValue;
				// for example, a value of 2 keeps only choices whose ControlValue is "2".
				if(parameter_.ProjectValue.GetValue().ToString().CompareTo(choice.ControlValue) == 0)
				{
					//Insert the passed in driven by control value into the list at the combo
					//drop down location
					tmp.Insert(choice.Index, choice);
				}
			}

			return tmp;
		}

		public override void AddComboValue(ParameterComboValue val)
		{
			valueList_.Add(val.DisplayText, val);
		}
	}
}
