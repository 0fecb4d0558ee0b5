using System;
using Ixbeza.IEC61131.IdeUtil;
using Ixbeza.IEC61131.RemoteProject;
using System.Data.SqlServerCe;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// Utility functions for network model 
    /// </summary>
    static class NetworkModelUtilities
    {
        /// <summary>
        /// Returns the lower nibble of the byte as a digit 0-9 A-F
        /// </summary>
        /// <param name="twoDigits">The two digits.</param>
        /// <returns></returns>
        public static char LowerNibbleAsHexChar(byte twoDigits)
        {
            byte lowerBits = (byte)(twoDigits & 0x0F);
            return NibbleAsChar(lowerBits);
        }

        /// <summary>
        /// Returns the upper nibble of the byte as a digit 0-9 A-F
        /// </summary>
        /// <param name="twoDigits">The two digits.</param>
        /// <returns></returns>
        public static char UpperNibbleAsHexChar(byte twoDigits)
        {
            byte upperBits = (byte)((twoDigits & 0xF0) / 16);
            return NibbleAsChar(upperBits);
        }
        
        /// <summary>
        /// Convert a nibble to a hex char
        /// </summary>
        /// <param name="singleDigit"></param>
        /// <returns></returns>
        static private char NibbleAsChar(byte singleDigit)
        {
            if (singleDigit < 10)
            {
                return (char)('0' + singleDigit);
            }

            short comparisionInt = (short)(singleDigit - 10);
            char beginningCharacter = 'A';
            comparisionInt = (short)((short)beginningCharacter + comparisionInt);
            return (char)(comparisionInt);
        }
    }
}
