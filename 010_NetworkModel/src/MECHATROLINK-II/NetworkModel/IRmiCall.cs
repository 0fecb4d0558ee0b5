/*
 * Contract that describes a remote method call. It gives the namespace, class and method names in
 * short and fully qualified form, its IRmiParameter list and its return Type.
 */
using System;
using System.Collections.Generic;

namespace Ixbeza.IEC61131.NetworkModel
{
	public interface IRmiCall
	{
		string FullyQualifiedClassName { get; }
		string FullyQualifiedMethodName { get; }
		List<IRmiParameter> Parameters { get; }
		Type ReturnType { get; }
		string RmiClass { get; }
		string RmiMethodName { get; }
		string RmiNamespace { get; }
	}
}
