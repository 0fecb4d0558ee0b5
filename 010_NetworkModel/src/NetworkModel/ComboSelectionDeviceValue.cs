/*
 * Stores a combo-box selection as an integer index and raises ParameterValueChanged whenever it is
 * set, flagging whether the change came from an axis. Int and string inputs are converted with
 * Convert.ToInt32, and any other type throws ArgumentException.
 */
using System;
using System.Text;
using Ixbeza.IEC61131.IdeUtil;

namespace Ixbeza.IEC61131.NetworkModel {
	internal class ComboSelectionDeviceValue : IDeviceValue {
		public event ParameterValueSetEventHandler ParameterValueChanged;
		public event ParameterValueSetEventHandler ParameterValueChangedFromAxis;
		private int index_;
		private bool required_ = false;

		public ComboSelectionDeviceValue(Boolean required, string defaultVal) {
			// SetValue runs before required_ is assigned, so the default is always applied. After
			// construction, a required value silently ignores every SetValue.
			SetValue(defaultVal);
			required_ = required;
		}

		public object GetValue() {
			return index_;
		}

		public void SetValue(object val) {
			SetValue(val, false);
		}

		private void SetValue(object val, bool fromAxis) {
			if (!required_) {
				if (val is int || val is string) {
					index_ = Convert.ToInt32(val);
				} else {
					throw new ArgumentException();
				}
				if (this.ParameterValueChanged != null) {
					ParameterValueChanged(this, new ParameterValueSetEventArgs(fromAxis));
				}
			}
		}

		public int CompareTo(object obj) {
			if (obj is int) {
				return index_.CompareTo(Convert.ToInt32(obj));
			} else if (obj is ComboSelectionDeviceValue) {
				return index_.CompareTo((Int32)((ComboSelectionDeviceValue)obj).GetValue());
			}
			throw new ArgumentException();
		}

		public override string ToString() {
			return index_.ToString();
		}

		public void SetFromAxisValue(ulong val) {
			// Keeps the first four bytes of the ulong in platform byte order. On little-endian
			// hardware that is the low 32 bits, so 0x100000005 becomes 5.
			byte[] bA = System.BitConverter.GetBytes(val);
			SetValue(System.BitConverter.ToInt32(bA, 0), true);
		}

		public override bool Equals(object obj) {
			if ((obj is ComboSelectionDeviceValue) == false) {
				return false;
			}

			ComboSelectionDeviceValue compareComboValue = (ComboSelectionDeviceValue)obj;			 
			return index_.Equals(compareComboValue.index_);
		}

		public override int GetHashCode() {
			int hash = 29;
			hash = hash + 17 * index_.GetHashCode();
			return hash;
		}
	}    
}
