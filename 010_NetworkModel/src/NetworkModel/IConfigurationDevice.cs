namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// IConfigurationDevice defines an interface to a device
    /// which may be configured with another device's Parameters or Led's
    /// </summary>
    public interface IConfigurationDevice: IDevice, IConfigurationLed, IConfigurationParameter
    {       
    }
}
