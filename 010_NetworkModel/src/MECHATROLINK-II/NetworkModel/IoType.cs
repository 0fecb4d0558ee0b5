/*
 * Lists the four I/O kinds: digital or analog, input or output.
 */
namespace Ixbeza.IEC61131.NetworkModel
{
	public enum IoType
	{
		/// <summary>
		/// Values start at zero in declaration order, so reordering changes any stored numeric
		/// values.
		/// </summary>
		DigitalInput,
		DigitalOutput,
		AnalogInput,
		AnalogOutput
	}
}
