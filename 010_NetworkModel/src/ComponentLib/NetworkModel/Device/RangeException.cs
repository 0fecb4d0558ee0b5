/*
 * Reports an out-of-range entry, keeping the entered value, the allowed minimum and maximum, and
 * the property number, all as strings.
 */
using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    public class RangeException : Exception
    {
        string enteredValue_;
        string min_;
        string max_;
        string propertyNumber_;

        /// <summary>
        /// No message is passed to the base Exception, so Message carries its default text and
        /// callers must read the details from these properties.
        /// </summary>
        public RangeException(string enteredValue, string min, string max, string propertyNumber)
        {
            enteredValue_ = enteredValue;
            min_ = min;
            max_ = max;
            propertyNumber_ = propertyNumber;
        }

        public string EnteredValue
        {
            get
            {
                return enteredValue_;
            }
        }
      
        public string Min
        {
            get
            {
                return min_;
            }
        }

        public string Max
        {
            get
            {
                return max_;
            }
        }

        public string PropertyNumber
        {
            get
            {
                return propertyNumber_;
            }
        }
    }
}
