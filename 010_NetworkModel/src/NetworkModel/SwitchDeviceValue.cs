/*
 * Represents a hexadecimal switch parameter built from up to four 4-bit digits, packed into a
 * ulong with index 0 in the lowest nibble. Reads assemble the nibbles, and writes split a value
 * back into them. When the value is required, masked nibbles keep their current content. Every
 * write raises ParameterValueChanged with a flag that tells whether it came from the axis.
 */
namespace Ixbeza.IEC61131.NetworkModel {
    using System;
	using System.Globalization;
    using System.Runtime.CompilerServices;

    internal class SwitchDeviceValue: IDeviceValue {
		private IInstanceDigit[] digits_;
        private ParameterValueSetEventHandler valueChanged_;
        private bool required_;
        private ulong requiredMask_;

		/// <summary>
		/// required_ stays false while the default is loaded, so the default fills every digit; the
		/// mask and per-digit locks are applied only afterwards. Indexes 0 to 3 are read here and
		/// elsewhere, so the array needs at least four entries.
		/// </summary>
		public SwitchDeviceValue(IInstanceDigit[] digits, bool required, ulong mask, string defaultVal){
			digits_ = digits;
            this.required_ = false;
            SetFromAxisValue(UInt64.Parse(defaultVal, NumberStyles.HexNumber));
			this.required_ = required;
			requiredMask_ = mask;
			if(this.required_){
				for(int i = 0; i < 4; i++){
					// A digit is locked only if its whole nibble is set in the mask; e.g. mask
					// 0x00F0 locks index 1 alone.
					if((digits_[i] != null) && ((int) mask >> 4*i & 0xF) == 0xF){
						digits_[i].Required = true;
					}
				}
			}
		}

		public object GetValue() {
			ulong val = 0;
			for(int i = 0; i < 4; i++){
				if(digits_[i] != null){
					// Null digits contribute 0. Example: digits 3, 0, A, 1 at indexes 0 to 3 give
					// 0x1A03.
					val = val | ((digits_[i].DigitValue & 0xFUL) << i*4);
				}
			}
			return val;
		}
		/// <summary>
		/// Strings are parsed as hex without a 0x prefix; other values go through Convert.ToUInt64.
		/// The event is raised with FromAxis false.
		/// </summary>
		public void SetValue(object val) {
            if (val is string) {
                string valHexString = (string) val;
                WriteValue(UInt64.Parse(valHexString, NumberStyles.HexNumber));
            } else {
                WriteValue(Convert.ToUInt64(val));
            }
            if (valueChanged_ != null) {
                valueChanged_(this, new ParameterValueSetEventArgs(false));
            }
		}

		/// <summary>
		/// Orders by packed value; any argument that is not a SwitchDeviceValue throws
		/// ArgumentException.
		/// </summary>
		public int CompareTo(object obj) {
			if(!(obj is SwitchDeviceValue)){
				throw new ArgumentException("SwitchDevice.CompareTo", "SwitchDevice.CompareTo");
			}
			ulong value1 = (ulong) this.GetValue();
			ulong value2 = (ulong) ((SwitchDeviceValue) obj).GetValue();
			return value1.CompareTo(value2);
		}

		public override string ToString() {
			ulong val = (ulong) this.GetValue();
			// At least four uppercase hex digits, e.g. 0x1A03 gives 1A03 and 0xF gives 000F.
			return String.Format ("{0:X4}", val);
		}

		public void SetFromAxisValue(ulong val){
			WriteValue(val);
            if (valueChanged_ != null) {
                valueChanged_(this, new ParameterValueSetEventArgs(true));
            }

		}

		/// <summary>
		/// Example with mask 0x00F0, current value 0x1234 and request 0xABCD: the kept 0x0030
		/// combined with 0xAB0D gives 0xAB3D. The locked InstanceDigit also ignores its own write.
		/// </summary>
		private void WriteValue(ulong val){
			if(this.required_){
				ulong currentValue = (ulong) this.GetValue();
				ulong currentRequiredValues = currentValue & this.requiredMask_;
				ulong requestedNonRequiredValues = val & ~this.requiredMask_;

				val = currentRequiredValues | requestedNonRequiredValues;
			}

			for(int i = 0; i < 4; i++) {
				if(digits_[i] != null) {
					digits_[i].DigitValue = (byte) ((val >> 4*i) & 0xFUL);
				}
			}
		}
		/// <summary>
		/// Compares the masks, array lengths and each digit position pairwise; a null digit equals
		/// only a null digit.
		/// </summary>
		public override bool Equals(object obj) {
			if(!(obj is SwitchDeviceValue)){
				return false;
			}
			SwitchDeviceValue other = (SwitchDeviceValue) obj;
			bool result = this.requiredMask_.Equals(other.requiredMask_);
			result = result && this.digits_.Length.Equals(other.digits_.Length);
			if(result){
				for(int i = 0; i < digits_.Length; i++){
					if((digits_[i] != null) && (other.digits_[i] != null)){
						if(!digits_[i].Equals(other.digits_[i])){
							result = false;
						}
					}
					else if((digits_[i] != null) || (other.digits_[i] != null))
						result = false;
				}
			}
			return result;
		}
        public event ParameterValueSetEventHandler ParameterValueChanged {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                this.valueChanged_ = (ParameterValueSetEventHandler) Delegate.Combine(this.valueChanged_, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                this.valueChanged_ = (ParameterValueSetEventHandler) Delegate.Remove(this.valueChanged_, value);
            }
        }
		/// <summary>
		/// Uses only the mask, which Equals also compares, so equal values get equal hashes.
		/// </summary>
		public override int GetHashCode() {
			return 29 + 17 * requiredMask_.GetHashCode();
		}

	}
	/// <summary>
	/// FromAxis is true when raised from SetFromAxisValue and false when raised from SetValue.
	/// </summary>
	public class ParameterValueSetEventArgs {
		private bool fromAxis_;
        public ParameterValueSetEventArgs(bool fromAxis) {
            this.fromAxis_ = fromAxis;
        }
		public bool FromAxis{
			get{
				return fromAxis_;
			}
		}
	}
}
