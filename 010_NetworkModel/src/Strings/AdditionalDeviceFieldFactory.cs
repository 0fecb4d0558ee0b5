/*
 * Creates additional device fields and returns the interface, so callers never depend on the
 * internal AdditionalDeviceField class.
 */
using System;
using System.Xml.XPath;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.NetworkModel
{
	public static class AdditionalDeviceFieldFactory
	{
		public static IAdditionalDeviceField GetAdditionalField(string name, Type dataType, object value)
		{
			return new AdditionalDeviceField(name, dataType, value);
		}
	}
}
