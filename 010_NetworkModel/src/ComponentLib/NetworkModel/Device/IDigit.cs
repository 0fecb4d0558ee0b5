/*
 * Describes one named digit of a parameter: its start bit and length, the levels needed to read
 * and write it, and its list of choices, which can be looked up by text or by byte value.
 */
using System.Collections.Generic;
using System.ComponentModel;//For Component

namespace Ixbeza.IEC61131.NetworkModel
{
    public interface IDigit
    {
        List<IDigitChoice> Choices
        {
            get;
        }
        string Description
        {
            get;
        }
        int DigitId
        {
            get;
        }
        int RequiredReadLevel
        {
            get;
        }
        int RequiredWriteLevel
        {
            get;
        }
        IDigitChoice GetChoice(string val);
        IDigitChoice GetChoice(byte val);
        int Length
        {
            get;
        }
        string Name
        {
            get;
        }
        int StartBit
        {
            get;
        }
    }
}
