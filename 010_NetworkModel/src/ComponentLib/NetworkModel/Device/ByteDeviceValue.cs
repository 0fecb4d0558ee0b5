/*
 * Stores a device value as raw bytes but presents it as a 64-bit unsigned number. SetValue accepts
 * byte arrays, ulongs, numeric strings or bools and converts them with BitConverter. After each
 * accepted write it raises ParameterValueChanged, with a flag telling whether the write came from
 * an axis. GetValue, ToString and GetHashCode all read through GetValueAsULong, while CompareTo
 * and Equals work on the raw bytes.
 */
using System;
using System.Text;

namespace Ixbeza.IEC61131.NetworkModel
{
    class ByteDeviceValue : IDeviceValue
    {
        /// <summary>
        /// Declared size; the constructor allocates size_/8 bytes, so 16 starts as a 2-byte array
        /// and 1 to 7 start as an empty one.
        /// </summary>
        int size_;
        byte[] value_;
        /// <summary>
        /// Once true, every later SetValue and SetFromAxisValue call is ignored, with no error and
        /// no event.
        /// </summary>
        bool required_;

        public event ParameterValueSetEventHandler ParameterValueChanged;
        public ByteDeviceValue(int size, bool required, string defaultVal)
        {
            if (size < 1)
            {
                throw new ArgumentException("ByteDeviceValue: Size must be greater than zero.");
            }
            size_ = size;
            value_ = new byte[size_ / 8];
            required_ = false;//temporarily set to flase so we can set the default
            SetValue(defaultVal);
            required_ = required;        
        }

        public object GetValue()
        {
            return GetValueAsULong();
        }

        public void SetValue(object val)
        {
            SetValue(val, false);
        }
        /// <summary>
        /// Replaces value_ outright, so its length follows the input and not size_: a ulong gives 8
        /// bytes and a bool gives 1. A byte array is stored by reference. An empty string leaves
        /// the value unchanged but still raises the event. Null or any other type throws
        /// ArgumentException.
        /// </summary>
        private void SetValue(object val, bool fromAxis)
        {
            if (!required_)
            {
                if (val is byte[])
                {
                    value_ = (byte[])val;
                }
                else if (val is ulong)
                {
                    value_ = BitConverter.GetBytes((ulong)val);
                }
                else if (val is string)
                {
                    string strVal = (string)val;
                    if (strVal.Length > 0)
                    {
                        ulong val64 = Convert.ToUInt64(val);
                        value_ = BitConverter.GetBytes(val64);
                    }
                }
                else if (val is bool)
                {
                    value_ = BitConverter.GetBytes((bool)val);
                }
                else
                {
                    throw new ArgumentException();
                }
                if (ParameterValueChanged != null)
                {
                    ParameterValueChanged(this, new ParameterValueSetEventArgs(fromAxis));
                }
            }
        }

        /// <summary>
        /// Accepts only a byte array or a ByteDeviceValue. When the lengths match it compares byte
        /// by byte from index 0: for {1,2} against {1,3} the first difference is at index 1, so
        /// 2.CompareTo(3) gives a negative result.
        /// </summary>
        public int CompareTo(object obj)
        {
            byte[] other = null;
            if (obj is byte[])
            {
                other = (byte[])obj;
            }
            else if (obj is ByteDeviceValue)
            {
                other = ((ByteDeviceValue)obj).value_;
            }
            else
            {
                throw new ArgumentException();
            }
            if (other.Length != value_.Length)
            {
                return other.Length.CompareTo(value_.Length);
            }
            else
            {
                for (int i = 0; i < value_.Length; i++)
                {
                    if (!value_[i].Equals(other[i]))
                    {
                        return value_[i].CompareTo(other[i]);
                    }
                }
            }
            return 0;
        }

        public override string ToString()
        {
            return GetValueAsULong().ToString();
        }

        /// <summary>
        /// Copies at most the first 8 bytes into a zero-padded buffer, so a shorter array reads as
        /// a small number and a longer one loses its tail; on a little-endian machine {5} yields 5.
        /// </summary>
        private ulong GetValueAsULong()
        {
            int bytesToCopy = value_.Length;
            if (bytesToCopy > 8) bytesToCopy = 8;
            byte[] eightBytes = new byte[8];
            for (int i = 0; i < bytesToCopy; ++i)
                eightBytes[i] = value_[i];
            return BitConverter.ToUInt64(eightBytes, 0);
        }


        /// <summary>
        /// Passes fromAxis true so that listeners can tell these updates apart from SetValue
        /// writes.
        /// </summary>
        public void SetFromAxisValue(ulong val)
        {
            SetValue(BitConverter.GetBytes(val), true);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ByteDeviceValue))
            {
                return false;
            }
            ByteDeviceValue o = (ByteDeviceValue)obj;
            bool equals = size_.Equals(o.size_);
            if (equals)
            {
                equals = CompareTo(o.value_) == 0;
            }
            return equals;
        }
        public override int GetHashCode()
        {
            int hash = 29;
            return hash + 17  * (size_.GetHashCode() + GetValueAsULong().GetHashCode());
        }

    }
}
