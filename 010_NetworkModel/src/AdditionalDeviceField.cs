/*
 * Defines a named field holding an untyped value and a declared Type. Callers see it only through
 * the interface, and the concrete class is internal, so it is created through
 * AdditionalDeviceFieldFactory.
 */
using System;
using System.Xml.XPath;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.NetworkModel
{
	public interface IAdditionalDeviceField
	{
		string Name
		{
			get;
			set;
		}

		object Value
		{
			get;
			set;
		}

		Type DataType
		{
			get;
		}
	}

	class AdditionalDeviceField : IAdditionalDeviceField
	{
		#region IAdditionalDeviceField Members

		public string Name
		{
			get{ return name_;}
			set{ name_ = value;}
		}

		public object Value
		{
			get{ return value_;}
			set{ value_ = value;}
		}

		public Type DataType
		{
			get { return dataType_; }
		}

		#endregion

		private string name_;
		private Type dataType_;
		private object value_;

		/// <summary>
		/// DataType can be set only here, so later Value assignments leave it unchanged.
		/// </summary>
		public AdditionalDeviceField(string name, Type dataType, object value)
		{
			name_ = name;
			dataType_ = dataType;
			value_ = value;
		}
	}
}
