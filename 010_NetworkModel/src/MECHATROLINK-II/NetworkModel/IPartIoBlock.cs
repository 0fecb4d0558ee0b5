/*
 * Contract for one I/O block of a part, flagged analog or digital and input or output, with a
 * mask, point count, word index and VariablePosition enumerator.
 */
using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel
{
	public interface IPartIoBlock
	{
		string PartNumber { get; }
		/// <summary>
		/// Analog and Input together cover the same four cases as IoType.
		/// </summary>
		bool Analog { get; }
		bool Input { get; }
		ulong Mask { get; }
		int NumberOfPoints { get; }
		int WordIndex { get; }
		IEnumerator<VariablePosition> VariablePositionEnumerator { get; }
	}
}
