/*
 * Stores the network settings of a device: an IP address, a status variable name and value, an id,
 * a comment and a Modbus update rate. The setters normalize their input, and Equals compares every
 * field but accepts only an object of exactly the same runtime type.
 */
using System;
using System.Net;
using System.Xml.Schema;
using System.Xml.XPath;
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.NetworkModel
{
	//Ethernet settings and modbus tcp settings
	public class DeviceNetworkIo
	{
		protected IPAddress ipAddress_;
		protected string statusVariable_;
		protected string value_;
		protected string comment_;
		protected UInt16 id_;
		protected UInt64 modbusUpdateRate_;

		public DeviceNetworkIo()
		{
			// New instances start from a fixed default address, and the IpAddress setter falls
			// back to the same one, so the address is never null.
			ipAddress_ = new IPAddress(new byte[] { 0xC0, 0xA8, 0x01, 0x01 });
		}

		public IPAddress IpAddress
		{
			get
			{
				return ipAddress_;
			}
			set
			{
				if (value == null)
				{
					ipAddress_ = new IPAddress(new byte[] { 0xC0, 0xA8, 0x01, 0x01 });
				}
				else
				{
					ipAddress_ = value;
				}
			}
		}

		public string StatusVariable
		{
			get
			{
				return statusVariable_;
			}
			set
			{
				// Null becomes empty and other names are trimmed; until the setter is called the
				// field is still null, which Equals allows for.
				if (value == null)
				{
					statusVariable_ = "";
				}
				else
				{
					statusVariable_ = value.Trim();
				}
			}
		}

		public string StatusVariableValue
		{
			get
			{
				return value_;
			}

			set
			{
				if (value == null)
				{
					value_ = "";
				}
				else
				{
					value_ = value.Trim();
				}
			}
		}

		public UInt16 Id
		{
			get
			{
				return id_;
			}
			set
			{
				id_ = value;
			}
		}

		public string Comment
		{
			get
			{
				return comment_;
			}
			set
			{
				// The comment is stored as given, null included.
				comment_ = value;
			}
		}

		public UInt64 ModbusUpdateRate
		{
			get
			{
				return modbusUpdateRate_;
			}

			set
			{
				modbusUpdateRate_ = value;
			}
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			bool isEqual = true;

			// GetType is compared rather than using is, so a derived instance never equals a base
			// one.
			if (obj.GetType().Equals(this.GetType()))
			{
				DeviceNetworkIo cmp = (DeviceNetworkIo)obj;
				// A null field on this side matches only a null on the other side; a non-null
				// field uses its own Equals, which is false against null.
				if (ipAddress_ == null)
				{
					if (cmp.IpAddress != null)
					{
						return false;
					}
				}
				else
				{
					isEqual &= ipAddress_.Equals(cmp.IpAddress);
				}

				if (statusVariable_ == null)
				{
					if (cmp.StatusVariable != null)
					{
						return false;
					}
				}
				else
				{
					isEqual &= statusVariable_.Equals(cmp.StatusVariable);
				}

				if (value_ == null)
				{
					if (cmp.StatusVariableValue != null)
					{
						return false;
					}
				}
				else
				{
					isEqual &= value_.Equals(cmp.StatusVariableValue);
				}

				if (comment_ == null)
				{
					if (cmp.Comment != null)
					{
						return false;
					}
				}
				else
				{
					isEqual &= comment_.Equals(cmp.Comment);
				}

				isEqual &= (id_.Equals(cmp.Id)) &&
						(modbusUpdateRate_.Equals(cmp.ModbusUpdateRate));

				return isEqual;
			}

			return false;
		}
	}
}
