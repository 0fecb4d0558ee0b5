using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// Represents a RMI emulated data that is stored in a series of input or output words.
    /// </summary>
    class RmiParameter : IRmiParameter
    {
        private String name_;
        private int index_;
        private Type dataType_;
        private int size_;
        private Type valueObject_;
        private String valueField_;

        /// <summary>
        /// Initializes a new instance of the <see cref="RmiParameter"/> class.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <param name="index">The index used to identify the parameter.</param>
        /// <param name="dataType">The type of data the parameter represents. Data types are defined in the IEC 61131-3 standard.</param>
        /// <param name="size">The size of the data in bytes.</param>
        /// <param name="valueObject">The value object as defined in points.it</param>
        /// <param name="valueField">The value field as defined in points.it.</param>
        public RmiParameter(
            String name,
            int index,
            Type dataType,
            int size,
            Type valueObject,
            String valueField)
        {
            name_ = name;
            index_ = index;
            dataType_ = dataType;
            size_ = size;
            valueObject_ = valueObject;
            valueField_ = valueField;

            //do input and error checking
            if ("".Equals(name_))
            {
                throw new ArgumentException("Name cannot be empty.");
            }
            if (name_ == null)
            {
                throw new ArgumentNullException("Name cannot be null.");
            }
            if (valueField_ == null)
            {
                throw new ArgumentNullException("ValueField cannot be null.");
            }
            if ("".Equals(valueField_))
            {
                throw new ArgumentException("ValueField cannot be empty.");
            }
            if (dataType == null)
            {
                throw new ArgumentNullException("DataType cannot be null.");
            }
            if (valueObject == null)
            {
                throw new ArgumentNullException("ValueObject cannot be null.");
            }
        }

        #region IRmiParameter Members

        /// <value>The name of the RMI parameter</value>
        public String Name
        {
            get { return name_; }
        }

        /// <value>The index number of the RMI parameter</value>
        public Int32 Index
        {
            get { return index_; }
        }

        /// <value>The modbus data type</value>
        public Type DataType
        {
            get { return dataType_; }
        }

        /// <value>The size in bytes for the RMI parameter</value>
        public Int32 Size
        {
            get { return size_; }
        }

        /// <value>The type of the RMI parameter</value>
        public Type ValueObject
        {
            get { return valueObject_; }
        }

        /// <value>The field name</value>
        public String ValueField
        {
            get { return valueField_; }
        }
        #endregion

        public override bool Equals(object obj)
        {
            if (!(obj is RmiParameter))
            {
                return false;
            }
            RmiParameter rmiParameter = (RmiParameter)obj;

            return (name_.Equals(rmiParameter.Name)
                && index_.Equals(rmiParameter.Index)
                && dataType_.Equals(rmiParameter.DataType)
                && size_.Equals(rmiParameter.Size)
                && valueObject_.Equals(rmiParameter.ValueObject)
                && valueField_.Equals(rmiParameter.ValueField));
        }
        public override int GetHashCode()
        {
            return 29 + name_.GetHashCode() * 17 + dataType_.GetHashCode() * 17;
        }
    }
}
