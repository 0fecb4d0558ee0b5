/*
 * Describes one Modbus data block: I/O group, comment, function code, unit, starting address, item
 * count and id, all set through properties. Equals and GetHashCode both cover all seven fields.
 */
using System;
using Ixbeza.IEC61131.NetworkModel;

namespace Ixbeza.IEC61131.NetworkModel
{
	public class ModbusDataBlock : IDeviceIoBlock
	{
		private string ioGroup_;
		private string comment_;
		private ModbusFunctionCode functionCode_;
		private UInt16 unit_;
		private UInt16 startingAddress_;
		private UInt16 numberOfItems_;
		private UInt64 id_;
		
		public ModbusDataBlock()
		{
			// Both strings start empty and their setters map null to empty and trim, so they are
			// never null and Equals and GetHashCode call them without checks.
			ioGroup_ = "";
			comment_ = "";
		}

		public string IoGroup
		{
			get
			{
				return ioGroup_;
			}
			set
			{
				if (value == null)
				{
					ioGroup_ = "";
					return;
				}
				ioGroup_ = value.Trim();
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
				if (value == null)
				{
					comment_ = "";
					return;
				}
				comment_ = value.Trim();
			}
		}

		public ModbusFunctionCode FunctionCode
		{
			get
			{
				return functionCode_;
			}
			set
			{
				functionCode_ = value;
			}
		}

		public UInt16 Unit
		{
			get
			{
				return unit_;
			}
			set
			{
				unit_ = value;
			}
		}

		public UInt16 NumberOfItems
		{
			get
			{
				return numberOfItems_;
			}
			set
			{
				numberOfItems_ = value;
			}
		}

		public UInt16 StartingAddress
		{
			get
			{
				return startingAddress_;
			}
			set
			{
				startingAddress_ = value;
			}
		}

		public UInt64 Id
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

		public override bool Equals(object obj)
		{
			if (!(obj is ModbusDataBlock))
				return false;

			ModbusDataBlock mdb = (ModbusDataBlock)obj;

			// The other block's values are read through its properties, so the comparison sees the
			// same trimmed strings.
			return (ioGroup_.Equals(mdb.IoGroup)) &&
						   (startingAddress_.Equals(mdb.StartingAddress)) &&
						   (numberOfItems_.Equals(mdb.NumberOfItems)) &&
						   (unit_.Equals(mdb.Unit)) &&
						   (functionCode_.Equals(mdb.FunctionCode)) &&
						   (comment_.Equals(mdb.Comment)) &&
						   (id_.Equals(mdb.Id));
		}

		public override int GetHashCode()
		{
			// Each field's hash is multiplied by 17 and added onto 29, covering the same fields
			// Equals compares.
			return 29 + ioGroup_.GetHashCode() * 17 +
						startingAddress_.GetHashCode() * 17 +
						numberOfItems_.GetHashCode() * 17 +
						unit_.GetHashCode() * 17 +
						functionCode_.GetHashCode() * 17 +
						comment_.GetHashCode() * 17 +
						id_.GetHashCode() * 17;
		}
	}
}
