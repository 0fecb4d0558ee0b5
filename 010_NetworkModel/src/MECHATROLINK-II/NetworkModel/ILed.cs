/*
 * Read-only contract for an LED entry: its name, description, part number, red flag and a ulong
 * mask.
 */
namespace Ixbeza.IEC61131.NetworkModel
{
	public interface ILed
	{
		string Description { get; }
		string Name { get; }
		string PartNumber { get; }
		bool Red { get; }
		ulong Mask { get; }
	}
}
