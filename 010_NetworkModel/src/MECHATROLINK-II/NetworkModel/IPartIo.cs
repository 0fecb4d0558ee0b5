/*
 * Contract for a part's I/O layout: input and output block sizes, counts of additional configured
 * blocks, and an enumerator over its IPartIoBlock entries.
 */
using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel
{
	public interface IPartIo
	{
		IEnumerator<IPartIoBlock> GetPartIoBlocks();
		int AdditionalConfiguredInputBlocks { get; }
		int AdditionalConfiguredOutputBlocks { get; }
		int InBlockSize { get; }
		int OutBlockSize { get; }
	}
}
