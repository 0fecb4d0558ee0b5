/*
 * Contract for a switch that enumerates IDigit items and returns a byte array word.
 */
using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel
{
	public interface ISwitch : IEnumerable<IDigit>
	{
		/// <summary>
		/// This redeclares the enumerator inherited from IEnumerable&lt;IDigit&gt;, and one public
		/// implementation satisfies both.
		/// </summary>
		IEnumerator<IDigit> GetEnumerator();
		byte[] GetWord();
	}
}
