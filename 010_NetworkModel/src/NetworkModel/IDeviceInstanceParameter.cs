namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// Represents a parameter of a device.
    /// </summary>
    public interface IDeviceInstanceParameter 
    {
        /// <summary>
        /// This event is raised when the 
        /// value of the parameter is changed
        /// and accepted by the device
        /// </summary>
        event ParameterValueChangedEventHandler ParameterValueChanged;


        /// <summary>
        /// The project value of the parameter
        /// </summary>
        IDeviceValue ProjectValue
        {
            // DeviceInstanceParameter's IsSetToDefault compares this value's text with
            // DeviceParameter.DefaultValue.
            get;
        }
        /// <summary>
        /// The device node that owns the parameter
        /// </summary>
        DeviceNode OwnerNode
        {
            get;
        }

        /// <summary>
        /// The parameter that this instanceparameter represents
        /// </summary>
        IParameter DeviceParameter
        {
            // The library parameter that this instance is based on.
            get;
        }

        /// <summary>
        /// Returns whether or not the parameter is set to the default value
        /// </summary>
        bool IsSetToDefault();

        /// <summary>
        /// The units associated with this parameter
        /// </summary>
        IUserUnit Units
        {
            // Passed to range validation in DeviceInstanceParameter.SetValue.
            get;
        }
    }
}
