/*
 * Carries no message or data of its own; only its type signals failure.
 */
using System;

namespace Ixbeza.IEC61131.IdeUtil
{
    public class UnableToConnectToMultiprogException : System.Exception
    {
        public UnableToConnectToMultiprogException() : base()
        {
        }
    }
}
