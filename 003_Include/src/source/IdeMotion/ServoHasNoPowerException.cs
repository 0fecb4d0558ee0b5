/*
 * Thrown when an axis reports no power, and it keeps the axis name.
 */
using System;

namespace Ixbeza.IEC61131.IdeMotion
{
    public class ServoHasNoPowerException : Exception
    {
        private string axisName_;
        public ServoHasNoPowerException(string axisName)
        {
            axisName_ = axisName;
        }
    }
}
