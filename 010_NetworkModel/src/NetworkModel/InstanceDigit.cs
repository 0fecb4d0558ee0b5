/*
 * Holds the current byte value of one digit described by an IDigit and turns that value into
 * display text through the digit's choices.
 */
namespace Ixbeza.IEC61131.NetworkModel {

	using System;

	internal class InstanceDigit: IInstanceDigit {
		private IDigit digit_;
		private byte value_;
		private bool required_;
		public InstanceDigit(IDigit digit){
			digit_ = digit;
		}

		public IDigit Digit {
			get {
				return digit_;
			}
		}

/// <remarks>
/// Currently, a parameter is settable only if
/// it is not a required parameter.
/// </remarks>
		public byte DigitValue{
			get{
				return value_;
			}
			// While Required is true, writes are silently ignored, so the value in place when
			// Required was set stays locked.
			set {
				if(!required_){
					value_ = value;
				}
			}
		}
		public bool Required{
			get{
				return required_;
			}
			set{
				required_ =  value;
			}
		}

		/// <summary>
		/// Uses the matching choice's text if there is one. Otherwise it formats an unknown-choice
		/// message when the digit defines any choices, or a reserved message when it defines none;
		/// both messages receive the raw byte.
		/// </summary>
		public string DisplayText {
			get {
				IDigitChoice choice = digit_.GetChoice(value_);
				if(choice != null){
					return choice.DisplayText;
				}
				else if(digit_.Choices.Count > 0){
					return string.Format(NetworkModelStrings.UnknownChoiceValue, value_);
				}
				return string.Format(NetworkModelStrings.ReservedDoNotChange, value_);
			}
		}
		public override string ToString() {
			return DisplayText;
		}
		/// <summary>
		/// Compares the digit and the value but not Required.
		/// </summary>
		public override bool Equals(object obj) {
			if(!(obj is InstanceDigit)){
				return false;
			}
			InstanceDigit other = (InstanceDigit) obj;
			return digit_.Equals(other.Digit) && value_.Equals(other.DigitValue);
		}
		public override int GetHashCode() {
			return (digit_ == null ? 0 : digit_.GetHashCode()) ^ value_.GetHashCode();
		}
	}
}
