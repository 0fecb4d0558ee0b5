using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// Enforces the specified range on the entered value
    /// </summary>
    public static class  RangeValidation
    {
        /// <summary>
        /// Validates the range.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <param name="enteredValue">The entered value.</param>
        /// <param name="units">The units.</param>
        /// <returns></returns>
        public static bool ValidateRange(IParameter parameter, object enteredValue, IUserUnit units)
        {
            if (parameter.Range != null)
            {
                double min = Double.Parse(parameter.Range.Min);
                double max = Double.Parse(parameter.Range.Max);
                double numberValue = 0.0;
               
                try
                {
                    numberValue = Convert.ToDouble(enteredValue);                                                            
                } catch
                {                    
                    throw new RangeException(enteredValue.ToString(), units.ConvertValue(min), units.ConvertValue(max), parameter.PropertyNumber.ToString());
                }

                if (numberValue < min || numberValue > max)
                {
                    throw new RangeException(units.ConvertValue(numberValue), units.ConvertValue(min), units.ConvertValue(max), parameter.PropertyNumber.ToString());
                }
            }
            return true;
        }

        /// <summary>
        /// Ulongs the validate range.
        /// </summary>
        /// <param name="val">The val.</param>
        /// <param name="min">The min.</param>
        /// <param name="max">The max.</param>
        /// <returns></returns>
        public static bool ULongValidateRange(ulong val, ulong min, ulong max)
        {
            try
            {
                if (min > val || val > max)
                {
                    throw new RangeException(val.ToString(), min.ToString(), max.ToString(), "");
                }

                return true;
            }
            catch
            {
                throw new RangeException(val.ToString(), min.ToString(), max.ToString(), "");
            }
        }

        /// <summary>
        /// Numbers the validate range.
        /// </summary>
        /// <param name="val">The val.</param>
        /// <param name="min">The min.</param>
        /// <param name="max">The max.</param>
        /// <returns></returns>
        public static bool NumberValidateRange(double val, double min, double max)
        {
            try
            {
                if (!(min <= val) || !(val <= max))
                {
                    throw new RangeException(val.ToString(), min.ToString(), max.ToString(), "");
                }
                return true;
            }
            catch
            {
                throw new RangeException(val.ToString(), min.ToString(), max.ToString(), "");
            }
        }

        /// <summary>
        /// Numbers the validate range.
        /// </summary>
        /// <param name="val">The val.</param>
        /// <param name="min">The min.</param>
        /// <param name="max">The max.</param>
        /// <returns></returns>
        public static bool NumberValidateRange(string val, double min, double max)
        {
            try
            {
                return NumberValidateRange(Convert.ToDouble(val), min, max);                
            }
            catch
            {
                throw new RangeException(val, min.ToString(), max.ToString(), "");
            }
        }

        /// <summary>
        /// Ulongs the validate range.
        /// </summary>
        /// <param name="val">The val.</param>
        /// <param name="min">The min.</param>
        /// <param name="max">The max.</param>
        /// <returns></returns>
        public static bool ULongValidateRange(string val, ulong min, ulong max)
        {
            try
            {
                return ULongValidateRange(Convert.ToUInt64(val), min, max);
            }
            catch
            {
                throw new RangeException(val, min.ToString(), max.ToString(), "");
            }
        }

        /// <summary>
        /// Ushorts the validate range.
        /// </summary>
        /// <param name="val">The val.</param>
        /// <param name="min">The min.</param>
        /// <param name="max">The max.</param>
        /// <returns></returns>
        public static bool UShortValidateRange(string val, ushort min, ushort max)
        {
            try
            {
                ushort numVal = Convert.ToUInt16(val);

                if (min > numVal || numVal > max)
                {
                    throw new RangeException(val, min.ToString(), max.ToString(), "");
                }

                return true;
            }
            catch
            {
                throw new RangeException(val, min.ToString(), max.ToString(), "");
            }
        }
    }    
}
