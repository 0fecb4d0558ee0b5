using System;

namespace Ixbeza.IEC61131.NetworkModel
{
    /// <summary>
    /// A simple exception raised for Mechatrolink errors
    /// </summary>
    public class MechatrolinkException : Exception
    {
        /// <summary>
        /// Constructs a new generic library exception
        /// </summary>
        /// <param name="message">The message that is placed
        /// in the exception</param>
        public MechatrolinkException(String message)
            : base(message)
        {
        }
    }
}
