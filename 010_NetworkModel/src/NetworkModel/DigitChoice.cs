/*
 * Holds one selectable digit choice: an index, a byte value and trimmed display text, with
 * ordering against a bare index and equality over all three fields.
 */
using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    class DigitChoice : IComparable<Int32>, IDigitChoice
    {
        private Int32 choiceIndex_;
        private Byte choiceValue_;
        private String displayText_;

        public DigitChoice(Int32 choiceIndex, Int16 choiceValue, String displayText)
        {
            choiceIndex_ = choiceIndex;
            // Convert.ToByte throws OverflowException for values outside 0-255, such as -1 or 300.
            choiceValue_ = Convert.ToByte(choiceValue);
            if (displayText == null)
            {
                // A null text becomes empty, so DisplayText is never null and Equals can call it
                // safely.
                displayText = "";
            }
            displayText_ = displayText.Trim();
        }
        public Int32 ChoiceIndex
        {
            get { return choiceIndex_; }
        }

        public Byte ChoiceValue
        {
            get { return choiceValue_; }
        }

        public String DisplayText
        {
            get { return displayText_; }
        }

        public Int32 CompareTo(Int32 obj)
        {
            // Orders by index only, e.g. index 2 against 5 gives a negative result.
            return choiceIndex_.CompareTo(obj);
        }
        public override bool Equals(object obj)
        {
            if (!(obj is DigitChoice))
            {
                return false;
            }
            DigitChoice digitChoice = (DigitChoice)obj;

            if (digitChoice.ChoiceValue.Equals(choiceValue_)
                && digitChoice.ChoiceIndex.Equals(choiceIndex_)
                && digitChoice.DisplayText.Equals(displayText_))
            {
                return true;
            }
            return false;
        }
        public override int GetHashCode()
        {
            // Hashing only the value stays consistent with Equals, since equal choices share a
            // value.
            return choiceValue_.GetHashCode();
        }
    }
}
