/*
 * Read-only contract for a device parameter: its type, default, range, read and write levels,
 * switch, and three IRmiCall descriptors for getting, setting temporarily and setting permanently.
 * It also carries XML file and XPath details and a required value with its mask.
 */
using System;

namespace Ixbeza.IEC61131.NetworkModel
{
	public interface IParameter
	{
		/// <summary>
		/// CompareTo, Equals and GetHashCode are redeclared so that code holding only the interface
		/// can sort and compare parameters.
		/// </summary>
		int CompareTo(object obj);
		ControlType CtrlType { get; }
		string DataType { get; }
		string DefaultValue { get; }
		string Description { get; }
		bool Equals(object obj);
		int GetHashCode();
		string HelpString { get; }
		ISwitch MechatrolinkSwitch { get; }
		string MinimumFirmwareVersion { get; }
		string Name { get; }
		ulong ParameterId { get; }
		string PartNumber { get; }
		string PropertyNumber { get; }
		int RequireReadLevel { get; }
		bool RequiresPowerCycle { get; }
		int RequireWriteLevel { get; }
		IRmiCall RmiGetCall { get; }
		IRmiCall RmiSetPermanentCall { get; }
		IRmiCall RmiSetTemporaryCall { get; }
		int Size { get; }
		IRange Range { get; }
		int UnitType { get; }
		bool RequiredValue { get; }
		ulong RequiredValueMask { get; }
		bool ReadBeforeForcing { get; }
		string XmlFileName { get; }
		string XPath { get; }
		bool IsXmlFileParam { get; }
		bool IsPn { get; }
	}
}
