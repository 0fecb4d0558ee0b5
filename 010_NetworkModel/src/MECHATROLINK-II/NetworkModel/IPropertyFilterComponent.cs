/*
 * Contract that returns a PropertyAvailability for a given device instance parameter.
 */
namespace Ixbeza.IEC61131.NetworkModel
{
	public interface IPropertyFilterComponent
	{
		PropertyAvailability GetPropertyAvailbility(IDeviceInstanceParameter property);
	}
}
