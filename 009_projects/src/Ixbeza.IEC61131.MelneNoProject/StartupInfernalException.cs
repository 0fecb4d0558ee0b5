/*
 * Parameterless exception type that adds nothing to Exception beyond its own type.
 */
using System;

namespace Ixbeza.IEC61131.MelneNoProject
{
    public class StartupInfernalException : Exception
    {
        public StartupInfernalException()
            : base()
        {
        }
    }
}
