using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// Represents a RMI parameter
    /// </summary>
    public interface IRmiParameter
    {
        /// <summary>
        /// The name of the Rmi parameter.
        /// </summary>
        /// <value>The name of the RMI parameter</value>
        String Name
        {
            get;
        }


        /// <summary>
        /// The index number of the Rmi parameter
        /// </summary>
        /// <value>The index number of the RMI parameter</value>
        int Index
        {
            get;
        }


        /// <summary>
        /// Modbus data types as defined in the IEC 61131-3 standard
        /// </summary>
        /// <value>The modbus data type</value>
        Type DataType
        {
            // The IEC 61131-3 type the value is read as.
            get;
        }

        /// <summary>
        /// Number of bytes in Rmi addresses: 1, 2 or 4
        /// </summary>
        /// <value>The size in bytes for the RMI parameter</value>
        int Size
        {
            // Only 1, 2 or 4 bytes are expected, so code sizing buffers from this should handle
            // just those three values.
            get;
        }


        /// <summary>
        /// Defines type of object that can be associated with the Rmi parameter.
        /// This type is independent of the actually value assigned to the Rmi parameter.
        /// </summary>
        /// <value>The type of the RMI parameter</value>
        Type ValueObject
        {
            // A type, not an instance. The value actually assigned may differ.
            get;
        }

        /// <summary>
        /// Name of the field used to identify what is in the ValueObject.
        /// </summary>
        /// <value>The field name</value>
        String ValueField
        {
            // Names the field that identifies what a ValueObject holds.
            get;
        }

    }
}
