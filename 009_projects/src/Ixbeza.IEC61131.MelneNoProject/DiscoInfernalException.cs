/*
 * Message-less exception that DiscoValidator throws when it cannot create its hardware reader.
 */
using System;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public class DiscoInfernalException : Exception
    {
        public DiscoInfernalException()
            : base()
        {
        }
    }
}
