/*
 * Holds a double-precision device parameter value. It accepts doubles, numeric strings, or raw
 * 64-bit patterns read from an axis. After each accepted set it raises ParameterValueChanged with
 * a flag telling whether the value came from the axis. When constructed with required true, the
 * value stays fixed at its default and later sets are ignored.
 */
using System;
using System.Text;

namespace Ixbeza.IEC61131.NetworkModel
{
    class LRealDeviceValue : IDeviceValue
    {
        private double value_;
        public event ParameterValueSetEventHandler ParameterValueChanged;
        private bool required_;

        public LRealDeviceValue(bool required, String defaultVal)
        {
            // required_ is cleared first so that the default can be applied. It is then restored,
            // which locks the value when required is true.
            required_ = false;
            this.SetValue(defaultVal);
            required_ = required;
        }

        public object GetValue()
        {
            return value_;
        }

        public void SetValue(object val)
        {
            SetValue(val, false);
        }

        private void SetValue(object val, bool fromAxis)
        {
            // When required, every set is dropped silently and no event is raised. Values that are
            // neither double nor string are also dropped without an event.
            if (required_ == false)
            {
                if (val is double)
                {
                    value_ = (double)val;
                    if (ParameterValueChanged != null) { ParameterValueChanged(this, new ParameterValueSetEventArgs(fromAxis)); }
                    return;
                }
                else if (val is String)
                {
                    String valString = (String)val;
                    // An empty string leaves the value unchanged but still raises the event.
                    if (valString.Length > 0)
                    {
                        // Parsing uses the current culture, and text that is not numeric throws
                        // FormatException.
                        value_ = Convert.ToDouble(valString);
                    }
                    if (ParameterValueChanged != null) { ParameterValueChanged(this, new ParameterValueSetEventArgs(fromAxis)); }
                    return;
                }
            }
        }      

        /// <summary>
        /// Accepts only a double or another LRealDeviceValue. Anything else, including an int,
        /// throws ArgumentException.
        /// </summary>
        public Int32 CompareTo(object obj)
        {
            if (obj is double)
            {
                return value_.CompareTo(Convert.ToDouble(obj));
            }
            else if( obj is LRealDeviceValue)
            {
                return value_.CompareTo((double)((LRealDeviceValue)obj).GetValue());
            }
            else
            {
                throw new ArgumentException();
            }
        }

        public override string ToString()
        {
            return value_.ToString();
        }

        public void SetFromAxisValue(ulong val)
        {
            byte[] valByteArray = BitConverter.GetBytes(val);

            this.SetValue(BitConverter.ToDouble(valByteArray, 0), true);
        }

        #region Equals and GetHashCode Implementation
        public override bool Equals(object obj)
        {
            if (!(obj is LRealDeviceValue))
            {
                return false;
            }

            LRealDeviceValue other = (LRealDeviceValue)obj;
            // double.Equals treats NaN as equal to NaN, which keeps this consistent with
            // GetHashCode.
            return this.value_.Equals(other.value_);
        }

        public override int GetHashCode()
        {
            return 29 + 17 * this.value_.GetHashCode();
        }
        #endregion



    }
}
