/*
 * Contract for turning raw values into user-unit text or numbers, with a conversion factor,
 * resolution, a string indexer and index-based display text.
 */
namespace Ixbeza.IEC61131.NetworkModel
{
	public interface IUserUnit
	{
		string this[string propValue] { get; }
		double ConversionFactor { get; }
		int Resolution { get; }
		string ControlPropertyNumber { get; }
		int UnitType { get; }
		/// <summary>
		/// ConvertValue and ConvertValueAsDouble take the same double; one returns text, the other
		/// a number.
		/// </summary>
		string ConvertValue(double value);
		double ConvertValueAsDouble(double value);
		string GetValue(object value);
		string GetDisplayText(int index);
	}
}
