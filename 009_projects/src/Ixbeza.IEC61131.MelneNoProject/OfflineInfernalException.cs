/*
 * Exception type that carries no message or data beyond Exception's defaults.
 */
using System;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public class OfflineInfernalException : Exception
    {
        public OfflineInfernalException()
            : base()
        {
        }
    }
}
