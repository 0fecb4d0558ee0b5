using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// Describes a device instance parameter and stores it's values. 
    /// </summary>
    internal class Parameter : IParameter, System.IComparable
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="partNumber">The manufacturer part number.</param>
        /// <param name="propertyNumber">The parameter id in hexadecimal.</param>
        /// <param name="name">The user defined name.</param>
        /// <param name="description">The user defined description.</param>
        /// <param name="size">The size of the parameter in bytes.</param>
        /// <param name="ctrlType">The control type that represents the parameter value.</param>
        /// <param name="helpString">Text that should appear in the help window.</param>
        /// <param name="mechatrolinkSwitch">The switch in which the parameter is associated.</param>
        /// <param name="requireReadLevel">The user level require to read the parameter.</param>
        /// <param name="requireWriteLevel">The user level require to change the parameter.</param>
        /// <param name="minimumFirmwareVersion">The minimum firmware version that supports this parameter.</param>
        /// <param name="requiresPowerCycle">Does the device require a power cycle for the value to take affect.</param>
        /// <param name="defaultValue">The default value of the parameter.</param>
        /// <param name="dataType">The data type associated with the parameter.</param>
        /// <param name="rmiGetCall">The rmi call to retrieve the parameter.</param>
        /// <param name="rmiSetPermanentCall">The rmi call to store the parameter permanently.</param>
        /// <param name="rmiSetTemporaryCall">The rmi call to store the parameter temporarily.</param>
        /// <param name="range">The range that restricts the possible values.</param>
        /// <param name="unitType">The units associated with the parameter.</param>
        /// <param name="required">True the parameter is required to be configured.</param>
        /// <param name="mask">The mask to determine restricted modification.</param>
        /// <param name="xmlFileName">The xml file that contains the configuration data.</param>
        /// <param name="xPath">The xml location of the parameter data.</param>
        public Parameter(string partNumber,
            string propertyNumber,
            string name,
            string description,
            int size,
            ControlType ctrlType,
            string helpString,
            ISwitch mechatrolinkSwitch,
            int requireReadLevel,
            int requireWriteLevel,
            string minimumFirmwareVersion,
            bool requiresPowerCycle,
            string defaultValue,
            string dataType,
            IRmiCall rmiGetCall,
            IRmiCall rmiSetPermanentCall,
            IRmiCall rmiSetTemporaryCall,
            IRange range,
            int unitType, 
            bool required, 
            ulong mask, 
            string xmlFileName, 
            string xPath)
        {
            if (partNumber == null)
            {
                throw new ArgumentNullException("Part # cannot be null.");
            }
            partNumber_ = partNumber.Trim();

            if (partNumber_ == "")
            {
                throw new ArgumentException("Part # cannot be an empty string.");
            }

            if(propertyNumber == null)
            {
                throw new ArgumentNullException("Property # cannot be null.");
            }
            propertyNumber_ = propertyNumber.Trim();

            if(propertyNumber_ == "")
            {
                throw new ArgumentException("Property # cannot be an empty string.");
            }

            if(description == null)
            {
                description = "";
            }
            description_ = description.Trim();

            if(name == null)
            {
                name = "";
            }
            name_ = name.Trim();

            if (xPath == null)
            {
                xPath = "";
            }
            xPath_ = xPath.Trim();

            if (xmlFileName == null)
            {
                xmlFileName = "";
            }
            xmlFileName_ = xmlFileName.Trim();

            size_ = size;
            ctrlType_ = ctrlType;
            
            if(helpString == null)
            {
                helpString = "";
            }
            helpString_ = helpString.Trim();

            if(minimumFirmwareVersion == null)
            {
                minimumFirmwareVersion = "";
            }
            minimumFirmwareVersion_ = minimumFirmwareVersion.Trim();

            if(defaultValue == null)
            {
                defaultValue = "";
            }
            defaultValue_ = defaultValue.Trim();

            if(dataType == null)
            {
                dataType = "";
            }
            dataType_ = dataType.Trim();

            switch_ = mechatrolinkSwitch;

            requireReadLevel_ = requireReadLevel;
            requireWriteLevel_ = requireWriteLevel;
            requiresPowerCycle_ = requiresPowerCycle;
            
            rmiGetCall_ = rmiGetCall;
            rmiSetPermanentCall_ = rmiSetPermanentCall;
            rmiSetTemporaryCall_ = rmiSetTemporaryCall;

            range_ = range;
            unitType_ = unitType;
            mask_ = mask;
            required_ = required;
        }

        #endregion

        #region Public Methods

        #region Properties
        /// <summary>
        /// Gets the part number.
        /// </summary>
        public string PartNumber { get { return partNumber_; } }

        /// <summary>
        /// Gets the property number.
        /// </summary>
        public string PropertyNumber { get { return propertyNumber_; } }

        /// <summary>
        /// Gets the name of the parameter.
        /// </summary>
        public string Name { get { return name_; } }

        /// <summary>
        /// Gets teh description of the parameter.
        /// </summary>
        public string Description { get { return description_; } }

        /// <summary>
        /// Gets the size of the parameter in number of bytes.  
        /// </summary>
        public int Size { get { return size_; } }

        /// <summary>
        /// Gets teh control type associated with this parameter.
        /// </summary>
        public ControlType CtrlType { get { return ctrlType_; } }

        /// <summary>
        /// Gets the help string.
        /// </summary>
        public string HelpString { get { return helpString_; } }

        /// <summary>
        /// Gets the switch associated with this parameter.
        /// </summary>
        public ISwitch MechatrolinkSwitch { get { return switch_; } }

        /// <summary>
        /// Gets the required user level needed to view this parameter.
        /// </summary>
        public int RequireReadLevel { get { return requireReadLevel_; } }
        
        /// <summary>
        /// Gets the required user level needed to change this parameter.
        /// </summary>
        public int RequireWriteLevel { get { return requireWriteLevel_; } }
        
        /// <summary>
        /// Gets the minimum firmware version required for this parameter.
        /// </summary>
        public string MinimumFirmwareVersion { get { return minimumFirmwareVersion_; } }

        /// <summary>
        /// Gets whether the device requires a power cylce.
        /// </summary>
        public bool RequiresPowerCycle { get { return requiresPowerCycle_; } }

        /// <summary>
        /// Gets the default value of the parameter.
        /// </summary>
        public string DefaultValue { get { return defaultValue_; } }

        /// <summary>
        /// Gets the data type associated with this parameter.
        /// </summary>
        public string DataType { get { return dataType_; } }

        /// <summary>
        /// Gets the parameter id.
        /// </summary>
        public ulong ParameterId { get { return ulong.Parse(propertyNumber_, System.Globalization.NumberStyles.HexNumber); } }

        /// <summary>
        /// Gets the rmi require to set the parameter.
        /// </summary>
        public IRmiCall RmiSetPermanentCall { get { return rmiSetPermanentCall_;} }

        /// <summary>
        /// Gets the rmi require to set the parameter.
        /// </summary>
        public IRmiCall RmiSetTemporaryCall { get { return rmiSetTemporaryCall_; } }

        /// <summary>
        /// Gets the rmi require to retrieve the parameter.
        /// </summary>
        public IRmiCall RmiGetCall { get { return rmiGetCall_; } }

        /// <summary>
        /// Gets the range that restricts possible values of the parameter.
        /// </summary>
        public IRange Range { get { return range_; } }

        /// <summary>
        /// Gets the unit type that is associated with this parameter.
        /// </summary>
        public int UnitType { get { return unitType_; } }

        /// <summary>
        /// Gets if the parameter is required to be configured.
        /// </summary>
        public bool RequiredValue { get { return required_; } }

        /// <summary>
        /// Gets the mask value.
        /// </summary>
        public ulong RequiredValueMask { get { return mask_; } }

        /// <summary>
        /// Gets if the parameter needs to be read from the device prior to forcing the value.
        /// </summary>
        public bool ReadBeforeForcing { get { return ((required_) && (mask_ != 0)); } }

        /// <summary>
        /// Gets the xml file from which to load the parameter.
        /// </summary>
        public string XmlFileName { get { return xmlFileName_; } }

        /// <summary>
        /// Gets the xml path in which the parameter is located.
        /// </summary>
        public string XPath { get { return xPath_; } }

        /// <summary>
        /// Gets if the parameter is stored in an xml file.
        /// </summary>
        public bool IsXmlFileParam { get { return (xmlFileName_.Length > 0); } }

        /// <summary>
        /// Gets if the parameter gets sent through an rmi call.
        /// </summary>
        public bool IsPn { get { return (propertyNumber_.Length == 3); } }
        #endregion

        /// <summary>
        /// Overrides the default getHashCode behavior.
        /// </summary>
        /// <returns>Int that represents the hash for this object.</returns>
        public override int GetHashCode()
        {
            return 29 + (partNumber_.GetHashCode() * 17) + (propertyNumber_.GetHashCode() * 17);
        }

        /// <summary>
        /// Returns if two objects are the same based on their values.
        /// </summary>
        /// <param name="obj">Object that needs to be compared.</param>
        /// <returns>True if the objects are equal.</returns>
        public override bool Equals(object obj)
        {
            if(obj == null) return false;

            if (obj is Parameter)
            {
                Parameter param = (Parameter)obj;

                if (switch_ != null)
                {
                    if (!switch_.Equals(param.MechatrolinkSwitch))
                    {
                        return false;
                    }
                }

                if (rmiGetCall_ != null)
                {
                    if (!rmiGetCall_.Equals(param.RmiGetCall))
                    {
                        return false;
                    }
                }

                if (rmiSetPermanentCall_ != null)
                {
                    if (!rmiSetPermanentCall_.Equals(param.RmiSetPermanentCall))
                    {
                        return false;
                    }
                }

                if (rmiSetTemporaryCall_ != null)
                {
                    if (!rmiSetTemporaryCall_.Equals(param.RmiSetTemporaryCall))
                    {
                        return false;
                    }
                }

                if (range_ != null)
                {
                    if (!range_.Equals(param.Range))
                    {
                        return false;
                    }
                }

                return (partNumber_.Equals(param.PartNumber) &&
                    propertyNumber_.Equals(param.PropertyNumber) &&
                    ctrlType_.Equals(param.CtrlType) &&
                    dataType_.Equals(param.DataType) &&
                    defaultValue_.Equals(param.DefaultValue) &&
                    description_.Equals(param.Description) &&
                    helpString_.Equals(param.HelpString) &&
                    minimumFirmwareVersion_.Equals(param.MinimumFirmwareVersion) &&
                    name_.Equals(param.Name) &&
                    requireReadLevel_.Equals(param.RequireReadLevel) &&
                    requireWriteLevel_.Equals(param.RequireWriteLevel) &&
                    requiresPowerCycle_.Equals(param.RequiresPowerCycle) &&
                    size_.Equals(param.Size) &&
                    unitType_.Equals(param.UnitType) &&
                    required_.Equals(param.RequiredValue) &&
                    mask_.Equals(param.RequiredValueMask) &&
                    xmlFileName_.Equals(param.XmlFileName) &&
                    xPath_.Equals(param.XPath)
                    );
            }

            return false;
        }

        /// <summary>
        /// Compares one object with another for sorting purposes.
        /// </summary>
        /// <param name="obj">The object to compare against this object.</param>
        /// <returns>0 if equal, negative if this object is less and positive if this object is greater.</returns>
        public int CompareTo(Object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            if (obj is Parameter)
            {
                Parameter param = (Parameter)obj;

                if (partNumber_.CompareTo(param.PartNumber) != 0)
                {
                    return partNumber_.CompareTo(param.PartNumber);
                }
                return propertyNumber_.CompareTo(param.PropertyNumber);
            }

            throw new ArgumentException();
        }
        #endregion

        #region Private Member Variables
        private string partNumber_;
        private string propertyNumber_;
        private string name_;
        private string description_;
        private int size_;
        private ControlType ctrlType_;
        private string helpString_;
        private bool requiresPowerCycle_;
        private ISwitch switch_;
        private int requireReadLevel_;
        private int requireWriteLevel_;
        private string minimumFirmwareVersion_;
        private string defaultValue_;
        private string dataType_;
        private IRmiCall rmiGetCall_;
        private IRmiCall rmiSetPermanentCall_;
        private IRmiCall rmiSetTemporaryCall_;
        private IRange range_;
        private int unitType_;
        private bool required_;
        private ulong mask_;
        private string xmlFileName_;
        private string xPath_;
        #endregion
    }
}
