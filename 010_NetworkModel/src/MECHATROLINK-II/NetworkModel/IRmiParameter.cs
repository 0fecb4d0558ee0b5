/*
 * Contract for one IRmiCall parameter: name, index, size, data Type, ValueField string and
 * ValueObject Type.
 */
using System;

namespace Ixbeza.IEC61131.NetworkModel
{
	public interface IRmiParameter
	{
		Type DataType { get; }
		int Index { get; }
		string Name { get; }
		int Size { get; }
		string ValueField { get; }
		Type ValueObject { get; }
	}
}
