/*
 * Contract pairing an IDigit with a settable byte value and a required flag.
 */
namespace Ixbeza.IEC61131.NetworkModel
{
	public interface IInstanceDigit
	{
		IDigit Digit { get; }
		byte DigitValue { get; set; }
		bool Required { get; set; }
		string DisplayText { get; }
	}
}
