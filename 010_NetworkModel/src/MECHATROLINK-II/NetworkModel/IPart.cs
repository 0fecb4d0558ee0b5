/*
 * Contract for a catalog part: identity strings, minimum firmware, and enumerators over its LEDs,
 * parameters and I/O blocks. It also offers an indexer that looks up an IParameter by string key.
 */
using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel
{
	public interface IPart
	{
		int CompareTo(object obj);
		string Description { get; }
		string DeviceType { get; }
		bool Equals(object obj);
		int GetHashCode();
		/// <summary>
		/// Enumerators are exposed as properties, so whether each read gives a fresh enumerator is
		/// up to the implementation.
		/// </summary>
		IEnumerator<ILed> LedEnumerator { get; }
		string Manufacturer { get; }
		string Name { get; }
		IEnumerator<IParameter> ParameterEnumerator { get; }
		string PartNumber { get; }
		Ixbeza.IEC61131.IdeUtil.ProductVersion MinFirmwareRequired { get; }
		IParameter this[string key] { get; }
		string ToString();
		/// <summary>
		/// I/O blocks can be reached both here and through Io.GetPartIoBlocks.
		/// </summary>
		IEnumerator<IPartIoBlock> IoBlockEnumerator { get; }
		IPartIo Io { get; }
		bool HasProperty(string propNum);
	}
}
