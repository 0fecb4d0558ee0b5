/*
 * An immutable description of an LED on a part: a colour flag, name, description, part number and
 * bit mask. The part number is required and must be non-empty after trimming. Name and description
 * default to empty strings.
 */
using System;
using System.Data.SqlServerCe;

namespace Ixbeza.IEC61131.NetworkModel {
    internal class Led : ILed {
        private bool red_;
        private string name_;
        private string description_;
        private string partNumber_;
        private ulong mask_;

        public Led(bool red, string name, string description, string partNumber, ulong mask) {
            red_ = red;
            // The null check comes before Trim, which would otherwise throw
            // NullReferenceException. A part number of only whitespace is rejected by the
            // empty-string test after trimming.
            if (partNumber == null) {
                throw new ArgumentNullException("Part # cannot be null.");
            }
            partNumber_ = partNumber.Trim();
            if (partNumber_ == "") {
                throw new ArgumentException("Part # cannot be an empty string.");
            }
            if (description == null) {
                description = "";
            }
            if (name == null) {
                name = "";
            }
            description_ = description.Trim();
            name_ = name.Trim();
            mask_ = mask;
        }

        public string PartNumber {
            get { return partNumber_; }
        }

        public string Description {
            get { return description_; }
        }

        public string Name {
            get { return name_; }
        }

        public bool Red {
            get { return red_; }
        }

        public ulong Mask {
            get { return mask_; }
        }

        public override bool Equals(object obj) {
            if ((obj is Led) == false) {
                return false;
            }

            Led compareLed = (Led)obj;
            // The mask is not compared, so two LEDs that differ only in mask are equal.
            return (red_.Equals(compareLed.Red) && name_.Equals(compareLed.Name) && description_.Equals(compareLed.Description) && partNumber_.Equals(compareLed.PartNumber));
        }

        public override int GetHashCode() {
            // Built from the same four fields that Equals compares, so equal LEDs hash alike.
            int hash = 29;
            hash += partNumber_.GetHashCode() * 17;
            hash += name_.GetHashCode() * 17;
            hash += red_.GetHashCode() * 17;
            hash += description_.GetHashCode() * 17;
            return hash;
        }
    }
}
