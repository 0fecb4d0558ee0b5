using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel
{
	public interface ISwitch
	{
		IEnumerator<IDigit> GetEnumerator();
		byte[] GetWord();
	}
}
