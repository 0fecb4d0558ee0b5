/*
 * Declares the stored-value contract that ByteDeviceValue implements, a holder for a settable
 * position scale, and the delegate for node parameter change events.
 */
using System.ComponentModel;//For Component

namespace Ixbeza.IEC61131.NetworkModel
{
    public delegate void DeviceNodeParameterChangedEventHandler(object sender, DeviceNodeParameterEventArgs e);

    public interface IFeedbackReceiver
    {
         double PositionScale { get; set; }
    }
    public interface IDeviceValue
    {
         event ParameterValueSetEventHandler ParameterValueChanged;
         object GetValue();
         void SetValue(object val);
         string ToString();
         int CompareTo(object val);

         void SetFromAxisValue(ulong val);
    }
}
