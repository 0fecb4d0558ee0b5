/*
 * Contract for a value range with string Min and Max and a user-unit conversion flag.
 */
namespace Ixbeza.IEC61131.NetworkModel
{
	public interface IRange
	{
		string Description { get; }
		string Max { get; }
		string Min { get; }
		bool ConvertToUserUnits { get; }
	}
}
