using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// This simple interface represents an addtional field for a device
    /// </summary>
    public interface IAdditionalDeviceField
    {
        /// <summary>The name of the additional field</summary>
        String Name
        {
            get;
        }

        /// <summary>
        /// The data type of the device.  Valid
        /// types supported are nearly all .Net
        /// types for a primitive are supported,
        /// this field is here so the device handler
        /// can convert the type, and for display purposes
        /// </summary>
        /// <exception cref="System.ArgumentNullException">
        /// If the type is null
        /// </exception>
        Type DataType
        {
            get;
        }

        /// <summary>
        /// The value of the type
        /// </summary>
        object Value
        {
            get;
        }
    }
}
