using System;
using System.Collections.Generic;
using System.Text;

namespace Ixbeza.IEC61131.NetworkModel
{
    class UserUnits : IUserUnit
    {
        private Dictionary<string, string> displayTextHash_;
        private int resolution_;
        private double conversionFactor_;
        private int unitType_;
        private string controlPropNumber_;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="UserUnits"/> class.
        /// </summary>
        /// <param name="unitType">Type of the unit.</param>
        /// <param name="controlPropNumber">The control prop number.</param>
        /// <param name="valueHash">The value hash.</param>
        /// <param name="conversionFactor">The conversion factor.</param>
        /// <param name="resolution">The resolution.</param>
        public UserUnits(int unitType, string controlPropNumber, Dictionary<string, string> valueHash, double conversionFactor, int resolution)
        {
            unitType_ = unitType;
            conversionFactor_ = conversionFactor;
            resolution_ = resolution;
            // The caller's dictionary is kept, not copied, so later changes to it show through
            // here.
            displayTextHash_ = valueHash;
            controlPropNumber_ = controlPropNumber;
        }

        #region IEquatable<UserUnits> Members

        /// <summary>
        /// Equalses the specified OBJ.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (!(obj is UserUnits))
            {
                return false;
            }

            UserUnits otherUnit = (UserUnits) obj;
            bool equals = false;
            if (obj is UserUnits)
            {
                equals = unitType_.Equals(otherUnit.UnitType)
                    && conversionFactor_.Equals(otherUnit.ConversionFactor)
                    && resolution_.Equals(otherUnit.Resolution)
                    && controlPropNumber_.Equals(otherUnit.ControlPropertyNumber);
                
                // Check the string values keyed by a epath.
                if (equals)
                {
                    try
                    {
                        // Only keys held by this instance are compared; the indexer returns "" for
                        // keys the other unit lacks.
                        foreach (KeyValuePair<string, string> mapping in displayTextHash_)
                        {
                            if (!mapping.Value.Equals(otherUnit[mapping.Key]))
                            {
                                equals = false;
                            }
                        }
                    }
                    catch { }
                }
            }

            return equals;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Uses only unitType_, which Equals also compares, so equal units always share a hash;
            // unit type 2 gives 63.
            return 29 + unitType_.GetHashCode() * 17;
        }
        #endregion

        #region IUserUnit Members
        /// <summary>
        /// Gets the <see cref="Ixbeza.IEC61131.NetworkModel.IUserUnit"/> with the specified prop value.
        /// </summary>
        /// <value></value>
        public string this[ string propValue]
        {
            get
            {
                // A missing key yields an empty string instead of throwing.
                if (displayTextHash_.ContainsKey(propValue))
                {
                    return displayTextHash_[propValue];
                }
                return ""; ;
            }
        }

        /// <summary>
        /// Gets the conversion factor.
        /// </summary>
        /// <value>The conversion factor.</value>
        public double ConversionFactor
        {
            get
            {
                return conversionFactor_;
            }
        }

        /// <summary>
        /// Gets the resolution.
        /// </summary>
        /// <value>The resolution.</value>
        public int Resolution
        {
            get
            {
                return resolution_;
            }
        }

        /// <summary>
        /// Gets the control property number.
        /// </summary>
        /// <value>The control property number.</value>
        public string ControlPropertyNumber
        {
            get { return controlPropNumber_; }
        }

        /// <summary>
        /// Gets the type of the unit.
        /// </summary>
        /// <value>The type of the unit.</value>
        public int UnitType
        {
            get { return unitType_; }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public string GetValue(object value)
        {
            double val;
            string sVal;

            try
            {
                val = Convert.ToDouble(value);
                // If the conversion factor is less than 1 and you have to adjust your number, round it.  (Ex. 50.0324 * 0.001 = 0.050)
                if (conversionFactor_ < 1)
                {
                    // Scaling, rounding to resolution_ digits and dividing back means the multiply
                    // below yields the rounded figure; with resolution 3, 50.0324 becomes 50 and
                    // prints as "0.05".
                    val = Math.Round((val * conversionFactor_), resolution_) / conversionFactor_;
                }
                sVal = (val * conversionFactor_).ToString();
            }
            catch
            {
                // Input that cannot be converted to a number is returned as its own text,
                // unscaled.
                return value.ToString();
            }
            return sVal;
        }

        /// <summary>
        /// Converts the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public string ConvertValue(double value)
        {
            try
            {
                // Inverse of GetValue: divides by the factor. Division by a zero factor gives
                // infinity or NaN rather than an exception.
                value /= conversionFactor_;

                if (resolution_ > 0)
                {

                    // Builds a format with exactly resolution_ decimals, e.g. resolution 3 gives
                    // "{0:0.000}", so 0.05 with factor 0.001 prints "50.000".
                    StringBuilder formatString = new StringBuilder();
                    formatString.Append("{0:0");
                    if (resolution_ > 0)
                    {
                        formatString.Append(".");
                        for (int idx = 0; idx < resolution_; idx++)
                        {
                            formatString.Append("0");
                        }
                    }
                    formatString.Append("}");

                    // Math.Round throws when resolution_ exceeds 15; the catch then returns the
                    // divided value unformatted.
                    return String.Format(formatString.ToString(), Math.Round(value, resolution_));
                }
            }
            catch { }

            // Reached when resolution_ is zero or less, or when formatting failed; the value is
            // already divided at this point.
            return value.ToString();
        }

        /// <summary>
        /// Gets the display text.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public string GetDisplayText(int index)
        {
            // Display texts are keyed by the index's decimal text, e.g. 3 looks up "3".
            string indexString = index.ToString();

            if (displayTextHash_.ContainsKey(indexString))
            {
                return displayTextHash_[indexString];
            }
            return ""; ;
        }

        /// <summary>
        /// Converts the value as double.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public double ConvertValueAsDouble(double value)
        {
            // Same scaling as ConvertValue, with no rounding to resolution_.
            return ( value = (value / conversionFactor_));
        }

        #endregion
    }
}
