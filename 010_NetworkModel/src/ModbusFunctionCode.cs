/*
 * Immutable description of a Modbus function code: the numeric code, a firmware name, the allowed
 * item range and whether it reads input. The four-argument constructor passes a minimum of 1 to
 * the full one, which checks its arguments.
 */
using Ixbeza.IEC61131.NetworkModel;
using Ixbeza.IEC61131.IdeUtil;
using System;

namespace Ixbeza.IEC61131.NetworkModel
{
	public class ModbusFunctionCode
	{
		private int code_;
		private string firmwareName_;
		private UInt16 maxItems_;
		private UInt16 minItems_;
		private bool input_;

		public ModbusFunctionCode(int code, string firmwareName, UInt16 maxItems, bool input) : this(code, firmwareName, 1, maxItems, input){}

		public ModbusFunctionCode(int code, string firmwareName, UInt16 minItems, UInt16 maxItems, bool input)
		{
			code_ = code;
			maxItems_ = maxItems;

			// Codes below 1 are rejected with ArgumentException.
			if (code_ < 1)
			{
				throw new ArgumentException("Code must be Greater than 0.");
			}

			// A null name is stored as empty and other names are trimmed, so FirmwareName is never
			// null.
			if (firmwareName == null)
			{
				firmwareName = "";
			}

			firmwareName_ = firmwareName.Trim();
			input_ = input;

			// minItems is unsigned, so this rejects only 0; for example (3, name, 125, true) gives
			// an item range of 1 to 125.
			if (minItems < 1)
			{
				throw new ArgumentException("Min Items must be Greater than 0.");
			}

			minItems_ = minItems;
		}
		
		public int Code
		{
			get
			{
				return code_;
			}
		}

		public UInt16 MaxItems
		{
			get
			{
				return maxItems_;
			}
		}

		public UInt16 MinItems
		{
			get
			{
				return minItems_;
			}
		}

		public string FirmwareName
		{
			get
			{
				return firmwareName_;
			}
		}

		public bool Input
		{
			get
			{
				return input_;
			}
		}

		public override bool Equals(object obj)
		{
			if (!(obj is ModbusFunctionCode))
				return false;

			ModbusFunctionCode tmp = (ModbusFunctionCode)obj;

			return (code_.Equals(tmp.Code)) &&
						   (input_.Equals(tmp.Input)) &&
						   (firmwareName_.Equals(tmp.FirmwareName)) &&
						   (minItems_.Equals(tmp.MinItems)) &&
						   (maxItems_.Equals(tmp.MaxItems));
		}

		public override int GetHashCode()
		{
			return 29 + code_.GetHashCode() * 17 +
						input_.GetHashCode() * 17 +
						firmwareName_.GetHashCode() * 17 +
						minItems_.GetHashCode() * 17 +
						maxItems_.GetHashCode() * 17;
		}
	}
}
