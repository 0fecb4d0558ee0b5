using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// Represents an AdditionalDeviceField that a device handler can read write
    /// out to a file.  It contains a name, a value, and the type of the value
    /// </summary>
    class AdditionalDeviceField : IAdditionalDeviceField
    {
        //the name
        private String name_;

        //the data type of the value
        private Type dataType_;

        //the value
        private object value_;

        /// <summary>
        /// Constructs an AdditionalDeviceField
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="dataType">The data type of the value</param>
        /// <param name="value">The value</param>
        public AdditionalDeviceField(String name, Type dataType, object value)
        {
            // A null name becomes empty and names are trimmed, so Name is never null and " speed "
            // equals "speed".
            if (name == null)
            {
                name = "";
            }
            name_ = name.Trim();
            // A null type falls back to System.Object, so DataType is never null and GetHashCode
            // can call it directly.
            if (dataType == null)
            {
                dataType = Type.GetType("System.Object");
            }
            dataType_ = dataType;
            value_ = value;
        }

        #region IAdditionalDeviceField Members

        /// <summary>
        /// The name
        /// </summary>
        public String Name
        {
            get { return name_; }
        }

        /// <summary>
        /// The data type of the field
        /// </summary>
        public Type DataType
        {
            get { return dataType_; }
        }

        /// <summary>
        /// The value
        /// </summary>
        public object Value
        {
            get { return value_; }
        }

        #endregion
        /// <summary>Checks equality based on the name, value, and data type</summary>
        /// <param name="obj">An AdditionalDeviceField</param>
        /// <returns>true if the fields are equal</returns>
        public override bool Equals(object obj)
        {
            // Comparison runs in the order value, name, type. An exception thrown by a value's
            // Equals is swallowed and reported as not equal.
            try
            {
                if (!(obj is AdditionalDeviceField))
                {
                    return false;
                }
                AdditionalDeviceField addDeviceField = (AdditionalDeviceField)obj;
                bool isEqual = true;

                if (value_ == null)
                {
                    isEqual = (addDeviceField.Value == null);
                }
                else
                {
                    isEqual = value_.Equals(addDeviceField.Value);
                }
                if (!isEqual)
                {
                    return isEqual;
                }
                if (name_ == null)
                {
                    isEqual = (addDeviceField.Name == null);
                }
                else
                {
                    isEqual = name_.Equals(addDeviceField.Name);
                }
                if (!isEqual)
                {
                    return isEqual;
                }

                if (dataType_ == null)
                {
                    isEqual = (addDeviceField.DataType == null);
                }
                else
                {
                    isEqual = dataType_.Equals(addDeviceField.DataType);
                }
                return isEqual;
            }
            catch { }
            return false;
        }


        /// <summary>Returns the hash associated with this field</summary>
        /// <returns>The value, data type and name hashed together</returns>
        public override int GetHashCode()
        {
            // A null value hashes to 0. The result is 29 + 17 * (value + type + name hashes) with
            // unchecked wraparound, so fields that are equal get equal hashes.
            int hashOfValue = (value_ == null) ? 0 : value_.GetHashCode();
            return 29 + 17 * hashOfValue + 17 * dataType_.GetHashCode() + 17 * name_.GetHashCode();
        }
    }
}
