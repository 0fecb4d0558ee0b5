/*
 * Holds one option of a parameter combo list: its index, stored value and trimmed display text. It
 * also holds an optional control property number and value, both of which default to the string
 * "-1".
 */
using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    public class ParameterComboValue
    {
        int index_;
        string value_;
        string displayText_;
        string controlPropNum_ = "-1";
        string controlPropVal_ = "-1";

        /// <summary>
        /// Runs the three-argument constructor first, then replaces the "-1" defaults.
        /// </summary>
        public ParameterComboValue(int index, string value, string displayText, string controlPropNum, string controlPropVal)
            : this (index, value, displayText)
        {
            controlPropNum_ = controlPropNum;
            controlPropVal_ = controlPropVal;
        }

        public ParameterComboValue(int index, string value, string displayText)
        {
            index_ = index;
            value_ = value;
            // Trim needs non-null display text; a null value throws NullReferenceException here.
            displayText_ = displayText.Trim();
        }

        /// <summary>
        /// Returns the trimmed display text, or an empty string when that text is null.
        /// </summary>
        public override string ToString()
        {
            if (displayText_ != null)
                return displayText_;
            return "";
        }

        public string DisplayText
        {
            get
            {
                return displayText_;
            }
        }

        public int Index
        {
            get
            {
                return index_;
            }
        }

        public string Value
        {
            get
            {
                return value_;
            }
        }

        public string ControlPropNum
        {
            get
            {
                return controlPropNum_;
            }
        }

        public string ControlValue
        {
            get
            {
                return controlPropVal_;
            }
        }
    }
}
