using System;

namespace Ixbeza.IEC61131.IdeMotion
{
    /// <summary>
    /// Type of expcetion thrown when an axis is busy and an attempt is made to initialize an IdeRmiManager
    /// </summary>
    public class AxisInUseException : Exception
    {
        /// <summary>
        /// The axis that was in use when the exception was thrown
        /// </summary>
        private string axisName_;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="axisName">the name of the axis that was in use when the exception was thrown</param>
        /// <param name="message">custom error message for the exception thrown</param>
        public AxisInUseException(string axisName, string message)
            : base(message)
        {
            axisName_ = axisName;
        }

        /// <summary>
        /// Gets the name of the axis that was in use when the exception was thrown
        /// </summary>
        public string AxisName
        {
            get { return axisName_; }
        }
    }
}
