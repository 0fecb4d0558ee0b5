using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// A simple exception raised for device node errors
    /// </summary>
    public class DeviceNodeException : Exception
    {
        /// <summary>
        /// Constructs a new generic library exception
        /// </summary>
        /// <param name="message">The message that is placed
        /// in the exception</param>
        public DeviceNodeException(String message)
            : base(message)
        {
        }
    }
}
