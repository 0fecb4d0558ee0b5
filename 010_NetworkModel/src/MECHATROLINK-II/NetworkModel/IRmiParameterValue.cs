/*
 * Contract pairing an IRmiParameter with the object value supplied for it.
 */
namespace Ixbeza.IEC61131.NetworkModel
{
	public interface IRmiParameterValue
	{
		IRmiParameter Parameter { get; }
		object Value { get; }
	}
}
