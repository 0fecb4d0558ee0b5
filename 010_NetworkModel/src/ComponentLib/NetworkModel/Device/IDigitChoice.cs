/*
 * Describes one selectable option of a digit through its index, byte value, display text and
 * comparison members.
 */
using System.ComponentModel;//For Component

namespace Ixbeza.IEC61131.NetworkModel
{
    public interface IDigitChoice
    {
        int ChoiceIndex
        {
            get;
        }
        byte ChoiceValue
        {
            get;
        }
        int CompareTo(int obj);
        string DisplayText
        {
            get;
        }
        bool Equals(object obj);
    }
}
