/*
 * Holds a device parameter value as a character array and raises ParameterValueChanged after each
 * accepted write. A required value can be written only during construction; afterwards SetValue
 * ignores every call.
 */
using System;
using System.Xml.XPath;

using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.NetworkModel
{
	internal class StringDeviceValue : IDeviceValue
	{
		private char[] value_;

		public event ParameterValueSetEventHandler ParameterValueChanged;

		private bool required_;

		public StringDeviceValue(bool required, string defaultVal)
		{
			// required_ is cleared first so SetValue accepts the default, then it is set from the
			// argument.
			required_ = false;
			SetValue(defaultVal);
			required_ = required;
		}

		public object GetValue()
		{
			return new string(value_);
		}

		public void SetValue(object val)
		{
			if (!required_)
			{
				if (val is string)
				{
					value_ = Convert.ToString(val).ToCharArray();
				}
				else if (val is char[])
				{
					// A char[] is kept as the same array, so later changes to it by the caller
					// show in this value.
					value_ = (char[])val;
				}
				else
				{
					value_ = val.ToString().ToCharArray();
				}

				//Fire the event showing a change to our value
				if (ParameterValueChanged != null)
					ParameterValueChanged(this, new ParameterValueSetEventArgs(false));
			}
		}

		public int CompareTo(object obj)
		{
			char[] cmp = null;

			if (obj is string)
			{
				cmp = Convert.ToString(obj).ToCharArray();
			}
			else if (obj is char[])
			{
				cmp = (char[])obj;
			}
			else if (obj is StringDeviceValue)
			{
				cmp = ((StringDeviceValue)obj).GetValue().ToString().ToCharArray();
			}
			else
			{
				throw new ArgumentException();
			}

			// A different length decides the result first; equal lengths are compared character by
			// character, so "abd" against "abc" returns 'd'.CompareTo('c'), a positive number.
			if (cmp.Length != value_.Length)
				return cmp.Length.CompareTo(value_.Length);

			for (int ndx = 0; ndx < value_.Length; ndx++)
			{
				if (!value_[ndx].Equals(cmp[ndx]))
					return value_[ndx].CompareTo(cmp[ndx]);
			}

			return 0;
		}

		public override string ToString()
		{
			return new string(value_);
		}

		public void SetFromAxisValue(UInt64 val)
		{
			throw new NotSupportedException("");
		}

		public override bool Equals(object obj)
		{
			if (!(obj is StringDeviceValue))
				return false;

			StringDeviceValue sdv = (StringDeviceValue)obj;

			return new string(value_).Equals(new string(sdv.value_));
		}

		public override int GetHashCode()
		{
			return 29 + 17 * new string(value_).GetHashCode();
		}
	}
}
