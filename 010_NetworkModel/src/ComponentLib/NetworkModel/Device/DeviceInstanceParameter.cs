/*
 * Declares a device parameter as seen on one node: its definition, its digits with lookup by id,
 * its owning node, its current and project values, its units, a change event, setters and a
 * default check.
 */
namespace Ixbeza.IEC61131.NetworkModel {
    public interface IDeviceInstanceParameter {
        int CompareTo(object obj);
        IParameter DeviceParameter { get; }
        IInstanceDigit[] Digits { get; }
        bool Equals(object obj);
        IInstanceDigit GetDigit(int digitId);
        int GetHashCode();
        DeviceNode OwnerNode { get; }
        object ParameterValue { get; }
        event ParameterValueChangedEventHandler ParameterValueChanged;
        IDeviceValue ProjectValue { get; }
        void SetValue(object val);
        void SetFromAxisValue(ulong val);
        IUserUnit Units { get;}
        bool IsSetToDefault();
    }
}
