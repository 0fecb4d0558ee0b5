using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// This represents a parameter in the device model.  It is
    /// only a sub-interface of DeviceModel.IParameter interface such that the developer
    /// does have to manually parse the string.  This not the same
    /// as a index, since a column index may represent a column in a csv
    /// file, a parameter index represents only non "unuse" columns.  I have
    /// tried to remove the index from the file all together and just use an
    /// IPartIo list, but there is a 1341S device were parameter follows the
    /// io definition, therefore this list exist
    /// </summary>
    public interface IDeviceParameter : IComparable, IParameter
    {
        //this event is raised when the value of the parameter changes
        event ParameterValueChangedEventHandler ParameterValueChanged;


        /// <summary>Returns wehther or not the parameter in trainsient</summary>
        bool Transient
        {
            // A transient parameter is marked by this flag. Its meaning is left to implementers.
            get;
        }


        /// <summary>The desription of the range as specified as range, it is
        /// intended for Option devices</summary>
        string RangeDescription
        {
            // Free text for display. It is not parsed into limits here.
            get;
        }

        /// <summary>
        /// The value of the parameter
        /// </summary>
        IDeviceValue Value
        {
            // The current value, separate from the default that comes from IParameter.
            get;
        }

        /// <summary>Returns if the device value is write protected</summary>
        bool WriteProtectedValue
        {
            // True when the device value is write protected.
            get;
        }
    }
}
